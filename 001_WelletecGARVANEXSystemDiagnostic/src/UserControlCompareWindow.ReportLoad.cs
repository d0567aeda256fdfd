/*
 * Builds the comparison sections for the left and right reports and numbers their tree nodes into
 * flat index lists. OnReportLoad1 and OnReportLoad2 each create one section object per part of
 * their report and store it on Comparer. They then pass a fixed sequence of tree items to
 * LoadIndexList1 or LoadIndexList2, threading one running counter through every call. Each method
 * then sets its loaded flag and calls AfterReportLoad, which runs CompareReports only once both
 * flags are set and then refreshes the tree selection. BuildIndexList flattens a section tree
 * depth-first, giving each node the next counter value and a link to its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Welletec.GARVANEX.SystemDiagnostic;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Env;
using System.Windows.Markup;
using System.Windows.Input;
using Id = Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Id;
using Env = Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Env;
using OS = Welletec.GARVANEX.SystemDiagnosticComparer.Sections.OS;
using Hard = Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Hard;
using User = Welletec.GARVANEX.SystemDiagnosticComparer.Sections.User;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    public partial class UserControlCompareWindow: UserControl
    {
        /// <summary>
        /// Rebuilds every left-side section from Report1, indexes them into Sections1 and
        /// IndexList1, and marks the first report as loaded. Missing report parts reach the section
        /// constructors as null through the null-conditional chains.
        /// </summary>
        public void OnReportLoad1()
        {
            // Running number passed by ref to every LoadIndexList1 call below. Header items leave
            // it unchanged, while each data section and each node in its trees advances it by one,
            // so numbers keep rising across the whole report.
            int idx = 0;
            ResetLeft();
            StatusReportText("Выполняется построение разделов первого отчета...");
            // The identification common section is the only one built from two report parts: the
            // identification data and the user data.
            Comparer.ID_Com1 = new Id.Id_Id_Common_Section(comparer, comparer?.Report1?.Identification?.IdentificationCommonInformation, comparer?.Report1?.User);
            Comparer.ID_QUser1 = new Id.Id_Id_QUsers_Section(comparer,comparer?.Report1?.Identification?.QUsers, null);
            Comparer.OS_Com1 = new OS.OS_CommonInformation_Section(comparer,comparer.Report1?.OperatingSystem?.CommonInformation);
            Comparer.OS_Net1 = new OS.OS_NetFX_Section(comparer, comparer.Report1?.OperatingSystem?.MicrosoftNet);
            Comparer.OS_FWall1 = new OS.OS_FireWall_Section(comparer,comparer?.Report1?.OperatingSystem?.FireWallInfoProfiles);
            Comparer.OS_Upd1 = new OS.OS_WindowsUpdates_Section(comparer, comparer.Report1?.OperatingSystem?.WindowsUpdates);
            Comparer.Env_Var1 = new Env.Env_Variables_Section(comparer, comparer.Report1?.Environment?.Variables);
            Comparer.Env_Proc1 = new Env.Env_Processes_Section(comparer, comparer.Report1?.Environment?.Processes);
            Comparer.Env_Serv1 = new Env.Env_Services_Section(comparer, comparer.Report1?.Environment?.Services);
            Comparer.Env_Prod1 = new Env_InstalledProducts_Section(comparer, comparer.Report1?.Environment?.InstalledProducts);
            Comparer.Env_Net1  = new Env.Env_Networks_Section(comparer, comparer.Report1?.Environment?.Networks);
            // The 64-bit, 32-bit and general registry sections share one section type and differ
            // only in the registry data passed in.
            Comparer.Env_K641 = new Env.Env_Registry_Section(comparer, comparer.Report1?.Environment?.KOMPAS3DX64);
            Comparer.Env_K861 = new Env.Env_Registry_Section(comparer, comparer.Report1?.Environment?.KOMPAS3DX86);
            Comparer.Env_Reg1 = new Env.Env_Registry_Section(comparer, comparer.Report1?.Environment?.Registry);
            Comparer.Env_Lic1 = new Env.Env_LicenseSystem_Section(comparer, comparer.Report1?.Environment?.LicenseSystem);

            Comparer.Hard_Base1 = new Hard.Hard_BaseBoard_Section(comparer, comparer.Report1?.Hardware?.BaseBoard);
            Comparer.Hard_BIOS1 = new Hard.Hard_BIOS_Section(comparer, comparer.Report1?.Hardware?.BIOS);
            Comparer.Hard_Proc1 = new Hard.Hard_Processors_Section(comparer, comparer.Report1?.Hardware?.Processors);
            Comparer.Hard_Mem1 = new Hard.Hard_Memory_Section(comparer, comparer.Report1?.Hardware?.Memory);
            Comparer.Hard_Vid1 = new Hard.Hard_VideoControllers_Section(comparer, comparer.Report1?.Hardware?.VideoControllers);
            Comparer.Hard_Print1 = new Hard.Hard_Printers_Section(comparer, comparer.Report1?.Hardware?.Printers);
            Comparer.Hard_Drive1 = new Hard.Hard_Drives_Section(comparer, comparer.Report1?.Hardware?.HardDrives);
            Comparer.Hard_DxD1 = new Hard.Hard_DxDiag_Section(comparer, comparer.Report1?.Hardware?.DxDiag);
            Comparer.Hard_Mon1 = new Hard.Hard_Monitors_Section(comparer, comparer.Report1?.Hardware?.Monitors);

            Comparer.User1 = new User.User_User_Section(comparer, comparer?.Report1?.User);

            // The file system and event log sections are built without a namespace alias, unlike
            // the groups above.
            Comparer.File_File1 = new FileSystem_Section(comparer, comparer.Report1?.FileSystem);
            Comparer.File_Sys1 = new EventLog_Section(comparer, comparer.Report1?.FileSystemSystemLogs);

            // Items passed with a null section are group headers: they get SectionIndex 0 and
            // consume no number. For example, from idx 0, ReportItem and IDItem stay at 0. ID_Com1
            // then takes section index 1, and a root node with two children under it takes 2, 3
            // and 4.
            LoadIndexList1(null, ref idx, ReportItem);
            LoadIndexList1(null, ref idx, IDItem);
            // User1 is passed as the extra source, so its trees are numbered right after the
            // identification trees and share the identification item's name and section index.
            LoadIndexList1(Comparer.ID_Com1, ref idx, IDCommonItem, Comparer.User1);
            LoadIndexList1(Comparer.ID_QUser1, ref idx, IDQUserItem);

            LoadIndexList1(null, ref idx, OSItem);
            LoadIndexList1(Comparer.OS_Com1, ref idx, CommonItem);
            LoadIndexList1(Comparer.OS_Net1, ref idx, NetFXItem);
            // The updates item is indexed before the firewall item, although the sections were
            // built in the opposite order; only this call order decides the numbering, and
            // OnReportLoad2 uses the same order.
            LoadIndexList1(Comparer.OS_Upd1, ref idx, UpdatesItem);
            LoadIndexList1(Comparer.OS_FWall1, ref idx, FireWall);

            LoadIndexList1(null, ref idx, ENVItem);
            LoadIndexList1(Comparer.Env_Var1, ref idx, VarItem);
            LoadIndexList1(Comparer.Env_Proc1, ref idx, ProcessesItem);
            LoadIndexList1(Comparer.Env_Serv1, ref idx, ServicesItem);
            LoadIndexList1(Comparer.Env_Prod1, ref idx, ProductsItem);
            LoadIndexList1(Comparer.Env_Net1, ref idx, NetworksItem);
            LoadIndexList1(Comparer.Env_K641, ref idx, KOMPAS64Item);
            LoadIndexList1(Comparer.Env_K861, ref idx, KOMPAS86Item);
            LoadIndexList1(Comparer.Env_Reg1, ref idx, RegistryItem);
            LoadIndexList1(Comparer.Env_Lic1, ref idx, LicenseItem);

            LoadIndexList1(null, ref idx, HardItem);
            LoadIndexList1(Comparer.Hard_Base1, ref idx, BaseBoardItem);
            LoadIndexList1(Comparer.Hard_BIOS1, ref idx, BIOSItem);
            LoadIndexList1(Comparer.Hard_Proc1, ref idx, ProcessorsItem);
            LoadIndexList1(Comparer.Hard_Mem1, ref idx, MemoryItem);
            LoadIndexList1(Comparer.Hard_Vid1, ref idx, VideoItem);
            LoadIndexList1(Comparer.Hard_Print1, ref idx, PrinterItem);
            LoadIndexList1(Comparer.Hard_Drive1, ref idx, DriveItem);
            LoadIndexList1(Comparer.Hard_DxD1, ref idx, DxDItem);
            LoadIndexList1(Comparer.Hard_Mon1, ref idx, MonitorItem);

            LoadIndexList1(Comparer.File_File1, ref idx, FileItem);
            LoadIndexList1(Comparer.File_Sys1, ref idx, SystemItem);

            // Marks the left report as loaded; AfterReportLoad compares only when both this flag
            // and switch2 are set.
            Comparer.switch1 = true;

            // Every new left section starts as not painted, since none has been drawn from the new
            // data yet.
            Sections1.ForEach(c => c.IsPainted = false);
            AfterReportLoad();
        }

        public void AfterReportLoad()
        {
            // A newly loaded report clears the compared state, even when only one side changed,
            // and enables search.
            comparer.IsCompared = false;
            comparer.SearchEnabled = true;
            TransparentSelectionTree();
            // With one report loaded, comparison is skipped; loading the second report later runs
            // it through this same check.
            if (Comparer.switch1 && Comparer.switch2)
            {
                CompareReports();
            }
            // With no selection yet, the identification item is selected by default. Otherwise
            // the selected event is raised again on the current item, so its view is redrawn from
            // the newly built sections.
            if (SelectionTree.SelectedItem == null)
            {
                IDCommonItem.IsSelected = true;
            }
            else
            {
                // The selected item is cast to TreeViewItem so the selected routed event can be
                // raised on it directly.
                TreeViewItem selectedItem = SelectionTree.SelectedItem as TreeViewItem;
                selectedItem.RaiseEvent(new RoutedEventArgs(TreeViewItem.SelectedEvent, selectedItem));
            }
            // Focus returns to the tree so keyboard navigation continues after loading.
            SelectionTree.Focus();
        }

        /// <summary>
        /// Mirror of OnReportLoad1 for Report2, filling Sections2 and IndexList2 and setting
        /// switch2. Its LoadIndexList2 calls follow the same item order as the left side, so both
        /// sides list their tree items in the same sequence.
        /// </summary>
        public void OnReportLoad2()
        {
            int idx = 0;
            ResetRight();
            StatusReportText("Выполняется построение разделов второго отчета...");
            Comparer.ID_Com2 = new Id.Id_Id_Common_Section(comparer, comparer?.Report2?.Identification?.IdentificationCommonInformation, comparer?.Report2?.User);
            Comparer.ID_QUser2 = new Id.Id_Id_QUsers_Section(comparer, comparer?.Report2?.Identification?.QUsers, null);
            Comparer.OS_Com2 = new OS.OS_CommonInformation_Section(comparer, comparer.Report2?.OperatingSystem?.CommonInformation);
            Comparer.OS_Net2 = new OS.OS_NetFX_Section(comparer, comparer.Report2?.OperatingSystem?.MicrosoftNet);
            Comparer.OS_Upd2 = new OS.OS_WindowsUpdates_Section(comparer, comparer.Report2?.OperatingSystem?.WindowsUpdates);
            Comparer.OS_FWall2 = new OS.OS_FireWall_Section(comparer, comparer?.Report2?.OperatingSystem?.FireWallInfoProfiles);
            Comparer.Env_Var2 = new Env.Env_Variables_Section(comparer, comparer.Report2?.Environment?.Variables);
            Comparer.Env_Proc2 = new Env.Env_Processes_Section(comparer, comparer.Report2?.Environment?.Processes);
            Comparer.Env_Serv2 = new Env.Env_Services_Section(comparer, comparer.Report2?.Environment?.Services);
            Comparer.Env_Prod2 = new Env_InstalledProducts_Section(comparer, comparer.Report2?.Environment?.InstalledProducts);
            Comparer.Env_Net2 = new Env.Env_Networks_Section(comparer, comparer.Report2?.Environment?.Networks);
            Comparer.Env_K642 = new Env.Env_Registry_Section(comparer, comparer.Report2?.Environment?.KOMPAS3DX64);
            Comparer.Env_K862 = new Env.Env_Registry_Section(comparer, comparer.Report2?.Environment?.KOMPAS3DX86);
            Comparer.Env_Reg2 = new Env.Env_Registry_Section(comparer, comparer.Report2?.Environment?.Registry);
            Comparer.Env_Lic2 = new Env.Env_LicenseSystem_Section(comparer, comparer.Report2?.Environment?.LicenseSystem);

            Comparer.Hard_Base2 = new Hard.Hard_BaseBoard_Section(comparer, comparer.Report2?.Hardware?.BaseBoard);
            Comparer.Hard_BIOS2 = new Hard.Hard_BIOS_Section(comparer, comparer.Report2?.Hardware?.BIOS);
            Comparer.Hard_Proc2 = new Hard.Hard_Processors_Section(comparer, comparer.Report2?.Hardware?.Processors);
            Comparer.Hard_Mem2 = new Hard.Hard_Memory_Section(comparer, comparer.Report2?.Hardware?.Memory);
            Comparer.Hard_Vid2 = new Hard.Hard_VideoControllers_Section(comparer, comparer.Report2?.Hardware?.VideoControllers);
            Comparer.Hard_Print2 = new Hard.Hard_Printers_Section(comparer, comparer.Report2?.Hardware?.Printers);
            Comparer.Hard_Drive2 = new Hard.Hard_Drives_Section(comparer, comparer.Report2?.Hardware?.HardDrives);
            Comparer.Hard_DxD2 = new Hard.Hard_DxDiag_Section(comparer, comparer.Report2?.Hardware?.DxDiag);
            Comparer.Hard_Mon2 = new Hard.Hard_Monitors_Section(comparer, comparer.Report2?.Hardware?.Monitors);
            
            Comparer.User2 = new User.User_User_Section(comparer, comparer?.Report2?.User);

            Comparer.File_File2 = new FileSystem_Section(comparer, comparer.Report2?.FileSystem);
            Comparer.File_Sys2 = new EventLog_Section(comparer, comparer.Report2?.FileSystemSystemLogs);

            LoadIndexList2(null, ref idx, ReportItem);
            LoadIndexList2(null, ref idx, IDItem);
            LoadIndexList2(Comparer.ID_Com2, ref idx, IDCommonItem, Comparer.User2);
            LoadIndexList2(Comparer.ID_QUser2, ref idx, IDQUserItem);

            LoadIndexList2(null, ref idx, OSItem);
            LoadIndexList2(Comparer.OS_Com2, ref idx, CommonItem);
            LoadIndexList2(Comparer.OS_Net2, ref idx, NetFXItem);
            LoadIndexList2(Comparer.OS_Upd2, ref idx, UpdatesItem);
            LoadIndexList2(Comparer.OS_FWall2, ref idx, FireWall);

            LoadIndexList2(null, ref idx, ENVItem);
            LoadIndexList2(Comparer.Env_Var2, ref idx, VarItem);
            LoadIndexList2(Comparer.Env_Proc2, ref idx, ProcessesItem);
            LoadIndexList2(Comparer.Env_Serv2, ref idx, ServicesItem);
            LoadIndexList2(Comparer.Env_Prod2, ref idx, ProductsItem);
            LoadIndexList2(Comparer.Env_Net2, ref idx, NetworksItem);
            LoadIndexList2(Comparer.Env_K642, ref idx, KOMPAS64Item);
            LoadIndexList2(Comparer.Env_K862, ref idx, KOMPAS86Item);
            LoadIndexList2(Comparer.Env_Reg2, ref idx, RegistryItem);
            LoadIndexList2(Comparer.Env_Lic2, ref idx, LicenseItem);
        
            LoadIndexList2(null, ref idx, HardItem);
            LoadIndexList2(Comparer.Hard_Base2, ref idx, BaseBoardItem);
            LoadIndexList2(Comparer.Hard_BIOS2, ref idx, BIOSItem);
            LoadIndexList2(Comparer.Hard_Proc2, ref idx, ProcessorsItem);
            LoadIndexList2(Comparer.Hard_Mem2, ref idx, MemoryItem);
            LoadIndexList2(Comparer.Hard_Vid2, ref idx, VideoItem);
            LoadIndexList2(Comparer.Hard_Print2, ref idx, PrinterItem);
            LoadIndexList2(Comparer.Hard_Drive2, ref idx, DriveItem);
            LoadIndexList2(Comparer.Hard_DxD2, ref idx, DxDItem);
            LoadIndexList2(Comparer.Hard_Mon2, ref idx, MonitorItem);

            LoadIndexList2(Comparer.File_File2, ref idx, FileItem);
            LoadIndexList2(Comparer.File_Sys2, ref idx, SystemItem);

            Comparer.switch2 = true;

            Sections2.ForEach(c => c.IsPainted = false);
            AfterReportLoad();
        }

        /// <summary>
        /// Command handler that compares on request, without checking whether both reports are
        /// loaded.
        /// </summary>
        private void CompareFilesExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CompareReports();
        }

        /// <summary>
        /// Flattens a tree depth-first into TreeViewItemAdvanced entries, parent before children.
        /// For a node with children A and B, where A has child C, from idx 5 the order is node 6, A
        /// 7, C 8, B 9.
        /// </summary>
        private List<TreeViewItemAdvanced> BuildTreeList(TreeViewModel TreeItem, string sectionName, ref int idx)
        {
            // Capacity covers the node and its direct children; deeper levels grow the list as
            // needed.
            var list = new List<TreeViewItemAdvanced>(TreeItem.Items.Count + 1);
            // The counter advances before each node is numbered, so the first node gets the
            // caller's value plus one.
            idx++;
            list.Add(new TreeViewItemAdvanced(TreeItem, idx, sectionName));

            if (TreeItem.Items.Count() > 0)
            {
                foreach (TreeViewModel child in TreeItem.Items)
                {
                    // Recursion passes idx by ref so sibling subtrees continue the numbering
                    // instead of restarting it.
                    list.AddRange(BuildTreeList(child, sectionName, ref idx));
                }
            }
            return list;
        }

        //Для индексов
        private List<IndexItem> BuildIndexList(TreeViewModel TreeItem, string sectionName, ref int idx, int sectionIndex, IndexItem parent)
        {
            // Same depth-first numbering as BuildTreeList, but produces IndexItem entries that
            // record the header, the section name, the owning section index and the parent entry.
            var list = new List<IndexItem>();
            idx++;
            // Root entries receive the null parent passed by LoadIndexList1, and every child
            // receives the entry built here as its parent.
            IndexItem indexItem = new IndexItem(idx, TreeItem.Header, sectionName, parent);
            indexItem.Section = sectionIndex;
            list.Add(indexItem);

            if (TreeItem.Items.Count() > 0)
            {
                foreach (TreeViewModel child in TreeItem.Items)
                {
                    list.AddRange(BuildIndexList(child, sectionName, ref idx, sectionIndex, indexItem));
                }
            }
            return list;
        }

        /// <summary>
        /// Registers one left-side tree item in Sections1 and appends the numbered nodes of its
        /// section trees to IndexList1. o1 and o11 are dynamic, so their SectionTree member is
        /// resolved at run time. Failures are logged instead of thrown, so one broken section does
        /// not stop the remaining calls in OnReportLoad1.
        /// </summary>
        public void LoadIndexList1(dynamic o1, ref int idx, TreeViewItem treeSec, dynamic o11 = null)
        {
            // Progress marker included in the log message to show where a failure happened.
            string step = "";
            try
            {
                step = "1";
            // A null Header fails here, at step 1, and is caught by the outer handler before
            // anything is added.
            string name = treeSec.Header.ToString();
            
            IndexSection indexSection = new IndexSection(name, treeSec);
            step = "2";
            // A null section marks a group header: it is added with index 0 and contributes no
            // index entries.
            if (o1 == null)
            {
                step = "3";
                indexSection.SectionIndex = 0;
                Sections1.Add(indexSection);
            }
            else
            {
                    try
                    {
                        step = "4";
                        // The section takes the next number before its trees are walked, so its
                        // index is lower than those of all its nodes.
                        idx++;
                        indexSection.SectionIndex=idx;
                        // The section is added before its trees are walked, so it stays in
                        // Sections1 even if the walk below fails.
                        Sections1.Add(indexSection);
                        step = "5";
                        // Step reads 5 while enumerating and 6 inside BuildIndexList, so a failure
                        // while reading SectionTree itself is logged as step 5.
                        foreach (TreeViewModel treeItem in o1.SectionTree)
                        {
                            step = "6";
                            // Each tree's entries are appended as soon as they are built, so trees
                            // processed before a failure remain in IndexList1.
                            IndexList1.AddRange(BuildIndexList(treeItem, name, ref idx, indexSection.SectionIndex, null));
                            step = "5";
                        }

                        // The optional second source adds its trees under the same name and
                        // section index, numbered after the first source's trees.
                        if (o11 != null)
                        {
                            foreach (TreeViewModel treeItem in o11.SectionTree)
                            {
                                step = "6.1";
                                IndexList1.AddRange(BuildIndexList(treeItem, name, ref idx, indexSection.SectionIndex, null));
                                step = "5.1";
                            }
                        }
                    }
                    catch (Exception er)
                    {
                        // The inner handler covers failures after the section is registered,
                        // logging the tree item's Name together with the last step reached.
                        ReportLogger.SendLogMessage(GetType().Name +
                                                    ": Ошибка при добавлении: " + treeSec.Name+"(step "+step+"):"+er.Message,
                            MessageTypes.Error);
                    }
                }
            }
            catch (Exception exception)
            {
                // The outer handler covers failures before registration, such as reading the
                // header or creating the IndexSection.
                ReportLogger.SendLogMessage(GetType().Name + ": Ошибка при добавлении: " + treeSec.Name + "(step " + step + "):" + exception.Message, MessageTypes.Error);
            }
        }
    }
}
