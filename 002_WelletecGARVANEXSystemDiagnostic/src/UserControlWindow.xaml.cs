/*
 * Defines a window whose content comes from its XAML; the code only loads that markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    /// <summary>
    /// Логика взаимодействия для UserControlWindow.xaml
    /// </summary>
    public partial class UserControlWindow : Window
    {
        public UserControlWindow()
        {
            InitializeComponent();
        }
       
    }
}
