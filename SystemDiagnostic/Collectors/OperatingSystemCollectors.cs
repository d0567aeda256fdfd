/*
 * Collects the operating system section: general facts, .NET Framework versions, updates, server
 * features and firewall profiles. GetCommonInformation fills one object through several
 * WmiReader.Try blocks under the same label, so a failing source leaves only its own fields unset.
 * The last block uses the system drive letter from the first block. Native calls query DWM
 * composition, and GetOpenGLVersion builds a temporary OpenGL context. The firewall report
 * combines profile flags and allow rules from the registry with the network categories of current
 * connections from WMI.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Сбор раздела "Операционная система". Методы выполняются параллельно: каждый пишет только свое свойство.
    /// </summary>
    public partial class OperatingSystemInfo
    {
        /// <summary>
        /// Base registry path for the per-profile keys and for FirewallRules.
        /// </summary>
        private const string FirewallPolicy = @"SYSTEM\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy";

        /// <summary>
        /// The return code is not checked; only the out flag is used.
        /// </summary>
        [DllImport("dwmapi.dll")]
        private static extern int DwmIsCompositionEnabled(out bool enabled);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr CreateWindowEx(int exStyle, string className, string windowName, int style, int x, int y, int width, int height,
                                                    IntPtr parent, IntPtr menu, IntPtr instance, IntPtr param);

        [DllImport("user32.dll")]
        private static extern bool DestroyWindow(IntPtr window);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr window);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr window, IntPtr dc);

        /// <summary>
        /// The descriptor is passed as raw bytes laid out as a PIXELFORMATDESCRIPTOR, not as a
        /// marshalled struct.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern int ChoosePixelFormat(IntPtr dc, byte[] descriptor);

        [DllImport("gdi32.dll")]
        private static extern bool SetPixelFormat(IntPtr dc, int format, byte[] descriptor);

        [DllImport("opengl32.dll")]
        private static extern IntPtr wglCreateContext(IntPtr dc);

        [DllImport("opengl32.dll")]
        private static extern bool wglMakeCurrent(IntPtr dc, IntPtr context);

        [DllImport("opengl32.dll")]
        private static extern bool wglDeleteContext(IntPtr context);

        /// <summary>
        /// Returns a pointer to an ANSI string owned by the driver, valid only while a context is
        /// current.
        /// </summary>
        [DllImport("opengl32.dll")]
        private static extern IntPtr glGetString(int name);

        /// <summary>
        /// Общие сведения об операционной системе и компьютере
        /// </summary>
        public void GetCommonInformation()
        {
            // Each Try block below fills its own fields, so one failing block leaves only those
            // fields unset.
            CommonInformationInfo info = new CommonInformationInfo();
            const string section = "Операционная система: общие сведения";
            WmiReader.Try(section, () =>
            {
                // First() throws when the query returns no rows, which ends only this block.
                ManagementBaseObject os = WmiReader.Query("SELECT * FROM Win32_OperatingSystem").First();
                info.Name = WmiReader.Text(os, "Caption");
                info.Version = WmiReader.Text(os, "Version");
                info.OSArchitecture = WmiReader.Text(os, "OSArchitecture");
                info.DepPolicy = WmiReader.Text(os, "DataExecutionPrevention_SupportPolicy");
                // FreePhysicalMemory is in kilobytes, so it is multiplied by 1024 to get bytes;
                // for example, 2048 becomes 2097152.
                info.AvailablePhysicalMemory = os["FreePhysicalMemory"] == null ? "" : (Convert.ToUInt64(os["FreePhysicalMemory"]) * 1024).ToString();
                info.SystemDriveLetter = WmiReader.Text(os, "SystemDrive");
                // LastBootUpTime is a CIM datetime string, converted by
                // ManagementDateTimeConverter.
                info.LastBootUpTime = ManagementDateTimeConverter.ToDateTime((string)os["LastBootUpTime"]);
            });
            WmiReader.Try(section, () =>
            {
                ManagementBaseObject computer = WmiReader.Query("SELECT * FROM Win32_ComputerSystem").First();
                string[] roles = { "Изолированная рабочая станция", "Рабочая станция в домене", "Изолированный сервер", "Сервер в домене",
                                   "Резервный контроллер домена", "Основной контроллер домена" };
                int role = Convert.ToInt32(computer["DomainRole"]);
                // DomainRole 0 to 5 indexes the role names; any other value is shown as its
                // number, for example "7".
                info.Configuration = role >= 0 && role < roles.Length ? roles[role] : role.ToString();
                info.Manufacturer = WmiReader.Text(computer, "Manufacturer");
                info.Model = WmiReader.Text(computer, "Model");
                info.TotalPhysicalMemory = WmiReader.Text(computer, "TotalPhysicalMemory");
                string system = (info.Manufacturer + " " + info.Model).ToUpperInvariant();
                // A substring match on the uppercased manufacturer and model. For example, a model
                // "Virtual Machine" gives "... VIRTUAL MACHINE", which contains "VIRTUAL", so the
                // result is "True".
                info.IsVirtual = new[] { "VIRTUAL", "VMWARE", "QEMU", "XEN", "INNOTEK", "PARALLELS", "KVM" }.Any(system.Contains).ToString();
            });
            WmiReader.Try(section, () =>
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    // DisplayVersion is used if present, otherwise ReleaseId. The text has the
                    // form "<version> (<CurrentBuild>.<UBR>)", and missing values leave empty
                    // parts.
                    info.DisplayVersion = $"{key?.GetValue("DisplayVersion") ?? key?.GetValue("ReleaseId")} ({key?.GetValue("CurrentBuild")}.{key?.GetValue("UBR")})";
                }
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System"))
                {
                    // EnableLUA equal to 1 gives "True"; a missing key or value counts as 0 and
                    // gives "False".
                    info.UAC = (Convert.ToInt32(key?.GetValue("EnableLUA") ?? 0) == 1).ToString();
                }
                using (RegistryKey key = Registry.CurrentConfig.OpenSubKey(@"Software\Fonts"))
                {
                    // LogPixels is read from the current hardware profile; "" when it is missing.
                    info.SystemDPIsettings = key?.GetValue("LogPixels")?.ToString() ?? "";
                }
            });
            WmiReader.Try(section, () =>
            {
                DwmIsCompositionEnabled(out bool enabled);
                info.Aero = enabled.ToString();
            });
            // Failures in native OpenGL setup surface here and leave OpenGLVersion unset.
            WmiReader.Try(section, () => info.OpenGLVersion = GetOpenGLVersion());
            WmiReader.Try(section, () =>
            {
                // Depends on SystemDriveLetter from the first block.
                ManagementBaseObject disk = WmiReader.Query($"SELECT FreeSpace FROM Win32_LogicalDisk WHERE DeviceID = '{info.SystemDriveLetter}'").First();
                info.SystemDriveFreeSpace = WmiReader.Text(disk, "FreeSpace");
                // Диск системного раздела и его тип по MSFT_PhysicalDisk (Windows 8 и новее): 3 - HDD, 4 - SSD
                ManagementBaseObject partition = WmiReader.Query(
                    $"ASSOCIATORS OF {{Win32_LogicalDisk.DeviceID='{info.SystemDriveLetter}'}} WHERE AssocClass = Win32_LogicalDiskToPartition").First();
                // DiskIndex of the system partition is used as the MSFT_PhysicalDisk DeviceId.
                // Media types other than 3 and 4 are kept as their raw code.
                ManagementBaseObject physical = WmiReader.Query(
                    $"SELECT MediaType FROM MSFT_PhysicalDisk WHERE DeviceId = '{partition["DiskIndex"]}'", @"root\Microsoft\Windows\Storage").First();
                string mediaType = WmiReader.Text(physical, "MediaType");
                info.IsSystemDriveSSD = mediaType == "4" ? "SSD" : mediaType == "3" ? "HDD" : mediaType;
            });
            CommonInformation = info;
        }

        /// <summary>
        /// Установленные версии .NET Framework по разделу реестра NDP
        /// </summary>
        public void GetNetFX()
        {
            List<NetFXInfo> result = new List<NetFXInfo>();
            WmiReader.Try("Microsoft .NET", () =>
            {
                using (RegistryKey ndp = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP"))
                {
                    // Only subkeys whose names start with "v" are read. A missing NDP key yields
                    // an empty list.
                    foreach (string name in ndp?.GetSubKeyNames().Where(c => c.StartsWith("v")) ?? Enumerable.Empty<string>())
                    {
                        using (RegistryKey version = ndp.OpenSubKey(name))
                        {
                            // A version key with its own Version value gives one row, and continue
                            // skips the profile scan.
                            if (version.GetValue("Version") != null)
                            {
                                result.Add(new NetFXInfo { Name = name, Version = version.GetValue("Version").ToString() });
                                continue;
                            }
                            // v4: версии в подразделах Client и Full
                            foreach (string profile in version.GetSubKeyNames())
                            {
                                using (RegistryKey sub = version.OpenSubKey(profile))
                                {
                                    if (sub?.GetValue("Version") != null)
                                    {
                                        // Rows are named after the version key and the profile,
                                        // for example "v4 Full".
                                        result.Add(new NetFXInfo { Name = $"{name} {profile}", Version = sub.GetValue("Version").ToString() });
                                    }
                                }
                            }
                        }
                    }
                }
            });
            MicrosoftNet = result;
        }

        /// <summary>
        /// Установленные обновления Windows с датами установки
        /// </summary>
        public void GetUpdates()
        {
            // The mapping is done by ReadAll; the callback fills Name and Date because their WMI
            // names differ.
            WindowsUpdates = WmiReader.ReadAll<WindowsUpdateInfo>("Обновления Windows", "SELECT HotFixID, InstalledOn FROM Win32_QuickFixEngineering", (source, item) =>
            {
                item.Name = WmiReader.Text(source, "HotFixID");
                // InstalledOn - текст вида "M/d/yyyy"
                DateTime.TryParse(WmiReader.Text(source, "InstalledOn"), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date);
                // An unparsable or empty InstalledOn leaves DateTime.MinValue.
                item.Date = date;
            });
        }

        /// <summary>
        /// Установленные компоненты Windows Server (на клиентских Windows класса нет - список пуст)
        /// </summary>
        public void GetServerComponents()
        {
            // Only the ID, ParentID and Name columns are requested.
            ServerComponents = WmiReader.ReadAll<ServerComponentInfo>("Компоненты сервера", "SELECT ID, ParentID, Name FROM Win32_ServerFeature");
        }

        /// <summary>
        /// Профили брандмауэра: включен ли, активен ли (к нему относится подключенная сеть), разрешенные приложения
        /// </summary>
        public void GetFireWallInfo()
        {
            List<FireWallProfileInfo> result = new List<FireWallProfileInfo>();
            WmiReader.Try("Брандмауэр", () =>
            {
                // Категории подключенных сетей: 0 - общая, 1 - частная, 2 - доменная
                HashSet<string> active = new HashSet<string>();
                // A nested Try, so failing to read connection profiles only leaves every profile
                // marked inactive, and the rules are still read.
                WmiReader.Try("Брандмауэр: подключенные сети", () =>
                {
                    foreach (ManagementBaseObject profile in WmiReader.Query("SELECT NetworkCategory FROM MSFT_NetConnectionProfile", @"root\StandardCimv2"))
                    {
                        // NetworkCategory 0, 1 or 2 indexes the names; the set keeps one entry per
                        // category however many connections share it.
                        active.Add(new[] { "Public", "Private", "Domain" }[Convert.ToInt32(profile["NetworkCategory"])]);
                    }
                });
                // Правила: "v2.30|Action=Allow|Active=TRUE|Dir=In|Profile=Private|App=...|Name=...|"; без Profile - для всех профилей.
                // Разрешенные приложения - те, которым разрешены входящие подключения
                List<Dictionary<string, List<string>>> rules = new List<Dictionary<string, List<string>>>();
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(FirewallPolicy + @"\FirewallRules"))
                {
                    foreach (string name in key?.GetValueNames() ?? new string[0])
                    {
                        // Fields without '=' (such as the leading version) are dropped, and each
                        // field is split at its first '='. Repeated names are grouped:
                        // "Profile=Private|Profile=Public|App=a.exe" gives Profile [Private,
                        // Public] and App [a.exe].
                        rules.Add(key.GetValue(name).ToString().Split('|').Where(c => c.Contains("=")).Select(c => c.Split(new[] { '=' }, 2))
                            .GroupBy(c => c[0], c => c[1]).ToDictionary(c => c.Key, c => c.ToList()));
                    }
                }
                // StandardProfile is the registry name for the Private profile.
                foreach (var (keyName, type) in new[] { ("DomainProfile", "Domain"), ("StandardProfile", "Private"), ("PublicProfile", "Public") })
                {
                    using (RegistryKey key = Registry.LocalMachine.OpenSubKey($@"{FirewallPolicy}\{keyName}"))
                    {
                        result.Add(new FireWallProfileInfo
                        {
                            ProfileType = type,
                            IsActive = active.Contains(type).ToString(),
                            IsEnabled = (Convert.ToInt32(key?.GetValue("EnableFirewall") ?? 0) == 1).ToString(),
                            ApplicationNames = rules
                                .Where(r => Value(r, "Action") == "Allow" && Value(r, "Active") == "TRUE" && Value(r, "Dir") == "In" && r.ContainsKey("App")
                                            && (!r.ContainsKey("Profile") || r["Profile"].Contains(type)))
                                .Select(r => r["App"][0]).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(c => c).ToList()
                        });
                    }
                }
            });
            FireWallInfoProfiles = result;
        }

        /// <summary>
        /// Версия OpenGL драйвера: контекст OpenGL на скрытом окне и glGetString(GL_VERSION)
        /// </summary>
        private static string GetOpenGLVersion()
        {
            // A 1x1 STATIC window with style 0 is never shown; it exists only to provide a device
            // context.
            IntPtr window = CreateWindowEx(0, "STATIC", "", 0, 0, 0, 1, 1, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            IntPtr dc = GetDC(window);
            try
            {
                // PIXELFORMATDESCRIPTOR: размер 40, версия 1, PFD_DRAW_TO_WINDOW | PFD_SUPPORT_OPENGL | PFD_DOUBLEBUFFER, RGBA, 32 бита цвета, 24 бита глубины
                byte[] descriptor = new byte[40];
                descriptor[0] = 40;
                descriptor[2] = 1;
                descriptor[4] = 0x25;
                descriptor[9] = 32;
                descriptor[23] = 24;
                // ChoosePixelFormat returns the index of the closest supported format, which is
                // then applied to the window's DC.
                SetPixelFormat(dc, ChoosePixelFormat(dc, descriptor), descriptor);
                IntPtr context = wglCreateContext(dc);
                // glGetString needs a current context, so the context is made current first.
                wglMakeCurrent(dc, context);
                // A null pointer, for example when no context could be created, gives "".
                string version = Marshal.PtrToStringAnsi(glGetString(0x1F02)) ?? "";
                // The context is unbound before it is deleted.
                wglMakeCurrent(IntPtr.Zero, IntPtr.Zero);
                wglDeleteContext(context);
                return version;
            }
            finally
            {
                // The DC and the window are released even when a native call throws.
                ReleaseDC(window, dc);
                DestroyWindow(window);
            }
        }

        /// <summary>
        /// Gives the first value recorded for the field, or "" when the rule lacks it.
        /// </summary>
        private static string Value(Dictionary<string, List<string>> rule, string name) =>
            rule.TryGetValue(name, out List<string> values) ? values[0] : "";
    }
}
