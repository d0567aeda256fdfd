/*
 * View model exposing the memory section of a ReportVM's hardware report and a PropertyList built
 * from it for display. Both are filled once in the constructor. Assigning Memory afterwards
 * updates only that property and leaves DataList as built.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using System;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class MemoryVM : ObservableValidator
    {
        public MemoryInfo Memory
        {
            get => memory;
            set => SetProperty(ref memory, value);
        }
        public PropertyList DataList
        {
            get => dataList;
            set => SetProperty(ref dataList, value);
        }

        private MemoryInfo memory;
        private PropertyList dataList;

        public MemoryVM(ReportVM reportVM)
        {
            Memory = reportVM.Report.Hardware.Memory;
            DataList = new PropertyList(Memory, "Memory");
        }
    }
}
