/*
 * Represents one diagnostic report as a set of nullable sections that XmlSerializer saves and
 * loads, plus static collection settings. A new or cleared report starts with four container
 * sections created empty and the other three set to null, and it stays not Ready until it is
 * collected or loaded. ValidateAll walks every non-null section and list and gathers one
 * WarningModel per checked record, and HasErrors is derived from it on each read. WithSections
 * produces a shallow copy for saving only the chosen sections, and Inform forwards progress to an
 * Informator attached through SetInformator.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Отчет диагностики. Раздел, равный null, не собран (или не сохранен в файл).
    /// </summary>
    public partial class Report : TimeCollector
    {
        /// <summary>
        /// Считать MD5 собираемых файлов
        /// </summary>
        public static bool GetMD5 { get; set; }

        /// <summary>
        /// Замерять время сбора
        /// </summary>
        public static bool GetTime { get; set; }

        /// <summary>
        /// Период сбора событий журналов в миллисекундах
        /// </summary>
        public static long SystemTime { get; set; } = 86400000;

        /// <summary>
        /// Optional progress receiver; while it is null, Inform does nothing.
        /// </summary>
        private Informator informator;

        public Report()
        {
            // XmlSerializer runs this constructor before filling properties from XML, so a section
            // element missing from a file keeps the value that Clear set.
            Clear();
        }

        /// <summary>
        /// IsNullable writes a null section as an explicit nil element, so it loads back as null
        /// instead of as the new object the constructor created.
        /// </summary>
        [XmlElement(IsNullable = true)]
        public IdentificationInfo Identification { get; set; }

        [XmlElement(IsNullable = true)]
        public OperatingSystemInfo OperatingSystem { get; set; }

        [XmlElement(IsNullable = true)]
        public EnvironmentInfo Environment { get; set; }

        [XmlElement(IsNullable = true)]
        public HardwareInfo Hardware { get; set; }

        [XmlElement(IsNullable = true)]
        public UserInfo User { get; set; }

        [XmlElement(IsNullable = true)]
        public FileSystemInfo FileSystem { get; set; }

        [XmlElement(IsNullable = true)]
        public EventLogSystemInfo FileSystemSystemLogs { get; set; }

        /// <summary>
        /// Версия программы, собравшей отчет
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Файл, в который отчет сохранен или из которого загружен; "" - отчет собран и не сохранялся
        /// </summary>
        [XmlIgnore]
        public string FilePath { get; set; }

        /// <summary>
        /// Отчет полный: собран или загружен из файла
        /// </summary>
        [XmlIgnore]
        public bool Ready { get; set; }

        /// <summary>
        /// Recomputes every check on each read, so it reflects the current data but costs a full
        /// ValidateAll each time it is read.
        /// </summary>
        public bool HasErrors => ValidateAll().Any(c => c.Errors.Any());

        /// <summary>
        /// Возвращает отчет к состоянию нового: разделы-контейнеры пусты, остальные не собраны
        /// </summary>
        public void Clear()
        {
            Identification = new IdentificationInfo();
            OperatingSystem = new OperatingSystemInfo();
            Environment = new EnvironmentInfo();
            Hardware = new HardwareInfo();
            // These sections are left null, meaning not collected, and ValidateAll skips them
            // until something assigns them.
            User = null;
            FileSystem = null;
            FileSystemSystemLogs = null;
            Version = "";
            FilePath = "";
            Ready = false;
        }

        /// <summary>
        /// Подключает получателя сведений о ходе долгих операций над отчетом
        /// </summary>
        public void SetInformator(Informator informator)
        {
            this.informator = informator;
        }

        /// <summary>
        /// Сообщает о ходе операции подключенному получателю, если он есть
        /// </summary>
        internal void Inform(int percent, string message)
        {
            if (informator == null) return;
            informator.Percent = percent;
            informator.Message = message;
        }

        /// <summary>
        /// Проверки всех собранных разделов и их элементов
        /// </summary>
        public IEnumerable<WarningModel> ValidateAll()
        {
            List<WarningModel> result = new List<WarningModel>();
            // Adds one result per item and does nothing for a null list, because list sections may
            // be null when they were not collected or not loaded.
            void Each<T>(List<T> items, System.Func<T, WarningModel> validate)
            {
                if (items != null) result.AddRange(items.Select(validate));
            }
            // Identification is checked only when its general-info part exists, even though Clear
            // always creates the section itself.
            if (Identification?.IdentificationCommonInformation != null) result.Add(Identification.Validate());
            if (User != null) result.Add(User.Validate());
            if (OperatingSystem != null)
            {
                if (OperatingSystem.CommonInformation != null) result.Add(OperatingSystem.CommonInformation.Validate());
                Each(OperatingSystem.MicrosoftNet, c => c.Validate());
                Each(OperatingSystem.WindowsUpdates, c => c.Validate());
                Each(OperatingSystem.ServerComponents, c => c.Validate());
            }
            if (Environment != null)
            {
                Each(Environment.Variables, c => c.Validate());
                Each(Environment.Processes, c => c.Validate());
                Each(Environment.Services, c => c.Validate());
                Each(Environment.Networks, c => c.Validate());
                // Whole-collection records such as InstalledProducts and Registry add a single
                // result each, and in that result an empty collection shows up as its own problem.
                if (Environment.InstalledProducts != null) result.Add(Environment.InstalledProducts.Validate());
                if (Environment.KOMPAS3DX64 != null) result.Add(Environment.KOMPAS3DX64.Validate());
                if (Environment.KOMPAS3DX86 != null) result.Add(Environment.KOMPAS3DX86.Validate());
                if (Environment.Registry != null) result.Add(Environment.Registry.Validate());
                if (Environment.LicenseSystem != null) result.Add(Environment.LicenseSystem.Validate());
            }
            if (Hardware != null)
            {
                if (Hardware.BaseBoard != null) result.Add(Hardware.BaseBoard.Validate());
                if (Hardware.BIOS != null) result.Add(Hardware.BIOS.Validate());
                if (Hardware.Memory != null) result.Add(Hardware.Memory.Validate());
                if (Hardware.DxDiag != null) result.Add(Hardware.DxDiag.Validate());
                Each(Hardware.Processors, c => c.Validate());
                Each(Hardware.VideoControllers, c => c.Validate());
                Each(Hardware.Monitors, c => c.Validate());
                Each(Hardware.Printers, c => c.Validate());
                Each(Hardware.HardDrives, c => c.Validate());
            }
            if (FileSystem != null) result.Add(FileSystem.Validate());
            if (FileSystemSystemLogs != null) result.Add(FileSystemSystemLogs.Validate());
            // Results keep the order of the checks above: identification, user, operating system,
            // environment, hardware, file system, then system logs.
            return result;
        }

        /// <summary>
        /// Копия отчета, в которой остались только выбранные разделы
        /// </summary>
        internal Report WithSections(bool identification, bool operatingSystem, bool environment, bool hardware, bool user, bool fileSystem, bool systemLogs)
        {
            // MemberwiseClone copies fields only, so the copy shares section objects and the
            // informator with this report. Setting a field of the copy to null leaves this report
            // whole, but edits made inside a shared section show in both reports.
            Report copy = (Report)MemberwiseClone();
            if (!identification) copy.Identification = null;
            if (!operatingSystem) copy.OperatingSystem = null;
            if (!environment) copy.Environment = null;
            if (!hardware) copy.Hardware = null;
            if (!user) copy.User = null;
            if (!fileSystem) copy.FileSystem = null;
            if (!systemLogs) copy.FileSystemSystemLogs = null;
            return copy;
        }
    }
}
