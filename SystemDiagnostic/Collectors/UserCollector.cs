/*
 * Fills in the current user's domain, SID, administrator flag, full name and DPI setting, each
 * inside its own WmiReader.Try so that one failing source does not stop the rest. The domain is
 * read first because the full-name query filters by it.
 */
using System.Linq;
using System.Security.Principal;
using Microsoft.Win32;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Сбор раздела "Пользователь"
    /// </summary>
    public partial class UserInfo
    {
        /// <summary>
        /// Заполняет сведения о текущем пользователе; каждое значение, которое не удалось получить, остается ""
        /// </summary>
        internal void Collect()
        {
            WmiReader.Try("Пользователь: домен", () => Domain = System.Environment.UserDomainName);
            WmiReader.Try("Пользователь: учетная запись", () =>
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    SID = identity.User?.Value ?? "";
                    // Группы токена, включая Администраторов "только для запрета" при включенном UAC
                    string administrators = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null).Value;
                    // Stored as the text True or False.
                    UserIsAdmin = identity.Claims.Any(c => c.Value == administrators).ToString();
                }
            });
            WmiReader.Try("Пользователь: полное имя", () =>
            {
                // Single quotes in the domain and user name are escaped before they go into the
                // WQL string, e.g. a'b becomes a\'b.
                string query = $"SELECT FullName FROM Win32_UserAccount WHERE Domain = '{Domain.Replace("'", "\\'")}' AND Name = '{System.Environment.UserName.Replace("'", "\\'")}'";
                // Takes the first matching account's FullName, or an empty string when the query
                // returns no row.
                FullName = WmiReader.Query(query).Select(c => WmiReader.Text(c, "FullName")).FirstOrDefault() ?? "";
            });
            WmiReader.Try("Пользователь: плотность пикселей", () =>
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop\WindowMetrics"))
                {
                    // A missing key or value leaves an empty string.
                    UserDPISettings = key?.GetValue("AppliedDPI")?.ToString() ?? "";
                }
            });
        }
    }
}
