using System.Collections.Generic;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Env
{
    /// <summary>
    /// Логика взаимодействия для Env_Variables_Section.xaml
    /// </summary>
    public partial class Env_Variables_Section : SectionTemplate, IPaintTree
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public Env_Variables_Section(Comparer _comparer) : base(_comparer) => InitializeComponent();
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        public Env_Variables_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            // The DataContext is set before building, because the build reads it back.
            this.DataContext = Context;
            // Строим дерево по входному контексту
            BuildVariables(this.DataContext);
        }
        /// <summary>
        /// Построение дерева секции
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        private void BuildVariables(object Context)
        {
            if (Context != null)
            {
                // The Context is expected to be a List<Variable>. Any other type makes the cast
                // null and the foreach throws.
                List<Variable> Vars = (Context as List<Variable>);
                foreach (Variable v in Vars)
                {
                    // Построение дерева
                    TreeViewModel treeViewItem = new TreeViewModel(v.Name, itemDestination.intermediate)
                    {
                        DataContext = v,
                        Fundamental = true,
                        IsExpanded = false
                    };

                    // Заполнение полок дерева
                    // Имя переменной
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Название переменной", v.Name, true);
                    // Значение переменной
                    BuildTreeView.BuildPropertyItem(treeViewItem, "Значение переменной", v.Value);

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
            // Variables are matched by name node through the destination-based comparison, and
            // their values are compared as children.
            CompareAndPaintByDestination(o1, o2);
        }
    }

}
