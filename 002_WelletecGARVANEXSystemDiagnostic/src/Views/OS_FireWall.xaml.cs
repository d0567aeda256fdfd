/*
 * Hosts the firewall profile view, with its DataContext set to the FireWallProfileInfoVM resolved
 * from the application's service container. The ViewModel property casts DataContext back to that
 * type. This view has no search support.
 */
using System.Windows.Controls;
using Welletec.GARVANEX.SystemDiagnostic;
using System.Windows;
using Microsoft.Extensions.DependencyInjection;
using Welletec.GARVANEX.SystemDiagnosticDesktop.ViewModels.OperatingSystem;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Логика взаимодействия для OS_FireWall.xaml
    /// </summary>
    public partial class OS_FireWall : UserControl
    {
        public FireWallProfileInfoVM ViewModel => (FireWallProfileInfoVM)DataContext;
        public OS_FireWall()
        {
            InitializeComponent();
            DataContext = App.Current.Services.GetService<FireWallProfileInfoVM>();
        }
    }
}
