using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Reflection;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Чтение классов WMI, запуск программ Windows и общая обработка ошибок сборщиков разделов
    /// </summary>
    internal static class WmiReader
    {
        /// <summary>
        /// Объекты запроса WQL в пространстве имен scope
        /// </summary>
        internal static List<ManagementBaseObject> Query(string query, string scope = @"root\cimv2")
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
            {
                return searcher.Get().Cast<ManagementBaseObject>().ToList();
            }
        }

        /// <summary>
        /// Значение свойства WMI текстом: числа и логические значения - их текст, даты - дата, массивы - через запятую; "" - нет значения
        /// </summary>
        internal static string Text(ManagementBaseObject source, string name)
        {
            object value = source[name];
            if (value == null) return "";
            if (value is Array array) return string.Join(", ", array.Cast<object>());
            if (source.Properties[name].Type == CimType.DateTime)
            {
                return ManagementDateTimeConverter.ToDateTime((string)value).ToString(CultureInfo.CurrentCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Новый объект, строковые свойства которого заполнены одноименными свойствами объекта WMI
        /// </summary>
        internal static T Read<T>(ManagementBaseObject source) where T : new()
        {
            T item = new T();
            HashSet<string> names = new HashSet<string>(source.Properties.Cast<System.Management.PropertyData>().Select(c => c.Name));
            foreach (PropertyInfo property in typeof(T).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite && names.Contains(p.Name)))
            {
                property.SetValue(item, Text(source, property.Name));
            }
            return item;
        }

        /// <summary>
        /// Список объектов класса WMI; при ошибке - пустой список и запись в журнал
        /// </summary>
        internal static List<T> ReadAll<T>(string section, string query, Action<ManagementBaseObject, T> complete = null) where T : new()
        {
            List<T> result = new List<T>();
            Try(section, () =>
            {
                foreach (ManagementBaseObject source in Query(query))
                {
                    T item = Read<T>(source);
                    complete?.Invoke(source, item);
                    result.Add(item);
                }
            });
            return result;
        }

        /// <summary>
        /// Первый объект класса WMI; при ошибке или без объектов - объект с пустыми строками и запись в журнал
        /// </summary>
        internal static T ReadFirst<T>(string section, string query) where T : new()
        {
            return ReadAll<T>(section, query).FirstOrDefault() ?? new T();
        }

        /// <summary>
        /// Выполняет шаг сбора; ошибку записывает в журнал, не пропуская дальше
        /// </summary>
        internal static void Try(string section, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                ReportLogger.SendLogMessage($"{section}: {ex.GetType().Name}: {ex.Message}", MessageTypes.Error);
            }
        }

        /// <summary>
        /// Запускает программу и возвращает ее вывод; без программы (не Windows) - исключение сразу
        /// </summary>
        internal static string Run(string fileName, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true
            };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
