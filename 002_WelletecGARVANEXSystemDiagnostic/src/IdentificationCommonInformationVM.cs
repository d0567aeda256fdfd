/*
 * Builds one PropertyList of identification and user details for display by merging rows from two
 * report sections. Each of the two setters turns its object into a PropertyList. It adopts that
 * list when DataList is still null and appends to DataList otherwise, then drops rows whose
 * PropertyName repeats. The constructor sets identification first, then the user, then adds a row
 * holding the report's Version.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class IdentificationCommonInformationVM : ObservableValidator
    {
        public PropertyList DataList
        {
            get => dataList;
            set => SetProperty(ref dataList, value);
        }

        public IdentificationCommonInformation IdentificationCommonInfo
        {
            get => identificationCommonInfo;
            set
            {
                SetProperty(ref identificationCommonInfo, value);
                PropertyList plIdInfo = new PropertyList(IdentificationCommonInfo, "Идентификационная информация");
                if (DataList == null)
                {
                    DataList = plIdInfo;
                }
                else
                {
                    DataList.Data.AddRange(plIdInfo.Data);
                }

                // GroupBy keeps keys in first-seen order and FirstOrDefault takes the earliest
                // row. On a name clash the identification row, added first, wins. Assigning either
                // property again also keeps the older rows for the names it repeats, so the new
                // values for those names are dropped.
                DataList.Data = DataList.Data.GroupBy(c => c.PropertyName).Select(c => c.FirstOrDefault()).ToList();
            }
        }

        public UserInfo UserInfo
        {
            get => userInfo;
            set
            {
                SetProperty(ref userInfo, value);
                PropertyList plUserInfo = new PropertyList(UserInfo, "Пользователь");
                if (DataList == null)
                {
                    DataList = plUserInfo;
                }
                else
                {
                    DataList.Data.AddRange(plUserInfo.Data);
                }

                // This merge runs even when SetProperty finds the value unchanged. Replacing
                // DataList.Data does not go through the DataList setter, so no DataList change is
                // announced.
                DataList.Data = DataList.Data.GroupBy(c => c.PropertyName).Select(c => c.FirstOrDefault()).ToList();
            }
        }

        private PropertyList dataList;
        private IdentificationCommonInformation identificationCommonInfo;
        private UserInfo userInfo;

        public IdentificationCommonInformationVM(ReportVM reportVM)
        {
            IdentificationCommonInfo = reportVM.Report.Identification.IdentificationCommonInformation;
            UserInfo = reportVM.Report.User;

            // Added after both merges, so this row is never deduplicated. It relies on the setters
            // above having already created DataList.
            DataList.Data.Add(new PropertyData("Версия SD_Info3")
            {
                Header = "Версия SD_Info3",
                StrValue = reportVM.Report.Version
            });
        }
    }
}
