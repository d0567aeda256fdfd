/*
 * Builds the installed programs branch from an INSTALLED_PRODUCTS container. The constructor walks
 * its Items collection, and AddProduct turns each INSTALLED_PRODUCT into a node named after the
 * product with fourteen leaves. Nine of those values are converted to text with ToString before
 * they reach the leaf, and the install date uses a fixed pattern. A null container leaves the
 * branch empty.
 */
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Env
{
    /// <summary>
    /// Продукты
    /// </summary>
    public class NewTreeModelEnvirontProducts : NewTreeModelBase
    {
        /// <summary>
        /// Установленные программы
        /// </summary>
        public NewTreeModelEnvirontProducts(INSTALLED_PRODUCTS products) : base("Установленные программы", "", "Установленные программы", false)
        {
            if (products != null)
            {
                // The capacity comes from Items.Count, one child per product, and children follow
                // the order of Items.
                SetCapacityChild(products.Items.Count);

                foreach (INSTALLED_PRODUCT product in products.Items)
                {
                    AddChild(AddProduct(product));
                }
            }
        }

        /// <summary>
        /// Создать данные о продукте
        /// </summary>
        private NewTreeModelBase AddProduct(INSTALLED_PRODUCT product)
        {
            NewTreeModelBase productModel = new NewTreeModelBase(product.ProductName, "", "Установленные программы");
            // Fourteen equals the number of AddChild calls below.
            productModel.SetCapacityChild(14);
            // These ToString calls run on the values themselves, so a null reference in any of
            // them would throw. The string properties further down are passed as they are.
            productModel.AddChild(new NewTreeModelBase("Код продукта", product.ProductCode.ToString(), "Установленные программы"));
            productModel.AddChild(new NewTreeModelBase("Код обновления", product.UpgradeCode.ToString(), "Установленные программы"));
            productModel.AddChild(new NewTreeModelBase("Код пакета", product.PackageCode.ToString(), "Установленные программы"));
            productModel.AddChild(new NewTreeModelBase("Название продукта", product.ProductName, "Установленные программы"));
            productModel.AddChild(new NewTreeModelBase("Версия продукта", product.ProductVersion.ToString(), "Установленные программы"));
            productModel.AddChild(new NewTreeModelBase("Разрядность дистрибутива", product.IsX64.ToString(), "Установленные программы"));
            // The install date is written with a fixed day.month.year hour:minute:second pattern
            // on a 24-hour clock, rather than the default date format.
            productModel.AddChild(new NewTreeModelBase("Дата установки", product.InstallDate.ToString("dd.MM.yyyy HH:mm:ss"), "Установленные программы"));
            productModel.AddChild(new NewTreeModelBase("Код языка", product.Language.ToString(), "Установленные программы"));
            productModel.AddChild(new NewTreeModelBase("Локальный путь установки", product.InstallLocation, "Установленные программы"));
            productModel.AddChild(new NewTreeModelBase("Путь к дистрибутиву", product.InstallSource, "Установленные программы"));
            productModel.AddChild(new NewTreeModelBase("Является ли продуктом АСКОН", product.IsWelletecProduct.ToString(), "Установленные программы"));
            productModel.AddChild(new NewTreeModelBase("Является ли частью КОМПЛЕКСА", product.IsWelletecComplexProduct.ToString(), "Установленные программы"));
            productModel.AddChild(new NewTreeModelBase("Расположение локального кэша пакета", product.LocalPackage, "Установленные программы"));
            productModel.AddChild(new NewTreeModelBase("Под чьим управлением находится продукт", product.ManagedBy, "Установленные программы"));

            return productModel;
        }
    }
}
