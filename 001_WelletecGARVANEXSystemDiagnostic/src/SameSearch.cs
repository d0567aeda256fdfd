/*
 * Finds the nodes in a second tree collection that correspond to a given node from another tree.
 * Root nodes are matched by total hash among the collection's top level. Every other node is
 * matched through a flattened list built by TreeViewCollection.BuildSearchRefTree. A node that
 * sits under an element is found in two steps: first its owning element, by path plus the summed
 * hashes of that element's Fundamental children, then the matching property or value inside it.
 * Nodes without an owning element are matched by path alone. Any exception is logged, and the
 * matches gathered so far are returned.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welletec.GARVANEX.SystemDiagnosticComparer
{
    /// <summary>
    /// Класс поиска одинаковых элементов
    /// </summary>
    public static class SameSearch
    {
        /// <summary>
        /// Returns an empty list rather than null when nothing matches. tSought must not be null,
        /// because the catch block also reads its Header.
        /// </summary>
        public static List<TreeViewModel> FindSame(TreeViewModel tSought, TreeViewCollection t2)
        {
            List<TreeViewModel> result = new List<TreeViewModel>();
            try
            {
                // Roots are compared only with the top level of t2, not with the flattened tree,
                // and every root whose total hash equals the sought one is returned.
                if (tSought.Destination == itemDestination.root)
                {
                    int tmpHash = tSought.GetTotalHash();
                    foreach (var child in t2)
                    {
                        if (child.Destination == itemDestination.root)
                            if (child.GetTotalHash() == tmpHash)
                                result.Add(child);
                    }
                    return result;
                }

                bool fullSearch = false;
                int fundamentalHash = 0;
                TreeViewModel element = null;

                // Decides which element owns the sought node; fullSearch is set when there is none
                // to anchor the search on.
                if (tSought.Destination == itemDestination.element)
                    element = tSought;
                else if (tSought.Destination == itemDestination.propertyHeader || tSought.Destination == itemDestination.propertyValue)
                {
                    // Climbs parents to the nearest ancestor marked as element; a header or value
                    // with no such ancestor falls back to full search.
                    element = tSought.Parent;    //Поиск элемента, к которому относится тег или значения
                    while (element != null)
                    {
                        if (element.Destination == itemDestination.element)
                            break;
                        element = element.Parent;
                    }
                    if (element == null)
                        fullSearch = true;
                }
                else
                {
                    // Any destination other than root, element, property header or property value
                    // goes to full search.
                    fullSearch = true;
                }
                
                // Sums the total hashes of the owning element's Fundamental children. The sum
                // stays 0 when it has none, and the hash comparison further down is then skipped.
                if (!fullSearch)
                {
                    //Вычисление фундаментального хэша для отладки
                    string hashStr = "";
                    var children = new List<TreeViewModel>();
                    foreach (var item in element.Items)
                    {
                        if (item.Fundamental)
                        {
                            hashStr += $"+{item.Header}.TotalHash ({item.GetTotalHash()})";
                            fundamentalHash += item.GetTotalHash();
                            children.Add(item);
                        }
                    }

                    string hashString = $"FundamentalHash {element.Header} = {fundamentalHash} ({hashStr})";
                }
                int idx = 0;
                // Flattens all of t2 into SearchRef entries carrying Path, Header and the tree
                // node in tvItem; all matching below runs over this list.
                var list = t2.BuildSearchRefTree(null, null, ref idx, out int totalHash, out int fundamentalTotalHash).ToList();

                if (fullSearch)    //Полный поиск по полному пути и хэшу во всем наборе
                {
                    string soughtPath = tSought.GetPath();
                    // For a node with children, exact path-plus-header matches are preferred, and
                    // path-only matches are taken only when none exist. Both sides are
                    // upper-cased, so case is ignored.
                    if (tSought.HasItems) //Поиск по полному пути с хэшем
                    {
                        foreach (var item in list.Where(c => (c.Path + c.Header).ToUpper() == (soughtPath + tSought.Header).ToUpper()).ToList())
                            result.Add(item.tvItem);
                        if (result.Count() == 0)
                        {
                            //Если ничего не найдено - поиск по полному пути
                            foreach (var item in list.Where(c => c.Path.ToUpper() == soughtPath.ToUpper()).ToList())
                                result.Add(item.tvItem);
                        }
                    }
                    else//Если объект без дочерних элементов - поиск только по полному пути
                    {
                        // A leaf starts from every entry with the same path, whatever its header.
                        foreach (var item in list.Where(c => (c.Path).ToUpper() == soughtPath.ToUpper()).ToList())
                            result.Add(item.tvItem);
                        // Several items share the path, so the result is narrowed to the exact
                        // path plus header matches, when there are any.
                        var exact = list.Where(c => (c.Path + c.Header).ToUpper() == (soughtPath + tSought.Header).ToUpper()).ToList();
                        if (result.Count() > 1 && exact.Count > 0)
                        {
                            result.Clear();
                            foreach (var item in exact)
                                result.Add(item.tvItem);

                        }
                    }
                }
                else //Поиск в родительском элементе
                {
                    bool found = false;
                    TreeViewModel elementFound = null;

                    // Path and header are compared upper-cased on both sides.
                    string elementFullPath = (element.GetPath() + element.Header).ToUpper();
                    // When fundamentalHash is 0, this loop is skipped and the first path match
                    // below is used instead.
                    if (fundamentalHash != 0)    //Если элемент ключевой - поиск по пути и хэшу
                    {
                        foreach (var item in list.Where(p => (p.Path + p.Header).ToUpper() == elementFullPath).ToList())
                        {
                            // A sought element takes the first path match at once, without
                            // comparing hashes; the Where filter already makes the path test true
                            // here.
                            if (tSought.Destination == itemDestination.element && (item.Path + item.Header).ToUpper() == elementFullPath)
                            {
                                found = true;
                                elementFound = item.tvItem;

                                break;
                            }

                            // Recomputes the candidate's sum of Fundamental child hashes the same
                            // way as for the sought element. For example, children with total
                            // hashes 10 and 32 give 42, and the first candidate whose sum equals
                            // fundamentalHash wins.
                            int fundamentalTotalHash1 = 0;
                            string hashStr = "";
                            foreach (var child in item.tvItem.Items)
                            {
                                if (child.Fundamental)
                                {
                                    hashStr += $"+{child.Header}.TotalHash ({child.GetTotalHash()}) ";
                                    fundamentalTotalHash1 += child.GetTotalHash();
                                }
                            }

                            if (fundamentalTotalHash1 == fundamentalHash)
                            {
                                found = true;
                                elementFound = item.tvItem;

                                break;
                            }
                        }
                    }

                    // Falls back to the first entry whose path and header match, ignoring hashes.
                    // If there is none, found stays false and the result stays empty.
                    if (!found)   //если не найдено - поиск по полному пути
                    {
                        foreach (var item in list.Where(p => (p.Path + p.Header).ToUpper() == elementFullPath).ToList())
                        {
                            found = true;
                            elementFound = item.tvItem;

                            break;
                        }
                    }
                    //Если элемент найден
                    if (found)
                    {
                        if (tSought.Destination == itemDestination.element)   //Если образец для поиска является объектом/экземпляром
                        {
                            result.Add(elementFound);
                        }
                        else if (tSought.Destination == itemDestination.propertyHeader)//Если образец для поиска является тегом - возвращаем только теги
                        {
                            // Properties are matched by their path relative to their owning
                            // element, computed on both sides; a null local path on the sought
                            // side is compared as an empty string.
                            string propertyLocalPath = tSought.GetLocalPath(element);
                            if (propertyLocalPath == null)
                                propertyLocalPath = "";
                            // Every child from GetChildren of the found element with an equal
                            // local path is added, so several can match.
                            foreach (var property in elementFound.GetChildren())
                            {
                                if (property.GetLocalPath(elementFound) == propertyLocalPath)
                                {
                                    result.Add(property);
                                    continue;
                                }
                                else
                                {
                                    string pl1 = property.GetLocalPath(elementFound) + " <> " + propertyLocalPath;
                                    if (pl1 == null)
                                        pl1 = "";
                                }
                            }                            
                        }
                        else if (tSought.Destination == itemDestination.propertyValue)   //Если для поиска дан элемент, у которого родитель - тег
                        {
                            if (tSought.Parent != null)
                            {
                                // A value is located through its parent header's local path, then
                                // chosen among that header's items.
                                string propertyLocalPath = tSought.Parent.GetLocalPath(element);
                                if (propertyLocalPath == null)
                                    propertyLocalPath = "";
                                foreach (var property in elementFound.GetChildren())
                                {
                                    if (property.GetLocalPath(elementFound) == propertyLocalPath)
                                    {
                                        // First choice: the items whose total hash equals the
                                        // sought value's.
                                        foreach (var sought1 in property.Items.Where(i => i.GetTotalHash() == tSought.GetTotalHash()))
                                        {
                                            result.Add(sought1);
                                        }
                                        // This check and the one below test the whole result. Once
                                        // an earlier property has contributed matches, the prefix
                                        // and take-all fallbacks are skipped for later properties.
                                        if (result.Count == 0)   //Если по хэшу ничего не найдено - выбираем по первым n символов (ищем объект с аналогичным именем DEVELOPER -> DEVELOP)
                                        {
                                            // Prefix length is 5 at most and shrinks with shorter
                                            // headers: "DEVELOPER" (9) keeps 5, "ABC" (3) gives 2,
                                            // and a header of 1 or 2 characters gives 1. An empty
                                            // header has no prefix, so nothing matches here.
                                            var minLength = 5;
                                            while (minLength > tSought.Header.Length - 1 && minLength > 1 )
                                                minLength--;
                                            foreach (var sought1 in property.Items.Where(i => i.Header.Length >= minLength && tSought.Header.Length >= minLength && i.Header.Substring(0, minLength) == tSought.Header.Substring(0, minLength)))
                                            {
                                                result.Add(sought1);
                                            }                                            
                                        }
                                        // Last resort: every value under the matching property is
                                        // returned, so candidates come back whenever that property
                                        // has items.
                                        if (result.Count == 0)   // Если не нашли - берем все
                                        {
                                            foreach (var sought1 in property.Items)
                                            {
                                                result.Add(sought1);
                                            }
                                        }                                      
                                        continue;
                                    }
                                    else
                                    {
                                        string pl1 = property.GetLocalPath(elementFound) + " <> " + propertyLocalPath;
                                        if (pl1 == null)
                                            pl1 = "";
                                    }
                                }
                            }
                        }                        
                    }                    
                }

            }
            catch (Exception ex)
            {
                // Logs the error, then falls through to return whatever was collected before the
                // exception.
                ReportLogger.SendLogMessage("SameSearch: SearchJoin  " + tSought.Header + ") error: " + ex.Message);
            }

            return result;
        }
    }
}
