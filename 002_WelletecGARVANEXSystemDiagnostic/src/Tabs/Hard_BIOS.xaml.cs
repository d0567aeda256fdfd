/*
 * Fills the BIOS tab's text box once, when the control is built, with the text form of the shared
 * report's BIOS data.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Interaction logic for Hard_BIOS.xaml
    /// </summary>
    public partial class Hard_BIOS : UserControl
    {
        public Hard_BIOS()
        {
            InitializeComponent();
            BIOSShow.Text = App.SDReport.Hardware.BIOS.ToString();
        }
    }
}
