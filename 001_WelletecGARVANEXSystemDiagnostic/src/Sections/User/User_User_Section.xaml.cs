/*
 * Shows one user's account details as a property tree and marks which entries match another user
 * section. The constructor that takes a context fills the tree from a UserInfo object.
 * CompareAndPaint then pairs entries from two sections by header text and tints both sides.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Windows;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.Sections.User {
    public partial class User_User_Section : SectionTemplate, IPaintTree 
    {
        public User_User_Section(Comparer _comparer) : base(_comparer) 
        {
            InitializeComponent (); 
        }

        /// <summary>
        /// Chains to the first constructor so that InitializeComponent creates SectionTree before
        /// BuildUser adds entries to it.
        /// </summary>
        public User_User_Section(Comparer _comparer, object Context) : this (_comparer)
        {
            this.DataContext = Context;
            BuildUser(Context);
        }
        
        private void BuildUser (object Context)
        {
            // A null context leaves the tree empty, so a comparison against this section finds no
            // pairs.
            if (Context != null)
            {
                UserInfo UserObject = Context as UserInfo;
                // Each entry carries a label and a value, and CompareAndPaint reads the value as
                // the entry's first child item.
                BuildTreeView.BuildPropertyItem(SectionTree, "NETBIOS-имя домена", UserObject.Domain, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "SID пользователя", UserObject.SID, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Полное имя", UserObject.FullName, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Признак членства во встроенной учетной группе Администраторы", UserObject.UserIsAdmin, true);
                BuildTreeView.BuildPropertyItem(SectionTree, "Плотность пикселей", UserObject.UserDPISettings, true);
            }
        }

        /// <summary>
        /// Both arguments must be User_User_Section instances. Every pair of top-level entries with
        /// the same header is compared, so a header present on only one side stays untinted.
        /// </summary>
        public void CompareAndPaint (object o1, object o2)
        {
            foreach(TreeViewModel paramList1 in (o1 as User_User_Section).SectionTree)
                foreach (TreeViewModel paramList2 in (o2 as User_User_Section).SectionTree) 
                    if (paramList1.Header.ToString() == paramList2.Header.ToString())
                    {
                        TreeViewModel param1 = paramList1.Items[0];
                        TreeViewModel param2 = paramList2.Items[0];
                        // Values are compared as strings. If both SID values print the same text,
                        // all four items are tinted eqv; otherwise all four are tinted noEqv.
                        if (
                            param1.DataContext.ToString() == param2.DataContext.ToString())
                            {                                
                                paramList1.Tint = compareResult.eqv;
                                param1.Tint = compareResult.eqv;
                                
                                paramList2.Tint = compareResult.eqv;     
                                param2.Tint = compareResult.eqv;
                            }
                            else
                            {
                                paramList1.Tint = compareResult.noEqv;
                                param1.Tint = compareResult.noEqv;

                                paramList2.Tint = compareResult.noEqv;
                                param2.Tint = compareResult.noEqv;
                            }
                    }
        }
    }
}
