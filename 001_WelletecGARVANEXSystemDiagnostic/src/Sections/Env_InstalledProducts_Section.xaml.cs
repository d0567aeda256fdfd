/*
 * Fills a section tree from an INSTALLED_PRODUCTS object, with one collapsed header per product
 * sorted by product name. Each header gets a fixed set of property rows built through
 * BuildTreeView.BuildPropertyItem. A product's patches, sorted by display name, and its features,
 * kept in their given order and nested by Children, go under group nodes that exist only when the
 * product has any. Features not installed locally are still built but hidden. Comparison and
 * colouring are handed to the base class.
 */
using System.Collections.Generic;
using System.Linq;

using System.ComponentModel;

using System.Windows.Controls;


using Welletec.GARVANEX.SystemDiagnostic;
using Microsoft.Deployment.WindowsInstaller;


namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections
{
    /// <summary>
    /// Логика взаимодействия для Env_InstalledProducts_Section.xaml
    /// Раздел позволяет заполнить дерево разделов из объекта INSTALLED_PRODUCTS(информация о продуктах SELTERIA)
    /// </summary>
    public partial class Env_InstalledProducts_Section : SectionTemplate, IPaintTree
    {
        #region Конструкторы
        public Env_InstalledProducts_Section(Comparer _comparer) : base(_comparer)
        {
            InitializeComponent();

        }
        /// <summary>
        /// The context is cast with as, so an object of another type leaves DataContext null and
        /// BuildProducts adds nothing.
        /// </summary>
        public Env_InstalledProducts_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            this.DataContext = Context as INSTALLED_PRODUCTS;
            BuildProducts(this.DataContext);
        }
        #endregion


        #region Построение разделов
        private void BuildProducts(object Context)
        {
            if (Context != null)
            {
                INSTALLED_PRODUCTS pr = Context as INSTALLED_PRODUCTS;

                // An empty product list adds no nodes.
                if (pr.Items.Count > 0)
                {
                    foreach (INSTALLED_PRODUCT product in pr.Items.OrderBy(c => c.ProductName))
                    {
                        BuildProduct(product);
                    }
                }
            }
        }
        private void BuildProduct(object Context)
        {
            // Product header node: fundamental, collapsed, and holding the product object as its
            // DataContext.
            INSTALLED_PRODUCT pr = Context as INSTALLED_PRODUCT;
            TreeViewModel item = new TreeViewModel(pr.ProductName, itemDestination.HEADER_HEADER);
            item.DataContext = pr;
            item.Fundamental = true;
            item.IsExpanded = false;
            this.SectionTree.Add(item);


            // Only the product code and product name rows are marked fundamental; all other rows
            // pass false. The codes, version, bitness flag, language and both product-type flags
            // are turned into text with ToString.
            BuildTreeView.BuildPropertyItem(item, "Код продукта", pr.ProductCode.ToString(), true, true);
            BuildTreeView.BuildPropertyItem(item, "Код обновления", pr.UpgradeCode.ToString(), true);
            BuildTreeView.BuildPropertyItem(item, "Код пакета", pr.PackageCode.ToString(), true);
            BuildTreeView.BuildPropertyItem(item, "Название продукта", pr.ProductName, true, true);
            BuildTreeView.BuildPropertyItem(item, "Версия продукта", pr.ProductVersion.ToString(), true);
            BuildTreeView.BuildPropertyItem(item, "Разрядность дистрибутива", pr.IsX64.ToString(), true);
            // The install date uses a fixed day.month.year pattern with 24-hour time, while the
            // patch date below uses the default ToString.
            BuildTreeView.BuildPropertyItem(item, "Дата установки", pr.InstallDate.ToString("dd.MM.yyyy HH:mm:ss"), true);
            BuildTreeView.BuildPropertyItem(item, "Код языка", pr.Language.ToString(), true);
            BuildTreeView.BuildPropertyItem(item, "Локальный путь установки", pr.InstallLocation, true);
            BuildTreeView.BuildPropertyItem(item, "Путь к дистрибутиву", pr.InstallSource, true);
            BuildTreeView.BuildPropertyItem(item, "Является ли продуктом SELTERIA", pr.IsWelletecProduct.ToString(), true);
            BuildTreeView.BuildPropertyItem(item, "Является ли частью КОМПЛЕКСА", pr.IsWelletecComplexProduct.ToString(), true);
            BuildTreeView.BuildPropertyItem(item, "Расположение локального кэша пакета", pr.LocalPackage, true);
            BuildTreeView.BuildPropertyItem(item, "Под чьим управлением находится продукт", pr.ManagedBy, true);

            //Формирую информарцию о патчах
            if (pr.Patches.Items.Count > 0)
            {
                // The patch group is created only when there are patches. It holds the patch
                // collection as DataContext, starts collapsed, and gets its patches in
                // display-name order.
                TreeViewModel S_Patches = new TreeViewModel("Патчи", itemDestination.CONTEXT_HEADER_BASE);
                S_Patches.DataContext = pr.Patches;
                S_Patches.IsExpanded = false;
                item.Add(S_Patches);

                foreach (INSTALLED_PATCH patch in pr.Patches.Items.OrderBy(c => c.DisplayName))
                {
                    BuildPatch(S_Patches, patch);
                }
            }

            //Формирую информарцию о составе продукта
            if (pr.Features.Items.Count > 0)
            {
                // Features are added in collection order, unlike products and patches, and each is
                // built recursively with its children.
                TreeViewModel S_Features = new TreeViewModel("Состав продукта", itemDestination.CONTEXT_HEADER_BASE);
                S_Features.DataContext = pr.Features;
                S_Features.IsExpanded = false;
                item.Add(S_Features);

                foreach (INSTALLED_FEATURE feature in pr.Features.Items)
                {
                    BuildFeature(S_Features, feature);
                }
            }




        }
        private void BuildPatch(TreeViewModel ParentNode, object Context)
        {
            INSTALLED_PATCH pr = Context as INSTALLED_PATCH;
            // The patch header is built like the product header; only the display-name row is
            // marked fundamental.
            TreeViewModel item = new TreeViewModel(pr.DisplayName, itemDestination.HEADER_HEADER);
            item.DataContext = pr;
            item.Fundamental = true;
            item.IsExpanded = false;
            ParentNode.Add(item);


            BuildTreeView.BuildPropertyItem(item, "Код патча", pr.PatchCode.ToString(), true);
            BuildTreeView.BuildPropertyItem(item, "Название патча", pr.DisplayName, true, true);
            // Default ToString here follows the current culture's date format.
            BuildTreeView.BuildPropertyItem(item, "Дата установки", pr.InstallDate.ToString(), true);
            BuildTreeView.BuildPropertyItem(item, "Расположение локального кэша пакета", pr.LocalPackage, true);
            BuildTreeView.BuildPropertyItem(item, "Состояние патча", pr.State.ToString(), true);
            BuildTreeView.BuildPropertyItem(item, "Является ли патч устаревшим", pr.IsObsoleted.ToString(), true);
            BuildTreeView.BuildPropertyItem(item, "Заменен ли патч более новым патчем", pr.IsSuperseded.ToString(), true);
        }
        /// <summary>
        /// Recursion follows the feature hierarchy: each child becomes a node under its parent
        /// feature's node, so tree depth equals nesting depth.
        /// </summary>
        private void BuildFeature(TreeViewModel ParentNode, object Context)
        {
            INSTALLED_FEATURE pr = Context as INSTALLED_FEATURE;

            TreeViewModel item = new TreeViewModel(pr.Display, itemDestination.HEADER_HEADER);
            item.DataContext = pr;
            item.Fundamental = true;
            item.IsExpanded = false;
            // Only features whose state is Local are visible. The others stay in the tree as
            // collapsed nodes, and their children are still built.
            item.Visibility = (pr.State == InstallState.Local) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            ParentNode.Add(item);

            if (pr.Children.Count > 0)
            {
                foreach (INSTALLED_FEATURE feature in pr.Children)
                {
                    BuildFeature(item, feature);
                }
            }



        }
        #endregion



        #region Сравнение и окраска
        /// <summary>
        /// Delegates to the base comparison by destination with false as its flag.
        /// </summary>
        public void CompareAndPaint(object o1, object o2)
        {
            CompareAndPaintByDestination(o1, o2, false);
        }
        #endregion

    }
}
