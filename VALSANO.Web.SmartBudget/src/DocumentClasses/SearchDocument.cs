/*
 * Runs a search over a dictionary: the user edits search settings held in a DataSet taken from the
 * schema, and those rows become a T-SQL batch that fills temp tables and asks stored procedures
 * for a condition string. That condition, together with values read from the parent document's
 * rows, is wrapped into a second batch. That batch is handed to a dictionary the user picks from,
 * and the picks end up in Values. Show must run first, since it stores the call parameters that
 * the background worker's completion handler reads later. After OnCallDictionary sets
 * m_filterField, the GetRowCount, GetValue, ClearRows, AddRow and SetTableValue overrides narrow
 * one table to rows whose OBJ_CODE matches that field's settings row, and they mirror edits into
 * table 1 of the search DataSet.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;

using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;

using System.Text;
using Dictionary=VALSANO.Web.SmartBudget.Classes.Dictionary;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Service;
using ObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Класс документа - поиск в дереве
    /// </summary>
    public class SearchDocument : Document, IDisposable
    {
        /// <summary>
        /// Field names starting with this prefix (case-insensitive) address the operator of a
        /// settings row rather than its value; SetTableValue strips the prefix to get the VAR_CODE
        /// to look up.
        /// </summary>
        private const string COLUMN_PREFIX = "column_oper_";
        private const string OBJ_CODE_FIELD = "obj_code";
        private const string TYPE_FIELD = "type";
        private const string VALUE_C_FIELD = "value_c";
        private const string TEXT_FIELD = "text";
        /// <summary>
        /// VAR_CODE of the field whose dictionary was last opened through OnCallDictionary; while
        /// it is empty, the table overrides do no filtering. Show resets it to empty.
        /// </summary>
        private string m_filterField = "";
        private string m_cObjCode = "";

        /// <summary>
        /// Passed to the dictionary call parameters; set in Show.
        /// </summary>
        private string m_dictFields = "";
        private string m_cDictCode = "";

        /// <summary>
        /// Table 0 holds one settings row per VAR_CODE (oper, value_c, text, type, obj_code and
        /// variant codes); table 1 holds rows keyed by OBJ_CODE and RECORD. PrepareQuery serializes
        /// both, and Dispose releases the DataSet.
        /// </summary>
        private readonly DataSet m_searchValues;

        /// <summary>
        /// Assigned only when the dictionary closes with a selection, so after a cancel or an error
        /// it keeps its earlier value (null before any successful search).
        /// </summary>
        public string[][] Values { get; private set; }

        /// <summary>
        /// Modal progress dialog shown while the worker runs; the completion handler closes it.
        /// </summary>
        private FormMessage m_progressForm = null;

        private bool m_multiselect;
        /// <summary>
        /// Element 0 is a comma-separated field list whose items may have the form name=..., and
        /// element 1 is passed to the parent's GetCallAliases; PrepareSearchQuery reads both
        /// elements.
        /// </summary>
        private string[] m_cParams;

        private readonly IDocument m_parentDoc;

        /// <summary>
        /// Конструктор класса SearchDocument
        /// </summary>
        /// <param name="parentDoc">Родительский документ</param>
        /// <param name="schema">DocumentSchema из дерева выбранного документа</param>
        public SearchDocument(SearchDocumentSchema schema, IDocument parentDoc)
            : base(schema, new DocumentController(), new SearchDocumentView(), "-1", null)
        {
            // The parent is required because PrepareSearchQuery reads its row count, column types
            // and cell values.
            if (parentDoc == null)
            {
                throw new ArgumentNullException("parentDoc", "Не инициализирован документ родитель");
            }

            // Taken once; every later edit and every generated query uses this same instance.
            m_searchValues = schema.GetSearchValues();
            m_parentDoc = parentDoc;
        }

        public void Show(string objCode, string dictFields, bool multiselect, string cDictCode, string[] cParams)
        {
            // открываем форму с атрибутами поиска
            using(var f = new FormSearch(this))
            {
                // On cancel nothing is stored and no query runs, so the fields keep whatever an
                // earlier call set.
                if(f.ShowDialog() != DialogResult.OK)
                {
                    f.Dispose();
                    return;
                }

                f.Dispose();
                // These fields must be set before PrepareSettings, because the completion handler
                // reads them only after the worker has finished.
                m_cObjCode = objCode;
                m_dictFields = dictFields;
                m_multiselect = multiselect;
                m_cDictCode = cDictCode;
                m_cParams = cParams;

                // A new search starts unfiltered, so the table overrides behave like the base
                // until OnCallDictionary runs again.
                m_filterField = "";

                // формируем запрос с настройками поиска и запускаем процесс загрузки справочника
                PrepareSettings(PrepareQuery());
            }
        }

        /// <summary>
        /// Экранирует значение для вставки в строковый литерал запроса
        /// </summary>
        /// <param name="value">Значение</param>
        /// <returns>Экранированная строка</returns>
        private static string EscapeSql(object value)
        {
            // Null becomes an empty string, and each single quote is doubled so the result fits
            // inside '...'; for example it's becomes it''s.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Формирует литерал запроса: число остаётся как есть, прочее - строковый литерал
        /// </summary>
        /// <param name="value">Значение</param>
        /// <returns>Литерал для запроса</returns>
        private static string ToSqlLiteral(string value)
        {
            // Text that parses as an invariant-culture decimal (optional sign, surrounding spaces,
            // a point) is returned unchanged, so " -12.5 " stays as typed. Anything else, such as
            // "1,5", "1e3" or "1,000", becomes a quoted, escaped literal like '1,5'.
            decimal number;
            if(decimal.TryParse(value,
                                NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
                                NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                                CultureInfo.InvariantCulture, out number))
            {
                return value;
            }

            return string.Format("'{0}'", EscapeSql(value));
        }

        /// <summary>
        /// Формируем запрос для формирования условия поиска
        /// </summary>
        /// <returns></returns>
        private string PrepareQuery()
        {
            // The temp table is dropped and recreated so that a repeated search in the same
            // connection starts with no rows from an earlier run.
            var sb = new StringBuilder(" if object_id ('tempdb..#SEARCH_SETTINGS','U') is not null \n drop table #SEARCH_SETTINGS \n CREATE TABLE #SEARCH_SETTINGS (OPER varchar(20) NULL,VALUE_C varchar(254) NULL,[TEXT] varchar(254) NULL,TYPE varchar(100) NULL,OBJ_CODE varchar(30) NULL,VAR_CODE varchar(100) NULL,VAR_CODE_M varchar(100) NULL,VAR_CODE_N varchar(100) NULL) \n");

            // The rows are inserted with one INSERT header followed by SELECTs joined by union
            // all; the header is written only when at least one row exists.
            if(m_searchValues.Tables[0].Rows.Count > 0)
            {
                sb.Append(" INSERT #SEARCH_SETTINGS(oper,value_c,[text],type,obj_code,var_code,var_code_m,var_code_n) \n");
            }

            for(int i = 0; i < m_searchValues.Tables[0].Rows.Count; i++)
            {
                DataRow dr = m_searchValues.Tables[0].Rows[i];
                string type = dr[TYPE_FIELD].ToString();
                string value_c = dr[VALUE_C_FIELD].ToString();
                string text = dr[TEXT_FIELD].ToString();

                // For numeric settings, both values are trimmed and commas become points, so "1,5"
                // is sent as "1.5"; a value that is just "." is sent as empty.
                if("N".Equals(type, StringComparison.InvariantCultureIgnoreCase))
                {
                    if(!Misc.IsStringEmpty(value_c))
                    {
                        value_c = value_c.Trim().Replace(",", ".");
                        if(value_c.Length == 1 && value_c.Equals("."))
                            value_c = "";
                    }

                    if(!Misc.IsStringEmpty(text))
                    {
                        text = text.Trim().Replace(",", ".");
                        if(text.Length == 1 && text.Equals("."))
                            text = "";
                    }
                }

                // All eight values are written as quoted strings because every column of
                // #SEARCH_SETTINGS is varchar.
                sb.AppendFormat("select '{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}' ",
                                EscapeSql(dr["oper"]),
                                EscapeSql(value_c),
                                EscapeSql(text),
                                EscapeSql(type),
                                EscapeSql(dr[OBJ_CODE_FIELD]),
                                EscapeSql(dr["var_code"]),
                                EscapeSql(dr["var_code_m"]),
                                EscapeSql(dr["var_code_n"]));
                // union all goes only between rows, so with three rows it appears after the first
                // two and not after the last.
                if(i < m_searchValues.Tables[0].Rows.Count - 1)
                {
                    sb.Append(" union all");
                }

                sb.Append(" \n");
            }

            // The second temp table follows the same drop, create and union pattern for table 1 of
            // the search DataSet.
            sb.Append("  if object_id ('tempdb..#SEARCH_SETTINGS1','U') is not null \n drop table #SEARCH_SETTINGS1 \n CREATE TABLE #SEARCH_SETTINGS1 (RECORD int,OBJ_CODE varchar(30) NULL)\r\n");

            if(m_searchValues.Tables[1].Rows.Count > 0)
            {
                sb.Append(" INSERT #SEARCH_SETTINGS1(RECORD,OBJ_CODE) \n");
            }

            for(int i = 0; i < m_searchValues.Tables[1].Rows.Count; i++)
            {
                DataRow dr = m_searchValues.Tables[1].Rows[i];
                // RECORD is also sent quoted, so the server converts the text into the int column.
                sb.AppendFormat("select '{0}','{1}'", EscapeSql(dr["RECORD"]), EscapeSql(dr[OBJ_CODE_FIELD]));
                if(i < m_searchValues.Tables[1].Rows.Count - 1)
                {
                    sb.Append(" union all\r\n");
                }

                sb.Append(" \n");
            }

            // The save procedure runs before the condition procedure, both with the same document
            // code; the worker later keeps only the first cell of the first returned table as the
            // condition.
            sb.AppendFormat(
                " exec dbo.SEARCH_SETTINGS_SAVE @DocCode='{0}',@AutoCode=default,@AutoFieldObjCode=default \r\n",
                EscapeSql(m_cObjCode));
            sb.AppendFormat(
                " exec dbo.SEARCH_SETTINGS_GET_CONDITION @DocCode='{0}',@AutoCode=default\r\n",
                EscapeSql(m_cObjCode));

            return sb.ToString();
        }

        /// <summary>
        /// Получение условий поиска
        /// </summary>
        /// <returns></returns>
        public DataTable GetSearchData()
        {
            // A copy is returned, so callers cannot change the settings rows the queries are built
            // from.
            return m_searchValues.Tables[0].Copy();
        }

        /// <summary>
        /// Обработчик вызова справочника
        /// </summary>
        /// <param name="coord">Координата ячейки</param>
        /// <param name="value">Текущем значение</param>
        /// <returns>
        /// Если false то нужно остановить выполенение родительской функции
        /// </returns>
        public override bool OnCallDictionary(IDataCoordinates coord, object value)
        {
            if(coord == null)
            {
                throw new ArgumentNullException("coord", "Не инициализирована координата.");
            }

            // Storing the field turns on filtering in the table overrides until Show resets it.
            m_filterField = coord.Field;

            // The coordinate is redirected to the alias the schema resolves from "1", keeping the
            // original field name.
            return base.OnCallDictionary(
                coord.SmartCopy(Schema.ResolveAlias("1"), coord.Field),
                value);
        }

        /// <summary>
        /// Возвращает CODE показателя для фильтрации
        /// </summary>
        /// <returns>CODE показателя</returns>
        private string GetObjCode()
        {
            // Finds the settings row whose VAR_CODE equals the current filter field and returns
            // the obj_code of the first match, or null when none matches.
            DataRow[] founded = m_searchValues.Tables[0].Select(string.Format("VAR_CODE = '{0}'", m_filterField));
            if(founded.Length == 0)
            {
                return null;
            }

            return founded[0][OBJ_CODE_FIELD].ToString();
        }

        /// <summary>
        /// Фильтрация строк вспомогательной таблицы в зависимости от столбца
        /// </summary>
        /// <param name="baseTable">Определяет, где будет производится фильтрация (в основной или вспомогательной таблице)</param>
        private DataRow[] GetFilteredSelects(bool baseTable)
        {
            // An empty or null code makes this return null, which GetRowCount, GetValue and
            // SetTableValue treat as "no filtering" and ClearRows treats as failure.
            string objCode = GetObjCode();
            if(Misc.IsStringEmpty(objCode))
            {
                return null;
            }

            // если необходимо производить фильтрацию в основной таблице
            if(baseTable)
            {
                // The inner Format builds "OBJ_CODE = '{0}'" and the outer one fills in the code,
                // for example OBJ_CODE = 'A1'; true selects document table 1 and false selects
                // search table 1.
                return
                    m_documentValues.Tables[1].Select(
                        string.Format(string.Format("{0} = '{{0}}'", "OBJ_CODE"), objCode));
            }

            return m_searchValues.Tables[1].Select(
                    string.Format(string.Format("{0} = '{{0}}'", "OBJ_CODE"), objCode));
        }

        /// <summary>
        /// Возвращает число строк из вспомогательной таблицы
        /// </summary>
        /// <param name="alias">Алиас таблицы</param>
        /// <returns>Число строк</returns>
        public override int GetRowCount(string alias)
        {
            // An alias the document does not contain yields -1 rather than an exception.
            if(m_documentValues.Tables.IndexOf(alias) < 0)
            {
                return -1;
            }

            // Only the table resolved from "2" is filtered, and only while a filter field is set;
            // other tables get the base count.
            string constrAlias = Schema.ResolveAlias("2");

            // если выбранна не таблица вспомогательный показатель, то не производим фильтрации
            if(!alias.Equals(constrAlias) || Misc.IsStringEmpty(m_filterField))
            {
                return base.GetRowCount(alias);
            }

            var founded = GetFilteredSelects(true);
            if(founded == null)
            {
                return base.GetRowCount(alias);
            }

            // Row numbers passed to GetValue and SetTableValue index into this same filtered
            // array, so with three matching rows the valid numbers are 0 to 2.
            return founded.Length;
        }

        /// <summary>
        /// Получает значение из ячейки вспомогательной таблицы
        /// </summary>
        /// <param name="coord">Координаты ячейки</param>
        /// <returns>Значение</returns>
        public override object GetValue(IDataCoordinates coord)
        {
            // A null coordinate throws before the alias is read.
            if(coord == null)
            {
                throw new ArgumentNullException("coord", "Не инициализирована координата.");
            }

            string constrAlias = Schema.ResolveAlias("2");

            // если выбранна не таблица с показателями, то не производим фильтрации
            if(!coord.Alias.Equals(constrAlias) || Misc.IsStringEmpty(m_filterField))
            {
                return base.GetValue(coord);
            }

            // In filtered mode, cells come from the matching document rows, while the field must
            // exist as a column of search table 1 or null is returned after logging.
            var founded = GetFilteredSelects(true);
            if(founded == null)
            {
                return base.GetValue(coord);
            }

            // если число колонок вспомогательном документе не совпадает с требуемым
            if(m_searchValues.Tables[1].Columns.IndexOf(coord.Field) < 0)
            {
                ClientLogger.Error(String.Format("Ошибка чтения отборов. Колонка {0} не найдена в таблице {1}",
                                                   coord.Field, coord.Alias));
                return null;
            }

            // получаем номер строки
            int rowNum = CommonUtils.GetRowNum(coord);
            // The row number counts only matching rows; for example, with two matches, row 2 is
            // out of range and null is returned.
            if(rowNum < 0 || rowNum >= founded.Length)
            {
                ClientLogger.Error(
                    string.Format("Попытка получения отборов за пределами таблицы. Колонка {0} не найдена в таблице {1}",
                                  coord.Field, coord.Alias));
                return null;
            }

            object value = founded[rowNum][coord.Field];
            // DBNull is turned into null so callers see a plain missing value.
            if(value == DBNull.Value)
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Удаляет все строки в таблице
        /// </summary>
        /// <param name="alias">Алиас таблицы</param>
        /// <returns></returns>
        public override bool ClearRows(string alias)
        {
            // A null alias throws instead of falling through to the base.
            if(alias == null)
            {
                throw new ArgumentNullException("alias", "Не инициализирован алиас.");
            }

            string constrAlias = Schema.ResolveAlias("2");

            // если выбрана не таблица вспомогательных показатели, то не производим фильтрацию
            if(!alias.Equals(constrAlias) || Misc.IsStringEmpty(m_filterField))
            {
                return base.ClearRows(alias);
            }

            // Matching document rows are deleted first, then the matching rows of search table 1;
            // if the filter field has no obj code, false is returned and nothing is deleted.
            var founded = GetFilteredSelects(true);
            if(founded == null)
            {
                return false;
            }

            foreach(DataRow row in founded)
            {
                // Accepting right after Delete removes the row from the table at once instead of
                // leaving it marked as deleted, so later Select calls do not return it.
                row.Delete();
                row.Table.AcceptChanges();
            }

            // The obj code is looked up again for the search table, so both tables lose the rows
            // for the same code.
            founded = GetFilteredSelects(false);
            if(founded == null)
            {
                return false;
            }

            foreach(DataRow row in founded)
            {
                row.Delete();
                row.Table.AcceptChanges();
            }

            return true;
        }

        /// <summary>
        /// Добваляет строку в таблице
        /// </summary>
        /// <param name="alias">Идентификатор таблицы</param>
        /// <returns>DataRow в случае успеха, в случае неудачи - null</returns>
        protected override DataRow AddRow(string alias)
        {
            // Adding to an unknown alias is logged and returns null instead of throwing.
            if(m_documentValues.Tables.IndexOf(alias) < 0)
            {
                ClientLogger.Error(string.Format("Ошибка добавления ряда. Таблицы {0} не существует в документе",
                                                 alias));
                return null;
            }

            DataTable table = m_documentValues.Tables[alias];
            var record = table.NewRow();
            // The row is added before the filter check, so every table gets a new row whether or
            // not filtering applies.
            table.Rows.Add(record);

            string constrAlias = Schema.ResolveAlias("2");

            // если таблица вспомогательных показателей и есть фильтрация
            if(alias.Equals(constrAlias) && !Misc.IsStringEmpty(m_filterField))
            {
                // создаем запись в основной таблице
                string constrCode = GetObjCode();
                // Tagging the new row with the filtered field's obj code makes it pass
                // GetFilteredSelects, so it appears as a filtered row.
                record[OBJ_CODE_FIELD] = constrCode;

                // создаем запись во вспомогательной таблице
                DataTable secondDataTable = m_searchValues.Tables[alias];
                DataRow secondRow = secondDataTable.NewRow();
                secondRow[OBJ_CODE_FIELD] = constrCode;
                secondDataTable.Rows.Add(secondRow);
                secondDataTable.AcceptChanges();
            }

            table.AcceptChanges();

            return record;
        }

        /// <summary>
        /// Установка значения в указанной ячейке
        /// </summary>
        /// <param name="coord">Координаты ячейки</param>
        /// <param name="value">Значение</param>
        /// <returns>true - в случае успеха, false - в случае ошибки</returns>
        protected override bool SetTableValue(IDataCoordinates coord, object value)
        {
            // Outside filtered mode, the value also updates the settings row in table 0 of the
            // search DataSet before the base stores it.
            string constrAlias = Schema.ResolveAlias("2");

            // установка значения не в таблице с вспомагательными показателями
            if(!coord.Alias.Equals(constrAlias) || Misc.IsStringEmpty(m_filterField))
            {
                var table = m_searchValues.Tables[coord.Alias];

                // если название таблицы совпадает с основной (константы)
                if(m_searchValues.Tables.IndexOf(table) == 0)
                {
                    // проверим, что отбор или нет
                    bool prepareOper = coord.Field.StartsWith(COLUMN_PREFIX, StringComparison.InvariantCultureIgnoreCase);

                    // удалим column_oper_ из названия
                    string searchFld = coord.Field;
                    if(prepareOper)
                    {
                        searchFld = searchFld.Substring(COLUMN_PREFIX.Length);
                    }

                    var finded = table.Select(string.Format("VAR_CODE='{0}'", searchFld));

                    // если нашлось - это отбор/константа - заполняем оператор отбора/значение для константы
                    if(finded.Length > 0)
                    {
                        if(prepareOper)
                        {
                            finded[0]["oper"] = value;
                        }
                        else
                        {
                            string cType = finded[0][TYPE_FIELD].ToString().Trim();
                            var strArr = value as string[];

                            // если в значении массив и это дата
                            if(strArr != null && "D".Equals(cType, StringComparison.InvariantCultureIgnoreCase))
                            {
                                finded[0][TEXT_FIELD] = strArr[0];
                                finded[0][VALUE_C_FIELD] = strArr[1];
                                value = strArr[0];
                            }
                            else
                            {
                                finded[0][TEXT_FIELD] = value;
                                finded[0][VALUE_C_FIELD] = value;
                            }

                            // Numeric settings also store value_n, with an empty value stored as
                            // DBNull.
                            if("N".Equals(cType, StringComparison.InvariantCultureIgnoreCase))
                            {
                                finded[0]["value_n"] = Misc.IsStringEmpty(value) ? DBNull.Value : value;
                            }
                        }
                    }
                }

                // The base is called on this path even when no settings row matched the field.
                return base.SetTableValue(coord, value);
            }

            // In filtered mode, the write goes to the matching document row first and then to the
            // matching search-table row with the same index.
            var founded = GetFilteredSelects(true);
            if(founded == null)
            {
                return base.SetTableValue(coord, value);
            }

            // если для записи (измеения, колонки) во вспомогательной таблице нет названия колонки
            if(m_documentValues.Tables[1].Columns.IndexOf(coord.Field) < 0)
            {
                ClientLogger.Error(
                    String.Format("Ошибка записи отборов. Колонка {0} не найдена в таблице {1}",
                                  coord.Field, coord.Alias));

                return false;
            }

            // получаем номер строки
            int rowNum = CommonUtils.GetRowNum(coord);
            if(rowNum < 0 || rowNum >= founded.Length)
            {
                ClientLogger.Error(
                    String.Format("Поптыка записи отборов за пределами таблицы. Колонка {0} не найдена в таблице {1}",
                                  coord.Field, coord.Alias));
                return false;
            }

            // записываем значение в основную таблицу и сохраняем
            founded[rowNum][coord.Field] = value;
            // The document row is accepted right away, and a failure on the search table later
            // returns false without undoing this write.
            founded[rowNum].Table.AcceptChanges();

            // получаем массив строк вспомогательной таблицы
            founded = GetFilteredSelects(false);

            // если во вспомогательной таблице есть измерение со следующим названием
            if(m_searchValues.Tables[1].Columns.IndexOf(coord.Field) < 0)
            {
                ClientLogger.Error(
                    String.Format("Ошибка записи отборов. Колонка {0} не найдена в таблице m_searchValue. {1}",
                                  coord.Field, coord.Alias));

                return false;
            }

            // получаем номер строки
            rowNum = CommonUtils.GetRowNum(coord);
            // The same row index is used on the search table's filtered rows, which AddRow and
            // ClearRows add and remove together with the document's rows.
            if(rowNum < 0 || rowNum >= founded.Length)
            {
                ClientLogger.Error(
                    string.Format(
                        "Попытка записи отборов за пределами таблицы. Колонка {0} не найдена в таблице m_searchValue. {1}",
                        coord.Field, coord.Alias));
                return false;
            }

            // записываем значение во вспомогательную таблицу и сохраняем
            founded[rowNum][coord.Field] = value;
            founded[rowNum].Table.AcceptChanges();

            return true;
        }

        /// <summary>
        /// Does nothing for this document.
        /// </summary>
        protected override void InitDate(IDataCoordinates dateCoords)
        {
        }

        /// <summary>
        /// Производит подготовку данных и отображает выпадающий список с вариантами выбора
        /// </summary>
        private void PrepareSettings(string query)
        {
            // The dialog is created before the worker starts, and ShowDialog blocks the caller
            // until the completion handler closes it.
            m_progressForm = new FormMessage("Выполнение", "Выполнение операции");
            // The query text is passed as the worker's argument and read back as e.Argument.
            Utils.StartToWork(SearchPrepareWorkHandler, SearchPrepareCompleteHandler, query);
            m_progressForm.ShowDialog();
        }

        /// <summary>
        /// Обработчик подготовки условия для выполнения поиска
        /// </summary>
        private static void SearchPrepareWorkHandler(object sender, DoWorkEventArgs e)
        {
            // Runs the batch; on success, the DataSet in D is replaced by the first cell of its
            // first table as a string, and if that table, row or column is missing, D stays a
            // DataSet and the completion handler ends up with an empty condition.
            try
            {
                // выполняем запрос и получаем строку с условием
                var result = CommonUtils.GetDataSet(e.Argument as string);
                e.Result = result;
                // проверяем доставку и выполнение
                if(!result.S)
                {
                    ClientLogger.Error(String.Format("Ошибка на сервисе. Ошибка выполнения поиска. {0}", result.L));
                }
                else
                {
                    DataSet conds = (DataSet) ((ServerQueryResult) result).D;
                    if(conds.Tables.Count > 0 &&
                       conds.Tables[0].Rows.Count > 0 &&
                       conds.Tables[0].Columns.Count > 0)
                    {
                        ((ServerQueryResult) result).D = conds.Tables[0].Rows[0][0].ToString();
                    }
                }
            }
                // если произошла непредвиденная ошибка
            catch(Exception exc)
            {
                // Any exception is wrapped into a result object, so the completion handler shows
                // it through the same error path as a service failure.
                e.Result = ServiceWrapper.GetResultObject(null, exc);
            }
        }

        /// <summary>
        /// Обработчик окончания подготовки условия
        /// </summary>
        private void SearchPrepareCompleteHandler(object sender, RunWorkerCompletedEventArgs e)
        {
            // The progress dialog is closed before any error message or the dictionary is shown.
            if(m_progressForm != null)
            {
                m_progressForm.Close();
                m_progressForm.Hide();
            }

            // в случае успеха подготавливаем справочник и открываем справочник
            if(!CommonUtils.ShowErrMsg(e.Result as ServerResult, "Ошибка поиска."))
            {
                // A non-string D gives an empty condition, which is still written as the WHERE
                // value.
                string cond = ((ServerQueryResult) e.Result).D as string ?? "";

                // The search query is built from the condition plus the parent's rows, then
                // wrapped into dictionary call parameters.
                string query = PrepareSearchQuery(cond);
                var dcp = PrepareCallParams(query);

                var dict = Dictionary.PrepareDictionary(DataCoordinates.Empty, dcp);

                // Without an object manager the search stops here and Values is left unchanged.
                var objManager = ObjectManager.PrepareManager(dict);
                if(objManager == null)
                {
                    return;
                }
                ClientLogger.Debug("Загружаем справочник поиска");
                objManager.ForceDownload = true;
                objManager.LoadWithProgress();

                // если отмена выбора
                if(!dict.Show())
                {
                    // Cancelling the dictionary leaves Values unchanged.
                    return;
                }

                // в случае успешного закрытия заполняем значение
                Values = dict.MultiValues;
            }
        }

        /// <summary>
        /// Подготавливает параметры вызова документа
        /// </summary>
        /// <param name="query">Запрос</param>
        /// <returns>Параметры вызова документа</returns>
        private DictionaryCallParametres PrepareCallParams(string query)
        {
            // The dictionary code, fields and multiselect flag stored by Show are wrapped together
            // with the generated query.
            var dcp = new DictionaryCallParametres
                {
                    DictionaryCode = m_cDictCode,
                    DictionaryFields = m_dictFields,
                    MultiSelect = m_multiselect
                };

            return new ExtendedDictCallParams(dcp, query);
        }

        /// <summary>
        /// Подготавливает запрос для выполнения поиска
        /// </summary>
        /// <param name="condition">Условие поиска</param>
        /// <returns>Запрос для выполнения поиска</returns>
        private string PrepareSearchQuery(string condition)
        {
            // Each field in element 0 is paired by position with an alias/field pair the parent
            // returns for element 1; if the counts differ, the mismatch is logged and an empty
            // query is returned.
            string[] callFields = m_cParams[0].Split(',');
            string[][] callAliases = m_parentDoc.GetCallAliases(m_cParams[1]);

            var mrCoords = new MultiRowCoord[callAliases.Length];
            for(int i = 0; i < callAliases.Length; i++)
            {
                // Each pair gives the table alias and the field of the parent document to read
                // values from.
                mrCoords[i] = new MultiRowCoord(callAliases[i][0], callAliases[i][1]);
            }

            if(callFields.Length != mrCoords.Length)
            {
                ClientLogger.Error(
                    string.Format("Число полей [{0}] не совпадает с числом значений [{1}]", m_cParams[0],
                                  m_cParams[1]));
                return "";
            }

            var prepareQuery = new StringBuilder("");
            // A new GUID per call tags every SYS_VALUES row of this batch, and it is also passed
            // as @RID to dbo.LIST and to the delete procedure.
            string code = Guid.NewGuid().ToString();

            if(callFields.Length > 0)
            {
                for(int i = 0; i < callFields.Length; i++)
                {
                    // Only the part before '=' is used as the value code, so "A=B" is inserted as
                    // A.
                    callFields[i] = callFields[i].Split('=')[0];
                }

                // The row count comes from the first pair's alias and is used for every field; for
                // example, two rows and three fields produce six INSERTs.
                int count = m_parentDoc.GetRowCount(mrCoords[0].Alias);
                for(int i = 0; i < count; i++)
                {
                    for(int j = 0; j < callFields.Length; j++)
                    {
                        string varColumns = "[RID],[CODE]";
                        string varValues = string.Format("'{0}','{1}'", code, EscapeSql(callFields[j]));

                        // для всех строк присваимаем значение
                        var current = mrCoords[j];
                        // The same coordinate object is reused with a new row number on each pass.
                        current.RowNum = i;
                        string newVal = m_parentDoc.GetText(current);

                        string cType;
                        bool needsLiteral = true;
                        // The column type picks the typed SYS_VALUES column. VarChar values are
                        // quoted here, and a DateTime value is converted and inserted as it comes
                        // back from the converter. Other types go through ToSqlLiteral below.
                        switch(m_parentDoc.Schema.TableSchemas[current.Alias][current.Field].Type)
                        {
                            case SqlDbType.VarChar:
                                cType = "[VARCHAR]";
                                newVal = string.Format("'{0}'", EscapeSql(newVal));
                                needsLiteral = false;
                                break;
                            case SqlDbType.Int:
                                cType = "[INT]";
                                break;
                            case SqlDbType.Decimal:
                                cType = "[NUMERIC]";
                                break;
                            case SqlDbType.DateTime:
                                cType = "[DATETIME]";
                                object resObj = m_parentDoc.GetValue(current);
                                if(!Misc.IsStringEmpty(resObj))
                                {
                                    if(resObj is DateTime)
                                    {
                                        newVal = KSPrimary.DateTimeConverter.ConvertDBDate((DateTime) resObj);
                                        needsLiteral = false;
                                    }
                                }
                                break;

                            default:
                                cType = "[OBJECT]";
                                break;
                        }

                        // Empty values become unquoted NULL whatever the column type.
                        if(Misc.IsStringEmpty(newVal))
                        {
                            newVal = "NULL";
                        }
                        else if(needsLiteral)
                        {
                            newVal = ToSqlLiteral(newVal);
                        }

                        varColumns += string.Format(",{0}", cType);
                        varValues += string.Format(",{0}", newVal);

                        // Each field of each row is its own INSERT with the GUID, the field code
                        // and one typed value.
                        prepareQuery.AppendFormat("INSERT dbo.SYS_VALUES ({0}) values ({1})\r\n", varColumns, varValues);
                    }
                }
            }

            // The condition is written as a string literal with its single quotes doubled, e.g.
            // a = 'x' is written as a = ''x''.
            prepareQuery.AppendFormat("insert dbo.SYS_VALUES ([RID],[CODE],[VARCHAR]) values('{0}','WHERE','{1}')\r\n",
                                      code, EscapeSql(condition));
            // dbo.LIST reads the rows tagged with the GUID, and dbo.SYS_VALUES_DELETE then removes
            // them in the same batch.
            prepareQuery.AppendFormat("exec dbo.LIST @RID='{0}', @cObjCode='{1}'\r\n exec dbo.SYS_VALUES_DELETE @RID='{0}'",
                                      code, EscapeSql(m_cDictCode));

            return prepareQuery.ToString();
        }

        /// <summary>
        /// Standard dispose pattern; the finalizer call is suppressed after managed cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path does work: it disposes the progress dialog if it is not already
        /// disposed, and the search DataSet.
        /// </summary>
        protected virtual void Dispose(bool disp)
        {
            if (!disp)
                return;

            if (m_progressForm != null && !m_progressForm.IsDisposed)
                m_progressForm.Dispose();

            if(m_searchValues != null)
                m_searchValues.Dispose();

        }
    }
}
