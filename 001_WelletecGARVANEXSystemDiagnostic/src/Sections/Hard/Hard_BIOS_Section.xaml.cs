/*
 * Shows a BIOSInfo context as five property rows (SMBIOS version, manufacturer, name, serial
 * number, version) added directly to SectionTree, and compares two such sections. Rows are paired
 * by header text, and each pair and its first child are tinted equal or different by the text form
 * of that child's DataContext. A row with no same-header partner on the other side is not
 * repainted.
 */
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Hard
{
    /// <summary>
    /// Логика взаимодействия для Hard_BIOS_Section.xaml
    /// </summary>
    public partial class Hard_BIOS_Section : SectionTemplate, IPaintTree
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public Hard_BIOS_Section(Comparer _comparer) : base(_comparer) => InitializeComponent();

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        public Hard_BIOS_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            // BuildBIOS reads DataContext back instead of the argument, so the context must be
            // stored before the call.
            this.DataContext = Context;
            // Строим дерево по входному контексту
            BuildBIOS(this.DataContext);
        }
        
        /// <summary>
        /// Построение дерева секции
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        private void BuildBIOS(object Context)
        {
            // With a null context no rows are built, and a comparison leaves the other section's
            // rows unpainted.
            if (Context != null)
            {
                // The context is expected to be a BIOSInfo; its values are read in the order the
                // rows appear in the tree.
                BIOSInfo Biosinfo = (Context as BIOSInfo);
                // Секция

                // Версия SMBIOS
                BuildTreeView.BuildPropertyItem(SectionTree, "Версия SMBIOS", Biosinfo.SMBIOSBIOSVersion);
                // Изготовитель
                BuildTreeView.BuildPropertyItem(SectionTree, "Изготовитель", Biosinfo.Manufacturer);
                // Название
                BuildTreeView.BuildPropertyItem(SectionTree, "Название", Biosinfo.Name);
                // Серийной номер
                BuildTreeView.BuildPropertyItem(SectionTree, "Серийной номер", Biosinfo.SerialNumber);
                // Версия
                BuildTreeView.BuildPropertyItem(SectionTree, "Версия", Biosinfo.Version);
            }
        }

        /// <summary>
        /// Сравнение и покраска генерируемой секции
        /// </summary>
        /// <param name="o1">Входной контекст</param>
        /// <param name="o2">Контекст для сравнения</param>
        public void CompareAndPaint(object o1, object o2)
        {

            // Both arguments are cast to Hard_BIOS_Section; each row of o1 is tested against each
            // row of o2.
            foreach (TreeViewModel tv1Item in (o1 as Hard_BIOS_Section).SectionTree)
            {
                foreach (TreeViewModel tv2Item in (o2 as Hard_BIOS_Section).SectionTree)
                {
                    // Header text is the pairing key, so two rows with the same caption are always
                    // compared with each other.
                    if (tv1Item.Header.ToString() == tv2Item.Header.ToString())
                    {
                        TreeViewModel tv1Item0 = tv1Item.Items[0];
                        TreeViewModel tv2Item0 = tv2Item.Items[0];

                        // Equality is by ToString text: serial numbers "A1" and "a1" differ, so
                        // both rows and both children become noEqv.
                        if (tv1Item0.DataContext.ToString() == tv2Item0.DataContext.ToString())
                        {
                            // Both the row and its first child are painted on each side, so the
                            // two levels never show different colours.
                            tv1Item.Tint = compareResult.eqv;
                            tv1Item0.Tint = compareResult.eqv;
                            tv2Item.Tint = compareResult.eqv;
                            tv2Item0.Tint = compareResult.eqv;
                        }
                        else
                        {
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
