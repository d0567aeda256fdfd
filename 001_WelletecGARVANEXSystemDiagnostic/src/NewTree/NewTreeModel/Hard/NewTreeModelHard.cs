/*
 * Turns a HardwareInfo snapshot into a tree of NewTreeModelBase nodes, one branch per hardware
 * group, each holding label/value rows. NewTreeView, NewTreeComparer and NewTreeSearcher later
 * work on such trees. The root constructor creates the branch objects, and each branch constructor
 * fills its own rows from its part of the snapshot. A null snapshot yields the labelled root with
 * no children, and the board, BIOS and DxDiag branches likewise stay empty for null input. The
 * DxDiag branch parses its text as XML and mirrors the element tree recursively.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Xml;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Hard
{
    public class NewTreeModelHard : NewTreeModelBase
    {
        public NewTreeModelHard(HardwareInfo hardwareInfo)
            : base("Оборудование", "", "Оборудование", false, true)
        {
            if (hardwareInfo != null)
            {
                // The capacity equals the nine branches added below; change both together when
                // adding or removing a branch.
                SetCapacityChild(9);
                AddChild(new NewTreeModelHardBaseBoard(hardwareInfo.BaseBoard));
                AddChild(new NewTreeModelHardBIOS(hardwareInfo.BIOS));
                AddChild(new NewTreeModelHardProcessors(hardwareInfo.Processors));
                AddChild(new NewTreeModelHardMemory(hardwareInfo.Memory));
                AddChild(new NewTreeModelHardVideoControllers(hardwareInfo.VideoControllers));
                AddChild(new NewTreeModelHardMonitors(hardwareInfo.Monitors));
                AddChild(new NewTreeModelHardPrinters(hardwareInfo.Printers));
                AddChild(new NewTreeModelHardHardDriver(hardwareInfo.HardDrives));
                AddChild(new NewTreeModelHardDxDiag(hardwareInfo.DxDiag));
            }
        }
    }

    public class NewTreeModelHardBaseBoard : NewTreeModelBase
    {
        public NewTreeModelHardBaseBoard(BaseBoardInfo baseBoard)
            : base("Материнская плата", "", "Материнская плата", false, true)
        {
            if (baseBoard != null)
            {
                SetCapacityChild(6);
                // Each row reuses this node's Section, so rows carry the same section as their
                // parent.
                AddChild(new NewTreeModelBase("Изготовитель", baseBoard.Manufacturer, Section));
                AddChild(new NewTreeModelBase("Модель", baseBoard.Model, Section));
                AddChild(new NewTreeModelBase("Название", baseBoard.Name, Section));
                AddChild(new NewTreeModelBase("Серийный номер", baseBoard.SerialNumber, Section));
                AddChild(new NewTreeModelBase("Артикул", baseBoard.SKU, Section));
                AddChild(new NewTreeModelBase("Изделие", baseBoard.Product, Section));
            }
        }
    }

    public class NewTreeModelHardBIOS : NewTreeModelBase
    {
        public NewTreeModelHardBIOS(BIOSInfo biosInfo)
            : base("BIOS", "", "BIOS", false, true)
        {
            if (biosInfo != null)
            {
                // Five rows follow, matching this capacity.
                SetCapacityChild(5);
                AddChild(new NewTreeModelBase("Версия SMBIOS", biosInfo.SMBIOSBIOSVersion, Section));
                AddChild(new NewTreeModelBase("Изготовитель", biosInfo.Manufacturer, Section));
                AddChild(new NewTreeModelBase("Название", biosInfo.Name, Section));
                AddChild(new NewTreeModelBase("Серийной номер", biosInfo.SerialNumber, Section));
                AddChild(new NewTreeModelBase("Версия", biosInfo.Version, Section));
            }
        }
    }

    public class NewTreeModelHardDxDiag : NewTreeModelBase
    {
        public NewTreeModelHardDxDiag(DxDiagInfo diagInfo)
            : base("DxDiag", "", "DxDiag", false, true)
        {
            if (diagInfo != null)
            {
                // Any failure while parsing the text or building the tree is swallowed by the
                // empty catch, so this node stays without children.
                try
                {
                    XmlDocument tempDoc = new XmlDocument();
                    // With no resolver, DTDs or entities referenced by the text are not fetched
                    // during parsing.
                    tempDoc.XmlResolver = null;
                    tempDoc.LoadXml(diagInfo.ToString());
                    // The root element, whether or not the text begins with an XML declaration.
                    AddChild(BuildDXTree(tempDoc.DocumentElement));
                }
                catch { }
            }
        }

        /// <summary>
        /// Recursive mirror of the XML. For example, &lt;Sys
        /// os="10"&gt;&lt;Name&gt;PC&lt;/Name&gt;&lt;/Sys&gt; gives a node Sys with children os
        /// (value 10) and Name, and Name has one child labelled PC.
        /// </summary>
        private NewTreeModelBase BuildDXTree(XmlNode Node)
        {
            // Element nodes are labelled by tag name. Text and other non-element nodes are
            // labelled by their InnerText, with an empty value.
            NewTreeModelBase par = new NewTreeModelBase(Node.NodeType == XmlNodeType.Element ? Node.Name : Node.InnerText, "", Section, false);

            // Only elements have an attribute collection. For other nodes it is null, and the
            // lifted comparison null > 0 is false.
            if (Node.Attributes?.Count > 0)
            {
                foreach (XmlAttribute item in Node.Attributes)
                {
                    par.AddChild(new NewTreeModelBase(item.Name, item.Value, Section));
                }
            }

            // Recursion depth follows the nesting depth of the XML.
            if (Node.HasChildNodes)
            {
                foreach (XmlNode childNode in Node.ChildNodes)
                {
                    par.AddChild(BuildDXTree(childNode));
                }
            }

            return par;
        }
    }
}
