/*
 * Builds the vendor file-system section and the Windows event-log section of the report.
 * GetFileSystem gathers candidate folders from installed vendor products and from the vendor
 * folder under the roaming, local and common application data folders. It keeps each existing
 * folder once and walks it recursively through AddFiles and ReadFile. GetFileSystemSystemLogs
 * reads each classic event log through ReadEventLog, limited to the SystemTime window. Errors are
 * logged where they occur and collection goes on, so each section is assigned even when only
 * partly filled, and each step reports a share of 20.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Сбор разделов "Файловая система" и "Системные журналы"
    /// </summary>
    public partial class Report
    {
        /// <summary>
        /// Производитель, как его пишут продукты, папки и ключи реестра
        /// </summary>
        internal const string Vendor = "WELLETEC";

        /// <summary>
        /// Наибольший размер файла настроек или журнала, текст которого сохраняется в отчете
        /// </summary>
        private const long ContentLimit = 1024 * 1024;

        /// <summary>
        /// Wrapper for callers that need neither the progress share nor the status text.
        /// </summary>
        public void GetFileSystem()
        {
            GetFileSystem(out _, out _);
        }

        /// <summary>
        /// Папки производителя: места установки его продуктов и папки WELLETEC в данных программ пользователя и компьютера
        /// </summary>
        /// <param name="progress">Доля этого шага в общем ходе сбора</param>
        /// <param name="message">Текст для строки состояния</param>
        public void GetFileSystem(out int progress, out string message)
        {
            FileSystemInfo result = new FileSystemInfo { Tag = "Файловая система" };
            message = "Сбор информации о файловой системе завершен";
            try
            {
                List<string> folders = new List<string>();
                try
                {
                    // Reuses the product list the environment section has already collected when
                    // it is present; otherwise reads it afresh.
                    List<INSTALLED_PRODUCT> products = Environment?.InstalledProducts?.Items ?? EnvironmentInfo.ReadInstalledProducts();
                    folders.AddRange(products.Where(c => c.IsWelletecProduct).Select(c => c.InstallLocation));
                }
                catch (Exception ex)
                {
                    ReportLogger.SendLogMessage($"Файловая система: установленные продукты недоступны: {ex.Message}", MessageTypes.Warning);
                }
                foreach (System.Environment.SpecialFolder folder in new[] { System.Environment.SpecialFolder.ApplicationData, System.Environment.SpecialFolder.LocalApplicationData, System.Environment.SpecialFolder.CommonApplicationData })
                {
                    string appData = System.Environment.GetFolderPath(folder);
                    // GetFolderPath returns an empty string when the folder is unavailable, so no
                    // bare relative vendor name is added.
                    if (appData != "") folders.Add(Path.Combine(appData, Vendor));
                }

                // Install locations may be empty. Paths are made absolute and lose a trailing
                // separator before the case-insensitive Distinct, so C:\Apps\WELLETEC\ and
                // c:\apps\welletec are scanned once.
                foreach (string folder in folders.Where(c => !string.IsNullOrEmpty(c) && Directory.Exists(c))
                                                 .Select(c => Path.GetFullPath(c).TrimEnd(Path.DirectorySeparatorChar))
                                                 .Distinct(StringComparer.OrdinalIgnoreCase))
                {
                    FolderInfo info = new FolderInfo { Name = folder };
                    AddFiles(folder, info.Files);
                    result.Folders.Add(info);
                }
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"Файловая система: {ex.Message}", MessageTypes.Error);
                // The status text replaces the success message, but the partly filled result is
                // still stored below.
                message = $"Не удалось собрать информацию о файловой системе: {ex.Message}";
            }
            FileSystem = result;
            progress = 20;
        }

        /// <summary>
        /// Файлы папки и всех вложенных папок (ссылки на другие папки не обходятся)
        /// </summary>
        private static void AddFiles(string folder, List<FileItemInfo> files)
        {
            // A folder that cannot be listed logs a warning and skips its remaining files and
            // subfolders; entries added before the failure stay.
            try
            {
                foreach (string path in Directory.GetFiles(folder))
                {
                    files.Add(ReadFile(path));
                }
                foreach (string subFolder in Directory.GetDirectories(folder))
                {
                    // Junctions and symbolic links are skipped, so a link back to a parent folder
                    // cannot make the walk loop.
                    if ((File.GetAttributes(subFolder) & FileAttributes.ReparsePoint) == 0) AddFiles(subFolder, files);
                }
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"Файловая система: {folder}: {ex.Message}", MessageTypes.Warning);
            }
        }

        private static FileItemInfo ReadFile(string path)
        {
            FileInfo file = new FileInfo(path);
            // Metadata is filled outside the try, so a file whose hash or text cannot be read
            // still appears with its name, path and date.
            FileItemInfo item = new FileItemInfo
            {
                Name = file.Name,
                Extension = file.Extension.ToLowerInvariant(),
                Version = Safe.Text(() => FileVersionInfo.GetVersionInfo(path).FileVersion),
                Path = file.FullName,
                ChangeDate = file.LastWriteTime
            };
            try
            {
                // Hashing runs only when the report's GetMD5 switch is on; the hash is uppercase
                // hex with the hyphens removed, 32 characters long.
                if (GetMD5)
                {
                    using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                    using (Stream stream = OpenShared(path))
                    {
                        item.MD5 = BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "");
                    }
                }
                // The lowercased extension is looked up in both lists. Only matching files up to
                // ContentLimit (1048576 bytes, inclusive) keep their text.
                bool textFile = FileSystemInfo.ConfigExtensions.Contains(item.Extension) || FileSystemInfo.LogExtensions.Contains(item.Extension);
                if (textFile && file.Length <= ContentLimit)
                {
                    using (StreamReader reader = new StreamReader(OpenShared(path)))
                    {
                        // StreamReader decodes the file as UTF-8 unless it starts with a byte
                        // order mark.
                        item.Content = reader.ReadToEnd();
                    }
                }
            }
            catch (Exception ex)
            {
                // A hashing failure also skips the content read; either failure keeps the
                // metadata.
                ReportLogger.SendLogMessage($"Файловая система: {path}: {ex.Message}", MessageTypes.Warning);
            }
            return item;
        }

        /// <summary>
        /// Открывает файл на чтение, не мешая программам, которые в него пишут
        /// </summary>
        private static Stream OpenShared(string path) => new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);

        public void GetFileSystemLogs()
        {
            GetFileSystemSystemLogs(out _, out _);
        }

        /// <summary>
        /// События журналов Windows за последние SystemTime миллисекунд, новые первыми
        /// </summary>
        /// <param name="progress">Доля этого шага в общем ходе сбора</param>
        /// <param name="message">Текст для строки состояния</param>
        public void GetFileSystemSystemLogs(out int progress, out string message)
        {
            // SystemTime is copied into the section, so the report shows which time window the
            // events cover.
            EventLogSystemInfo result = new EventLogSystemInfo { Tag = "Журналы Windows", SystemTime = SystemTime };
            message = "Сбор информации о журналах Windows завершен";
            try
            {
                // Each log object is disposed after use. A log that fails to read is logged as a
                // warning, and the remaining logs are still read.
                foreach (EventLog eventLog in EventLog.GetEventLogs())
                {
                    using (eventLog)
                    {
                        try
                        {
                            // Only the log name is passed on; the events are read through the
                            // event-log query API, not through this EventLog object.
                            result.EventLogs.Add(ReadEventLog(eventLog.Log));
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.SendLogMessage($"Журнал {eventLog.Log}: {ex.Message}", MessageTypes.Warning);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"Журналы Windows: {ex.Message}", MessageTypes.Error);
                message = $"Не удалось собрать информацию о журналах Windows: {ex.Message}";
            }
            FileSystemSystemLogs = result;
            progress = 20;
        }

        private static EventLogInfo ReadEventLog(string name)
        {
            EventLogInfo result = new EventLogInfo { EventLogName = name, SystemTime = SystemTime };
            // The XPath filter keeps events whose age in milliseconds is at most SystemTime, e.g.
            // 86400000 keeps the last day; ReverseDirection returns them newest first.
            EventLogQuery query = new EventLogQuery(name, PathType.LogName, $"*[System[TimeCreated[timediff(@SystemTime) <= {SystemTime}]]]") { ReverseDirection = true };
            using (EventLogReader reader = new EventLogReader(query))
            {
                // ReadEvent returns null once the query is exhausted; each record is disposed
                // after its fields are copied.
                for (EventRecord record = reader.ReadEvent(); record != null; record = reader.ReadEvent())
                {
                    using (record)
                    {
                        result.Events.Add(new EventInfo
                        {
                            Id = record.Id.ToString(),
                            LevelDisplayName = Safe.Text(() => record.LevelDisplayName),
                            ProviderName = Safe.Text(() => record.ProviderName),
                            TaskDisplayName = Safe.Text(() => record.TaskDisplayName),
                            FormatDescription = Safe.Text(() => record.FormatDescription()),
                            TimeCreated = record.TimeCreated,
                            Version = Safe.Text(() => record.Version)
                        });
                    }
                }
            }
            return result;
        }
    }
}
