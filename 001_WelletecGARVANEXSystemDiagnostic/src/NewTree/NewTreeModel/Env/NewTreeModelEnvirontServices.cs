/*
 * Turns a list of ServiceInfo records into a tree. The constructor creates a root node captioned
 * with the services group name. For each service, AddServices builds one child node named after
 * that service. Each child holds sixteen leaf nodes, and each leaf pairs a Russian caption with
 * one ServiceInfo property. Every node shares the generalModel string as its third constructor
 * argument.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Env
{
    public class NewTreeModelEnvirontServices : NewTreeModelBase
    {
        /// <summary>
        /// Used both as the third constructor argument of every node built here and as the text of
        /// the root's group caption.
        /// </summary>
        private const string generalModel = "Службы";

        public NewTreeModelEnvirontServices(List<ServiceInfo> services) :
            base("Службы", "", generalModel, false, true)
        {
            // A null list gives a root with no children. Otherwise capacity is reserved for
            // exactly one child per service, and children are added in list order.
            if (services != null)
            {
                SetCapacityChild(services.Count);
                foreach (ServiceInfo item in services)
                    AddChild(AddServices(item));
            }
        }

        /// <summary>
        /// The root passes false as the fourth constructor argument, while each service node and
        /// its leaves pass true.
        /// </summary>
        NewTreeModelBase AddServices(ServiceInfo serviceInfo)
        {
            NewTreeModelBase serviceModel = new NewTreeModelBase(serviceInfo.Name, "", generalModel, true, true);
            // Sixteen matches the number of AddChild calls below, so adding or removing a property
            // row should keep the two in step.
            serviceModel.SetCapacityChild(16);

            // Rows are added in a fixed order, so every service node lists the same sixteen
            // captions in the same sequence.
            serviceModel.AddChild(new NewTreeModelBase("Имя службы", serviceInfo.Name, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Статус", serviceInfo.Status, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Код завершения", serviceInfo.ExitCode, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Разрешение на взаимодействие с рабочим столом", serviceInfo.DesktopInteract, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Способ реакции на ошибку при запуске службы", serviceInfo.ErrorControl, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Путь к исполняемому файлу", serviceInfo.PathName, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Способ размещения службы в хост-процессе", serviceInfo.ServiceType, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Режим запуска", serviceInfo.StartMode, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Служба допускает установку на паузу", serviceInfo.AcceptPause, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Служба допускает остановку", serviceInfo.AcceptStop, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Описание", serviceInfo.Description, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Отображаемое имя", serviceInfo.DisplayName, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Идентификатор хост-процесса службы", serviceInfo.ProcessId, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Признак того, что служба была запущена", serviceInfo.Started, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Учетная запись, используемая для входа в систему", serviceInfo.StartName, generalModel, true, true));
            serviceModel.AddChild(new NewTreeModelBase("Текущее состояние", serviceInfo.State, generalModel, true, true));
            return serviceModel;
        }
    }
}
