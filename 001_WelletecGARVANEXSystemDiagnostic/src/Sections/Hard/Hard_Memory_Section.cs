/*
 * Shows one MemoryInfo snapshot as a flat list of labelled values and paints the differences
 * between two such sections. The constructor that takes a context stores it as DataContext and
 * fills SectionTree through BuildTreeView.BuildPropertyItem, one top-level entry per figure.
 * CompareAndPaint then pairs the top-level entries of the two trees by header text. It tints each
 * matched pair, together with its first child, as equivalent or not, depending on that child's
 * value.
 */
using System.Collections.Generic;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Hard
{
    /// <summary>
    /// Логика взаимодействия для Hard_Memory_Section.xaml
    /// </summary>
    public partial class Hard_Memory_Section : SectionTemplate, IPaintTree
    {
        public Hard_Memory_Section(Comparer _comparer) : base(_comparer)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the first constructor, so InitializeComponent has already run when DataContext
        /// is set and the tree is built. BuildMemory reads the context back from DataContext.
        /// </summary>
        public Hard_Memory_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            this.DataContext = Context;

            BuildMemory(this.DataContext);
        }

        private void BuildMemory(object Context)
        {
            // A null context leaves SectionTree empty. A non-null context must be a MemoryInfo,
            // because the result of the as-cast is used directly.
            if (Context != null)
            {
                MemoryInfo memory = Context as MemoryInfo;

                BuildTreeView.BuildPropertyItem(SectionTree, "Объём свободной физической памяти", memory.FreePhysicalMemory, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Свободно в файле подкачки", memory.FreeSpaceInPagingFiles, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Объём свободной виртуальной памяти", memory.FreeVirtualMemory, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Общий объем виртуальной памяти", memory.TotalVirtualMemorySize, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Объём видимой физической памяти", memory.TotalVisibleMemorySize, true);
            }
        }

        /// <summary>
        /// Both arguments must be Hard_Memory_Section instances, and each matched top-level entry
        /// must have a first child with a non-null DataContext holding the value. Example: if both
        /// headers are equal and the values are 4096 and 2048, all four nodes get noEqv. If the
        /// values are equal, all four get eqv and continue skips the noEqv assignments.
        /// </summary>
        public void CompareAndPaint(object o1, object o2)
        {
            Hard_Memory_Section LTRCompareObject = o1 as Hard_Memory_Section;       //Секция слева
            Hard_Memory_Section RTLCompareObject = o2 as Hard_Memory_Section;   //Секция справа

            foreach (TreeViewModel leftModelData in LTRCompareObject.SectionTree)
                foreach (TreeViewModel rightModelData in RTLCompareObject.SectionTree)
                {
                    //если есть данная секция в другой секции
                    if (leftModelData.Header.ToString() == rightModelData.Header.ToString())
                    {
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
