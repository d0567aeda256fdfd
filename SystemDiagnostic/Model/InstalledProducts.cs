/*
 * Holds the Windows Installer inventory of a report: a list of products, each with its patches and
 * a tree of features, all compared by value through ValueObject. Stored strings default to "" and
 * every list and child container is created empty, so a freshly built object can be filled or
 * serialized without null checks. INSTALLED_PRODUCTS.Validate is the one check here, and it flags
 * only an empty product list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Microsoft.Deployment.WindowsInstaller;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Установленные продукты (MSI)
    /// </summary>
    public class INSTALLED_PRODUCTS : ValueObject
    {
        public List<INSTALLED_PRODUCT> Items { get; set; } = new List<INSTALLED_PRODUCT>();

        /// <summary>
        /// The extra problem is passed only when Items is empty; otherwise it is null, which Check
        /// drops, so a non-empty list yields just the attribute checks, and none are declared on
        /// this class.
        /// </summary>
        public WarningModel Validate() =>
            WarningModel.Check("Установленные продукты", this, Items.Count == 0 ? "Не найдено ни одного установленного продукта" : null);
    }

    /// <summary>
    /// Установленный продукт
    /// </summary>
    public class INSTALLED_PRODUCT : ValueObject
    {
        public string ProductCode { get; set; } = "";

        public string UpgradeCode { get; set; } = "";

        public string PackageCode { get; set; } = "";

        public string ProductName { get; set; } = "";

        /// <summary>
        /// Kept out of XML and out of value comparison, because ValueObject skips XmlIgnore
        /// properties; the value travels through ProductVersionText instead.
        /// </summary>
        [XmlIgnore]
        public Version ProductVersion { get; set; } = new Version();

        /// <summary>
        /// Версия продукта текстом: System.Version не сохраняется в XML сам
        /// </summary>
        [XmlElement(nameof(ProductVersion)), Browsable(false)]
        public string ProductVersionText
        {
            get => ProductVersion?.ToString();
            // Null or unparsable text loads as new Version(), which prints as 0.0: "10.2.3" gives
            // 10.2.3, while "abc" gives 0.0. The getter returns null only when ProductVersion
            // itself was set to null.
            set => ProductVersion = Version.TryParse(value, out Version v) ? v : new Version();
        }

        public bool IsX64 { get; set; }

        public DateTime InstallDate { get; set; }

        public int Language { get; set; }

        public string InstallLocation { get; set; } = "";

        public string InstallSource { get; set; } = "";

        public string LocalPackage { get; set; } = "";

        public string ManagedBy { get; set; } = "";

        public bool IsWelletecProduct { get; set; }

        public bool IsWelletecComplexProduct { get; set; }

        /// <summary>
        /// Created empty, so a product without patches is written as an empty container rather than
        /// being left out of the XML.
        /// </summary>
        public INSTALLED_PATCHES Patches { get; set; } = new INSTALLED_PATCHES();

        public INSTALLED_FEATURES Features { get; set; } = new INSTALLED_FEATURES();

        public override string ToString() => $"{ProductName} {ProductVersion}";
    }

    /// <summary>
    /// Установленные патчи продукта
    /// </summary>
    public class INSTALLED_PATCHES : ValueObject
    {
        public List<INSTALLED_PATCH> Items { get; set; } = new List<INSTALLED_PATCH>();
    }

    /// <summary>
    /// Установленный патч
    /// </summary>
    public class INSTALLED_PATCH : ValueObject
    {
        public string PatchCode { get; set; } = "";

        public string DisplayName { get; set; } = "";

        public DateTime InstallDate { get; set; }

        public string LocalPackage { get; set; } = "";

        public PatchStates State { get; set; }

        public bool IsObsoleted { get; set; }

        public bool IsSuperseded { get; set; }

        public override string ToString() => $"{DisplayName} {PatchCode}";
    }

    /// <summary>
    /// Компоненты продукта: Items - корневые компоненты, вложенные - в Children
    /// </summary>
    public class INSTALLED_FEATURES : ValueObject
    {
        public List<INSTALLED_FEATURE> Items { get; set; } = new List<INSTALLED_FEATURE>();
    }

    /// <summary>
    /// Компонент продукта
    /// </summary>
    public class INSTALLED_FEATURE : ValueObject
    {
        public string Display { get; set; } = "";

        public string ParentName { get; set; } = "";

        public InstallState State { get; set; }

        /// <summary>
        /// Nested features hang here, so the whole tree is reached only by walking Children
        /// recursively from the root Items.
        /// </summary>
        public List<INSTALLED_FEATURE> Children { get; set; } = new List<INSTALLED_FEATURE>();

        public override string ToString() => Display;
    }
}
