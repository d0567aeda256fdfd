/*
 * Builds the user branch of the tree from a UserInfo: a node labelled User with five label/value
 * rows. A null UserInfo leaves only the empty node.
 */
using Welletec.GARVANEX.SystemDiagnostic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.User
{
    public class NewTreeModelUser : NewTreeModelBase
    {
        /// <summary>
        /// Unlike the other branch roots shown, this one passes true as the fourth base argument.
        /// </summary>
        public NewTreeModelUser(UserInfo userInfo)
            : base("User", "", "User", true, true)
        {
            if (userInfo != null)
            {
                SetCapacityChild(5);
                AddChild(new NewTreeModelBase("NETBIOS-имя домена", userInfo.Domain, Section));
                AddChild(new NewTreeModelBase("SID пользователя", userInfo.SID, Section));
                AddChild(new NewTreeModelBase("Полное имя", userInfo.FullName, Section));
                AddChild(new NewTreeModelBase("Признак членства во встроенной учетной группе Администраторы", userInfo.UserIsAdmin, Section));
                AddChild(new NewTreeModelBase("Плотность пикселей", userInfo.UserDPISettings, Section));
            }
        }
    }
}
