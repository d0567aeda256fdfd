/*
 * Data model of the system log section: EventLogSystemInfo holds one EventLogInfo per log, and
 * each EventLogInfo holds its EventInfo entries. Lists start empty so they can be added to at
 * once. Only the section validates, and it warns when no log was read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Раздел "Системные журналы": события журналов Windows за период SystemTime
    /// </summary>
    public class EventLogSystemInfo : ValueObject
    {
        public string Tag { get; set; } = "";

        /// <summary>
        /// Период сбора в миллисекундах
        /// </summary>
        public long SystemTime { get; set; }

        public List<EventLogInfo> EventLogs { get; set; } = new List<EventLogInfo>();

        /// <summary>
        /// The third argument carries an extra message only when EventLogs is empty; with at least
        /// one log it is null.
        /// </summary>
        public WarningModel Validate() =>
            WarningModel.Check("Системные журналы", this, EventLogs.Count == 0 ? "Не удалось прочитать ни одного журнала событий" : null);
    }

    /// <summary>
    /// Журнал событий
    /// </summary>
    public class EventLogInfo : ValueObject
    {
        public string EventLogName { get; set; } = "";

        /// <summary>
        /// A per-log SystemTime next to the section's own, so each log can record its value
        /// separately.
        /// </summary>
        public long SystemTime { get; set; }

        public List<EventInfo> Events { get; set; } = new List<EventInfo>();

        public override string ToString() => EventLogName;
    }

    /// <summary>
    /// Событие журнала
    /// </summary>
    public class EventInfo : ValueObject
    {
        [Display(Name = "Код события")]
        public string Id { get; set; } = "";

        [Display(Name = "Уровень")]
        public string LevelDisplayName { get; set; } = "";

        [Display(Name = "Источник")]
        public string ProviderName { get; set; } = "";

        [Display(Name = "Категория задачи")]
        public string TaskDisplayName { get; set; } = "";

        /// <summary>
        /// Unlike the other text fields, FormatDescription has no empty default and TimeCreated is
        /// nullable, so both can be null when nothing was set.
        /// </summary>
        [Display(Name = "Подробности")]
        public string FormatDescription { get; set; }

        [Display(Name = "Дата и время")]
        public DateTime? TimeCreated { get; set; }

        [Display(Name = "Версия")]
        public string Version { get; set; } = "";
    }
}
