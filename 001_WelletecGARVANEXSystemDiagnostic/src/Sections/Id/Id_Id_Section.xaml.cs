/*
 * Shows a report's identification details as a tree and compares two such controls by color.
 * Entries with equal header text turn green when their first child's DataContext text matches and
 * yellow when it differs. The context-taking constructor must be used to fill the tree before
 * CompareAndPaint reads it.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Id
{
    /// <summary>
    /// Логика взаимодействия для Id_Id_Section.xaml
    /// </summary>
    public partial class Id_Id_Section : UserControl, IPaintTree
    {
        public Id_Id_Section()
        {
            InitializeComponent();
        }
        /// <summary>
        /// DataContext is set before building so that BuildId reads the same object. The
        /// parameterless constructor leaves the tree empty.
        /// </summary>
        public Id_Id_Section(object Context) : this()
        {
            DataContext = Context;
            BuildId(this.Tree, this.DataContext);
        }
        private void BuildId(TreeView Tree, object Context)
        {
            if (Context != null)
            {
                // Context must be an IdentificationInfo, because any other non-null type makes
                // idData null.
                IdentificationInfo idData = Context as IdentificationInfo;

                BuildTreeView.BuildPropertyItem(Tree, "Дата и время создания отчёта", idData.DateTime, true);
                BuildTreeView.BuildPropertyItem(Tree, "Часовой пояс", idData.TimeZone, true);
                BuildTreeView.BuildPropertyItem(Tree, "Идентификатор агента", idData.AgentId, true);
                BuildTreeView.BuildPropertyItem(Tree, "Имя компьютера", idData.MachineName, true);
                BuildTreeView.BuildPropertyItem(Tree, "Имя домена", idData.DomainName, true);
                BuildTreeView.BuildPropertyItem(Tree, "Сервер входа", idData.LogonServer, true);
                BuildTreeView.BuildPropertyItem(Tree, "Имя пользователя", idData.UserName, true);
                BuildTreeView.BuildPropertyItem(Tree, "Является ли пользователь администратором", idData.UserIsAdmin, true);
               
            }
        }
        /// <summary>
        /// Both arguments must be Id_Id_Section instances. Each top-level item of the first tree is
        /// checked against every item of the second, and items whose header has no match keep their
        /// background.
        /// </summary>
        public void CompareAndPaint(object o1, object o2)
        {
            TreeView Item1 = (o1 as Id_Id_Section).Tree;
            TreeView Item2 = (o2 as Id_Id_Section).Tree;
            foreach (TreeViewItem t in Item1.Items)
            {
                foreach (TreeViewItem a in Item2.Items)
                {
                    if (t.Header.ToString() == a.Header.ToString())
                    {
                        // Only the first child of each matched header item is compared, using the
                        // string form of its DataContext.
                        TreeViewItem ti1 = t.Items[0] as TreeViewItem;
                        TreeViewItem ti2 = a.Items[0] as TreeViewItem;

                        if (ti1.DataContext.ToString() == ti2.DataContext.ToString())
                        {
                            // Equal values, such as both user-name children giving the same text,
                            // color all four items YellowGreen.
                            t.Background = System.Windows.Media.Brushes.YellowGreen;
                            ti1.Background = System.Windows.Media.Brushes.YellowGreen;
                            a.Background = System.Windows.Media.Brushes.YellowGreen;
                            ti2.Background = System.Windows.Media.Brushes.YellowGreen;
                        }
                        else
                        {
                            // Differing values color both headers and both children Yellow.
                            t.Background = System.Windows.Media.Brushes.Yellow;
                            ti1.Background = System.Windows.Media.Brushes.Yellow;
                            a.Background = System.Windows.Media.Brushes.Yellow;
                            ti2.Background = System.Windows.Media.Brushes.Yellow;
                        }
                    }
                }
            }
        }
    }
}
