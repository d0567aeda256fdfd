/*
 * Collects installed Windows Installer products through Microsoft.Deployment.WindowsInstaller.
 * GetInstalledProducts wraps ReadInstalledProducts and logs a total failure. ReadInstalledProducts
 * calls ReadProduct for each product, logs and drops any product that throws, and sorts the rest
 * by name. ReadProduct reads the product properties and derives the vendor flags. It then opens
 * the cached package for the upgrade code and bitness, lists the patches, and builds the feature
 * tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Deployment.WindowsInstaller;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Сбор установленных продуктов MSI с их патчами и компонентами
    /// </summary>
    public partial class EnvironmentInfo
    {
        public void GetInstalledProducts()
        {
            // If enumeration throws, Items keeps its constructed value and only the error is
            // logged.
            INSTALLED_PRODUCTS result = new INSTALLED_PRODUCTS();
            try
            {
                result.Items = ReadInstalledProducts();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"Установленные продукты: {ex.Message}", MessageTypes.Error);
            }
            InstalledProducts = result;
        }

        /// <summary>
        /// Все продукты MSI компьютера; бросает исключение, если установщик Windows недоступен
        /// </summary>
        internal static List<INSTALLED_PRODUCT> ReadInstalledProducts()
        {
            List<INSTALLED_PRODUCT> result = new List<INSTALLED_PRODUCT>();
            // An exception from AllProducts itself is not caught here; it reaches
            // GetInstalledProducts.
            foreach (ProductInstallation product in ProductInstallation.AllProducts)
            {
                // A failure anywhere in ReadProduct, including the patch loop, drops only that
                // product, logged with its product code.
                try
                {
                    result.Add(ReadProduct(product));
                }
                catch (Exception ex)
                {
                    ReportLogger.SendLogMessage($"Установленные продукты: {product.ProductCode}: {ex.Message}", MessageTypes.Error);
                }
            }
            return result.OrderBy(c => c.ProductName).ToList();
        }

        private static INSTALLED_PRODUCT ReadProduct(ProductInstallation product)
        {
            // A missing version becomes 0.0, and an unparsable Language becomes 0.
            INSTALLED_PRODUCT item = new INSTALLED_PRODUCT
            {
                ProductCode = product.ProductCode,
                PackageCode = Safe.Text(() => product["PackageCode"]),
                ProductName = Safe.Text(() => product.ProductName),
                ProductVersion = product.ProductVersion ?? new Version(),
                InstallDate = product.InstallDate,
                Language = int.TryParse(Safe.Text(() => product["Language"]), out int language) ? language : 0,
                InstallLocation = Safe.Text(() => product.InstallLocation),
                InstallSource = Safe.Text(() => product.InstallSource),
                LocalPackage = Safe.Text(() => product.LocalPackage),
                ManagedBy = product.Context.ToString()
            };
            string publisher = Safe.Text(() => product.Publisher);
            // The product counts as the vendor's if Report.Vendor appears, ignoring case, in
            // either the publisher or the product name.
            item.IsWelletecProduct = publisher.IndexOf(Report.Vendor, StringComparison.OrdinalIgnoreCase) >= 0
                                     || item.ProductName.IndexOf(Report.Vendor, StringComparison.OrdinalIgnoreCase) >= 0;
            // Both the vendor flag and "КОМПЛЕКС" in the name are required.
            item.IsWelletecComplexProduct = item.IsWelletecProduct && item.ProductName.IndexOf("КОМПЛЕКС", StringComparison.OrdinalIgnoreCase) >= 0;

            // Код обновления и разрядность есть только в самом пакете (локальном кэше)
            if (File.Exists(item.LocalPackage))
            {
                // A package that cannot be opened is logged as a Warning, and UpgradeCode and
                // IsX64 keep their defaults.
                try
                {
                    using (Database package = new Database(item.LocalPackage, DatabaseOpenMode.ReadOnly))
                    {
                        // A package without an UpgradeCode property gives "".
                        item.UpgradeCode = package.ExecutePropertyQuery("UpgradeCode") ?? "";
                        // Only the platform part before ';' in the Template summary is checked.
                        // For example, "x64;1033" gives true and "Intel;1033" gives false.
                        item.IsX64 = package.SummaryInfo.Template.Split(';')[0].Contains("64");
                    }
                }
                catch (Exception ex)
                {
                    ReportLogger.SendLogMessage($"Установленные продукты: {item.LocalPackage}: {ex.Message}", MessageTypes.Warning);
                }
            }

            // Lists patches in every state for the same product, user SID and context.
            foreach (PatchInstallation patch in PatchInstallation.GetPatches(null, product.ProductCode, product.UserSid, product.Context, PatchStates.All))
            {
                item.Patches.Items.Add(new INSTALLED_PATCH
                {
                    PatchCode = patch.PatchCode,
                    DisplayName = Safe.Text(() => patch.DisplayName),
                    InstallDate = patch.InstallDate,
                    LocalPackage = Safe.Text(() => patch.LocalPackage),
                    State = patch.State,
                    IsObsoleted = patch.IsObsoleted,
                    IsSuperseded = patch.IsSuperseded
                });
            }

            // Items - корневые компоненты, вложенные - в Children своего родителя
            List<INSTALLED_FEATURE> features = product.Features.Select(f => new INSTALLED_FEATURE
            {
                Display = f.FeatureName,
                ParentName = f.Parent?.FeatureName ?? "",
                State = f.State
            }).ToList();
            // Each feature goes under the first feature whose name equals its ParentName. It goes
            // to the root Items when it has no parent or the parent is not found. For example, A
            // (no parent) and B (parent A) give Items [A] and A.Children [B], whatever the
            // enumeration order.
            foreach (INSTALLED_FEATURE feature in features)
            {
                INSTALLED_FEATURE parent = feature.ParentName == "" ? null : features.FirstOrDefault(c => c.Display == feature.ParentName);
                (parent?.Children ?? item.Features.Items).Add(feature);
            }
            return item;
        }
    }
}
