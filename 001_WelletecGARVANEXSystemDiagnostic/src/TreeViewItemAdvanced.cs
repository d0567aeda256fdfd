namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Узел дерева секции с номером, совпадающим с номером IndexItem того же узла
    /// </summary>
    public class TreeViewItemAdvanced
    {
        public TreeViewModel item { get; set; }
        public int Index { get; set; }
        public string SectionName { get; set; }

        public TreeViewItemAdvanced(TreeViewModel _item, int index, string sectionName)
        {
            item = _item;
            Index = index;
            SectionName = sectionName;
        }
    }
}
