/*
 * Displays each VideoControllerInfo from a List<VideoControllerInfo> as a collapsed node headed by
 * the controller name. Each node gets twenty labelled child items covering the adapter, the
 * display mode, the driver and the device identifiers. Nodes are appended to SectionTree in list
 * order. The context-taking constructor stores the list in DataContext before building from it.
 * CompareAndPaint hands both sections to the inherited CompareAndPaintByDestination.
 */
using System.Collections.Generic;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Hard
{
    /// <summary>
    /// Логика взаимодействия для Hard_VideoControllers_Section.xaml
    /// </summary>
    public partial class Hard_VideoControllers_Section : SectionTemplate, IPaintTree
    {
        public Hard_VideoControllers_Section(Comparer _comparer) : base(_comparer)
        {
            InitializeComponent();
        }

        public Hard_VideoControllers_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            DataContext = Context;

            BuildVideoControllers(this.DataContext);
        }

        private void BuildVideoControllers(object Context)
        {
            // A null context produces an empty tree. Otherwise the context must be a
            // List<VideoControllerInfo>.
            if (Context != null)
            {
                List<VideoControllerInfo> VideoControllers = Context as List<VideoControllerInfo>;

                foreach (VideoControllerInfo VideoController in VideoControllers)
                {
                    // The node is built with the parameterless constructor, with its Header set in
                    // the initializer, so no itemDestination is given. DataContext keeps the whole
                    // VideoControllerInfo.
                    TreeViewModel Device = new TreeViewModel() { DataContext = VideoController, Header = VideoController.Name, IsExpanded = false };

                    // Every property here passes a single true argument. This includes the name
                    // further down, which also appears as the node header.
                    BuildTreeView.BuildPropertyItem(Device, "Производитель основного набора микросхем контроллера", VideoController.AdapterCompatibility, true);
                    BuildTreeView.BuildPropertyItem(Device, "Тип контроллера", VideoController.AdapterDACType, true);
                    // AdapterRAM is passed on as it is, without any unit conversion.
                    BuildTreeView.BuildPropertyItem(Device, "Размер памяти контроллера в байтах", VideoController.AdapterRAM, true);
                    BuildTreeView.BuildPropertyItem(Device, "Доступность и статус устройства", VideoController.Availability, true);
                    BuildTreeView.BuildPropertyItem(Device, "Текущая глубина цвета", VideoController.CurrentBitsPerPixel, true);
                    BuildTreeView.BuildPropertyItem(Device, "Текущее горизонтальное разрешение", VideoController.CurrentHorizontalResolution, true);
                    BuildTreeView.BuildPropertyItem(Device, "Текущее количество цветов", VideoController.CurrentNumberOfColors, true);
                    BuildTreeView.BuildPropertyItem(Device, "Частота развёртки", VideoController.CurrentRefreshRate, true);
                    BuildTreeView.BuildPropertyItem(Device, "Текущий режим развёртки", VideoController.CurrentScanMode, true);
                    BuildTreeView.BuildPropertyItem(Device, "Текущее вертикальное разрешение", VideoController.CurrentVerticalResolution, true);
                    BuildTreeView.BuildPropertyItem(Device, "Идентификатор устройства", VideoController.DeviceID, true);
                    BuildTreeView.BuildPropertyItem(Device, "Дата и время последнего изменения установленного драйвера", VideoController.DriverDate, true);
                    BuildTreeView.BuildPropertyItem(Device, "Версия драйвера", VideoController.DriverVersion, true);
                    BuildTreeView.BuildPropertyItem(Device, "Имя информационного файла драйвера", VideoController.InfFilename, true);
                    BuildTreeView.BuildPropertyItem(Device, "Идентификационные данные информационного файла драйвера в реестре", VideoController.InfSection, true);
                    BuildTreeView.BuildPropertyItem(Device, "Список установленных файлов драйверов", VideoController.InstalledDisplayDrivers, true);
                    BuildTreeView.BuildPropertyItem(Device, "Максимальная частота развёртки", VideoController.MaxRefreshRate, true);
                    BuildTreeView.BuildPropertyItem(Device, "Минимальная частота развёртки", VideoController.MinRefreshRate, true);
                    BuildTreeView.BuildPropertyItem(Device, "Название", VideoController.Name, true);
                    BuildTreeView.BuildPropertyItem(Device, "Идентификатор устройства PNP", VideoController.PNPDeviceID, true);

                    SectionTree.Add(Device);
                }
            }
        }

        /// <summary>
        /// Both arguments are passed on unchanged; the base method does all the matching and
        /// tinting.
        /// </summary>
        public void CompareAndPaint(object o1, object o2)
        {
            CompareAndPaintByDestination(o1, o2);
        }
    }
}
