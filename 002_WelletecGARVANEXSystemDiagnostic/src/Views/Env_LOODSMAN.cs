/*
 * Registry tab whose constructor sets its data context to the LoodsmanRegistryVM resolved from the
 * application's service container. ViewModel casts that context back to its type and returns null
 * when GetService found nothing.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Win32;
using System.Windows;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    public class Env_LOODSMAN : RegistryTab
    {
        public Env_LOODSMAN()
        {  
            this.DataContext = App.Current.Services.GetService<LoodsmanRegistryVM>();
        }

        public LoodsmanRegistryVM ViewModel => (LoodsmanRegistryVM)this.DataContext;      

    }
}
