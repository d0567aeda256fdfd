namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Элемент индекса отчета для поиска: номер узла дерева секции, его заголовок и признаки найденного
    /// </summary>
    public class IndexItem
    {
        public int Index { get; set; }
        public string Header { get; set; }
        public string SectionName { get; set; }
        public int Section { get; set; }
        public IndexItem Parent { get; set; }
        public bool SearchSuit { get; set; }
        public bool SearchAncestorSuit { get; set; }

        public IndexItem(int index, string header, string sectionName, IndexItem parent)
        {
            Index = index;
            Header = header ?? "";
            SectionName = sectionName;
            Parent = parent;
        }
    }
}
