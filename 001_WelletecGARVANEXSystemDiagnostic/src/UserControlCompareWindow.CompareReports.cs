/*
 * Paints each section of a tree of report sections by comparing the matching parts of two
 * diagnostic reports held by the comparer field. CompareReports reads both reports once, then
 * calls PaintTreeViewItem for each section with the two matching values and the name of that
 * section's tree item. Null-conditional chains pass null instead of throwing when a report or one
 * of its parts is absent. Collections with a clear key are sorted on both sides before they are
 * passed on. After all sections are painted, the comparer is flagged as compared and the current
 * tree selection is re-raised.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Логика взаимодействия для UserControlCompareWindow.xaml
    /// </summary>
    public partial class UserControlCompareWindow : UserControl
    {
        /// <summary>
        /// Сравнение отчетов
        /// </summary>
        public void CompareReports()
        {
            // Both reports are read once into locals, so every section below compares the same
            // pair even if the comparer's properties change later.
            Report report1 = comparer.Report1;
            Report report2 = comparer.Report2;

            // The tree item is passed by name, so the name string must match an item that
            // PaintTreeViewItem can resolve.
            PaintTreeViewItem(report1, report2, ReportItem.Name);

            // The identification item compares two parts per report: common information and user
            // are passed as two pairs.
            PaintTreeViewItem(
                report1?.Identification?.IdentificationCommonInformation,
                report1?.User,
                report2?.Identification?.IdentificationCommonInformation,
                report2?.User,
                IDItem.Name);
            // The common information item shows exactly these two parts, so it takes the same
            // colour.
            IDCommonItem.Background = IDItem.Background;

            // Users are sorted by UserName on both sides, so the two lists line up in one order
            // regardless of the order each report stored them in.
            PaintTreeViewItem(
                report1?.Identification?.QUsers?.OrderBy(c => c.UserName).ToList(),
                report2?.Identification?.QUsers?.OrderBy(c => c.UserName).ToList(),
                IDQUserItem.Name);

            // A parent section is compared as a whole object, apart from the child sections
            // painted after it.
            PaintTreeViewItem(report1?.OperatingSystem, report2?.OperatingSystem, OSItem.Name);

            PaintTreeViewItem(
                report1?.OperatingSystem?.CommonInformation,
                report2?.OperatingSystem?.CommonInformation,
                CommonItem.Name);

            PaintTreeViewItem(
                report1?.OperatingSystem?.MicrosoftNet?.OrderBy(c => c.Name).ToList(),
                report2?.OperatingSystem?.MicrosoftNet?.OrderBy(c => c.Name).ToList(),
                NetFXItem.Name);

            PaintTreeViewItem(
                report1?.OperatingSystem?.WindowsUpdates?.OrderBy(c => c.Name).ToList(),
                report2?.OperatingSystem?.WindowsUpdates?.OrderBy(c => c.Name).ToList(),
                UpdatesItem.Name);

            // Firewall profiles are keyed by ProfileType rather than Name, so both sides are
            // sorted on that.
            PaintTreeViewItem(
                report1?.OperatingSystem?.FireWallInfoProfiles?.OrderBy(c => c.ProfileType).ToList(),
                report2?.OperatingSystem?.FireWallInfoProfiles?.OrderBy(c => c.ProfileType).ToList(),
                FireWall.Name);

            PaintTreeViewItem(report1?.Environment, report2?.Environment, ENVItem.Name);

            PaintTreeViewItem(
                report1?.Environment?.Variables?.OrderBy(c => c.Name).ToList(),
                report2?.Environment?.Variables?.OrderBy(c => c.Name).ToList(),
                VarItem.Name);

            PaintTreeViewItem(
                report1?.Environment?.Processes?.OrderBy(c => c.Name).ToList(),
                report2?.Environment?.Processes?.OrderBy(c => c.Name).ToList(),
                ProcessesItem.Name);

            PaintTreeViewItem(
                report1?.Environment?.Services?.OrderBy(c => c.Name).ToList(),
                report2?.Environment?.Services?.OrderBy(c => c.Name).ToList(),
                ServicesItem.Name);

            // These collections are passed in report order without sorting.
            PaintTreeViewItem(report1?.Environment?.InstalledProducts, report2?.Environment?.InstalledProducts,
              ProductsItem.Name);

            PaintTreeViewItem(report1?.Environment?.Networks, report2?.Environment?.Networks,
               NetworksItem.Name);

            PaintTreeViewItem(report1?.Environment?.KOMPAS3DX64, report2?.Environment?.KOMPAS3DX64,
              KOMPAS64Item.Name);

            PaintTreeViewItem(report1?.Environment?.KOMPAS3DX86, report2?.Environment?.KOMPAS3DX86,
                KOMPAS86Item.Name);

            PaintTreeViewItem(report1?.Environment?.Registry, report2?.Environment?.Registry,
              RegistryItem.Name);

            PaintTreeViewItem(report1?.Environment?.LicenseSystem, report2?.Environment?.LicenseSystem,
              LicenseItem.Name);

            PaintTreeViewItem(report1?.Hardware, report2?.Hardware, HardItem.Name);

            PaintTreeViewItem(report1?.Hardware?.BaseBoard, report2?.Hardware?.BaseBoard, BaseBoardItem.Name);

            PaintTreeViewItem(report1?.Hardware?.BIOS, report2?.Hardware?.BIOS, BIOSItem.Name);

            PaintTreeViewItem(
                report1?.Hardware?.Processors?.OrderBy(c => c.Name).ToList(),
                report2?.Hardware?.Processors?.OrderBy(c => c.Name).ToList(),
                ProcessorsItem.Name);

            PaintTreeViewItem(report1?.Hardware?.Memory, report2?.Hardware?.Memory, MemoryItem.Name);

            PaintTreeViewItem(
                report1?.Hardware?.VideoControllers?.OrderBy(c => c.Name).ToList(),
                report2?.Hardware?.VideoControllers?.OrderBy(c => c.Name).ToList(),
                VideoItem.Name);

            PaintTreeViewItem(report1?.Hardware?.Monitors, report2?.Hardware?.Monitors, MonitorItem.Name);

            PaintTreeViewItem(
                report1?.Hardware?.Printers?.OrderBy(c => c.Name).ToList(),
                report2?.Hardware?.Printers?.OrderBy(c => c.Name).ToList(),
                PrinterItem.Name);

            // Drives are ordered by DeviceID, the key used for them here.
            PaintTreeViewItem(
                report1?.Hardware?.HardDrives?.OrderBy(c => c.DeviceID).ToList(),
                report2?.Hardware?.HardDrives?.OrderBy(c => c.DeviceID).ToList(),
                DriveItem.Name);

            PaintTreeViewItem(report1?.Hardware?.DxDiag, report2?.Hardware?.DxDiag, DxDItem.Name);

            PaintTreeViewItem(report1?.FileSystem, report2?.FileSystem, FileItem.Name);

            PaintTreeViewItem(report1?.FileSystemSystemLogs, report2?.FileSystemSystemLogs, SystemItem.Name);

            // The flag is set only after every section has been painted; if any call above throws,
            // it stays unset.
            comparer.IsCompared = true;

            // Nothing is refreshed when the tree is null, nothing is selected, or the selection is
            // not a TreeViewItem.
            if (!(SelectionTree?.SelectedItem is TreeViewItem selectedItem))
            {
                return;
            }

            // In WPF, setting IsSelected to a value it already has raises no change, so it is
            // cleared and then set again. This fires the selection events again, letting the
            // current view update with the new comparison.
            selectedItem.IsSelected = false;
            selectedItem.IsSelected = true;
        }
    }
}
