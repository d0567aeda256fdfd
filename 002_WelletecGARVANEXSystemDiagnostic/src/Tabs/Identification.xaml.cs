/*
 * Shows the identification section of the shared report App.SDReport as text when the tab is
 * created.
 */
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Interaction logic for Identification.xaml
    /// </summary>
    public partial class Identification : UserControl
    {
        public Identification()
        {
            InitializeComponent();

            IdShow.Text = App.SDReport.Identification.ToString();
        }
    }
}
