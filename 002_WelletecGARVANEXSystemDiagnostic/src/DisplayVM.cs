/*
 * Holds observable state for a search and progress display: whether a search is active, a status
 * line, a percentage and whether progress is shown; every setter raises change notification
 * through SetProperty.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class DisplayVM : ObservableValidator
    {
        private bool searchIsActive = false;
        public bool SearchIsActive
        {
            get => searchIsActive;
            set => SetProperty(ref searchIsActive, value);
        }
        private string statusText;
        public string StatusText
        {
            get => statusText;
            set => SetProperty(ref statusText, value);
        }
        private int percent;
        public int Percent
        {
            get => percent;
            // No range is enforced, so any int, including values below 0 or above 100, is stored
            // as given.
            set => SetProperty(ref percent, value);
        }
        private bool progressShow;
        public bool ProgressShow
        {
            get => progressShow;
            set => SetProperty(ref progressShow, value);
        }
    }
}
