/*
 * Compares two sections of diagnostic data shown as trees and colours each node by whether it has
 * a counterpart on the other side and whether that counterpart's content matches. Each comparison
 * method flattens both SectionTree collections into SearchRef lists and matches the first list
 * against the second. It then runs a reverse pass over the second list's entries that the first
 * pass did not reach, and finally copies each computed Tint onto its tree item. A property value
 * is judged through its parent node, and a nested node's counterpart is looked for inside the
 * counterpart of its owning element.
 */
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections
{
    /// <summary>
    /// Логика взаимодействия для SectionTemplate.xaml
    /// </summary>
    public partial class SectionTemplate : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing store for SectionTree; every constructor creates a fresh empty collection
        /// through the parameterless one, so it is null only if a caller assigns null.
        /// </summary>
        private TreeViewCollection sectionTree;

        public TreeViewCollection SectionTree
        {
            get
            {
                return sectionTree;
            }
            set
            {
                sectionTree = value;
                // Raising the notification lets bindings pick up a replaced collection; changes
                // made inside the existing collection are not signalled from here.
                OnPropertyChanged(nameof(SectionTree));
            }
        }

        /// <summary>
        /// Read-only pass-through to the comparer, so it needs that field set first; an instance
        /// built with the parameterless constructor throws here unless comparer is assigned
        /// afterwards.
        /// </summary>
        public string SearchString
        {
            get
            {
                return comparer.SearchString;
            }
        }

        /// <summary>
        /// Base of the other two constructors: it only creates the empty tree collection and leaves
        /// the comparer null.
        /// </summary>
        public SectionTemplate() : base()
        {
            sectionTree = new TreeViewCollection();

        }

        /// <summary>
        /// Chained through this() so the tree collection exists before the comparer and the data
        /// context are stored.
        /// </summary>
        public SectionTemplate(Comparer _comparer, object context) : this()
        {
            comparer = _comparer;
            DataContext = context;
        }


        /// <summary>
        /// Same as the two-argument form but leaves DataContext as inherited.
        /// </summary>
        public SectionTemplate(Comparer _comparer) : this()
        {
            comparer = _comparer;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills prop with the calling member's name when no argument is given;
        /// SectionTree passes its name explicitly, so the result is the same either way.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string prop = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
        /// <summary>
        /// Public field, assignable after construction; in this class only SearchString reads it.
        /// </summary>
        public Comparer comparer;

        /// <summary>
        /// Matches the same way as CompareAndPaintByDestination with two differences. The
        /// counterpart search tries PathHash with FundamentalHash and then PathHash alone, without
        /// the exact TotalHash step. Every decision is also appended to SearchInfo: L for the first
        /// pass, R for the second, (P) when written on the parent, and (&gt;R) or (&gt;L) when
        /// written on the counterpart. Both lists are opened in table windows at the end.
        /// </summary>
        public void CompareAndPaintByDestinationDebug(object o1, object o2, bool fundamentalOnly = false)
        {
            int totalHash1, fundamentalHash1, totalHash2, fundamentalHash2;
            int index = 0;

            // o1 and o2 must be SectionTemplate instances, or the as-cast gives null and the
            // SectionTree access throws. Each tree is flattened from its root with no parent or
            // element and with the running index restarted at 0.
            List<SearchRef> srefTree1 = (o1 as SectionTemplate).SectionTree.BuildSearchRefTree(null, null, ref index, out totalHash1, out fundamentalHash1);
            index = 0;
            List<SearchRef> srefTree2 = (o2 as SectionTemplate).SectionTree.BuildSearchRefTree(null, null, ref index, out totalHash2, out fundamentalHash2);
            index = 0;
            // First pass: every entry of the first tree is looked up in the second. Tints are
            // written in list order, so a parent shared by several property values ends up with
            // whatever the last of them decided.
            foreach (SearchRef sRef in srefTree1)
            {
                index++;
                SearchRef sRefElem = sRef;
                // A property value is never matched on its own; its parent stands in for it, so
                // both the lookup and the hash comparison below happen at the parent's level.
                if (sRef.tvItem.Destination == itemDestination.propertyValue)
                {
                    sRefElem = sRef.Parent;
                }
                SearchRef sRef_final = null;
                // An element is matched directly by path. Preferring the entry that also agrees on
                // FundamentalHash means that, among several same-path entries, one with the same
                // essential content wins over the first by position.
                if (sRefElem.tvItem.Destination == itemDestination.element)
                {
                    sRef_final = (srefTree2.Where(p => p.PathHash == sRefElem.PathHash && p.FundamentalHash == sRefElem.FundamentalHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sRef_final == null) sRef_final = (srefTree2.Where(p => p.PathHash == sRefElem.PathHash).DefaultIfEmpty(null).FirstOrDefault());
                    sRef.SearchInfo += "L:Сам элемент; ";
                }
                else if (sRefElem.Element == null)
                {
                    // A node with no owning element can only be matched by path, taking the first
                    // entry with that PathHash.
                    sRef_final = (srefTree2.Where(p => p.PathHash == sRefElem.PathHash).DefaultIfEmpty(null).FirstOrDefault());
                    sRef.SearchInfo += "L:Элемент не определен; ";
                }
                else
                {
                    // The owning element is located first with the same two-step search, and the
                    // node is then taken only from inside that counterpart (same PathHash and
                    // Element pointing to it). Example: two elements at the same path with
                    // FundamentalHash 5 and 7; children of the element with 7 are looked for under
                    // the second one, not the first.
                    SearchRef sElem = (srefTree2.Where(p => p.PathHash == sRefElem.Element.PathHash && p.FundamentalHash == sRefElem.Element.FundamentalHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sElem == null) sElem = (srefTree2.Where(p => p.PathHash == sRefElem.Element.PathHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sElem != null)
                    {
                        sRef_final = (srefTree2.Where(p => p.PathHash == sRefElem.PathHash && p.Element == sElem).DefaultIfEmpty(null).FirstOrDefault());
                        if (sRef_final == null)
                        {
                            sRef.SearchInfo += $"L:Аналог не найден в {sElem.Header}*{sElem.PathHash}; ";
                            if (sRef != sRefElem)
                                sRefElem.SearchInfo += $"L(P):Аналог не найден для {sRefElem.Header} в {sElem.Header}*{sElem.PathHash}; "; ;
                        }
                    }
                    else
                    {
                        sRef.SearchInfo += $"L:Элемент2 не найден; ";
                        if (sRef != sRefElem)
                            sRefElem.SearchInfo += "L(P):Элемент2 не найден для " + sRef.Header + "; ";
                    }
                }
                // A counterpart was found. All three entries are marked Found, which keeps the
                // matched second-tree entries out of the reverse pass.
                if (sRef_final != null)
                {
                    sRef.SearchInfo += $"L:Аналог найден; ";
                    sRef.Found = true;
                    sRefElem.Found = true;
                    sRef_final.Found = true;
                    bool equal = false;
                    // With fundamentalOnly the FundamentalHash decides, but when both are 0 the
                    // pair is compared by TotalHash instead. Example: 0 and 0 with totals 12 and
                    // 15 gives not equal; 3 and 3 gives equal whatever the totals.
                    if (fundamentalOnly)
                    {
                        equal = (sRefElem.FundamentalHash == sRef_final.FundamentalHash);
                        if (sRefElem.FundamentalHash == 0 && sRef_final.FundamentalHash == 0)
                            equal = (sRefElem.TotalHash == sRef_final.TotalHash);
                    }
                    else
                        equal = (sRefElem.TotalHash == sRef_final.TotalHash);

                    if (equal)
                    {
                        sRef.SearchInfo += $"L:Аналог совпадает; ";
                        sRef.Tint = compareResult.eqv;
                        sRefElem.Tint = compareResult.eqv;
                        sRef_final.Tint = compareResult.eqv;
                    }
                    else
                    {
                        // The mismatch note records both TotalHash values even when
                        // fundamentalOnly decided the outcome.
                        sRef.SearchInfo += $"L:Аналог не совпадает {sRefElem.TotalHash} != {sRef_final.TotalHash}; ";
                        if (sRef != sRefElem)
                            sRefElem.SearchInfo += $"L(P):Аналог не совпадает {sRefElem.TotalHash} != {sRef_final.TotalHash}; "; ;
                        sRef_final.SearchInfo += $"L(>R):Аналог не совпадает {sRefElem.TotalHash} != {sRef_final.TotalHash}; "; ;
                        sRef.Tint = compareResult.noEqv;
                        sRefElem.Tint = compareResult.noEqv;
                        sRef_final.Tint = compareResult.noEqv;
                        // The parents differ, but the value itself may still be present. Any child
                        // of the counterpart parent with the same TotalHash as this value turns
                        // both that child and the value back to eqv, while the parents stay noEqv.
                        if (sRef.tvItem.Destination == itemDestination.propertyValue)
                        {

                            var po = (srefTree2.Where(p => p.Parent == sRef_final && p.TotalHash == sRef.TotalHash).ToList());

                            foreach (SearchRef sPo in po)
                            {
                                sRef.Tint = compareResult.eqv; sPo.Tint = compareResult.eqv;
                            }
                        }
                    }
                }
                else
                {
                    // No counterpart: only the entry and its parent on the first side are tinted
                    // noFound.
                    sRef.Tint = compareResult.noFound;
                    sRefElem.Tint = compareResult.noFound;

                }
            }

            index = 0;
            // Reverse pass: only second-tree entries not already marked Found are processed, with
            // the two lists' roles swapped. ToList snapshots the filter before the loop starts.
            foreach (SearchRef sRef in srefTree2.Where(p => p.Found == false).ToList())
            {
                index++;
                SearchRef sRefElem = sRef;
                if (sRef.tvItem.Destination == itemDestination.propertyValue)
                    sRefElem = sRef.Parent;
                SearchRef sRef_final = null;
                if (sRefElem.tvItem.Destination == itemDestination.element)
                {
                    sRef_final = (srefTree1.Where(p => p.PathHash == sRefElem.PathHash && p.FundamentalHash == sRefElem.FundamentalHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sRef_final == null) sRef_final = (srefTree1.Where(p => p.PathHash == sRefElem.PathHash).DefaultIfEmpty(null).FirstOrDefault());
                    // The R prefix keeps this pass's notes distinguishable from the first pass's
                    // in the same SearchInfo text.
                    sRef.SearchInfo += "R:Сам элемент; ";
                }
                else if (sRefElem.Element == null)
                {
                    sRef_final = (srefTree1.Where(p => p.PathHash == sRefElem.PathHash).DefaultIfEmpty(null).FirstOrDefault());
                    sRef.SearchInfo += "R:Элемент не определен; ";
                }
                else
                {
                    SearchRef sElem = (srefTree1.Where(p => p.PathHash == sRefElem.Element.PathHash && p.FundamentalHash == sRefElem.Element.FundamentalHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sElem == null) sElem = (srefTree1.Where(p => p.PathHash == sRefElem.Element.PathHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sElem != null)
                    {
                        sRef_final = (srefTree1.Where(p => p.PathHash == sRefElem.PathHash && p.Element == sElem).DefaultIfEmpty(null).FirstOrDefault());
                        if (sRef_final == null)
                        {
                            sRef.SearchInfo += $"R:Аналог не найден в {sElem.Header}*{sElem.PathHash}; ";
                            if (sRef != sRefElem)
                                sRefElem.SearchInfo += $"R(P):Аналог не найден для {sRefElem.Header} в {sElem.Header}*{sElem.PathHash}; "; ;
                        }
                    }
                    else
                    {
                        sRef.SearchInfo += $"R:Элемент1 не найден; ";
                        if (sRef != sRefElem)
                            sRefElem.SearchInfo += $"R(P):Элемент1 не найден для {sRef.Header}; ";
                    }
                }
                if (sRef_final != null)
                {
                    // Unlike the first pass, Found is not set here; the tints alone record the
                    // result.
                    sRef.SearchInfo += $"R:Аналог найден; ";
                    bool equal = false;
                    if (fundamentalOnly)
                    {
                        equal = (sRef_final.FundamentalHash == sRefElem.FundamentalHash);
                        if (sRef_final.FundamentalHash == 0 && sRefElem.FundamentalHash == 0)
                            equal = (sRef_final.TotalHash == sRefElem.TotalHash);
                    }
                    else
                        equal = (sRef_final.TotalHash == sRefElem.TotalHash);

                    if (equal)
                    {
                        sRef.SearchInfo += $"R:Аналог совпадает; ";
                        sRef.Tint = compareResult.eqv;
                        sRef_final.Tint = compareResult.eqv;
                        sRefElem.Tint = compareResult.eqv;
                    }
                    else
                    {
                        sRef.SearchInfo += $"R:Аналог не совпадает {sRef_final.TotalHash} != {sRefElem.TotalHash}; ";
                        if (sRef != sRefElem)
                            sRefElem.SearchInfo += $"R(P):Аналог не совпадает {sRef_final.TotalHash} != {sRefElem.TotalHash}; "; ;
                        sRef_final.SearchInfo += $"R(>L):Аналог не совпадает {sRef_final.TotalHash} != {sRefElem.TotalHash}; "; ;
                        sRef.Tint = compareResult.noEqv;
                        sRef_final.Tint = compareResult.noEqv;
                        sRefElem.Tint = compareResult.noEqv;
                        // Mirror of the first pass: children of the counterpart parent in the
                        // first tree are checked for the same value.
                        if (sRef.tvItem.Destination == itemDestination.propertyValue)
                        {

                            var po = (srefTree1.Where(p => p.Parent == sRef_final && p.TotalHash == sRef.TotalHash).ToList());

                            foreach (SearchRef sPo in po)
                            {
                                sRef.Tint = compareResult.eqv;
                                sPo.Tint = compareResult.eqv;
                            }
                        }
                    }
                }
                else
                {
                    sRef.Tint = compareResult.noFound;
                    sRefElem.Tint = compareResult.noFound;

                }
            }

            // The tree items receive their colours only here, after both passes, so they show each
            // entry's last written Tint.
            srefTree1.ForEach(t => { t.tvItem.Tint = t.Tint; });
            srefTree2.ForEach(t => { t.tvItem.Tint = t.Tint; });


            // Opens one table window per tree so the collected SearchInfo trail can be inspected.
            TreeViewTable.OpenTreeViewDataWindow(srefTree1, "Таблица 1");
            TreeViewTable.OpenTreeViewDataWindow(srefTree2, "Таблица 2");
        }

        /// <summary>
        /// Colours both sections' tree items without writing notes or opening windows. The
        /// counterpart search tries three keys in order: same path and TotalHash, then same path
        /// and FundamentalHash, then path alone. An identical copy therefore wins over a merely
        /// similar one, which wins over the first entry at that path. Example: two second-tree
        /// elements at one path with totals 40 and 41; an element with total 41 pairs with the
        /// second.
        /// </summary>
        public void CompareAndPaintByDestination(object o1, object o2, bool fundamentalOnly = false)
        {
            int totalHash1, fundamentalHash1, totalHash2, fundamentalHash2;
            int index = 0;

            List<SearchRef> srefTree1 = (o1 as SectionTemplate).SectionTree.BuildSearchRefTree(null, null, ref index, out totalHash1, out fundamentalHash1);
            index = 0;
            List<SearchRef> srefTree2 = (o2 as SectionTemplate).SectionTree.BuildSearchRefTree(null, null, ref index, out totalHash2, out fundamentalHash2);
            index = 0;
            foreach (SearchRef sRef in srefTree1)
            {
                index++;
                SearchRef sRefElem = sRef;
                if (sRef.tvItem.Destination == itemDestination.propertyValue)
                {
                    sRefElem = sRef.Parent;
                }
                SearchRef sRef_final = null;
                if (sRefElem.tvItem.Destination == itemDestination.element)
                {
                    sRef_final = (srefTree2.Where(p => p.PathHash == sRefElem.PathHash && p.TotalHash == sRefElem.TotalHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sRef_final == null) sRef_final = (srefTree2.Where(p => p.PathHash == sRefElem.PathHash && p.FundamentalHash == sRefElem.FundamentalHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sRef_final == null) sRef_final = (srefTree2.Where(p => p.PathHash == sRefElem.PathHash ).DefaultIfEmpty(null).FirstOrDefault());
                }
                else if (sRefElem.Element == null)
                {
                    // Without an owning element only the path is available, so the first entry
                    // with that PathHash is taken.
                    sRef_final = (srefTree2.Where(p => p.PathHash == sRefElem.PathHash).DefaultIfEmpty(null).FirstOrDefault());
                }
                else
                {
                    // The owning element's counterpart goes through the same three-step cascade
                    // before the node is searched for inside it.
                    SearchRef sElem = (srefTree2.Where(p => p.PathHash == sRefElem.Element.PathHash && p.TotalHash == sRefElem.Element.TotalHash ).DefaultIfEmpty(null).FirstOrDefault());
                    if (sElem == null) sElem = (srefTree2.Where(p => p.PathHash == sRefElem.Element.PathHash && p.FundamentalHash == sRefElem.Element.FundamentalHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sElem == null) sElem = (srefTree2.Where(p => p.PathHash == sRefElem.Element.PathHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sElem != null)
                    {
                        // If the owning element has no counterpart, sRef_final stays null and the
                        // entry falls through to noFound.
                        sRef_final = (srefTree2.Where(p => p.PathHash == sRefElem.PathHash && p.Element == sElem).DefaultIfEmpty(null).FirstOrDefault());
                    }
                }
                if (sRef_final != null)
                {
                    // Marking the counterpart Found is what excludes it from the reverse pass;
                    // only second-tree entries that no first-tree entry reached are examined
                    // again.
                    sRef.Found = true;
                    sRefElem.Found = true;
                    sRef_final.Found = true;
                    bool equal = false;
                    if (fundamentalOnly)
                    {
                        equal = (sRefElem.FundamentalHash == sRef_final.FundamentalHash);
                        if (sRefElem.FundamentalHash == 0 && sRef_final.FundamentalHash == 0)
                            equal = (sRefElem.TotalHash == sRef_final.TotalHash);
                    }
                    else
                        equal = (sRefElem.TotalHash == sRef_final.TotalHash);

                    if (equal)
                    {
                        sRef.Tint = compareResult.eqv;
                        sRefElem.Tint = compareResult.eqv;
                        sRef_final.Tint = compareResult.eqv;
                    }
                    else
                    {
                        sRef.Tint = compareResult.noEqv;
                        sRefElem.Tint = compareResult.noEqv;
                        sRef_final.Tint = compareResult.noEqv;
                        // A differing parent does not hide an identical value: a child of the
                        // counterpart parent with equal TotalHash marks both the value and that
                        // child eqv.
                        if (sRef.tvItem.Destination == itemDestination.propertyValue)
                        {

                            var po = (srefTree2.Where(p => p.Parent == sRef_final && p.TotalHash == sRef.TotalHash).ToList());

                            foreach (SearchRef sPo in po)
                            {
                                sRef.Tint = compareResult.eqv;
                                sPo.Tint = compareResult.eqv;
                            }
                        }
                    }
                }
                else
                {
                    // Only first-side entries are tinted; unmatched second-tree entries are
                    // handled by the reverse pass.
                    sRef.Tint = compareResult.noFound;
                    sRefElem.Tint = compareResult.noFound;

                }
            }

            index = 0;
            // Reverse pass over the remaining second-tree entries. It mirrors the first pass with
            // the lists swapped and does not set Found.
            foreach (SearchRef sRef in srefTree2.Where(p => p.Found == false).ToList())
            {
                index++;
                SearchRef sRefElem = sRef;
                if (sRef.tvItem.Destination == itemDestination.propertyValue)
                    sRefElem = sRef.Parent;
                SearchRef sRef_final = null;
                if (sRefElem.tvItem.Destination == itemDestination.element)
                {
                    sRef_final = (srefTree1.Where(p => p.PathHash == sRefElem.PathHash && p.TotalHash == sRefElem.TotalHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sRef_final == null) sRef_final = (srefTree1.Where(p => p.PathHash == sRefElem.PathHash && p.FundamentalHash == sRefElem.FundamentalHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sRef_final == null) sRef_final = (srefTree1.Where(p => p.PathHash == sRefElem.PathHash).DefaultIfEmpty(null).FirstOrDefault());
                }
                else if (sRefElem.Element == null)
                {
                    sRef_final = (srefTree1.Where(p => p.PathHash == sRefElem.PathHash).DefaultIfEmpty(null).FirstOrDefault());
                }
                else
                {
                    SearchRef sElem = (srefTree1.Where(p => p.PathHash == sRefElem.Element.PathHash && p.TotalHash == sRefElem.Element.TotalHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sElem == null) sElem = (srefTree1.Where(p => p.PathHash == sRefElem.Element.PathHash && p.FundamentalHash == sRefElem.Element.FundamentalHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sElem == null) sElem = (srefTree1.Where(p => p.PathHash == sRefElem.Element.PathHash).DefaultIfEmpty(null).FirstOrDefault());
                    if (sElem != null)
                    {
                        sRef_final = (srefTree1.Where(p => p.PathHash == sRefElem.PathHash && p.Element == sElem).DefaultIfEmpty(null).FirstOrDefault());
                    }
                }
                // Same equality rule as the first pass, with the operands swapped.
                if (sRef_final != null)
                {
                    bool equal = false;
                    if (fundamentalOnly)
                    {
                        equal = (sRef_final.FundamentalHash == sRefElem.FundamentalHash);
                        if (sRef_final.FundamentalHash == 0 && sRefElem.FundamentalHash == 0)
                            equal = (sRef_final.TotalHash == sRefElem.TotalHash);
                    }
                    else
                        equal = (sRef_final.TotalHash == sRefElem.TotalHash);
                    if (equal)
                    {
                        sRef.Tint = compareResult.eqv;
                        sRef_final.Tint = compareResult.eqv;
                        sRefElem.Tint = compareResult.eqv;
                    }
                    else
                    {
                        sRef.Tint = compareResult.noEqv;
                        sRef_final.Tint = compareResult.noEqv;
                        sRefElem.Tint = compareResult.noEqv;
                        if (sRef.tvItem.Destination == itemDestination.propertyValue)
                        {

                            var po = (srefTree1.Where(p => p.Parent == sRef_final && p.TotalHash == sRef.TotalHash).ToList());

                            foreach (SearchRef sPo in po)
                            {
                                sRef.Tint = compareResult.eqv;
                                sPo.Tint = compareResult.eqv;
                            }
                        }
                    }
                }
                else
                {
                    sRef.Tint = compareResult.noFound;
                    sRefElem.Tint = compareResult.noFound;

                }
            }

            // Tints are copied only after both passes; an entry touched by several lookups keeps
            // the last value written.
            srefTree1.ForEach(t => { t.tvItem.Tint = t.Tint; });
            srefTree2.ForEach(t => { t.tvItem.Tint = t.Tint; });
        }

        /// <summary>
        /// Both handlers have empty bodies, so selection events in the tree cause nothing in this
        /// class.
        /// </summary>
        private void TreeView_OnSelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
        {
        }
        private void TreeViewItemSelected(object sender, System.Windows.RoutedEventArgs e)
        {

        }
    }

}
