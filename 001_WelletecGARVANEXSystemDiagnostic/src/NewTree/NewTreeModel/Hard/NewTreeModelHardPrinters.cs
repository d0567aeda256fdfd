/*
 * Builds the printer branch. Through AddPrinter, each PrinterInfo becomes a node named after the
 * printer, with six leaves for location, name, state, status, share name and the default flag. A
 * null list leaves the branch with no children.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Hard
{
    /// <summary>
    ///     Модель принтеров
    /// </summary>
    public class NewTreeModelHardPrinters : NewTreeModelBase
    {
        /// <summary>
        /// Модель принтеров
        /// </summary>
        /// <param name="printerInfos">Информация о принтерах</param>
        public NewTreeModelHardPrinters(List<PrinterInfo> printerInfos) : base("Принтеры", "", "Принтеры", false)
        {
            if (printerInfos != null)
            {
                // There is one child per printer, so the capacity is the list count.
                SetCapacityChild(printerInfos.Count);

                foreach (PrinterInfo printerInfo in printerInfos)
                {
                    AddChild(AddPrinter(printerInfo));
                }
            }
        }

        /// <summary>
        /// Создать модель принтера
        /// </summary>
        private NewTreeModelBase AddPrinter(PrinterInfo printerInfo)
        {
            // The printer name labels the node and appears again as the second leaf, after
            // location.
            NewTreeModelBase printerModel = new NewTreeModelBase(printerInfo.Name, "", Section);
            // Six equals the number of AddChild calls that follow; keep them in step when changing
            // the fields.
            printerModel.SetCapacityChild(6);
            printerModel.AddChild(new NewTreeModelBase("Расположение", printerInfo.Location, Section));
            printerModel.AddChild(new NewTreeModelBase("Название", printerInfo.Name, Section));
            printerModel.AddChild(new NewTreeModelBase("Состояние", printerInfo.PrinterState, Section));
            printerModel.AddChild(new NewTreeModelBase("Статус", printerInfo.PrinterStatus, Section));
            printerModel.AddChild(new NewTreeModelBase("Путь к сетевому ресурсу", printerInfo.ShareName, Section));
            printerModel.AddChild(new NewTreeModelBase("Используется по умолчанию", printerInfo.Default, Section));

            return printerModel;
        }
    }
}
