/*
 * Picks one named section out of the report's application registry sections and marks it empty
 * when it is missing or has no registry keys.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class LoodsmanRegistryVM : ObservableValidator
    {
        private WelletecAppRegistry loodsmanReg;

        public WelletecAppRegistry LoodsmanReg
        {
            get => loodsmanReg;
            set => SetProperty(ref loodsmanReg, value);
        }

        private bool isEmpty;

        public bool IsEmpty
        {
            get => isEmpty;
            set => SetProperty(ref isEmpty, value);
        }

        public string DisplayableRegistryItem
        {
            // Calls the section's ToString; when the section is null, IsEmpty is true.
            get => LoodsmanReg.ToString();
        }

        public LoodsmanRegistryVM(ReportVM reportVM)
        {
            // Takes the first section whose Name equals the text exactly, using ordinal
            // comparison; with no match LoodsmanReg is null.
            LoodsmanReg = reportVM.Report.Environment.Registry.WelletecAppRegistrySections.FirstOrDefault(p => p.Name == "ЛОЦМАН:PLM");

            // The short-circuit || keeps RegistryKeys from being read on a null section.
            IsEmpty = LoodsmanReg == null || LoodsmanReg.RegistryKeys.Count == 0;
        }
    }
}
