/*
 * Gives report models structural equality by reflection, with ==, != and Equals all routed to
 * Equal.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Раздел или элемент отчета, равный другому по значению: сравниваются все сохраняемые свойства,
    /// списки поэлементно, вложенные объекты по их свойствам. Время сбора (TimeCollector) не сравнивается.
    /// </summary>
    public abstract class ValueObject
    {
        public override bool Equals(object obj) => Equal(this, obj);

        public override int GetHashCode()
        {
            int hash = GetType().GetHashCode();
            // Only scalar properties are hashed, so lists and nested objects do not affect the
            // hash. This keeps a null list and an empty list, which Equal treats as the same, at
            // the same hash.
            foreach (PropertyInfo p in Compared(GetType()).Where(p => PropertyList.IsScalar(p.PropertyType)))
            {
                hash = hash * 31 + (p.GetValue(this)?.GetHashCode() ?? 0);
            }
            return hash;
        }

        public static bool operator ==(ValueObject a, ValueObject b) => Equal(a, b);

        public static bool operator !=(ValueObject a, ValueObject b) => !Equal(a, b);

        internal static bool Equal(object a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            // Несобранный список равен пустому: загрузчик заменяет первые вторыми
            if (a is null || b is null) return (a ?? b) is IList list && list.Count == 0;
            if (a.GetType() != b.GetType()) return false;
            // Strings, enums, DateTime, Version and primitives are compared with their own Equals.
            if (PropertyList.IsScalar(a.GetType())) return a.Equals(b);
            if (a is IList listA)
            {
                IList listB = (IList)b;
                // Lists must match in length and item by item in the same order.
                return listA.Count == listB.Count && Enumerable.Range(0, listA.Count).All(i => Equal(listA[i], listB[i]));
            }
            // Compared properties are readable and writable, are not indexers, carry no XmlIgnore
            // and are not declared by TimeCollector. INSTALLED_PRODUCT therefore compares
            // ProductVersionText but not ProductVersion.
            return Compared(a.GetType()).All(p => Equal(p.GetValue(a), p.GetValue(b)));
        }

        private static PropertyInfo[] Compared(Type type) =>
            type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.DeclaringType != typeof(TimeCollector) && p.GetIndexParameters().Length == 0
                            && p.GetCustomAttribute<XmlIgnoreAttribute>() == null)
                .ToArray();
    }
}
