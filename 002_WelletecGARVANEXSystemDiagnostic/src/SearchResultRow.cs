/*
 * Holds one search hit: the row object or objects it came from, up to three display strings, and
 * the name, header and value of the matching property. Each constructor fills the subset used by
 * one kind of table.
 */
namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class SearchResultRow
    {
        /// <summary>
        /// No constructor sets Num; it stays 0 until the caller assigns it.
        /// </summary>
        public int Num { get; set; }
        public object TableRowContext { get; set; }
        // для таблицы пользователей
        public object TableRowContext2 { get; set; }

        public string Data1 { get; set; }
        // для таблицы пользователей
        public string Data2 { get; set; }
        // для таблицы столбцов сравнения
        public string Data3 { get; set; }

        // для связанных таблиц
        public string PropName { get; set; }
        public string PropHeader { get; set; }
        public string PropValue { get; set; }

        // для таблиц отчёта
        public SearchResultRow(object tableRowContext, string data1, string data2, string data3, string propName, string propHeader, string propValue)
        {
            // Fills everything except TableRowContext2 and Num, which keep their defaults.
            TableRowContext = tableRowContext;
            Data1 = data1;
            Data2 = data2;
            Data3 = data3;
            PropName = propName;
            PropHeader = propHeader;
            PropValue = propValue;
        }

        // для таблицы пользователей
        public SearchResultRow(object tableRowContext, object tableRowContext2, string data1, string data2, string data3, string propName, string propHeader, string propValue)
        {
            TableRowContext = tableRowContext;
            TableRowContext2 = tableRowContext2;
            Data1 = data1;
            Data2 = data2;
            Data3 = data3;
            PropName = propName;
            PropHeader = propHeader;
            PropValue = propValue;
        }

        // для связанных таблиц
        public SearchResultRow(object tableRowContext, string propName, string propHeader, string propValue)
        {
            // Data1 and Data2 become empty strings while Data3 and TableRowContext2 stay null, so
            // consumers of these rows must accept both empty and null text.
            TableRowContext = tableRowContext;
            Data1 = "";
            Data2 = "";
            PropName = propName;
            PropHeader = propHeader;
            PropValue = propValue;
        }
    }
}
