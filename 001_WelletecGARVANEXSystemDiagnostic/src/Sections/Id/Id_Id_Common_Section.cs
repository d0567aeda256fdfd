/*
 * Combines an IdentificationCommonInformation and, optionally, a UserInfo into one flat list of
 * labelled values in SectionTree. The two-context constructor hands the first context to the base
 * constructor, then reads it back from DataContext. The second context is passed straight to
 * BuildId. Comparison is delegated to CompareAndPaintByDestination with an additional true
 * argument.
 */
using System.Collections.Generic;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Id
{
    /// <summary>
    /// Логика взаимодействия для Id_Id_Common_Section.xaml
    /// </summary>
    public partial class Id_Id_Common_Section : SectionTemplate, IPaintTree
    {
        public Id_Id_Common_Section(Comparer _comparer) : base(_comparer)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Calls InitializeComponent itself, because it chains to the base constructor and not to
        /// the single-argument constructor above.
        /// </summary>
        public Id_Id_Common_Section(Comparer _comparer, object Context, object Context2 = null) : base(_comparer, Context)
        {
            InitializeComponent();
            BuildId(this.DataContext, Context2);
        }

        private void BuildId(object Context, object Context2 = null)
        {
            // With a null first context nothing is built, even if Context2 is given.
            if (Context != null)
            {
                IdentificationCommonInformation commonInfo = Context as IdentificationCommonInformation;

                BuildTreeView.BuildPropertyItem(SectionTree, "Дата и время создания отчёта", commonInfo.DateTime, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Часовой пояс", commonInfo.TimeZone, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Идентификатор агента", commonInfo.AgentId, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Имя компьютера", commonInfo.MachineName, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "DNS-имя домена", commonInfo.DomainName, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Сервер входа", commonInfo.LogonServer, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Имя пользователя", commonInfo.UserName, true);

                // The user rows are appended after the seven report rows, and only when a second
                // context is supplied. That context must then be a UserInfo.
                if (Context2 != null)
                {
                    UserInfo userInfo = Context2 as UserInfo;
                    BuildTreeView.BuildPropertyItem(SectionTree, "NETBIOS-имя домена", userInfo.Domain, true);
                    BuildTreeView.BuildPropertyItem(SectionTree, "SID пользователя", userInfo.SID, true);
                    BuildTreeView.BuildPropertyItem(SectionTree, "Полное имя", userInfo.FullName, true);
                    BuildTreeView.BuildPropertyItem(SectionTree, "Признак членства во встроенной учетной группе Администраторы", userInfo.UserIsAdmin, true);
                    BuildTreeView.BuildPropertyItem(SectionTree, "Плотность пикселей", userInfo.UserDPISettings, true);
                }
            }
        }

        public void CompareAndPaint(object o1, object o2)
        {
            CompareAndPaintByDestination(o1, o2, true);
        }
    }
}
