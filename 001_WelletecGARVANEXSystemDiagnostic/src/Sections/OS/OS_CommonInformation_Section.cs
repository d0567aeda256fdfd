/*
 * Presents one CommonInformationInfo as a flat list of nineteen labelled values about the
 * operating system, the machine and its system drive, and paints the differences between two such
 * sections. Building goes through BuildTreeView.BuildPropertyItem with SectionTree as the parent,
 * so each value becomes a top-level entry. CompareAndPaint matches the entries of the two trees by
 * header text. It colours each matched pair, and its first child, by whether the text of the
 * values agrees.
 */
using System.Collections.Generic;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.OS
{
    /// <summary>
    /// Логика взаимодействия для OS_CommonInformation_Section.xaml
    /// </summary>
    public partial class OS_CommonInformation_Section : SectionTemplate, IPaintTree
    {
        public OS_CommonInformation_Section(Comparer _comparer) : base(_comparer)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the plain constructor, so the view is initialized before DataContext is set
        /// and read back by BuildCommon.
        /// </summary>
        public OS_CommonInformation_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            DataContext = Context;

            BuildCommon(this.DataContext);
        }

        private void BuildCommon(object Context)
        {
            // A null context leaves the tree empty. A non-null context must be a
            // CommonInformationInfo, because the cast result is used directly.
            if (Context != null)
            {
                CommonInformationInfo OSInfo = Context as CommonInformationInfo;

                BuildTreeView.BuildPropertyItem(SectionTree, "Название операционной системы", OSInfo.Name, true); 
                BuildTreeView.BuildPropertyItem(SectionTree, "Версия операционной системы", OSInfo.Version, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Сборка операционной системы", OSInfo.DisplayVersion, true); 
                BuildTreeView.BuildPropertyItem(SectionTree, "Архитектура операционной системы", OSInfo.OSArchitecture, true); 
                BuildTreeView.BuildPropertyItem(SectionTree, "Конфигурация операционной системы", OSInfo.Configuration, true); 
                BuildTreeView.BuildPropertyItem(SectionTree, "Включен ли UAC", OSInfo.UAC, true); 
                BuildTreeView.BuildPropertyItem(SectionTree, "Включен ли Aero", OSInfo.Aero, true); 
                BuildTreeView.BuildPropertyItem(SectionTree, "Предотвращение выполнения данных", OSInfo.DepPolicy, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Настройки монитора", OSInfo.SystemDPIsettings, true); 
                BuildTreeView.BuildPropertyItem(SectionTree, "Поддерживаемая версия OpenGL", OSInfo.OpenGLVersion, true); 
                BuildTreeView.BuildPropertyItem(SectionTree, "Изготовитель системы", OSInfo.Manufacturer, true); 
                BuildTreeView.BuildPropertyItem(SectionTree, "Модель системы", OSInfo.Model, true); 
                BuildTreeView.BuildPropertyItem(SectionTree, "Признак виртуальности системы", OSInfo.IsVirtual, true); 
                BuildTreeView.BuildPropertyItem(SectionTree, "Общая физическая память", OSInfo.TotalPhysicalMemory, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Доступная физическая память", OSInfo.AvailablePhysicalMemory, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Системный диск", OSInfo.SystemDriveLetter, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Тип системного диска", OSInfo.IsSystemDriveSSD, true); 
                BuildTreeView.BuildPropertyItem(SectionTree, "Свободное место на диске", OSInfo.SystemDriveFreeSpace, true);
                // LastBootUpTime is turned into text here, so the comparison works on that string
                // and not on the original value.
                BuildTreeView.BuildPropertyItem(SectionTree, "Время загрузки системы", OSInfo.LastBootUpTime.ToString(), true);
            }
        }

        /// <summary>
        /// Both arguments must be OS_CommonInformation_Section instances. Every top-level entry
        /// must have a first child whose DataContext is non-null. Every left entry is tested
        /// against every right entry. Example: if 'Системный диск' is 'C:' on both sides, both
        /// headers and both value nodes turn eqv, and continue moves on. 'D:' against 'C:' would
        /// tint all four noEqv.
        /// </summary>
        public void CompareAndPaint(object o1, object o2)
        {
            OS_CommonInformation_Section LTRCompareObject = o1 as OS_CommonInformation_Section;       //Секция слева
            OS_CommonInformation_Section RTLCompareObject = o2 as OS_CommonInformation_Section;   //Секция справа

            foreach (TreeViewModel leftModelData in LTRCompareObject.SectionTree)
                foreach (TreeViewModel rightModelData in RTLCompareObject.SectionTree)
                {
                    //если есть данная секция в другой секции
                    if (leftModelData.Header.ToString() == rightModelData.Header.ToString())
                    {
                        // Only the first child is read; it is expected to hold the value built for
                        // that header.
                        TreeViewModel leftModelLeftData = leftModelData.Items[0];
                        TreeViewModel rightModelLeftData = rightModelData.Items[0];

                        //если есть эквивалентные данные в данной секции (сравнивается первый фильтр)
                        if (leftModelLeftData.DataContext.ToString() == rightModelLeftData.DataContext.ToString())
                        {
                            leftModelData.Tint = compareResult.eqv;
                            leftModelLeftData.Tint = compareResult.eqv;
                            rightModelData.Tint = compareResult.eqv;
                            rightModelLeftData.Tint = compareResult.eqv;
                            continue;
                        }

                        leftModelData.Tint = compareResult.noEqv;
                        leftModelLeftData.Tint = compareResult.noEqv;
                        rightModelData.Tint = compareResult.noEqv;
                        rightModelLeftData.Tint = compareResult.noEqv;
                    }
                }
        }
    }
}
