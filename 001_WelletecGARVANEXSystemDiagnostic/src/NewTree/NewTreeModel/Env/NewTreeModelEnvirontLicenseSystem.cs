/*
 * Turns a LicenseSystemInfo into a node with three leaf children: host, protection type and server
 * availability. A null argument leaves the node without children.
 */
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Env
{
    /// <summary>
    /// Работа с моделью информации о системе защиты
    /// </summary>
    public class NewTreeModelEnvirontLicenseSystem : NewTreeModelBase
    {
        /// <summary>
        /// Информация о системе защиты
        /// </summary>
        public NewTreeModelEnvirontLicenseSystem(LicenseSystemInfo licenseSystemInfo) : base("Система защиты", "", "Система защиты", false)
        {
            if (licenseSystemInfo != null)
            {
                // The capacity of three equals the three leaves added below, and each leaf is
                // filed under this node's Section.
                SetCapacityChild(3);
                AddChild(new NewTreeModelBase("Адрес", licenseSystemInfo.Host, Section));
                AddChild(new NewTreeModelBase("Система защиты", licenseSystemInfo.LicenseSystemType, Section));
                AddChild(new NewTreeModelBase("Сервер доступен", licenseSystemInfo.IsAlive, Section));
            }
        }
    }
}
