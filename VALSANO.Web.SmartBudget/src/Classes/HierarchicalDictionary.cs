/*
 * Turns a flat table of dictionary lines, linked by LINK and LINK_SELF, into a DataSet with one
 * table per tree depth. The tables are named Level0, Level1 and so on, and relations named after
 * the child table join them. The code then edits that tree while it is bound to an Infragistics
 * grid. PrepareDelete, DeleteRowByLink and AddDocument find rows by scanning every level table and
 * work out a row's level number from its table name, so they depend on the naming set up by
 * PrepareHierarchicalDataset. The check helpers walk grid rows and their child bands recursively,
 * and WTextBox wraps an UltraTextEditor as a ControlTemplate whose value changes go to OnChanged.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using VALSANO.Web.SmartBudget.PelneNo;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Форма для вывода справочника с древовидной структурой(убитое)
    /// </summary>
    public class HierarchicalDictionary
    {

        #region Работа с таблицами

        /// <summary>
        /// Функция создает набор с иерархией таблиц
        /// </summary>
        /// <param name="lineTable">таблица со справочниками только с линиями (без body)</param>
        /// <returns></returns>
        public static DataSet PrepareHierarchicalDataset(DataTable lineTable)
        {
            DataSet hierarchicalDataset = new DataSet();
            DataRow[] currentRows;
            Collection<DataRow> collectionRow = new Collection<DataRow>();

            // Roots are rows with a null LINK_SELF. Rows whose parent is missing never reach any
            // level, and a cycle with no root is dropped entirely. Level0 is made even when there
            // is no root, so the first record of an empty dictionary has a table to go to.
            currentRows = lineTable.Select("LINK_SELF IS NULL");
            // tableNumber is both the depth of the level being built and the numeric suffix of its
            // table name.
            int tableNumber = 0;
            while (currentRows.Length > 0 || tableNumber == 0)
            {

                // Clone copies the columns of lineTable but no rows, so every level shares one
                // schema; the values are copied field by field into new rows because a DataRow
                // cannot be added to a second table.
                DataTable rowTable = lineTable.Clone();
                rowTable.TableName = String.Format("Level{0}", tableNumber);

                foreach (DataRow firstRow in currentRows)
                {
                    DataRow dr = rowTable.NewRow();
                    foreach (DataColumn dc in lineTable.Columns)
                    {
                        dr[dc.ColumnName] = firstRow[dc.ColumnName];
                    }
                    rowTable.Rows.Add(dr);
                }

                // LINK becomes the primary key of each level, so LINK values must be unique and
                // non-null within one level or setting the key throws.
                DataColumn[] keyColumns = new DataColumn[1];
                keyColumns[0] = rowTable.Columns["LINK"];
                rowTable.PrimaryKey = keyColumns;
                hierarchicalDataset.Tables.Add(rowTable);

                // Level0 has no parent; each deeper level is linked from the LINK column of the
                // level above to its own LINK_SELF. The relation gets the child table's name, for
                // example Level2, and is created with false, so it adds no foreign-key constraint.
                if (tableNumber > 0)
                {
                    int oldNumber = tableNumber - 1;
                    String childTable = String.Format("Level{0}", tableNumber);
                    String parentTable = String.Format("Level{0}", oldNumber);
                    DataRelation keyRelation = new DataRelation(childTable, hierarchicalDataset.Tables[parentTable].Columns["LINK"],
                        hierarchicalDataset.Tables[childTable].Columns["LINK_SELF"], false);
                    hierarchicalDataset.Relations.Add(keyRelation);
                }

                // Gathers the next level: all rows of lineTable whose LINK_SELF equals the LINK of
                // any row in the current level. For LINK 5 the filter reads LINK_SELF=5. Example:
                // rows (LINK 1, no parent), (2, parent 1), (3, parent 2) give Level0 {1}, Level1
                // {2}, Level2 {3}, and the loop stops when the search below row 3 finds nothing.
                collectionRow.Clear();
                for (int i = 0; i < currentRows.Length; i++)
                {
                    String select = "";
                    select += string.Format("LINK_SELF={0}", currentRows[i]["LINK"]);
                    DataRow[] linkRows = lineTable.Select(select);
                    foreach (DataRow dr in linkRows)
                    {
                        collectionRow.Add(dr);
                    }
                }
                // The collected rows belong to lineTable, not to the level table, so the next pass
                // again searches the flat source for their children.
                currentRows = new DataRow[collectionRow.Count];
                collectionRow.CopyTo(currentRows, 0);
                tableNumber++;
            }
            return hierarchicalDataset;
        }

        #endregion

        #region Проверка для каких файлов вызывать ту или иную форму
        /// <summary>
        /// Проверка файлов, определени, что за форму вывести - таблицу или дерево
        /// </summary>
        /// <returns></returns>
        public static bool IsTreeView(DocumentSchema documentSchema)
        {
            // Returns false for every schema without reading the argument, so callers always get
            // the table form.
            return false; 
        }
        #endregion

        #region Работа с отметками
        /// <summary>
        /// Функция устаналивает чеки на все линии
        /// </summary>
        /// <param name="rows">коллекция рядов</param>
        /// <param name="checkedfield">кодовое назваие меток</param>
        /// <param name="checkState">здначение метки</param>
        public static void SelectAllChild(RowsCollection rows, String checkedField, bool checkState)
        {
            // A null collection is only logged, and nothing is changed.
            if (rows == null)
            {
                ClientLogger.Debug("Невозможно задать значение checkState для всех рядов коллекции rows == null");
                return;
            }


            // Sets the check cell of each row, then recurses into every child band, so the whole
            // subtree below the given rows gets the same state; checkedField must name a column
            // that exists in each band reached.
            foreach (UltraGridRow row in rows)
            {
                row.Cells[checkedField].Value = checkState;
                if (row.HasChild())
                    for (int i = 0; i < row.ChildBands.Count; i++)
                    {
                        SelectAllChild(row.ChildBands[i].Rows, checkedField, checkState);
                    }
            }
        }

        /// <summary>
        /// Функция ставит отметки на все ряды, которые были выбраны в справочике
        /// </summary>
        /// <param name="rows">колекция  рядов</param>
        /// <param name="closeCode">название поля линка</param>
        /// <param name="checkedField">название линка с отметкой</param>
        /// <param name="selectLinks">линк на значимую запись</param>
        public static void SelectChecks(RowsCollection rows, String closeCode, String checkedField, String[] selectLinks)
        {
            if (rows == null)
            {
                ClientLogger.Debug("Невозможно выделить все ряды значения которых в selectLinks. rows == null");
                return;
            }

            String link;
            // Array.BinarySearch finds links reliably only when selectLinks is sorted with the
            // default string comparer. The cell text is trimmed before the search, but the entries
            // of selectLinks are compared as given.
            foreach (UltraGridRow row in rows)
            {
                link = row.Cells[closeCode].Value.ToString();
                // A row is checked exactly when its link is found, so rows that are not listed are
                // unchecked rather than left as they were.
                row.Cells[checkedField].Value = (Array.BinarySearch(selectLinks, link.Trim()) >= 0);
                if (row.HasChild())
                    for (int i = 0; i < row.ChildBands.Count; i++)
                    {
                        SelectChecks(row.ChildBands[i].Rows, closeCode, checkedField, selectLinks);
                    }
            }
        }
        #endregion

        #region Удаление и вставка
        /// <summary>
        /// Метод удаления записи из таблицы по линку и коду закрытия
        /// </summary>
        /// <param name="documentlist">документ со схемой</param>
        /// <param name="closeCode">код закрытия</param>
        /// <param name="link">линк</param>
        public static void DeleteRowByLink(DocumentList documentlist, String closeCode, String link)
        {
            // The grid's data source has to be a DataSet, normally the level set built by
            // PrepareHierarchicalDataset; any other source is logged and the call returns.
            DataSet dataSet = documentlist.Grid.DataSource as DataSet;
            if (dataSet == null)
            {
                ClientLogger.Debug("Невозможно удалить запись по линку. dataset == null");
                return;
            }

            DataRow dataRow = null;
            // break leaves only the row loop, so the search goes on through later tables and the
            // last match found wins. Rows match when the ToString text of their closeCode column
            // equals link.
            foreach (DataTable table in dataSet.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row[closeCode].ToString() == link)
                    {
                        dataRow = row;
                        break;
                    }
                }
            }

            if (dataRow != null)
            {
                // After the delete, the grid band with the same name as the table is hidden when
                // the table reports no rows, and every top-level grid row is then passed to
                // SetNoExpandRow.
                dataRow.Delete();
                if (dataRow.Table.Rows.Count == 0)
                {
                    documentlist.Grid.DisplayLayout.Bands[dataRow.Table.TableName].Hidden = true;
                }
                foreach(UltraGridRow row in documentlist.Grid.Rows)
                {
                    GridUtilities.SetNoExpandRow(row);
                }
            }
        }

        /// <summary>
        /// Метод для блокировки удаления если есть дочерние записи
        /// </summary>
        /// <param name="documentlist">документ со схемой</param>
        /// <param name="closeCode">код закрытия</param>
        /// <param name="link">линк</param>
        /// <returns></returns>
        public static bool PrepareDelete(DocumentList documentlist, String closeCode, String link)
        {
            // Returns true only when a row with the link exists and has no children. A missing
            // data source or a missing row gives false.
            bool flag = false;

            DataSet dataSet = documentlist.Grid.DataSource as DataSet;
            if (dataSet == null)
            {
                ClientLogger.Debug("Неудалось проверить возможность удаления записи по линку. dataset == null");
                return false;
            }

            DataRow dataRow = null;
            foreach (DataTable table in dataSet.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row[closeCode].ToString() == link)
                    {
                        dataRow = row;
                        break;
                    }
                }
            }

            if (dataRow != null)
            {
                // Strips the "Level" prefix (5 characters) and adds one. Example: "Level2" gives
                // "Level3", the name of the relation to its children. On the deepest level, where
                // no such relation exists, the row has no children.
                String childrenName = String.Format("Level{0}",
                    Convert.ToInt32(dataRow.Table.TableName.Substring(5, dataRow.Table.TableName.Length - 5)) + 1); // формат table level{0}
                // GetChildRows throws for a relation name the DataSet does not hold, which is why
                // Contains is checked first.
                DataRow[] rows = dataSet.Relations.Contains(childrenName) ? dataRow.GetChildRows(childrenName) : new DataRow[0];
                if (rows.Length > 0)
                {
                    // The user is told why, and false keeps the caller from deleting.
                    MessageBox.Show(String.Format("Нельзя удалить запись {0}\r\n Есть подчиненные записи", link), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Функция добавления документа вручную (физическими значениями)
        /// </summary>
        /// <param name="documentlist">документ со схемой</param>
        /// <param name="document">документ с данными таблиц</param>
        public static void AddDocument(DocumentList documentlist, Document document)
        {
            DataRow dataRow = null;
            DataTable dataTable;
            DataRow dataRowParent = null;

            UltraGrid documentGrid = documentlist.Grid;
            DataSet dataSet = documentlist.Grid.DataSource as DataSet;

            #region Перезапись
            // Looks for an existing record by comparing, as text, each row's close-code column
            // with the close code in the document header.
            foreach (DataTable table in dataSet.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row[document.Schema.CloseCode].ToString() == document.GetValueFromHdrTable(document.Schema.CloseCode).ToString())
                    {
                        dataRow = row;
                        break;
                    }
                }
            }

            // For an existing record, every column except checked is overwritten from the header,
            // so the user's check mark is kept. AcceptChanges then marks the table as unchanged,
            // and the method returns without adding anything.
            if (dataRow != null)
            {
                foreach (DataColumn col in dataRow.Table.Columns)
                {
                    if (col.ColumnName != "checked")
                    {
                        dataRow[col] = document.GetValueFromHdrTable(col.ColumnName);
                    }
                }
                dataRow.Table.AcceptChanges();
                return;
            }
            #endregion

            #region Добавление

            // The active row is read before the new row is added and is expanded once the row is
            // in place.
            UltraGridRow currentRow = documentGrid.ActiveRow;

            // The parent is the row whose close code equals the header's link_self value.
            foreach (DataTable table in dataSet.Tables)
            {
                foreach (DataRow row in table.Rows)
                {
                    if (row[document.Schema.CloseCode].ToString() == document.GetValueFromHdrTable("link_self").ToString())
                    {
                        dataRowParent = row;
                        break;
                    }
                }
            }


            // When no parent matches, which includes a new root, the record goes into Level0.
            if (dataRowParent == null)
            {
                dataTable = dataSet.Tables["Level0"];
            }
            else
            {
                // Example: a parent held in Level1 gives Level2.
                String tableName = String.Format("Level{0}",
                         Convert.ToInt32(dataRowParent.Table.TableName.Substring(5, dataRowParent.Table.TableName.Length - 5)) + 1); // формат table level{0}
                if (dataSet.Tables.Contains(tableName))
                {
                    dataTable = dataSet.Tables[tableName];
                }
                else
                {
                    // When the record would sit deeper than any existing table, a new level is
                    // created from Level0's schema. It is linked to the parent's table by a
                    // relation named like the new table, the same naming
                    // PrepareHierarchicalDataset uses.
                    dataTable = dataSet.Tables["Level0"].Clone();
                    dataTable.TableName = String.Format("Level{0}",
                         Convert.ToInt32(dataRowParent.Table.TableName.Substring(5, dataRowParent.Table.TableName.Length - 5)) + 1); //формат - Level + номер уровня
                    dataSet.Tables.Add(dataTable);

                    DataRelation keyRelation = new DataRelation(dataTable.TableName, dataSet.Tables[dataRowParent.Table.TableName].Columns["LINK"],
                        dataSet.Tables[dataTable.TableName].Columns["LINK_SELF"], false);
                    dataSet.Relations.Add(keyRelation);

                    // The new table adds a band to the grid, so column settings are applied again
                    // and the filter row is set up once more on band 0.
                    GridUtilities.SetColumnSettings(documentlist, documentlist.Grid);

                    //Настройки отбора
                    documentGrid.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButton;

                    // Filtering is switched off for all bands and then switched back on only for
                    // band 0.
                    documentGrid.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.False;
                    documentGrid.DisplayLayout.Bands[0].Override.AllowRowFiltering = DefaultableBoolean.True;
                    documentGrid.DisplayLayout.Bands[0].Override.FilterUIType = FilterUIType.FilterRow;
                    documentGrid.DisplayLayout.Bands[0].Override.FilterEvaluationTrigger = FilterEvaluationTrigger.OnCellValueChange;
                    documentGrid.DisplayLayout.Bands[0].Override.FilterOperatorDefaultValue = FilterOperatorDefaultValue.Contains;
                    documentGrid.DisplayLayout.Bands[0].Override.FilterClearButtonLocation = FilterClearButtonLocation.RowAndCell;
                }
            }

            // Each new row takes every column from the header except checked, which starts at 0.
            dataRow = dataTable.NewRow();
            foreach (DataColumn col in dataTable.Columns)
            {
                dataRow[col] = document.GetValueFromHdrTable(col.ColumnName);
                if (col.ColumnName == "checked")
                {
                    dataRow[col] = 0;
                }
            }
            dataTable.Rows.Add(dataRow);

            GridUtilities.ExpandRow(currentRow);

            #endregion
        }
        #endregion
    }

    /// <summary>
    /// Контрол TextBox
    /// </summary>
    public class WTextBox : ControlTemplate
    {
        /// <summary>
        /// Как представлен контрол
        /// </summary>
        private UltraTextEditor m_editor;

        /// <summary>
        /// конструктор класса TextBox
        /// </summary>
        /// <param name="dataRow">строка таблицы</param>
        public WTextBox(DataRow dataRow)
            : base(dataRow)
        {
            // m_control is set to the editor so the base class works on the same control; handlers
            // are attached only after the Initialized event fires.
            m_editor = new UltraTextEditor();
            m_control = m_editor;
            this.Initialized += new EventHandler(AfterInit);
        }

        /// <summary>
        /// Функция задает начальные конфигурации контрола
        /// </summary>
        protected void AfterInit(Object obj, EventArgs args)
        {
            m_editor.DisplayStyle = EmbeddableElementDisplayStyle.Standard;
            SetHandlers(true);
        }

        /// <summary>
        /// Установка или удаление обработчиков
        /// </summary>
        /// <param name="state"></param>
        protected override void SetHandlers(Boolean state)
        {
            // Passing false removes the handler, because delegates built from the same instance
            // method on the same object compare equal.
            if (state)
            {
                m_editor.ValueChanged += new EventHandler(OnChanged);
            }
            else
            {
                m_editor.ValueChanged -= new EventHandler(OnChanged);
            }
        }


        /// <summary>
        /// Установить данные
        /// </summary>
        /// <param name="controlContent">содержимое</param>
        public override void SetControlContent(ControlContent controlContent)
        {
            // The editor shows only Text, while Value is kept in m_content; GetContent therefore
            // pairs the editor's current text with the value last stored here.
            m_editor.Text = controlContent.Text;
            m_content.Value = controlContent.Value;

        }

        /// <summary>
        /// Получить данные
        /// </summary>
        /// <returns>содержимое</returns>
        public override ControlContent GetContent()
        {
            return new ControlContent(m_editor.Text, m_content.Value);
        }

        /// <summary>
        /// Получить текст
        /// </summary>
        protected override String GetText()
        {
            return m_editor.Text;
        }

        /// <summary>
        /// Установить текст
        /// </summary>
        protected override void SetText(String text)
        {
            m_editor.Text = text;
        }

    }
}
