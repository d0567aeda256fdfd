/*
 * Shows a list of network adapters as a tree and paints the comparison between two such sections.
 * Each adapter becomes a node labelled by its caption, holding labelled property rows whose first
 * child carries the value. CompareAndPaint compares every adapter of one section with every
 * adapter of the other. It then compares same-labelled rows by the text of their values and sets
 * matching or mismatching tints. A match always wins: once a node or row is tinted equal, later
 * mismatches in the loop do not overwrite it.
 */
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

        /// <summary>
        /// Chains to the other constructor so that InitializeComponent runs before the tree is
        /// filled.
        /// </summary>
        public Env_Networks_Section(Comparer _comparer, Object Context) : this(_comparer)
        {
            DataContext = Context;

            BuildNetworks(DataContext);
        }

        /// <summary>
        /// Построение дерева сети
        /// </summary>
        /// <param name="Context"></param>
        private void BuildNetworks(Object Context)
        {
            // A null context leaves the section tree empty.
            if (Context != null)
            {
                // The context must be a List<NetworkInfo>; any other type makes networks null, and
                // the loop below throws.
                List<NetworkInfo> networks = Context as List<NetworkInfo>;

                foreach (NetworkInfo network in networks)
                {
                    // The adapter itself is kept as DataContext so CompareAndPaint can compare
                    // whole adapters.
                    TreeViewModel node = new TreeViewModel(network.Caption, itemDestination.TreeItem)
                    {
                        DataContext = network,
                        Fundamental = true,
                        IsExpanded = false
                    };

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

                    // Adapters appear in list order, and each adds twelve property rows.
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
            // Both arguments must be Env_Networks_Section instances; every left adapter is paired
            // with every right adapter.
            foreach (var leftNode in (o1 as Env_Networks_Section).SectionTree)
            {
                foreach (var rightNode in (o2 as Env_Networks_Section).SectionTree)
                {
                    // Adapters are compared through NetworkInfo's == operator. A mismatch is
                    // painted only when neither side is already equal, so an equal tint from an
                    // earlier pair stays.
                    if (leftNode.DataContext as NetworkInfo == rightNode.DataContext as NetworkInfo)
                    {
                        leftNode.Tint = compareResult.eqv;
                        rightNode.Tint = compareResult.eqv;
                    } else if (leftNode.Tint != compareResult.eqv && rightNode.Tint != compareResult.eqv) {
                        leftNode.Tint = compareResult.noEqv;
                        rightNode.Tint = compareResult.noEqv;
                    }

                    // Only the rows of one label of the same adapter are compared.
                    if (leftNode.Header != rightNode.Header) continue;
                    // Rows of the two adapters are paired by header, and then compared by value.
                    foreach (var leftRow in leftNode.Items)
                    {
                        foreach (var rightRow in rightNode.Items)
                        {
                            if (leftRow.Header != rightRow.Header) continue;
                            // Each row must have at least one child, and the first child holds the
                            // value whose DataContext is compared.
                            TreeViewModel leftValue = leftRow.Items[0];
                            TreeViewModel rightValue = rightRow.Items[0];

                            // Values are compared as text. Their DataContext must be non-null, and
                            // the same rule that an equal tint stays applies to rows and their
                            // values.
                            if (leftValue.DataContext.ToString() == rightValue.DataContext.ToString())
                            {
                                leftRow.Tint = compareResult.eqv;
                                leftValue.Tint = compareResult.eqv;
                                rightRow.Tint = compareResult.eqv;
                                rightValue.Tint = compareResult.eqv;
                            } else if (leftRow.Tint != compareResult.eqv && rightRow.Tint != compareResult.eqv) {
                                leftRow.Tint = compareResult.noEqv;
                                leftValue.Tint = compareResult.noEqv;
                                rightRow.Tint = compareResult.noEqv;
                                rightValue.Tint = compareResult.noEqv;
                            }
                        }
                    }
                }
            }
        }
    }
}
