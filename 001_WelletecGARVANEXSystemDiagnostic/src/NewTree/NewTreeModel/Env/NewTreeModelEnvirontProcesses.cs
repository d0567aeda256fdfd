/*
 * Builds the process branch. Through AddProcess, each ProcessInfo in the list becomes a node named
 * after the process, holding eight leaves: its identifiers, thread count, version, command line
 * and working set size. A null list leaves the branch with no children; otherwise children appear
 * in the order of the input list.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Env
{
    /// <summary>
    /// Работа с моделью процессов
    /// </summary>
    public class NewTreeModelEnvirontProcesses : NewTreeModelBase
    {
        /// <summary>
        /// Процессы
        /// </summary>
        public NewTreeModelEnvirontProcesses(List<ProcessInfo> processes) : base("Процессы", "", "Процессы", false)
        {
            if (processes != null)
            {
                // There is one child per process, so the capacity equals the list count.
                SetCapacityChild(processes.Count);

                foreach (ProcessInfo process in processes)
                {
                    AddChild(AddProcess(process));
                }
            }
        }

        /// <summary>
        /// Создает данные процесса
        /// </summary>
        /// <returns>Ветка модели</returns>
        private NewTreeModelBase AddProcess(ProcessInfo processInfo)
        {
            // The process name labels the node and is repeated as the first leaf. The eight leaves
            // are added in the order written, matching the capacity of eight set next.
            NewTreeModelBase processModel = new NewTreeModelBase(processInfo.Name, "", "Процессы");
            processModel.SetCapacityChild(8);
            processModel.AddChild(new NewTreeModelBase("Название процесса", processInfo.Name, "Процессы"));
            processModel.AddChild(new NewTreeModelBase("Идентификатор процесса", processInfo.ProcessId, "Процессы"));
            processModel.AddChild(new NewTreeModelBase("Идентификатор родительского процесса", processInfo.ParentProcessId, "Процессы"));
            processModel.AddChild(new NewTreeModelBase("Идентификатор сессии", processInfo.SessionId, "Процессы"));
            processModel.AddChild(new NewTreeModelBase("Число потоков", processInfo.ThreadCount, "Процессы"));
            processModel.AddChild(new NewTreeModelBase("Версия исполняемого файла", processInfo.Version, "Процессы"));
            processModel.AddChild(new NewTreeModelBase("Командная строка", processInfo.CommandLine, "Процессы"));
            processModel.AddChild(new NewTreeModelBase("Размер рабочей области", processInfo.WorkingSetSize, "Процессы"));

            return processModel;
        }
    }
}
