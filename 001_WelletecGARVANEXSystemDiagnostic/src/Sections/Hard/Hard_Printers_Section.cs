/*
 * Turns a List<PrinterInfo> into one collapsed node per printer, headed by the printer name. Each
 * node holds the location, state, status, share and default flag as labelled children, and its
 * DataContext is the PrinterInfo itself. Comparing two printer sections is delegated to the
 * inherited CompareAndPaintByDestination.
 */
using System.Collections.Generic;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Hard
{
    /// <summary>
    /// Логика взаимодействия для Hard_Printers_Section.xaml
    /// </summary>
    public partial class Hard_Printers_Section : SectionTemplate, IPaintTree
    {
        public Hard_Printers_Section(Comparer _comparer) : base(_comparer)
        {
            InitializeComponent();
        }

        public Hard_Printers_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            this.DataContext = Context;

            // The parameter is passed directly; it is the same object that was just stored in
            // DataContext.
            BuildPrinters(Context);
        }

        private void BuildPrinters(object Context)
        {
            // A null context leaves the tree empty. Otherwise the list is walked in order, so the
            // nodes appear in the same order as the list.
            if (Context != null)
            {
                List<PrinterInfo> Printers = Context as List<PrinterInfo>;

                foreach (PrinterInfo Printer in Printers)
                {
                    TreeViewModel Device = new TreeViewModel(Printer.Name, itemDestination.Left) { DataContext = Printer, IsExpanded = false };

                    BuildTreeView.BuildPropertyItem(Device, "Расположение", Printer.Location, true);
                    BuildTreeView.BuildPropertyItem(Device, "Название", Printer.Name, true, true);
                    BuildTreeView.BuildPropertyItem(Device, "Состояние", Printer.PrinterState, true);
                    BuildTreeView.BuildPropertyItem(Device, "Статус", Printer.PrinterStatus, true);
                    BuildTreeView.BuildPropertyItem(Device, "Путь к сетевому ресурсу", Printer.ShareName, true);
                    BuildTreeView.BuildPropertyItem(Device, "Используется по умолчанию", Printer.Default, true);
                    
                    SectionTree.Add(Device);
                }
            }
        }

        public void CompareAndPaint(object o1, object o2)
        {
            CompareAndPaintByDestination(o1, o2);
        }
    }
}
