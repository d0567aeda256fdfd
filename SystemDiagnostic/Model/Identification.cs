/*
 * Data model of the identification and user sections. IdentificationInfo pairs the common computer
 * and report data with a list of user sessions. UserInfo keeps the current user's data directly as
 * its own properties. Both sections are TimeCollector types with their own Validate and ToString;
 * the common data class has neither, and the session class has only ToString.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Раздел "Идентификация": общие сведения о компьютере и отчете, сеансы пользователей
    /// </summary>
    public partial class IdentificationInfo : TimeCollector
    {
        public IdentificationCommonInformation IdentificationCommonInformation { get; set; }

        public List<QUserInfo> QUsers { get; set; }

        public WarningModel Validate()
        {
            // Only the common information is checked; session entries are not validated.
            return WarningModel.Check("Идентификация", IdentificationCommonInformation);
        }

        public override string ToString()
        {
            // A null QUsers counts as empty, so the text is then the common information followed
            // by one trailing line break. Each session adds one line after that break.
            return PropertyList.ToText(IdentificationCommonInformation) + System.Environment.NewLine
                + string.Join(System.Environment.NewLine, (QUsers ?? new List<QUserInfo>()).Select(c => c.ToString()));
        }
    }

    /// <summary>
    /// Общие сведения о компьютере и отчете
    /// </summary>
    public class IdentificationCommonInformation : ValueObject
    {
        /// <summary>
        /// Report date and time are stored as text, not as a DateTime like QUserInfo.LoginTime.
        /// </summary>
        [Display(Name = "Дата и время создания отчёта"), Required(ErrorMessage = WarningModel.Required)]
        public string DateTime { get; set; } = "";

        [Display(Name = "Часовой пояс"), Required(ErrorMessage = WarningModel.Required)]
        public string TimeZone { get; set; } = "";

        [Display(Name = "Идентификатор агента")]
        public string AgentId { get; set; } = "";

        [Display(Name = "Имя компьютера"), Required(ErrorMessage = WarningModel.Required)]
        public string MachineName { get; set; } = "";

        [Display(Name = "DNS-имя домена")]
        public string DomainName { get; set; } = "";

        [Display(Name = "Сервер входа")]
        public string LogonServer { get; set; } = "";

        [Display(Name = "Имя пользователя"), Required(ErrorMessage = WarningModel.Required)]
        public string UserName { get; set; } = "";
    }

    /// <summary>
    /// Сеанс пользователя (строка вывода quser)
    /// </summary>
    public class QUserInfo : ValueObject
    {
        /// <summary>
        /// Labels repeat the upper-case column captions of a quser output row.
        /// </summary>
        [Display(Name = "ПОЛЬЗОВАТЕЛЬ")]
        public string UserName { get; set; } = "";

        [Display(Name = "СЕАНС")]
        public string Session { get; set; } = "";

        [Display(Name = "ID")]
        public string ID { get; set; } = "";

        [Display(Name = "СТАТУС")]
        public string Status { get; set; } = "";

        [Display(Name = "БЕЗДЕЙСТВ")]
        public string Idle { get; set; } = "";

        /// <summary>
        /// LoginTime is the only non-string member; if never set it stays DateTime.MinValue.
        /// </summary>
        [Display(Name = "ВРЕМЯ ВХОДА")]
        public System.DateTime LoginTime { get; set; }

        /// <summary>
        /// Values are joined by single spaces with no labels, so an empty field leaves two spaces
        /// in a row. For example, admin, console, 1, Active and none give "admin console 1 Active
        /// none " followed by LoginTime in the current culture.
        /// </summary>
        public override string ToString() => $"{UserName} {Session} {ID} {Status} {Idle} {LoginTime}";
    }

    /// <summary>
    /// Раздел "Пользователь": сведения о текущем пользователе
    /// </summary>
    public partial class UserInfo : TimeCollector
    {
        [Display(Name = "NETBIOS-имя домена")]
        public string Domain { get; set; } = "";

        /// <summary>
        /// SID and UserIsAdmin are the required user fields; UserIsAdmin is a text flag, not a
        /// bool.
        /// </summary>
        [Display(Name = "SID пользователя"), Required(ErrorMessage = WarningModel.Required)]
        public string SID { get; set; } = "";

        [Display(Name = "Полное имя")]
        public string FullName { get; set; } = "";

        [Display(Name = "Признак членства во встроенной учетной группе Администраторы"), Required(ErrorMessage = WarningModel.Required)]
        public string UserIsAdmin { get; set; } = "";

        [Display(Name = "Плотность пикселей")]
        public string UserDPISettings { get; set; } = "";

        public WarningModel Validate()
        {
            // UserInfo is passed itself because its values are its own properties, unlike
            // IdentificationInfo, which validates a nested object.
            return WarningModel.Check("Пользователь", this);
        }

        public override string ToString() => PropertyList.ToText(this);
    }
}
