/*
 * Shows the report's DxDiag data as text in DxDShow and hands that same box to DxDSearchTab as its
 * SearchBox, so App.SDReport must be loaded before construction.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Interaction logic for Hard_DxDiag.xaml
    /// </summary>
    public partial class Hard_DxDiag : UserControl
    {
        public Hard_DxDiag()
        {
            InitializeComponent();
            DxDShow.Text =  App.SDReport.Hardware.DxDiag.ToString();
            DxDSearchTab.SearchBox = DxDShow;
        }
    }
}
