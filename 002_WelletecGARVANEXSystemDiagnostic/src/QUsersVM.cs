/*
 * View model that lists the QUser entries of the report's identification section in an observable
 * collection. The entries are sorted by user name with a stable sort and copied from the report's
 * list.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class QUsersVM : ObservableValidator
    {
        public ObservableCollection<QUserInfo> QUsers
        {
            get => qusers;
            set => SetProperty(ref qusers, value);
        }

        private ObservableCollection<QUserInfo> qusers;

        public QUsersVM(ReportVM reportVM)
        {
            QUsers = new ObservableCollection<QUserInfo>(reportVM.Report.Identification.QUsers.OrderBy(c => c.UserName));
        }
    }
}
