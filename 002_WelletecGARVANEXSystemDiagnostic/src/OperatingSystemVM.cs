/*
 * Declares an empty operating-system view-model type.
 */
namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class OperatingSystemVM
    {
    }
}
