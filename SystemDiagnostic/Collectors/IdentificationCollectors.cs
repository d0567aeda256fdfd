/*
 * Collects the identification section: the report time, time zone, machine, domain, logon server,
 * user, machine GUID and user sessions. GetCommonInformation fills one object in two separate
 * WmiReader.Try blocks, so a failed registry read does not lose the fields already set. GetQUsers
 * parses the text output of quser into session rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Сбор раздела "Идентификация"
    /// </summary>
    public partial class IdentificationInfo
    {
        /// <summary>
        /// Общие сведения: время создания отчета, часовой пояс, компьютер, домен, сервер входа, пользователь
        /// </summary>
        public void GetCommonInformation()
        {
            IdentificationCommonInformation info = new IdentificationCommonInformation();
            WmiReader.Try("Идентификация", () =>
            {
                // Invariant culture gives day.month.year with a 24-hour time, whatever the
                // regional settings.
                info.DateTime = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                info.TimeZone = TimeZoneInfo.Local.DisplayName;
                info.MachineName = System.Environment.MachineName;
                // Имя без домена: оно входит в имя файла отчета
                info.UserName = System.Environment.UserName;
                // "" when LOGONSERVER is not set, for example for a local logon.
                info.LogonServer = System.Environment.GetEnvironmentVariable("LOGONSERVER") ?? "";
                info.DomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName ?? "";
            });
            // Kept separate so that a failed registry read leaves the fields above intact.
            WmiReader.Try("Идентификация: идентификатор агента", () =>
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                {
                    // "" when the key or the MachineGuid value is missing.
                    info.AgentId = key?.GetValue("MachineGuid")?.ToString() ?? "";
                }
            });
            IdentificationCommonInformation = info;
        }

        /// <summary>
        /// Сеансы пользователей по выводу quser
        /// </summary>
        public void GetQUsers()
        {
            List<QUserInfo> result = new List<QUserInfo>();
            WmiReader.Try("Сеансы пользователей", () =>
            {
                // Первая строка - заголовок; у отключенного сеанса нет имени сеанса, поэтому столбцы
                // отсчитываются от идентификатора - первого числа после имени пользователя
                foreach (string line in WmiReader.Run("quser", "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Skip(1))
                {
                    // Leading spaces and the '>' marking the current session are removed. For
                    // example, "user1 console 1 Active none" splits into five parts.
                    string[] parts = line.TrimStart(' ', '>').Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // The search starts at index 1, so a numeric user name is not taken as the id.
                    // In the example, id is 2 and Session is "console". For a disconnected line
                    // "user1 3 Disc", id is 1 and Session is "".
                    int id = Array.FindIndex(parts, 1, c => c.All(char.IsDigit));
                    // Lines without an id, status and idle column are skipped.
                    if (id < 0 || parts.Length < id + 3) continue;
                    // Everything after idle is the logon time, parsed with the current culture. A
                    // failed parse leaves DateTime.MinValue.
                    DateTime.TryParse(string.Join(" ", parts.Skip(id + 3)), out DateTime loginTime);
                    result.Add(new QUserInfo
                    {
                        UserName = parts[0],
                        Session = string.Join(" ", parts.Skip(1).Take(id - 1)),
                        ID = parts[id],
                        Status = parts[id + 1],
                        Idle = parts[id + 2],
                        LoginTime = loginTime
                    });
                }
            });
            QUsers = result;
        }
    }
}
