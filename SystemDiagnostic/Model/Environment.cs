/*
 * Data model of the environment section. EnvironmentInfo groups environment variables, processes,
 * services, network connections, registry data and the license server; its members stay null until
 * a collector fills them. Each item class keeps its values as strings that default to empty, and
 * gives each value a Display label. Fields that must be filled carry Required with
 * WarningModel.Required as the message. Each Validate passes WarningModel.Check a caption naming
 * the section and, for list items, the item's name or identifier, so warnings from several entries
 * of one list can be told apart. Most items build their ToString with PropertyList.ToText.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Раздел "Окружение". Свойство, равное null, еще не собрано.
    /// </summary>
    public partial class EnvironmentInfo : TimeCollector
    {
        /// <summary>
        /// Variables, Processes, Services and Networks are lists of the item classes below. The
        /// other members hold single objects, and two of them, KOMPAS3DX64 and KOMPAS3DX86, share
        /// the RegistryKeyInfo type.
        /// </summary>
        public List<Variable> Variables { get; set; }

        public List<ProcessInfo> Processes { get; set; }

        public List<ServiceInfo> Services { get; set; }

        public INSTALLED_PRODUCTS InstalledProducts { get; set; }

        public List<NetworkInfo> Networks { get; set; }

        public RegistryKeyInfo KOMPAS3DX64 { get; set; }

        public RegistryKeyInfo KOMPAS3DX86 { get; set; }

        public RegistryInfo Registry { get; set; }

        public LicenseSystemInfo LicenseSystem { get; set; }
    }

    /// <summary>
    /// Переменная окружения
    /// </summary>
    public class Variable : ValueObject
    {
        /// <summary>
        /// Only Name carries Required, so a variable with an empty value is acceptable but a
        /// nameless entry is not. Both properties are strings, the only property type
        /// WmiReader.Read fills by matching name.
        /// </summary>
        [Display(Name = "Название переменной"), Required(ErrorMessage = WarningModel.Required)]
        public string Name { get; set; } = "";

        [Display(Name = "Значение переменной")]
        public string Value { get; set; } = "";

        /// <summary>
        /// The caption carries the variable name; for example, a variable TEMP gives "Переменные
        /// окружения: TEMP".
        /// </summary>
        public WarningModel Validate() => WarningModel.Check($"Переменные окружения: {Name}", this);

        /// <summary>
        /// No quoting or escaping is done: Name TEMP and Value C:\Temp give TEMP=C:\Temp, and a
        /// value containing '=' is written as is.
        /// </summary>
        public override string ToString() => $"{Name}={Value}";
    }

    /// <summary>
    /// Запущенный процесс
    /// </summary>
    public class ProcessInfo : ValueObject
    {
        /// <summary>
        /// A process needs both a name and an identifier. The identifier also appears in the
        /// Validate caption, which keeps processes that share a name apart.
        /// </summary>
        [Display(Name = "Название процесса"), Required(ErrorMessage = WarningModel.Required)]
        public string Name { get; set; } = "";

        [Display(Name = "Идентификатор процесса"), Required(ErrorMessage = WarningModel.Required)]
        public string ProcessId { get; set; } = "";

        [Display(Name = "Идентификатор родительского процесса")]
        public string ParentProcessId { get; set; } = "";

        [Display(Name = "Идентификатор сессии")]
        public string SessionId { get; set; } = "";

        [Display(Name = "Число потоков")]
        public string ThreadCount { get; set; } = "";

        [Display(Name = "Версия исполняемого файла")]
        public string Version { get; set; } = "";

        [Display(Name = "Командная строка")]
        public string CommandLine { get; set; } = "";

        /// <summary>
        /// Holds the raw byte count as text. ToString converts it only for display and leaves the
        /// stored value unchanged.
        /// </summary>
        [Display(Name = "Размер рабочей области")]
        public string WorkingSetSize { get; set; } = "";

        public WarningModel Validate() => WarningModel.Check($"Процессы: {Name} ({ProcessId})", this);

        /// <summary>
        /// Текст "подпись: значение"; размер рабочей области в килобайтах
        /// </summary>
        public override string ToString()
        {
            // The replacement only matches when ToText writes this pair as label, colon, space and
            // the raw value.
            string text = PropertyList.ToText(this);
            // For example, WorkingSetSize "1048576" parses to 1048576.0, so "Размер рабочей
            // области: 1048576" is swapped for the same label followed by
            // Translation.ByteToKB(1048576.0). An empty or non-numeric value fails TryParse and
            // leaves the text untouched.
            return double.TryParse(WorkingSetSize, out double bytes)
                ? text.Replace($"Размер рабочей области: {WorkingSetSize}", $"Размер рабочей области: {Translation.ByteToKB(bytes)}")
                : text;
        }
    }

    /// <summary>
    /// Служба Windows
    /// </summary>
    public class ServiceInfo : ValueObject
    {
        /// <summary>
        /// Name and State are the only required service fields; every other service value may stay
        /// empty.
        /// </summary>
        [Display(Name = "Имя службы"), Required(ErrorMessage = WarningModel.Required)]
        public string Name { get; set; } = "";

        [Display(Name = "Статус")]
        public string Status { get; set; } = "";

        [Display(Name = "Код завершения")]
        public string ExitCode { get; set; } = "";

        [Display(Name = "Разрешение на взаимодействие с рабочим столом")]
        public string DesktopInteract { get; set; } = "";

        [Display(Name = "Способ реакции на ошибку при запуске службы")]
        public string ErrorControl { get; set; } = "";

        [Display(Name = "Путь к исполняемому файлу")]
        public string PathName { get; set; } = "";

        [Display(Name = "Способ размещения службы в хост-процессе")]
        public string ServiceType { get; set; } = "";

        [Display(Name = "Режим запуска")]
        public string StartMode { get; set; } = "";

        [Display(Name = "Служба допускает установку на паузу")]
        public string AcceptPause { get; set; } = "";

        [Display(Name = "Служба допускает остановку")]
        public string AcceptStop { get; set; } = "";

        [Display(Name = "Описание")]
        public string Description { get; set; } = "";

        [Display(Name = "Отображаемое имя")]
        public string DisplayName { get; set; } = "";

        [Display(Name = "Идентификатор хост-процесса службы")]
        public string ProcessId { get; set; } = "";

        [Display(Name = "Признак того, что служба была запущена")]
        public string Started { get; set; } = "";

        [Display(Name = "Учетная запись, используемая для входа в систему")]
        public string StartName { get; set; } = "";

        [Display(Name = "Текущее состояние"), Required(ErrorMessage = WarningModel.Required)]
        public string State { get; set; } = "";

        /// <summary>
        /// The caption holds only the service name, for example "Службы: Spooler".
        /// </summary>
        public WarningModel Validate() => WarningModel.Check($"Службы: {Name}", this);

        public override string ToString() => PropertyList.ToText(this);
    }

    /// <summary>
    /// Сетевое подключение (настройки адаптера с включенным IP)
    /// </summary>
    public class NetworkInfo : ValueObject
    {
        /// <summary>
        /// A connection needs both Caption and IPAddress. Caption alone forms the Validate caption,
        /// so two connections with the same description give the same caption.
        /// </summary>
        [Display(Name = "Описание подключения"), Required(ErrorMessage = WarningModel.Required)]
        public string Caption { get; set; } = "";

        [Display(Name = "Основной IP-адрес"), Required(ErrorMessage = WarningModel.Required)]
        public string IPAddress { get; set; } = "";

        [Display(Name = "Маска подсети")]
        public string IPSubnet { get; set; } = "";

        [Display(Name = "Основной шлюз")]
        public string DefaultIPGateway { get; set; } = "";

        [Display(Name = "DHCP включен")]
        public string DHCPEnabled { get; set; } = "";

        [Display(Name = "Сервер DHCP")]
        public string DHCPServer { get; set; } = "";

        [Display(Name = "Аренда получена")]
        public string DHCPLeaseObtained { get; set; } = "";

        [Display(Name = "Аренда истекает")]
        public string DHCPLeaseExpires { get; set; } = "";

        [Display(Name = "Предпочитаемый сервер DNS")]
        public string PrefferedDNSServer { get; set; } = "";

        [Display(Name = "Альтернативный сервер DNS")]
        public string AlternateDNSServer { get; set; } = "";

        [Display(Name = "Сервер WINS")]
        public string WINSPrimaryServer { get; set; } = "";

        [Display(Name = "Признак использования протокола NetBIOS поверх TCP/IP")]
        public string TcpipNetbiosOptions { get; set; } = "";

        public WarningModel Validate() => WarningModel.Check($"Сетевые подключения: {Caption}", this);

        public override string ToString() => PropertyList.ToText(this);
    }

    /// <summary>
    /// Сервер системы защиты лицензий, настроенный на компьютере
    /// </summary>
    public class LicenseSystemInfo : ValueObject
    {
        /// <summary>
        /// Host and LicenseSystemType are required. IsAlive is kept as text rather than bool, like
        /// every other value here.
        /// </summary>
        [Display(Name = "Адрес"), Required(ErrorMessage = WarningModel.Required)]
        public string Host { get; set; } = "";

        [Display(Name = "Система защиты"), Required(ErrorMessage = WarningModel.Required)]
        public string LicenseSystemType { get; set; } = "";

        [Display(Name = "Сервер доступен")]
        public string IsAlive { get; set; } = "";

        /// <summary>
        /// The caption is fixed because the section holds a single license server object instead of
        /// a list.
        /// </summary>
        public WarningModel Validate() => WarningModel.Check("Система защиты", this);

        public override string ToString() => PropertyList.ToText(this);
    }
}
