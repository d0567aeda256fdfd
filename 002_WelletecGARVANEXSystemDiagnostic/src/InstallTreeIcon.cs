/*
 * Defines an enum of eight icon kinds for install tree entries.
 */
namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public enum InstallTreeIcon { Group, Product, Patch, Features, CheckedFeature, Empty, LoadedPatches, LoadedFeatures }
}
