/*
 * Builds the installed-products tree for the view. The constructor only stores the report's
 * product list and an empty Children collection; the tree is built when LoadCommand runs load.
 * load builds two group nodes on a pool thread and assigns the finished collection to Children in
 * one step. AddProducts fills each group with product nodes, and GetProductPatches and
 * GetProductFeatures add branches under each product, with BuildFeatures recursing through child
 * features.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
    public class InstalledProductsVM : ObservableValidator
    {
        /// <summary>
        /// Read by AddProducts on each load, so a new Products value shows only after the next
        /// load.
        /// </summary>
        private INSTALLED_PRODUCTS products;

        public INSTALLED_PRODUCTS Products
        {
            get => products;
            set => SetProperty(ref products, value);
        }

        private ObservableCollection<FeaturesTreeItem> children;

        public ObservableCollection<FeaturesTreeItem> Children
        {
            get => children;
            set => SetProperty(ref children, value);
        }

        /// <summary>
        /// Children stays empty until this command has run at least once.
        /// </summary>
        public IAsyncRelayCommand LoadCommand { get; set; }

        public InstalledProductsVM(ReportVM reportVM)
        {
            #region Commands

            // With default options the toolkit reports CanExecute false while a load is still
            // pending.
            LoadCommand = new AsyncRelayCommand(load);

            #endregion

            Products = reportVM.Report.Environment.InstalledProducts;

            // An empty collection rather than null gives bindings something to show before load
            // assigns the built tree.
            Children = new ObservableCollection<FeaturesTreeItem>();
        }

        private async Task load()
        {
            // The whole tree is built into a new local collection on a pool thread, and Children
            // is assigned only after the await, so no collection already bound to the view is
            // changed from that thread.
            Children = await Task.Run(() =>
            {
                // This local shadows the field of the same name; the field changes only through
                // the Children assignment.
                var children = new ObservableCollection<FeaturesTreeItem>();

                // Index 0 is the group of products flagged IsWelletecProduct;
                // AddProducts(children[0], ...) relies on this add order.
                children.Add(new FeaturesTreeItem() { Text = "Продукты SELTERIA", Icon = InstallTreeIcon.Group, Expanded = true });

                AddProducts(children[0], true);

                // The flag is either true or false, so each product lands in exactly one of the
                // two groups; this group starts collapsed.
                children.Add(new FeaturesTreeItem() { Text = "Остальные продукты", Icon = InstallTreeIcon.Group });

                AddProducts(children[1], false);

                return children;
            });
        }

        /// <summary>
        /// Adds one node per product whose IsWelletecProduct equals the flag, sorted by ProductName,
        /// each with fixed detail rows followed by patches and then features.
        /// </summary>
        private void AddProducts(FeaturesTreeItem item, bool isWelletecProduct)
        {
            // ToList materialises the filtered, name-sorted products for ForEach; e.g. with Beta
            // and Alpha flagged true and Gamma false, the true call adds Alpha then Beta, and the
            // false call adds Gamma.
            Products.Items.Where(c => c.IsWelletecProduct == isWelletecProduct).OrderBy(c => c.ProductName).ToList().ForEach(p =>
            {
                // Text joins name and version with a space, e.g. name X and version 1.2 give "X
                // 1.2"; the Product and Feature links stay unset.
                var product = new FeaturesTreeItem() { Text = $"{p.ProductName} {p.ProductVersion}", Icon = InstallTreeIcon.Product };

                // All fifteen rows are added for every product; a null value interpolates as empty
                // text.
                product.Children.Add(new FeaturesTreeItem() { Text = $"Версия = {p.ProductVersion}", Icon = InstallTreeIcon.Empty });
                product.Children.Add(new FeaturesTreeItem() { Text = $"Код продукта = {p.ProductCode}", Icon = InstallTreeIcon.Empty });
                product.Children.Add(new FeaturesTreeItem() { Text = $"Код обновления = {p.UpgradeCode}", Icon = InstallTreeIcon.Empty });
                product.Children.Add(new FeaturesTreeItem() { Text = $"Код пакета = {p.PackageCode}", Icon = InstallTreeIcon.Empty });
                product.Children.Add(new FeaturesTreeItem() { Text = $"Название продукта = {p.ProductName}", Icon = InstallTreeIcon.Empty });
                product.Children.Add(new FeaturesTreeItem() { Text = $"Версия продукта = {p.ProductVersion}", Icon = InstallTreeIcon.Empty });
                product.Children.Add(new FeaturesTreeItem() { Text = $"Разрядность дистрибутива = {p.IsX64}", Icon = InstallTreeIcon.Empty });
                // Uses a fixed day-first pattern, while the patch rows use the date value's
                // default string form.
                product.Children.Add(new FeaturesTreeItem() { Text = $"Дата установки = {p.InstallDate.ToString("dd.MM.yyyy HH:mm:ss")}", Icon = InstallTreeIcon.Empty });
                product.Children.Add(new FeaturesTreeItem() { Text = $"Код языка = {p.Language}", Icon = InstallTreeIcon.Empty });
                product.Children.Add(new FeaturesTreeItem() { Text = $"Локальный путь установки = {p.InstallLocation}", Icon = InstallTreeIcon.Empty });
                product.Children.Add(new FeaturesTreeItem() { Text = $"Путь к дистрибутиву = {p.InstallSource}", Icon = InstallTreeIcon.Empty });
                product.Children.Add(new FeaturesTreeItem() { Text = $"Является ли продуктом SELTERIA = {p.IsWelletecProduct}", Icon = InstallTreeIcon.Empty });
                product.Children.Add(new FeaturesTreeItem() { Text = $"Является ли частью КОМПЛЕКСА = {p.IsWelletecComplexProduct}", Icon = InstallTreeIcon.Empty });
                product.Children.Add(new FeaturesTreeItem() { Text = $"Расположение локального кэша пакета = {p.LocalPackage}", Icon = InstallTreeIcon.Empty });
                product.Children.Add(new FeaturesTreeItem() { Text = $"Под чьим управлением находится продукт = {p.ManagedBy}", Icon = InstallTreeIcon.Empty });

                GetProductPatches(p, product);
                GetProductFeatures(p, product);

                item.Children.Add(product);
            });
        }

        /// <summary>
        /// Adds the patches branch only when the product has at least one patch; each patch node
        /// gets seven detail rows and is placed in DisplayName order.
        /// </summary>
        private void GetProductPatches(INSTALLED_PRODUCT product, FeaturesTreeItem item)
        {
            // OrderBy is deferred, so Count() and the foreach below each enumerate and sort the
            // patch list.
            var installedPatches = product.Patches.Items.OrderBy(c => c.DisplayName);

            if (installedPatches.Count() > 0)
            {
                var patchesItem = new FeaturesTreeItem() { Text = "Патчи", Icon = InstallTreeIcon.Empty };
                item.Children.Add(patchesItem);

                foreach (var currentPatch in installedPatches)
                {
                    var patchItem = new FeaturesTreeItem()
                    {
                        Text = currentPatch.DisplayName,
                        Icon = InstallTreeIcon.Patch
                    };

                    // Replaces the node's default empty Children with a prefilled collection
                    // before the node is attached.
                    patchItem.Children = new ObservableCollection<FeaturesTreeItem>()
                    {
                       new FeaturesTreeItem() { Text = $"Код патча = {currentPatch.PatchCode}", Icon = InstallTreeIcon.Empty },
                       new FeaturesTreeItem() { Text = $"Название патча = {currentPatch.DisplayName}", Icon = InstallTreeIcon.Empty },
                       new FeaturesTreeItem() { Text = $"Дата установки = {currentPatch.InstallDate}", Icon = InstallTreeIcon.Empty },
                       new FeaturesTreeItem() { Text = $"Расположение локального кэша пакета = {currentPatch.LocalPackage}", Icon = InstallTreeIcon.Empty },
                       new FeaturesTreeItem() { Text = $"Состояние патча = {currentPatch.State}", Icon = InstallTreeIcon.Empty },
                       new FeaturesTreeItem() { Text = $"Является ли патч устаревшим = {currentPatch.IsObsoleted}", Icon = InstallTreeIcon.Empty },
                       new FeaturesTreeItem() { Text = $"Заменен ли патч более новым патчем = {currentPatch.IsSuperseded}", Icon = InstallTreeIcon.Empty }
                    };

                    patchesItem.Children.Add(patchItem);
                }
            }
        }

        private void GetProductFeatures(INSTALLED_PRODUCT product, FeaturesTreeItem item)
        {
            // Root features are those whose ParentName is null or empty, taken in Display order.
            var rootFeatures = product.Features.Items.Where(c => string.IsNullOrEmpty(c.ParentName)).OrderBy(c => c.Display);

            // The branch is added if any root is Local; e.g. roots in states Absent and Local give
            // the branch, but BuildFeatures then adds only the Local one.
            if (rootFeatures.Where(c => c.State == Microsoft.Deployment.WindowsInstaller.InstallState.Local).Count() > 0)
            {
                var featuresTreeItem = new FeaturesTreeItem() { Text = "Состав продукта", Icon = InstallTreeIcon.Empty };
                item.Children.Add(featuresTreeItem);

                foreach (var currentFeature in rootFeatures)
                {
                    BuildFeatures(currentFeature, featuresTreeItem);
                }
            }
        }

        /// <summary>
        /// Adds a checked node for a feature only when its state is Local, then recurses into its
        /// children in Display order beneath that node. Any other state adds nothing, and its
        /// descendants are not visited even if they are Local.
        /// </summary>
        private void BuildFeatures(INSTALLED_FEATURE feature, FeaturesTreeItem item)
        {
            if (feature.State == Microsoft.Deployment.WindowsInstaller.InstallState.Local)
            {
                var parentItem = new FeaturesTreeItem()
                {
                    Text = feature.Display,
                    Icon = InstallTreeIcon.CheckedFeature
                };

                item.Children.Add(parentItem);

                // Recursion ends at features with no children or at features that are not Local.
                if (feature.Children.Count > 0)
                {
                    foreach (var currentFeature in feature.Children.OrderBy(c => c.Display))
                    {
                        BuildFeatures(currentFeature, parentItem);
                    }
                }
            }
        }
    }
}
