/*
 * Builds the network connections branch. The constructor walks the list of NetworkInfo, and
 * AddNetwork turns each connection into a subtree named by its caption with twelve labelled
 * leaves. The section string is written as a literal that matches the one given to the base
 * constructor, so keep the two in step. A null list leaves the branch empty, and so does an empty
 * list.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Env
{
    /// <summary>
    /// Сетевые подключения
    /// </summary>
    public class NewTreeModelEnvirontNetworks : NewTreeModelBase
    {
        /// <summary>
        /// Сетевые подключения
        /// </summary>
        public NewTreeModelEnvirontNetworks(List<NetworkInfo> networks) : base("Сетевые подключения", "", "Сетевые подключения", false)
        {
            if (networks != null)
            {
                // The capacity hint equals the number of connections, one child per entry.
                SetCapacityChild(networks.Count);

                foreach (NetworkInfo network in networks)
                {
                    // Children are added in the order of the input list.
                    AddChild(AddNetwork(network));
                }
            }
        }

        /// <summary>
        /// Создать модель сетевого подключения
        /// </summary>
        private NewTreeModelBase AddNetwork(NetworkInfo networkInfo)
        {
            // The caption is used both as this node's label and as the first leaf, so changing one
            // does not change the other.
            NewTreeModelBase networkModel = new NewTreeModelBase(networkInfo.Caption, "", "Сетевые подключения");
            // Twelve matches the number of AddChild calls that follow; when adding or removing a
            // field, change both together.
            networkModel.SetCapacityChild(12);
            networkModel.AddChild(new NewTreeModelBase("Описание подключения", networkInfo.Caption, "Сетевые подключения"));
            networkModel.AddChild(new NewTreeModelBase("Основной IP - адрес", networkInfo.IPAddress, "Сетевые подключения"));
            networkModel.AddChild(new NewTreeModelBase("Маска подсети", networkInfo.IPSubnet, "Сетевые подключения"));
            networkModel.AddChild(new NewTreeModelBase("Основной шлюз", networkInfo.DefaultIPGateway, "Сетевые подключения"));
            networkModel.AddChild(new NewTreeModelBase("DHCP включен", networkInfo.DHCPEnabled, "Сетевые подключения"));
            networkModel.AddChild(new NewTreeModelBase("Сервер DHCP", networkInfo.DHCPServer, "Сетевые подключения"));
            networkModel.AddChild(new NewTreeModelBase("Аренда получена", networkInfo.DHCPLeaseObtained, "Сетевые подключения"));
            networkModel.AddChild(new NewTreeModelBase("Аренда истекает", networkInfo.DHCPLeaseExpires, "Сетевые подключения"));
            networkModel.AddChild(new NewTreeModelBase("Предпочитаемый сервер DNS", networkInfo.PrefferedDNSServer, "Сетевые подключения"));
            networkModel.AddChild(new NewTreeModelBase("Альтернативный сервер DNS", networkInfo.AlternateDNSServer, "Сетевые подключения"));
            networkModel.AddChild(new NewTreeModelBase("Сервер WINS", networkInfo.WINSPrimaryServer, "Сетевые подключения"));
            networkModel.AddChild(new NewTreeModelBase("Признак использования протокола NetBIOS поверх TCP/IP", networkInfo.TcpipNetbiosOptions, "Сетевые подключения"));

            return networkModel;
        }
    }
}
