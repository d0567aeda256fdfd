/*
 * Shows the report's user data as text, filled once when the tab is created.
 */
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    public partial class User : UserControl
    {
        public User()
        {
            InitializeComponent();
            UserShow.Text = App.SDReport.User.ToString();
        }
    }
}
