/*
 * Builds the monitor branch. Through AddMonitor, each MonitorInfo in the list becomes a node named
 * after the monitor, with seven leaves for name, model, ID, screen size, refresh rate and colour
 * depth. A null list leaves the branch empty.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Hard
{

    /// <summary>
    ///     Модель мониторов
    /// </summary>
    public class NewTreeModelHardMonitors : NewTreeModelBase
    {
        /// <summary>
        /// Мониторы
        /// </summary>
        public NewTreeModelHardMonitors(List<MonitorInfo> monitors) : base("Мониторы", "", "Мониторы", false)
        {
            if (monitors != null)
            {
                // There is one child per monitor, added in list order.
                SetCapacityChild(monitors.Count);

                foreach (MonitorInfo monitor in monitors)
                {
                    AddChild(AddMonitor(monitor));
                }
            }
        }

        /// <summary>
        /// Создать модель монитора
        /// </summary>
        private NewTreeModelBase AddMonitor(MonitorInfo monitor)
        {
            // The monitor name labels the node and is repeated as the first leaf.
            NewTreeModelBase monitorModel = new NewTreeModelBase(monitor.MonitorName, "", Section);
            // Seven equals the number of AddChild calls below; height is added before width.
            monitorModel.SetCapacityChild(7);
            monitorModel.AddChild(new NewTreeModelBase("Название", monitor.MonitorName, Section));
            monitorModel.AddChild(new NewTreeModelBase("Модель", monitor.MonitorModel, Section));
            monitorModel.AddChild(new NewTreeModelBase("Идентификатор", monitor.MonitorId, Section));
            monitorModel.AddChild(new NewTreeModelBase("Высота экрана", monitor.ScreenHeight, Section));
            monitorModel.AddChild(new NewTreeModelBase("Ширина экрана", monitor.ScreenWidth, Section));
            monitorModel.AddChild(new NewTreeModelBase("Частота развертки", monitor.RefreshRate, Section));
            monitorModel.AddChild(new NewTreeModelBase("Глубина цвета", monitor.ColorDepth, Section));

            return monitorModel;
        }
    }
}
