/*
 * Collects validation errors per section name and keeps a HasErrors flag for the UI. The flag
 * starts from the report's own HasErrors. Add merges a single section, AddRange merges many and
 * then recomputes the flag, and Clear empties either everything or one section's errors.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class WarningVM : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {

        private bool hasErrors = false;
        public bool HasErrors { get => hasErrors; set => SetProperty(ref hasErrors, value); }

        private ObservableCollection<WarningModel> warnings = new ObservableCollection<WarningModel>();
        public ObservableCollection<WarningModel> Warnings { get => warnings; set => SetProperty(ref warnings, value); }

        public WarningVM(ReportVM reportVM)
        {
            HasErrors = reportVM.Report.HasErrors;
            Warnings = new ObservableCollection<WarningModel>();
        }

        public void Add(WarningModel model)
        {
            // At most one entry per SectionName is kept: a section that already exists is updated
            // in place.
            var old = Warnings.FirstOrDefault(c => c.SectionName == model.SectionName);
            if (old == null)
            {
                // A new section is stored only when it has at least one error, so empty reports of
                // unknown sections are dropped.
                if (model?.Errors.Count() > 0)
                {
                    Warnings.Add(model);
                    HasErrors = true;
                }
            }
            else
            {
                old.Errors = model.Errors;
                // This is set to true even when the incoming Errors is empty. Only AddRange
                // corrects it afterwards.
                HasErrors = true;
            }
        }

        public void AddRange(IEnumerable<WarningModel> models)
        {
            foreach (var item in models)
            {
                Add(item);
            }

            // This recomputes the flag from scratch. For example, a stored "CPU" section with 2
            // errors, merged with an empty "CPU" model, leaves HasErrors false.
            HasErrors = Warnings.Any(c => c.Errors.Count() > 0);
        }

        public void Clear(string sectionName = null)
        {
            if (sectionName == null)
            {
                Warnings.Clear();
                HasErrors = false;
            }
            else
            {
                var warning = Warnings.FirstOrDefault(c => c.SectionName.Equals(sectionName));
                if (warning != null)
                    warning.Errors = Enumerable.Empty<ValidationResult>();
            }
        }
    }
}
