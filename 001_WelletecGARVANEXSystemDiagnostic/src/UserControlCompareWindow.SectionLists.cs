/*
 * Builds the per-section tree and index lists that the comparison view uses for two reports.
 * LoadIndexList2 registers a second-report section in Sections2 and appends flattened entries from
 * its SectionTree, plus an optional extra object's tree, to IndexList2. The caller's counter is
 * passed by ref, so numbering continues across sections. FillTreeList1 finds a section already in
 * Sections1 by name, builds TreeList1 from the first report's trees, and caches the result in that
 * section's tvaList.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections;
using Welletec.GARVANEX.SystemDiagnostic;
using NLog;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Interaction logic for UserControlCompareWindow.xaml
    /// </summary>
    public partial class UserControlCompareWindow : UserControl
    {
        /// <summary>
        /// Adds a section entry for the second report; when o2 is null the section is recorded
        /// with index 0, and idx is left unchanged.
        /// </summary>
        public void LoadIndexList2(object o2, ref int idx, TreeViewItem treeSec, object o22 = null)
        {
            var name = treeSec.Header.ToString();
            var indexSection = new IndexSection(name, treeSec);
            if(o2 == null)
            {
                // Index 0 marks the section as absent from the second report, and no counter value
                // is used up.
                indexSection.SectionIndex = 0;
                Sections2.Add(indexSection);
            }
            else
            {
                // With idx at 4, the section gets 5 and BuildIndexList numbers its entries from
                // there.
                idx++;
                indexSection.SectionIndex = idx;
                Sections2.Add(indexSection);
                foreach(var o in ((dynamic)o2).SectionTree)
                {
                    var tvm = (TreeViewModel)o;
                    IndexList2.AddRange(BuildIndexList(tvm, name, ref idx, indexSection.SectionIndex, null));
                }
                // Entries from the extra object share the section's index and keep advancing the
                // same counter.
                if(o22 != null)
                {
                    foreach(var o2r in ((dynamic)o22).SectionTree)
                    {
                        var tvm = (TreeViewModel)o2r;
                        IndexList2.AddRange(BuildIndexList(tvm, name, ref idx, indexSection.SectionIndex, null));
                    }
                }
            }
        }

        public void FillTreeList1(string sectionName, object o1, object o11 = null)
        {
            if (o1 != null)
            {
                var section = Sections1.Where(c => c.Name == sectionName).FirstOrDefault();
                if (section == null)
                {
                    // When the name is unknown, only a message is shown and TreeList1 keeps its
                    // previous value.
                    MessageBox.Show("section IS NULL for name " + sectionName);
                }
                else if (section.tvaList.Count() > 0)
                {
                    // A section that already has a list reuses it and skips the rebuild.
                    TreeList1 = section.tvaList;
                }
                else
                {
                    TreeList1 = new List<TreeViewItemAdvanced>();
                    // A local copy is used so that numbering from the section's index leaves
                    // SectionIndex itself unchanged.
                    var idx = section.SectionIndex;
                    foreach (var o in (o1 as Sections.SectionTemplate).SectionTree)
                    {
                        TreeList1.AddRange(BuildTreeList((TreeViewModel)o, sectionName, ref idx));
                    }
                    if (o11 != null)
                    {
                        foreach (var o in ((dynamic)o11).SectionTree)
                        {
                            var tvm = (TreeViewModel)o;
                            TreeList1.AddRange(BuildTreeList(tvm, sectionName, ref idx));
                        }
                    }

                    // Caching here is what the reuse branch above depends on.
                    section.tvaList = TreeList1;
                }
            }
        }
    }
}
