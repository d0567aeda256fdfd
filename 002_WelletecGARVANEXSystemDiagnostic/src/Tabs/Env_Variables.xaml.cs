using Welletec.GARVANEX.SystemDiagnostic;
using System.Linq;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Логика взаимодействия для Env_Variables.xaml
    /// </summary>
    public partial class Env_Variables : UserControl
    {
        public Env_Variables()
        {
            InitializeComponent();
            // Окружение. Перменные окружения. Список
            VarList.ItemsSource = App.SDReport.Environment.Variables.OrderBy(c => c.Name);
        }
    }
}
