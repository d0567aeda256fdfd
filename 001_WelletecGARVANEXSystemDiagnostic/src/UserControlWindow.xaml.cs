using System.Windows;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Interaction logic for UserControlWindow.xaml
    /// </summary>
    public partial class UserControlWindow : Window
    {
        public UserControlWindow()
        {
            // Creates userContentControl from the XAML; the field is null until this runs.
            InitializeComponent();
        }
    }
}
