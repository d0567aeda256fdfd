/*
 * Exposes the report's environment variables, copied once into a collection sorted by Name.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class VariablesVM : ObservableValidator
    {
        private ObservableCollection<Variable> variables;

        public ObservableCollection<Variable> Variables
        {
            get => variables;
            set => SetProperty(ref variables, value);
        }

        public VariablesVM(ReportVM reportVM)
        {
            // Variables with equal names keep their report order, because OrderBy is a stable
            // sort.
            Variables = new ObservableCollection<Variable>(reportVM.Report.Environment.Variables.OrderBy(c => c.Name));
        }
    }
}
