using System;
using System.Collections.Generic;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Настройки объекта по коду (код сравнивается без учета регистра)
    /// </summary>
    public class SettingsCollection
    {
        private readonly Dictionary<string, Setting> m_settings =
            new Dictionary<string, Setting>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Добавляет настройку; настройка с тем же кодом заменяется
        /// </summary>
        public void Add(string code, string name, string value)
        {
            m_settings[code] = new Setting(code, name, value);
        }

        public bool Contains(string code)
        {
            return code != null && m_settings.ContainsKey(code);
        }

        /// <summary>
        /// Настройка по коду или null, если ее нет
        /// </summary>
        public Setting this[string code]
        {
            get
            {
                Setting setting;
                return code != null && m_settings.TryGetValue(code, out setting) ? setting : null;
            }
        }

        /// <summary>
        /// Обновляет настройки значениями из другой коллекции
        /// </summary>
        public void Refresh(SettingsCollection settings)
        {
            if (settings == null) return;
            foreach (Setting setting in settings.m_settings.Values)
                m_settings[setting.Code] = setting;
        }
    }
}
