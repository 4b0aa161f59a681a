/*
 * Parses a compact XML description of grid columns into a width, order and visibility for each
 * column, and saves or restores a whole UltraGrid layout to a file. The string constructor fills
 * two structures in step: m_columns keeps every accepted column key in document order, repeats
 * included, while m_gridSettings keeps the first values seen for each key. The lookup methods
 * lowercase and trim the requested name the same way the constructor does, so a lookup matches
 * whatever the case or surrounding spaces. The static load and save methods do not use these
 * structures; they work directly on the grid's DisplayLayout through a path derived from a grid
 * code.
 */
namespace VALSANO.Web.SmartBudget.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;
    using VALSANO.Web.SmartBudget.KSPrimary;
    using Infragistics.Win.UltraWinGrid;
    using VALSANO.Web.SmartBudget.Interfaces;
    using System.Xml;
    using VALSANO.Web.SmartBudget.KSBase;
    using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;
    using VALSANO.Web.SmartBudget.Service;

    /// <summary>
    /// Вспомогательный класс для работы с xml-настойками грида
    /// </summary>
    public sealed class GridSettings
    {
        /// <summary>
        /// Словарь с настройками ("имя колонки" => [ширина колонки, порядок, видимость], ...)
        /// </summary>
        private readonly Dictionary<String, Int32[]> m_gridSettings = new Dictionary<String, Int32[]>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Массив с именами колонок (в порядке следования в настройках)
        /// </summary>
        private readonly StringCollection m_columns = new StringCollection();

        public GridSettings()
        {
        }

        /// <summary>
        /// Конструктор для создания словаря с настройками по строке в формате xml.
        /// </summary>
        public GridSettings(String xmlGridSettings)
        {
            // An empty string leaves both collections empty, so Contains returns false and the Get
            // methods throw KeyNotFoundException for any column.
            if (Misc.IsStringEmpty(xmlGridSettings))
            {
                ClientLogger.Warn("GRID_SETTINGS не инициализировано или пустое");
                return;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                // No external resources are resolved while the string is parsed.
                doc.XmlResolver = null;
                doc.LoadXml(xmlGridSettings);
                // Only top-level nodes named g, in any case, are scanned, and within them only
                // direct children named c; all other nodes are skipped.
                foreach (XmlNode child in doc.ChildNodes)
                {
                    if (!"g".Equals(child.Name, StringComparison.InvariantCultureIgnoreCase))
                        continue;
                    foreach (XmlNode column in child.ChildNodes)
                    {
                        if (!"c".Equals(column.Name, StringComparison.InvariantCultureIgnoreCase)) continue;

                        // A column whose n attribute is missing or empty is dropped entirely and
                        // appears in neither collection.
                        if (column.Attributes["n"] != null &&
                            !Misc.IsStringEmpty(column.Attributes["n"].Value))
                        {
                            // The key is lowercased and trimmed, so n=" Sum " becomes "sum"; every
                            // lookup method applies the same normalization.
                            String name = column.Attributes["n"].Value.ToLower().Trim();
                            // The name is added before the duplicate check, so a repeated key
                            // appears in Columns more than once while the dictionary keeps only
                            // the first entry's values.
                            m_columns.Add(name);

                            // Defaults apply only when an attribute is absent; if it is present
                            // but not an integer, TryParse sets the value to 0, so w="abc" gives
                            // width 0, not 100.
                            int width = 100;
                            if (column.Attributes["w"] != null)
                                Int32.TryParse(column.Attributes["w"].Value, out width);
                                
                            // A column without o gets int.MaxValue, which is larger than any
                            // explicit order.
                            int order = int.MaxValue;
                            if (column.Attributes["o"] != null)
                                Int32.TryParse(column.Attributes["o"].Value, out order);

                            // Visibility is stored as an integer; IsColumnHidden treats only 1 as
                            // visible.
                            int visible = 1;
                            if (column.Attributes["v"] != null)
                                Int32.TryParse(column.Attributes["v"].Value, out visible);
                            
                            if (!m_gridSettings.ContainsKey(name))
                                m_gridSettings.Add(name, new int[] { width, order, visible });
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Errors are logged, not rethrown; columns read before the error stay in both
                // collections.
                ClientLogger.Error("Ошибка получения GridSettings из XML", e);
            }
        }

        /// <summary>
        /// Доступ к коллекции с именами колонок
        /// </summary>
        public StringCollection Columns
        {
            get { return m_columns; }
        }

        public bool Contains(String columnName)
        {
            String name = columnName.ToLower().Trim();
            return m_gridSettings.ContainsKey(name);
        }
        /// <summary>
        /// Возвращает порядок колонки
        /// </summary>
        public int GetColumnOrder(String columnName)
        {
            String name = columnName.ToLower().Trim();
            // Existence is checked against m_columns here, while the other getters check the
            // dictionary; both hold the same set of keys, so the outcome is the same.
            if (m_columns.IndexOf(name) < 0)
                throw new KeyNotFoundException(String.Format("Колонка [{0}] отсутствует в GRID_SETTINGS", columnName));

            // Index 1 of the stored array holds the order, index 0 the width and index 2 the
            // visibility.
            return m_gridSettings[name][1];
        }

        /// <summary>
        /// Возвращает ширину колонки
        /// </summary>
        public int GetColumnWidth(String columnName)
        {
            String name = columnName.ToLower().Trim();

            if (m_gridSettings.ContainsKey(name))
                return m_gridSettings[name][0];
            else
                throw new KeyNotFoundException(String.Format("Колонка [{0}] отсутствует в GRID_SETTINGS", columnName));
        }

        public bool IsColumnHidden(String columnName)
        {
            String name = columnName.ToLower().Trim();

            // Any stored value other than 1 counts as hidden: v="0", v="2" or an unparseable v all
            // return true.
            if (m_gridSettings.ContainsKey(name))
                return m_gridSettings[name][2] != 1;
            else
                throw new KeyNotFoundException(String.Format("Колонка [{0}] отсутствует в GRID_SETTINGS", columnName));
        }

        public static void LoadGridSettings(UltraGridBase grid, String code)
        {
            if (grid == null) throw new ArgumentNullException("grid", "Не задан грид для загрузки настроек");
            if (Misc.IsStringEmpty(code)) throw new ArgumentNullException("code", "Не задан код грида для загрузки настроек");

            // The layout file location comes from Mapper by grid code; if no file exists there,
            // the grid keeps its current layout and no error is raised.
            string gridSettPath = Mapper.GetGridLayoutPath(code);
            if (File.Exists(gridSettPath)) grid.DisplayLayout.LoadFromXml(gridSettPath);
        }
        public static void SaveGridSettings(UltraGridBase grid, String code)
        {
            if (grid == null) throw new ArgumentNullException("grid", "Не задан грид для сохранения настроек");
            if (Misc.IsStringEmpty(code)) throw new ArgumentNullException("code", "Не задан код грида для сохранения настроек");

            String gridSettPath = Mapper.GetGridLayoutPath(code);
            String gridSettDir = Path.GetDirectoryName(gridSettPath);
            // The target folder is created first, so that saving a layout for a new code does not
            // fail on a missing directory.
            if (!Directory.Exists(gridSettDir)) Directory.CreateDirectory(gridSettDir);

            grid.DisplayLayout.SaveAsXml(gridSettPath);
        }
    }
}
