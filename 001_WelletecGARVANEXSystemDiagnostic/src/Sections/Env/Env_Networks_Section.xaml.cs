using Welletec.GARVANEX.SystemDiagnostic;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Env
{
    /// <summary>
    /// Логика взаимодействия для Env_Networks_Section.xaml
    /// </summary>
    public partial class Env_Networks_Section : SectionTemplate, IPaintTree
    {
        public Env_Networks_Section(Comparer _comparer) : base(_comparer)
        {
            InitializeComponent();
        }

        public Env_Networks_Section(Comparer _comparer, Object Context) : this(_comparer)
        {
            DataContext = Context;

            // The tree is built once, at construction, from the context passed in; changing
            // DataContext later does not rebuild it.
            BuildNetworks(DataContext);
        }

        /// <summary>
        /// Построение дерева сети
        /// </summary>
        /// <param name="Context"></param>
        private void BuildNetworks(Object Context)
        {
            // A null context leaves the section with an empty tree; a non-null context must be a
            // List<NetworkInfo>.
            if (Context != null)
            {
                List<NetworkInfo> networks = Context as List<NetworkInfo>;

                foreach (NetworkInfo network in networks)
                {
                    // The node keeps its NetworkInfo as DataContext so CompareAndPaint can match
                    // adapters between two sections.
                    TreeViewModel node = new TreeViewModel(network.Caption, itemDestination.TreeItem)
                    {
                        DataContext = network,
                        Fundamental = true,
                        IsExpanded = false
                    };

                    // The order of these property rows fixes the order in which CompareAndPaint
                    // pairs them across sections.
                    BuildTreeView.BuildPropertyItem(node, "Описание подключения", network.Caption, true);
                    BuildTreeView.BuildPropertyItem(node, "Основной IP-адрес", network.IPAddress, true);
                    BuildTreeView.BuildPropertyItem(node, "Маска подсети", network.IPSubnet, true);
                    BuildTreeView.BuildPropertyItem(node, "Основной шлюз", network.DefaultIPGateway, true);
                    BuildTreeView.BuildPropertyItem(node, "DHCP включен", network.DHCPEnabled, true);
                    BuildTreeView.BuildPropertyItem(node, "Сервер DHCP", network.DHCPServer, true);
                    BuildTreeView.BuildPropertyItem(node, "Аренда получена", network.DHCPLeaseObtained, true);
                    BuildTreeView.BuildPropertyItem(node, "Аренда истекает", network.DHCPLeaseExpires, true);
                    BuildTreeView.BuildPropertyItem(node, "Предпочитаемый сервер DNS", network.PrefferedDNSServer, true);
                    BuildTreeView.BuildPropertyItem(node, "Альтернативный сервер DNS", network.AlternateDNSServer, true);
                    BuildTreeView.BuildPropertyItem(node, "Сервер WINS", network.WINSPrimaryServer, true);
                    BuildTreeView.BuildPropertyItem(node, "Признак использования протокола NetBIOS поверх TCP/IP", network.TcpipNetbiosOptions, true);

                    SectionTree.Add(node);
                }
            }
        }

        /// <summary>
        /// Сравнение и закраска
        /// </summary>
        /// <param name="o1"></param>
        /// <param name="o2"></param>
        public void CompareAndPaint(Object o1, Object o2)
        {
            // Both arguments must be Env_Networks_Section instances; every node of one is checked
            // against every node of the other.
            foreach (var item in (o1 as Env_Networks_Section).SectionTree)
            {
                foreach (var i in (o2 as Env_Networks_Section).SectionTree)
                {
                    // The equality test is the == operator on NetworkInfo, applied to the whole
                    // adapter record.
                    if (item.DataContext as NetworkInfo == i.DataContext as NetworkInfo)
                    {
                        item.Tint = compareResult.eqv;
                        i.Tint = compareResult.eqv;
                    } else if (item.Tint != compareResult.eqv && i.Tint != compareResult.eqv) {
                        item.Tint = compareResult.noEqv;
                        i.Tint = compareResult.noEqv;
                    }

                    // Only the rows of one label of the same adapter are compared.
                    if (item.Header != i.Header) continue;
                    foreach (var j in item.Items)
                    {
                        foreach (var k in i.Items)
                        {
                            if (j.Header != k.Header) continue;
                            // Each property row is expected to hold its value as the first child
                            // item; the value's ToString() text is what gets compared.
                            TreeViewModel v1 = j.Items[0];
                            TreeViewModel v2 = k.Items[0];

                            if (v1.DataContext.ToString() == v2.DataContext.ToString())
                            {
                                j.Tint = compareResult.eqv;
                                v1.Tint = compareResult.eqv;
                                k.Tint = compareResult.eqv;
                                v2.Tint = compareResult.eqv;
                            } else if (j.Tint != compareResult.eqv && k.Tint != compareResult.eqv) {
                                j.Tint = compareResult.noEqv;
                                v1.Tint = compareResult.noEqv;
                                k.Tint = compareResult.noEqv;
                                v2.Tint = compareResult.noEqv;
                            }
                        }
                    }
                }
            }
        }
    }
}
