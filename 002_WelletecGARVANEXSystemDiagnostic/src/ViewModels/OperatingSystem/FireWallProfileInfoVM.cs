/*
 * Exposes the report's firewall profiles as a bindable collection. The constructor reads them from
 * the given report view model, and the property setter raises change notifications through
 * SetProperty.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.ObjectModel;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.ViewModels.OperatingSystem
{
    public class FireWallProfileInfoVM : ObservableValidator
    {
        private ObservableCollection<FireWallProfileInfo> _fireWallProfile;
        public ObservableCollection<FireWallProfileInfo> FireWallProfiles
        {
            get => _fireWallProfile;
            set => SetProperty(ref _fireWallProfile, value);
        }

        public FireWallProfileInfoVM(ReportVM reportVM)
        {
            // ObservableCollection copies the items here, so later changes to the report's list
            // don't show up in this collection.
            FireWallProfiles = new ObservableCollection<FireWallProfileInfo>(reportVM.Report.OperatingSystem.FireWallInfoProfiles);
        }
    }
}
