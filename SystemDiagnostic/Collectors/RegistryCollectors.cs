/*
 * Reads the vendor's HKLM SOFTWARE branch in the 64-bit and 32-bit registry views into
 * RegistryKeyInfo trees for the environment section. ReadVendorKey opens the vendor key in one
 * view and either copies it whole through the recursive ReadKey or keeps only one product subkey.
 * VendorPath supplies the path text stored in each tree. GetRegistry walks both views and groups
 * the vendor's application subkeys into named sections, while the KOMPAS getters keep one product
 * subkey per view. Failures are logged per view, so an unreadable view still leaves the other
 * view's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Сбор веток реестра производителя (HKLM\SOFTWARE\WELLETEC) в 64- и 32-разрядном представлениях
    /// </summary>
    public partial class EnvironmentInfo
    {
        /// <summary>
        /// Раздел продукта, который называют вкладки KOMPAS-3D
        /// </summary>
        private const string KompasKey = "KOMPAS-3D";

        /// <summary>
        /// Имя раздела приложения ЛОЦМАН:PLM, по которому его находит вкладка
        /// </summary>
        private const string LoodsmanSection = "ЛОЦМАН:PLM";

        /// <summary>
        /// Stores the 64-bit view result; ReadKompas never returns null, so the property always
        /// holds at least an empty vendor key.
        /// </summary>
        public void GetKOMPAS3DX64()
        {
            KOMPAS3DX64 = ReadKompas(RegistryView.Registry64);
        }

        public void GetKOMPAS3DX86()
        {
            KOMPAS3DX86 = ReadKompas(RegistryView.Registry32);
        }

        /// <summary>
        /// Разделы приложений производителя (подключи его ключа в обоих представлениях) и сами ветки производителя
        /// </summary>
        public void GetRegistry()
        {
            // Built locally and assigned only at the end; if both views fail, an empty
            // RegistryInfo is still stored.
            RegistryInfo result = new RegistryInfo();
            foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                try
                {
                    RegistryKeyInfo vendor = ReadVendorKey(view, null);
                    // With no vendor key in this view, nothing is added and the loop goes on to
                    // the other view.
                    if (vendor == null) continue;
                    result.RegistryKeys.Add(vendor);
                    foreach (RegistryKeyInfo app in vendor.RegistrySubKeys)
                    {
                        // The section name is the last path segment, e.g.
                        // HKEY_LOCAL_MACHINE\SOFTWARE\WELLETEC\App gives App.
                        string name = app.Key.Substring(app.Key.LastIndexOf('\\') + 1);
                        // Every subkey whose name contains either spelling, in any letter case,
                        // goes into one shared section.
                        if (name.IndexOf("LOODSMAN", StringComparison.OrdinalIgnoreCase) >= 0 || name.IndexOf("ЛОЦМАН", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            name = LoodsmanSection;
                        }
                        // Sections are matched by exact name, so an application found in both
                        // views ends up as two keys in one section.
                        WelletecAppRegistry section = result.WelletecAppRegistrySections.FirstOrDefault(c => c.Name == name);
                        if (section == null)
                        {
                            section = new WelletecAppRegistry { Name = name };
                            result.WelletecAppRegistrySections.Add(section);
                        }
                        section.RegistryKeys.Add(app);
                    }
                }
                catch (Exception ex)
                {
                    // The view is named in the log, and subkeys this view had already added stay
                    // in the result.
                    ReportLogger.SendLogMessage($"Реестр ({view}): {ex.Message}", MessageTypes.Error);
                }
            }
            Registry = result;
        }

        /// <summary>
        /// Ключ производителя с единственным подключом продукта KOMPAS-3D; пустой ключ, если продукта нет или реестр недоступен
        /// </summary>
        private static RegistryKeyInfo ReadKompas(RegistryView view)
        {
            // Placeholder, so a missing vendor key or a read error still yields an entry named
            // with the view's path.
            RegistryKeyInfo result = new RegistryKeyInfo { Key = VendorPath(view) };
            try
            {
                RegistryKeyInfo vendor = ReadVendorKey(view, KompasKey);
                if (vendor != null) result = vendor;
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"Реестр {KompasKey} ({view}): {ex.Message}", MessageTypes.Error);
            }
            return result;
        }

        /// <summary>
        /// Only this stored text names WOW6432Node for the 32-bit view; the keys themselves are
        /// opened through RegistryView.
        /// </summary>
        private static string VendorPath(RegistryView view) =>
            view == RegistryView.Registry32 ? $@"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\{Report.Vendor}" : $@"HKEY_LOCAL_MACHINE\SOFTWARE\{Report.Vendor}";

        /// <summary>
        /// Ключ производителя целиком или, если задан product, только с подключом этого продукта; null - ключа нет
        /// </summary>
        private static RegistryKeyInfo ReadVendorKey(RegistryView view, string product)
        {
            using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
            using (RegistryKey vendor = root.OpenSubKey($@"SOFTWARE\{Report.Vendor}"))
            {
                if (vendor == null) return null;
                if (product == null) return ReadKey(vendor, VendorPath(view));
                RegistryKeyInfo result = new RegistryKeyInfo { Key = VendorPath(view) };
                using (RegistryKey productKey = vendor.OpenSubKey(product))
                {
                    if (productKey != null) result.RegistrySubKeys.Add(ReadKey(productKey, $@"{result.Key}\{product}"));
                }
                return result;
            }
        }

        /// <summary>
        /// Ключ со значениями и всеми подключами; path - полный путь ключа в выбранном представлении
        /// </summary>
        private static RegistryKeyInfo ReadKey(RegistryKey key, string path)
        {
            RegistryKeyInfo result = new RegistryKeyInfo { Key = path };
            foreach (string name in key.GetValueNames())
            {
                // Values are read without expanding environment names, so expandable strings keep
                // their %VAR% text.
                result.RegistryValues.Add(new RegistryItemInfo { Name = name, Value = ValueText(key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames)) });
            }
            foreach (string name in key.GetSubKeyNames())
            {
                try
                {
                    using (RegistryKey subKey = key.OpenSubKey(name))
                    {
                        // The recursion covers the whole subtree; a failure anywhere below drops
                        // this subkey from its parent and logs a warning.
                        if (subKey != null) result.RegistrySubKeys.Add(ReadKey(subKey, $@"{path}\{name}"));
                    }
                }
                catch (Exception ex)
                {
                    ReportLogger.SendLogMessage($@"Реестр {path}\{name}: {ex.Message}", MessageTypes.Warning);
                }
            }
            return result;
        }

        private static string ValueText(object value)
        {
            switch (value)
            {
                case byte[] bytes:
                    // Binary data becomes hyphenated hex, e.g. bytes 01 and AB give 01-AB;
                    // multi-string values join as "a, b"; null gives an empty string.
                    return BitConverter.ToString(bytes);
                case string[] lines:
                    return string.Join(", ", lines);
                default:
                    return value?.ToString() ?? "";
            }
        }
    }
}
