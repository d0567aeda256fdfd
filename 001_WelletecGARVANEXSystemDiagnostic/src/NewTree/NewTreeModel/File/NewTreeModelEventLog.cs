/*
 * Builds the Windows event log branch. The constructor creates one node labelled with the tag and
 * capture time, BuildLog adds a node for each event log under it, and BuildEvent turns each event
 * into a node with six leaves. Events inside each log are ordered newest first. A null argument
 * leaves the branch empty.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.File
{
    /// <summary>
    /// Журналы Windows
    /// </summary>
    public class NewTreeModelEventLog : NewTreeModelBase
    {
        /// <summary>
        /// Журналы Windows
        /// </summary>
        public NewTreeModelEventLog(EventLogSystemInfo logSystemInfo) : base("Журналы Windows", "", "Журналы Windows", false)
        {
            if (logSystemInfo != null)
            {
                {
                    // The inner braces only limit the scope of main. The label joins Tag and
                    // SystemTime as "Tag (SystemTime)", both formatted by string interpolation
                    // with default formatting.
                    NewTreeModelBase main = new NewTreeModelBase($@"{logSystemInfo.Tag} ({logSystemInfo.SystemTime})", "", Section);

                    foreach (EventLogInfo eventLog in logSystemInfo.EventLogs)
                    {
                        main.AddChild(BuildLog(eventLog));
                    }

                    AddChild(main);
                }
            }
        }

        /// <summary>
        /// Создать модель журнала windows
        /// </summary>
        private NewTreeModelBase BuildLog(EventLogInfo eventLogInfo)
        {
            NewTreeModelBase logModel = new NewTreeModelBase($@"{eventLogInfo.EventLogName} ({eventLogInfo.SystemTime})", "", Section);

            // OrderByDescending yields the events by TimeCreated, newest first, without modifying
            // the Events list. The sort is stable, so events with equal times keep their original
            // relative order.
            foreach (EventInfo eventInfo in eventLogInfo.Events.OrderByDescending(i=>i.TimeCreated))
            {
                logModel.AddChild(BuildEvent(eventInfo));
            }

            return logModel;
        }

        /// <summary>
        /// Создать модель события
        /// </summary>
        private NewTreeModelBase BuildEvent(EventInfo eventInfo)
        {
            // Event nodes are labelled "Id (time)", so two events with the same Id are told apart
            // by their creation time.
            NewTreeModelBase eventModel = new NewTreeModelBase($@"{eventInfo.Id} ({eventInfo.TimeCreated})", "", Section);
            eventModel.AddChild(new NewTreeModelBase("Уровень", eventInfo.LevelDisplayName, Section));
            // The time is formatted by interpolation with the default format, unlike the fixed
            // pattern used for file dates.
            eventModel.AddChild(new NewTreeModelBase("Дата и время", $"{eventInfo.TimeCreated}", Section));
            eventModel.AddChild(new NewTreeModelBase("Источник", eventInfo.ProviderName, Section));
            eventModel.AddChild(new NewTreeModelBase("Код события", eventInfo.Id, Section));
            eventModel.AddChild(new NewTreeModelBase("Категория задачи", eventInfo.TaskDisplayName, Section));
            eventModel.AddChild(new NewTreeModelBase("Подробности", eventInfo.FormatDescription, Section));
            return eventModel;
        }
    }
}
