/*
 * Lists the MicrosoftNet entries from the operating system section of App.SDReport in NetList,
 * sorted by name and read once at construction.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Win32;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Interaction logic for OS_NetFX.xaml
    /// </summary>
    public partial class OS_NetFX : UserControl
    {
        public OS_NetFX()
        {
            InitializeComponent();

            NetList.ItemsSource = App.SDReport.OperatingSystem.MicrosoftNet.OrderBy(c => c.Name);
        }
    }
}
