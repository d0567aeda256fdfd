/*
 * Holds the diagnostic Report that the section view-models read, along with a set of bool options.
 * Each option raises PropertyChanged through SetProperty. All flags start false, and the
 * constructor supplies an empty Report.
 */
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class ReportVM : CommunityToolkit.Mvvm.ComponentModel.ObservableValidator
    {

        private Report report;
        /// <summary>
        /// Section VMs such as NetFXInfoVM copy data from Report.OperatingSystem when they are
        /// constructed, so the report must be filled in before they are created.
        /// </summary>
        public Report Report { get => report; set => SetProperty(ref report, value); }
        private bool getid;
        public bool GetID { get => getid; set => SetProperty(ref getid, value); }

        private bool getos;
        public bool GetOS { get => getos; set => SetProperty(ref getos, value); }

        private bool getenv;
        public bool GetENV { get => getenv; set => SetProperty(ref getenv, value); }

        private bool gethard;
        public bool GetHARD { get => gethard; set => SetProperty(ref gethard, value); }

        private bool getuser;
        public bool GetUSER { get => getuser; set => SetProperty(ref getuser, value); }

        private bool getfile;
        public bool GetFILE { get => getfile; set => SetProperty(ref getfile, value); }

        private bool getsystem;
        public bool GetSYSTEM { get => getsystem; set => SetProperty(ref getsystem, value); }

        private bool getall;
        /// <summary>
        /// In this class, GetAll is independent: setting it does not change the other flags.
        /// </summary>
        public bool GetAll { get => getall; set => SetProperty(ref getall, value); }
        private bool gettime;
        public bool GetTime { get => gettime; set => SetProperty(ref gettime, value); }

        private bool getMD5;
        public bool GetMD5 { get => getMD5; set => SetProperty(ref getMD5, value); }


        public ReportVM()
        {
            Report = new Report();
        }
    }
}
