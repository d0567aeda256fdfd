using System.Collections.Generic;
using System.Linq;
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.Env
{
    /// <summary>
    /// Логика взаимодействия для Env_Registry_Section.xaml
    /// </summary>
    public partial class Env_Registry_Section : SectionTemplate, IPaintTree
    {
        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public Env_Registry_Section(Comparer _comparer) : base(_comparer) => InitializeComponent();

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        public Env_Registry_Section(Comparer _comparer, object Context) : this(_comparer)
        {
            // Two context types are accepted. RegistryInfo builds the support branches, and a
            // single RegistryKeyInfo builds one key tree. Any other type leaves the tree empty.
            this.DataContext = Context;
            
            // Строим дерево по входному контексту
            // В случае, если входной контекст - это RegistryInfo
            if (Context is RegistryInfo)
                BuildWelletecAppRegistry();
            // Если входной контекст - это RegistryKeyInfo
            else if (Context is RegistryKeyInfo)
            {
                RegistryKeyInfo RegKey = (Context as RegistryKeyInfo);
                // Tag 0 marks this root as depth zero.
                TreeViewModel Tree = new TreeViewModel("Реестр", itemDestination.root)
                {
                    DataContext = RegKey,
                    IsExpanded = true,
                    Tag = 0
                };
                
                SectionTree.Add(Tree);
                BuildRegistryKey(Tree, RegKey);
            }
        }

        /// <summary>
        /// Построение секции реестра для веток техподдержки
        /// </summary>
        private void BuildWelletecAppRegistry()
        {
            if (this.DataContext != null)
            {
                RegistryInfo Reg = (this.DataContext as RegistryInfo);
                TreeViewModel Tree = new TreeViewModel("Реестр", itemDestination.root)
                {
                    DataContext = Reg,
                    IsExpanded = true
                };
                
                SectionTree.Add(Tree);
                
                // An empty section list leaves only the root node.
                if (Reg.WelletecAppRegistrySections.Count > 0)
                {
                    foreach (WelletecAppRegistry regtype in Reg.WelletecAppRegistrySections)
                    {
                        // Each registry section becomes an intermediate node, and its keys are
                        // built underneath it.
                        TreeViewModel RegTypeTree = new TreeViewModel(regtype.Name, itemDestination.intermediate)
                        {
                            DataContext = regtype,
                            IsExpanded = false,
                            Tag = 0
                        };
                        Tree.Add(RegTypeTree);
                        
                        foreach (RegistryKeyInfo key in regtype.RegistryKeys)
                        {
                            BuildRegistryKey(RegTypeTree, key);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Построение основной ветви "Реестр"
        /// </summary>
        private void BuildRegistry()
        {
            if (this.DataContext != null)
            {
                RegistryInfo Reg = (this.DataContext as RegistryInfo);
                TreeViewModel Tree = new TreeViewModel()
                {
                    DataContext = Reg,
                    Header = "Реестр",
                    IsExpanded = true
                };
                    // Добавление ветви в основное дерево
                SectionTree.Add(Tree);
                // Если количество собранных ключей больше 0
                if (Reg.RegistryKeys.Count > 0)
                    // Для всех ключей выполняем построение дерева ключей
                    foreach (RegistryKeyInfo regkey in Reg.RegistryKeys)
                        BuildRegistryKey(Tree, regkey);
            }
        }

        /// <summary>
        /// Построение ключа реестра
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        private void BuildRegistryKey(TreeViewModel ParentNode, object Context)
        {
            // The Context must be a RegistryKeyInfo. Anything else makes RegKey null and the next
            // line throws.
            RegistryKeyInfo RegKey = Context as RegistryKeyInfo;
                // Построение и добавление к базовой ветви нового дерева
            TreeViewModel Tree = new TreeViewModel(RegKey.Key, itemDestination.intermediate) 
                { 
                    DataContext = RegKey, 
                    IsExpanded = RegKey.RegistrySubKeys.Count > 0 ? true : false 
                };
            // Keys with subkeys start expanded and keys without them start collapsed.
            ParentNode.Add(Tree);
            // Если количество значений ключа больше 0
            if (RegKey.RegistryValues.Count>0)
            {
                // Создать в ключе ветвь со значениями
                TreeViewModel ValuesTree = new TreeViewModel("Значения", itemDestination.border)
                {
                    DataContext = null,
                    IsExpanded = false
                };
                    // Добавить ветвь в ключ
                Tree.Add(ValuesTree);
                // Для каждого значения ключа выполняем добавления полок в ветвь "Значения"
                foreach (RegistryItemInfo item in RegKey.RegistryValues)
                {
                    // Each value becomes a leaf under a border node with a null DataContext.
                    // CompareKey relies on that null to treat the node as a value group.
                    BuildRegistryItem(ValuesTree, item);
                }
            }

            // Если количество подключей больше 0
            if (RegKey.RegistrySubKeys.Count > 0)
            {
                // Для каждого подключа выполняем построение дерева подключей
                foreach (RegistryKeyInfo regkey in RegKey.RegistrySubKeys)
                {
                    // Subkeys are built recursively under their own key, so the tree has the same
                    // nesting as the registry.
                    BuildRegistryKey(Tree, regkey);
                }
            }
        }

        /// <summary>
        /// Построение значения ключа реестра
        /// </summary>
        /// <param name="Context">Входной контекст</param>
        private void BuildRegistryItem(TreeViewModel ParentNode, object Context)
        {
            RegistryItemInfo RegItem = Context as RegistryItemInfo;
                // Построение и добавление к базовой ветви нового дерева
            TreeViewModel Tree = new TreeViewModel(RegItem.Name + " = " + RegItem.Value, itemDestination.leaf) 
                { DataContext = RegItem, IsExpanded = true };
            ParentNode.Add(Tree);
        }

        /// <summary>
        /// Сравнение и покраска генерируемой секции
        /// </summary>
        /// <param name="o1">Входной контекст</param>
        /// <param name="o2">Контекст для сравнения</param>
        public void CompareAndPaint(object o1, object o2)
        {
            CompareAndPaintByDestination(o1, o2);
        }

        /// <summary>
        /// Nodes with a null DataContext on both sides are value groups, and their leaves are
        /// compared pairwise. Nodes where both have a DataContext are keys, and the comparison
        /// recurses into them. A mixed pair is left unpainted.
        /// </summary>
        private static void CompareKey(TreeViewModel t1, TreeViewModel t2) {
            // Проверка типа текущего ключа
            // t1 и t2 без DataContext
            if (t1.DataContext == null && t2.DataContext == null)
            {
                // t1 и t2 без DataContext - один из Item обязательно содержит в своей коллекции Items все ключи, к-е нужно сравнить
                foreach (TreeViewModel Item in t1.Items)
                {
                    foreach (TreeViewModel Item2 in t2.Items)
                    {
                        // This compares the values as RegistryItemInfo with ==, which depends on
                        // how that type defines equality.
                        if (Item.DataContext as RegistryItemInfo == Item2.DataContext as RegistryItemInfo)
                        {
                            Item.Tint = compareResult.eqv;
                            Item2.Tint = compareResult.eqv;
                        }
                        else
                        {
                            // Once an item is equal to any item on the other side, a later
                            // mismatch does not repaint it.
                            if (Item.Tint != compareResult.eqv && Item2.Tint != compareResult.eqv)
                            {
                                Item.Tint = compareResult.noEqv;
                                Item2.Tint = compareResult.noEqv;
                            }
                        }
                    }
                }
                // После обработки итераций смотрим, все ли элементы t1.Items светятся зеленым
                if (t1.Items.Any(c => c.Tint == compareResult.noEqv))
                {
                    t1.Tint = compareResult.noEqv;
                }
                else {
                    t1.Tint = compareResult.eqv;
                }
                // После обработки итераций смотрим, все ли элементы t2.Items светятся зеленым
                if (t2.Items.Any(c => c.Tint == compareResult.noEqv))
                {
                    t2.Tint = compareResult.noEqv;
                }
                else {
                    t2.Tint = compareResult.eqv;
                }

            }
            // t1 и t2 с DataContext 
            else if(t1.DataContext != null && t2.DataContext != null)
            {
                // This compares the keys as RegistryKeyInfo with ==. A key that has already
                // matched keeps its equal tint.
                if (t1.DataContext as RegistryKeyInfo == t2.DataContext as RegistryKeyInfo)
                {
                    t1.Tint = compareResult.eqv;
                    t2.Tint = compareResult.eqv;
                }
                else {
                    if (t1.Tint != compareResult.eqv && t2.Tint != compareResult.eqv)
                    {
                        t1.Tint = compareResult.noEqv;
                        t2.Tint = compareResult.noEqv;
                    }
                }
                // Проверяем есть ли подключи
                if (t1.HasItems && t2.HasItems)
                {
                    // Подключи есть - делаем полное сравнение
                    foreach (TreeViewModel Item in t1.Items)
                    {
                        foreach (TreeViewModel Item2 in t2.Items)
                        {
                            // Every child is compared with every child on the other side, so the
                            // cost grows with the product of the two child counts at each level.
                            CompareKey(Item, Item2);
                        }
                    }
                }
            }

        }
    }

}
