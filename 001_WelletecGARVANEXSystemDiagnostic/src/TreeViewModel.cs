/*
 * Models one node of a comparison tree for WPF data binding, with nodes linked down through Items
 * and up through Parent. Add attaches a child and sets its Parent, Level and TreeIndex from the
 * receiving node. Setters raise PropertyChanged only on a real change, and Tint, SearchSuit and
 * JoinSearchSuit also announce the computed Background, BorderBrush and BorderThickness so bound
 * styles refresh. Path, hash and descendant helpers walk these links recursively, and
 * GetTreeViewItem follows the Parent chain to find, expand and select the matching realized
 * TreeViewItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Policy;
using System.Windows;
using System.Windows.Media;

using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    public class TreeViewModel : INotifyPropertyChanged
    {

        bool isSelected;
        bool isExpanded;
        Visibility visibility;
        Brush background;
        compareResult tint;
        byte level;
        bool searchSuit;
        bool joinSearchSuit;
        /// <summary>
        /// Combined with += by the constructor that takes a name, header and selector.
        /// </summary>
        public OnSectionSelected Selector;

        public string Name { get; set; }
        public string Header { get; set; }
        public itemDestination Destination { get; set; }
        public bool Fundamental { get; set; }
        public bool FundamentalToo { get; set; }
        public int TreeIndex { get; set; }
        public int SectionIndex { get; set; }
        public TreeViewModel Parent { get; set; }
        public Brush Background
        {
            get
            {
                // Maps Tint to one of the static brushes held by Comparer, falling back to the
                // not-compared brush for any other value.
                if (tint == compareResult.noCompared) return Comparer.noComparedBrush;
                else if (tint == compareResult.eqv) return Comparer.eqvBrush;
                else if (tint == compareResult.noEqv) return Comparer.noEqvBrush;
                else if (tint == compareResult.noFound) return Comparer.noFoundBrush;
                else return Comparer.noComparedBrush;
            }
            set
            {
                if (background == value) return;
                background = value;
            }

        }
        /// <summary>
        /// Concatenates the headers of all descendants in pre-order, each followed by a newline,
        /// without the node's own header; for Sys with child Cpu having child Core, Sys.GetFull()
        /// yields Cpu then Core.
        /// </summary>
        public string GetFull(TreeViewModel iParent = null)
        {
            string head = "";
            if (iParent == null) iParent = this;
            foreach (TreeViewModel item in iParent.Items)
            {
                head += item.Header.ToString() + "\n";
                head += GetFull(item);
            }
            return head;
        }
        public TreeViewModel TopParent
        {
            get
            {
                return GetTopParent();
            }
        }
        public Visibility Visibility
        {
            get { return visibility; }
            set
            {
                if (visibility == value) return;
                visibility = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("Visibility"));

            }
        }

        /// <summary>
        /// Read-only from outside; only Add assigns it.
        /// </summary>
        public byte Level
        {
            get
            {
                return level;
            }
        }
        /// <summary>
        /// Changing Tint also notifies Background, because Background is computed from Tint.
        /// </summary>
        public compareResult Tint
        {
            get { return tint; }
            set
            {
                if (tint == value) return;
                tint = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Tint"));
                    PropertyChanged(this, new PropertyChangedEventArgs("Background"));
                }
            }
        }
        public object DataContext { get; set; }
        public object Tag { get; set; }
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (isSelected == value) return;
                isSelected = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }
        public bool HasItems
        {
            get
            {
                return this.Items.Count() > 0;
            }
        }
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value) return;
                isExpanded = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("IsExpanded"));
            }
        }
        /// <summary>
        /// Also notifies BorderBrush and BorderThickness, which are computed from this flag; the
        /// event is raised on the calling thread.
        /// </summary>
        public bool SearchSuit
        {
            get { return searchSuit; }
            set
            {
                if (searchSuit == value) return;
                searchSuit = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("SearchSuit"));
                    PropertyChanged(this, new PropertyChangedEventArgs("BorderBrush"));
                    PropertyChanged(this, new PropertyChangedEventArgs("BorderThickness"));
                }
            }
        }
        public bool JoinSearchSuit
        {
            get { return joinSearchSuit; }
            set
            {
                if (joinSearchSuit == value) return;
                joinSearchSuit = value;
                // The handler is copied to a local and raised through the application dispatcher's
                // Invoke, so subscribers get all three notifications on the UI thread and a caller
                // on another thread waits until they finish.
                var handler = PropertyChanged;
                if (handler != null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(()=> {
                        handler(this, new PropertyChangedEventArgs("JoinSearchSuit"));
                        handler(this, new PropertyChangedEventArgs("BorderBrush"));
                        handler(this, new PropertyChangedEventArgs("BorderThickness"));
                    }));
                    
                }
            }
        }
        public Brush BorderBrush
        {
            get
            {
                // A join match takes precedence over a plain search match; with neither flag set
                // the border is transparent.
                if (joinSearchSuit) return Comparer.joinSearchSuitBrush;
                else if (searchSuit) return Comparer.searchSuitBrush;
                else return Brushes.Transparent;
            }
        }
        public Thickness BorderThickness
        {
            get
            {
                // Either match flag gives a 2-unit border, so a highlighted node is framed
                // whichever brush applies.
                if (searchSuit || joinSearchSuit)
                    return new Thickness(2);
                else return new Thickness(0);
            }
        }
        public TreeViewCollection Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
                OnPropertyChanged("Items");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string prop = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }
        /// <summary>
        /// Builds the uppercased ancestor headers, each followed by a backslash, without the node's
        /// own header; for Sys &gt; Cpu &gt; Core, Core.GetPath() returns SYS\CPU\ and a root
        /// returns an empty string.
        /// </summary>
        public string GetPath()
        {
            if (Parent == null) return "";
            else
            {
                return Parent.GetPath() + Parent.Header.ToUpper() + "\\";
            }
        }
        /// <summary>
        /// Includes this node's header and stops after prepending top; for Sys &gt; Cpu &gt; Core,
        /// Core.GetLocalPath(Cpu) returns CPU\CORE. If top is not an ancestor the loop runs to the
        /// root, and passing the node itself returns only its own header.
        /// </summary>
        public string GetLocalPath(TreeViewModel top)
        {
            string str = Header.ToUpper();
            if (this != top)
            {
                for (TreeViewModel item = this.Parent; item != null; item = item.Parent)
                {
                    str = item.Header.ToUpper() + "\\" + str;
                    if (item == top) break;
                }
            }
            return str;
        }
        /// <summary>
        /// Climbs while each parent's runtime type is exactly TreeViewModel; a parent of a derived
        /// type stops the climb and the current node counts as the top.
        /// </summary>
        TreeViewModel GetTopParent()
        {
            
            if (Parent == null) return this;
            else
            {
                if (Parent.GetType() == typeof(TreeViewModel)) return Parent.GetTopParent();

                else return this;
            }
        }
        /// <summary>
        /// Expands each ancestor up to the first parent whose runtime type is not exactly
        /// TreeViewModel, so the node becomes visible in the bound tree.
        /// </summary>
        public void ExpandParent()
        {
            if (Parent == null) return;
            if (Parent.GetType() == typeof(TreeViewModel))
            {
                Parent.IsExpanded = true;
                Parent.ExpandParent();
            }
            else return;
        }
        
        /// <summary>
        /// Depth-first search of item's subtree comparing references; it returns true as soon as
        /// child is found at any depth.
        /// </summary>
        private bool AncestorOf(TreeViewModel item, TreeViewModel child)
        {
            foreach (TreeViewModel cur in item.Items)
            {
                if (cur == child)
                    return true;

                bool res = AncestorOf(cur, child);
                if (res)
                    return res;
            }
            return false;
        }
        public bool IsAncestorOf(TreeViewModel child)
        {
            TreeViewModel item = this;
            return AncestorOf(item, child);
        }
        /// <summary>
        /// Only the added node gets new Level, TreeIndex and Parent values; nodes already below it
        /// keep the values set when they were added.
        /// </summary>
        public void Add(TreeViewModel addItem)
        {
            Items.Add(addItem);
            // The byte cast wraps, so the child of a level-255 node gets level 0.
            addItem.level = (byte)(level + 1);
            addItem.TreeIndex = TreeIndex + 1;
            addItem.Parent = this;
        }
        /// <summary>
        /// Returns all descendants, excluding this node, in pre-order: each child followed by its
        /// own descendants.
        /// </summary>
        public List<TreeViewModel> GetChildren()
        {
            List<TreeViewModel> list = new List<TreeViewModel>();

            foreach (var subitem in Items)
            {
                list.Add(subitem);
                list.AddRange(subitem.GetChildren());
            }
            return list;
        }

        /// <summary>
        /// Sums the hash codes of uppercased headers over the whole subtree, so header case and
        /// sibling order do not change the result.
        /// </summary>
        public int GetTotalHash()
        {
            int hash = Header.ToUpper().GetHashCode();
            foreach (var subitem in Items)
            {
                hash += subitem.GetTotalHash();
            }
            return hash;
        }
        
        public TreeViewModel(string header, itemDestination destination) :this(header)
        {
            Destination = destination;
        }
        public TreeViewModel(string name , string header, OnSectionSelected selector) : this(header)
        {
            Name = name;
            Selector += selector;
        }
        /// <summary>
        /// A null header is stored as empty, and only a non-empty header gives the child collection
        /// a name ending in .Items. Nodes start visible, expanded, unselected, untinted and at
        /// level 0; assigning SearchSuit false raises nothing since the field is already false.
        /// </summary>
        public TreeViewModel(string header)
        {
            Name = "";
            Header = (header == null) ? "" : header;
            Items = String.IsNullOrEmpty(header) ? new TreeViewCollection() : new TreeViewCollection( header + ".Items");
            visibility = Visibility.Visible;
            isSelected = false;
            isExpanded = true;
            tint = compareResult.noCompared;
            level = 0;
            TreeIndex = 0;
            background = Brushes.Transparent;
            SearchSuit = false;
            Destination = itemDestination.undefined;
            Fundamental = false;
            FundamentalToo = false;
        }
        public TreeViewModel() : this("")
        {

        }
        /// <summary>
        /// Stacks this node and its ancestors, stopping below a parent that is not exactly
        /// TreeViewModel or has an empty header, so such a root is not looked up itself.
        /// </summary>
        public TreeViewItem GetTreeViewItem(TreeView tree)
        {
            Stack<TreeViewModel> items = new Stack<TreeViewModel>();
            TreeViewModel cur = this;
            string log = "Stack: \n";
            while (cur != null) {
                items.Push(cur);
                log = log + cur.Header + "\n";
                if (cur.Parent != null) {
                    if (cur.Parent.GetType() == typeof(TreeViewModel)) {
                        if (cur.Parent.Header != "") cur = cur.Parent;
                        else break;
                    } else break; 
                }else break;
            }
            TreeViewModel section = items.Peek();
            int k = 0;
            TreeViewItem top = null;
            TreeViewItem res = null;
            
            
            var containGen = tree.ItemContainerGenerator;
            if (containGen == null)
            {
                log += "))) Не удалось создать объект ItemContainerGenerator";
                MessageBox.Show(log);
                return top;
            }
            // Pops from the topmost ancestor down, taking each container from the previous
            // container's generator; intermediate containers are expanded so their children get
            // generated, and the last one is selected. UpdateLayout runs first each time, with its
            // exceptions ignored.
            while (items.Count > 0 && containGen != null) {
                try {
                    tree.UpdateLayout();
                } catch { }
                cur = items.Pop();
                res = (TreeViewItem)containGen.ContainerFromItem(cur);
                if (res != null) {
                    top = res;
                    k++;
                    if (items.Count > 0) res.IsExpanded = true;
                    else res.IsSelected = true;
                    containGen = res.ItemContainerGenerator;
                } else {
                    log = log + "))) Не выходит получить TreeViewItem из " + cur.Header;
                    break;
                }
            }
            
            // If a container is not realized the loop stops, so this is the deepest container
            // found, or null when even the top one was missing.
            return top;
        }
        /// <summary>
        /// Returns a readable label for Destination, with ? for any value outside the five handled
        /// ones.
        /// </summary>
        public string DestinationName()
        {
            if (Destination == itemDestination.root) return "root";
            else if (Destination == itemDestination.element) return "element";
            else if (Destination == itemDestination.propertyHeader) return "property header";
            else if (Destination == itemDestination.propertyValue) return "property value";
            else if (Destination == itemDestination.undefined) return "undefined";
            else return "?";
        }
        /// <summary>
        /// Backing field of Items; its setter raises a notification even when the same collection
        /// is assigned again.
        /// </summary>
        TreeViewCollection items;
        
    }
}
