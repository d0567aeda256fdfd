/*
 * Lists every ProcessorInfo of a List<ProcessorInfo> as a collapsed node headed by the processor
 * name. Its labelled children, built by BuildTreeView.BuildPropertyItem, cover socket,
 * description, maker, identifiers, clock speed and core counts. The context-taking constructor
 * chains to the plain one, stores the list as DataContext and builds the tree from it.
 * CompareAndPaint leaves the painting to the inherited CompareAndPaintByDestination.
 */
using System.Collections.Generic;
using System.ComponentModel;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Hard
{
    /// <summary>
    /// Логика взаимодействия для Hard_Processors_Section.xaml
    /// </summary>
    public partial class Hard_Processors_Section : SectionTemplate, IPaintTree
    {
        public Hard_Processors_Section(Comparer _comparer) : base(_comparer)
        {
            InitializeComponent();
        }

        public Hard_Processors_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            DataContext = Context;

            BuildProcessors(this.DataContext);
        }

        private void BuildProcessors(object Context)
        {
            // Nothing is built for a null context. A non-null context must be a
            // List<ProcessorInfo>, because the cast result is iterated directly.
            if (Context != null)
            {
                List<ProcessorInfo> Processors = Context as List<ProcessorInfo>;

                foreach (ProcessorInfo Processor in Processors)
                {
                    TreeViewModel Device = new TreeViewModel(Processor.Name, itemDestination.Left) { DataContext = Processor, IsExpanded = false };

                    BuildTreeView.BuildPropertyItem(Device, "Разъем", Processor.Socket, true);
                    // Name and maximum clock speed get the additional true argument; the other
                    // properties pass only one.
                    BuildTreeView.BuildPropertyItem(Device, "Название", Processor.Name, true, true);
                    BuildTreeView.BuildPropertyItem(Device, "Описание", Processor.Description, true);
                    BuildTreeView.BuildPropertyItem(Device, "Производитель", Processor.Manufacturer, true);
                    BuildTreeView.BuildPropertyItem(Device, "Идентификатор", Processor.Id, true);
                    BuildTreeView.BuildPropertyItem(Device, "Номер партии", Processor.Revision, true);
                    BuildTreeView.BuildPropertyItem(Device, "Максимальная тактовая частота", Processor.MaxClockSpeed, true, true);
                    BuildTreeView.BuildPropertyItem(Device, "Число ядер", Processor.NumberOfCores, true);
                    BuildTreeView.BuildPropertyItem(Device, "Число логических процессоров", Processor.NumberOfLogicalProcessors, true);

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
