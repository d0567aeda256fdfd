using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    internal interface IPaintTree
    {
        void CompareAndPaint(object o1, object o2);
    }

    /// <summary>
    /// Element's destination
    /// </summary>
    public enum itemDestination : byte
    {
        /// <summary>
        /// Kept at 100, outside the 0 to 3 range of real roles, so an unset role never equals a
        /// valid one.
        /// </summary>
        undefined = 100,
        /// <summary>
        /// Root element
        /// </summary>
        root = 0,
        /// <summary>
        /// Included element
        /// </summary>
        element = 1,
        /// <summary>
        /// Property header text
        /// </summary>
        propertyHeader = 2,
        /// <summary>
        /// Property value
        /// </summary>
        propertyValue = 3,

        // Имена ролей, под которыми страницы секций строят свои узлы
        Header = root,
        Left = element,
        intermediate = element,
        TreeItem = element,
        HEADER_HEADER = element,
        Value = element,
        CONTEXT_HEADER_BASE = propertyHeader,
        border = propertyHeader,
        CONTEXT_TEXT = propertyValue,
        leaf = propertyValue
    }

    /// <summary>
    /// Результат сравнения
    /// </summary>
    public enum compareResult : byte
    {
        /// <summary>
        /// Default state of every item until a comparison has run.
        /// </summary>
        noCompared = 0,
        eqv = 1,
        noEqv = 2,
        /// <summary>
        /// The item has no counterpart in the other tree.
        /// </summary>
        noFound = 3
    }

    public interface ISameSearched
    {
        /// <summary>
        /// Returns the items in t2 that correspond to sought, so the comparison can pair them.
        /// </summary>
        List<TreeViewModel> FindSame(TreeViewModel sought, TreeViewCollection t2);
    }
}
