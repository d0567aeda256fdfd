/*
 * Runs the text search over the two diagnostic reports of the compare window and shows the results
 * in the section tree. SearchExecuted normalizes the pattern and clears the marks of an earlier
 * search. In a background task, CheckSearchItems then flags matching index items, their ancestors
 * and their sections, and counts the hits in comparer.SearchTotal. With no hits an active search
 * is ended; otherwise comparer.SearchIsActive is set, sections without hits are hidden, and the
 * selected section is either filtered through ShowSearchedItems1/ShowSearchedItems2 or the
 * selection moves to a section that has hits. StopActiveSearch removes every search mark and shows
 * all sections and tree items again, and StopSearch also re-selects the current section.
 */
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    public partial class UserControlCompareWindow : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Filters the selected section's tree for the second report. After the right side's
        /// restrictions are restored, it collects the IndexList2 items of that section that are
        /// hits or ancestors of hits, expands their tree entries and marks the direct hits. It then
        /// collapses every TreeList2 entry and shows only the collected ones, so each hit stays
        /// reachable through its expanded, visible parents. Nothing happens while Comparer.switch2
        /// is off.
        /// </summary>
        private async void ShowSearchedItems2(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            // если включен второй отчет
            if (Comparer.switch2)
            {
                // сбросить ограничения поиска
                RestoreRightExecuted(sender, e);
                // получить выделенную в дереве секцию
                var sectionName = (SelectionTree.SelectedItem as System.Windows.Controls.TreeViewItem).Header.ToString();
                // получить выделенную секцию второго отчета
                var currentSection = GetSection2(sectionName);
                // список найденных пунктов (стэков вызовов)
                System.Collections.Generic.List<IndexItem> foundList = new System.Collections.Generic.List<IndexItem>();
                // отобразить состояние процесса
                StatusReportText("Выполняется вывод результатов поиска секции " + currentSection.Name + " второго отчета", -1);

                // The lists are scanned on a thread-pool task; currentSection and foundList are
                // captured by the lambda and written there.
                await System.Threading.Tasks.Task.Run(() =>
                {
                    // если установлено выполнение поиска только в одной секции
                    if (comparer.SearchThisSectionOnly)
                    {
                        // список найденных итемов - заполнить...
                        foundList = IndexList2.Where(p => (p.Section == currentSection.SectionIndex) && (p.SearchSuit || p.SearchAncestorSuit)).ToList();
                        // раскрыть все папки с найденными итемами
                        TreeList2?.Where(c => foundList.Any(f => f.Index == c.Index)).ToList().ForEach(r => r.item.IsExpanded = true);
                    }
                    else
                    {
                        // Example: a hit C under folder F under root R, all in this section,
                        // carries SearchSuit on C and SearchAncestorSuit on F and R, so all three
                        // enter foundList and are expanded.
                        foundList = IndexList2.Where(p => (p.Section == currentSection.SectionIndex) && (p.SearchSuit || p.SearchAncestorSuit)).ToList();
                        TreeList2?.Where(c => foundList.Any(f => f.Index == c.Index)).ToList().ForEach(r => r.item.IsExpanded = true);
                    }

                    // Only direct hits get the tree item's SearchSuit mark; ancestors are shown
                    // but not marked.
                    TreeList2.Where(c => foundList.Any(p => p.Index == c.Index && p.SearchSuit)).ToList().ForEach(v => v.item.SearchSuit = true);
                    // Everything is collapsed first and then the collected entries are shown, so
                    // entries outside foundList stay hidden whatever an earlier filter left
                    // visible.
                    TreeList2?.ForEach(c => c.item.Visibility = System.Windows.Visibility.Collapsed);
                    TreeList2?.Where(c => foundList.Any(p => p.Index == c.Index)).ToList().ForEach(v => v.item.Visibility = System.Windows.Visibility.Visible);
       
                    // IsFiltered records that this section now shows only search results;
                    // StopActiveSearch and SearchExecuted clear it again.
                    currentSection.IsFiltered = true;
                });
            }
        }

        // остановить поиск по ctrl-ESC, кнопке или установке/отключении фильтра
        public void StopActiveSearch()
        {
            // step names the stage reached, so the log entry in the catch tells which loop failed;
            // an exception skips the remaining resets.
            string step = "0";
            try
            {
                // With SearchPattern null, SearchExecuted returns at once until a new pattern is
                // set.
                comparer.SearchIsActive = false;
                comparer.SearchTotal = 0;
                comparer.SearchPattern = null;
                step = "2.1";
                // The ?. skips a report whose index list is not loaded.
                IndexList1?.ForEach(c =>
                {
                    c.SearchSuit = false;
                    c.SearchAncestorSuit = false;
                });
                step = "2.2";
                IndexList2?.ForEach(c =>
                {
                    c.SearchSuit = false;
                    c.SearchAncestorSuit = false;
                });
                step = "5";
                // Each section of the first report is unfiltered and shown, and every tree item in
                // it loses both search marks and becomes visible.
                Sections1?.ForEach(v =>
                {
                    v.SearchSuit = false;
                    v.IsFiltered = false;
                    v.tvItem.Visibility = System.Windows.Visibility.Visible;
                    v.tvaList.ForEach(tva =>
                    {
                        tva.item.SearchSuit = false;
                        tva.item.JoinSearchSuit = false;
                        tva.item.Visibility = System.Windows.Visibility.Visible;
                    });

                });
                // The second report shares the section tree items with the first, and they are
                // shown again here too, for the case that only the second report is loaded.
                Sections2?.ForEach(v =>
                {
                     v.SearchSuit = false; v.IsFiltered = false;
                     v.tvItem.Visibility = System.Windows.Visibility.Visible;
                     v.tvaList.ForEach(tva =>
                     {
                         tva.item.SearchSuit = false;
                         tva.item.JoinSearchSuit = false;
                         tva.item.Visibility = System.Windows.Visibility.Visible;
                     });

                });
            }
            catch(System.Exception ex)
            {
                // The error is logged and not rethrown, so callers such as SearchExecuted carry on
                // after a failed reset.
                Welletec.GARVANEX.SystemDiagnostic.ReportLogger.SendLogMessage(this.GetType().Name + ": StopActiverSearch error(step " + step + "): " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", Welletec.GARVANEX.SystemDiagnostic.MessageTypes.Error);
            }
        }

        /// <summary>
        /// Ends the search from a command. It then turns the selected tree item's IsSelected off
        /// and on, so the selection change is raised again and the section is read anew, and
        /// finally restores the view with RestoreExecuted. SelectionTree must have a selected item
        /// here.
        /// </summary>
        public void StopSearch(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            StopActiveSearch();
            // перечитать выбранную секцию
            var item = SelectionTree.SelectedItem as System.Windows.Controls.TreeViewItem;
            item.IsSelected = false;
            item.IsSelected = true;
            RestoreExecuted(sender, e);
        }

        /// <summary>
        /// Enter in the search box starts the same search as the command, with null event args,
        /// which SearchExecuted never reads.
        /// </summary>
        private void SearchTextKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if(e.Key == System.Windows.Input.Key.Return)
            {
                SearchExecuted(sender, null);
            }
        }
   
        private async void SearchExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            /// 1. Поиск шаблона
            if ((comparer.SearchPattern == null) || (comparer.SearchPattern == ""))
                return;

            // Matching ignores case and spaces: the pattern "Ab c" becomes "ABC", and
            // CheckSearchItems treats each header the same way, so a header "xab C1" (as "XABC1")
            // matches.
            var searchPatternUp = comparer.SearchPattern.ToUpper();
            /// убрать пробелы
            searchPatternUp = searchPatternUp.Replace(" ", "");
            /// не искать всю ерунду
            if (searchPatternUp == "")
                return;
            WaitCursor(true);
            // SearchSectionOnly holds the selected section's name when the search is limited to
            // it, and "" otherwise; the branch inside the task tests it.
            comparer.SearchSectionOnly = comparer.SearchThisSectionOnly ? (SelectionTree.SelectedItem as System.Windows.Controls.TreeViewItem).Header.ToString() : "";
            /// для сообщения
            var secOnly = comparer.SearchThisSectionOnly ? "в " + comparer.SearchSectionOnly : "";
    
            /// отобразить состояние процесса
            StatusReportText("Выполняется поиск: " + searchPatternUp + " " + secOnly, -1);
            try
            {
                // Hit marks of both reports are cleared before SearchTotal is counted anew.
                IndexList1?.ForEach(c => {c.SearchSuit = false; c.SearchAncestorSuit = false;});
                IndexList2?.ForEach(c => { c.SearchSuit = false; c.SearchAncestorSuit = false; });
                comparer.SearchTotal = 0;

                // Section visibility and the tree items' marks from an earlier search are reset
                // before the new one, so a previous filter cannot hide the sections.
                Sections1.Concat(Sections2).ToList().ForEach(v => { v.SearchSuit = false; v.IsFiltered = false; v.tvItem.Visibility = System.Windows.Visibility.Visible; v.tvaList.ForEach(tva => tva.item.SearchSuit = false); });

                string sectionName = (SelectionTree.SelectedItem as System.Windows.Controls.TreeViewItem).Header.ToString();
                // SearchTotal and the item marks are written inside this task and read only after
                // the await.
                await System.Threading.Tasks.Task.Run(() =>
                {
                    // если задан поиск только в одной секции
                    if (comparer.SearchSectionOnly != "")
                    {
                        // найти секцию
                        IndexSection searchSection = Sections1.FirstOrDefault(v => v.Name == sectionName);
                        // Both calls search for the upper-cased, space-free pattern, whether it
                        // arrives as phrase or as pattern, since CheckSearchItems uses the phrase
                        // when given and the pattern otherwise. A report without a section of that
                        // name yields null, which CheckSearchItems ignores.
                        CheckSearchItems(1, searchSection, (comparer.SearchPhrase ? searchPatternUp : null), searchPatternUp, ref srcList);
                        CheckSearchItems(2, Sections2.FirstOrDefault(v => v.Name == sectionName), (comparer.SearchPhrase ? searchPatternUp : null), searchPatternUp, ref srcList);
                    }
                    else
                    {
                        // Without the limit, every section of both reports is searched, the second
                        // report first.
                        Sections2?.ForEach(v => CheckSearchItems(2, v, (comparer.SearchPhrase ? searchPatternUp : null), searchPatternUp, ref srcList));

                        Sections1?.ForEach(v => CheckSearchItems(1, v, (comparer.SearchPhrase ? searchPatternUp : null), searchPatternUp, ref srcList));
                    }
                });
                // SearchTotal counts the hits of both reports together.
                if (comparer.SearchTotal == 0)
                {
                    // An earlier search that is still active is ended, so its filter does not
                    // remain over a search that found nothing.
                    if (comparer.SearchIsActive)
                    {
                        StopActiveSearch();
                    }
                    // выключить 
                    WaitCursor(false);
                    StatusReportText("Поиск " + searchPatternUp + " не дал результатов " + secOnly, -1);
                    System.Windows.MessageBox.Show("Поиск не дал результатов");
                }
                else
                {
                    // Set once per search, also when a search is already active, so that the pages
                    // re-read SearchString.
                    comparer.SearchIsActive = true;
                    if(comparer.SearchThisSectionOnly)
                    {
                        // In limited mode only the selected section was searched, so both reports'
                        // trees are filtered in place.
                        ShowSearchedItems1(sender, null);
                        ShowSearchedItems2(sender, null);
                    }
                    else
                    {
                        // установить там, где необходимо
                        if (Comparer.switch1)
                            Sections1?.Where(v => v.SectionIndex == 0).ToList().ForEach(v => v.SearchSuit = true);
                        if (Comparer.switch2)
                            Sections2?.Where(v => v.SectionIndex == 0).ToList().ForEach(v => v.SearchSuit = true);

                        // Together with the marks for index 0 above, sections with index 6 count
                        // as found in each loaded report, so the collapse below keeps them
                        // visible; CheckSearchItems never searches section 0 itself.
                        if (Comparer.switch1)
                            Sections1?.Where(v => v.SectionIndex == 6).ToList().ForEach(v => v.SearchSuit = true);
                        if (Comparer.switch2)
                            Sections2?.Where(v => v.SectionIndex == 6).ToList().ForEach(v => v.SearchSuit = true);
                    
                        // Sections of a loaded report that have no hits are collapsed.
                        if (Comparer.switch1)
                            Sections1?.Where(v => v.SearchSuit == false).ToList().ForEach(vv => vv.tvItem.Visibility = System.Windows.Visibility.Collapsed);

                        if (Comparer.switch2)
                            Sections2?.Where(v => v.SearchSuit == false).ToList().ForEach(vv => vv.tvItem.Visibility = System.Windows.Visibility.Collapsed);
                        // Both reports share the tree items, so a section found in either report stays visible.
                        Sections1.Concat(Sections2).Where(v => v.SearchSuit).ToList().ForEach(vv => vv.tvItem.Visibility = System.Windows.Visibility.Visible);

                        // First throws if no section in either report has the selected name.
                        // The catch below logs that error and reports it in the status line.
                        // The report in which the selected section has hits comes first.
                        var curSec = Sections1.Concat(Sections2).Where(c => c.Name == sectionName).OrderBy(c => !c.SearchSuit).First();
                        // если в выбранной секции ничего не найдено будем выбирать первую попавшуюся секцию, в которой найдено
                        if (!curSec.SearchSuit)
                        {
                            // Sections of the first report with hits are taken before those of the
                            // second; index 0 is excluded. Since SearchTotal is above zero,
                            // CheckSearchItems has marked at least one section with an index other
                            // than 0.
                            if (Sections1.Any(c => c.SearchSuit && c.SectionIndex > 0))
                                curSec = Sections1.Where(c => c.SearchSuit && c.SectionIndex > 0).First();
                            else
                                curSec = Sections2.Where(c => c.SearchSuit && c.SectionIndex > 0).First();
                            // установить в первую найденную
                            curSec.tvItem.IsSelected = true;
                        }
                        else
                        {
                            // The selected section has hits, so it stays selected and its trees
                            // are filtered directly.
                            ShowSearchedItems1(sender, null);
                            ShowSearchedItems2(sender, null);
                        }
                    }
                }
                /// отобразить состояние процесса
                StatusReportText("Поиск " + searchPatternUp + " " + secOnly + " завершен. Найдено: " + comparer.SearchTotal, -1);
                WaitCursor(false);
            }
            catch (System.Exception ex)
            {
                // The cursor is reset first, so a failure does not leave the wait cursor on.
                WaitCursor(false);
                Welletec.GARVANEX.SystemDiagnostic.ReportLogger.SendLogMessage(this.GetType().Name + ": " + ex.Message + "\r\n" + ex.StackTrace + "\r\n", Welletec.GARVANEX.SystemDiagnostic.MessageTypes.Error);
                StatusReportText("Поиск " + searchPatternUp + " " + secOnly + " завершен с ошибкой: " + ex.Message, -1);
            }
        }

        // найденные пункты индексов
        private System.Collections.Generic.List<IndexItem> srcList = new System.Collections.Generic.List<IndexItem>();

        /// <summary>
        /// Отмечает пункты секции section отчета side (1 или 2), заголовок которых содержит шаблон,
        /// и их предков; найденные пункты добавляются в found и учитываются в SearchTotal
        /// </summary>
        private void CheckSearchItems(int side, IndexSection section, string phrase, string pattern, ref System.Collections.Generic.List<IndexItem> found)
        {
            // A null section comes from a name missing in that report; section 0 is never
            // searched, so its SearchSuit comes only from SearchExecuted.
            if (section == null || section.SectionIndex == 0)
                return;
            // side 1 selects the first report's items; any other value selects the second
            // report's.
            var indexList = (side == 1) ? IndexList1 : IndexList2;
            var sought = phrase ?? pattern;
            // ToList takes a snapshot of the section's items before any flags are set.
            foreach (IndexItem item in indexList.Where(c => c.Section == section.SectionIndex).ToList())
            {
                if (item.Header.ToUpper().Replace(" ", "").Contains(sought))
                {
                    item.SearchSuit = true;
                    // Example: for a hit whose parent P has parent R, both P and R get
                    // SearchAncestorSuit, and the walk stops at the item whose Parent is null.
                    for (var parent = item.Parent; parent != null; parent = parent.Parent)
                        parent.SearchAncestorSuit = true;
                    // found gets one entry per hit, and SearchTotal grows by one for each.
                    found.Add(item);
                    section.SearchSuit = true;
                    comparer.SearchTotal++;
                }
            }
        }

        /// <summary>
        /// Returns at most maxLength leading characters: ("abcdef", 3) gives "abc", ("ab", 3)
        /// returns "ab" unchanged, and null or "" come back as they are. A negative maxLength
        /// reaches Substring, which throws ArgumentOutOfRangeException.
        /// </summary>
        public string LeftPart(string inputString, int maxLength)
        {
            return (string.IsNullOrEmpty(inputString) || inputString.Length < maxLength) ? inputString : inputString.Substring(0, maxLength);
        }
    }
}
