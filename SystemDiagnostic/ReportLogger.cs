/*
 * Maps the program's message types onto NLog levels and writes through a single logger named
 * SystemDiagnostic. A static constructor runs once per process and makes sure some file target
 * with SystemDiagnostic in its name exists. If the current configuration lacks one, it adds a
 * target under the temp folder.
 */
using System.Linq;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Типы сообщений журнала
    /// </summary>
    public enum MessageTypes
    {
        Debug,
        ERROR,
        Error,
        Fail,
        Information,
        PAUSE,
        REPORT,
        Warning,
        debug_msg_main
    }

    /// <summary>
    /// Запись сообщений в журнал программы через NLog
    /// </summary>
    public static class ReportLogger
    {
        private static readonly Logger logger;

        static ReportLogger()
        {
            // Обработчики ошибок программ ищут файловую цель, в имени которой есть "SystemDiagnostic"
            LoggingConfiguration config = LogManager.Configuration ?? new LoggingConfiguration();
            // Any matching target that is already configured is kept. The target added below is
            // named so that it passes this same test.
            if (!config.AllTargets.Any(c => c is FileTarget && c.Name.Contains("SystemDiagnostic")))
            {
                FileTarget target = new FileTarget("SystemDiagnosticLog")
                {
                    FileName = "${tempdir}/SystemDiagnostic/SystemDiagnostic.log",
                    Layout = "${longdate} ${level:uppercase=true} ${message}"
                };
                config.AddRule(LogLevel.Debug, LogLevel.Fatal, target);
                // Assigning Configuration back is what makes NLog apply the added rule, including
                // when the configuration was created here from scratch.
                LogManager.Configuration = config;
            }
            logger = LogManager.GetLogger("SystemDiagnostic");
        }

        /// <summary>
        /// Записывает сообщение в журнал
        /// </summary>
        /// <param name="message">Текст сообщения</param>
        /// <param name="type">Тип сообщения</param>
        public static void SendLogMessage(string message, MessageTypes type = MessageTypes.Information)
        {
            // The type name is kept in the text because several types share one level; for
            // example, Fail logs at Error level as "[Fail] text".
            logger.Log(GetLevel(type), $"[{type}] {message}");
        }

        private static LogLevel GetLevel(MessageTypes type)
        {
            switch (type)
            {
                case MessageTypes.Debug:
                case MessageTypes.debug_msg_main:
                    return LogLevel.Debug;
                case MessageTypes.ERROR:
                case MessageTypes.Error:
                case MessageTypes.Fail:
                    return LogLevel.Error;
                case MessageTypes.Warning:
                case MessageTypes.PAUSE:
                    return LogLevel.Warn;
                // Information, REPORT and any other type not listed above log at Info level.
                default:
                    return LogLevel.Info;
            }
        }
    }
}
