/*
 * Shows the shared report's base board data as text, read once in the constructor, so App.SDReport
 * must be filled before this control is created.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Логика взаимодействия для Hard_BaseBoard.xaml
    /// </summary>
    public partial class Hard_BaseBoard : UserControl
    {
        public Hard_BaseBoard()
        {
            InitializeComponent();
            BaseShow.Text = App.SDReport.Hardware.BaseBoard.ToString();
        }
    }
}
