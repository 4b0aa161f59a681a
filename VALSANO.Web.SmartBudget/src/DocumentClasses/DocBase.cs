/*
 * Keeps a document's values as a DataSet of named tables (aliases) and handles every read and
 * write between the bound view, the controller and that data. The constructor copies the schema's
 * template values and binds view and controller. Init then writes the link, close code and date
 * into the header table, gives empty key cells temporary negative keys, and initialises view and
 * controller. Writes go through SetTableValue, which sets upd flags and pushes changed parent keys
 * into child tables, and then through the column handlers. Adding and deleting rows cascades along
 * schema relations, and the save methods turn the values into T-SQL CREATE and INSERT text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolTip;
using System.Collections.Specialized;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Controls.Grid;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// IDocBase implementation that other document types can specialise through the virtual Init,
    /// InitDate, FillDocument, FillNewRow, AddRow, GetSaveTable and row-count members.
    /// </summary>
    public class DocBase : IDocBase
    {
        /// <summary>
        /// Name of the row identifier column. The create script adds it as UNIQUEIDENTIFIER when a
        /// table lacks it, and the sys_values insert path gives it a fresh GUID per saved row.
        /// </summary>
        private const string ROW_ID = "row_id";
        /// <summary>
        /// Table holding alias relation descriptions. Init and FillDocument read it to build the
        /// schema relations, and the create script skips it.
        /// </summary>
        private const string ALIAS_TABLE = "alias";
        /// <summary>
        /// Flag column used by AddRowCascade: a new dependent row gets 1 here only when no earlier
        /// dependent row with a 1 shares its parent value.
        /// </summary>
        protected const string FIRST_REC_FIELD = "first_rec";
        /// <summary>
        /// Handlers run after each successful OnChanged, for every table and every cell in
        /// FillDocument, and for every cell of a newly added row.
        /// </summary>
        private readonly ColumnHandlersCollection m_columnHandlers = new ColumnHandlersCollection();
        /// <summary>
        /// Last temporary key handed out. It starts at 0, so the first CreateUniqueColumnValue call
        /// computes a fresh negative start, and later calls keep counting down from here.
        /// </summary>
        private int m_lastUniqueValue;
        /// <summary>
        /// Working values. They start as a copy of the schema template, but FillDocument and
        /// ReplaceValues can swap in another DataSet instance.
        /// </summary>
        protected DataSet m_documentValues;
        /// <summary>
        /// Preferred source for Init and FillDocument when it is not null. This class never assigns
        /// it, so it stays null unless a derived class sets it.
        /// </summary>
        protected DataSet m_loadedValues;

        /// <summary>
        /// View and controller are bound in the constructor, and Init initialises them only after
        /// the data has been set up.
        /// </summary>
        protected readonly IDocViewBase m_docViewBase;
        protected readonly IDocControllerBase m_docControllerBase;

        /// <summary>
        /// Линк документа.
        /// </summary>
        protected string m_link;
        /// <summary>
        /// Признак корректности инициализации.
        /// </summary>
        protected bool m_initialized;
        /// <summary>
        /// Not checked for null in the constructor and assigned only after view and controller are
        /// bound.
        /// </summary>
        private readonly IDocumentList m_documentsList;

        /// <summary>
        /// Required schema that supplies alias resolution, relations, SQL column types, field
        /// lengths and template values.
        /// </summary>
        private readonly IDocumentSchema m_schema;

        /// <summary>
        /// Alias number of the header table. Link, Number and Init resolve it through
        /// Schema.ResolveAlias and use row 0 of that table.
        /// </summary>
        protected const ushort HEADER_INDEX = 1;

        #region Переменные для проверки и обработки событий

        /// <summary>
        /// Backing delegates for the custom event accessors. Each OnXxx method checks its delegate
        /// for null before raising it.
        /// </summary>
        private EventHandler m_afterDraw;
        private ColumnHandler m_afterAddRow;
        private ColumnHandler m_afterDeleteRow;
        private EventHandler m_afterFillDocument;

        #endregion

        #region Свойства

        /// <summary>
        /// Линк документа.
        /// </summary>
        public string Link
        {
            // Returns the cached link, not the header cell, so it can differ from the cell if the
            // cell is written directly.
            get { return m_link; }
            protected internal set
            {
                // Writes row 0 of the header's link column through SetValue, so handlers run. The
                // cached value changes only when the write succeeds; if the header lacks a link
                // column, Link keeps its old value.
                if (SetValue(Schema.ResolveAlias(HEADER_INDEX.ToString()), "link", 0, value))
                    m_link = value;
            }
        }

        /// <summary>
        /// Номер документа (заполнен, если документ создан/загружен).
        /// </summary>
        public string Number
        {
            get 
            {
                // Reads the header's number cell in row 0. A missing table, column or row, and an
                // empty value, all give "".
                object value = GetValue(Schema.ResolveAlias(HEADER_INDEX.ToString()), "number", 0);
                return Misc.IsStringEmpty(value)
                    ? ""
                    : value.ToString();
            }
        }

        /// <summary>
        /// Признак корректности инициализации документа.
        /// </summary>
        public bool Initialized
        {
            get { return m_initialized; }
        }

        /// <summary>
        /// Список документов редактора.
        /// </summary>
        public IDocumentList DocList
        {
            get { return m_documentsList; }
        }

        /// <summary>
        /// Set to true by OnChanged and never reset in this class.
        /// </summary>
        public bool IsChanged { get; set; }

        #endregion

        /// <summary>
        /// Defaults to true. This class stores it but does not read it.
        /// </summary>
        public bool CheckRequiredFields
        {
            get { return m_checkRequiredFields; }
            set { m_checkRequiredFields = value; }
        }

        private bool m_checkRequiredFields = true;

        #region Методы

        /// <summary>
        /// Validates all arguments except documentsList. It then copies the schema's template
        /// DataSet so that edits never change the template, and binds the view first and then the
        /// controller together with that view.
        /// </summary>
        public DocBase(IDocumentSchema schema, IDocControllerBase controller, IDocViewBase view,
                       string link, IDocumentList documentsList)
        {
            if (schema == null)
                throw new ArgumentNullException("schema", "Не инициализирована схема документа");
            if (controller == null)
                throw new ArgumentNullException("controller", "Не инициализирован контроллер документа");
            if (view == null)
                throw new ArgumentNullException("view", "Не инициализировано представление документа");
            if (Misc.IsStringEmpty(link))
                throw new ArgumentNullException("link", "link документа не может быть пустым");

            m_schema = schema;
            m_link = link;
            // m_link is already assigned when this check throws.
            if (m_schema.DocumentValues == null) throw new ArgumentException("schema.DocumentValues не может быть null", "schema");
            m_documentValues = schema.DocumentValues.Copy();

            m_docViewBase = view;
            m_docControllerBase = controller;

            // Связываем заголовок и низ
            view.Bind(this);
            // documentsList is assigned after both Bind calls, so any code those calls run sees
            // DocList as null.
            controller.Bind(this, view);

            m_documentsList = documentsList;
        }

        #region Инициализация документа

        /// <summary>
        /// Инициализация документа.
        /// </summary>
        public virtual void Init()
        {
            VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Debug(
                string.Format("Инициализируем документ [{0}][{1}]",
                              Schema.ObjectCode, Link));

            // Инициализируем все что в заголовке - линк и дата
            DataSet dsVals = m_loadedValues ?? m_documentValues;
            string sAlias = m_schema.ResolveAlias(HEADER_INDEX.ToString());
            var dcAliasInfo = new DataCoordinates(sAlias, "");

            // Relations are built only when the chosen DataSet has the alias table. If the header
            // alias then has a relation with a defined key field that exists as a column, that key
            // cell gets the link.
            if (dsVals != null && dsVals.Tables.IndexOf(ALIAS_TABLE) >= 0)
            {
                m_schema.InitRelations(dsVals.Tables[ALIAS_TABLE]);
                if (m_schema.Relations.Contains(sAlias))
                {
                    Relation rel = m_schema.Relations[sAlias];
                    dcAliasInfo.Field = rel.KeyField;
                    if (rel.KeyFieldDefined && HasColumn(dcAliasInfo)) SetTableValue(dcAliasInfo, m_link);
                }
            }

            // Without a header table, link, close code and date are all skipped with only a
            // warning.
            if (HasAlias(dcAliasInfo.Alias))
            {
                dcAliasInfo.Field = "link";
                if (HasColumn(dcAliasInfo)) SetTableValue(dcAliasInfo, m_link);
                
                // The schema's close-code column, if present in the header, also receives the link
                // text.
                dcAliasInfo.Field = m_schema.CloseCode;
                if (HasColumn(dcAliasInfo)) SetTableValue(dcAliasInfo, m_link);

                dcAliasInfo.Field = "DATE";
                // The date column name is fixed as DATE. InitDate warns instead of failing when it
                // is absent.
                InitDate(dcAliasInfo);
            }
            else
            {
                ClientLogger.Warn(
                    string.Format(
                        "Не инициализируем поля линка и даты. Таблица {0} не найдена",
                        dcAliasInfo.Alias));
            }

            // Делаем поле ID уникальным
            InitKeyValues();

            // View and controller are initialised after the data and in this order. Initialized
            // becomes true only if nothing before it throws.
            m_docViewBase.Init();
            m_docControllerBase.Init();
            m_initialized = true;
        }

        /// <summary>
        /// Fetches the DateManager instance, calls GetData to load it, and writes its Current value
        /// into the date cell. Derived documents can override this to use another date source.
        /// </summary>
        protected virtual void InitDate(IDataCoordinates dateCoords)
        {
            if (HasColumn(dateCoords))
            {
                var dm = DateManager.GetDateManager();
                dm.GetData();
                SetTableValue(dateCoords, dm.Current);
            }
            else
                ClientLogger.Warn("Не найдено поле расчетной даты.");
        }

        /// <summary>
        /// Инициализация ключевых полей таблиц документа
        /// </summary>
        private void InitKeyValues()
        {
            // Without relations there are no key columns to fill, so rows stay as loaded.
            if (Schema.Relations == null || Schema.Relations.Count == 0) return;

            foreach (Relation rel in Schema.Relations)
            {
                // Key columns are the relation's KeyField if it is defined, plus any key_field
                // values the Aliases table lists for the relation's orders value.
                string[] columnNames = GetKeyFields(rel, "");
                // The DataSet indexer gives null for an unknown child table, and such relations
                // are skipped.
                DataTable dt = m_documentValues.Tables[rel.ChildTable];
                if (dt == null) continue;
                var coord = new MultiRowCoord(rel.ChildTable, "");
                for (int rowIndex = 0; rowIndex < dt.Rows.Count; rowIndex++)
                {
                    coord.RowNum = rowIndex;
                    DataRow row = dt.Rows[rowIndex];
                    foreach (string columnName in columnNames)
                    {
                        if (row.Table.Columns.IndexOf(columnName) < 0)
                        {
                            ClientLogger.Error(
                                string.Format("Ключевое поле {0} не найдено.",
                                              columnName));
                            continue;        
                        }
                        // Only empty key cells are filled, so keys that came from the loaded data
                        // are kept.
                        if (!Misc.IsStringEmpty(row[columnName]))
                            continue;
                        coord.Field = columnName;
                        // Goes through SetValue, so handlers run and the new key spreads to
                        // related child rows. Example: with m_lastUniqueValue 0, one key column
                        // and 3 rows, the first candidate is -4.
                        SetValue(coord, CreateUniqueColumnValue(row, columnNames));
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Событие возникает после прорисовки документа.
        /// </summary>
        protected void OnAfterDraw()
        {
            // Raised by Draw after the tab order is built.
            if (m_afterDraw != null)
                m_afterDraw(this, EventArgs.Empty);
        }

        /// <summary>
        /// Событие возникает после добавени нового ряда в алиас.
        /// </summary>
        /// <param name="coords">Координаты добавляемого ряда таблицы.</param>
        protected void OnAfterAddRow(IDataCoordinates coords)
        {
            // The coordinates are passed as the sender and the arguments are null. Handlers
            // receive the caller's coordinates, not the new row's index.
            if (m_afterAddRow != null)
                m_afterAddRow(coords, null);
        }

        /// <summary>
        /// Событие возникает после удаления ряда в алиасе.
        /// </summary>
        /// <param name="coords">Координаты удаляемого ряда таблицы.</param>
        protected void OnAfterDeleteRow(IDataCoordinates coords)
        {
            // Raised only after the row and any cascaded child rows have been removed.
            if (m_afterDeleteRow != null)
                m_afterDeleteRow(coords, null);
        }

        /// <summary>
        /// Событие возникает после заполнения документа.
        /// </summary>
        protected void OnFillDocument()
        {
            // FillDocument raises this even after an exception, so subscribers cannot tell a
            // failed fill from a full one.
            if (m_afterFillDocument != null)
                m_afterFillDocument(this, EventArgs.Empty);
        }

        /// <summary>
        /// Вызов прорисовки документа в виде Control
        /// </summary>
        public void Draw(Control container, UltraToolTipManager uttm, bool resizeContainer)
        {
            // Resizing happens before drawing so the view lays out into the final container size.
            // The tab order is rebuilt over everything drawn.
            if (resizeContainer) m_docViewBase.ResizeContainer(container);
            m_docViewBase.Draw(container, uttm);
            Utils.BuildTabOrder(container);
            OnAfterDraw();
        }

        /// <summary>
        /// Вызов прорисовки документа в виде Control
        /// </summary>
        public void Draw(Control container, bool resizeContainer)
        {
            // Draws without a tooltip manager, passing null to the view.
            Draw(container, null, resizeContainer);
        }

        /// <summary>
        /// Заполнение документа значениями из его линка.
        /// </summary>
        public virtual void FillDocument()
        {
            try
            {
                // Loaded values replace the working DataSet reference itself; nothing is copied.
                DataSet ds = m_documentValues;  
                if (m_loadedValues != null) ds = m_loadedValues;  
                if (ds == null) return;
                m_documentValues = ds;
                var schemaBase = m_schema as DocumentSchema;

                // Если не проинициализированы связи алиасов - сделаем это
                if (m_schema.Relations == null && schemaBase != null)
                {
                    if (m_documentValues.Tables.Contains(ALIAS_TABLE))
                        schemaBase.InitRelations(m_documentValues.Tables[ALIAS_TABLE]);
                }
                // Handlers run for every table in DataSet order, including the alias table. Any
                // exception is logged and stops the rest of the fill.
                foreach (DataTable table in m_documentValues.Tables)
                    ExecuteTableHandlers(table.TableName);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка заполнения документа. ", ex);
            }
            OnFillDocument();
        }

        /// <summary>
        /// Runs handlers for one row, one column at a time, using the current cell value. It
        /// overwrites coord.Field, so the caller's coordinate object ends with the last column
        /// name.
        /// </summary>
        private void ExecuteRowHandlers(IDataCoordinates coord)
        {
            if (m_documentValues.Tables.IndexOf(coord.Alias) < 0)
            {
                ClientLogger.Error(string.Format("Не найдена таблица {0}", coord.Alias));
                return;
            }
            
            int rowNum = coord.GetRowNum();
            DataTable table = m_documentValues.Tables[coord.Alias];
            // A row number past the end does nothing. A negative one runs handlers with null
            // values, because GetValue returns null for it.
            if (table.Rows.Count <= rowNum) return;

            foreach (DataColumn column in table.Columns)
            {
                coord.Field = column.ColumnName;
                m_columnHandlers.ExecuteHandlers(coord, GetValue(coord));
            }
        }

        /// <summary>
        /// First runs handlers once with the whole DataTable, using an empty field and the
        /// coordinate's initial row. It then runs them for each row through a single reused
        /// coordinate.
        /// </summary>
        private void ExecuteTableHandlers(string tableName)
        {
            if (m_documentValues.Tables.IndexOf(tableName) < 0)
            {
                ClientLogger.Error(string.Format("Не найдена таблица {0}", tableName));
                return;
            }

            DataTable table = m_documentValues.Tables[tableName];
            // Empty tables get no handler calls at all, not even the table-level one.
            if (table.Rows.Count < 1) return;
            var coord = new MultiRowCoord(tableName, "");
            m_columnHandlers.ExecuteHandlers(coord, table);
            for (int i = 0; i < table.Rows.Count; i++)
            {
                coord.RowNum = i;
                ExecuteRowHandlers(coord);
            }
        }

        /// <summary>
        /// Получение списка таблиц, прочитанных из линка
        /// </summary>
        /// <returns></returns>
        public string[] GetTablesNames()
        {
            // Names come in DataSet order and include the alias table.
            var tableNames = new List<string>();
            foreach (DataTable dataTable in m_documentValues.Tables)
                tableNames.Add(dataTable.TableName);

            return tableNames.ToArray();
        }

        /// <summary>
        /// Получение списка колонок алиаса
        /// </summary>
        public string[] GetColumnsNames(string alias)
        {
            // An unknown alias gives null rather than an empty array.
            if (!HasAlias(alias)) return null;
            var columnsNames = new List<string>();
            foreach (DataColumn col in m_documentValues.Tables[alias].Columns)
                columnsNames.Add(col.ColumnName);
            return columnsNames.ToArray();
        }

        /// <summary>
        /// Генерация SQL-скрипта сохранения текущего состояния документа.
        /// </summary>
        public string GetSQLSaveScript()
        {
            // по умолчанию сохраняем все
            return string.Format("{0} {1}", GetSQLScriptCreate(), GetSQLScriptInsert(null, "", ""));
        }

        /// <summary>
        /// The filter is a DataTable.Select expression applied to every saved table, so it must be
        /// valid for each of them. guidStr is empty because it is written only when an Aliases
        /// DataSet is given.
        /// </summary>
        public string GetSQLSaveScript(string filter)
        {
            // по умолчаню сохраняем все, но cкриптом мы задаем условие для отбора линка, подбирая его по определенному атрибуту
            return string.Format("{0} {1}", GetSQLScriptCreate(), GetSQLScriptInsert(null, filter, ""));
        }

        /// <summary>
        /// Возвращает SQL-код для создания таблиц в #
        /// </summary>
        /// <returns></returns>
        private string GetSQLScriptCreate()
        {
            // Emits one CREATE TABLE per document table except the alias table, as a temporary
            // table named with # plus the table name. Each column's SQL type comes from the
            // schema's type entry for that table and column.
            var tsqlScript = new System.Text.StringBuilder(); // Формируемый скрипт 
            foreach (DataTable dataTable in m_documentValues.Tables)
            {
                if (dataTable.TableName.Equals(ALIAS_TABLE, StringComparison.InvariantCultureIgnoreCase))
                    continue;
                var sb = new System.Text.StringBuilder("");
                // row_id is added first when the table lacks it, e.g. a table T with column a
                // gives "CREATE TABLE #T (row_id UNIQUEIDENTIFIER,  [a] <type>)".
                if (!dataTable.Columns.Contains(ROW_ID))
                    sb.AppendFormat("CREATE TABLE #{0} ({1} UNIQUEIDENTIFIER,  ", dataTable.TableName, ROW_ID);
                else
                    sb.AppendFormat("CREATE TABLE #{0} (", dataTable.TableName);
                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    var sqlType = Schema.TableSchemas[dataTable.TableName][dataColumn.ColumnName].ToString();
                    sb.AppendFormat("[{0}] {1},", dataColumn.ColumnName, sqlType);
                }
                // The last column's trailing comma is trimmed before the closing parenthesis. Each
                // statement ends with CRLF.
                tsqlScript.AppendFormat("{0})\r\n", sb.ToString().TrimEnd(','));
            }
            return tsqlScript.ToString();
        }

        /// <summary>
        /// Возвращает таблицу для сохранения по имени алиаса.
        /// </summary>
        protected virtual DataTable GetSaveTable(string alias)
        {
            // The DataSet indexer gives null for an unknown alias.
            return m_documentValues.Tables[alias];
        }

        /// <summary>
        /// Возвращает таблицу для сохранения по ее номеру (с единицы).
        /// </summary>
        protected virtual DataTable GetSaveTable(int num)
        {
            // Positions are 1-based, as in the Aliases orders column: order 1 gives Tables[0].
            return m_documentValues.Tables[num - 1];
        }

        /// <summary>
        /// Формирует скрипт добавления рядов из данного документа (или заданных в aliases таблиц) 
        ///     в таблицы созданные на SQL Сервере в рамках одной сессии подключения.
        /// </summary>
        /// <param name="aliasesDS">DataSet с таблицей Alias (может с таблицей Aliases) - используется для сохранения таблиц в sys_alias с учетом условий сохранения из .dil возвращает SQL код</param>
        /// <param name="condition">Условие отбора сохраняемых рядов</param>
        /// <param name="guidStr">Значение для колонки rid.</param>
        /// <returns></returns>
        public string GetSQLScriptInsert(DataSet aliasesDS, string condition, string guidStr)
        {
            var tsqlScript = new System.Text.StringBuilder(); // Формируемый скрипт 
            DataTable dtAliases = null;
            string tblInfoSearch = ""; // условие выборки инфы с Aliases
            bool useAliasesInfo = false; // использование информации из таблицы Aliases - сохранение в sys_alias с учетом условий сохранения из .dil
            // Aliases mode needs the alias table plus a second table with rows. The per-table
            // nosync lookup is enabled only when the alias table has both calias and nosync
            // columns.
            if (aliasesDS != null && aliasesDS.Tables.Contains(ALIAS_TABLE))
            {
                // Таблица Aliases - для сохранения определенных таблиц и атрибутов в sys_alias
                useAliasesInfo = aliasesDS.Tables.Count > 1 && aliasesDS.Tables[1].Rows.Count > 0;
                dtAliases = aliasesDS.Tables[ALIAS_TABLE];
                if (dtAliases.Columns.Contains("calias") && dtAliases.Columns.Contains("nosync"))
                    tblInfoSearch = "calias = '{0}'";
            }

            // Получим набор таблиц для сохранения
            var tablesForSave = new List<DataTable>();
            // Each row of Tables[1] selects one table by its orders value: a number is a 1-based
            // position, other text is a table name. tablesForSave therefore lines up by index with
            // Tables[1].Rows, and tableNum is used to index both.
            if (useAliasesInfo)
            {
                foreach (DataRow alias in aliasesDS.Tables[1].Rows)
                {
                    string order = alias["orders"].ToString();
                    int ord;
                    if (int.TryParse(order, out ord))
                        tablesForSave.Add(GetSaveTable(ord));
                    else
                        tablesForSave.Add(GetSaveTable(order));
                }
            }
            else
            {
                // Without Aliases, every document table is saved, including the alias table; the
                // check on schema tables below drops tables the template lacks.
                foreach (DataTable dataTable in m_documentValues.Tables)
                {
                    tablesForSave.Add(GetSaveTable(dataTable.TableName));
                }
            }
            // int.TryParse below overwrites this as its out target, so its starting value is never
            // used.
            int aliasCount = 1;
            for (int tableNum = 0; tableNum < tablesForSave.Count; tableNum++)
            {
                DataTable dataTable = tablesForSave[tableNum];
                bool nosync = false;
                if (!Misc.IsStringEmpty(tblInfoSearch)) // Проверяем таблицу Aliases на разрешение сохранения таблицы
                {
                    DataRow[] aliasesInfo = dtAliases.Select(string.Format(tblInfoSearch, dataTable.TableName));
                    // Only the first matching calias row is used. A nosync value that
                    // bool.TryParse cannot read leaves nosync false, so the table is saved.
                    if (aliasesInfo.Length > 0 && aliasesInfo[0]["nosync"] != DBNull.Value)
                        bool.TryParse(aliasesInfo[0]["nosync"].ToString(), out nosync);
                }
                // Tables absent from the schema's template values are never saved.
                if (nosync || !Schema.DocumentValues.Tables.Contains(dataTable.TableName))
                    continue;
                // Entries are either a DataColumn, or a string holding a numeric literal that is
                // inserted as is.
                var cols = new List<object>();//Колонки таблицы, по которым идет вставка данных
                string tsqlScriptTableName = string.Format("#{0}", dataTable.TableName);
                string[] dbCols = null;
                bool isDefaultTable = false;
                bool firstKeyFieldFound = false;
                Relation rel = null;
                string currOrder = ""; // Номер таблицы из таблицы aliases
                string aliasCondition = "";
                if (useAliasesInfo)
                {
                    // In Aliases mode the target is the sys_table of the matching row, which may
                    // be a real table or a #temporary name.
                    tsqlScriptTableName = aliasesDS.Tables[1].Rows[tableNum]["sys_table"].ToString();
                    isDefaultTable = tsqlScriptTableName.Equals("sys_values", StringComparison.InvariantCultureIgnoreCase);

                    string[] docColumns = aliasesDS.Tables[1].Rows[tableNum]["columns"].ToString().Split(',');
                    bool isLinkKeyField = false;
                    currOrder = aliasesDS.Tables[1].Rows[tableNum]["orders"].ToString();
                    if (aliasesDS.Tables[1].Columns.IndexOf("condition") >= 0)
                        aliasCondition = aliasesDS.Tables[1].Rows[tableNum]["condition"].ToString();
                    // The link key column can come from the relation only when exactly one Aliases
                    // row has this orders value.
                    if (isDefaultTable)
                    {
                        DataRow[] rows = aliasesDS.Tables[1].Select(string.Format("orders = {0}", currOrder));
                        isLinkKeyField = rows.Length == 1;
                    }
                    dbCols = aliasesDS.Tables[1].Rows[tableNum]["sys_columns"].ToString().Split(',');
                    // Outside sys_values, document and database column lists must pair up by
                    // position, so their lengths must match.
                    if (!isDefaultTable && docColumns.Length != dbCols.Length)
                        throw new ArgumentException("Неверная структура таблиц Aliases");
                    rel = m_schema.Relations[dataTable.TableName];
                    foreach (string dcCol in docColumns)
                    {
                        string col = dcCol.Trim();
                        // When the relation's key field is listed, the sys_values link is taken
                        // from the relation's child field instead of key_field.
                        if (isLinkKeyField && rel != null &&
                            !Misc.IsStringEmpty(rel.ChildField) && 
                            col.Equals(rel.KeyField, StringComparison.InvariantCultureIgnoreCase))
                            firstKeyFieldFound = true;
                        // A numeric entry becomes a constant: columns "a, 5" with sys_columns "A,
                        // B" inserts the number 5 into B.
                        if (int.TryParse(col, out aliasCount))
                        {
                            // отрабатываем алиас
                            cols.Add(col);
                            continue;
                        }
                        // A row_id asked for but missing from the table is represented by a new
                        // DataColumn that does not belong to the table.
                        if (col.Equals(ROW_ID, StringComparison.InvariantCultureIgnoreCase)
                            && dataTable.Columns.IndexOf(ROW_ID) < 0)
                        {
                            cols.Add(new DataColumn(col));
                            continue;
                        }
                        if (dataTable.Columns.IndexOf(col) < 0)
                        {
                            ClientLogger.Error(
                                string.Format(
                                    "Не найдена колонка {0} в алиасе {1} при сохранении документа {2}",
                                    col, dataTable.TableName, Schema.ObjectCode));
                            // A missing column drops the sys_column at the same position so the
                            // two lists stay paired. Example: columns "a,x,b", sys_columns
                            // "A,X,B", x missing; cols holds only a, so index 1 is removed and
                            // dbCols becomes "A,B".
                            if (!isDefaultTable && cols.Count < dbCols.Length)
                            {
                                var keptDbCols = new List<string>(dbCols);
                                keptDbCols.RemoveAt(cols.Count);
                                dbCols = keptDbCols.ToArray();
                            }
                            continue;
                        }
                        cols.Add(dataTable.Columns[col]);
                    }
                }
                else
                {
                    foreach (DataColumn dcCol in dataTable.Columns)
                        cols.Add(dcCol);
                }
                // An empty condition makes DataTable.Select return every row.
                DataRow[] rowsToSave = dataTable.Select(condition);
                // Numbers saved rows from 1 within this table and is written to the orders column
                // of sys_values.
                int order = 1; // при раскидывании по sys_values 
                foreach (DataRow dataRow in rowsToSave)
                {
                    // Per-row rule from the Aliases condition column. ConformCondition keeps the
                    // row on any parse problem.
                    if (!Misc.IsStringEmpty(aliasCondition) && !ConformCondition(aliasCondition, dataRow.Table.TableName, dataRow))
                        continue;
                    // sys_values stores one row per cell: every DataColumn of the row becomes its
                    // own INSERT, and numeric literal entries are skipped.
                    if (isDefaultTable)
                    {
                        string keyField = aliasesDS.Tables[1].Rows[tableNum]["key_field"].ToString();
                        object link = firstKeyFieldFound && rel!=null
                                          ? dataRow[rel.ChildField]
                                          : dataRow[keyField];
                        // An empty key becomes SQL NULL. Otherwise FormatKeyLiteral writes numbers
                        // bare and quotes text.
                        string linkText = Misc.IsStringEmpty(link)
                                              ? "NULL"
                                              : FormatKeyLiteral(link);
                        // Two GUIDs per saved row: guid goes into row_id for all of the row's
                        // cells, and rid is the stored value when the cell itself is the row_id
                        // column.
                        string rid = Guid.NewGuid().ToString();
                        string guid = Guid.NewGuid().ToString();
                        foreach (object colItem in cols)
                        {
                            var col = colItem as DataColumn;
                            if (col == null) continue;
                            var sb = new System.Text.StringBuilder(string.Format(
                                "INSERT INTO {0} ([rid],[link],[orders],[group],[code],[varchar],[int],[numeric],[datetime],[{1}]) VALUES",
                                tsqlScriptTableName, ROW_ID));
                            // The rid column gets the caller's guidStr, group gets the table's
                            // orders value, and code gets the document column name.
                            sb.AppendFormat(@"('{0}', {1}, {2}, {3}, '{4}', ", guidStr, linkText, order, currOrder, col.ColumnName);
                            // значения полей, varchar, int, numeric, datetime
                            string[] value = new[] {"null", "null", "null", "null"};
                            object newValue = col.ColumnName.Equals(ROW_ID, StringComparison.InvariantCultureIgnoreCase) ? rid : dataRow[col];
                            if (col.DataType == typeof(string) || col.DataType == typeof(DBNull))
                                value[0] = string.Format(@"'{0}'", Convert.ToString(newValue).Replace("'", "''"));
                            if (col.DataType == typeof(short) || col.DataType == typeof(int) ||  col.DataType == typeof(long))
                            {
                                if (!Misc.IsStringEmpty(newValue))
                                    value[1] = newValue.ToString();
                            }
                            if (col.DataType == typeof(decimal))
                            {
                                if (!Misc.IsStringEmpty(newValue))
                                    value[2] = newValue.ToString().Replace(',', '.');
                            }
                            if (col.DataType == typeof(DateTime))
                                if (!Misc.IsStringEmpty(newValue))
                                {
                                    DateTime currValue;
                                    CommonUtils.TryParseDate(newValue.ToString(), out currValue);
                                    // Any year before 1900 is moved up to 1900, keeping month and
                                    // day. A parsed 15.03.1850 becomes 15.03.1900.
                                    if (currValue.Year < 1900)   //не проходила дата, если меньше 1900
                                        currValue = currValue.AddYears(1900 - currValue.Year);
                                    // The string from DateTimeConverter.ConvertDBDate must be in
                                    // the format CONVERT style 104 expects.
                                    value[3] = string.Format("CONVERT(DATETIME, '{0}', 104)",
                                                             DateTimeConverter.ConvertDBDate(currValue));
                                }
                            sb.AppendFormat("{0},'{1}')", string.Join(",", value), guid);
                            tsqlScript.AppendLine(sb.ToString());
                        }
                        order++;
                        continue;
                    }
                    // A #temporary sys_table gets a CREATE TABLE statement for each saved row,
                    // written just before that row's INSERT.
                    bool createTable = useAliasesInfo && tsqlScriptTableName.StartsWith("#");
                    var columns = new System.Text.StringBuilder("");
                    if (createTable)
                        columns.AppendFormat(" CREATE TABLE {0} (", tsqlScriptTableName);
                    var dbColumns = new System.Text.StringBuilder("");
                    var values = new System.Text.StringBuilder("");
                    for (int iColInd = 0; iColInd < cols.Count; iColInd++)
                    {
                        // col - реальная колонка SQLServer
                        DataColumn dataColumn = null;
                        TypeContainer typeContainer;
                        if (cols[iColInd] is DataColumn)
                        {
                            dataColumn = (DataColumn)cols[iColInd];
                            // A document column's SQL type comes from the schema. A literal entry
                            // uses the schema type of a column with that name if there is one, and
                            // an int type otherwise.
                            typeContainer = Schema.TableSchemas[dataTable.TableName][dataColumn.ColumnName];
                        }
                        else
                        {
                            string dataColumnName = (string)cols[iColInd];
                            if (Schema.TableSchemas[dataTable.TableName].Contains(dataColumnName))
                                typeContainer = Schema.TableSchemas[dataTable.TableName][dataColumnName];
                            else typeContainer = new TypeContainer(SqlDbType.Int, 0);
                        }
                        // In Aliases mode the database column name comes from sys_columns at the
                        // same position. Otherwise the document column name is used.
                        if (useAliasesInfo || dataColumn == null)
                        {
                            dbColumns.AppendFormat("[{0}],", dbCols[iColInd].Trim());
                            columns.AppendFormat("[{0}] {1},", dbCols[iColInd], typeContainer);
                        }
                        else
                        {
                            dbColumns.AppendFormat("[{0}],", dataColumn.ColumnName);
                            columns.AppendFormat("[{0}] {1},", dataColumn.ColumnName, typeContainer);
                        }

                        // работаем со значением
                        Type type;
                        string value;
                        if (dataColumn == null)
                        {
                            // Literals are treated as int and inserted unquoted.
                            type = typeof(int);
                            value = cols[iColInd].ToString();
                        }
                        else
                        {
                            type = dataColumn.DataType;
                            value = dataRow[dataColumn.ColumnName].ToString().Trim();
                            //значение может содержать кавычки, что нарушит SQL запрос, поэтому нужно 
                            // удвоить их, использовать '' как спецсимвол
                            value = value.Replace("'", "''");
                        }

                        if (type == typeof(DateTime) && !string.IsNullOrEmpty(value))
                        {
                            DateTime currValue;
                            CommonUtils.TryParseDate(value, out currValue);
                            if (currValue.Year < 1900)  //не проходила дата, если меньше 1900
                                currValue = currValue.AddYears(1900 - currValue.Year);
                            value = string.Format("CONVERT(DATETIME, '{0}', 104)",
                                                  DateTimeConverter.ConvertDBDate(currValue));
                        }

                        // An empty value becomes the null keyword, and Guid values are wrapped in
                        // quotes.
                        if (string.IsNullOrEmpty(value)) value = "null";
                        if (type == typeof(Guid)) value = string.Format("'{0}'", value);
                        if (type == typeof(DBNull) || type == typeof(string))
                        {
                            if (Schema != null && value.ToLower() != "null" && dataColumn != null)
                            {
                                // Truncation uses the unescaped length, and the text is escaped
                                // again afterwards. With max length 5, escaped ab''cde (raw
                                // ab'cde, 6 chars) becomes raw ab'cd and then ab''cd.
                                int fieldMaxLength = Schema.GetFieldMaxLength(dataTable.TableName, dataColumn.ColumnName);
                                string rawValue = value.Replace("''", "'");
                                if (fieldMaxLength > 0 && rawValue.Length > fieldMaxLength)
                                    value = rawValue.Substring(0, fieldMaxLength).Replace("'", "''");
                            }
                            value = string.Format("'{0}'", value);
                        }
                        // Whole numbers get a scale: "12" becomes 12.00, while "12.5" and null
                        // stay as they are.
                        if (type == typeof(decimal))
                        {
                            value = value.Replace(',', '.');
                            decimal someDecimal;
                            if (decimal.TryParse(value, out someDecimal)
                                && value.IndexOf("null") < 0
                                && value.IndexOf('.') < 0)
                                value += ".00";
                        }
                        if (value == "'null'") value = "null";  //из-за того что ctType == typeof(DBNull) || ctType == typeof(string) - добавляются '' => вернем их обратно
                        values.AppendFormat("{0},", value);
                    }
                    string tempScript = "";
                    // Temporary targets get the CREATE statement. Permanent Aliases targets get an
                    // extra RID column filled with guidStr.
                    if (createTable)
                        tempScript += string.Format("{0}) \r\n", columns.ToString().Trim(','));
                    else if (useAliasesInfo)
                    {
                        dbColumns.AppendFormat("[{0}],", "RID");
                        values.AppendFormat("'{0}',", guidStr);
                    }
                    // One INSERT per row, with trailing commas trimmed from both lists.
                    tempScript += string.Format(" INSERT INTO {0} ({1}) values ({2})\r\n",
                                            tsqlScriptTableName,
                                            dbColumns.ToString().TrimEnd(','),
                                            values.ToString().TrimEnd(','));
                    tsqlScript.AppendLine(tempScript);
                }
            }

            return tsqlScript.ToString();
        }

        /// <summary>
        /// Formats a sys_values link as an SQL literal. Integers and decimals are written in
        /// invariant form, e.g. "42" gives 42 and "1,50" gives 1.50. Any other text is quoted with
        /// single quotes doubled, e.g. A'1 gives 'A''1'.
        /// </summary>
        private static string FormatKeyLiteral(object value)
        {
            string text = Convert.ToString(value).Trim();
            long number;
            if (long.TryParse(text, System.Globalization.NumberStyles.Integer,
                              System.Globalization.CultureInfo.InvariantCulture, out number))
                return number.ToString(System.Globalization.CultureInfo.InvariantCulture);
            decimal decimalNumber;
            if (decimal.TryParse(text.Replace(',', '.'),
                                 System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowDecimalPoint,
                                 System.Globalization.CultureInfo.InvariantCulture, out decimalNumber))
                return decimalNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return string.Format("'{0}'", text.Replace("'", "''"));
        }

        /// <summary>
        /// Evaluates a "column op integer" rule against a row, with op being =, &lt;&gt;, &gt; or
        /// &lt;. Every parse or lookup problem is logged and gives true, so the row is still saved.
        /// </summary>
        private static bool ConformCondition(string aliasesCondition, string alias, DataRow row)
        {
            //Условия сохранения формата колонка условие число (без кавычек для строк) например: rid=123 или rid<123
            //Пока всегда к интам приводим
            //Первый операнд всегда колонка словаря
            if (Misc.IsStringEmpty(aliasesCondition))
                return true;
            //Меняем символы, чтобы не проходил разбор на entity
            aliasesCondition = aliasesCondition.Replace("&lt;", "<");
            aliasesCondition = aliasesCondition.Replace("&gt;", ">");
            aliasesCondition = aliasesCondition.Replace("&LT;", "<");
            aliasesCondition = aliasesCondition.Replace("&GT;", ">");
            // The capturing group makes Split keep the operator, so "rid<>5" gives
            // ["rid","<>","5"]. "<>" comes before "<" in the alternation, so it matches as one
            // operator.
            var rg=new System.Text.RegularExpressions.Regex(
                string.Format(@"({0}|{1}|{2}|{3})",
                System.Text.RegularExpressions.Regex.Escape("="), System.Text.RegularExpressions.Regex.Escape("<>"),
                System.Text.RegularExpressions.Regex.Escape(">"), System.Text.RegularExpressions.Regex.Escape("<")));
            string[] aliasCondition = rg.Split(aliasesCondition);
            // Anything other than exactly one operator, such as ">=", gives a different part count
            // and counts as a match.
            if (aliasCondition.Length != 3)
            {
                ClientLogger.Error(string.Format("Ошибка разбора условия сохранения. {0}", aliasesCondition));
                return true;
            }
            aliasCondition[0] = aliasCondition[0].Trim();
            if (row.Table.Columns.IndexOf(aliasCondition[0]) < 0)
            {
                ClientLogger.Error(string.Format("Не найдена колонка '{0}' в алиасе {1}.", aliasCondition[0], alias));
                return true;
            }
            int val;
            // Both the cell value and the operand must parse as int; int.TryParse allows the
            // spaces around the operand.
            if (!int.TryParse(row[aliasCondition[0]].ToString(), out val))
            {
                ClientLogger.Error(string.Format("Не удалось разобрать значение ячейки {0} условия. {1}", row[aliasCondition[0]], aliasesCondition));
                return true;
            }
            int operand;
            if (!int.TryParse(aliasCondition[2], out operand))
            {
                ClientLogger.Error(string.Format("Не удалось разобрать операнд {0} условия. {1}", aliasCondition[2], aliasesCondition));
                return true;
            }
            switch (aliasCondition[1])
            {
                case "=":
                    return val == operand;
                case "<>":
                    return val != operand;
                case ">":
                    return val > operand;
                case "<":
                    return val < operand;
            }
            // Unreachable in practice, because Split yields only the four operators handled above.
            return true;
        }

        #endregion

        #region Служебные методы

        /// <summary>
        /// интерфейс IDocumentSchema
        /// </summary>
        public IDocumentSchema Schema
        {
            get { return m_schema; }
        }

        /// <summary>
        /// The same collection that FillDocument, AddRow and OnChanged run.
        /// </summary>
        public ColumnHandlersCollection ColumnChangedHandler
        {
            get { return m_columnHandlers; }
        }

        #endregion

        #region Обработчики событий

        /// <summary>
        /// Custom accessors so the OnXxx methods can raise the events through the backing fields.
        /// </summary>
        public event EventHandler AfterDraw
        {
            add { m_afterDraw += value; }
            remove { m_afterDraw -= value; }
        }

        public event ColumnHandler AfterAddRow
        {
            add { m_afterAddRow += value; }
            remove { m_afterAddRow -= value; }
        }

        public event ColumnHandler AfterDeleteRow
        {
            add { m_afterDeleteRow += value; }
            remove { m_afterDeleteRow -= value; }
        }

        public event EventHandler AfterFillDocument
        {
            add { m_afterFillDocument += value; }
            remove { m_afterFillDocument -= value; }
        }

        #endregion

        #region Методы доступа к dataTable

        public DataTable GetDataTableCopy(int aliasNum)
        {
            // Resolves the alias number through the schema first.
            return GetDataTableCopy(Schema.ResolveAlias(aliasNum.ToString()));
        }

        /// <summary>
        /// Returns a detached copy, so changes to it never reach the document. A missing DataSet or
        /// table is logged and gives null.
        /// </summary>
        public DataTable GetDataTableCopy(string alias)
        {
            if (m_documentValues == null)
            {
                ClientLogger.Error(string.Format("Невозможно получить значение {0} из пустой таблицы m_documentValues", alias));
                return null;
            }
            if (m_documentValues.Tables.IndexOf(alias) < 0)
            {
                ClientLogger.Error(string.Format("Таблица {0} не найдена в m_documentValues", alias));
                return null;
            }
            return m_documentValues.Tables[alias].Copy();
        }

        /// <summary>
        /// A missing table gives null silently, a missing column is logged and gives null, and rows
        /// out of range give null. DBNull is returned as null.
        /// </summary>
        protected object GetValue(string alias, string field, int rowNum)
        {
            if (m_documentValues.Tables.IndexOf(alias) < 0)
                return null;

            DataTable table = m_documentValues.Tables[alias];
            if (table.Columns.IndexOf(field) < 0)
            {
                ClientLogger.Error(string.Format("Ошибка чтения. Колонка {0} не найдена в таблице {1}", field, alias));
                return null;
            }
            if (rowNum < 0 || rowNum >= table.Rows.Count) return null;

            object ret = table.Rows[rowNum][field];
            return ret == DBNull.Value ? null : ret;
        }

        /// <summary>
        /// Throws on a null coordinate; all other problems give null.
        /// </summary>
        public virtual object GetValue(IDataCoordinates coord)
        {
            if (coord == null)
                throw new ArgumentNullException("coord", "Не инициализирована коорината.");

            return GetValue(coord.Alias, coord.Field, coord.GetRowNum());
        }

        /// <summary>
        /// Pushes a changed parent value into matching child cells of every relation whose parent
        /// table and field match case-insensitively. Child writes go through SetValue, so the
        /// change cascades further down and runs handlers.
        /// </summary>
        private void ChangeRelatedValues(string alias, string field, object oldValue, object newValue)
        {
            if (m_schema.Relations == null || Misc.IsStringEmpty(alias) || Misc.IsStringEmpty(field))
                return;
            foreach (Relation rel in m_schema.Relations)
            {
                if (Misc.IsStringEmpty(rel.ParentTable) || Misc.IsStringEmpty(rel.ParentField))
                    continue;

                if (!rel.ParentTable.Equals(alias, StringComparison.InvariantCultureIgnoreCase) ||
                    !rel.ParentField.Equals(field, StringComparison.InvariantCultureIgnoreCase))
                    continue;

                int rowCount = GetRowCount(rel.ChildTable);
                for (int i = 0; i < rowCount; i++)
                {
                    object currValue = GetValue(rel.ChildTable, rel.ChildField, i);
                    // Boxed numbers fail the reference test, so the text comparison does the
                    // matching: an old key -4 matches a child cell -4 through "-4".
                    if (currValue == oldValue ||
                        !Misc.IsStringEmpty(currValue) && !Misc.IsStringEmpty(oldValue) &&
                        currValue.ToString().Equals(oldValue.ToString(), StringComparison.InvariantCultureIgnoreCase))
                        SetValue(rel.ChildTable, rel.ChildField, i, newValue);
                }
            }
        }

        /// <summary>
        /// Core write. A missing table silently gives false, a missing column is logged and gives
        /// false, and an empty value is stored as DBNull. A row number out of range gives false
        /// before anything changes.
        /// </summary>
        private bool SetTableValue(string alias, string field, int rowNum, object value)
        {
            // Ошибки не сообщаем - это может быть вызвано тем, что в документе нет нужной колонки
            if (m_documentValues == null || m_documentValues.Tables.IndexOf(alias) < 0) return false;

            DataTable table = m_documentValues.Tables[alias];
            if (table.Columns.IndexOf(field) < 0)
            {
                ClientLogger.Error(string.Format("Запись невозможна. Координаты не найдены [{0}, {1}, {2}]", alias, field, rowNum));
                return false;
            }
            if (Misc.IsStringEmpty(value))
                value = DBNull.Value;
            if (rowNum >= table.Rows.Count || rowNum < 0) return false;

            DataRow row = table.Rows[rowNum];
            object prevVal = row[field];
            row[field] = value;

            // Ставим в служебной таблице, что документ был изменен,
            // столбец upd будет в служебной таблице только для документов, в которых её добавили,
            // остальные документы ее не содержат
            DataTable infTbl = m_documentValues.Tables[0];  
            // Tables[0] is treated as the service table even when it is the table being edited.
            if (infTbl.Rows.Count > 0)
                if (infTbl.Columns.Contains("upd"))
                {
                    infTbl.Rows[0]["upd"] = "1";
                    infTbl.AcceptChanges();
                }
            // Ставим флаг изменения в таблице - используется при сохранении.
            // Данное обстоятельство не очень красивое, но оно обусловлено тем, 
            // что при изменении даты (маркер modify) - сохранения не происходит,
            // поскольку других изменений не было. Используется только для заголовочных таблиц.
            if (table.Columns.Contains("upd"))
                row["upd"] = "1";
            // Related values are updated before AcceptChanges. AcceptChanges leaves no pending
            // RowState, so changes are tracked only by upd cells and IsChanged.
            ChangeRelatedValues(alias, field, prevVal, value);
            table.AcceptChanges();

            return true;
        }

        /// <summary>
        /// Запись в таблицу
        /// </summary>
        /// <param name="coord">Расположение данных</param>
        /// <param name="value">Значение</param>
        protected virtual bool SetTableValue(IDataCoordinates coord, object value)
        {
            return SetTableValue(coord.Alias, coord.Field, coord.GetRowNum(), value);
        }

        /// <summary>
        /// Builds a coordinate from the parts so OnChanged and the handlers get the same shape of
        /// input as the public overload.
        /// </summary>
        private bool SetValue(string alias, string field, int rowNum, object value)
        {
            if (!SetTableValue(alias, field, rowNum, value)) return false;
            return OnChanged(new MultiRowCoord(alias, field, rowNum), value);
        }

        public bool SetValue(IDataCoordinates coord, object value)
        {
            // Returns false without running handlers when the cell cannot be written.
            if (!SetTableValue(coord, value)) 
                return false;

            return OnChanged(coord, value);
        }

        public bool SetValue(IDataCoordinates coord, int delta, object value)
        {
            // HasRow checks only the upper bound. With coord row 2 and delta 1, row 3 must exist,
            // so Count must be above 3.
            if (!HasRow(coord, delta))
                throw new ArgumentException("В таблице нет ряда с такими координатами", "delta");

            int rowNum = coord.GetRowNum() + delta;
            MultiRowCoord coordValue = new MultiRowCoord(coord.Alias, coord.Field, rowNum);
            return SetValue(coordValue, value);
        }

        public string GetText(IDataCoordinates coords)
        {
            // An empty value gives "".
            object value = GetValue(coords);
            if (Misc.IsStringEmpty(value))
                return "";
            return value.ToString();
        }

        /// <summary>
        /// Writes the value itself, then sets IsChanged and returns the handlers' result. A failed
        /// write gives false, and no handlers run.
        /// </summary>
        public bool OnChanged(IDataCoordinates coord, object value)
        {
            if (!SetTableValue(coord, value)) return false;
            IsChanged = true;
            return m_columnHandlers.ExecuteHandlers(coord, value);
        }

        /// <summary>
        /// Получение массива алиасов по строке вызова со вложенными алиасами типа {H99, G2.45, G3.Inn, Sm.88.N}.
        /// </summary>
        public string[][] GetCallAliases(string callStr)
        {
            // An empty string gives one empty group rather than an empty array.
            if (Misc.IsStringEmpty(callStr))
                return new[] { new string[] { } };

            string[] strs = callStr.Split(',');
            var ret = new string[strs.Length][];
            for (int i = 0; i < strs.Length; i++)
            {
                // Each comma part is split on dots. Only parts with a dot have their first piece
                // resolved, and that happens before trimming. "1.a, b" gives [resolved "1", "a"]
                // and ["b"].
                ret[i] = strs[i].Split('.');
                if (ret[i].Length > 1) // Если это вложенный - то раскавычиваем и получим номер
                    ret[i][0] = Schema.ResolveAlias(ret[i][0]);
            }

            for (int i = 0; i < ret.Length; i++)
            {
                for (int j = 0; j < ret[i].Length; j++)
                    ret[i][j] = ret[i][j].Trim();
            }
            return ret;
        }

        public bool HasAlias(string alias)
        {
            // False when the values DataSet is null.
            return m_documentValues != null && (m_documentValues.Tables.IndexOf(alias) >= 0);
        }

        public bool HasColumn(IDataCoordinates coord)
        {
            if (coord == null)
                throw new ArgumentNullException("coord", "Не инициализирована координата.");

            if (!HasAlias(coord.Alias)) return false;
            DataTable table = m_documentValues.Tables[coord.Alias];
            return table.Columns.IndexOf(coord.Field) >= 0;
        }

        public bool HasRow(IDataCoordinates coord, int delta)
        {
            if (coord == null)
                throw new ArgumentNullException("coord", "Не инициализирована координата.");

            // Only the upper bound is checked, so a negative result counts as present.
            int rowNum = coord.GetRowNum() + delta;
            if (m_documentValues.Tables.IndexOf(coord.Alias) < 0)
            {
                ClientLogger.Error(string.Format("Таблицы {0} не существует в документе", coord.Alias));
                return false;
            }
            DataTable table = m_documentValues.Tables[coord.Alias];
            return table.Rows.Count > rowNum;
        }

        public virtual int GetRowCount(string alias)
        {
            // -1 marks an unknown alias, distinct from an empty table's 0.
            if (m_documentValues.Tables.IndexOf(alias) < 0) return -1;
            return m_documentValues.Tables[alias].Rows.Count;
        }

        /// <summary>
        /// Removes all rows directly, without relation cascades, handlers or the delete event.
        /// </summary>
        public virtual bool ClearRows(string alias)
        {
            if (m_documentValues.Tables.IndexOf(alias) < 0) return false;
            var table = m_documentValues.Tables[alias];
            table.Rows.Clear();
            table.AcceptChanges();
            return table.Rows.Count == 0;
        }

        /// <summary>
        /// Collects key column names in a StringDictionary, so names equal except for case count
        /// once. The returned order comes from the dictionary and is not insertion order.
        /// </summary>
        protected string[] GetKeyFields(Relation relation, string field)
        {
            if (relation == null)
                throw new ArgumentNullException("relation", "Не инициализировано отношение.");
            var dictRes = new StringDictionary();
            // A non-empty field takes the place of the relation's KeyField.
            if (Misc.IsStringEmpty(field))
            {
                if (relation.KeyFieldDefined)
                    dictRes.Add(relation.KeyField, relation.KeyField);
            }
            else
            {
                dictRes.Add(field, field);
            }
            // Extra key_field values come from Aliases rows whose orders equals the relation's
            // orders, and only for DocumentSchema schemas.
            if (!Misc.IsStringEmpty(relation.Orders) && m_schema is DocumentSchema)
            {
                var schemaBase = (DocumentSchema)m_schema;
                    //Нужно прочитать ключевые поля из таблицы Aliases
                    if (schemaBase.Aliases != null && schemaBase.Aliases.Tables.Count > 1 &&
                        schemaBase.Aliases.Tables[1].Columns.IndexOf("key_field") > -1)
                    {
                        DataRow[] schemaRows =
                            schemaBase.Aliases.Tables[1].Select(string.Format("orders = {0}", relation.Orders));
                        foreach (DataRow schemaRow in schemaRows)
                        {
                            string keyField = schemaRow["key_field"].ToString();
                            if (!Misc.IsStringEmpty(keyField) && !dictRes.ContainsKey(keyField))
                                dictRes.Add(keyField, keyField);
                        }
                    }
                }
            var retValue = new string[dictRes.Count];
            {
                int i = 0;
                foreach (string curValue in dictRes.Values)
                {
                    retValue[i] = curValue;
                    i++;
                }
                return retValue;
            }
        }

        /// <summary>
        /// Gives each key column its own new negative value, e.g. -5 and then -6, because each call
        /// keeps counting down. It then copies the parent table's first-row parent field into the
        /// child field when all of those exist.
        /// </summary>
        private void FillNewRowKeys(DataRow row, Relation rel)
        {
            string[] columnNames = GetKeyFields(rel, "");
            foreach (string columnName in columnNames)
                row[columnName] = CreateUniqueColumnValue(row, columnNames);
            if (Misc.IsStringEmpty(rel.ParentTable) || Misc.IsStringEmpty(rel.ParentField))
                return;
            if (m_documentValues.Tables.IndexOf(rel.ParentTable) >= 0)
                if (m_documentValues.Tables[rel.ParentTable].Rows.Count > 0)
                    if (m_documentValues.Tables[rel.ParentTable].Columns.IndexOf(rel.ParentField) >= 0)
                        row[rel.ChildField] = m_documentValues.Tables[rel.ParentTable].Rows[0][rel.ParentField];
        }

        /// <summary>
        /// Инициализация нового ряда в таблице значений документа.
        /// </summary>
        /// <param name="row">Созданный ряд.</param>
        protected virtual void FillNewRow(DataRow row)
        {
            // Tables unknown to the schema get no defaults and no keys.
            if (!Schema.HasTable(row.Table.TableName)) return;
            DataTable schemaTable = Schema.GetSchemaTable(row.Table.TableName);
            
            // Проверим, что в таблице, по которой идет заполнение еще нет строк
            // Тогда эта таблица вызывается не из линка (не автоматически) - проинициализируем значениями по умолчанию
            if (schemaTable == null || schemaTable.Rows.Count == 0)
            { 
                Relation rel = m_schema.Relations[row.Table.TableName];
                if (rel == null || !rel.KeyFieldDefined) return;
                FillNewRowKeys(row, rel);
                return;
            }
            // Otherwise the template's first row supplies default values for every shared column.
            foreach (DataColumn dataColumn in schemaTable.Columns)
                if (row.Table.Columns.IndexOf(dataColumn.ColumnName) >= 0)
                    row[dataColumn.ColumnName] = schemaTable.Rows[0][dataColumn.ColumnName];
            // Проверим наличие ключевых полей
            Relation relation = null;
            foreach (Relation curRel in m_schema.Relations)
            {
                // The first relation whose child table matches exactly, case included, decides the
                // row's keys.
                if (curRel.ChildTable != row.Table.TableName) continue;
                relation = curRel;
                break;
            }
            if (relation != null && relation.KeyFieldDefined)
            {
                string[] columnNames = GetKeyFields(relation, "");
                foreach (string columnName in columnNames)
                    row[columnName] = CreateUniqueColumnValue(row, columnNames);
                // The parent link is copied from the parent's first row only when the key field
                // and child field differ, so it does not overwrite the key just created.
                if (!Misc.IsStringEmpty(relation.ParentTable) && !relation.KeyField.Equals(relation.ChildField))
                {
                    DataTable parent = m_documentValues.Tables[relation.ParentTable];
                    if (parent.Rows.Count > 0)
                        row[relation.ChildField] = parent.Rows[0][relation.ParentField];
                }
            }
            // Each relation that GetLookingUp returns for this table also gets unique values for
            // its parent field and any Aliases key fields.
            Relation[] rels = m_schema.Relations.GetLookingUp(row.Table.TableName);
            if (rels == null || rels.Length <= 0) return;
            foreach (Relation rel in rels)
            {
                string[] keyCols = GetKeyFields(rel, rel.ParentField);
                foreach (string colName in keyCols)
                    row[colName] = CreateUniqueColumnValue(row, keyCols);
            }
        }

        /// <summary>
        /// A key counts as taken when any relation's child table has it in any key column. It is
        /// checked against table copies through DataTable.Select.
        /// </summary>
        private bool IsUniqueKey(string key)
        {
            if (m_schema.Relations == null || m_schema.Relations.Count == 0)
            {
                // Without relations nothing can be checked, so every key is reported unique.
                ClientLogger.Error("Не удалось проверить уникальность линка - возвращаем true");
                return true;
            }
            foreach (Relation rel in m_schema.Relations)
            {
                string[] cols = GetKeyFields(rel, "");
                var whereStr = new System.Text.StringBuilder("");
                foreach (string col in cols)
                    whereStr.AppendFormat("OR {0} = {1}", col, key);
                DataTable childTable = GetDataTableCopy(rel.ChildTable);
                if (childTable == null || whereStr.Length < 2)
                    continue;
                // Substring(2) drops the leading "OR": for one column id and key -5 the filter is
                // " id = -5".
                DataRow[] rows = childTable.Select(whereStr.ToString().Substring(2));
                if (rows.Length > 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Produces temporary negative keys that never clash with rows of relation tables or with
        /// the row's own key columns.
        /// </summary>
        protected int CreateUniqueColumnValue(DataRow row, string[] columnsList)
        {
            if (row == null)
                throw new ArgumentNullException("row", "Не инициализирован ряд.");
            if (columnsList == null)
                throw new ArgumentNullException("columnsList", "Не инициализирован список колонок.");
            int value = m_lastUniqueValue;
            // The first start is minus the key-column count times the table's rows: 2 columns and
            // 3 rows give -6, so the first candidate tried is -7.
            if (value >= 0)
                value = -(columnsList.Length*row.Table.Rows.Count);
            bool containsKey;
            do
            {
                // Decrements before each check, so the stored last value is never reused.
                value--;
                containsKey = !IsUniqueKey(value.ToString());
                if (!containsKey)
                    foreach (string column in columnsList)
                        if (row[column].ToString().Equals(value.ToString()))
                        {
                            containsKey = true;
                            break;
                        }
            } while (containsKey);
            m_lastUniqueValue = value;
            return value;
        }

        /// <summary>
        /// For each relation GetLookingUp returns for the new row's table, adds one dependent row
        /// whose child field holds the new row's parent value. A relation with an empty ChildTable
        /// or ChildField stops the whole loop.
        /// </summary>
        private void AddRowCascade(DataRow addedRow)
        {
            if (m_schema.Relations == null) return;
            Relation[] rels = m_schema.Relations.GetLookingUp(addedRow.Table.TableName);
            if (rels == null || rels.Length == 0)
                return;
            foreach (Relation rel in rels)
            {
                if (Misc.IsStringEmpty(rel.ChildTable) || Misc.IsStringEmpty(rel.ChildField))
                    break;
                // The dependent table is captured before the new row is added, so it shows only
                // earlier dependents.
                var dvDependent = new DataView(GetDataTableCopy(rel.ChildTable));
                string parentFieldValue 
                    = BudgetClassification.GetRelationFieldValue(rel.ParentField, addedRow);
                // The parent value goes into the filter unquoted, e.g. "fk = -5 AND first_rec =
                // 1".
                if (dvDependent.Table.Columns.IndexOf(FIRST_REC_FIELD) >= 0)
                    dvDependent.RowFilter = string.Format("{0} = {1} AND {2} = 1", rel.ChildField,
                                                          parentFieldValue, FIRST_REC_FIELD);
                else
                    dvDependent.RowFilter = string.Format("{0} = {1}", rel.ChildField, parentFieldValue);
                var dCoord = new MultiRowCoord(rel.ChildTable, "");
                // AddRow is called recursively, so the dependent row gets defaults, handlers and
                // its own cascade before its link is set here.
                if (!AddRow(dCoord))
                {
                    ClientLogger.Error("Ошибка каскадного добавления рядов");
                    break;
                }

                // The new dependent row is the last one in its table.
                dCoord.RowNum = GetRowCount(dCoord.Alias) - 1;
                dCoord.Field = rel.ChildField;

                SetValue(dCoord, BudgetClassification.GetRelationFieldValue(rel.ParentField, addedRow));
                dCoord.Field = "dt_ct";
                if (HasColumn(dCoord))
                    SetValue(dCoord, 3);
                dCoord.Field = FIRST_REC_FIELD;
                // first_rec is set to 1 only for the first dependent of this parent value.
                if (HasColumn(dCoord) && dvDependent.Count == 0)
                    SetValue(dCoord, 1);
            }
        }

        /// <summary>
        /// Appends a blank row and accepts changes. A missing table is logged and gives null.
        /// </summary>
        protected virtual DataRow AddRow(string alias)
        {
            if (m_documentValues.Tables.IndexOf(alias) < 0)
            {
                ClientLogger.Error(string.Format("Ошибка добавления ряда. Таблицы {0} не существует в документе", alias));
                return null;
            }
            var table = m_documentValues.Tables[alias];
            var row = table.NewRow();
            table.Rows.Add(row);
            table.AcceptChanges();
            return row;
        }

        public virtual bool AddRow(IDataCoordinates coord)
        {
            if (coord == null)
                throw new ArgumentNullException("coord", "Указана не инициализированная координата.");
            
            // FillNewRow writes cells directly, so defaults and keys skip upd flags, relation
            // propagation and IsChanged.
            var row = AddRow(coord.Alias);
            if (row == null) return false;
            FillNewRow(row);
            // Событие для того, чтобы у грида появилась строка.
            OnAfterAddRow(coord);
            // Событие для задания значений по умолчанию и тд и тп.
            var currCoord = new MultiRowCoord(coord.Alias, "", GetRowCount(coord.Alias) - 1);
            ExecuteRowHandlers(currCoord);
            // The cascade runs last so dependents link to the finished row's parent values.
            AddRowCascade(row);
            return true;
        }

        /// <summary>
        /// Получает текущий номер активного ряда алиаса.
        /// </summary>
        /// <param name="alias"></param>
        public int GetActiveNum(string alias)
        {
            // -1 for an unknown alias; otherwise the view decides.
            if (!HasAlias(alias)) return -1;
            return m_docViewBase.GetActiveNum(alias);
        }

        public bool IsVisibleData(IDataCoordinates coord)
        {
            // A missing column is never visible; otherwise the view decides.
            if (!HasColumn(coord))
                return false;
            return m_docViewBase.IsVisibleData(coord);
        }

        /// <summary>
        /// Удаляет строку из таблицы документа.
        /// Если строки стоят на "верхушке" дерева
        ///     (имя таблицы нельзя получить из номера в Schema.ResolveAlias)
        ///     то строки в ней удаляются при перезаполнении
        /// </summary>
        /// <returns>Возвращает true если строка удалена</returns>
        public bool DeleteRow(IDataCoordinates coord)
        {
            if (coord == null)
                throw new ArgumentNullException("coord", "Не инициализирована координата.");

            if (m_documentValues.Tables.IndexOf(coord.Alias) < 0)
            {
                ClientLogger.Error(string.Format("Ошибка удаления ряда. Таблицы {0} не существует в документе", coord.Alias));
                return false;
            }

            DataTable table = m_documentValues.Tables[coord.Alias];
            int rowNum = coord.GetRowNum();
            if (rowNum < 0 || rowNum >= table.Rows.Count) return false;
            // Child rows of every relation that has this alias as parent are removed first, each
            // through a recursive DeleteRow, so deeper levels go too.
            if (m_schema.Relations != null && m_schema.Relations.Count > 0)
            {
                // Нужно обработать связанные таблицы
                List<Relation> rels = new List<Relation>();
                foreach (Relation currRel in m_schema.Relations)
                {
                    if (Misc.IsStringEmpty(currRel.ParentTable))
                        continue;
                    if (currRel.ParentTable.Equals(coord.Alias, StringComparison.InvariantCultureIgnoreCase))
                        rels.Add(currRel);
                }

                foreach (Relation rel in rels)
                {
                    if (Misc.IsStringEmpty(rel.ParentField))
                        continue;
                    IDataCoordinates parentCoords = coord.SmartCopy(coord.Alias, rel.ParentField);
                    if (!HasColumn(parentCoords))
                        continue;
                    // An empty parent value removes no children, so unlinked child rows stay.
                    string parentValue = GetText(parentCoords);
                    if (Misc.IsStringEmpty(parentValue))
                        continue;
                    MultiRowCoord childCoords = new MultiRowCoord(rel.ChildTable, rel.ChildField);
                    if (!HasColumn(childCoords))
                        continue;
                    // Все в порядке - таблица нужная на месте (fix для UPO_DOC_CLAIM)
                    while (childCoords.RowNum < GetRowCount(childCoords.Alias))
                    {
                        string childValue = GetText(childCoords);
                        // Parent and child values are compared as text, ignoring case.
                        if (parentValue.Equals(childValue, StringComparison.InvariantCultureIgnoreCase))
                            DeleteRow(childCoords);
                        else
                            childCoords.RowNum++;
                    }
                   
                }
            }
            
            // Удалим данные из таблицы
            table.Rows.RemoveAt(rowNum);
            // The row is removed after its children, then the event fires with the caller's
            // coordinate.
            table.AcceptChanges();
            OnAfterDeleteRow(coord);
            return true;
        }

        public void ReplaceValues(DataSet values)
        {
            // Swaps the DataSet reference without copying, rebuilding relations or running
            // handlers; later edits change the caller's DataSet.
            m_documentValues = values;
        }

        /// <summary>
        /// Возвращает текущие координаты в исходной разметке.
        /// </summary>
        /// <returns>Может вернуть null, если данные находятся не в грид.</returns>
        public IDataCoordinates GetActiveCoord()
        {
            // Delegates to the view and can return null outside a grid.
            return m_docViewBase.GetActiveCoord();
        }

        #endregion
    }
}
