/*
 * Shows the 32-bit KOMPAS-3D entry from the shared diagnostic report as text, and hands that same
 * text box to KOMPASSearchTab as its SearchBox.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Логика взаимодействия для Env_KOMPAS3DX86.xaml
    /// </summary>
    public partial class Env_KOMPAS3DX86 : UserControl
    {
        public Env_KOMPAS3DX86()
        {
            InitializeComponent();
            // The report is read once, when the control is built, so later changes to it are not
            // shown; a null report or entry throws from the constructor.
            KOMPASShow.Text = App.SDReport.Environment.KOMPAS3DX86.ToString();
            KOMPASSearchTab.SearchBox = this.KOMPASShow;
        }
    }
}
