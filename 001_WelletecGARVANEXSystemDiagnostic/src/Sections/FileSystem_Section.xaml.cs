/*
 * Shows one machine's file system snapshot as a tree and tints two such trees against each other.
 * The second constructor takes a FileSystemInfo context, and BuildSystem, BuildFolders and
 * BuildFiles walk it top down. They add an expanded header node, then one collapsed node per
 * folder sorted by name, then one per file sorted by path, then property rows under each file.
 * Each build step catches and logs its own exceptions, so one bad folder or file leaves a partial
 * tree rather than stopping the rest. Comparison either calls CompareAndPaintByDestination or
 * matches flattened search-ref lists by hash, path and header, then writes the tints back to the
 * tree items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections
{
    public partial class FileSystem_Section : SectionTemplate, IPaintTree
    {
        /// <summary>
        /// Only loads the XAML-defined controls; the tree stays empty until the context constructor
        /// fills it.
        /// </summary>
        public FileSystem_Section(Comparer _comparer)
          : base(_comparer)
        {
            InitializeComponent();
        }

        public FileSystem_Section(Comparer _comparer, object Context)
          : this(_comparer)
        {
            // A FileSystemInfo whose own Files list is empty leaves the section with no
            // DataContext and no nodes, even if its folders hold files. A null or
            // non-FileSystemInfo context makes this test null rather than 0, so it goes on and
            // BuildSystem deals with it.
            if ((Context as FileSystemInfo)?.Files.Count == 0)
                return;
            DataContext = Context;
            BuildSystem();
            SectionTree.Name = "SectionTree";
        }

        private void BuildSystem()
        {
            try
            {
                if (DataContext == null)
                    return;
                // If DataContext is not a FileSystemInfo this is null and the next line throws;
                // the catch below logs it and the tree stays empty.
                FileSystemInfo dataContext = DataContext as FileSystemInfo;
                TreeViewModel _header = new TreeViewModel(dataContext.Tag, itemDestination.Header)
                {
                    DataContext = dataContext,
                    IsExpanded = true
                };
                _header.TreeIndex = 1;
                SectionTree.Add(_header);
                // With no folders the tree holds just the header.
                if (dataContext.Folders.Count <= 0)
                    return;
                // OrderBy is stable, so folders with equal names keep their source order.
                foreach (FolderInfo folderInfo in dataContext.Folders.OrderBy(c => c.Name))
                    BuildFolders(_header, folderInfo);
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": BuildSystem error: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
            }
        }

        private void BuildFolders(TreeViewModel ParentNode, object Context)
        {
            try
            {
                FolderInfo folderInfo = Context as FolderInfo;
                TreeViewModel folderNode = new TreeViewModel(folderInfo.Name, itemDestination.Value)
                {
                    Fundamental = true,
                    DataContext = folderInfo,
                    IsExpanded = false
                };
                // The folder node is attached before its files, so it stays in the tree even if a
                // file fails.
                ParentNode.Add(folderNode);
                if (folderInfo.Files.Count <= 0)
                    return;
                // BuildFiles catches its own errors, so a failing file is logged and the loop goes
                // on to the next one.
                foreach (FileItemInfo file in folderInfo.Files.OrderBy(c => c.Path))
                    BuildFiles(folderNode, file);
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": BuildFolders error: " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
            }
        }

        private void BuildFiles(TreeViewModel ParentNode, object Context)
        {
            // step holds the step being run so the log shows where it failed: the file name while
            // the node is built, then the step name.
            string step = "";
            try
            {
                FileItemInfo file = Context as FileItemInfo;
                step = file.Name;
                TreeViewModel node = new TreeViewModel(file.Name, itemDestination.Value)
                {
                    Fundamental = true,
                    DataContext = file,
                    IsExpanded = false
                };
                // Attached before its properties, so a failure midway leaves the node with only
                // the rows added so far.
                ParentNode.Add(node);
                step = "Add properties";
                BuildTreeView.BuildPropertyItem(node, "Версия", file.Version, true, true);
                BuildTreeView.BuildPropertyItem(node, "Расширение", file.Extension, true);
                BuildTreeView.BuildPropertyItem(node, "Путь", file.Path, true);
                // Zero-padded day.month.year with 24-hour hours:minutes:seconds.
                BuildTreeView.BuildPropertyItem(node, "Дата изменения", file.ChangeDate.ToString("dd.MM.yyyy HH:mm:ss"), true);
                // MD5 and Content rows appear only when set; Content comes last and omits the
                // trailing flag the other rows pass.
                if (file.MD5 != null)
                    BuildTreeView.BuildPropertyItem(node, "MD5", file.MD5, true);
                if (file.Content == null)
                    return;
                step = "Add Содержимое";
                BuildTreeView.BuildPropertyItem(node, "Содержимое", file.Content);
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage(GetType().Name + ": BuildFiles error (step " + step + "): " + ex.Message + "\r\n" + ex.StackTrace + "\r\n");
            }
        }

        /// <summary>
        /// An equal TotalHash tints a pair eqv. A match only by Path (leaves) or by Path and Header
        /// tints noEqv. With no match the ref stays noFound.
        /// </summary>
        private void CompareSearchRefTables(TreeViewCollection o1, TreeViewCollection o2)
        {
            int totalHash;
            int fundamentalHash;
            int index = 0;
            // Each table is numbered from 0. The out hash sums are written into the same variables
            // for both tables and are not read afterwards.
            List<SearchRef> refSearchRefsTable1 = o1.BuildSearchRefTree(null, null, ref index, out totalHash, out fundamentalHash);
            index = 0;
            List<SearchRef> refSearchRefsTable2 = o2.BuildSearchRefTree(null, null, ref index, out totalHash, out fundamentalHash);
            foreach (SearchRef leftRef in refSearchRefsTable1)
            {
                // Takes the first right ref with this hash that is not yet paired, so each right
                // ref pairs with at most one left ref. Example: left A (hash 5), right B and C
                // (both hash 5): A pairs with B, and C stays unpaired for the second pass.
                SearchRef rightByHash = refSearchRefsTable2.Where(t => t.TotalHash == leftRef.TotalHash && !t.Found).DefaultIfEmpty(null).First();
                if (rightByHash != null)
                {
                    leftRef.Found = true;
                    rightByHash.Found = true;
                    leftRef.Tint = compareResult.eqv;
                    rightByHash.Tint = compareResult.eqv;
                }
                else
                {
                    leftRef.Tint = compareResult.noFound;
                    if (!leftRef.tvItem.HasItems)
                    {
                        // This lookup ignores Found, and a path or path-and-header match marks
                        // only the left ref Found, so the matched right ref is still checked in
                        // the second pass.
                        SearchRef rightByPath = refSearchRefsTable2.Where(t => t.Path == leftRef.Path).DefaultIfEmpty(null).First();
                        if (rightByPath != null)
                        {
                            leftRef.Found = true;
                            leftRef.Tint = compareResult.noEqv;
                        }
                    }
                    // Here this runs for leaves and non-leaves alike; in the second pass it runs
                    // only for refs with children.
                    SearchRef rightByPathAndHeader = refSearchRefsTable2.Where(t => t.Path == leftRef.Path && t.Header == leftRef.Header).DefaultIfEmpty(null).First();
                    if (rightByPathAndHeader != null)
                    {
                        leftRef.Found = true;
                        leftRef.Tint = compareResult.noEqv;
                    }
                }
            }
            // Only right refs not already Found. Left refs paired by hash or path are Found, so
            // the hash lookup can hit only a left ref the first pass left unmatched; C in the
            // example above finds none and falls to the path checks.
            foreach (SearchRef rightRef in refSearchRefsTable2.Where(t => t.Found == false).ToList())
            {
                SearchRef leftByHash = refSearchRefsTable1.Where(t => t.TotalHash == rightRef.TotalHash && !t.Found).DefaultIfEmpty(null).First();
                if (leftByHash != null)
                {
                    rightRef.Found = true;
                    rightRef.Tint = compareResult.eqv;
                }
                else
                {
                    rightRef.Tint = compareResult.noFound;
                    if (!rightRef.tvItem.HasItems)
                    {
                        SearchRef leftByPath = refSearchRefsTable1.Where(t => t.Path == rightRef.Path).DefaultIfEmpty(null).First();
                        if (leftByPath != null)
                        {
                            rightRef.Found = true;
                            rightRef.Tint = compareResult.noEqv;
                        }
                    }
                    else
                    {
                        SearchRef leftByPathAndHeader = refSearchRefsTable1.Where(t => t.Path == rightRef.Path && t.Header == rightRef.Header).DefaultIfEmpty(null).First();
                        if (leftByPathAndHeader != null)
                        {
                            rightRef.Found = true;
                            rightRef.Tint = compareResult.noEqv;
                        }
                    }
                }
            }
            // Tints stay on the search refs until both passes finish, then are copied onto the
            // tree items in one go.
            refSearchRefsTable1.ForEach(t => t.tvItem.Tint = t.Tint);
            refSearchRefsTable2.ForEach(t => t.tvItem.Tint = t.Tint);
        }

        /// <summary>
        /// Same call as CompareAndPaint, typed for two tree collections.
        /// </summary>
        private void CompareSearchRefTables2(TreeViewCollection o1, TreeViewCollection o2)
        {
            CompareAndPaintByDestination(o1, o2, true);
        }

        /// <summary>
        /// Both arguments are dynamic, so they may be tree items or whole collections; HasItems and
        /// Items are resolved at runtime.
        /// </summary>
        private void PaintCycle(dynamic o1, dynamic o2)
        {
            if (o1.HasItems && o2.HasItems)
            {
                foreach (TreeViewModel item1 in o1.Items)
                {
                    dynamic dataContext1 = item1.DataContext;
                    foreach (TreeViewModel item2 in o2.Items)
                    {
                        dynamic dataContext2 = item2.DataContext;
                        // dynamic == uses the operator for the runtime types, which for classes
                        // without an overload means reference identity. item1 is retinted for
                        // every item2, so it keeps the result of comparing with o2's last child.
                        if (dataContext1 == dataContext2)
                        {
                            item1.Tint = compareResult.eqv;
                            item2.Tint = compareResult.eqv;
                        }
                        else
                        {
                            item1.Tint = compareResult.noEqv;
                            item2.Tint = compareResult.noEqv;
                        }
                        // Recurses for every child pair, so work grows with the product of the
                        // child counts at each level.
                        PaintCycle(item1, item2);
                    }
                }
            }
            else
            {
                // Only one side has children: each child there, and by recursion its whole
                // subtree, is tinted noEqv. The TreeViewCollection test skips this when the other
                // side is a top-level collection.
                if (o1.HasItems && !(o2 is TreeViewCollection))
                {
                    foreach (TreeViewModel obj1 in o1.Items)
                    {
                        obj1.Tint = compareResult.noEqv;
                        PaintCycle(obj1, o2);
                    }
                }
                if (o2.HasItems && !(o1 is TreeViewCollection))
                {
                    foreach (TreeViewModel obj2 in o2.Items)
                    {
                        obj2.Tint = compareResult.noEqv;
                        PaintCycle(o1, obj2);
                    }
                }
            }
        }

        /// <summary>
        /// IPaintTree entry point; hands both objects to CompareAndPaintByDestination with the flag
        /// set to true.
        /// </summary>
        public void CompareAndPaint(object o1, object o2)
        {
            CompareAndPaintByDestination(o1, o2, true);
        }
    }
}
