/*
 * Marked Obsolete; the constructor only loads the layout defined in XAML.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Логика взаимодействия для User.xaml
    /// </summary>
    [Obsolete]
    public partial class User 
    {
        public User()
        {
            InitializeComponent();
        }
    }
}
