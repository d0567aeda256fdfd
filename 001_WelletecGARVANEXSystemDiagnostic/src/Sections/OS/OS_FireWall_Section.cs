/*
 * Shows the firewall profiles from a List<FireWallProfileInfo> and paints two such sections
 * against each other. Each profile is a collapsed node with its type, activity and enabled state,
 * plus a child listing the applications registered for it. CompareAndPaint works on two levels.
 * Profiles are matched by their FireWallProfileInfo objects. Then every child of a left profile is
 * compared with every child of the right one, through their first sub-items. At both levels, once
 * a node has an eqv tint, it is never replaced by noEqv.
 */
using System.Collections.Generic;

using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.OS
{
    /// <summary>
    /// Логика взаимодействия для OS_FireWall_Section.xaml
    /// </summary>
    public partial class OS_FireWall_Section : SectionTemplate, IPaintTree
    {
        /// <summary>
        /// This is the only constructor. The base constructor receives the context, and
        /// BuildFireWall uses the parameter directly.
        /// </summary>
        public OS_FireWall_Section(Comparer _comparer, object Context) : base(_comparer, Context)
        {
            InitializeComponent();
            BuildFireWall(Context);
        }

        private void BuildFireWall(object Context)
        {
            // A non-null context must be a List<FireWallProfileInfo>, and each profile's
            // ApplicationNames must be non-null because it is iterated directly.
            if (Context != null)
            {
                List<FireWallProfileInfo> FireWallInfo = Context as List<FireWallProfileInfo>;

                foreach (FireWallProfileInfo FireWall in FireWallInfo)
                {
                    TreeViewModel Profile = new TreeViewModel() { DataContext = FireWall, Header = FireWall.ProfileType, IsExpanded = false };
                    BuildTreeView.BuildPropertyItem(Profile, "Тип профиля ", FireWall.ProfileType, true);
                    BuildTreeView.BuildPropertyItem(Profile, "Активность ", FireWall.IsActive, true);
                    BuildTreeView.BuildPropertyItem(Profile, "Брандмауэр - ", FireWall.IsEnabled, true);

                    // The applications node shares the profile's DataContext. It is added after
                    // the three property items, so it is the profile's last child. Its children
                    // are plain name nodes.
                    TreeViewModel Apps = new TreeViewModel() { DataContext = FireWall, Header = "Приложения, управляющие бранмауэром:", IsExpanded = false };

                    //Добавление фаерволов
                    foreach (string app in FireWall.ApplicationNames)
                    {
                        Apps.Add(new TreeViewModel(app));
                    }
                    Profile.Add(Apps);

                    SectionTree.Add(Profile);
                }
            }
        }

        public void CompareAndPaint(object o1, object o2)
        {
            OS_FireWall_Section LTRCompareObject = o1 as OS_FireWall_Section;       //Секция слева
            OS_FireWall_Section RTLCompareObject = o2 as OS_FireWall_Section;   //Секция справа

            //Фаерволы
            foreach (TreeViewModel leftProfile in LTRCompareObject.SectionTree)
            {
                foreach (TreeViewModel rightProfile in RTLCompareObject.SectionTree)
                {
                    //если есть эквивалентные профили
                    if ((leftProfile.DataContext as FireWallProfileInfo) == (rightProfile.DataContext as FireWallProfileInfo))
                    {
                        leftProfile.Tint = compareResult.eqv;
                        rightProfile.Tint = compareResult.eqv;
                    }
                    else
                    {
                        // Keeps an earlier eqv: if either profile already matched another profile,
                        // this mismatch leaves both tints as they are. Example: if left A meets
                        // right C first, both get noEqv, and the later match with right B sets A
                        // and B to eqv. In the reverse order, A is already eqv, so the mismatch
                        // with C changes neither A nor C.
                        if (leftProfile.Tint != compareResult.eqv && rightProfile.Tint != compareResult.eqv)
                        {
                            leftProfile.Tint = compareResult.noEqv;
                            rightProfile.Tint = compareResult.noEqv;
                        }
                    }

                    // Children are paired without checking their headers, so a property item may
                    // be compared with a differently labelled one. Any agreeing pair marks both of
                    // them eqv.
                    foreach (TreeViewModel leftProfileApp in leftProfile.Items)
                    {
                        foreach (TreeViewModel rightProfileApp in rightProfile.Items)
                        {
                            // Only the first child of each item is compared; an item without children
                            // (no applications) holds nothing to compare.
                            if (!leftProfileApp.HasItems || !rightProfileApp.HasItems) continue;
                            TreeViewModel leftProfileLeftApp = leftProfileApp.Items[0];
                            TreeViewModel rightProfileLeftApp = rightProfileApp.Items[0];
                            //если есть эквивалентные профили; у узлов приложений нет DataContext - сравниваются их заголовки
                            if ((leftProfileLeftApp.DataContext ?? leftProfileLeftApp.Header).ToString() == (rightProfileLeftApp.DataContext ?? rightProfileLeftApp.Header).ToString())
                            {
                                leftProfileApp.Tint = compareResult.eqv;
                                leftProfileLeftApp.Tint = compareResult.eqv;
                                rightProfileApp.Tint = compareResult.eqv;
                                rightProfileLeftApp.Tint = compareResult.eqv;
                            }
                            else
                            {
                                if (leftProfileApp.Tint != compareResult.eqv && rightProfileApp.Tint != compareResult.eqv)
                                {
                                    leftProfileApp.Tint = compareResult.noEqv;
                                    leftProfileLeftApp.Tint = compareResult.noEqv;
                                    rightProfileApp.Tint = compareResult.noEqv;
                                    rightProfileLeftApp.Tint = compareResult.noEqv;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
