/*
 * Lists .NET Framework packages from a List<NetFXInfo> as collapsed nodes, each with its name and
 * version as labelled children, and paints two such sections against each other. Packages are
 * matched through the == operator on their NetFXInfo objects. Then every property item of a left
 * package is compared with every property item of a right package, by the text of their first
 * children's DataContext. At both levels, a node already tinted eqv is not set back to noEqv.
 */
using System.Collections.Generic;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.OS
{
    /// <summary>
    /// Логика взаимодействия для OS_NetFX_Section.xaml
    /// </summary>
    public partial class OS_NetFX_Section : SectionTemplate, IPaintTree
    {
        /// <summary>
        /// Hands the context to the base constructor, then builds from DataContext, which that
        /// constructor is relied on to set.
        /// </summary>
        public OS_NetFX_Section(Comparer _comparer, object Context) : base(_comparer, Context)
        {
            InitializeComponent();
            BuildNetFX(this.DataContext);
        }

        private void BuildNetFX(object Context)
        {
            // A null context leaves the tree empty. Otherwise the context must be a
            // List<NetFXInfo>.
            if (Context != null)
            {
                List<NetFXInfo> PackagesInfo = Context as List<NetFXInfo>;

                foreach (NetFXInfo package in PackagesInfo)
                {
                    TreeViewModel PackageNode = new TreeViewModel() { DataContext = package, Header = package.Name, IsExpanded = false};

                    BuildTreeView.BuildPropertyItem(PackageNode, "Название пакета", package.Name, true);
                    BuildTreeView.BuildPropertyItem(PackageNode, "Версия пакета", package.Version, true);

                    SectionTree.Add(PackageNode);
                }
            }
        }

        public void CompareAndPaint(object o1, object o2)
        {
            OS_NetFX_Section LTRCompareObject = o1 as OS_NetFX_Section;       //Секция слева
            OS_NetFX_Section RTLCompareObject = o2 as OS_NetFX_Section;   //Секция справа

            //Пакеты .NET Framework
            foreach (TreeViewModel leftPackage in LTRCompareObject.SectionTree)
            {
                foreach (TreeViewModel rightPackage in RTLCompareObject.SectionTree)
                {
                    //если есть эквивалентные пакеты
                    if ((leftPackage.DataContext as NetFXInfo) == (rightPackage.DataContext as NetFXInfo))
                    {
                        leftPackage.Tint = compareResult.eqv;
                        rightPackage.Tint = compareResult.eqv;
                    }
                    else
                    {
                        if (leftPackage.Tint != compareResult.eqv && rightPackage.Tint != compareResult.eqv)
                        {
                            leftPackage.Tint = compareResult.noEqv;
                            rightPackage.Tint = compareResult.noEqv;
                        }
                    }

                    // Runs for every package pair, whether matched or not. Each property item must
                    // have a first child with a non-null DataContext.
                    foreach (TreeViewModel leftPackageProperty in leftPackage.Items)
                    {
                        foreach (TreeViewModel rightPackageProperty in rightPackage.Items)
                        {
                            TreeViewModel leftPackageValue = leftPackageProperty.Items[0];
                            TreeViewModel rightPackageValue = rightPackageProperty.Items[0];
                            //если есть эквивалентные параметры
                            if (leftPackageValue.DataContext.ToString() == rightPackageValue.DataContext.ToString())
                            {
                                leftPackageProperty.Tint = compareResult.eqv;
                                leftPackageValue.Tint = compareResult.eqv;
                                rightPackageProperty.Tint = compareResult.eqv;
                                rightPackageValue.Tint = compareResult.eqv;
                            }
                            else
                            {
                                if (leftPackageProperty.Tint != compareResult.eqv && rightPackageProperty.Tint != compareResult.eqv)
                                {
                                    leftPackageProperty.Tint = compareResult.noEqv;
                                    leftPackageValue.Tint = compareResult.noEqv;
                                    rightPackageProperty.Tint = compareResult.noEqv;
                                    rightPackageValue.Tint = compareResult.noEqv;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
