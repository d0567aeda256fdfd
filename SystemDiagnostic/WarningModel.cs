/*
 * Carries the outcome of checking one report section, and lets bound views see when its error list
 * is replaced.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Результат проверки раздела отчета: имя раздела и найденные ошибки. Замена ошибок видна привязанному списку.
    /// </summary>
    public class WarningModel : INotifyPropertyChanged
    {
        /// <summary>
        /// DataAnnotations replaces {0} with the Display name when it formats the error.
        /// </summary>
        internal const string Required = "Не удалось получить значение «{0}»";

        private IEnumerable<ValidationResult> errors;

        public event PropertyChangedEventHandler PropertyChanged;

        public WarningModel(string sectionName, IEnumerable<ValidationResult> errors)
        {
            SectionName = sectionName;
            Errors = errors;
        }

        public string SectionName { get; }

        public IEnumerable<ValidationResult> Errors
        {
            get => errors;
            set
            {
                // Null becomes an empty sequence, so Errors is never null and callers such as
                // HasErrors can call Any on it.
                errors = value ?? Enumerable.Empty<ValidationResult>();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Errors)));
            }
        }

        /// <summary>
        /// Проверяет атрибуты свойств объекта и добавляет к ним найденные проблемы (null - нет проблемы)
        /// </summary>
        internal static WarningModel Check(string sectionName, object source, params string[] problems)
        {
            List<ValidationResult> results = new List<ValidationResult>();
            if (source == null)
            {
                results.Add(new ValidationResult("Раздел не собран"));
            }
            else
            {
                // Passing true checks every property attribute, not only Required. Nested objects
                // and list items are not visited here.
                Validator.TryValidateObject(source, new ValidationContext(source), results, true);
            }
            // Null problems are dropped, so callers can pass a conditional message that is null
            // when all is well.
            results.AddRange(problems.Where(p => p != null).Select(p => new ValidationResult(p)));
            return new WarningModel(sectionName, results);
        }
    }
}
