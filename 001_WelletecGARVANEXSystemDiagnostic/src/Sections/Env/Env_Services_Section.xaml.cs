using System.Collections.Generic;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Env
{
    /// <summary>
    /// Логика взаимодействия для Env_Services_Section.xaml
    /// </summary>
    public partial class Env_Services_Section : SectionTemplate, IPaintTree
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public Env_Services_Section(Comparer _comparer) : base(_comparer) => InitializeComponent();

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        public Env_Services_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            // The DataContext is set before building, because the build reads it back.
            this.DataContext = Context;
            // Строим дерево по входному контексту
            BuildServices(this.DataContext);
        }
        
        /// <summary>
        /// Построение дерева секции
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        private void BuildServices(object Context)
        {
            if (Context != null)
            {
                // The Context is expected to be a List<ServiceInfo>. Any other type makes the cast
                // null and the foreach throws.
                List<ServiceInfo> Services = (Context as List<ServiceInfo>);
                foreach (ServiceInfo s in Services)
                {
                    // Создание дерева
                    TreeViewModel treeViewItem = new TreeViewModel(s.Name, itemDestination.intermediate)
                    { 
                        DataContext = s,
                        Fundamental = true,
                        IsExpanded = false
                    };

                    // Заполнение полок дерева
                    // Имя службы
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Имя службы", s.Name, true);
                    // Статус
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Статус", s.Status);
                    // Код завершения
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Код завершения", s.ExitCode);
                    // Разрешение на взаимодействие с рабочим столом
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Разрешение на взаимодействие с рабочим столом", s.DesktopInteract);
                    // Способ реакции на ошибку при запуске службы
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Способ реакции на ошибку при запуске службы", s.ErrorControl);
                    // Путь к исполняемому файлу
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Путь к исполняемому файлу", s.PathName);
                    // Способ размещения службы в хост-процессе
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Способ размещения службы в хост-процессе", s.ServiceType);
                    // Режим запуска
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Режим запуска", s.StartMode);
                    // Служба допускает установку на паузу
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Служба допускает установку на паузу", s.AcceptPause);
                    // Служба допускает остановку
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Служба допускает остановку", s.AcceptStop);
                    // Описание
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Описание", s.Description);
                    // Отображаемое имя
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Отображаемое имя", s.DisplayName);
                    // Идентификатор хост-процесса службы
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Идентификатор хост-процесса службы", s.ProcessId);
                    // Признак того, что служба была запущена
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Признак того, что служба была запущена", s.Started);
                    // Учетная запись, используемая для входа в систему
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Учетная запись, используемая для входа в систему", s.StartName);
                    // Текущее состояние
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Текущее состояние", s.State);

                    // Services are marked Fundamental and become intermediate nodes keyed by
                    // service name.
                    SectionTree.Add(treeViewItem);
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
            // Service items are matched by the destination-based comparison shared by all
            // sections.
            CompareAndPaintByDestination(o1, o2);
        }
    }

}
