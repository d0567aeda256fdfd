/*
 * Saves a report to disk and reads it back, either as plain XML or as XML inside a zip archive.
 * Saving picks the format from the file extension and writes only the chosen sections through
 * Report.WithSections. Loading ignores the extension and detects a zip by its first bytes. After
 * loading, missing lists are replaced with empty ones and the report is marked Ready, and bad
 * content is reported as InvalidDataException with the file path.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Сохранение отчета в файл и загрузка из файла. Файлы .sd3 и .zip - zip-архив с XML отчета внутри,
    /// файл с любым другим расширением - XML отчета.
    /// </summary>
    public static class XmlReport
    {
        private const string EntryName = "Report.xml";

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(Report));

        /// <summary>
        /// Сохраняет выбранные разделы отчета в файл
        /// </summary>
        public static void CreateReport(Report report, string xmlPath, bool GetIdentification = true, bool GetOS = true, bool GetEnvironment = true,
                                        bool GetHardware = true, bool GetUser = true, bool GetFileSystem = true, bool GetSysLog = true)
        {
            Report selected = report.WithSections(GetIdentification, GetOS, GetEnvironment, GetHardware, GetUser, GetFileSystem, GetSysLog);
            // The extension is lowercased so that .SD3 or .Zip still produce an archive.
            string extension = Path.GetExtension(xmlPath).ToLowerInvariant();
            // File.Create replaces any existing file at this path.
            using (FileStream file = File.Create(xmlPath))
            {
                if (extension == ".sd3" || extension == ".zip")
                {
                    // The using blocks close the entry stream before the archive, and the archive
                    // before the file. Disposing the archive is what writes the zip directory at
                    // the end of the file.
                    using (ZipArchive archive = new ZipArchive(file, ZipArchiveMode.Create))
                    using (Stream entry = archive.CreateEntry(EntryName).Open())
                    {
                        Write(selected, entry);
                    }
                }
                else
                {
                    Write(selected, file);
                }
            }
        }

        /// <summary>
        /// То же с другими именами параметров; compress только отличает перегрузку: формат задает расширение файла
        /// </summary>
        public static void CreateReport(Report report, string path, bool Identification, bool OperatingSystem, bool Environment, bool Hardware,
                                        bool User, bool FileSystem, bool SystemLogs, bool compress = true)
        {
            CreateReport(report, path, Identification, OperatingSystem, Environment, Hardware, User, FileSystem, SystemLogs);
        }

        /// <summary>
        /// Загружает отчет из файла .sd3, .zip или .xml
        /// </summary>
        public static Report GetReportFromFile(string path)
        {
            Report report;
            try
            {
                using (FileStream file = File.OpenRead(path))
                {
                    byte[] signature = new byte[2];
                    int read = file.Read(signature, 0, 2);
                    // Rewinds so that the zip reader or the XML reader sees the file from its
                    // first byte.
                    file.Position = 0;
                    // Zip files begin with the bytes "PK". A file shorter than two bytes takes the
                    // XML path.
                    if (read == 2 && signature[0] == 'P' && signature[1] == 'K')
                    {
                        using (ZipArchive archive = new ZipArchive(file, ZipArchiveMode.Read))
                        {
                            // Takes the first entry whose name ends in .xml, in any letter case,
                            // which is not necessarily Report.xml.
                            ZipArchiveEntry entry = archive.Entries.FirstOrDefault(c => c.Name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                                ?? throw new InvalidDataException("в архиве нет XML-файла отчета");
                            using (Stream stream = entry.Open())
                            {
                                report = Read(stream);
                            }
                        }
                    }
                    else
                    {
                        report = Read(file);
                    }
                }
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is InvalidDataException || ex is XmlException)
            {
                // XmlSerializer wraps parse errors in InvalidOperationException with the real
                // cause inside, so the inner message is preferred. Missing files and other IO
                // errors are not caught here and reach the caller unchanged.
                throw new InvalidDataException($"Файл '{path}' не является отчетом диагностики: {ex.InnerException?.Message ?? ex.Message}", ex);
            }
            // Each section is filled separately; FillLists skips null sections, so they stay null.
            foreach (object section in new object[] { report.Identification, report.OperatingSystem, report.Environment, report.Hardware,
                                                      report.User, report.FileSystem, report.FileSystemSystemLogs })
            {
                FillLists(section);
            }
            report.Ready = true;
            return report;
        }

        private static void Write(Report report, Stream stream)
        {
            // Тексты журналов и файлов могут содержать символы, недопустимые в XML, и переводы строк \r\n: они записываются ссылками, чтобы прочитаться без изменений
            using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, CheckCharacters = false, NewLineHandling = NewLineHandling.Entitize }))
            {
                serializer.Serialize(writer, report);
            }
        }

        private static Report Read(Stream stream)
        {
            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { CheckCharacters = false }))
            {
                // Rejects XML whose root element is not the Report element before any
                // deserializing starts.
                if (!serializer.CanDeserialize(reader))
                {
                    throw new InvalidDataException("корневой элемент не Report");
                }
                return (Report)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Заменяет отсутствующие списки сохраненного раздела пустыми: представления читают их без проверки на null
        /// </summary>
        private static void FillLists(object item)
        {
            if (item == null) return;
            // Only writable properties are visited, so that a new list can be assigned. Strings
            // and other scalars are never descended into.
            foreach (PropertyInfo property in item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite))
            {
                Type type = property.PropertyType;
                object value = property.GetValue(item);
                // Only List<T> is created here; a null property of any other collection type stays
                // null.
                if (value == null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>))
                {
                    property.SetValue(item, Activator.CreateInstance(type));
                }
                else if (value is IList list)
                {
                    // Elements of existing lists and non-scalar nested objects are visited
                    // recursively, for example features inside INSTALLED_FEATURE.Children.
                    foreach (object element in list) FillLists(element);
                }
                else if (value != null && !PropertyList.IsScalar(type))
                {
                    FillLists(value);
                }
            }
        }
    }
}
