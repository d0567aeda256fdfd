/*
 * Collects the environment section: process variables, running processes, services, network
 * adapters and the protection server named in nethasp.ini. Processes and adapters come from .NET
 * APIs, then each row is matched to a WMI row (by process id or by adapter description) for fields
 * only WMI has. If that WMI query fails, a Warning is logged and the rows are still listed with
 * those fields left "". Apart from GetServices, each method builds a local result and assigns its
 * property once at the end, so an error partway through still stores what was read so far. Every
 * optional value goes through Safe.Text, which turns a null or a throwing read into "".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Сбор раздела "Окружение": переменные, процессы, службы, сеть, система защиты.
    /// Каждый метод пишет только свое свойство, сам ловит свои ошибки и оставляет свойство не null.
    /// </summary>
    public partial class EnvironmentInfo
    {
        /// <summary>
        /// Переменные окружения процесса
        /// </summary>
        public void GetVariables()
        {
            // The list is local and assigned after the catch, so a failure during enumeration
            // still stores the variables read before it.
            List<Variable> result = new List<Variable>();
            try
            {
                // GetEnvironmentVariables returns a non-generic dictionary, hence DictionaryEntry;
                // a null key or value becomes "".
                foreach (DictionaryEntry entry in System.Environment.GetEnvironmentVariables())
                {
                    result.Add(new Variable { Name = entry.Key?.ToString() ?? "", Value = entry.Value?.ToString() ?? "" });
                }
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"Переменные окружения: {ex.Message}", MessageTypes.Error);
            }
            // Sorted by name with the default string comparer, so the order does not depend on how
            // the dictionary enumerates.
            Variables = result.OrderBy(c => c.Name).ToList();
        }

        /// <summary>
        /// Запущенные процессы. Имя с расширением, родительский процесс и командная строка - из WMI (только Windows).
        /// </summary>
        public void GetProcesses()
        {
            // Rows are kept in the order Process.GetProcesses returns them; no sorting is applied.
            List<ProcessInfo> result = new List<ProcessInfo>();
            try
            {
                // The map stays empty if the WMI query throws. Every lookup below then misses, and
                // the WMI-only fields become "" while the process rows are still produced.
                Dictionary<int, ManagementBaseObject> wmi = new Dictionary<int, ManagementBaseObject>();
                try
                {
                    foreach (ManagementBaseObject mo in WmiReader.Query("SELECT Name, ProcessId, ParentProcessId, CommandLine FROM Win32_Process"))
                    {
                        // The indexer is used rather than Add, so a repeated ProcessId overwrites
                        // the earlier row instead of throwing.
                        wmi[Convert.ToInt32(mo["ProcessId"])] = mo;
                    }
                }
                catch (Exception ex)
                {
                    ReportLogger.SendLogMessage($"Процессы (WMI): {ex.Message}", MessageTypes.Warning);
                }

                // Each Process object is disposed once its row is built.
                foreach (System.Diagnostics.Process process in System.Diagnostics.Process.GetProcesses())
                {
                    using (process)
                    {
                        // mo is null when the id is not in the WMI snapshot, for example for a
                        // process started after the query. The mo?[...] reads then give "", and
                        // Name falls back to ProcessName.
                        wmi.TryGetValue(process.Id, out ManagementBaseObject mo);
                        // Reading another process's threads, session or main module can throw.
                        // Safe.Text turns such a failure into "" for that one field, and the row
                        // is still added.
                        result.Add(new ProcessInfo
                        {
                            Name = Safe.Text(() => mo?["Name"] ?? process.ProcessName),
                            ProcessId = process.Id.ToString(),
                            ParentProcessId = Safe.Text(() => mo?["ParentProcessId"]),
                            SessionId = Safe.Text(() => process.SessionId),
                            ThreadCount = Safe.Text(() => process.Threads.Count),
                            Version = Safe.Text(() => process.MainModule?.FileVersionInfo.FileVersion),
                            CommandLine = Safe.Text(() => mo?["CommandLine"]),
                            WorkingSetSize = Safe.Text(() => process.WorkingSet64)
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"Процессы: {ex.Message}", MessageTypes.Error);
            }
            // Processes is never null here, even if the outer catch ran.
            Processes = result;
        }

        /// <summary>
        /// Службы Windows (WMI Win32_Service): имена свойств ServiceInfo совпадают с именами свойств WMI
        /// </summary>
        public void GetServices()
        {
            // Column mapping and error handling are done inside WmiReader.ReadAll; the first
            // argument is the section label it is given.
            Services = WmiReader.ReadAll<ServiceInfo>("Службы", "SELECT * FROM Win32_Service");
        }

        /// <summary>
        /// Сетевые подключения с включенным IP (кроме петлевого); сроки аренды DHCP и режим NetBIOS - из WMI (только Windows)
        /// </summary>
        public void GetNetworks()
        {
            // Adapters without a usable address are skipped, so the list can be shorter than the
            // adapter count.
            List<NetworkInfo> result = new List<NetworkInfo>();
            try
            {
                // Starts empty so that a failed WMI query leaves nothing to match, not a null
                // list.
                List<ManagementBaseObject> wmi = new List<ManagementBaseObject>();
                try
                {
                    wmi = WmiReader.Query("SELECT Description, DHCPLeaseObtained, DHCPLeaseExpires, TcpipNetbiosOptions FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = TRUE");
                }
                catch (Exception ex)
                {
                    ReportLogger.SendLogMessage($"Сетевые подключения (WMI): {ex.Message}", MessageTypes.Warning);
                }

                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Loopback adapters are left out of the report.
                    if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                    IPInterfaceProperties ip = adapter.GetIPProperties();
                    // An IPv4 address is preferred. An adapter with only IPv6 falls back to its
                    // first address of any family, and one with no unicast address is skipped
                    // below.
                    UnicastIPAddressInformation address = ip.UnicastAddresses.FirstOrDefault(c => c.Address.AddressFamily == AddressFamily.InterNetwork)
                                                          ?? ip.UnicastAddresses.FirstOrDefault();
                    if (address == null) continue;
                    // Matching uses exact Description equality. If no WMI row matches, the three
                    // DHCP and NetBIOS fields become "".
                    ManagementBaseObject mo = wmi.FirstOrDefault(c => Safe.Text(() => c["Description"]) == adapter.Description);
                    result.Add(new NetworkInfo
                    {
                        Caption = adapter.Description,
                        IPAddress = address.Address.ToString(),
                        IPSubnet = Safe.Text(() => address.IPv4Mask),
                        DefaultIPGateway = Safe.Text(() => ip.GatewayAddresses.FirstOrDefault()?.Address),
                        DHCPEnabled = Safe.Text(() => ip.GetIPv4Properties()?.IsDhcpEnabled),
                        DHCPServer = Safe.Text(() => ip.DhcpServerAddresses.FirstOrDefault()),
                        PrefferedDNSServer = Safe.Text(() => ip.DnsAddresses.ElementAtOrDefault(0)),
                        AlternateDNSServer = Safe.Text(() => ip.DnsAddresses.ElementAtOrDefault(1)),
                        WINSPrimaryServer = Safe.Text(() => ip.WinsServersAddresses.FirstOrDefault()),
                        DHCPLeaseObtained = mo == null ? "" : WmiReader.Text(mo, "DHCPLeaseObtained"),
                        DHCPLeaseExpires = mo == null ? "" : WmiReader.Text(mo, "DHCPLeaseExpires"),
                        TcpipNetbiosOptions = mo == null ? "" : WmiReader.Text(mo, "TcpipNetbiosOptions")
                    });
                }
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"Сетевые подключения: {ex.Message}", MessageTypes.Error);
            }
            // Networks is assigned even when the outer catch ran, keeping any adapters already
            // added.
            Networks = result;
        }

        /// <summary>
        /// Сервер системы защиты HASP: адрес из настройки клиента nethasp.ini (NH_SERVER_ADDR), доступность - ответ на ping.
        /// Файл ищется в папке программы, папках Windows и папке производителя в общих данных программ.
        /// </summary>
        public void GetLicenseSystem()
        {
            // If no nethasp.ini is found, the result stays as constructed and only Host and
            // IsAlive could have been set.
            LicenseSystemInfo result = new LicenseSystemInfo();
            try
            {
                // Search order: program folder, Windows folder, System folder, then Report.Vendor
                // under the common application data folder. The first existing file wins.
                string[] folders =
                {
                    AppDomain.CurrentDomain.BaseDirectory,
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.Windows),
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.System),
                    Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), Report.Vendor)
                };
                // GetFolderPath can return "" for an unavailable folder, and such entries are
                // dropped before the file name is combined.
                string config = folders.Where(c => !string.IsNullOrEmpty(c)).Select(c => Path.Combine(c, "nethasp.ini")).FirstOrDefault(File.Exists);
                if (config != null)
                {
                    result.LicenseSystemType = "HASP";
                    // Text after ';' is removed and the rest is trimmed. The first line that
                    // starts with NH_SERVER_ADDR (any case) and contains '=' is used.
                    string line = File.ReadAllLines(config).Select(c => c.Split(';')[0].Trim())
                        .FirstOrDefault(c => c.StartsWith("NH_SERVER_ADDR", StringComparison.OrdinalIgnoreCase) && c.Contains("="));
                    // Only the first listed server is taken. For example, "NH_SERVER_ADDR = srv1,
                    // srv2" gives " srv1, srv2" after '=', then " srv1" before ',', then "srv1".
                    // With no matching line, Host is "".
                    result.Host = line?.Split('=')[1].Split(',')[0].Trim() ?? "";
                    // No ping is sent for an empty Host, so IsAlive keeps its constructed value.
                    if (result.Host != "")
                    {
                        try
                        {
                            using (Ping ping = new Ping())
                            {
                                // The timeout is 1000 ms. Any status other than Success, such as
                                // TimedOut, is stored as the text "False".
                                result.IsAlive = (ping.Send(result.Host, 1000).Status == IPStatus.Success).ToString();
                            }
                        }
                        catch (PingException)
                        {
                            // A PingException, for example a name that cannot be resolved, counts
                            // as not reachable. Other exceptions reach the outer catch and are
                            // logged.
                            result.IsAlive = false.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"Система защиты: {ex.Message}", MessageTypes.Error);
            }
            LicenseSystem = result;
        }
    }

    /// <summary>
    /// Значение, которое источник может не отдать на этой платформе или для этого объекта
    /// </summary>
    internal static class Safe
    {
        /// <summary>
        /// Значение текстом; "" - если его нет или получить его не удалось
        /// </summary>
        internal static string Text(Func<object> get)
        {
            // A null result and a failed read both give "", so callers cannot tell a missing value
            // from a failed one.
            try
            {
                return get()?.ToString() ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
