/*
 * Builds the identification branch of the tree: a root with two children. One child holds report
 * and machine rows, and the other holds one node per user session with its fields as rows. None of
 * these constructors check for null, so IdentificationInfo, its common part and its QUsers list
 * must all be present. Otherwise the member access or the Count call throws.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel
{
    class NewTreeModelIDCommon : NewTreeModelBase
    {
        public NewTreeModelIDCommon(IdentificationCommonInformation idCommon)
            : base("Общая информация", "", "Общая информация", false, true)
        {
            SetCapacityChild(7);
            // Each row hard-codes the section text instead of reading Section and passes true as
            // the fourth argument.
            AddChild(new NewTreeModelBase("Дата и время создания отчёта", idCommon.DateTime, "Общая информация", true));
            AddChild(new NewTreeModelBase("Часовой пояс", idCommon.TimeZone, "Общая информация", true));
            AddChild(new NewTreeModelBase("Идентификатор агента", idCommon.AgentId, "Общая информация", true));
            AddChild(new NewTreeModelBase("Имя компьютера", idCommon.MachineName, "Общая информация", true));
            AddChild(new NewTreeModelBase("DNS-имя домена", idCommon.DomainName, "Общая информация", true));
            AddChild(new NewTreeModelBase("Сервер входа", idCommon.LogonServer, "Общая информация", true));
            AddChild(new NewTreeModelBase("Имя пользователя", idCommon.UserName, "Общая информация", true));
        }
    }

    class NewTreeModelIDQUsers : NewTreeModelBase
    {
        public NewTreeModelIDQUsers(List<QUserInfo> usersInfo)
            : base("Пользовательские сеансы", "", "Пользовательские сеансы", false, true)
        {
            // One child per session; an empty list gives a node with no children.
            SetCapacityChild(usersInfo.Count);
            foreach (var user in usersInfo)
            {
                AddChild(AddUser(user));
            }
        }

        /// <summary>
        /// Each session node is labelled by the user name and repeats it as its first row.
        /// NewTreeComparer pairs children by Name, so sessions of the same user in two reports are
        /// compared with each other.
        /// </summary>
        private NewTreeModelBase AddUser(QUserInfo userInfo)
        {
            NewTreeModelBase sessionModel = new NewTreeModelBase(userInfo.UserName, "", "Пользовательские сеансы", true);
            sessionModel.SetCapacityChild(6);
            sessionModel.AddChild(new NewTreeModelBase("ПОЛЬЗОВАТЕЛЬ", userInfo.UserName, "Пользовательские сеансы", true));
            sessionModel.AddChild(new NewTreeModelBase("СЕАНС", userInfo.Session, "Пользовательские сеансы", true));
            sessionModel.AddChild(new NewTreeModelBase("ID", userInfo.ID, "Пользовательские сеансы", true));
            sessionModel.AddChild(new NewTreeModelBase("СТАТУС", userInfo.Status, "Пользовательские сеансы", true));
            sessionModel.AddChild(new NewTreeModelBase("БЕЗДЕЙСТВ", userInfo.Idle, "Пользовательские сеансы", true));
            sessionModel.AddChild(new NewTreeModelBase("ВРЕМЯ ВХОДА", userInfo.LoginTime.ToString(), "Пользовательские сеансы", true));
            return sessionModel;
        }
    }

    public class NewTreeModelID : NewTreeModelBase
    {
        public NewTreeModelID(IdentificationInfo identificationInfo)
            : base("Идентификационная информация", "", "Идентификационная информация", false, true)
        {
            SetCapacityChild(2);
            AddChild(new NewTreeModelIDCommon(identificationInfo.IdentificationCommonInformation));
            AddChild(new NewTreeModelIDQUsers(identificationInfo.QUsers));
        }
    }
}
