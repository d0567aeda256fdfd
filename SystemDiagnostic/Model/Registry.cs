using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Welletec.GARVANEX.SystemDiagnostic
{
    /// <summary>
    /// Реестр приложений производителя: разделы по приложениям и собранные ветки
    /// </summary>
    public class RegistryInfo : ValueObject
    {
        public List<WelletecAppRegistry> WelletecAppRegistrySections { get; set; } = new List<WelletecAppRegistry>();

        public List<RegistryKeyInfo> RegistryKeys { get; set; } = new List<RegistryKeyInfo>();

        /// <summary>
        /// Все собранные ветки текстом, как при экспорте реестра
        /// </summary>
        public override string ToString() => string.Concat(RegistryKeys.Select(c => c.ToString()));

        public WarningModel Validate() =>
            WarningModel.Check("Реестр", this, RegistryKeys.Count == 0 && WelletecAppRegistrySections.Count == 0 ? "Не найдено ни одной ветки реестра" : null);
    }

    /// <summary>
    /// Ключи реестра одного приложения
    /// </summary>
    public class WelletecAppRegistry : ValueObject
    {
        public string Name { get; set; } = "";

        public List<RegistryKeyInfo> RegistryKeys { get; set; } = new List<RegistryKeyInfo>();

        public override string ToString() => string.Concat(RegistryKeys.Select(c => c.ToString()));
    }

    /// <summary>
    /// Ключ реестра с его значениями и подключами
    /// </summary>
    public class RegistryKeyInfo : ValueObject
    {
        /// <summary>
        /// Полный путь ключа
        /// </summary>
        public string Key { get; set; } = "";

        public List<RegistryItemInfo> RegistryValues { get; set; } = new List<RegistryItemInfo>();

        public List<RegistryKeyInfo> RegistrySubKeys { get; set; } = new List<RegistryKeyInfo>();

        public WarningModel Validate() =>
            WarningModel.Check($"Реестр: {Key}", this, RegistryValues.Count == 0 && RegistrySubKeys.Count == 0 ? $"Ключ реестра {Key} пуст или не найден" : null);

        /// <summary>
        /// Ключ и все его подключи текстом, как при экспорте реестра
        /// </summary>
        public override string ToString() => ToString(null);

        /// <summary>
        /// То же, но только ключи, в пути которых есть productFilter, с их подключами; null или "" - без отбора
        /// </summary>
        public string ToString(string productFilter)
        {
            StringBuilder text = new StringBuilder();
            Write(text, productFilter);
            return text.ToString();
        }

        private void Write(StringBuilder text, string productFilter)
        {
            if (string.IsNullOrEmpty(productFilter) || Key.IndexOf(productFilter, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                text.AppendLine($"[{Key}]");
                foreach (RegistryItemInfo value in RegistryValues)
                {
                    text.AppendLine($"\"{value.Name}\"=\"{value.Value}\"");
                }
                text.AppendLine();
                productFilter = null;
            }
            foreach (RegistryKeyInfo subKey in RegistrySubKeys)
            {
                subKey.Write(text, productFilter);
            }
        }
    }

    /// <summary>
    /// Значение ключа реестра
    /// </summary>
    public class RegistryItemInfo : ValueObject
    {
        public string Name { get; set; } = "";

        public string Value { get; set; } = "";

        public override string ToString() => Name + " = " + Value;
    }
}
