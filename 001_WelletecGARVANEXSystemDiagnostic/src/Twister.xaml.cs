using System.Windows;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Логика взаимодействия для Twister.xaml
    /// </summary>
    public partial class Twister : Window
    {
        /// <summary>
        /// Spinner window. Its rotation animation starts from XAML on load.
        /// </summary>
        public Twister()
        {
            InitializeComponent();
        }
    }
}
