/*
 * Builds the hard drive branch. The constructor walks the list of HardDriveInfo, and AddHard turns
 * each drive into a node named by its device ID with eleven leaves covering access mode,
 * compression, type, file system, space and volume details. A null list leaves the branch empty;
 * otherwise children follow the order of the list.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Hard
{
    /// <summary>
    ///     Модель жестких дисков
    /// </summary>
    public class NewTreeModelHardHardDriver : NewTreeModelBase
    {
        /// <summary>
        ///     Модель жестких дисков
        /// </summary>
        /// <param name="hardDrives">Информация по жестким дискам</param>
        public NewTreeModelHardHardDriver(List<HardDriveInfo> hardDrives) : base("Жесткие диски", "", "Жесткие диски", false)
        {
            if (hardDrives != null)
            {
                // There is one child per drive, so the capacity is the list count.
                SetCapacityChild(hardDrives.Count);

                foreach (HardDriveInfo drive in hardDrives)
                {
                    AddChild(AddHard(drive));
                }
            }
        }

        /// <summary>
        ///     Добавить информацию по жесткому диску
        /// </summary>
        private NewTreeModelBase AddHard(HardDriveInfo hardDrive)
        {
            // DeviceID labels the node and is also repeated as a leaf further down.
            NewTreeModelBase drive = new NewTreeModelBase(hardDrive.DeviceID, "", Section);
            // Eleven equals the number of AddChild calls that follow, so update both together.
            drive.SetCapacityChild(11);
            drive.AddChild(new NewTreeModelBase("Способ доступа", hardDrive.Access, Section));
            drive.AddChild(new NewTreeModelBase("Признак того, что том имеет сжатие", hardDrive.Compressed, Section));
            drive.AddChild(new NewTreeModelBase("Описание диска", hardDrive.Description, Section));
            drive.AddChild(new NewTreeModelBase("Идентификатор диска", hardDrive.DeviceID, Section));
            drive.AddChild(new NewTreeModelBase("Тип драйвера", hardDrive.DriveType, Section));
            drive.AddChild(new NewTreeModelBase("Файловая система", hardDrive.FileSystem, Section));
            // Free space and size are passed as they come from HardDriveInfo, with no unit
            // conversion here.
            drive.AddChild(new NewTreeModelBase("Свободное место на диске", hardDrive.FreeSpace, Section));
            drive.AddChild(new NewTreeModelBase("Размер диска", hardDrive.Size, Section));
            drive.AddChild(new NewTreeModelBase("Требуется ли очистка диска", hardDrive.VolumeDirty, Section));
            drive.AddChild(new NewTreeModelBase("Название диска", hardDrive.VolumeName, Section));
            drive.AddChild(new NewTreeModelBase("Тип диска", hardDrive.SystemDrive, Section));
            return drive;
        }
    }
}
