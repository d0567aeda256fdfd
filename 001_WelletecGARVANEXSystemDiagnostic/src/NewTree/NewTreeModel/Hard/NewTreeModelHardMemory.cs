/*
 * Turns a MemoryInfo into a node with five leaves for free and total physical, paging-file and
 * virtual memory. A null argument leaves the node without children.
 */
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Hard
{
    /// <summary>
    ///     Модель памяти
    /// </summary>
    public class NewTreeModelHardMemory : NewTreeModelBase
    {
        /// <summary>
        ///     Конструктор
        /// </summary>
        /// <param name="memoryInfo">Информация о памяти</param>
        public NewTreeModelHardMemory(MemoryInfo memoryInfo) : base("Память", "", "Память", false)
        {
            if (memoryInfo != null)
            {
                // Five matches the leaves added below. The values are passed on as they are, with
                // no unit conversion here.
                SetCapacityChild(5);
                AddChild(new NewTreeModelBase("Объём свободной физической памяти", memoryInfo.FreePhysicalMemory, Section));
                AddChild(new NewTreeModelBase("Свободно в файле подкачки", memoryInfo.FreeSpaceInPagingFiles, Section));
                AddChild(new NewTreeModelBase("Объём свободной виртуальной памяти", memoryInfo.FreeVirtualMemory, Section));
                AddChild(new NewTreeModelBase("Общий объем виртуальной памяти", memoryInfo.TotalVirtualMemorySize, Section));
                AddChild(new NewTreeModelBase("Объём видимой физической памяти", memoryInfo.TotalVisibleMemorySize, Section));
            }
        }
    }
}
