/*
 * Exposes the report's network entries sorted by Caption, alongside two text properties,
 * SearchPattern and ShowText, that start as empty strings rather than null.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class NetworkVM : ObservableValidator
    {
        private string searchPattern = "";

        public string SearchPattern
        {
            get => searchPattern;
            set => SetProperty(ref searchPattern, value);
        }

        private string showText = "";

        public string ShowText
        {
            get => showText;
            set => SetProperty(ref showText, value);
        }

        private ObservableCollection<NetworkInfo> networks;

        public ObservableCollection<NetworkInfo> Networks
        {
            get => networks;
            set => SetProperty(ref networks, value);
        }

        public NetworkVM(ReportVM reportVM)
        {
            // Copies the sorted entries once into a new collection, so later changes to the
            // report's list do not appear here; ties in Caption keep their report order.
            Networks = new ObservableCollection<NetworkInfo>(reportVM.Report.Environment.Networks.OrderBy(c => c.Caption));
        }
    }
}
