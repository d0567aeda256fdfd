/*
 * Splits an INSTALLED_PRODUCTS set into bindable collections that raise PropertyChanged when
 * replaced. The constructor fills NonWelletecProducts by filtering Items on IsWelletecProduct;
 * WelletecProducts is only filled when assigned from outside.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;


namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    public class InstalledProductsViewModel : INotifyPropertyChanged
    {
        private SystemDiagnostic.INSTALLED_PRODUCTS _products;
        private ObservableCollection<SystemDiagnostic.INSTALLED_PRODUCT> _welletecProducts;
        private ObservableCollection<SystemDiagnostic.INSTALLED_PRODUCT> _nonWelletecProducts;

        public ObservableCollection<SystemDiagnostic.INSTALLED_PRODUCT> WelletecProducts
        {
            get => _welletecProducts;
            set
            {
                _welletecProducts = value;
                // Notifies only when the whole collection is replaced; adds and removes inside it
                // are reported by the ObservableCollection itself.
                OnPropertyChanged(nameof(WelletecProducts));
            }
        }
        public ObservableCollection<SystemDiagnostic.INSTALLED_PRODUCT> NonWelletecProducts
        {
            get => _nonWelletecProducts;
            set
            {
                _nonWelletecProducts = value;
                OnPropertyChanged(nameof(NonWelletecProducts));
            }
        }

        public InstalledProductsViewModel(SystemDiagnostic.INSTALLED_PRODUCTS products)
        {
            _products = products;
            // A null products argument leaves both collections null.
            if (_products != null)
            {
                // Keeps only the items whose IsWelletecProduct is false, in their original order.
                NonWelletecProducts = new ObservableCollection<SystemDiagnostic.INSTALLED_PRODUCT>(
                                    products.Items.Where(c => !c.IsWelletecProduct));            
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Setters pass the name explicitly; the CallerMemberName default covers calls without an
        /// argument.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = "") => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
