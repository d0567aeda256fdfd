/*
 * Shows the operating system's common-information section of App.SDReport as plain text, read once
 * when the tab is constructed.
 */
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Interaction logic for OS_CommonInformation.xaml
    /// </summary>
    public partial class OS_CommonInformation : UserControl
    {
        public OS_CommonInformation()
        {
            InitializeComponent();

            ComShow.Text = App.SDReport.OperatingSystem.CommonInformation.ToString();
        }
    }
}
