/*
 * Shows a BaseBoardInfo context as six property rows (manufacturer, model, name, serial number,
 * SKU, product) added directly to SectionTree, and compares two such sections. Rows are paired by
 * header text, and each pair and its first child are tinted equal or different by the text form of
 * that child's DataContext. Rows with no same-header partner keep their previous tint.
 */
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Hard
{
    /// <summary>
    /// Логика взаимодействия для Hard_BaseBoard_Section.xaml
    /// </summary>
    public partial class Hard_BaseBoard_Section : SectionTemplate, IPaintTree
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public Hard_BaseBoard_Section(Comparer _comparer) : base(_comparer) => InitializeComponent();

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        public Hard_BaseBoard_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            // BuildBase reads DataContext back rather than the argument, so the context is stored
            // first.
            this.DataContext = Context;
            // Строим дерево по входному контексту
            BuildBase(this.DataContext);
        }
        
        /// <summary>
        /// Построение дерева секции
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        private void BuildBase(object Context)
        {
            // A null context builds no rows, and the comparison then has nothing of this section
            // to paint.
            if (Context != null)
            {
                // The context is expected to be a BaseBoardInfo; its six values are added in the
                // order they appear in the tree.
                BaseBoardInfo Baseinfo = (Context as BaseBoardInfo);
                // Секция

                // Изготовитель
                BuildTreeView.BuildPropertyItem(SectionTree, "Изготовитель", Baseinfo.Manufacturer);
                // Модель
                BuildTreeView.BuildPropertyItem(SectionTree, "Модель", Baseinfo.Model);
                // Название
                BuildTreeView.BuildPropertyItem(SectionTree, "Название", Baseinfo.Name);
                // Серийный номер
                BuildTreeView.BuildPropertyItem(SectionTree, "Серийный номер", Baseinfo.SerialNumber);
                // Артикул
                BuildTreeView.BuildPropertyItem(SectionTree, "Артикул", Baseinfo.SKU);
                // Изделие
                BuildTreeView.BuildPropertyItem(SectionTree, "Изделие", Baseinfo.Product);
            }
        }

        /// <summary>
        /// Сравнение и покраска генерируемой секции
        /// </summary>
        /// <param name="o1">Входной контекст</param>
        /// <param name="o2">Контекст для сравнения</param>
        public void CompareAndPaint(object o1, object o2)
        {
            // Both o1 and o2 are cast to Hard_BaseBoard_Section, and every row of o1 is checked
            // against every row of o2.
            foreach (TreeViewModel tv1Item in (o1 as Hard_BaseBoard_Section).SectionTree)
            {
                foreach (TreeViewModel tv2Item in (o2 as Hard_BaseBoard_Section).SectionTree)
                {
                    // Only rows whose captions match are compared, so the same property is set
                    // against the same property.
                    if (tv1Item.Header.ToString() == tv2Item.Header.ToString())
                    {
                        TreeViewModel tv1Item0 = tv1Item.Items[0];
                        TreeViewModel tv2Item0 = tv2Item.Items[0];

                        // Values match only when their ToString text is identical: model "X1"
                        // against "X2" paints both rows and both children noEqv.
                        if (tv1Item0.DataContext.ToString() == tv2Item0.DataContext.ToString())
                        {
                            tv1Item.Tint = compareResult.eqv;
                            tv1Item0.Tint = compareResult.eqv;
                            tv2Item.Tint = compareResult.eqv;
                            tv2Item0.Tint = compareResult.eqv;
                        }
                        else
                        {
                            // On a mismatch all four nodes become noEqv, so the difference shows
                            // on both sides at row and child level.
                            tv1Item.Tint = compareResult.noEqv;
                            tv1Item0.Tint = compareResult.noEqv;
                            tv2Item.Tint = compareResult.noEqv;
                            tv2Item0.Tint = compareResult.noEqv;
                        }
                    }
                }
            }
        }
    }
}
