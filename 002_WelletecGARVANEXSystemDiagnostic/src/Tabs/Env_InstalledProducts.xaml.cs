/*
 * Builds a collapsible WPF tree of the installed products in the global report App.SDReport, once,
 * when the control is constructed. BuildTree splits the products on their IsWelletecProduct flag
 * into at most two group nodes, the flagged group first and then the rest, each ordered by
 * ProductName. BuildProducts passes every product to BuildProduct, which adds a node holding
 * property rows (via BuildTreeView.BuildPropertyItemEquasion), then optional patch and feature
 * subtrees. BuildFeature recurses through feature children. Every node starts collapsed and keeps
 * its source object as DataContext.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System;
using System.Linq;
using System.Windows.Controls;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop.Tabs
{
    /// <summary>
    /// Логика взаимодействия для Env_InstalledProducts.xaml
    /// </summary>
    public partial class Env_InstalledProducts : UserControl
    {
        public Env_InstalledProducts()
        {
            // InitializeComponent assigns the XAML-declared Tree field, so it has to run before
            // BuildTree, which would otherwise receive null.
            InitializeComponent();

            // Дерево установленных продуктов
            BuildTree(Tree, App.SDReport.Environment.InstalledProducts);
        }

        /// <summary>
        /// Context is cast to INSTALLED_PRODUCTS. Grouping on a bool yields at most two groups,
        /// keyed true and false. For example, three products with one flagged give a flagged node
        /// with one child, followed by an "other products" node with two children.
        /// </summary>
        private void BuildTree(TreeView Tree, object Context)
        {
            var items = (Context as INSTALLED_PRODUCTS).Items.GroupBy(c => c.IsWelletecProduct);
            // The group node is created only when a true-keyed group exists, so a report without
            // flagged products shows just the second node.
            if (items.Count(c => c.Key) > 0)
            {
                //Дерево Основных продуктов SELTERIA
                TreeViewItem NodeWelletecProducts = null;
                // First cannot miss here because the Count check above found the group. The
                // ordered sequence is later turned into a List because BuildProducts reads its
                // object argument as List<INSTALLED_PRODUCT>.
                var Welletec = items.First(c => c.Key).OrderBy(c => c.ProductName);
                var welletec = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
                // The pack URI loads the group icon from the Images folder in the application's
                // own resources.
                welletec.Children.Add(new Image() { Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/Images/InstalledProductsGroup.png")) });
                welletec.Children.Add(new TextBlock() { Text = "Продукты SELTERIA" });
                // The header is a horizontal panel with an icon and a caption rather than plain
                // text. The DataContext keeps the ordered product sequence for bindings on the
                // node.
                NodeWelletecProducts = new TreeViewItem() { DataContext = Welletec, Header = welletec, IsExpanded = false };
                // Строим подветку
                BuildProducts(NodeWelletecProducts, Welletec.ToList());

                // The group node is attached to the tree only after all of its product children
                // have been built.
                Tree.Items.Add(NodeWelletecProducts);
            }

            // This mirrors the flagged branch for products whose flag is false, using the same
            // group icon.
            if (items.Count(c => !c.Key) > 0)
            {
                TreeViewItem NodeProducts = null;
                var products = items.First(c => !c.Key).OrderBy(c => c.ProductName);
                var others = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
                others.Children.Add(new Image() { Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/Images/InstalledProductsGroup.png")) });
                others.Children.Add(new TextBlock() { Text = "Остальные продукты" });
                NodeProducts = new TreeViewItem() { DataContext = products, Header = others, IsExpanded = false };
                // Строим дерево
                BuildProducts(NodeProducts, products.ToList());

                Tree.Items.Add(NodeProducts);
            }
        }

        /// <summary>
        /// Does nothing for a null Context or an empty list, which leaves the group node with only
        /// its header. Products are sorted by ProductName again here, so the caller's order stays
        /// the same.
        /// </summary>
        private void BuildProducts(TreeViewItem ParentItem, object Context)
        {
            if (Context != null)
            {
                var Products = Context as System.Collections.Generic.List<INSTALLED_PRODUCT>;
                if (Products.Count > 0)
                {
                    foreach (var Product in Products.OrderBy(c => c.ProductName))
                        BuildProduct(ParentItem, Product);
                }
            }
        }

        /// <summary>
        /// Child order under a product node is the property rows first, then "Патчи", then "Состав
        /// продукта". A null ProductName shows as empty header text.
        /// </summary>
        private void BuildProduct(TreeViewItem ParentItem, object Context)
        {
            INSTALLED_PRODUCT Product = Context as INSTALLED_PRODUCT;

            var head = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
            head.Children.Add(new Image() { Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/Images/InstalledProduct.png")) });
            head.Children.Add(new TextBlock() { Text = Product.ProductName ?? "" });


            TreeViewItem ProductNode = new TreeViewItem() { DataContext = Product, Header = head, IsExpanded = false };
            // The product node is attached before its property rows are added. Rows and subnodes
            // appear in the order of the calls below.
            ParentItem.Items.Add(ProductNode);

            // Парараметры
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Код продукта", Product.ProductCode.ToString());
            // The code values are converted with ToString. Each call adds one "label = value" row
            // under ProductNode.
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Код обновления", Product.UpgradeCode.ToString());
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Код пакета", Product.PackageCode.ToString());
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Навзвание продукта", Product.ProductName);
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Версия продукта", Product.ProductVersion.ToString());
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Разрядность дистрибутива", Product.IsX64.ToString());
            // The install date is formatted explicitly as two-digit day and month, four-digit year
            // and a 24-hour time, so it does not depend on the current culture format.
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Дата установки", Product.InstallDate.ToString("dd.MM.yyyy HH:mm:ss"));
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Код языка", Product.Language.ToString());
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Локальный путь установки", Product.InstallLocation);
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Путь к дистрибутиву", Product.InstallSource);
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Является ли продуктом SELTERIA", Product.IsWelletecProduct.ToString());
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Является ли частью КОМПЛЕКСА", Product.IsWelletecComplexProduct.ToString());
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Расположение локального кэша пакета", Product.LocalPackage);
            BuildTreeView.BuildPropertyItemEquasion(ProductNode, "Под чьим усправлением находится продукт", Product.ManagedBy);

            // Патчи
            if (Product.Patches.Items.Count > 0)
            {
                // The patches node is created only when at least one patch exists. Its header is a
                // plain string without an icon, and the patches are listed by DisplayName.
                TreeViewItem PatchesNode = null;
                PatchesNode = new TreeViewItem() { DataContext = Product.Patches, Header = "Патчи", IsExpanded = false };
                ProductNode.Items.Add(PatchesNode);
                foreach (var Patch in Product.Patches.Items.OrderBy(c => c.DisplayName))
                    BuildPatch(PatchesNode, Patch);
            }

            // Состав продукта
            if (Product.Features.Items.Count > 0)
            {
                // The features node is likewise created only when features exist, with an icon
                // header. Only the top-level features are sorted, by Display.
                TreeViewItem FeaturesNode = null;
                var features = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
                features.Children.Add(new Image() { Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/Images/InstalledProductTree.png")) });
                features.Children.Add(new TextBlock() { Text = "Состав продукта" });
                FeaturesNode = new TreeViewItem() { DataContext = Product.Features, Header = features, IsExpanded = false };
                ProductNode.Items.Add(FeaturesNode);
                foreach (var Feature in Product.Features.Items.OrderBy(c => c.Display))
                    BuildFeature(FeaturesNode, Feature);
            }

        }

        /// <summary>
        /// Adds one patch node, headed by an icon and DisplayName (empty when null), with seven
        /// property rows beneath it.
        /// </summary>
        private void BuildPatch(TreeViewItem ParentNode, object Context)
        {
            INSTALLED_PATCH Patch = Context as INSTALLED_PATCH;

            var head = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
            head.Children.Add(new Image() { Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/Images/InstalledPatch.png")) });
            head.Children.Add(new TextBlock() { Text = Patch.DisplayName ?? "" });
            TreeViewItem PatchNode = new TreeViewItem() { DataContext = Patch, Header = head, IsExpanded = false };
            ParentNode.Items.Add(PatchNode);
            // Парараметры
            BuildTreeView.BuildPropertyItemEquasion(PatchNode, "Код патча", Patch.PatchCode.ToString());
            BuildTreeView.BuildPropertyItemEquasion(PatchNode, "Название патча", Patch.DisplayName);
            // Unlike the product date, the patch install date uses the default ToString
            // formatting.
            BuildTreeView.BuildPropertyItemEquasion(PatchNode, "Дата установки", Patch.InstallDate.ToString());
            BuildTreeView.BuildPropertyItemEquasion(PatchNode, "Расположение локального кэша пакета", Patch.LocalPackage);
            BuildTreeView.BuildPropertyItemEquasion(PatchNode, "Состояние патча", Patch.State.ToString());
            BuildTreeView.BuildPropertyItemEquasion(PatchNode, "Является ли патч устаревшим", Patch.IsObsoleted.ToString());
            BuildTreeView.BuildPropertyItemEquasion(PatchNode, "Заменен ли патч более новым патчем", Patch.IsSuperseded.ToString());
        }

        /// <summary>
        /// Adds a node for the feature and recurses into each child, so the tree mirrors the
        /// nesting of Feature.Children. Recursion stops at features with no children. Child
        /// features keep their collection order and are not sorted.
        /// </summary>
        private void BuildFeature(TreeViewItem ParentNode, object Context)
        {
            INSTALLED_FEATURE Feature = Context as INSTALLED_FEATURE;

            var head = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
            head.Children.Add(new Image() { Source = new System.Windows.Media.Imaging.BitmapImage(new System.Uri("pack://application:,,,/Images/InstalledProductFeatureChecked.png")) });
            head.Children.Add(new TextBlock() { Text = Feature.Display ?? "" });
            TreeViewItem FeatureNode = new TreeViewItem() { DataContext = Feature, Header = head, IsExpanded = false };
            ParentNode.Items.Add(FeatureNode);

            foreach (var child in Feature.Children)
            {
                BuildFeature(FeatureNode, child);
            }
        }
    }
}
