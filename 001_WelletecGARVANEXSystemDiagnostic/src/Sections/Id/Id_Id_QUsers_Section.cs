/*
 * Shows a List<QUserInfo> as one collapsed node per session entry, headed by the user name. Each
 * node holds user, session, ID, status, idle time and logon time as labelled children. The
 * constructor passes the list to the base constructor and then builds from DataContext. Comparison
 * goes to CompareAndPaintByDestination with the additional true argument.
 */
using System.Collections.Generic;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Id
{
    /// <summary>
    /// Логика взаимодействия для Id_Id_QUsers_Section.xaml
    /// </summary>
    public partial class Id_Id_QUsers_Section : SectionTemplate, IPaintTree
    {
        public Id_Id_QUsers_Section(Comparer _comparer) : base(_comparer)
        {
            InitializeComponent();
        }

        public Id_Id_QUsers_Section(Comparer _comparer, object Context, object Context2 = null) : base(_comparer, Context)
        {
            InitializeComponent();
            BuildQUser(this.DataContext);
        }

        private void BuildQUser(object Context)
        {
            // A null list gives an empty tree. Each entry adds exactly one node, so two sessions
            // of one user give two nodes with the same header.
            if (Context != null)
            {
                List<QUserInfo> qusers = Context as List<QUserInfo>;
                foreach (QUserInfo QUser in qusers)
                {
                    TreeViewModel model = new TreeViewModel() { DataContext = QUser, Header = QUser.UserName, IsExpanded = false };

                    BuildTreeView.BuildPropertyItem(model, "ПОЛЬЗОВАТЕЛЬ", QUser.UserName, true);
                    BuildTreeView.BuildPropertyItem(model, "СЕАНС", QUser.Session, true);
                    BuildTreeView.BuildPropertyItem(model, "ID", QUser.ID, true);
                    BuildTreeView.BuildPropertyItem(model, "СТАТУС", QUser.Status, true);
                    BuildTreeView.BuildPropertyItem(model, "БЕЗДЕЙСТВ.", QUser.Idle, true);
                    BuildTreeView.BuildPropertyItem(model, "ВРЕМЯ ВХОДА", QUser.LoginTime, true);
           

                    SectionTree.Add(model);
                }
            }
        }

        public void CompareAndPaint(object o1, object o2)
        {
            CompareAndPaintByDestination(o1, o2, true);
        }
    }
}
