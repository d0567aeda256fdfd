/*
 * Loads a saved diagnostic report and builds one section object per report area, and exposes the
 * binding properties that drive a WPF view comparing two such reports. ComparerStartup parses the
 * file into Report1, attaches a fresh informator1 and fills only the section fields ending in 1,
 * then sets switch1. The section fields are static, so every Comparer instance shares the same
 * section objects. Search state lives on the instance, but toggling SearchIsActive pushes a
 * SearchString change notification to every built section on both sides. Clear resets all shared
 * section fields, both switches and both informators' progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Windows;
using System.Reflection;
using System.Resources;
using System.Collections;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Controls;
using NLog.Targets;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Id;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections.OS;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Env;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Hard;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections.User;
using SysDiag = Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Most setters raise PropertyChanged on every assignment, even when the value is unchanged.
    /// StatusText is the only setter that compares values first.
    /// </summary>
    public  class Comparer : INotifyPropertyChanged
    {
        public int myInstance;

        /// <summary>
        /// Clear zeroes each informator's Percent. ComparerStartup replaces informator1 with a new
        /// instance and hands it to the loaded report, so any reference taken earlier goes stale
        /// after a load.
        /// </summary>
        public SysDiag.Informator informator1;
        public SysDiag.Informator informator2;

        /// <summary>
        /// These fields are static, so any Comparer that calls ComparerStartup overwrites the
        /// sections another instance was showing. The suffix 1 or 2 tells which side of the
        /// comparison a field holds.
        /// </summary>
        public static Id_Id_Common_Section 
                ID_Com1, ID_Com2;
        public static Id_Id_QUsers_Section 
                ID_QUser1, ID_QUser2;

        public static OS_CommonInformation_Section 
                OS_Com1, OS_Com2;
        public static OS_NetFX_Section 
                OS_Net1, OS_Net2;
        public static OS_WindowsUpdates_Section 
                OS_Upd1, OS_Upd2;
        public static OS_FireWall_Section 
                OS_FWall1, OS_FWall2;

        public static Env_Variables_Section 
                Env_Var1, Env_Var2;
        public static Env_Processes_Section 
                Env_Proc1, Env_Proc2;
        public static Env_Services_Section 
                Env_Serv1, Env_Serv2;
        public static Env_InstalledProducts_Section 
                Env_Prod1, Env_Prod2;
        public static Env_Networks_Section 
                Env_Net1, Env_Net2;
        /// <summary>
        /// One section type serves three fields per side. ComparerStartup feeds each of them a
        /// different subtree of the report's Environment: KOMPAS3DX64, KOMPAS3DX86 and Registry.
        /// </summary>
        public static Env_Registry_Section 
                Env_K641, Env_K642,
                Env_K861, Env_K862,
                Env_Reg1, Env_Reg2;
        public static Env_LicenseSystem_Section 
                Env_Lic1, Env_Lic2;

        public static Hard_BaseBoard_Section 
                Hard_Base1, Hard_Base2;
        public static Hard_BIOS_Section 
                Hard_BIOS1, Hard_BIOS2;
        public static Hard_Processors_Section 
                Hard_Proc1, Hard_Proc2;
        public static Hard_Memory_Section 
                Hard_Mem1, Hard_Mem2;
        public static Hard_VideoControllers_Section 
                Hard_Vid1, Hard_Vid2;
        public static Hard_Monitors_Section
                Hard_Mon1, Hard_Mon2;
        public static Hard_Printers_Section 
                Hard_Print1, Hard_Print2;
        public static Hard_Drives_Section 
                Hard_Drive1, Hard_Drive2;
        public static Hard_DxDiag_Section 
                Hard_DxD1, Hard_DxD2;

        public static User_User_Section 
                User1, User2;

        /// <summary>
        /// File_Sys fields hold the event log section, which is built from the report's
        /// FileSystemSystemLogs subtree and not from FileSystem.
        /// </summary>
        public static FileSystem_Section 
                File_File1, File_File2;
        public static EventLog_Section 
                File_Sys1, File_Sys2;

        private SysDiag.Report report1;
        private SysDiag.Report report2;
        private string name1;
        private string name2;
        private bool isCompared;
        private bool isPainted;

        private bool searchEnabled;
        private bool searchIsActive;
        private bool searchThisSectionOnly = false;
        private string searchPattern;
        private int searchTotal;
        private string statusText;
        /// <summary>
        /// A negative value makes PercentageText empty, which hides the percentage while still
        /// allowing 0 to show as "0%".
        /// </summary>
        private int percento;

        /// <summary>
        /// Each brush is a new SolidColorBrush built from a colour rather than the shared Brushes
        /// instance. Those shared instances are frozen, while these are not and can be changed at
        /// runtime. The brushes are static, so any change affects every view that uses them.
        /// </summary>
        static internal Brush noComparedBrush = new SolidColorBrush(Brushes.Transparent.Color);

        static internal Brush eqvBrush =        new SolidColorBrush(Brushes.Transparent.Color);
        /// <summary>
        /// Pale yellow (255, 255, 165) for noEqvBrush and pale pink (255, 215, 240) for
        /// noFoundBrush. The brushes for equal entries and for search ancestors are transparent, so
        /// those rows get no background.
        /// </summary>
        static internal Brush noEqvBrush =      new SolidColorBrush(Color.FromRgb(255, 255, 165));
        static internal Brush noFoundBrush =    new SolidColorBrush(Color.FromRgb(255, 215, 240));

        static internal Brush searchSuitBrush = new SolidColorBrush(Brushes.RoyalBlue.Color);
        static internal Brush searchSuitAncestorBrush = new SolidColorBrush(Brushes.Transparent.Color);
        static internal Brush joinSearchSuitBrush= new SolidColorBrush(Brushes.Tomato.Color);
        /// <summary>
        /// ComparerStartup sets switch1 to true only after all side-1 sections have been built.
        /// Clear resets both flags.
        /// </summary>
        static public bool switch1 = false;
        static public bool switch2 = false;

        public string SearchSectionOnly;

        /// <summary>
        /// The resolve handler is added once per construction, and because it is static the
        /// subscription does not hold this instance. It is registered before anything else so that
        /// an assembly embedded as a resource can be found the first time normal probing fails.
        /// </summary>
        public Comparer()
        {
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomainAssemblyResolve);

            IsCompared = false;
            searchEnabled = false;
            searchIsActive = false;
            searchPattern = String.Empty;
            
            // The informators are created up front so that Clear can run before any report is
            // loaded without failing on informator1.Percent.
            informator1 = new SysDiag.Informator();
            informator2 = new SysDiag.Informator();

        }

        #region Data binding
        public SysDiag.Report Report1
        {
            get
            {
                return report1;
            }

            set
            {
                report1 = value;
                OnPropertyChanged("Report1");
            }
        }

        public SysDiag.Report Report2
        {
            get
            {
                return report2;
            }

            set
            {
                report2 = value;
                OnPropertyChanged("Report2");
            }
        }

        public string Name1
        {
            get
            {
                return name1;
            }

            set
            {
                name1 = value;
                OnPropertyChanged("Name1");
            }
        }

        public string Name2
        {
            get
            {
                return name2;
            }

            set
            {
                name2 = value;
                OnPropertyChanged("Name2");
            }
        }

        public bool IsCompared
        {
            get
            {
                return isCompared;
            }

            set
            {
                isCompared = value;
                OnPropertyChanged("IsCompared");
            }
        }

        public bool IsPainted
        {
            get
            {
                return isPainted;
            }

            set
            {
                isPainted = value;
                OnPropertyChanged("IsPainted");
            }
        }

        public string StatusText
        {
            get
            {
                return statusText;
            }

            set
            {
                if (statusText != value)
                {
                    statusText = value;
                    // The event is raised directly with a fixed name and only when the text really
                    // changes, so repeated identical status updates cause no UI refresh.
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("StatusText"));
                }
            }
        }

        /// <summary>
        /// This property is derived and has no setter. For example, percento 42 gives "42%", 0
        /// gives "0%", and -1 gives "".
        /// </summary>
        public string PercentageText
        {
            get
            {
                if (percento < 0)
                    return "";
                else
                    return percento.ToString() + "%";
            }
        }

        public int Percento
        {
            get
            {
                return percento;
            }

            set
            {
                // PercentageText is computed from percento, so it is notified here as well;
                // without that the bound percentage label would not update.
                percento = value;
                OnPropertyChanged("Percento");
                OnPropertyChanged("PercentageText");
            }
        }


        public string SearchPattern
        {
            get
            {
                return searchPattern;
            }

            set
            {
                searchPattern = value;
                OnPropertyChanged("SearchPattern");
            }
        }

        public bool SearchThisSectionOnly
        {
            get
            {
                return searchThisSectionOnly;
            }

            set
            {
                searchThisSectionOnly = value;
                OnPropertyChanged("SearchThisSectionOnly");
            }
        }


        /// <summary>
        /// Искать шаблон как одну фразу
        /// </summary>
        public bool SearchPhrase { get; set; }

        /// <summary>
        /// Returns an empty string while search is inactive, so a pattern left in searchPattern is
        /// not applied when search is switched off.
        /// </summary>
        public string SearchString
        {
            get
            {
                return searchIsActive ? searchPattern : String.Empty;
            }
        }

        public int SearchTotal
        {
            get
            {
                return searchTotal;
            }

            set
            {
                searchTotal = value;
                OnPropertyChanged("SearchTotal");
            }
        }

        public bool SearchIsActive
        {
            get
            {
                return searchIsActive;
            }

            set
            {
                // SearchString and SearchResultVisibility both depend on searchIsActive and have
                // no setters, so they must be notified explicitly here.
                searchIsActive = value;
                OnPropertyChanged("SearchIsActive");

                OnPropertyChanged("SearchString");
                OnPropertyChanged("SearchResultVisibility");


                // Every section of both sides is told that SearchString changed. The
                // null-conditional call skips sections that have not been built, for example after
                // Clear. A newly added section field must also be added to this list, or it will
                // not refresh when search is toggled.
                OS_FWall1?.OnPropertyChanged("SearchString");
                Env_Lic1?.OnPropertyChanged("SearchString");

                ID_Com1?.OnPropertyChanged("SearchString");
                ID_QUser1?.OnPropertyChanged("SearchString");

                OS_Com1?.OnPropertyChanged("SearchString");
                OS_Net1?.OnPropertyChanged("SearchString");
                OS_Upd1?.OnPropertyChanged("SearchString");

                Env_Var1?.OnPropertyChanged("SearchString");
                Env_Proc1?.OnPropertyChanged("SearchString");
                Env_Serv1?.OnPropertyChanged("SearchString");
                Env_Prod1?.OnPropertyChanged("SearchString");
                Env_Net1?.OnPropertyChanged("SearchString");
                Env_K641?.OnPropertyChanged("SearchString");
                Env_K861?.OnPropertyChanged("SearchString");
                Env_Reg1?.OnPropertyChanged("SearchString");

                Hard_Base1?.OnPropertyChanged("SearchString");
                Hard_BIOS1?.OnPropertyChanged("SearchString");
                Hard_Proc1?.OnPropertyChanged("SearchString");
                Hard_Mem1?.OnPropertyChanged("SearchString");
                Hard_Vid1?.OnPropertyChanged("SearchString");
                Hard_Print1?.OnPropertyChanged("SearchString");
                Hard_Drive1?.OnPropertyChanged("SearchString");
                Hard_DxD1?.OnPropertyChanged("SearchString");
                Hard_Mon1?.OnPropertyChanged("SearchString");

                User1?.OnPropertyChanged("SearchString");

                File_File1?.OnPropertyChanged("SearchString");
                File_Sys1?.OnPropertyChanged("SearchString");

                OS_FWall2?.OnPropertyChanged("SearchString");
                Env_Lic2?.OnPropertyChanged("SearchString");

                ID_Com2?.OnPropertyChanged("SearchString");
                ID_QUser2?.OnPropertyChanged("SearchString");

                OS_Com2?.OnPropertyChanged("SearchString");
                OS_Net2?.OnPropertyChanged("SearchString");
                OS_Upd2?.OnPropertyChanged("SearchString");
                
                Env_Var2?.OnPropertyChanged("SearchString");
                Env_Proc2?.OnPropertyChanged("SearchString");
                Env_Serv2?.OnPropertyChanged("SearchString");
                Env_Prod2?.OnPropertyChanged("SearchString");
                Env_Net2?.OnPropertyChanged("SearchString");
                Env_K642?.OnPropertyChanged("SearchString");
                Env_K862?.OnPropertyChanged("SearchString");
                Env_Reg2?.OnPropertyChanged("SearchString");

                Hard_Base2?.OnPropertyChanged("SearchString");
                Hard_BIOS2?.OnPropertyChanged("SearchString");
                Hard_Proc2?.OnPropertyChanged("SearchString");
                Hard_Mem2?.OnPropertyChanged("SearchString");
                Hard_Vid2?.OnPropertyChanged("SearchString");
                Hard_Print2?.OnPropertyChanged("SearchString");
                Hard_Drive2?.OnPropertyChanged("SearchString");
                Hard_DxD2?.OnPropertyChanged("SearchString");
                Hard_Mon2?.OnPropertyChanged("SearchString");

                User2?.OnPropertyChanged("SearchString");

                File_File2?.OnPropertyChanged("SearchString");
                File_Sys2?.OnPropertyChanged("SearchString");

               
            }
        }

        public Visibility SearchResultVisibility
        {
            get
            {
                // Hidden rather than Collapsed keeps the result area's layout space, so toggling
                // search does not shift the surrounding controls.
                return searchIsActive ? Visibility.Visible : Visibility.Hidden;
            }

        }

        public bool SearchEnabled
        {
            get
            {
                return searchEnabled;
            }

            set
            {
                searchEnabled = value;
                OnPropertyChanged("SearchEnabled");
                // SearchPanelVisibility is computed from searchEnabled and must be notified
                // alongside it.
                OnPropertyChanged("SearchPanelVisibility");
            }
        }

        public Visibility SearchPanelVisibility
        {
            get
            {
                return searchEnabled ? Visibility.Visible : Visibility.Hidden;
            }

        }

        #endregion

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no argument, CallerMemberName supplies the calling member's name. The setters in
        /// this class pass explicit names, and the method is public so other code can raise
        /// notifications on this object.
        /// </summary>
        public void OnPropertyChanged([CallerMemberName] string prop = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }
        #endregion

        /// <summary>
        /// Called by the runtime only after normal probing fails. The requested full name is cut to
        /// its simple name, and dots are replaced by underscores to match resource key naming. A
        /// resource whose key equals that name, or that name followed by "1", is loaded from its
        /// bytes. For example, "Foo.Bar, Version=..." matches key "Foo_Bar" or "Foo_Bar1".
        /// </summary>
        static Assembly CurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // Reads the invariant-culture resource set (create if needed, no parent fallback),
            // which is where the embedded assembly bytes are looked up.
            ResourceSet ressources = Properties.Resources.ResourceManager.GetResourceSet(CultureInfo.InvariantCulture, true, false);

            foreach (DictionaryEntry res in ressources)
            {
                if (res.Key.ToString().Equals(args.Name.Split(',')[0].Replace('.', '_')) ||
                    res.Key.ToString().Equals(args.Name.Split(',')[0].Replace('.', '_')+"1"))
                {
                     SysDiag.ReportLogger.SendLogMessage("entry = " + res.Key.ToString(), SysDiag.MessageTypes.Information);
                     // The first matching entry wins, in the resource set's enumeration order. A
                     // matching value that is not a byte array makes this cast throw.
                     return Assembly.Load((byte[])res.Value);
                }
            }
            // Returning null lets the runtime report the original load failure.
            return null;
        }

        /// <summary>
        /// Nulls every shared section on both sides, resets both switches and zeroes both
        /// informators' progress. Report1, Report2, the names and the search state are left as they
        /// are. After this, toggling SearchIsActive reaches no section until new ones are built.
        /// </summary>
        public void Clear()
        {
            ID_Com1 = null; ID_Com2 = null;
            ID_QUser1 = null; ID_QUser2 = null;

            OS_Com1 = null; OS_Com2 = null;
            OS_Net1 = null; OS_Net2 = null;
            OS_Upd1 = null; OS_Upd2 = null;
            OS_FWall1 = null; OS_FWall2 = null;

            Env_Var1 = null; Env_Var2 = null;
            Env_Proc1 = null; Env_Proc2 = null;
            Env_Serv1 = null; Env_Serv2 = null;
            Env_Prod1 = null; Env_Prod2 = null;
            Env_Net1 = null; Env_Net2 = null;
            Env_K641 = null; Env_K642 = null;
            Env_K861 = null; Env_K862 = null;
            Env_Reg1 = null; Env_Reg2 = null;
            Env_Lic1 = null; Env_Lic2 = null;

            Hard_Base1 = null; Hard_Base2 = null;
            Hard_BIOS1 = null; Hard_BIOS2 = null;
            Hard_Proc1 = null; Hard_Proc2 = null;
            Hard_Mem1 = null; Hard_Mem2 = null;
            Hard_Vid1 = null; Hard_Vid2 = null;
            Hard_Mon1 = null; Hard_Mon2 = null;
            Hard_Print1 = null; Hard_Print2 = null;
            Hard_Drive1 = null; Hard_Drive2 = null;
            Hard_DxD1 = null; Hard_DxD2 = null;

            User1 = null; User2 = null;

            File_File1 = null; File_File2 = null;
            File_Sys1 = null; File_Sys2 = null;

            Comparer.switch1 = false;
            Comparer.switch2 = false;

            informator1.Percent = 0;
            informator2.Percent = 0;
        }
        public void ComparerStartup(string filePath)
        {
            // An empty path does nothing at all, so earlier sections and names remain. A null path
            // throws on Length before anything changes.
            if (filePath.Length > 0)
            {
                // A fresh informator is created per load and attached right after parsing, so
                // progress from a previous load is not carried over.
                informator1 = new SysDiag.Informator();
                Report1     = SysDiag.XmlReport.GetReportFromFile(filePath);
                // Report1 is used here without a null check, so a null result from
                // GetReportFromFile throws at this line, before any side-1 section is replaced.
                Report1.SetInformator(informator1);

                // Each section receives this Comparer and its report subtree. A missing subtree
                // reaches the constructor as null through the null-conditional chain. The
                // identification sections also receive the report's User data.
                ID_Com1 = (new Id_Id_Common_Section(this, Report1?.Identification?.IdentificationCommonInformation, Report1?.User));
                ID_QUser1 = (new Id_Id_QUsers_Section(this, Report1?.Identification?.QUsers, Report1?.User));
                
                OS_Com1 = (new OS_CommonInformation_Section(this, Report1?.OperatingSystem?.CommonInformation));
                OS_Net1 = (new OS_NetFX_Section(this, Report1?.OperatingSystem?.MicrosoftNet));
                OS_Upd1 = (new OS_WindowsUpdates_Section(this, Report1?.OperatingSystem?.WindowsUpdates));

                Env_Var1 = (new Env_Variables_Section(this, Report1?.Environment?.Variables));
                Env_Proc1 = (new Env_Processes_Section(this, Report1?.Environment?.Processes));
                Env_Serv1 = (new Env_Services_Section(this, Report1?.Environment?.Services));
                Env_Prod1 = (new Env_InstalledProducts_Section(this, Report1?.Environment?.InstalledProducts));
                Env_Net1 = (new Env_Networks_Section(this, Report1?.Environment?.Networks));
                Env_Lic1 = (new Env_LicenseSystem_Section(this, Report1?.Environment?.LicenseSystem));
                Env_K641 = (new Env_Registry_Section(this, Report1?.Environment?.KOMPAS3DX64));
                Env_K861 = (new Env_Registry_Section(this, Report1?.Environment?.KOMPAS3DX86));
                Env_Reg1 = (new Env_Registry_Section(this, Report1?.Environment?.Registry));

                Hard_Base1 = (new Hard_BaseBoard_Section(this, Report1?.Hardware?.BaseBoard));
                Hard_BIOS1 = (new Hard_BIOS_Section(this, Report1?.Hardware?.BIOS));
                Hard_Proc1 = (new Hard_Processors_Section(this, Report1?.Hardware?.Processors));
                Hard_Mem1 = (new Hard_Memory_Section(this, Report1?.Hardware?.Memory));
                Hard_Vid1 = (new Hard_VideoControllers_Section(this, Report1?.Hardware?.VideoControllers));
                Hard_Print1 = (new Hard_Printers_Section(this, Report1?.Hardware?.Printers));
                Hard_Drive1 = (new Hard_Drives_Section(this, Report1?.Hardware?.HardDrives));
                Hard_DxD1 = (new Hard_DxDiag_Section(this, Report1?.Hardware?.DxDiag));
                Hard_Mon1 = (new Hard_Monitors_Section(this, Report1?.Hardware?.Monitors));

                User1 = (new User_User_Section(this, Report1?.User));

                File_File1 = (new FileSystem_Section(this, Report1?.FileSystem));
                File_Sys1  = (new EventLog_Section(this, Report1?.FileSystemSystemLogs));

                // Set only after every section constructor has returned; if one of them throws,
                // switch1 keeps its earlier value.
                switch1 = true;
                

                // The display name is the path plus the report version in angle brackets. For
                // example, "a.xml" with Version 2 becomes "a.xml <v.2>".
                Name1 = filePath + " <v." + Report1.Version + ">";
            }
        }

        /// <summary>
        /// Logs the unhandled exception's message and stack trace as an error, then shows the user
        /// the path of the log file. Marking the exception handled keeps the dispatcher running
        /// instead of ending the application.
        /// </summary>
        private void DiagAppDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            SysDiag.ReportLogger.SendLogMessage(String.Concat("Unhandled exception: ", e.Exception.Message, "\r\n", e.Exception.StackTrace, "\r\n"), SysDiag.MessageTypes.Error);
            // The path comes from the first NLog FileTarget whose name contains
            // "SystemDiagnostic", rendered with an Info-level event so the layout can resolve.
            // First throws if no target matches. ServiceNotification shows the box even without an
            // active window.
            MessageBox.Show(String.Concat("Произошла ошибка во время выполнения.\nПодробная информация в файле ", NLog.LogManager.Configuration.AllTargets.First(c => c is FileTarget && c.Name.Contains("SystemDiagnostic")) is FileTarget t ? t.FileName.Render(new NLog.LogEventInfo() { Level = NLog.LogLevel.Info }) : null), "Ошибка!", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.ServiceNotification);
            e.Handled = true;
        }
    }
}
