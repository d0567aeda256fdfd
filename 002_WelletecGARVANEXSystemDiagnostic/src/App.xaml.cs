/*
 * Starts the diagnostic desktop application in one of two modes: interactive, with zero or one
 * command-line argument, or a silent XML export, with two or more. The constructor builds the
 * dependency container and takes the shared MainVM from it. The startup handler then either loads
 * settings and remembers a report file to open, or parses switches, collects the chosen report
 * sections, writes them to XML and shuts down with an exit code. The exit handler saves settings
 * only in interactive runs and ends the process with that code. A dispatcher handler logs
 * unhandled UI exceptions, and two string-array extensions match switches by regular expression.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using Welletec.GARVANEX.SystemDiagnosticDesktop.ViewModels;
using Welletec.GARVANEX.SystemDiagnosticDesktop.ViewModels.OperatingSystem;

using Microsoft.Extensions.DependencyInjection;

using System;
using System.ComponentModel.DataAnnotations;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.Remoting.Lifetime;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Threading;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    /// <summary>
    /// Логика взаимодействия для App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        /// <summary>
        /// Set from the only command-line argument when exactly one is given.
        /// </summary>
        public static string StartupFileName { get; set; } = "";
        public static string CurrentReportFilePath { get; set; } = "";
        public App()
        {
            // Services must be built before MainVM is resolved. MainVM is registered as a
            // singleton, so this is the instance that any later resolution of MainVM from Services
            // returns.
            Services = ConfigureServices();
            mainVM = Services.GetService<MainVM>();
        }
        /// <summary>
        /// Конфигурация сервиса Внедрения зависимостей
        /// </summary>
        private static IServiceProvider ConfigureServices()
        {
            // Transient view models get a new instance on each resolution. WarningVM, ReportVM,
            // DisplayVM and MainVM are singletons, shared by everything resolved from this
            // provider.
            var services = new ServiceCollection();

            #region ViewModels
            //Identification
            services.AddTransient<IdentificationVM>();
            services.AddTransient<IdentificationCommonInformationVM>();

            //OperationSystem
            services.AddTransient<QUsersVM>();
            services.AddTransient<OperatingSystemVM>();
            services.AddTransient<CommonInfoVM>();
            services.AddTransient<NetFXInfoVM>();

            services.AddTransient<WindowsUpdateVM>();
            services.AddTransient<ServerComponentsVM>();
            services.AddTransient<FireWallProfileInfoVM>();

            services.AddTransient<EnvironmentVM>();
            services.AddTransient<VariablesVM>();

            services.AddTransient<ProcessesVM>();
            services.AddTransient<InstalledProductsVM>();
            services.AddTransient<ServicesVM>();
            services.AddTransient<NetworkVM>();

            services.AddTransient<RegistryVM>();
            services.AddTransient<LicenseSystemVM>();
            services.AddTransient<KOMPAS3DX64RegistryVM>();
            services.AddTransient<KOMPAS3DX86RegistryVM>();
            services.AddTransient<LoodsmanRegistryVM>();

            //Hardware
            services.AddTransient<HardwareVM>();
            services.AddTransient<BaseBoardVM>();
            services.AddTransient<BIOSVM>();

            services.AddTransient<DxDiagVM>();

            services.AddTransient<HardDriveVM>();
            services.AddTransient<MemoryVM>();
            services.AddTransient<MonitorsVM>();
            services.AddTransient<PrintersVM>();
            services.AddTransient<ProcessorsVM>();
            services.AddTransient<VideoControllersVM>();

            services.AddTransient<FileSystemVM>();
            services.AddTransient<EventLogVM>();

            services.AddSingleton<WarningVM>();
            services.AddSingleton<ReportVM>();
            services.AddSingleton<DisplayVM>();

            services.AddSingleton<MainVM>();
            #endregion

            return services.BuildServiceProvider();
        }
        /// <summary>
        /// Внедрение зависимостей
        /// </summary>
        public IServiceProvider Services { get; }
        /// <summary>
        /// Взять текущий экземпляр приложения
        /// </summary>
        public new static App Current => (App)Application.Current;
        /// <summary>
        /// Треы моделей представлений
        /// </summary>
        private MainVM mainVM;

        /// <summary>
        /// При старта приложения метод вызывается первым
        /// </summary>
        /// <param name="sender">Объект, который вызывает метод</param>
        /// <param name="e">Параметры приложения (строка запуска) <i><b>e.Args</b> </i></param>
        private void DiagAppStartup(object sender, StartupEventArgs e)
        {
            ReportLogger.SendLogMessage(message: "Сбор отчета запущен через SystemDiagnosticDesktop");
            string[] args = e.Args;
            // No arguments means an interactive start with the saved settings.
            if (args.Length == 0)
            {
                mainVM.ReadOrCreateSettings();
            }
            else if (args.Length < 2)
            {
                // Exactly one argument is taken as a report file to open. A missing file is only
                // logged, and the app still starts.
                try
                {
                    StartupFileName = args[0];
                    // If the file exists, the settings are read here too; the opened report then sets
                    // the section flags from what it contains.
                    if (File.Exists(StartupFileName))
                    {
                        mainVM.ReadOrCreateSettings();
                    }
                    else
                    {
                        mainVM.ReadOrCreateSettings();
                        ReportLogger.SendLogMessage($"{GetType().Name}:Файл не найден: {StartupFileName}\r\n", MessageTypes.Fail);
                    }
                }
                catch (Exception ex)
                {
                    // A failure is logged rather than rethrown, so startup goes on.
                    ReportLogger.SendLogMessage($"{GetType().Name}: Ой-ой: {ex.Message}\r\n{ex.StackTrace}\r\n", MessageTypes.Fail);
                }
            }
            else
            {
                // Switches match exactly and case-sensitively: "/x" and "/xml" both match, "/XML"
                // does not.
                var XML = new Regex(@"^(\/x)(ml)?$");

                // Each switch also has a one-letter short form, for example /h or /hardware.
                var ID = new Regex(@"^(\/i)(dentification)?$");
                var OS = new Regex(@"^(\/o)(peratingsystem)?$");
                var E = new Regex(@"^(\/e)(nvironment)?$");
                var HW = new Regex(@"^(\/h)(ardware)?$");
                var US = new Regex(@"^(\/u)(ser)?$");
                var FS = new Regex(@"^(\/f)(ile)?$");
                var SL = new Regex(@"^(\/s)(ystemlog)?$");
                var MD5Key = new Regex(@"^(\/m)(d5)?$");

                // Surrounding double quotes are stripped from every argument before matching, so
                // "/x" matches like /x. Quotes inside an argument are kept.
                args = Array.ConvertAll(args, a => a.Trim('"'));

                if (!args.RegexContains(XML))
                {
                    // Without /x there is nowhere to write the report, so the run ends with code
                    // -2. The else branch keeps the rest from running.
                    Shutdown(-2);
                }
                else
                {
                    // /m anywhere in the arguments turns on MD5 in the report.
                    Report.GetMD5 = args.RegexContains(MD5Key);

                    // Without /s the period keeps its default.
                    if (args.RegexContains(SL))
                    {
                        // The period is the argument right after /s, so "/s 30" gives 30. If that
                        // argument is missing or not a number, the last catch sets the period to
                        // 0, because a filter that throws counts as not matching.
                        try
                        {
                            // A negative period counts as its absolute value.
                            Report.SystemTime = Math.Abs(long.Parse(args[args.RegexIndexOf(SL) + 1]));
                        }
                        catch when (long.Parse(args[args.RegexIndexOf(SL) + 1]) < 0)
                        {
                            Report.SystemTime = long.Parse(args[args.RegexIndexOf(SL) + 1]) * -1;
                        }
                        catch
                        {
                            Report.SystemTime = 0;
                        }
                    }

                    // && binds tighter than ||, so all sections are taken for two arguments ("/x
                    // out.xml") or for three when one of them is /m ("/x out.xml /m"). Any other
                    // count selects sections by switch: "/x out.xml /h" collects only hardware,
                    // and "/x out.xml /s 7" (four arguments) collects only the system log.
                    bool all = args.Length == 2 || args.Length == 3 && (args.RegexContains(MD5Key) || args.Length == 4 && Report.GetTime && Report.GetMD5);
                    if (all)
                    {
                        mainVM.ReportVM.Report = new Report().GetReport();
                    }
                    else
                    {
                        // Each flag is true when its switch appears anywhere in the arguments. The
                        // last two parameters are passed as null.
                        mainVM.ReportVM.Report = new Report().GetReport(args.RegexContains(ID), args.RegexContains(OS), args.RegexContains(E),
                                              args.RegexContains(HW), args.RegexContains(US), args.RegexContains(FS), args.RegexContains(SL), null, null);
                    }
                    // The version is set as in the interactive run.
                    mainVM.ReportVM.Report.Version = mainVM.GetVersion();

                    try
                    {
                        try
                        {
                            // The XML path is the argument right after /x. If /x is last, the
                            // index is out of range, and the catch below ends the run with -3.
                            string pathXML = args[args.RegexIndexOf(XML) + 1];
                            // The same flags choose which sections are written, so the XML holds
                            // the sections collected above.
                            XmlReport.CreateReport(
                                report: mainVM.ReportVM.Report,
                                xmlPath: pathXML,
                                GetIdentification: all || args.RegexContains(ID),
                                GetOS: all || args.RegexContains(OS),
                                GetEnvironment: all || args.RegexContains(E),
                                GetHardware: all || args.RegexContains(HW),
                                GetUser: all || args.RegexContains(US),
                                GetFileSystem: all || args.RegexContains(FS),
                                GetSysLog: all || args.RegexContains(SL)
                                );
                        }
                        catch
                        {
                            Shutdown(-3);
                        }
                    }
                    finally
                    {
                        // Shutdown(0) is requested after the export whether or not it succeeded.
                        Shutdown(0);
                    }
                }
            }
        }
        /// <summary>
        /// Runs when the application shuts down, in either mode. GetCommandLineArgs counts the
        /// executable path as its first element, so the check below uses 3 to mean two user
        /// arguments.
        /// </summary>
        private void DiagAppExit(object sender, ExitEventArgs e)
        {
            // Settings are saved before the process ends, but not after a silent export (two or
            // more arguments), whose section flags were never read from the settings file.
            if (System.Environment.GetCommandLineArgs().Length < 3) mainVM.SaveSettings();
            Thread.Sleep(1000);
            // Environment.Exit ends the process even if foreground threads are still running, and
            // hands the Shutdown code (0, -2 or -3) to the caller.
            System.Environment.Exit(e.ApplicationExitCode);
        }
        public static bool IsWindowOpen<T>(string name = "") where T : Window
        {
            // With an empty name, any open window of type T counts. Otherwise the window's Name
            // must match exactly and case-sensitively.
            return string.IsNullOrEmpty(name) ? Application.Current.Windows.OfType<T>().Any() : Application.Current.Windows.OfType<T>().Any(w => w.Name.Equals(name));
        }

        private void DiagAppDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ReportLogger.SendLogMessage($"Unhandled exception: {e.Exception.Message}\r\n{e.Exception.StackTrace}\r\n");
            ReportLogger.SendLogMessage($"Unhandled exception: {e.Exception.Message}\r\n{e.Exception.StackTrace}\r\n");

            // The log path shown is the file name of the first NLog file target whose name
            // contains SystemDiagnostic, rendered for an Info event. ServiceNotification lets the
            // box appear even without an active window.
            System.Windows.MessageBox.Show(messageBoxText: $"Произошла ошибка во время выполнения.\nПодробная информация в файле {(NLog.LogManager.Configuration.AllTargets.First(c => (c is NLog.Targets.FileTarget) && (c.Name.Contains("SystemDiagnostic"))) as NLog.Targets.FileTarget)?.FileName.Render(new NLog.LogEventInfo { Level = NLog.LogLevel.Info })}", caption: "Ошибка!", button: MessageBoxButton.OK, icon: MessageBoxImage.Error, defaultResult: MessageBoxResult.OK, options: MessageBoxOptions.ServiceNotification);
            // Marking the exception handled keeps the dispatcher running instead of ending the
            // process.
            e.Handled = true;
            // The app shuts down only when a main window exists but no window named DiagWindow is
            // open, or the main window was never laid out (zero size). An error during a visible
            // session leaves the window usable.
            if ((MainWindow != null) && (!IsWindowOpen<MainWindow>("DiagWindow") || (MainWindow.RenderSize.Height == 0 && MainWindow.RenderSize.Width == 0)))
            {
                Application.Current.Shutdown();
            }
        }
    }
    /// <summary>
    /// Методы расширения
    /// </summary>
    public static class StringArrayExtension
    {
        /// <summary>
        /// Проверяет вложена ли регулярное выражение или строка в другую строку. Если вхождение найдено то возвращает индекс ячейки.
        /// </summary>
        /// <param name="Array">В строке содержится вхождение</param>
        /// <param name="Pattern">Регулярное выражение или строка для проверки </param>
        /// <returns>Индекс вхождения</returns>
        public static int RegexIndexOf(this string[] Array, Regex Pattern)
        {
            // Scans from the start and returns the index of the first element the pattern matches,
            // or -1 if none does, including for an empty array. Callers add 1 to this index to
            // reach the value that follows a switch.
            for (int i = 0; i < Array.Length; i++)
            {
                if (Pattern.IsMatch(Array[i]))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Проверяет вложена ли регулярное выражение или строка в другую строку
        /// </summary>
        /// <param name="Array">В строке содержится вхождение</param>
        /// <param name="Pattern">Регулярное выражение или строка для проверки </param>
        /// <returns>Содержит или нет</returns>
        public static bool RegexContains(this string[] Array, Regex Pattern)
        {
            // True if any element matches. An empty array gives false.
            return Array.Any(c => Pattern.IsMatch(c));
        }
    }
}
