/*
 * Builds the environment branch of the diagnostic tree. The constructor hands each part of an
 * EnvironmentInfo to its own node class and attaches the resulting nodes as children in a fixed
 * order. The networks, processes, products, registry and license node classes check their own
 * input for null, so a missing part of those yields an empty branch rather than no branch.
 */
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Env
{
    /// <summary>
    ///     Окружение
    /// </summary>
    public class NewTreeModelEnviront : NewTreeModelBase
    {
        /// <summary>
        /// Окружение
        /// </summary>
        /// <param name="environmentInfo">Информация об окружении</param>
        public NewTreeModelEnviront(EnvironmentInfo environmentInfo) : base("Окружение", "", "Окружение", false)
        {
            if (environmentInfo != null)
            {
                // Nine children are added below, matching this capacity. When environmentInfo is
                // null the node has no children.
                SetCapacityChild(9);
                AddChild(new NewTreeModelEnvirontVariable(environmentInfo.Variables));
                AddChild(new NewTreeModelEnvirontProcesses(environmentInfo.Processes));
                AddChild(new NewTreeModelEnvirontServices(environmentInfo.Services));
                AddChild(new NewTreeModelEnvirontProducts(environmentInfo.InstalledProducts));
                AddChild(new NewTreeModelEnvirontNetworks(environmentInfo.Networks));
                // Both registry-key nodes carry the same label, so the section name passed here is
                // what tells the 64-bit and 32-bit branches apart.
                AddChild(new NewTreeModelEnvirontRegKeyInfo(environmentInfo.KOMPAS3DX64, "64-разрядный раздел KOMPAS"));
                AddChild(new NewTreeModelEnvirontRegKeyInfo(environmentInfo.KOMPAS3DX86, "32-разрядный раздел KOMPAS"));
                AddChild(new NewTreeModelEnvirontRegInfo(environmentInfo.Registry));
                AddChild(new NewTreeModelEnvirontLicenseSystem(environmentInfo.LicenseSystem));
            }
        }
    }
}
