/*
 * Builds the video controller branch. The constructor walks the list of VideoControllerInfo, and
 * AddVController turns each controller into a node named after it. Each node has twenty leaves
 * covering the chipset maker, memory size, current display mode, refresh rates, driver details and
 * device identifiers. A null list leaves the branch empty, and controllers appear in list order.
 * Values go into the leaves as they come from VideoControllerInfo, without conversion here.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Hard
{
    /// <summary>
    ///     Модель видеоконтроллеров
    /// </summary>
    public class NewTreeModelHardVideoControllers : NewTreeModelBase
    {
        /// <summary>
        /// Модель видеоконтроллеров
        /// </summary>
        /// <param name="videoControllers">Информация о видеоконтроллерах</param>
        public NewTreeModelHardVideoControllers(List<VideoControllerInfo> videoControllers) : base("Видеоконтроллеры", "", "Видеоконтроллеры", false)
        {
            if (videoControllers != null)
            {
                // There is one child per controller, so the capacity is the list count.
                SetCapacityChild(videoControllers.Count);

                foreach (VideoControllerInfo videoController in videoControllers)
                {
                    AddChild(AddVController(videoController));
                }
            }
        }

        /// <summary>
        ///     Добавить информацию по видеоконтроллеру
        /// </summary>
        /// <param name="videoControllerInfo">Информация о видеоконтроллере</param>
        private NewTreeModelBase AddVController(VideoControllerInfo videoControllerInfo)
        {
            // This node uses the four-argument constructor with the same false flag the branch
            // roots pass. The item nodes in the other hardware classes use the three-argument form
            // instead.
            NewTreeModelBase videoController = new NewTreeModelBase(videoControllerInfo.Name, "", Section, false);
            // Twenty equals the number of AddChild calls that follow, so adding or removing a leaf
            // means changing this number too.
            videoController.SetCapacityChild(20);
            videoController.AddChild(new NewTreeModelBase("Производитель основного набора микросхем контроллера", videoControllerInfo.AdapterCompatibility, Section));
            videoController.AddChild(new NewTreeModelBase("Тип контроллера", videoControllerInfo.AdapterDACType, Section));
            // The caption says the size is in bytes, and AdapterRAM is passed through unchanged,
            // so no scaling happens here.
            videoController.AddChild(new NewTreeModelBase("Размер памяти контроллера в байтах", videoControllerInfo.AdapterRAM, Section));
            videoController.AddChild(new NewTreeModelBase("Доступность и статус устройства", videoControllerInfo.Availability, Section));
            videoController.AddChild(new NewTreeModelBase("Текущая глубина цвета", videoControllerInfo.CurrentBitsPerPixel, Section));
            // Horizontal and vertical resolution are separate leaves with colour count, refresh
            // rate and scan mode between them, so they are not adjacent in the node.
            videoController.AddChild(new NewTreeModelBase("Текущее горизонтальное разрешение", videoControllerInfo.CurrentHorizontalResolution, Section));
            videoController.AddChild(new NewTreeModelBase("Текущее количество цветов", videoControllerInfo.CurrentNumberOfColors, Section));
            videoController.AddChild(new NewTreeModelBase("Частота развёртки", videoControllerInfo.CurrentRefreshRate, Section));
            videoController.AddChild(new NewTreeModelBase("Текущий режим развёртки", videoControllerInfo.CurrentScanMode, Section));
            videoController.AddChild(new NewTreeModelBase("Текущее вертикальное разрешение", videoControllerInfo.CurrentVerticalResolution, Section));
            videoController.AddChild(new NewTreeModelBase("Идентификатор устройства", videoControllerInfo.DeviceID, Section));
            // DriverDate is passed as it is, with no fixed date pattern applied, unlike the file
            // and product dates.
            videoController.AddChild(new NewTreeModelBase("Дата и время последнего изменения установленного драйвера", videoControllerInfo.DriverDate, Section));
            videoController.AddChild(new NewTreeModelBase("Версия драйвера", videoControllerInfo.DriverVersion, Section));
            videoController.AddChild(new NewTreeModelBase("Имя информационного файла драйвера", videoControllerInfo.InfFilename, Section));
            videoController.AddChild(new NewTreeModelBase("Идентификационные данные информационного файла драйвера в реестре", videoControllerInfo.InfSection, Section));
            videoController.AddChild(new NewTreeModelBase("Список установленных файлов драйверов", videoControllerInfo.InstalledDisplayDrivers, Section));
            videoController.AddChild(new NewTreeModelBase("Максимальная частота развёртки", videoControllerInfo.MaxRefreshRate, Section));
            videoController.AddChild(new NewTreeModelBase("Минимальная частота развёртки", videoControllerInfo.MinRefreshRate, Section));
            // The controller name labels the node and is repeated here as a leaf, near the end.
            videoController.AddChild(new NewTreeModelBase("Название", videoControllerInfo.Name, Section));
            videoController.AddChild(new NewTreeModelBase("Идентификатор устройства PNP", videoControllerInfo.PNPDeviceID, Section));

            return videoController;
        }
    }
}
