/*
 * Declares a view model class with no state or behavior beyond its base.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class IdentificationVM : ObservableValidator
    {
        public IdentificationVM()
        {
        }
    }
}
