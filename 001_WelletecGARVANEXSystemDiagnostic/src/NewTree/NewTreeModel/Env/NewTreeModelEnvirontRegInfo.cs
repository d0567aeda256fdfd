/*
 * Builds the registry branch from a RegistryInfo. AddWelletecKey makes one child per application
 * registry section. AddKey then mirrors each key and its subkeys recursively, grouping each key's
 * values under a single "Значения" child built by AddValues. No capacity hints are set here. A
 * null RegistryInfo leaves the branch empty.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Env
{
    /// <summary>
    /// Реестр
    /// </summary>
    public class NewTreeModelEnvirontRegInfo : NewTreeModelBase
    {
        /// <summary>
        /// Реестр
        /// </summary>
        public NewTreeModelEnvirontRegInfo(RegistryInfo registryInfo) : base("Реестр", "", "Реестр", false)
        {
            if (registryInfo != null)
            {
                // All children of this node come from AddWelletecKey; the constructor adds nothing
                // else.
                AddWelletecKey(registryInfo);
            }
        }

        /// <summary>
        /// Добавить ветку со значениями раздела реестра
        /// </summary>
        /// <returns>Ветка модели</returns>
        private NewTreeModelBase AddValues(List<RegistryItemInfo> itemInfo)
        {
            NewTreeModelBase valuesModel = new NewTreeModelBase("Значения", "", Section);

            foreach (var item in itemInfo)
            {
                valuesModel.AddChild(new NewTreeModelBase(item.Name, item.Value, Section));
            }
            return valuesModel;
        }

        /// <summary>
        /// Добавить ключ реестра
        /// </summary>
        /// <param name="registryKey">Информация из реестра</param>
        private NewTreeModelBase AddKey(RegistryKeyInfo registryKey)
        {
            NewTreeModelBase keyModel = new NewTreeModelBase(registryKey.Key, "", Section);

            // The values node is created only when the key has values, so a key with none shows
            // just its subkeys. When the values node is present, it comes before the subkeys.
            if (registryKey.RegistryValues.Count > 0)
            {
                keyModel.AddChild(AddValues(registryKey.RegistryValues));
            }

            // The recursion follows subkey nesting, so the depth of the subtree equals the depth
            // of the key hierarchy in the input.
            foreach (RegistryKeyInfo key in registryKey.RegistrySubKeys)
            {
                keyModel.AddChild(AddKey(key));
            }

            return keyModel;
        }

        /// <summary>
        /// Each section node is filled with its keys before it is attached to this node.
        /// </summary>
        private void AddWelletecKey(RegistryInfo registryInfo)
        {
            foreach (WelletecAppRegistry registrySection in registryInfo.WelletecAppRegistrySections)
            {
                NewTreeModelBase section = new NewTreeModelBase(registrySection.Name, "", Section);
                foreach (RegistryKeyInfo registryKey in registrySection.RegistryKeys)
                {
                    section.AddChild(AddKey(registryKey));
                }
                AddChild(section);
            }
        }
    }
}
