using System.Collections.Generic;
using System.Linq;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Env
{
    /// <summary>
    /// Логика взаимодействия для Env_Processes_Section.xaml
    /// </summary>
    public partial class Env_Processes_Section : SectionTemplate, IPaintTree
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public Env_Processes_Section(Comparer _comparer) : base(_comparer) => InitializeComponent();

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        public Env_Processes_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            // The DataContext is set before building, because the build reads it back.
            this.DataContext = Context;
            // Строим дерево по входному контексту
            BuildProcesses(this.DataContext);
        }
        
        /// <summary>
        /// Построение дерева секции
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        private void BuildProcesses(object Context)
        {
            if (Context != null)
            {
                List<ProcessInfo> PList = (Context as List<ProcessInfo>);
                // Processes without a name are skipped, because the name is used as the node
                // header and key.
                foreach (ProcessInfo p in PList.Where(p => p.Name!=null).ToList()) {
                    // Создание дерева
                    TreeViewModel Item = new TreeViewModel(p.Name, itemDestination.intermediate) 
                    { 
                        DataContext = p,
                        Header = p.Name,
                        IsExpanded = false
                    };

                    // Заполнение полок дерева
                    // Название процесса
                    BuildTreeView.BuildPropertyItem(Item, "Название процесса", p.Name, true, true);
                    // Идентификатор процесса
                    BuildTreeView.BuildPropertyItem(Item, "Идентификатор процесса", p.ProcessId);
                    // Идентификатор родительского процесса
                    BuildTreeView.BuildPropertyItem(Item, "Идентификатор родительского процесса", p.ParentProcessId);
                    // Идентификатор сессии
                    BuildTreeView.BuildPropertyItem(Item, "Идентификатор сессии", p.SessionId);
                    // Число потоков
                    BuildTreeView.BuildPropertyItem(Item, "Число потоков", p.ThreadCount);
                    // Версия исполняемого файла
                    BuildTreeView.BuildPropertyItem(Item, "Версия исполняемого файла", p.Version);
                    // Командная строка
                    BuildTreeView.BuildPropertyItem(Item, "Командная строка", p.CommandLine, true, true);
                    // Размер рабочей области
                    BuildTreeView.BuildPropertyItem(Item, "Размер рабочей области", p.WorkingSetSize);
                    
                    // Every process becomes an intermediate node, so matching uses the
                    // destination-based comparison.
                    SectionTree.Add(Item);
                }
                
            }
            
        }

        /// <summary>
        /// Сравнение и покраска генерируемой секции
        /// </summary>
        /// <param name="o1">Входной контекст</param>
        /// <param name="o2">Контекст для сравнения</param>
        public void CompareAndPaint(object o1, object o2)
        {
            // Process items are matched by the destination-based comparison shared by all
            // sections.
            CompareAndPaintByDestination(o1, o2);
        }
    }

}
