/*
 * Builds the processor branch. The constructor walks the list of ProcessorInfo, and AddProcessor
 * turns each one into a node named after the processor with nine leaves, from socket and
 * manufacturer to clock speed and core counts. A null list leaves the branch empty; otherwise
 * children keep the order of the list.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Hard
{
    /// <summary>
    ///     Процессоры
    /// </summary>
    public class NewTreeModelHardProcessors : NewTreeModelBase
    {
        /// <summary>
        ///     Процессоры
        /// </summary>
        /// <param name="processorInfos">Информация о процессорах</param>
        public NewTreeModelHardProcessors(List<ProcessorInfo> processorInfos) : base("Процессоры", "", "Процессоры", false)
        {
            if (processorInfos != null)
            {
                // There is one child per processor entry, so the capacity is the list count.
                SetCapacityChild(processorInfos.Count);

                foreach (ProcessorInfo processorInfo in processorInfos)
                {
                    AddChild(AddProcessor(processorInfo));
                }
            }
        }

        /// <summary>
        /// Создать модель процессора
        /// </summary>
        private NewTreeModelBase AddProcessor(ProcessorInfo processorInfo)
        {
            // The processor name labels the node and is repeated as the second leaf, after the
            // socket.
            NewTreeModelBase processorModel = new NewTreeModelBase(processorInfo.Name, "", Section);
            // Nine equals the number of AddChild calls below, so keep them in step when changing
            // the field list.
            processorModel.SetCapacityChild(9);
            processorModel.AddChild(new NewTreeModelBase("Разъем", processorInfo.Socket, Section));
            processorModel.AddChild(new NewTreeModelBase("Название", processorInfo.Name, Section));
            processorModel.AddChild(new NewTreeModelBase("Описание", processorInfo.Description, Section));
            processorModel.AddChild(new NewTreeModelBase("Производитель", processorInfo.Manufacturer, Section));
            processorModel.AddChild(new NewTreeModelBase("Идентификатор", processorInfo.Id, Section));
            processorModel.AddChild(new NewTreeModelBase("Номер партии", processorInfo.Revision, Section));
            processorModel.AddChild(new NewTreeModelBase("Максимальная тактовая частота", processorInfo.MaxClockSpeed, Section));
            // Cores and logical processors are separate leaves and are passed on without being
            // combined or checked against each other.
            processorModel.AddChild(new NewTreeModelBase("Число ядер", processorInfo.NumberOfCores, Section));
            processorModel.AddChild(new NewTreeModelBase("Число логических процессоров", processorInfo.NumberOfLogicalProcessors, Section));

            return processorModel;
        }
    }
}
