/*
 * Parses the context's XML text into a tree where each element becomes a node whose header carries
 * its name and attributes, and each text child a node showing its text. Tag holds the depth, 0 at
 * the root and one more per level. Comparison flattens both section trees into
 * TreeViewItemContainer lists, each node keyed by depth, the path of its ancestors' headers and
 * its own header. Leaves with equal keys are painted equal and the rest different. PaintParent
 * then carries the result up, so an ancestor turns different if any child is.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Xml;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Hard
{
    public partial class Hard_DxDiag_Section : SectionTemplate, IPaintTree
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public Hard_DxDiag_Section(Comparer _comparer) : base(_comparer) => InitializeComponent();

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        public Hard_DxDiag_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            // Any failure while parsing or building is logged and leaves the section with an empty
            // tree and no DataContext, so the comparison does not take it for a loaded one.
            try
            {
                this.DataContext = Context;
                XmlDocument doc = new XmlDocument();
                // The whole context is taken as XML text; malformed text throws and ends in the
                // catch below.
                doc.LoadXml(Context.ToString());
                // The root element, whether or not the text begins with an XML declaration.
                BuildTree(doc.DocumentElement);
            }
            catch (System.Exception ex)
            {
                this.DataContext = null;
                Welletec.GARVANEX.SystemDiagnostic.ReportLogger.SendLogMessage(GetType().Name + ": BuildTree error: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", Welletec.GARVANEX.SystemDiagnostic.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Построение дерева отчета
        /// </summary>
        /// <param name="RootNode">Корневой узел</param>
        private void BuildTree(XmlNode RootNode)
        {
            // The root is depth 0 and its DataContext is the raw context, which gives
            // CompareAndPaint its null check.
            int Tag = 0;
            TreeViewModel Tree = new TreeViewModel() { Header = RootNode.Name, IsExpanded = true, Tag = Tag, DataContext = this.DataContext };
            SectionTree.Add(Tree);
            BuildNodes(Tree, RootNode, Tag+1);
        }

        private void BuildNodes(TreeViewModel TreeNode, XmlNode Node, int Tag)
        {
            // Text and other non-element nodes can have null Attributes; the null-conditional
            // makes the test false for them.
            if (Node.Attributes?.Count > 0)
            {
                foreach (XmlAttribute att in Node.Attributes)
                {
                    // Attributes are appended to the header, so <Card Id="1"> gives "Card Id =
                    // "1"", and differing attribute values make otherwise equal nodes differ.
                    TreeNode.Header = TreeNode.Header.ToString() + " " + att.Name + " = \"" + att.Value + "\"";
                }
            }
            if (Node.HasChildNodes)
            {
                foreach (XmlNode child in Node.ChildNodes)
                {
                    // Element children show their name and other children their text; Tag passes
                    // the depth on, one deeper per call below.
                    TreeViewModel ChildTree = new TreeViewModel() { Header = (child.NodeType == XmlNodeType.Element ? child.Name : child.InnerText), IsExpanded = true, Tag = Tag };
                    TreeNode.Add(ChildTree);
                    BuildNodes(ChildTree, child, Tag+1);
                }
            }
        }

        /// <summary>
        /// Перекрашивание родительского объекта элемента TreeView
        /// </summary>
        /// <param name="Item">Элемент TreeView</param>
        private void PaintParent(TreeViewModel Item)
        {
            // The walk ends at the root, which has no Parent.
            if (Item.Parent!=null)
            {
                TreeViewModel Parent = Item.Parent;
                // Parents already marked different stay so and end the walk up; the others are
                // repainted, so a later subtree with differences still marks its ancestors.
                if(Parent.Tint!=compareResult.noEqv) {
                    if(Parent.Items.Any(c => c.Tint==compareResult.noEqv))
                    {
                        Parent.Tint = compareResult.noEqv;
                    }
                    else {
                        Parent.Tint = compareResult.eqv;
                    }
                    // Recursing after each repaint moves the result one level up per call until
                    // the root or a different ancestor is reached.
                    PaintParent(Parent);
                }
            }
        }

        /// <summary>
        /// Сравнение текущего объекта с Объектом o2 и покраска элементов в объекте
        /// </summary>
        /// <param name="o2">Сравниваемый объект</param>
        public void CompareAndPaint(object o1, object o2)
        {
            try
            {
                // Both objects must be Hard_DxDiag_Section; another type makes the cast null and
                // the catch below absorbs the exception. A null DataContext on either side means
                // no tree was loaded, so nothing is painted. DataContext is read on the UI thread: the
                // comparison runs in a background task.
                if(Dispatcher.Invoke(() => (o1 as Hard_DxDiag_Section).DataContext!=null && (o2 as Hard_DxDiag_Section).DataContext != null))
                {
                    // Each list holds every node of one section tree in depth-first order, root
                    // included.
                    List <TreeViewItemContainer> Tree1 = new List<TreeViewItemContainer>();
                    List<TreeViewItemContainer> Tree2 = new List<TreeViewItemContainer>();
                    foreach (TreeViewModel item in (o1 as Hard_DxDiag_Section).SectionTree)
                    {
                        Tree1.AddRange(TreeViewItemContainer.GetTreeContainers(item));
                    }
                    foreach (TreeViewModel item in (o2 as Hard_DxDiag_Section).SectionTree)
                    {
                        Tree2.AddRange(TreeViewItemContainer.GetTreeContainers(item));
                    }
                    // Only nodes without children are compared; inner nodes get their colour
                    // through PaintParent.
                    IEnumerable<TreeViewItemContainer> Tree1leafs = Tree1.Where(c => !c.Item.HasItems);
                    IEnumerable<TreeViewItemContainer> Tree2leafs = Tree2.Where(c => !c.Item.HasItems);

                    foreach (TreeViewItemContainer leaf in Tree1leafs)
                    {
                        foreach (TreeViewItemContainer leaf2 in Tree2leafs)
                        {
                            // Uses the container's == operator, comparing depth, ancestor path and
                            // header text, not references.
                            if (leaf == leaf2) {
                                leaf.Item.Tint = compareResult.eqv;
                                leaf2.Item.Tint = compareResult.eqv;
                            }
                            else
                            {
                                // A leaf painted eqv is never turned back, so any leaf with a
                                // match on the other side ends eqv whatever the order of pairs.
                                if(leaf.Item.Tint != compareResult.eqv && leaf2.Item.Tint != compareResult.eqv) {
                                    leaf.Item.Tint = compareResult.noEqv;
                                    leaf2.Item.Tint = compareResult.noEqv;
                                }
                            }
                        }
                    }
                    // Parents are painted after all leaves are settled, so each ancestor sees the
                    // final tints of its children.
                    foreach (TreeViewItemContainer leaf in Tree1leafs)
                    {
                        PaintParent(leaf.Item);
                    }
                    foreach (TreeViewItemContainer leaf in Tree2leafs)
                    {
                        PaintParent(leaf.Item);
                    }
                }
            }
            catch {}
        }

        
    }

    /// <summary>
    /// Wraps a tree node with the depth, ancestor path and header used to decide whether two nodes
    /// stand in the same place in two trees.
    /// </summary>
    public class TreeViewItemContainer {
        public string Path { get; private set; }
        public int Depth { get; private set; }
        public TreeViewModel Item { get; private set; }
        public TreeViewItemContainer EqualContainer { get; set; }
        public TreeViewItemContainer(TreeViewModel Item)
        {
            this.Item = Item;
            // Tag must be an int here; any other value makes the cast throw.
            this.Depth = (int)Item.Tag;
            this.Path = GetPath(Item);
            this.EqualContainer = null;
        }
        private string GetPath(TreeViewModel Item){
            if (Item.Parent != null)
            {
                // The path is the headers of the ancestors, root first: a leaf under "B" under
                // root "A" gets "/" + "/A" + "/B", that is "//A/B".
                return GetPath(Item.Parent) + "/" + Item.Parent.Header;
            }
            else
                return $"/" ;
        }
        /// <summary>
        /// Maps true to eqv, false to noEqv and null to noFound.
        /// </summary>
        public void Paint(bool? PaintBrush)
        {
            switch (PaintBrush)
            {
                case true:
                    Item.Tint = compareResult.eqv;
                    break;
                case false:
                    Item.Tint = compareResult.noEqv;
                    break;
                default:
                    Item.Tint = compareResult.noFound;
                    break;
            }
        }
        public void ClearPaint()
        {
            Item.Tint = compareResult.noCompared;
        }
        /// <summary>
        /// Depth-first, parent before children, so the root of the given subtree is the first
        /// entry.
        /// </summary>
        public static List<TreeViewItemContainer> GetTreeContainers(TreeViewModel TreeItem) {
            List<TreeViewItemContainer> Result = new List<TreeViewItemContainer>();
            TreeViewItemContainer MyNode = new TreeViewItemContainer(TreeItem);
            Result.Add(MyNode);
            if(TreeItem.HasItems)
            {
                foreach (TreeViewModel child in TreeItem.Items)
                {
                    Result.AddRange(GetTreeContainers(child));
                }
            }
            return Result;
        }
        /// <summary>
        /// Two null operands are equal; a null and a non-null one are not.
        /// </summary>
        public static bool operator ==(TreeViewItemContainer t1, TreeViewItemContainer t2)
        {
            if (t1 is null)
            {
                return t2 is null;
            }
            if (t2 is null)
            {
                return t1 is null;
            }
            // All three keys must agree: same header at the same depth under a different parent
            // path still counts as different.
            return t1.Depth == t2.Depth && t1.Path == t2.Path && t1.Item.Header.ToString()==t2.Item.Header.ToString();
        }
        public static bool operator !=(TreeViewItemContainer t1, TreeViewItemContainer t2)
        {
            if (t1 is null)
            {
                return !(t2 is null);
            }
            if (t2 is null)
            {
                return !(t1 is null);
            }
            return (t1.Depth != t2.Depth || t1.Path != t2.Path) || t1.Item.Header.ToString() != t2.Item.Header.ToString();
        }
    }
}
