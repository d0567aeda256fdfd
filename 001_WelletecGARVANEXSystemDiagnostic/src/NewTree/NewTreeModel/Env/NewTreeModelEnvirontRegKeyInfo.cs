/*
 * Builds a node for a single registry key and everything beneath it. The node is labelled "Реестр"
 * and filed under the section name the caller passes in. AddKey recurses through subkeys, and
 * AddValues gathers a key's values into one "Значения" child. Unlike NewTreeModelEnvirontRegInfo,
 * both methods set capacity hints.
 */
using Welletec.GARVANEX.SystemDiagnostic;
using System.Collections.Generic;

namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel.Env
{
    /// <summary>
    /// Реестр
    /// </summary>
    public class NewTreeModelEnvirontRegKeyInfo : NewTreeModelBase
    {
        /// <summary>
        /// Реестр
        /// </summary>
        public NewTreeModelEnvirontRegKeyInfo(RegistryKeyInfo keyInfo, string sectionName) : base("Реестр", "", sectionName, false)
        {
            if (keyInfo != null)
            {
                // A null key leaves the node without children. Otherwise the node has exactly one
                // child, the root key.
                AddChild(AddKey(keyInfo));
            }
        }

        /// <summary>
        /// Добавить ветку со значениями раздела реестра
        /// </summary>
        /// <returns>Ветка модели</returns>
        private NewTreeModelBase AddValues(List<RegistryItemInfo> itemInfo)
        {
            NewTreeModelBase valuesModel = new NewTreeModelBase("Значения", "", Section);
            valuesModel.SetCapacityChild(itemInfo.Count);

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
            // The hint counts every value separately, even though values end up in one grouped
            // child. For example, 3 values and 2 subkeys give a capacity of 5, while 3 children
            // are added.
            keyModel.SetCapacityChild(registryKey.RegistryValues.Count + registryKey.RegistrySubKeys.Count);

            if (registryKey.RegistryValues.Count > 0)
            {
                keyModel.AddChild(AddValues(registryKey.RegistryValues));
            }

            foreach (RegistryKeyInfo key in registryKey.RegistrySubKeys)
            {
                keyModel.AddChild(AddKey(key));
            }

            return keyModel;
        }
    }
}
