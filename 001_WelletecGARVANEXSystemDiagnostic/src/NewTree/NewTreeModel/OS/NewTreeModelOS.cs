/*
 * Builds the operating-system branch of the tree from an OperatingSystemInfo snapshot. The root
 * holds three sub-branches: general OS facts as flat label/value rows, installed .NET packages,
 * and installed Windows updates. Each list entry becomes a node labelled by its name, with its
 * fields as rows. All values are stored as text, so non-string fields such as times go through
 * ToString. The comparer and searcher then work on that text.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.OS
{
    public class NewTreeModelOS : NewTreeModelBase
    {
        public NewTreeModelOS(OperatingSystemInfo operatingSystemInfo)
            : base("Операционная система", "", "Операционная система", false, true)
        {
            // A null snapshot leaves the node empty. Otherwise all three sub-branches are created,
            // and each one checks its own input for null and stays empty.
            if (operatingSystemInfo != null)
            {
                SetCapacityChild(3);
                AddChild(new NewTreeModelOSCommon(operatingSystemInfo.CommonInformation));
                AddChild(new NewTreeModelOSNetFX(operatingSystemInfo.MicrosoftNet));
                AddChild(new NewTreeModelOSWinUpdate(operatingSystemInfo.WindowsUpdates));
            }
        }
    }

    public class NewTreeModelOSCommon : NewTreeModelBase
    {
        public NewTreeModelOSCommon(CommonInformationInfo commonInformationInfo)
            : base("Общая информация", "", "Общая информация", false, true)
        {
            if (commonInformationInfo != null)
            {
                // Nineteen rows follow, one per field; keep the capacity and the row list in step.
                SetCapacityChild(19);
                // These rows pass the section text directly and use the three-argument
                // constructor, unlike the session rows that pass true.
                AddChild(new NewTreeModelBase("Название операционной системы", commonInformationInfo.Name, "Общая информация"));
                AddChild(new NewTreeModelBase("Версия операционной системы", commonInformationInfo.Version, "Общая информация"));
                AddChild(new NewTreeModelBase("Сборка операционной системы", commonInformationInfo.DisplayVersion, "Общая информация"));
                AddChild(new NewTreeModelBase("Архитектура операционной системы", commonInformationInfo.OSArchitecture, "Общая информация"));
                AddChild(new NewTreeModelBase("Конфигурация операционной системы", commonInformationInfo.Configuration, "Общая информация"));
                AddChild(new NewTreeModelBase("Включен ли UAC", commonInformationInfo.UAC, "Общая информация"));
                AddChild(new NewTreeModelBase("Включен ли Aero", commonInformationInfo.Aero, "Общая информация"));
                AddChild(new NewTreeModelBase("Предотвращение выполнения данных", commonInformationInfo.DepPolicy, "Общая информация"));
                AddChild(new NewTreeModelBase("Настройки монитора", commonInformationInfo.SystemDPIsettings, "Общая информация"));
                AddChild(new NewTreeModelBase("Поддерживаемая версия OpenGL", commonInformationInfo.OpenGLVersion, "Общая информация"));
                AddChild(new NewTreeModelBase("Изготовитель системы", commonInformationInfo.Manufacturer, "Общая информация"));
                AddChild(new NewTreeModelBase("Модель системы", commonInformationInfo.Model, "Общая информация"));
                AddChild(new NewTreeModelBase("Признак виртуальности системы", commonInformationInfo.IsVirtual, "Общая информация"));
                AddChild(new NewTreeModelBase("Общая физическая память", commonInformationInfo.TotalPhysicalMemory, "Общая информация"));
                AddChild(new NewTreeModelBase("Доступная физическая память", commonInformationInfo.AvailablePhysicalMemory, "Общая информация"));
                AddChild(new NewTreeModelBase("Системный диск", commonInformationInfo.SystemDriveLetter, "Общая информация"));
                AddChild(new NewTreeModelBase("Тип системного диска", commonInformationInfo.IsSystemDriveSSD, "Общая информация"));
                AddChild(new NewTreeModelBase("Свободное место на диске", commonInformationInfo.SystemDriveFreeSpace, "Общая информация"));
                // The boot time is kept as its ToString text, so two reports compare it as a
                // string.
                AddChild(new NewTreeModelBase("Время загрузки системы", commonInformationInfo.LastBootUpTime.ToString(), "Общая информация"));
            }
        }
    }

    public class NewTreeModelOSNetFX : NewTreeModelBase
    {
        public NewTreeModelOSNetFX(List<NetFXInfo> MicrosoftNet)
            : base("Microsoft.NET", "", "Microsoft.NET", false, true)
        {
            if (MicrosoftNet != null)
            {
                // One package node per list entry, in list order.
                SetCapacityChild(MicrosoftNet.Count);
                foreach (NetFXInfo item in MicrosoftNet)
                {
                    AddChild(AddPacket(item));
                }
            }
        }

        /// <summary>
        /// No capacity call here; two rows are added. The package name is both the node label and
        /// its first row. Because the comparer pairs children by Name, two same-named packages in
        /// one report are each compared with every same-named package in the other.
        /// </summary>
        private NewTreeModelBase AddPacket(NetFXInfo info)
        {
            NewTreeModelBase packageModel = new NewTreeModelBase(info.Name, "", "Microsoft.NET", true);

            packageModel.AddChild(new NewTreeModelBase("Название пакета", info.Name, "Microsoft.NET"));
            packageModel.AddChild(new NewTreeModelBase("Версия пакета", info.Version, "Microsoft.NET"));
            return packageModel;
        }
    }

    public class NewTreeModelOSWinUpdate : NewTreeModelBase
    {
        public NewTreeModelOSWinUpdate(List<WindowsUpdateInfo> WindowsUpdates)
            : base("Обновления Windows", "", "Обновления Windows", false, true)
        {
            if (WindowsUpdates != null)
            {
                // One update node per list entry; an empty list gives a node with no children.
                SetCapacityChild(WindowsUpdates.Count);
                foreach (WindowsUpdateInfo item in WindowsUpdates)
                {
                    AddChild(AddUpdate(item));
                }
            }
        }

        /// <summary>
        /// The update node is labelled by the update name, so the comparer pairs updates across
        /// reports by name. A differing install date then shows up as a value difference on the
        /// date row.
        /// </summary>
        private NewTreeModelBase AddUpdate(WindowsUpdateInfo info)
        {
            NewTreeModelBase updateModel = new NewTreeModelBase(info.Name, "", "Обновления Windows", true);
            updateModel.AddChild(new NewTreeModelBase("Название обновления", info.Name, "Обновления Windows"));
            updateModel.AddChild(new NewTreeModelBase("Дата установки обновления", info.Date.ToString(), "Обновления Windows"));
            return updateModel;
        }
    }
}
