using System.Windows;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Обработчик для TreeViewModel
    /// </summary>
    public delegate void OnSectionSelected(object sender, RoutedEventArgs e); 
}
