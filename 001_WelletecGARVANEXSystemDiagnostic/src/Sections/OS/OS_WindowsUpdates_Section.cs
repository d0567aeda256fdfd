/*
 * Shows installed updates from a List<WindowsUpdateInfo> as collapsed nodes headed by the update
 * name. Each node holds the name and the installation date as labelled children. Comparison of two
 * sections is left to the inherited CompareAndPaintByDestination.
 */
using System.Collections.Generic;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.OS
{
    /// <summary>
    /// Логика взаимодействия для OS_WindowsUpdates_Section.xaml
    /// </summary>
    public partial class OS_WindowsUpdates_Section : SectionTemplate, IPaintTree
    {
        public OS_WindowsUpdates_Section(Comparer _comparer) : base(_comparer)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the context to the base constructor and then builds from DataContext, so it
        /// depends on that constructor having stored the context there.
        /// </summary>
        public OS_WindowsUpdates_Section(Comparer _comparer, object Context) : base(_comparer, Context)
        {
            InitializeComponent();
            BuildUpdates(DataContext);
        }

        private void BuildUpdates(object Context)
        {
            if (Context != null)
            {
                List<WindowsUpdateInfo> updates = Context as List<WindowsUpdateInfo>;
                foreach (WindowsUpdateInfo update in updates)
                {
                    TreeViewModel modelUpdate = new TreeViewModel(update.Name, itemDestination.Left) { DataContext = update, IsExpanded = false };

                    BuildTreeView.BuildPropertyItem(modelUpdate, "Название обновления", update.Name, true, true);
                    // The date is converted to text here, so the tree holds it only in that string
                    // form.
                    BuildTreeView.BuildPropertyItem(modelUpdate, "Дата установки обновления", update.Date.ToString(), true);

                    SectionTree.Add(modelUpdate);
                }
            }
        }

        public void CompareAndPaint(object o1, object o2)
        {
            CompareAndPaintByDestination(o1, o2);
        }
    }
}
