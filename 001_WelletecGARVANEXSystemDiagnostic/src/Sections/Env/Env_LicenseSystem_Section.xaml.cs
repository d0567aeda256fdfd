/*
 * Turns a LicenseSystemInfo context into three property rows (address, protection system, server
 * availability) added straight to SectionTree, and compares two such sections row by row. Rows of
 * the two sections are paired by header text, and each pair, together with its first child, is
 * tinted equal or different by the text form of that child's DataContext.
 */
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Env
{
    /// <summary>
    /// Логика взаимодействия для Env_LicenseSystem_Section.xaml
    /// </summary>
    public partial class Env_LicenseSystem_Section : SectionTemplate, IPaintTree
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public Env_LicenseSystem_Section(Comparer _comparer) : base(_comparer) => InitializeComponent();

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        public Env_LicenseSystem_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            // The build below reads DataContext back rather than the argument, so this assignment
            // has to come first.
            this.DataContext = Context;
            // Строим дерево по входному контексту
            BuildLicenseSystem(this.DataContext);
        }
        
        /// <summary>
        /// Построение дерева секции
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        private void BuildLicenseSystem(object Context)
        {
            // A null context leaves SectionTree empty, and a later comparison then finds no rows
            // of this section to pair.
            if (Context != null)
            {
                // The context is expected to be a LicenseSystemInfo; its three values are added in
                // the order the rows appear.
                LicenseSystemInfo LicenseSystem = (Context as LicenseSystemInfo);
                // Секция
                
                // Адрес
                BuildTreeView.BuildPropertyItem(SectionTree, "Адрес", LicenseSystem.Host);
                // Система защиты
                BuildTreeView.BuildPropertyItem(SectionTree, "Система защиты", LicenseSystem.LicenseSystemType);
                // Сервер доступен
                BuildTreeView.BuildPropertyItem(SectionTree, "Сервер доступен", LicenseSystem.IsAlive);
                
            }
        }

        /// <summary>
        /// Сравнение и покраска генерируемой секции
        /// </summary>
        /// <param name="o1">Входной контекст</param>
        /// <param name="o2">Контекст для сравнения</param>
        public void CompareAndPaint(object o1, object o2)
        {
            // Both o1 and o2 are cast to Env_LicenseSystem_Section, and every row of o1 is checked
            // against every row of o2.
            foreach (TreeViewModel tv1Item in (o1 as Env_LicenseSystem_Section).SectionTree)
            {
                foreach (TreeViewModel tv2Item in (o2 as Env_LicenseSystem_Section).SectionTree)
                {
                    // Only rows with the same header text are compared; a row without such a
                    // partner keeps whatever tint it had.
                    if (tv1Item.Header.ToString() == tv2Item.Header.ToString())
                    {
                        TreeViewModel tv1Item0 = tv1Item.Items[0];
                        TreeViewModel tv2Item0 = tv2Item.Items[0];

                        // Values match only when their ToString text is identical, letter case
                        // included, so "Host1" against "host1" paints both rows and both children
                        // noEqv.
                        if (tv1Item0.DataContext.ToString() == tv2Item0.DataContext.ToString())
                        {
                            // Header and child are tinted together on both sides, so each row
                            // shows one colour across its two levels.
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
