/*
 * Shows an About dialog bound to the shared MainVM from the app's service container. It fills in
 * one version line for the running executable and one for the referenced assembly whose name ends
 * in SystemDiagnostic.
 */
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    /// <summary>
    /// Логика взаимодействия для AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();

            // GetService returns null when MainVM is not registered, and ViewModel then yields
            // null.
            DataContext = App.Current.Services.GetService<MainVM>();


            var assembly = Assembly.GetExecutingAssembly();
            ProgramVersionText.Text = "Версия " + assembly.GetName().Name + ".exe: " + assembly.GetName().Version;
            // First throws InvalidOperationException if no referenced assembly name ends with that
            // suffix, so the constructor fails and the window never opens.
            var lib = Application.ResourceAssembly.GetReferencedAssemblies().First(c => c.Name.EndsWith("SystemDiagnostic"));
            LibraryVersionText.Text = "Версия " + lib.Name + ".dll: " + lib.Version;

        }
        public MainVM ViewModel => (MainVM)DataContext;

        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
