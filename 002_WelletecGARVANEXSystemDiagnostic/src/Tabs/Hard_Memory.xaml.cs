/*
 * Shows the shared report's memory data as text, set once in the constructor from App.SDReport,
 * which must already hold its Hardware section.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Interaction logic for Hard_Memory.xaml
    /// </summary>
    public partial class Hard_Memory : UserControl
    {
        public Hard_Memory()
        {
            InitializeComponent();
            MemShow.Text = App.SDReport.Hardware.Memory.ToString();
        }
    }
}
