using System.Collections.Generic;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Hard
{
    /// <summary>
    /// Логика взаимодействия для Hard_Drives_Section.xaml
    /// </summary>
    public partial class Hard_Drives_Section : SectionTemplate, IPaintTree
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public Hard_Drives_Section(Comparer _comparer) : base(_comparer) => InitializeComponent();
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        /// <param name="Context">Входной котекст</param>
        public Hard_Drives_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            // The DataContext is set before building, because the build reads it back.
            this.DataContext = Context;
            // Строим дерево по входному контексту
            BuildDrives(this.DataContext);
        }
        /// <summary>
        /// Построение дерева секции
        /// </summary>
        /// <param name="Context">Входной объект</param>
        private void BuildDrives(object Context)
        {
            if (Context != null)
            {
                // The Context is expected to be a List<HardDriveInfo>. Any other type makes the
                // cast null and the foreach throws.
                List<HardDriveInfo> Drivelist = (Context as List<HardDriveInfo>);
                foreach (HardDriveInfo hdd in Drivelist)
                {
                    // Создание дерева
                    TreeViewModel treeViewItem = new TreeViewModel(hdd.DeviceID, itemDestination.intermediate) { DataContext = hdd, IsExpanded = false };

                    // Заполнение полок дерева
                    // Способ доступа
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Способ доступа", hdd.Access);
                    // Признак того, что том имеет сжатие
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Признак того, что том имеет сжатие", hdd.Compressed);
                    // Описание диска
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Описание диска", hdd.Description);
                    // Идентификатор диска
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Идентификатор диска", hdd.DeviceID, true);
                    // Тип драйвера
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Тип драйвера", hdd.DriveType);
                    // Файловая система
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Файловая система", hdd.FileSystem);
                    // Свободное место на диске
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Свободное место на диске", hdd.FreeSpace);
                    // Размер диска
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Размер диска", hdd.Size);
                    // Требуется ли очистка диска
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Требуется ли очистка диска", hdd.VolumeDirty);
                    // Название диска
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Название диска", hdd.VolumeName);
                    // Тип диска
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Тип диска", hdd.SystemDrive);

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
            // The drive items are created as intermediate nodes, so matching follows the shared
            // destination-based comparison.
            CompareAndPaintByDestination(o1, o2);
        }
    }

}
