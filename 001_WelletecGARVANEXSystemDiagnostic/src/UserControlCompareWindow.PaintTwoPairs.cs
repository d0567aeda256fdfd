/*
 * Paints a tree view item, found by its section name, by comparing two pairs of values: o11
 * against o21 and o12 against o22. Missing data gets noFoundBrush, any difference gets noEqvBrush,
 * and full agreement gets eqvBrush.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Логика взаимодействия для UserControlCompareWindow.xaml
    /// </summary>
    public partial class UserControlCompareWindow : UserControl
    {
    
        private void PaintTreeViewItem(dynamic o11,
                                       dynamic o12,
                                       dynamic o21,
                                       dynamic o22,
                                       string sectionName)
        {
            // The null argument and the section name locate the item; when none is found there is
            // nothing to paint.
            var item = GetSelectionTreeViewItem(null, sectionName);

            if (item == null)
                return;

            // A side counts as missing only when both of its values are null, so o11 null with o12
            // set still compares.
            if ((o11 == null && o12 == null) || (o21 == null && o22 == null))
            {
                item.Background = Comparer.noFoundBrush;
                return;
            }

            if (o11 is System.Collections.IEnumerable && o12 is System.Collections.IEnumerable && 
                o21 is System.Collections.IEnumerable && o22 is System.Collections.IEnumerable)
            {
                // Pair totals are compared: 0+0 against 2+1 means data is absent on one side, not
                // merely different.
                if ((o11.Count + o12.Count == 0 && o21.Count + o22.Count != 0) ||
                    (o11.Count + o12.Count != 0 && o21.Count + o22.Count == 0))
                {
                    item.Background = Comparer.noFoundBrush;
                    return;
                }

                // Equal counts keep the index loops below within range of o21 and o22.
                if (o11.Count != o21.Count || o12.Count != o22.Count)
                {
                    item.Background = Comparer.noEqvBrush;
                    return;
                }

                int i;

                for (i = 0; i < o11.Count; i++)
                {
                    // Elements are compared with the runtime != of their actual types.
                    if (o11[i] != o21[i])
                    {
                        item.Background = Comparer.noEqvBrush;
                        return;
                    }
                }

                for (i = 0; i < o12.Count; i++)
                {
                    if (o12[i] != o22[i])
                    {
                        item.Background = Comparer.noEqvBrush;
                        return;
                    }
                }

                item.Background = Comparer.eqvBrush;
            }
            else
            {
                // Reached when any value is not enumerable; both pairs must match.
                if (o11 == o21 && o12 == o22)
                {
                    item.Background = Comparer.eqvBrush;
                }
                else
                {
                    item.Background = Comparer.noEqvBrush;
                }
            }
        }
    }
}
