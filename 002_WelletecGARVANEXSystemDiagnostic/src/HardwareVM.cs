/*
 * Declares a view model class that holds no state or behavior.
 */
namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class HardwareVM
    {
        public HardwareVM()
        {
        }
    }
}
