/*
 * A view-model type with no members, state or behaviour of its own.
 */
namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class EnvironmentVM
    {
    }
}
