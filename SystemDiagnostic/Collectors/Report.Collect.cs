using System;
using System.Threading;
using System.Threading.Tasks;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Сбор отчета: разделы идентификации, пользователя и полный сбор
    /// </summary>
    public partial class Report
    {
        /// <summary>
        /// Собирает выбранные разделы (без аргументов - все), как полный сбор программы: разделы параллельно,
        /// сборщики раздела тоже параллельно; отмечает время начала и окончания отчета и разделов
        /// </summary>
        /// <param name="arg8">Не используется</param>
        /// <param name="arg9">Не используется</param>
        public Report GetReport(bool identification = true, bool operatingSystem = true, bool environment = true, bool hardware = true,
                                bool user = true, bool fileSystem = true, bool systemLogs = true, object arg8 = null, object arg9 = null)
        {
            StartTime = DateTime.Now;
            int progress = 0;
            Inform(0, "Начинается сбор информации о системе");
            // Каждая ветвь сама записывает свою ошибку в журнал: сбой одной не останавливает другие
            void Step(bool selected, Action collect)
            {
                if (!selected) return;
                try
                {
                    collect();
                }
                catch (Exception ex)
                {
                    ReportLogger.SendLogMessage($"{GetType().Name}: {ex.Message}\r\n{ex.StackTrace}", MessageTypes.Error);
                }
            }
            void Done(int share, string message) => Inform(Math.Min(Interlocked.Add(ref progress, share), 99), message);

            Parallel.Invoke(
                () =>
                {
                    Step(user, () =>
                    {
                        GetUser(out int share, out string message);
                        Done(share, message);
                    });
                    Step(identification, () =>
                    {
                        GetIdentificationInfo(out int share, out string message);
                        Done(share, message);
                    });
                },
                () => Step(operatingSystem, () =>
                {
                    OperatingSystemInfo os = OperatingSystem = OperatingSystem ?? new OperatingSystemInfo();
                    os.StartTime = DateTime.Now;
                    Parallel.Invoke(os.GetCommonInformation, os.GetNetFX, os.GetUpdates, os.GetServerComponents, os.GetFireWallInfo);
                    os.EndTime = DateTime.Now;
                    Done(10, "Собрана информация об операционной системе...");
                }),
                () => Step(environment, () =>
                {
                    EnvironmentInfo env = Environment = Environment ?? new EnvironmentInfo();
                    env.StartTime = DateTime.Now;
                    Parallel.Invoke(env.GetInstalledProducts, env.GetKOMPAS3DX64, env.GetKOMPAS3DX86, env.GetNetworks, env.GetProcesses,
                                    env.GetRegistry, env.GetLicenseSystem, env.GetServices, env.GetVariables);
                    env.EndTime = DateTime.Now;
                    Done(20, "Собрана информация об окружении...");
                }),
                () => Step(hardware, () =>
                {
                    HardwareInfo hard = Hardware = Hardware ?? new HardwareInfo();
                    hard.StartTime = DateTime.Now;
                    // Мониторы собираются после DirectX: они берут сведения из него
                    Parallel.Invoke(hard.GetBaseBoard, hard.GetBIOS, hard.GetProcessors, hard.GetMemory, hard.GetHardDrives, hard.GetPrinters,
                                    () => { hard.GetDxDiag(); hard.GetMonitors(); }, hard.GetVideoConrollers);
                    hard.EndTime = DateTime.Now;
                    Done(20, "Собрана информация об оборудовании...");
                }),
                () => Step(fileSystem, () =>
                {
                    GetFileSystem(out int share, out string message);
                    Done(share, message);
                }),
                () => Step(systemLogs, () =>
                {
                    GetFileSystemSystemLogs(out int share, out string message);
                    Done(share, message);
                }));

            EndTime = DateTime.Now;
            Ready = true;
            FilePath = "";
            Inform(100, "Сбор информации о системе завершен");
            return this;
        }

        /// <summary>
        /// Собирает раздел "Пользователь"
        /// </summary>
        public void GetUser()
        {
            GetUser(out _, out _);
        }

        /// <summary>
        /// Собирает раздел "Пользователь"; progress - доля шага в полном сборе, message - текст состояния
        /// </summary>
        public void GetUser(out int progress, out string message)
        {
            UserInfo user = new UserInfo { StartTime = DateTime.Now };
            user.Collect();
            user.EndTime = DateTime.Now;
            User = user;
            progress = 5;
            message = "Собрана информация о пользователе...";
        }

        /// <summary>
        /// Собирает раздел "Идентификация": общие сведения и сеансы пользователей
        /// </summary>
        public void GetIdentificationInfo()
        {
            GetIdentificationInfo(out _, out _);
        }

        /// <summary>
        /// Собирает раздел "Идентификация"; progress - доля шага в полном сборе, message - текст состояния
        /// </summary>
        public void GetIdentificationInfo(out int progress, out string message)
        {
            // Объект раздела остается прежним: вкладка сеансов может в это же время собирать свои данные в него
            IdentificationInfo identification = Identification = Identification ?? new IdentificationInfo();
            identification.StartTime = DateTime.Now;
            identification.GetCommonInformation();
            identification.GetQUsers();
            identification.EndTime = DateTime.Now;
            progress = 5;
            message = "Собрана идентификационная информация...";
        }
    }
}
