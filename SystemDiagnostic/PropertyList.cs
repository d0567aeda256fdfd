/*
 * Turns an object's public scalar properties into rows of caption and text. These rows serve
 * property tables and plain-text dumps such as CommonInformationInfo.ToString. Captions come from
 * DisplayAttribute when it is present, otherwise from the property name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Строка таблицы свойств: имя свойства, подпись и значение текстом
    /// </summary>
    public class PropertyData
    {
        public PropertyData(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }

        public string Header { get; set; } = "";

        public string StrValue { get; set; } = "";
    }

    /// <summary>
    /// Таблица свойств объекта: по строке на каждое открытое скалярное свойство, в порядке объявления
    /// </summary>
    public class PropertyList
    {
        public PropertyList(object source, string caption)
        {
            // A null source gives an empty table. A null property value becomes "", so every
            // StrValue is non-null.
            Data = source == null
                ? new List<PropertyData>()
                : ScalarProperties(source.GetType()).Select(p => new PropertyData(p.Name)
                {
                    Header = p.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? p.Name,
                    StrValue = p.GetValue(source)?.ToString() ?? ""
                }).ToList();
        }

        public List<PropertyData> Data { get; set; }

        /// <summary>
        /// Текст "подпись: значение" по строке на свойство
        /// </summary>
        internal static string ToText(object source) =>
            string.Join(System.Environment.NewLine, new PropertyList(source, "").Data.Select(d => $"{d.Header}: {d.StrValue}"));

        /// <summary>
        /// Skips StartTime and EndTime from TimeCollector, indexers, Browsable(false) members and
        /// non-scalar types. For INSTALLED_PRODUCT this keeps ProductVersion and drops
        /// ProductVersionText and the Patches and Features containers.
        /// </summary>
        internal static IEnumerable<PropertyInfo> ScalarProperties(Type type) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.DeclaringType != typeof(TimeCollector) && p.GetIndexParameters().Length == 0
                            && p.GetCustomAttribute<BrowsableAttribute>()?.Browsable != false && IsScalar(p.PropertyType));

        /// <summary>
        /// Nullable&lt;T&gt; of any T counts as scalar. ValueObject also uses this test to decide
        /// which properties to hash and which values to compare with their own Equals.
        /// </summary>
        internal static bool IsScalar(Type type) =>
            type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(DateTime) || type == typeof(Version)
            || Nullable.GetUnderlyingType(type) != null;
    }
}
