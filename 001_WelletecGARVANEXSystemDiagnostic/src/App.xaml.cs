/*
 * The WPF application class for the report comparer, which opens one host window containing the
 * compare control. At startup the first command-line argument, if there is one, is passed to that
 * control as a path. Report1, Report2, Name1, Name2 and IsCompared raise PropertyChanged whenever
 * they are set. The static section fields are process-wide globals and raise no notifications. An
 * assembly-resolve hook registered in the constructor loads missing dependencies from byte arrays
 * stored in the project resources. A dispatcher handler logs any unhandled UI exception, tells the
 * user where the log file is, and keeps the application running unless its window was never laid
 * out.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Windows;
using Welletec.GARVANEX.SystemDiagnostic;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Env;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Hard;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Id;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections.OS;
using Welletec.GARVANEX.SystemDiagnosticComparer.Sections.User;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App: INotifyPropertyChanged
    {
        // Заполняемые переменные
        private Report report1, report2;
        private string name1, name2;
        private bool isCompared;

        public static bool switch1 = false, switch2 = false;

        // Переменные-интерфейсы
        #region Interface variables
        public static OS_CommonInformation_Section OS_Com1;
        public static OS_CommonInformation_Section OS_Com2;

        public static OS_NetFX_Section OS_Net1;
        public static OS_NetFX_Section OS_Net2;

        public static OS_WindowsUpdates_Section OS_Upd1;
        public static OS_WindowsUpdates_Section OS_Upd2;

        public static Env_Variables_Section Env_Var1;
        public static Env_Variables_Section Env_Var2;

        public static Env_Processes_Section Env_Proc1;
        public static Env_Processes_Section Env_Proc2;

        public static Env_Services_Section Env_Serv1;
        public static Env_Services_Section Env_Serv2;

        public static Env_InstalledProducts_Section Env_Prod1;
        public static Env_InstalledProducts_Section Env_Prod2;

        public static Env_Networks_Section Env_Net1;
        public static Env_Networks_Section Env_Net2;

        public static Env_Registry_Section Env_K641;
        public static Env_Registry_Section Env_K642;
        public static Env_Registry_Section Env_K861;
        public static Env_Registry_Section Env_K862;
        public static Env_Registry_Section Env_Reg1;
        public static Env_Registry_Section Env_Reg2;

        public static Hard_BaseBoard_Section Hard_Base1;
        public static Hard_BaseBoard_Section Hard_Base2;

        public static Hard_BIOS_Section Hard_BIOS1;
        public static Hard_BIOS_Section Hard_BIOS2;

        public static Hard_Processors_Section Hard_Proc1;
        public static Hard_Processors_Section Hard_Proc2;

        public static Hard_Memory_Section Hard_Mem1;
        public static Hard_Memory_Section Hard_Mem2;

        public static Hard_VideoControllers_Section Hard_Vid1;
        public static Hard_VideoControllers_Section Hard_Vid2;

        public static Hard_Monitors_Section Hard_Mon1;
        public static Hard_Monitors_Section Hard_Mon2;

        public static Hard_Printers_Section Hard_Print1;
        public static Hard_Printers_Section Hard_Print2;

        public static Hard_Drives_Section Hard_Drive1;
        public static Hard_Drives_Section Hard_Drive2;

        public static Hard_DxDiag_Section Hard_DxD1;
        public static Hard_DxDiag_Section Hard_DxD2;

        public static User_User_Section User1;
        public static User_User_Section User2;

        public static FileSystem_Section File_File1;
        public static FileSystem_Section File_File2;

        public static EventLog_Section File_Sys1;
        public static EventLog_Section File_Sys2;
		#endregion

        public App()
        {
            // The handler is attached in the constructor so it is in place before any type from an
            // embedded dependency is first touched. The runtime calls it only after its normal
            // probing has failed to find an assembly.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomainAssemblyResolve);

            // The property is set rather than the field, so PropertyChanged fires even for this
            // initial false value.
            IsCompared = false;
        }
        #region Getters and Setters
        public Report Report1
        {
            get { return report1; }
            // Every setter raises PropertyChanged on each assignment, even when the new value
            // equals the old one.
            set
            {
                report1 = value;
                OnPropertyChanged(nameof(Report1));
            }
        }

        public Report Report2
        {
            get { return report2; }
            set
            {
                report2 = value;
                OnPropertyChanged(nameof(Report2));
            }
        }

        public string Name1
        {
            get { return name1; }
            set
            {
                name1 = value;
                OnPropertyChanged(nameof(Name1));
            }
        }

        public string Name2
        {
            get { return name2; }
            set
            {
                name2 = value;
                OnPropertyChanged(nameof(Name2));
            }
        }
        
        public bool IsCompared
        {
            get {return isCompared;}
            set
            {
                isCompared = value;
                OnPropertyChanged(nameof(IsCompared));
            }
        }
        #endregion

        #region Property events
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The default comes from CallerMemberName, but the setters pass nameof explicitly, so the
        /// name sent is the same either way.
        /// </summary>
        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string prop = "")
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }
        #endregion

        //Для загрузки зависимых сборок
        private static System.Reflection.Assembly CurrentDomainAssemblyResolve(object sender, ResolveEventArgs args)
        {
            // The invariant-culture set is created if needed (true), and parent cultures are not
            // searched (false).
            System.Resources.ResourceSet resources = SystemDiagnosticComparer.Properties.Resources.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, false);
            foreach (DictionaryEntry resource in resources)
            {
                if (resource.Key.ToString().Equals(args.Name.Split(',')[0].Replace('.', '_'))
                    || resource.Key.ToString().Equals(args.Name.Split(',')[0].Replace('.', '_') + "1"))
                {
                    // The first matching entry in enumeration order wins, and its value must be a
                    // byte array holding the assembly image for this cast and load to succeed.
                    return System.Reflection.Assembly.Load((byte[])resource.Value);
                }
            }
            // Returning null tells the runtime this handler could not supply the assembly, so the
            // original load failure goes ahead.
            return null;
        }

		#region Startup and Exit
        /// <summary>
        /// Only e.Args[0] is used, and any further arguments are ignored.
        /// </summary>
        private void ComparerStartup(object sender, StartupEventArgs e)
        {
            //Задний подготовщик: загрузка отчетов в память
            // The compare control is shown in the program's own host window.
            UserControlWindow window = new UserControlWindow();
            window.Title = "Сравнение отчетов диагностической информации";
            if (e.Args.Length != 0)
            {
                string path1 = e.Args[0];

                // The control receives the first argument as its path, while the overload in the
                // else branch takes no path.
                window.userContentControl.Content = new UserControlCompareWindow(path1);
            }
            else
            {
                window.userContentControl.Content = new UserControlCompareWindow();
            }
            window.Show();
        }
        #endregion

        public static bool IsWindowOpen<T>(string name = "") where T : Window
        {
            // With no name, any open window of type T counts. Otherwise a window must also have a
            // Name exactly equal to the given one under ordinal, case-sensitive string Equals.
            return string.IsNullOrEmpty(name)
               ? Current.Windows.OfType<T>().Any()
               : Current.Windows.OfType<T>().Any(w => w.Name.Equals(name));
        }

        private void DiagAppDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // The message and stack trace are written through ReportLogger at Error level before
            // the user sees anything.
            ReportLogger.SendLogMessage("Unhandled exception: " + e.Exception.Message + "\r\n" + e.Exception.StackTrace + "\r\n", MessageTypes.Error);
            // The log path shown is taken from the first NLog FileTarget whose name contains
            // "SystemDiagnostic". Its FileName layout is rendered against a blank Info-level
            // event, so the path matches what an Info entry would produce. ServiceNotification
            // lets the box appear even though no owner window is given.
            MessageBox.Show("Произошла ошибка во время выполнения.\nПодробная информация в файле " +
                (NLog.LogManager.Configuration.AllTargets.First(c => c is NLog.Targets.FileTarget && c.Name.Contains("SystemDiagnostic")) as NLog.Targets.FileTarget).FileName.Render(new NLog.LogEventInfo() { Level = NLog.LogLevel.Info }),
                "Ошибка!", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, MessageBoxOptions.ServiceNotification);
            // Marking the exception handled stops WPF's default behaviour of ending the process,
            // so the application carries on after the message box.
            e.Handled = true;
            // Shuts down only when the compare window is open and has a zero render size, meaning
            // it was never laid out, so there is no window left to continue in.
            if (MainWindow != null && App.IsWindowOpen<UserControlWindow>() && MainWindow.RenderSize.Height == 0 && MainWindow.RenderSize.Width == 0)
                App.Current.Shutdown();
        }
    }
}
