/*
 * A user control whose constructor first loads its XAML and then uses the WarningVM resolved from
 * the application's service provider as its data context.
 */
using Microsoft.Extensions.DependencyInjection;
using System.Windows;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    /// <summary>
    /// Interaction logic for WarningView.xaml
    /// </summary>
    public partial class WarningView : UserControl
    {
        public WarningView()
        {
            InitializeComponent();
            // GetService returns null when WarningVM is not registered, which leaves the data
            // context null.
            this.DataContext = App.Current.Services.GetService<WarningVM>();
        }
    }
}
