/*
 * Builds one collapsed tree node per monitor in a List<MonitorInfo>. Each node is headed by the
 * monitor's model string, carries the MonitorInfo as DataContext, and gets labelled property
 * children through BuildTreeView.BuildPropertyItem. Comparison between two such sections is left
 * entirely to the inherited CompareAndPaintByDestination.
 */
using System.Collections.Generic;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Hard
{
    /// <summary>
    /// Логика взаимодействия для Hard_Monitors_Section.xaml
    /// </summary>
    public partial class Hard_Monitors_Section : SectionTemplate, IPaintTree
    {
        public Hard_Monitors_Section(Comparer _comparer) : base(_comparer)
        {
            InitializeComponent();
        }

        public Hard_Monitors_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            this.DataContext = Context;

            BuildMonitors(this.DataContext);
        }

        private void BuildMonitors(object Context)
        {
            // A null context yields an empty tree. A non-null context must be a List<MonitorInfo>,
            // and an empty list also adds no nodes.
            if (Context != null)
            {
                List<MonitorInfo> Monitors = Context as List<MonitorInfo>;

                foreach (MonitorInfo Monitor in Monitors)
                {
                    TreeViewModel Device = new TreeViewModel(Monitor.MonitorModel, itemDestination.Left) { DataContext = Monitor, IsExpanded = false };

                    // Name, model and identifier are passed with an additional true argument; the
                    // screen figures below pass only one.
                    BuildTreeView.BuildPropertyItem(Device, "Название", Monitor.MonitorName, true, true);
                    BuildTreeView.BuildPropertyItem(Device, "Модель", Monitor.MonitorModel, true, true);
                    BuildTreeView.BuildPropertyItem(Device, "Идентификатор", Monitor.MonitorId, true, true);
                    BuildTreeView.BuildPropertyItem(Device, "Высота экрана", Monitor.ScreenHeight, true);
                    BuildTreeView.BuildPropertyItem(Device, "Ширина экрана", Monitor.ScreenWidth, true);
                    BuildTreeView.BuildPropertyItem(Device, "Частота развертки", Monitor.RefreshRate, true);
                    BuildTreeView.BuildPropertyItem(Device, "Глубина цвета", Monitor.ColorDepth, true);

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
