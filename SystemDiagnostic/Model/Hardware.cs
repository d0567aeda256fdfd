/*
 * Data model of the hardware section. HardwareInfo holds the motherboard, BIOS, memory and DirectX
 * data as single objects, and processors, video controllers, monitors, printers and logical drives
 * as lists. Item classes keep every reading as a string defaulting to empty, with a Display label
 * each and Required on the fields that must be filled. Each Validate hands WarningModel.Check a
 * section caption; for list items the caption adds the name and identifier. ToString renders the
 * item with PropertyList.ToText, except DxDiagInfo, which returns its raw XML.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Раздел "Оборудование"
    /// </summary>
    public partial class HardwareInfo : TimeCollector
    {
        /// <summary>
        /// No member has an initializer, so each stays null until assigned. Code reading this class
        /// must allow for a null part.
        /// </summary>
        public BaseBoardInfo BaseBoard { get; set; }

        public BIOSInfo BIOS { get; set; }

        public List<ProcessorInfo> Processors { get; set; }

        public MemoryInfo Memory { get; set; }

        public List<VideoControllerInfo> VideoControllers { get; set; }

        public List<MonitorInfo> Monitors { get; set; }

        public List<PrinterInfo> Printers { get; set; }

        public List<HardDriveInfo> HardDrives { get; set; }

        public DxDiagInfo DxDiag { get; set; }
    }

    /// <summary>
    /// Материнская плата
    /// </summary>
    public class BaseBoardInfo : ValueObject
    {
        /// <summary>
        /// Manufacturer and Product are the two required board fields; Model, Name, SerialNumber
        /// and SKU may be empty.
        /// </summary>
        [Display(Name = "Изготовитель"), Required(ErrorMessage = WarningModel.Required)]
        public string Manufacturer { get; set; } = "";

        [Display(Name = "Модель")]
        public string Model { get; set; } = "";

        [Display(Name = "Название")]
        public string Name { get; set; } = "";

        [Display(Name = "Серийный номер")]
        public string SerialNumber { get; set; } = "";

        [Display(Name = "Артикул")]
        public string SKU { get; set; } = "";

        [Display(Name = "Изделие"), Required(ErrorMessage = WarningModel.Required)]
        public string Product { get; set; } = "";

        /// <summary>
        /// The caption is fixed because there is one board per computer.
        /// </summary>
        public WarningModel Validate() => WarningModel.Check("Материнская плата", this);

        public override string ToString() => PropertyList.ToText(this);
    }

    /// <summary>
    /// BIOS
    /// </summary>
    public class BIOSInfo : ValueObject
    {
        /// <summary>
        /// Manufacturer, Name and Version are required. SMBIOSBIOSVersion and SerialNumber may stay
        /// empty.
        /// </summary>
        [Display(Name = "Версия SMBIOS")]
        public string SMBIOSBIOSVersion { get; set; } = "";

        [Display(Name = "Изготовитель"), Required(ErrorMessage = WarningModel.Required)]
        public string Manufacturer { get; set; } = "";

        [Display(Name = "Название"), Required(ErrorMessage = WarningModel.Required)]
        public string Name { get; set; } = "";

        [Display(Name = "Серийный номер")]
        public string SerialNumber { get; set; } = "";

        [Display(Name = "Версия"), Required(ErrorMessage = WarningModel.Required)]
        public string Version { get; set; } = "";

        public WarningModel Validate() => WarningModel.Check("BIOS", this);

        public override string ToString() => PropertyList.ToText(this);
    }

    /// <summary>
    /// Процессор
    /// </summary>
    public class ProcessorInfo : ValueObject
    {
        [Display(Name = "Разъем")]
        public string Socket { get; set; } = "";

        /// <summary>
        /// Name and NumberOfCores are the required processor fields.
        /// </summary>
        [Display(Name = "Название"), Required(ErrorMessage = WarningModel.Required)]
        public string Name { get; set; } = "";

        [Display(Name = "Описание")]
        public string Description { get; set; } = "";

        [Display(Name = "Производитель")]
        public string Manufacturer { get; set; } = "";

        [Display(Name = "Идентификатор")]
        public string Id { get; set; } = "";

        [Display(Name = "Номер партии")]
        public string Revision { get; set; } = "";

        /// <summary>
        /// MaxClockSpeed is kept exactly as given, as text with no unit added or conversion done
        /// here.
        /// </summary>
        [Display(Name = "Максимальная тактовая частота")]
        public string MaxClockSpeed { get; set; } = "";

        [Display(Name = "Число ядер"), Required(ErrorMessage = WarningModel.Required)]
        public string NumberOfCores { get; set; } = "";

        [Display(Name = "Число логических процессоров")]
        public string NumberOfLogicalProcessors { get; set; } = "";

        /// <summary>
        /// Name and Id together form the caption, for example "Процессоры: X (Y)". An empty Id
        /// still leaves the brackets: "Процессоры: X ()".
        /// </summary>
        public WarningModel Validate() => WarningModel.Check($"Процессоры: {Name} ({Id})", this);

        public override string ToString() => PropertyList.ToText(this);
    }

    /// <summary>
    /// Память
    /// </summary>
    public class MemoryInfo : ValueObject
    {
        /// <summary>
        /// Only the two totals are required; the free amounts may be empty. No value here goes
        /// through a unit conversion like the one ProcessInfo.ToString applies to its working set.
        /// </summary>
        [Display(Name = "Объём свободной физической памяти")]
        public string FreePhysicalMemory { get; set; } = "";

        [Display(Name = "Свободно в файле подкачки")]
        public string FreeSpaceInPagingFiles { get; set; } = "";

        [Display(Name = "Объём свободной виртуальной памяти")]
        public string FreeVirtualMemory { get; set; } = "";

        [Display(Name = "Общий объем виртуальной памяти"), Required(ErrorMessage = WarningModel.Required)]
        public string TotalVirtualMemorySize { get; set; } = "";

        [Display(Name = "Объём видимой физической памяти"), Required(ErrorMessage = WarningModel.Required)]
        public string TotalVisibleMemorySize { get; set; } = "";

        public WarningModel Validate() => WarningModel.Check("Память", this);

        public override string ToString() => PropertyList.ToText(this);
    }

    /// <summary>
    /// Видеоконтроллер
    /// </summary>
    public class VideoControllerInfo : ValueObject
    {
        [Display(Name = "Производитель основного набора микросхем контроллера")]
        public string AdapterCompatibility { get; set; } = "";

        [Display(Name = "Тип контроллера")]
        public string AdapterDACType { get; set; } = "";

        /// <summary>
        /// AdapterRAM stays a byte count in text form; nothing in this class converts it.
        /// </summary>
        [Display(Name = "Размер памяти контроллера в байтах")]
        public string AdapterRAM { get; set; } = "";

        [Display(Name = "Доступность и статус устройства")]
        public string Availability { get; set; } = "";

        [Display(Name = "Текущая глубина цвета")]
        public string CurrentBitsPerPixel { get; set; } = "";

        [Display(Name = "Текущее горизонтальное разрешение")]
        public string CurrentHorizontalResolution { get; set; } = "";

        [Display(Name = "Текущее количество цветов")]
        public string CurrentNumberOfColors { get; set; } = "";

        [Display(Name = "Частота развёртки")]
        public string CurrentRefreshRate { get; set; } = "";

        [Display(Name = "Текущий режим развёртки")]
        public string CurrentScanMode { get; set; } = "";

        [Display(Name = "Текущее вертикальное разрешение")]
        public string CurrentVerticalResolution { get; set; } = "";

        /// <summary>
        /// DeviceID, DriverVersion and Name are the required controller fields; the resolution,
        /// refresh and colour values may be empty.
        /// </summary>
        [Display(Name = "Идентификатор устройства"), Required(ErrorMessage = WarningModel.Required)]
        public string DeviceID { get; set; } = "";

        /// <summary>
        /// DriverDate is plain text; no date parsing happens in this class.
        /// </summary>
        [Display(Name = "Дата и время последнего изменения установленного драйвера")]
        public string DriverDate { get; set; } = "";

        [Display(Name = "Версия драйвера"), Required(ErrorMessage = WarningModel.Required)]
        public string DriverVersion { get; set; } = "";

        [Display(Name = "Имя информационного файла драйвера")]
        public string InfFilename { get; set; } = "";

        [Display(Name = "Идентификационные данные информационного файла драйвера в реестре")]
        public string InfSection { get; set; } = "";

        /// <summary>
        /// Several installed drivers must fit in this one string; WmiReader.Text joins an array
        /// value with ", ".
        /// </summary>
        [Display(Name = "Список установленных файлов драйверов")]
        public string InstalledDisplayDrivers { get; set; } = "";

        [Display(Name = "Максимальная частота развёртки")]
        public string MaxRefreshRate { get; set; } = "";

        [Display(Name = "Минимальная частота развёртки")]
        public string MinRefreshRate { get; set; } = "";

        [Display(Name = "Название"), Required(ErrorMessage = WarningModel.Required)]
        public string Name { get; set; } = "";

        [Display(Name = "Идентификатор устройства PNP")]
        public string PNPDeviceID { get; set; } = "";

        /// <summary>
        /// Name and DeviceID form the caption, so two identical adapters still get different
        /// captions through their device identifiers.
        /// </summary>
        public WarningModel Validate() => WarningModel.Check($"Видеоконтроллеры: {Name} ({DeviceID})", this);

        public override string ToString() => PropertyList.ToText(this);
    }

    /// <summary>
    /// Монитор
    /// </summary>
    public class MonitorInfo : ValueObject
    {
        /// <summary>
        /// Only MonitorName is required; model, identifier, screen size, refresh rate and colour
        /// depth are optional text.
        /// </summary>
        [Display(Name = "Название"), Required(ErrorMessage = WarningModel.Required)]
        public string MonitorName { get; set; } = "";

        [Display(Name = "Модель")]
        public string MonitorModel { get; set; } = "";

        [Display(Name = "Идентификатор")]
        public string MonitorId { get; set; } = "";

        [Display(Name = "Высота экрана")]
        public string ScreenHeight { get; set; } = "";

        [Display(Name = "Ширина экрана")]
        public string ScreenWidth { get; set; } = "";

        [Display(Name = "Частота развертки")]
        public string RefreshRate { get; set; } = "";

        [Display(Name = "Глубина цвета")]
        public string ColorDepth { get; set; } = "";

        /// <summary>
        /// MonitorId is added in brackets, for example "Мониторы: X (1)", or "Мониторы: X ()" when
        /// it is empty.
        /// </summary>
        public WarningModel Validate() => WarningModel.Check($"Мониторы: {MonitorName} ({MonitorId})", this);

        public override string ToString() => PropertyList.ToText(this);
    }

    /// <summary>
    /// Принтер
    /// </summary>
    public class PrinterInfo : ValueObject
    {
        [Display(Name = "Расположение")]
        public string Location { get; set; } = "";

        /// <summary>
        /// Name is the only required printer field, and it alone forms the Validate caption.
        /// </summary>
        [Display(Name = "Название"), Required(ErrorMessage = WarningModel.Required)]
        public string Name { get; set; } = "";

        [Display(Name = "Состояние")]
        public string PrinterState { get; set; } = "";

        [Display(Name = "Статус")]
        public string PrinterStatus { get; set; } = "";

        [Display(Name = "Путь к сетевому ресурсу")]
        public string ShareName { get; set; } = "";

        /// <summary>
        /// Default is a text flag rather than bool, like PrinterState and PrinterStatus.
        /// </summary>
        [Display(Name = "Используется по умолчанию")]
        public string Default { get; set; } = "";

        public WarningModel Validate() => WarningModel.Check($"Принтеры: {Name}", this);

        public override string ToString() => PropertyList.ToText(this);
    }

    /// <summary>
    /// Логический диск
    /// </summary>
    public class HardDriveInfo : ValueObject
    {
        [Display(Name = "Способ доступа")]
        public string Access { get; set; } = "";

        [Display(Name = "Признак того, что том имеет сжатие")]
        public string Compressed { get; set; } = "";

        [Display(Name = "Описание диска")]
        public string Description { get; set; } = "";

        /// <summary>
        /// DeviceID is the only required drive field and also forms the Validate caption, for
        /// example "Диски: C:" for drive C:.
        /// </summary>
        [Display(Name = "Идентификатор диска"), Required(ErrorMessage = WarningModel.Required)]
        public string DeviceID { get; set; } = "";

        [Display(Name = "Тип драйвера")]
        public string DriveType { get; set; } = "";

        [Display(Name = "Файловая система")]
        public string FileSystem { get; set; } = "";

        /// <summary>
        /// FreeSpace and Size are both text, so any ratio between them must parse both first;
        /// either is empty if it was never set.
        /// </summary>
        [Display(Name = "Свободное место на диске")]
        public string FreeSpace { get; set; } = "";

        [Display(Name = "Размер диска")]
        public string Size { get; set; } = "";

        [Display(Name = "Требуется ли очистка диска")]
        public string VolumeDirty { get; set; } = "";

        [Display(Name = "Название диска")]
        public string VolumeName { get; set; } = "";

        [Display(Name = "Тип диска")]
        public string SystemDrive { get; set; } = "";

        public WarningModel Validate() => WarningModel.Check($"Диски: {DeviceID}", this);

        public override string ToString() => PropertyList.ToText(this);
    }

    /// <summary>
    /// Сведения DirectX (вывод dxdiag /x)
    /// </summary>
    public class DxDiagInfo : ValueObject
    {
        /// <summary>
        /// XML-документ, начинающийся с объявления XML
        /// </summary>
        [Required(ErrorMessage = "Не удалось получить сведения DirectX")]
        public string Xml { get; set; } = "";

        /// <summary>
        /// Xml's Required uses its own message instead of WarningModel.Required, and Xml has no
        /// Display label.
        /// </summary>
        public WarningModel Validate() => WarningModel.Check("DirectX", this);

        /// <summary>
        /// ToString returns the whole XML unchanged instead of a label-value list.
        /// </summary>
        public override string ToString() => Xml;
    }
}
