using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    public partial class UserControlCompareWindow : UserControl
    {
        /// <summary>
        /// метод для окрашивания узла дерева sectionName по результату сравнения двух объектов
        /// </summary>
        /// <param name="o1"></param>
        /// <param name="o2"></param>
        /// <param name="sectionName"></param>
        private void PaintTreeViewItem(object  o1, object o2, string sectionName)
        {
            dynamic        o1_d    =  o1;
            dynamic        o2_d    =  o2;
            TreeViewItem   item    =  GetSelectionTreeViewItem(null, sectionName);
            // для такого узла дерева не найдены все родительские элементы
            if (item == null)
                return;

            // A null on either side, including both null, paints the node as not found.
            if (o1_d == null  ||  o2_d == null)
            {
                item.Background = Comparer.noFoundBrush;
                return;
            }

            // Count is read through dynamic, so an IEnumerable without a Count member throws at
            // run time; strings are compared whole below.
            if (o1 is IEnumerable   &&   o2 is IEnumerable   &&   !(o1 is string))
            {
                // An empty list on one side and a non-empty one on the other is treated as missing
                // data, not as a difference, and is logged as REPORT rather than PAUSE.
                if ((o1_d.Count == 0  &&  o2_d.Count != 0)  ||  (o1_d.Count != 0  &&  o2_d.Count == 0))
                {
                    item.Background = Comparer.noFoundBrush;
                    ReportLogger.SendLogMessage(GetType().Name + ":PaintTreeViewItem " + sectionName + " (enumerable)  Count1 = 0 &&  Count2 != 0  (or vise versa)\n", MessageTypes.REPORT);
                    return;
                }
                if (o1_d.Count != o2_d.Count)
                {
                    ReportLogger.SendLogMessage(GetType().Name + ":PaintTreeViewItem " + sectionName + " (enumerable) Count1 !=  Count2\n", MessageTypes.PAUSE);
                    item.Background = Comparer.noEqvBrush;
                    return;
                }
                
                // iterator
                for (int i = 0; i < o1_d.Count; i++)
                {
                    // Elements are compared with Equals, so reference-type elements without an
                    // overloaded operator that are equal in content count as equal.
                    if (!Equals((object)o1_d[i], (object)o2_d[i]))
                    {
                        // Element texts are cut to 225 characters before logging to keep the log
                        // line bounded.
                        string    s_1 =  LeftPart(((object)o1_d[i])?.ToString(), 225);
                        string    s_2 =  LeftPart(((object)o2_d[i])?.ToString(), 225);

                        ReportLogger.SendLogMessage(GetType().Name + ":PaintTreeViewItem " + sectionName + " (enumerable)  Count1 = Count2 НО " + s_1 + " != another " + s_2 + "\n", MessageTypes.PAUSE);
                        item.Background = Comparer.noEqvBrush;
                        return;
                    }
                }
                // Reached only when counts match and every element pair compared equal; two empty
                // lists end here.
                item.Background = Comparer.eqvBrush;
            }
            else
            {
                if (o1_d == o2_d)
                {
                    item.Background = Comparer.eqvBrush;
                    ReportLogger.SendLogMessage(GetType().Name + ":PaintTreeViewItem " + sectionName + " (NOT enumerable) one = another (full compare??)\n", MessageTypes.PAUSE);
                }
                else
                {
                    item.Background = Comparer.noEqvBrush;
                    ReportLogger.SendLogMessage(GetType().Name + ":PaintTreeViewItem " + sectionName + " (NOT enumerable) one != another (full compare??)\n", MessageTypes.PAUSE);
                }
            }
        }
    }
}
