/*
 * Registry tab for KOMPAS3DX86. The constructor builds the control and then takes its data context
 * from the application's service container. ViewModel casts that context back to
 * KOMPAS3DX86RegistryVM, so it is null when the container has no such service registered.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using System.Windows;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    public class Env_KOMPAS3DX86 : RegistryTab
    {
        public Env_KOMPAS3DX86()
        {
            InitializeComponent();
            this.DataContext = App.Current.Services.GetService<KOMPAS3DX86RegistryVM>();
        }

        /// <summary>
        /// Casting a null DataContext yields null rather than throwing, so callers must check the
        /// result before use.
        /// </summary>
        public KOMPAS3DX86RegistryVM ViewModel => (KOMPAS3DX86RegistryVM)this.DataContext;

    }
}
