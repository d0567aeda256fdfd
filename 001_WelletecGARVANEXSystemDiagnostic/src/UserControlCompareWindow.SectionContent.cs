/*
 * Fills the two comparison panes for the section the user picks. Each handler reads one part of
 * Info1 and of Info2 and assigns it to LeftSectionContent and RightSectionContent, so the same
 * section of both reports sits side by side. Most handlers give null for a pane whose report or
 * data is absent, and most lists are sorted by a key such as Name, so that equal entries of the
 * two reports land in a comparable order. ENVItemSelected and VarItemSelected share SetENV, and
 * SetNIC brings both index trees to the same section.
 */
using System.Linq;

using Welletec.GARVANEX.SystemDiagnostic;

using static Welletec.GARVANEX.SystemDiagnosticComparer.IndexSection;
using static Welletec.GARVANEX.SystemDiagnosticComparer.UserControlCompareWindow;




namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    public partial class UserControlCompareWindow
    {
        /// <summary>
        /// Clears the search marks on both index lists; a list that is null is skipped.
        /// </summary>
        void IDItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            // Changing a property of an item does not change the list, so clearing the flag while
            // the lazy Where still enumerates it is allowed. The ?? turns a null list into an
            // empty loop instead of a NullReferenceException.
            foreach (var item in IndexList1?.Where(c => c.SearchSuit) ?? Enumerable.Empty<IndexItem>())
                item.SearchSuit = false;
            // This is a separate pass because an item can carry the ancestor mark without
            // SearchSuit, and the first filter would skip it.
            foreach (var item in IndexList1?.Where(c => c.SearchAncestorSuit) ?? Enumerable.Empty<IndexItem>())
                item.SearchAncestorSuit = false;

            // These are the same two passes over the second report's list; either list may be null
            // without affecting the other.
            foreach (var item in IndexList2?.Where(c => c.SearchSuit) ?? Enumerable.Empty<IndexItem>())
                item.SearchSuit = false;
            foreach (var item in IndexList2?.Where(c => c.SearchAncestorSuit) ?? Enumerable.Empty<IndexItem>())
                item.SearchAncestorSuit = false;
        }

        /// <summary>
        /// Only the user names go to the panes, not the QUser objects. Without ToList, OrderBy
        /// stays deferred, so the names are read and sorted each time the pane enumerates the
        /// sequence.
        /// </summary>
        void IDQUserItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            // Shows sorted user names, or null for a report without this data.
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.QUser != null ? 
                comparer.Info1.QUser.Select(c => c.UserName).OrderBy(c => c) : null;

            // The right pane is built on its own, so a first report without QUser still lets the
            // second pane show its names.
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.QUser != null ?
                comparer.Info2.QUser.Select(c => c.UserName).OrderBy(c => c) : null;
        }

        void OSItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            // Wraps a single object in a one-element array so the pane gets a collection; Info1
            // and Info2 must not be null here.
            comparer.LeftSectionContent = new SystemInfo[] { comparer.Info1.System };
            comparer.RightSectionContent = new SystemInfo[] { comparer.Info2.System };
        }

        void CommonItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            // Same single-item wrapping, but in an ObservableCollection of TreeViewModel.
            comparer.LeftSectionContent = new System.Collections.ObjectModel.ObservableCollection<TreeViewModel>(new[] { comparer.Info1.View });
            comparer.RightSectionContent = new System.Collections.ObjectModel.ObservableCollection<TreeViewModel>(new[] { comparer.Info2.View });
        }

        /// <summary>
        /// ToList materialises the sorted result, so the pane gets a List as it stood at selection
        /// time rather than a lazy query over NetFX.
        /// </summary>
        void NetFXItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.NetFX != null ?
                comparer.Info1.NetFX.OrderBy(c => c.Name).ToList() : null;
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.NetFX != null ?
                comparer.Info2.NetFX.OrderBy(c => c.Name).ToList() : null;
        }

        /// <summary>
        /// OrderBy is stable, so updates with equal names keep their stored order relative to each
        /// other.
        /// </summary>
        void UpdatesItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.Updates != null ?
                comparer.Info1.Updates.OrderBy(c => c.Name).ToList() : null;
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.Updates != null ?
                comparer.Info2.Updates.OrderBy(c => c.Name).ToList() : null;

        }

        void FireWallInfoSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            // Only FireWallInfo is checked for null; Profiles must be set whenever FireWallInfo
            // is.
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.FireWallInfo != null ?
                comparer.Info1.FireWallInfo.Profiles.OrderBy(c => c.ProfileType).ToList() : null;
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.FireWallInfo != null ?
                comparer.Info2.FireWallInfo.Profiles.OrderBy(c => c.ProfileType).ToList() : null;
        }
        /// <summary>
        /// The flag selects VariablesListWK, shown in stored order; false selects VariablesList
        /// sorted by name.
        /// </summary>
        void ENVItemSelected(object sender, System.Windows.RoutedEventArgs args) =>
            SetENV(true);

        /// <summary>
        /// Both handlers go through SetENV, so any change to how either variable list is shown
        /// belongs there.
        /// </summary>
        void VarItemSelected(object sender, System.Windows.RoutedEventArgs args) =>
            SetENV(false);

        /// <summary>
        /// Sorting both sides by the same key puts processes with the same name at similar
        /// positions in both panes, whatever order each report recorded them in.
        /// </summary>
        void ProcessesItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.Processes != null ?
                comparer.Info1.Processes.OrderBy(c => c.Name).ToList() : null;
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.Processes != null ?
                comparer.Info2.Processes.OrderBy(c => c.Name).ToList() : null;

        }

        void ServicesItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.Services != null ?
                comparer.Info1.Services.OrderBy(c => c.Name).ToList() : null;
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.Services != null ?
                comparer.Info2.Services.OrderBy(c => c.Name).ToList() : null;
        }

        /// <summary>
        /// Products, Networks and both KOMPAS sections hold one object per report, wrapped in a
        /// one-element array. None of them checks for null, so Info1 and Info2 must both be set
        /// before these handlers run.
        /// </summary>
        void ProductsItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = new Products[] { comparer.Info1.Products };
            comparer.RightSectionContent = new Products[] { comparer.Info2.Products };
        }

        void NetworksItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = new Networks[] { comparer.Info1.Networks };
            comparer.RightSectionContent = new Networks[] { comparer.Info2.Networks };
        }

        /// <summary>
        /// KOMPAS64 and KOMPAS86 have separate element types, so each pane gets an array typed for
        /// its section.
        /// </summary>
        void KOMPAS64ItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = new KOMPAS64[] { comparer.Info1.KOMPAS64 };
            comparer.RightSectionContent = new KOMPAS64[] { comparer.Info2.KOMPAS64 };
        }

        void KOMPAS86ItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = new KOMPAS86[] { comparer.Info1.KOMPAS86 };
            comparer.RightSectionContent = new KOMPAS86[] { comparer.Info2.KOMPAS86 };
        }

        /// <summary>
        /// Registered programs follow the same sorted-copy pattern, keyed by Name, with null for a
        /// report that has no such list.
        /// </summary>
        void RegistryItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.RegisteredPrograms != null ?
                comparer.Info1.RegisteredPrograms.OrderBy(c => c.Name).ToList() : null;
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.RegisteredPrograms != null ?
                comparer.Info2.RegisteredPrograms.OrderBy(c => c.Name).ToList() : null;
        }

        /// <summary>
        /// Each pane element is an anonymous object with the properties WK and Lic, so anything
        /// bound to the pane reads through those two names. Every GUID, on both sides of the join,
        /// must be non-null because ToLower is called on it. If WK.Products holds two entries with
        /// the same GUID, the matching licence shows up twice, once for each entry.
        /// </summary>
        void LicenseItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            // Left join with WK.Products by GUID, compared in lower case. Licences without a
            // matching product are kept with WK set to null and sorted by their own name. The two
            // listed GUIDs are left out.
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.Licenses != null ?
                (from lic in comparer.Info1.Licenses
                 join wkc in WK.Products on lic.GUID.ToLower() equals wkc.GUID.ToLower() into jwkc
                 from wkc in jwkc.DefaultIfEmpty()
                 where lic.GUID != "{82D80623-F986-4310-9A5D-75C5ECC395B3}" && lic.GUID != "{78B8ACAF-8D88-4501-881E-78A332229778}"
                 orderby wkc == null ? lic.Name : wkc.Name
                 select new { WK = wkc, Lic = lic }).ToList() : null;
            // This query repeats the left one over Info2, so a change to the join, the excluded
            // GUIDs or the ordering has to be made in both.
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.Licenses != null ?
                (from lic in comparer.Info2.Licenses
                 join wkc in WK.Products on lic.GUID.ToLower() equals wkc.GUID.ToLower() into jwkc
                 from wkc in jwkc.DefaultIfEmpty()
                 where lic.GUID != "{82D80623-F986-4310-9A5D-75C5ECC395B3}" && lic.GUID != "{78B8ACAF-8D88-4501-881E-78A332229778}"
                 orderby wkc == null ? lic.Name : wkc.Name
                 select new { WK = wkc, Lic = lic }).ToList() : null;
        }

        void DxDItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            // Passes DxDiag through as it is, without sorting or copying.
            comparer.LeftSectionContent = comparer.Info1 != null ? comparer.Info1.DxDiag : null;
            comparer.RightSectionContent = comparer.Info2 != null ? comparer.Info2.DxDiag : null;
        }

        void BaseBoardItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            // Both panes always get a list, possibly empty, rather than null, so the casts below
            // always succeed.
            comparer.LeftSectionContent = new System.Collections.Generic.List<BaseBoardInfo>();
            comparer.RightSectionContent = new System.Collections.Generic.List<BaseBoardInfo>();

            // The cast reads back the List assigned a few lines up. AddRange adds the boards in
            // Manufacturer order after the pane already holds the list.
            if (comparer.Info1 != null && comparer.Info1.BaseBoards != null)
                ((System.Collections.Generic.List<BaseBoardInfo>)comparer.LeftSectionContent).AddRange(comparer.Info1.BaseBoards.OrderBy(c => c.Manufacturer));

            if (comparer.Info2 != null && comparer.Info2.BaseBoards != null)
                ((System.Collections.Generic.List<BaseBoardInfo>)comparer.RightSectionContent).AddRange(comparer.Info2.BaseBoards.OrderBy(c => c.Manufacturer));
        }

        void BIOSItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            // Same pattern as the base boards: an empty list first, then filled when the report
            // has data.
            comparer.LeftSectionContent = new System.Collections.Generic.List<BIOSinfo>();
            comparer.RightSectionContent = new System.Collections.Generic.List<BIOSinfo>();

            // BIOS entries are ordered by SMBIOSBIOSVersion, using the default comparer of that
            // property's type.
            if (comparer.Info1 != null && comparer.Info1.BIOSes != null)
                ((System.Collections.Generic.List<BIOSinfo>)comparer.LeftSectionContent).AddRange(comparer.Info1.BIOSes.OrderBy(c => c.SMBIOSBIOSVersion));
            if (comparer.Info2 != null && comparer.Info2.BIOSes != null)
                ((System.Collections.Generic.List<BIOSinfo>)comparer.RightSectionContent).AddRange(comparer.Info2.BIOSes.OrderBy(c => c.SMBIOSBIOSVersion));
        }

        void ProcessorsItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.Processors != null ?
                comparer.Info1.Processors.OrderBy(c => c.Name).ToList() : null;
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.Processors != null ?
                comparer.Info2.Processors.OrderBy(c => c.Name).ToList() : null;
        }

        /// <summary>
        /// Memory modules are ordered by BankLabel, so with equal module counts the same bank sits
        /// at the same row in both panes.
        /// </summary>
        void MemoryItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.PhysicalMemory != null ?
                comparer.Info1.PhysicalMemory.OrderBy(c => c.BankLabel).ToList() : null;
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.PhysicalMemory != null ?
                comparer.Info2.PhysicalMemory.OrderBy(c => c.BankLabel).ToList() : null;
        }

        void VideoItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.VideoControllers != null ?
                comparer.Info1.VideoControllers.OrderBy(c => c.Name).ToList() : null;
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.VideoControllers != null ?
                comparer.Info2.VideoControllers.OrderBy(c => c.Name).ToList() : null;
        }

        void PrinterItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.Printers != null ?
                comparer.Info1.Printers.OrderBy(c => c.Name).ToList() : null;
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.Printers != null ?
                comparer.Info2.Printers.OrderBy(c => c.Name).ToList() : null;
        }

        /// <summary>
        /// Drives are ordered by DeviceID rather than by a name.
        /// </summary>
        void DriveItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.HardDrives != null ?
                comparer.Info1.HardDrives.OrderBy(c => c.DeviceID).ToList() : null;
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.HardDrives != null ?
                comparer.Info2.HardDrives.OrderBy(c => c.DeviceID).ToList() : null;
        }

        void MonitorItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            // Monitors are shown in stored order. The check already yields null, so the null test
            // adds nothing.
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.Monitors != null ? comparer.Info1.Monitors : null;
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.Monitors != null ? comparer.Info2.Monitors : null;
        }

        void FileItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            // The second OrderBy replaces the first as the primary key. Because OrderBy is stable,
            // the result is sorted by Path and then by Name.
            comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.Files != null ? comparer.Info1.Files.OrderBy(c=>c.Name).OrderBy(c=>c.Path).ToList() : null;
            // For example, entries given as (Path, Name) (B, a), (A, z), (A, b) become (B, a), (A,
            // b), (A, z) after the sort by Name, and then (A, b), (A, z), (B, a) after the stable
            // sort by Path.
            comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.Files != null ? comparer.Info2.Files.OrderBy(c => c.Name).OrderBy(c => c.Path).ToList() : null;
        }

        void SystemItemSelected(object sender, System.Windows.RoutedEventArgs args)
        {
            // No null checks here; both reports and their SystemDiagnostic must be loaded.
            comparer.LeftSectionContent = comparer.Info1.SystemDiagnostic.Section;
            comparer.RightSectionContent = comparer.Info2.SystemDiagnostic.Section;
        }

        // ------------------------------------------------------------------------------------------------------------
        void SetENV(bool isWK)
        {
            // In the WK branch each pane gets the VariablesListWK reference itself, not a sorted
            // copy, so changes to that list show through. The null-conditional gives null for a
            // report that is not loaded.
            if (isWK)
            {
                comparer.LeftSectionContent = comparer.Info1?.VariablesListWK;
                comparer.RightSectionContent = comparer.Info2?.VariablesListWK;
            }
            else
            {
                // The other branch checks both the report and its list for null, and ToList gives
                // a new list sorted by Name.
                comparer.LeftSectionContent = comparer.Info1 != null && comparer.Info1.VariablesList != null ?
                    comparer.Info1.VariablesList.OrderBy(c => c.Name).ToList() : null;
                comparer.RightSectionContent = comparer.Info2 != null && comparer.Info2.VariablesList != null ?
                    comparer.Info2.VariablesList.OrderBy(c => c.Name).ToList() : null;
            }
        }

        /// <summary>
        /// Collapses every node of each loaded tree, then expands the path to the entry with the
        /// same Section. It brings that entry into view only when isInner is set.
        /// </summary>
        void SetNIC(IndexItem secNIC, bool isInner = false)
        {
            // The Section string is kept before secNIC is reassigned below, because the second
            // tree's lookup needs the original value even after secNIC points into list 1.
            string section = secNIC.Section;
            if (comparer.Info1 != null)
            {
                foreach (IndexItem item in IndexList1List())
                    item.IsExpanded = false;

                // Looks up the node in this list by Section, so a node passed in from the other
                // tree still resolves. FirstOrDefault gives null when there is no match, and the
                // next call receives that null.
                secNIC = IndexList1.Where(c => c.Section == section).FirstOrDefault();
                foreach (IndexItem item in IndexList1List(secNIC))
                    item.IsExpanded = true;

                // Scrolling and selecting happen only for an inner call. The null test covers a
                // Section that this list does not contain.
                if (isInner && secNIC != null)
                {
                    secNIC.tvItem.BringIntoView();
                    // SelectedSectionItem runs once per loaded tree, so with both reports loaded
                    // it is called twice with the same Section.
                    SelectedSectionItem(secNIC.Section);
                }
            }
            // This block does not depend on the first one, so a missing first report does not stop
            // the second tree from being synced.
            if (comparer.Info2 != null)
            {
                foreach (IndexItem item in IndexList2List())
                    item.IsExpanded = false;

                // Looks up by the Section of the passed node, also when list 1 has no such node.
                secNIC = IndexList2.Where(c => c.Section == section).FirstOrDefault();
                foreach (IndexItem item in IndexList2List(secNIC))
                    item.IsExpanded = true;

                if (isInner && secNIC != null)
                {
                    // The found node's tvItem must be set, because BringIntoView is called on it
                    // directly.
                    secNIC.tvItem.BringIntoView();
                    SelectedSectionItem(secNIC.Section);
                }

            }
        }

        /// <summary>
        /// Expands the item before bringing it into view, and selects it last.
        /// </summary>
        void SelectedItemChange(System.Windows.Controls.TreeViewItem actualItem)
        {
            actualItem.IsExpanded = true;
            actualItem.BringIntoView();
            actualItem.IsSelected = true;
        }

    }
}
