/*
 * Builds a WPF tree of installed products from a view model taken from the application's service
 * provider, and lets a search feature find and jump to nodes in that tree. The constructor
 * resolves the view model, makes it the DataContext and passes its Products to BuildTree, which
 * splits the items into root groups by IsWelletecProduct. BuildProduct fills each product node
 * with property rows through BuildTreeView, then adds optional patch and feature branches;
 * features recurse through their children. GetSearchResultData flattens the finished tree into
 * searchable rows, and Reflect takes one of those rows back to its node, so search works over the
 * nodes built at construction.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Views
{
    /// <summary>
    /// Interaction logic for Env_InstalledProducts.xaml
    /// </summary>
    public partial class Env_InstalledProducts : UserControl, ISearched
    {
        public Env_InstalledProducts()
        {
            InitializeComponent();

            // DataContext must be set before BuildTree runs, because ViewModel reads the view
            // model back from it; if GetService returns null, the null-conditional passes null and
            // BuildTree returns at once, leaving the tree empty.
            this.DataContext = App.Current.Services.GetService<InstalledProductsVM>();   
            BuildTree(InstallView, ViewModel?.Products);
        }

        /// <summary>
        /// The view model is not kept in a field: each read casts the current DataContext, so the
        /// property reflects whatever DataContext holds at the time of the call.
        /// </summary>
        public InstalledProductsVM ViewModel
        {
            get { return (InstalledProductsVM)this.DataContext; }
        }
        private void BuildTree(TreeView Tree, Object Context)
        {
            #region Проверка данных
            if (Context == null) return;
            // Context arrives as Object; the as cast recovers the product collection.
            INSTALLED_PRODUCTS? Mass = Context as INSTALLED_PRODUCTS;
            #endregion

            TreeViewItem? tv = null;
            // Grouping on a boolean gives at most two groups, keyed true and false. GroupBy is
            // deferred, so each Count and First call below runs the grouping over Items again.
            IEnumerable<IGrouping<Boolean, INSTALLED_PRODUCT>>? list = Mass?.Items?.GroupBy(c => c.IsWelletecProduct);
            // This root is added only when a true group exists. For example, items flagged true,
            // false, true give a true group of two and a false group of one, so the tree gets two
            // roots in that order.
            if(list.Count(c=>c.Key) > 0)
            {

                // The sorted sequence becomes the root's DataContext. BuildProducts receives a
                // materialized list of it and sorts by ProductName once more.
                IOrderedEnumerable<INSTALLED_PRODUCT>? data = list.First(c => c.Key).OrderBy(c => c.ProductName);
                #region Содержимое корневого пункта дерева
                StackPanel sp = new StackPanel
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal
                };
                sp.Children.Add(new Image
                {
                    Source = new BitmapImage(new Uri(@"pack://application:,,,/Images/InstalledProductsGroup.png"))
                });
                sp.Children.Add(new TextBlock
                {
                    Name = "Header",
                    Text = "Продукты SELTERIA"
                });
                #endregion
                tv = new TreeViewItem
                {
                    DataContext = data,
                    Header = sp,
                    IsExpanded = false
                };
                // Product children are attached while the root is still detached; the root joins
                // the tree afterwards.
                BuildProducts(tv, data.ToList());

                Tree.Items.Add(tv);
                // Only this first group is expanded, and only after it has joined the tree; the
                // tree then takes focus. The second group stays collapsed.
                tv.IsExpanded = true;
                Tree.Focus(); 
            }

            // The second root collects products whose flag is false. It is added after the first,
            // so when both groups exist it always sits below it.
            if (list.Count(c => !c.Key) > 0)
            {
                IOrderedEnumerable<INSTALLED_PRODUCT>? data = list.First(c => !c.Key).OrderBy(c => c.ProductName);
                #region Содержимое корневого пункта дерева
                StackPanel sp = new StackPanel
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal
                };
                sp.Children.Add(new Image
                {
                    Source = new BitmapImage(new Uri(@"pack://application:,,,/Images/InstalledProductsGroup.png"))
                });
                sp.Children.Add(new TextBlock
                {
                    Name = "Header",
                    Text = "Остальные продукты"
                });
                #endregion
                tv = new TreeViewItem
                {
                    DataContext = data,
                    Header = sp,
                    IsExpanded = false
                };
                BuildProducts(tv, data.ToList());

                Tree.Items.Add(tv);
            }
        }
        /// <summary>
        /// Takes the list as Object, casts it back and adds one child node per product, in
        /// ProductName order.
        /// </summary>
        private void BuildProducts(TreeViewItem ParentItem, Object Context)
        {
            #region Проверка данных
            if (Context == null) return;
            List<INSTALLED_PRODUCT>? Mass = Context as List<INSTALLED_PRODUCT>;
            // An empty list returns here, so the parent gets no product children.
            if (Mass.Count == 0) return;
            #endregion
            foreach (INSTALLED_PRODUCT item in Mass.OrderBy(c=>c.ProductName))
            {
                this.BuildProduct(ParentItem, item);
            }
        }
        /// <summary>
        /// Creates one product node and attaches it to ParentItem before filling it. It then adds
        /// the fixed property rows in the order written, followed by a patch branch and a feature
        /// branch when the product has any.
        /// </summary>
        private void BuildProduct(TreeViewItem ParentItem, Object Context)
        {
            INSTALLED_PRODUCT? mass = Context as INSTALLED_PRODUCT;

            #region Содержимое пункта дерева
            StackPanel sp = new StackPanel
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal
            };
            sp.Children.Add(new Image
            {
                Source = new BitmapImage(new Uri(@"pack://application:,,,/Images/InstalledProduct.png"))
            });
            sp.Children.Add(new TextBlock
            {
                Name = "Header",
                Text = mass.ProductName ?? ""
            });
            #endregion
            TreeViewItem tv = new TreeViewItem
            {
                DataContext = mass,
                Header = sp,
                IsExpanded = false
            };
            // Rows appear under the node in the order of the calls below, because each call adds
            // to tv after it has joined its parent.
            ParentItem.Items.Add(tv);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Код продукта", mass.ProductCode.ToString(), true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Код обновления", mass.UpgradeCode.ToString(), true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Код пакета", mass.PackageCode.ToString(), true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Название продукта", mass.ProductName, true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Версия продукта", mass.ProductVersion.ToString(), true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Разрядность дистрибутива", mass.IsX64.ToString(), true, null);
            // The explicit pattern gives a two-digit day and month, a four-digit year and a
            // 24-hour clock. The patch date in BuildPatch uses the default ToString, which follows
            // the current culture, so the two dates can be shown in different forms.
            BuildTreeView.BuildPropertyItemEquasion(tv, "Дата установки", mass.InstallDate.ToString("dd.MM.yyyy HH:mm:ss"), true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Код языка", mass.Language.ToString(), true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Локальный путь установки", mass.InstallLocation, true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Путь к дистрибутиву", mass.InstallSource, true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Является ли продуктом SELTERIA", mass.IsWelletecProduct.ToString(), true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Является ли частью КОМПЛЕКСА", mass.IsWelletecComplexProduct.ToString(), true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Расположение локального кэша пакета", mass.LocalPackage, true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Под чьим управлением находится продукт", mass.ManagedBy, true, null);
            // The patch branch is created only when patches exist, so products without patches
            // show no empty branch. Its header is plain text, unlike the feature branch, which has
            // an icon.
            if (mass.Patches.Items.Count > 0)  
            {
                TreeViewItem tvp = new TreeViewItem
                {
                    DataContext = mass.Patches,
                    Header = "Патчи",
                    IsExpanded = false
                };
                tv.Items.Add(tvp);

                // Patches are listed by DisplayName.
                foreach (INSTALLED_PATCH item in mass.Patches.Items.OrderBy(c => c.DisplayName))
                {
                    this.BuildPatch(tvp, item);
                }
            }
            // As with patches, the feature branch appears only when the product has at least one
            // feature.
            if (mass.Features.Items.Count > 0)  
            {
                #region Заголовок
                StackPanel sp1 = new StackPanel
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal
                };
                sp1.Children.Add(new Image
                {
                    Source = new BitmapImage(new Uri(@"pack://application:,,,/Images/InstalledProductTree.png"))
                });
                sp1.Children.Add(new TextBlock
                {
                    Name = "Header",
                    Text = "Состав продукта"
                });
                #endregion
                TreeViewItem tvf = new TreeViewItem
                {
                    DataContext = mass.Features,
                    Header = sp1,
                    IsExpanded = false
                };
                tv.Items.Add(tvf);

                // Only the top-level features are iterated here; nested ones are added by
                // BuildFeature's recursion.
                foreach (INSTALLED_FEATURE item in mass.Features.Items.OrderBy(c => c.Display))
                {
                    this.BuildFeature(tvf, item);
                }
            }
        }
        /// <summary>
        /// Builds one patch node under ParentNode with a name header and seven property rows, in
        /// the order written.
        /// </summary>
        private void BuildPatch(TreeViewItem ParentNode, Object Context)
        {
            INSTALLED_PATCH? item = Context as INSTALLED_PATCH;

            #region Содержимое пункта дерева
            StackPanel sp = new StackPanel
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal
            };
            sp.Children.Add(new Image
            {
                Source = new BitmapImage(new Uri(@"pack://application:,,,/Images/InstalledPatch.png"))
            });
            sp.Children.Add(new TextBlock
            {
                Name = "Header",
                Text = item.DisplayName ?? ""
            });
            #endregion
            TreeViewItem tv = new TreeViewItem
            {
                DataContext = item,
                Header = sp,
                IsExpanded = false
            };
            ParentNode.Items.Add(tv); 
            BuildTreeView.BuildPropertyItemEquasion(tv, "Код патча", item.PatchCode.ToString(), true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Название патча", item.DisplayName, true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Дата установки", item.InstallDate.ToString(), true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Расположение локального кэша пакета", item.LocalPackage, true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Состояние патча", item.State.ToString(), true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Является ли патч устаревшим", item.IsObsoleted.ToString(), true, null);
            BuildTreeView.BuildPropertyItemEquasion(tv, "Заменен ли патч более новым патчем", item.IsSuperseded.ToString(), true, null);
        }
        /// <summary>
        /// Adds a node for the feature and then recurses into its Children, so the depth of the
        /// subtree matches the depth of the feature hierarchy.
        /// </summary>
        private void BuildFeature(TreeViewItem ParentNode, Object Context)
        {
            INSTALLED_FEATURE? item = Context as INSTALLED_FEATURE;

            #region Содержимое пункта дерева
            StackPanel sp = new StackPanel
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal
            };
            sp.Children.Add(new Image
            {
                Source = new BitmapImage(new Uri(@"pack://application:,,,/Images/InstalledProductFeatureChecked.png"))
            });
            sp.Children.Add(new TextBlock
            {
                Name = "Header",
                Text = item.Display ?? ""
            });
            #endregion
            TreeViewItem tv = new TreeViewItem
            {
                DataContext = item,
                Header = sp,
                IsExpanded = false,
                Visibility = item.State == Microsoft.Deployment.WindowsInstaller.InstallState.Local ? Visibility.Visible: Visibility.Collapsed
            };
            ParentNode.Items.Add(tv);
            // Each child goes through the same rule, so a locally installed child under a
            // non-local parent is still hidden by its collapsed ancestor.
            foreach (INSTALLED_FEATURE subitem in item.Children)
            {
                BuildFeature(tv, subitem);
            }
        }

        #region Поиск
        /// <summary>
        /// Matching ignores case because both the query and each node value are upper-cased.
        /// BuildTreeTable flattens the tree starting from the root items, with no parent, an empty
        /// path and level zero.
        /// </summary>
        public SearchResultContainer GetSearchResultData(string text)
        {
            text = text.ToUpper();
            SearchResultContainer data = new SearchResultContainer();
            List<TreeSearchItem> TreeTable = TreeSearchItem.BuildTreeTable(InstallView.Items, null, "", 0);
            // Every flattened entry whose value contains the query gets Suit set. An empty query
            // matches every entry, because Contains with an empty string is true.
            TreeTable.Where(t => t.Value.ToUpper().Contains(text)).ToList().ForEach(s => s.Suit = true);
            foreach (TreeSearchItem item in TreeTable.Where(t => t.Suit).ToList())
            {
                // For each match, the value of the ancestor one level up is passed with the
                // matched node, its path and its own value into a result row.
                TreeSearchItem prnt = item.GetAncestor(1);
                data.Data.Add(
                    new SearchResultRow(item.tvItem, prnt.Value, "", "", "", item.Path, item.Value)
                );
            }
            GC.Collect();

            // Renumeric runs only after all rows have been added; the header for the first data
            // column is then set to "Продукт".
            data.Renumeric();
            data.Data1Show = true;
            data.Header1 = "Продукт";
            return data;
        }
        /// <summary>
        /// Navigates from a search row back to its node. TableRowContext carries the TreeViewItem
        /// placed there by GetSearchResultData, so a row without it cannot be followed.
        /// </summary>
        public void Reflect(SearchResultRow row, String text = "")
        {
            if (row == null) return;
            if (row.TableRowContext == null)
            {
                MessageBox.Show("Строка потеряна");
                return;
            }
            Boolean find = false;

            // Any exception during navigation is swallowed; find then stays false, and the message
            // below reports the row's PropValue instead.
            try
            {
                TreeViewItem tvItem = row.TableRowContext as TreeViewItem;
                // Ancestors are expanded first so the node is visible before it is scrolled into
                // view and selected.
                TreeSearchItem.ExpandParent(tvItem);
                tvItem.BringIntoView();
                tvItem.IsSelected = true;
                find = true;
                InstallView.Focus();
            }
            catch { }

            if (!find)
            {
                MessageBox.Show("не удается перейти к элементу " + row.PropValue);
            }
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
