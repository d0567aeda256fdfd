/*
 * Runs a case-insensitive header search over one or both index lists and marks the matches for
 * display. SearchExecuted resets the search state and clears both section views, then runs
 * SearchThread through the current dispatcher. SearchThread filters IndexList1 and IndexList2,
 * each only when its Comparer switch is set and optionally only within the section named by
 * sectionName. It then clears the old marks, flags each match and its ancestors, and reports the
 * count in the status text.
 */
using System.Collections.Generic;
using System.Linq;

using static Welletec.GARVANEX.SystemDiagnosticComparer.UserControlCompareWindow;


namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    public partial class UserControlCompareWindow
    {
        #region     Searching
        void StopSearch(object sender, System.Windows.Input.ExecutedRoutedEventArgs args)
        {
            comparer.SearchIsActive = false;
        }

        /// <summary>
        /// Invoke on the current dispatcher is synchronous, so SearchThread runs on this thread
        /// after any queued work of higher priority. searchPatternUp and secOnly are fields that
        /// carry the pattern and the scope phrase into it.
        /// </summary>
        void SearchExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs args)
        {
            comparer.SearchIsActive = true;
            comparer.SearchTotal = 0;

            // A null text becomes an empty pattern, and an empty pattern matches every header
            // because Contains with an empty string is true.
            searchPatternUp = SearchText.Text != null ? SearchText.Text.ToUpper() : "";
            secOnly = $"в{(comparer.SearchThisSectionOnly ? "" : "о всей")}";

            comparer.LeftSectionContent = null;
            comparer.RightSectionContent = null;

            // Форсированное обработка очереди команд View
            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(
                System.Windows.Threading.DispatcherPriority.ApplicationIdle, new System.Action(() =>SearchThread()));
        }

        void SearchThread()
        {
            IndexSection sec1 = null, sec2 = null;
            // A side whose switch is off keeps a null section and a null list, and it is never
            // searched.
            if (Comparer.switch1)
                sec1 = Sections1?.Where(c => c.Name == sectionName).First();
            if (Comparer.switch2)
                sec2 = Sections2?.Where(c => c.Name == sectionName).First();

            List<IndexItem> s1List = null, s2List = null;

            if (comparer.SearchThisSectionOnly)
            {
                if (Comparer.switch1)
                    s1List = IndexList1?.Where(c => c.Section == sec1.SectionIndex && c.Header.ToUpper().Contains(searchPatternUp)).ToList();
                if(Comparer.switch2)
                    s2List = IndexList2?.Where(c => c.Section == sec2.SectionIndex && c.Header.ToUpper().Contains(searchPatternUp)).ToList();

            }
            else
            {
                if(Comparer.switch1)
                    s1List = IndexList1?.Where(c => c.Header.ToUpper().Contains(searchPatternUp)).ToList();
                if(Comparer.switch2)
                    s2List = IndexList2?.Where(c => c.Header.ToUpper().Contains(searchPatternUp)).ToList();
            }
            // A disabled side adds zero: 3 matches on side 1 with switch2 off give a total of 3.
            comparer.SearchTotal = (Comparer.switch1 ? s1List.Count() : 0) + (Comparer.switch2 ? s2List.Count() : 0);
            // The marks of an earlier search are cleared before the new ones are set.
            IndexList1?.ForEach(c => { c.SearchSuit = false; c.SearchAncestorSuit = false; });
            IndexList2?.ForEach(c => { c.SearchSuit = false; c.SearchAncestorSuit = false; });

            if (comparer.SearchTotal > 0)
            {
                comparer.SearchIsActive = true;
                StatusReportText($"Поиск {searchPatternUp} {secOnly}. Найдено: {comparer.SearchTotal}. Выполняется вывод результатов поиска... ", -1);

                // SearchSuit marks the matches themselves; the loops below mark the items that
                // contain them.
                s1List?.ForEach(c => c.SearchSuit = true);
                s2List?.ForEach(c => c.SearchSuit = true);

                if (comparer.SearchThisSectionOnly)
                {
                    // Walking Parent up to the root flags every ancestor: a match C under B under
                    // A sets SearchAncestorSuit on B and A, so the tree path to each match can be
                    // shown.
                    if(Comparer.switch1)
                        foreach (IndexItem item in s1List.Where(p => p.Section == sec1.SectionIndex).ToList())
                            for (var parent = item.Parent; parent != null; parent = parent.Parent)
                                parent.SearchAncestorSuit = true;

                    if(Comparer.switch2)
                        foreach (IndexItem item in s2List.Where(p => p.Section == sec2.SectionIndex).ToList())
                            for (var parent = item.Parent; parent != null; parent = parent.Parent)
                                parent.SearchAncestorSuit = true;

                }
                else
                {
                    if(Comparer.switch1)
                        foreach (IndexItem item in s1List)
                            for (var parent = item.Parent; parent != null; parent = parent.Parent)
                                parent.SearchAncestorSuit = true;

                    if(Comparer.switch2)
                        foreach (IndexItem item in s2List)
                            for (var parent = item.Parent; parent != null; parent = parent.Parent)
                                parent.SearchAncestorSuit = true;

                }

            }

            // This final status is written even when nothing matched, and then it reports a total
            // of 0.
            StatusReportText($"Поиск {searchPatternUp} {secOnly}. Найдено: {comparer.SearchTotal} Поиск завершен.", -1);

        }
        #endregion

    }
}
