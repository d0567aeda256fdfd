/*
 * Describes the operating-system section of a report. OperatingSystemInfo groups one general-info
 * record with lists of .NET packages, Windows updates, server components and firewall profiles,
 * and it inherits collection start and end times from TimeCollector. Fields marked Required are
 * checked by WarningModel.Check through DataAnnotations, which treats the default "" as missing
 * and fills WarningModel.Required with the Display name. Each record's Validate names its own
 * section, so Report.ValidateAll can list problems item by item. Firewall profiles have no
 * Validate and are not checked.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Раздел "Операционная система"
    /// </summary>
    public partial class OperatingSystemInfo : TimeCollector
    {
        public CommonInformationInfo CommonInformation { get; set; }

        /// <summary>
        /// Unlike most model lists, these members start as null. ValidateAll skips the null ones,
        /// and XmlReport.FillLists replaces null lists with empty ones after a file is loaded.
        /// </summary>
        public List<NetFXInfo> MicrosoftNet { get; set; }

        public List<WindowsUpdateInfo> WindowsUpdates { get; set; }

        public List<ServerComponentInfo> ServerComponents { get; set; }

        public List<FireWallProfileInfo> FireWallInfoProfiles { get; set; }
    }

    /// <summary>
    /// Общие сведения об операционной системе
    /// </summary>
    public class CommonInformationInfo : ValueObject
    {
        /// <summary>
        /// Required, with AllowEmptyStrings left false, rejects both null and "". An unfilled Name
        /// therefore gives "Не удалось получить значение «Название операционной системы»".
        /// </summary>
        [Display(Name = "Название операционной системы"), Required(ErrorMessage = WarningModel.Required)]
        public string Name { get; set; } = "";

        [Display(Name = "Версия операционной системы"), Required(ErrorMessage = WarningModel.Required)]
        public string Version { get; set; } = "";

        [Display(Name = "Сборка операционной системы")]
        public string DisplayVersion { get; set; } = "";

        [Display(Name = "Архитектура операционной системы"), Required(ErrorMessage = WarningModel.Required)]
        public string OSArchitecture { get; set; } = "";

        [Display(Name = "Конфигурация операционной системы")]
        public string Configuration { get; set; } = "";

        [Display(Name = "Включен ли UAC")]
        public string UAC { get; set; } = "";

        [Display(Name = "Включен ли Aero")]
        public string Aero { get; set; } = "";

        [Display(Name = "Предотвращение выполнения данных")]
        public string DepPolicy { get; set; } = "";

        [Display(Name = "Настройки монитора")]
        public string SystemDPIsettings { get; set; } = "";

        [Display(Name = "Поддерживаемая версия OpenGL")]
        public string OpenGLVersion { get; set; } = "";

        [Display(Name = "Изготовитель системы")]
        public string Manufacturer { get; set; } = "";

        [Display(Name = "Модель системы")]
        public string Model { get; set; } = "";

        [Display(Name = "Признак виртуальности системы")]
        public string IsVirtual { get; set; } = "";

        /// <summary>
        /// Memory sizes are stored as ready text, so the check covers only whether a value is
        /// present, not the amount.
        /// </summary>
        [Display(Name = "Общая физическая память"), Required(ErrorMessage = WarningModel.Required)]
        public string TotalPhysicalMemory { get; set; } = "";

        [Display(Name = "Доступная физическая память")]
        public string AvailablePhysicalMemory { get; set; } = "";

        [Display(Name = "Системный диск")]
        public string SystemDriveLetter { get; set; } = "";

        [Display(Name = "Тип системного диска")]
        public string IsSystemDriveSSD { get; set; } = "";

        [Display(Name = "Свободное место на диске")]
        public string SystemDriveFreeSpace { get; set; } = "";

        /// <summary>
        /// A DateTime carries no Required check and stays DateTime.MinValue when it is not filled.
        /// </summary>
        [Display(Name = "Время загрузки системы")]
        public System.DateTime LastBootUpTime { get; set; }

        /// <summary>
        /// Checks only this record's attributes; the lists beside it in OperatingSystemInfo are
        /// validated item by item in Report.ValidateAll.
        /// </summary>
        public WarningModel Validate() => WarningModel.Check("Операционная система: общие сведения", this);

        /// <summary>
        /// Produces one "Display name: value" line for each public scalar property, for example
        /// "Включен ли UAC: " followed by the stored text. LastBootUpTime is formatted by
        /// DateTime.ToString in the current culture.
        /// </summary>
        public override string ToString() => PropertyList.ToText(this);
    }

    /// <summary>
    /// Установленная версия .NET Framework
    /// </summary>
    public class NetFXInfo : ValueObject
    {
        [Display(Name = "Название пакета"), Required(ErrorMessage = WarningModel.Required)]
        public string Name { get; set; } = "";

        [Display(Name = "Версия пакета"), Required(ErrorMessage = WarningModel.Required)]
        public string Version { get; set; } = "";

        /// <summary>
        /// The item's Name goes into the section title so that several packages can be told apart
        /// in the warning list.
        /// </summary>
        public WarningModel Validate() => WarningModel.Check($"Microsoft .NET: {Name}", this);

        public override string ToString() => $"{Name} {Version}";
    }

    /// <summary>
    /// Установленное обновление Windows
    /// </summary>
    public class WindowsUpdateInfo : ValueObject
    {
        [Display(Name = "Название обновления"), Required(ErrorMessage = WarningModel.Required)]
        public string Name { get; set; } = "";

        [Display(Name = "Дата установки обновления")]
        public System.DateTime Date { get; set; }

        public WarningModel Validate() => WarningModel.Check($"Обновления Windows: {Name}", this);

        public override string ToString() => $"{Name} {Date}";
    }

    /// <summary>
    /// Компонент (роль) Windows Server
    /// </summary>
    public class ServerComponentInfo : ValueObject
    {
        [Display(Name = "Название"), Required(ErrorMessage = WarningModel.Required)]
        public string Name { get; set; } = "";

        [Display(Name = "Идентификатор"), Required(ErrorMessage = WarningModel.Required)]
        public string ID { get; set; } = "";

        [Display(Name = "Идентификатор родителя")]
        public string ParentID { get; set; } = "";

        /// <summary>
        /// The title carries both Name and ID, so each component gets its own labelled entry in the
        /// warning list even when one of the two is empty.
        /// </summary>
        public WarningModel Validate() => WarningModel.Check($"Компоненты сервера: {Name} ({ID})", this);

        public override string ToString() => $"{Name} {ID} {ParentID}";
    }

    /// <summary>
    /// Профиль брандмауэра Windows
    /// </summary>
    public class FireWallProfileInfo : ValueObject
    {
        [Display(Name = "Профиль")]
        public string ProfileType { get; set; } = "";

        [Display(Name = "Активен")]
        public string IsActive { get; set; } = "";

        [Display(Name = "Включен")]
        public string IsEnabled { get; set; } = "";

        /// <summary>
        /// This list is not shown by ToString and, because it is not scalar, is left out of
        /// PropertyList tables. It still takes part in value comparison.
        /// </summary>
        public List<string> ApplicationNames { get; set; } = new List<string>();

        public override string ToString() => $"{ProfileType} {IsActive} {IsEnabled}";
    }
}
