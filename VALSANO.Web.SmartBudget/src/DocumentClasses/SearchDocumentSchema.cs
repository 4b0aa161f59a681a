/*
 * Builds a search document's schema from the search settings that a web service returns.
 * GetSchemaFormWebService fetches the settings, unpacks them into a DataSet and keeps it in
 * m_searchValues. GetSchemaObject then turns that DataSet into an ObjectSchema made of fixed
 * properties, field descriptions, empty aliases, one row of entered values and column type
 * descriptions. InitModel later adds relations for the "data" and "selects" tables.
 * GetSearchValues hands out a copy of the stored settings, so it needs a successful fetch first.
 */
using System;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Classes;
using System.Data;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Схема документа поиска
    /// </summary>
    public class SearchDocumentSchema : DocumentSchema
    {
        /// <summary>
        /// Код объекта документа поиска
        /// </summary>
        public const string SEARCH_CODE = "SEARCH_OBJ_DATA";

        #region Схемы таблиц данных
        /// <summary>
        /// первая таблица данных
        /// </summary>
        private const string FIRST_TABLE = "data";
        /// <summary>
        /// вторая таблица данных
        /// </summary>
        private const string SECOND_TABLE = "selects";

        /// <summary>
        /// Имя колонки ссылки
        /// </summary>
        private const string LINK_COLUMN = "LINK";
        /// <summary>
        /// Имя колонки кода объекта
        /// </summary>
        private const string CODE_COLUMN = "CODE";
        /// <summary>
        /// Имя колонки имени
        /// </summary>
        private const string NAME_COLUMN = "NAME";
        #endregion

        /// <summary>
        /// Код объекта
        /// </summary>
        private readonly string m_cObjCode;
        /// <summary>Поля поиска с сервера. Содержат настройки полей</summary>
        private DataSet m_searchValues;
        /// <summary>Код поиска</summary>
        private readonly string m_cSearchCode;

        /// <summary>
        /// Passes the shared SEARCH_CODE to the base as the object code and turns off the base
        /// caching flag; the two arguments are only used as parameters of the settings request.
        /// </summary>
        public SearchDocumentSchema(string cObjCode, string cSearchCode)
            : base(SearchDocumentSchema.SEARCH_CODE)
        {
            m_isCacheable = false;
            m_cObjCode = cObjCode;
            m_cSearchCode = cSearchCode;
        }


        protected override ServerResult GetSchemaFormWebService(SyroNix service)
        {

            ServerQueryResult queryRes = service.GetSearchSettings(
                        SmartClientSettings.ConnectionString, m_cSearchCode, m_cObjCode);

            // On failure the error text in L is logged and the result is returned as is, with D
            // not replaced by a schema and m_searchValues left unchanged.
            if (!queryRes.S)
            {
                ClientLogger.Error(string.Format("Ошибка на сервисе при получении схемы поиска : {0}", queryRes.L));
                return queryRes;
            }

            // D arrives as packed bytes and is unpacked into the settings DataSet, which must have
            // a first table with VAR_CODE, text, oper, type, title, func, OBJ_CODE and value_c
            // columns.
            m_searchValues = Misc.UnPackData<DataSet>(queryRes.D as byte[]);

            // The raw payload in D is replaced by the built ObjectSchema, so the caller receives
            // the schema rather than the bytes.
            queryRes.D = GetSchemaObject(m_searchValues);

            // The rename comes after the schema is built, and the builders reach the first table
            // only by index 0.
            m_searchValues.Tables[0].TableName = FIRST_TABLE;

            return queryRes;
        }

        /// <summary>
        /// Works in place: for each row whose type is "D" in any case and whose value_c is not
        /// empty, every single quote is doubled, so O'Neil becomes O''Neil. Running it twice on the
        /// same DataSet doubles the quotes again.
        /// </summary>
        private static void HackData(DataSet data)
        {
            for (int i = 0; i < data.Tables[0].Rows.Count; i++)
            {
                string type = data.Tables[0].Rows[i]["type"].ToString();
                string value = data.Tables[0].Rows[i]["value_c"].ToString();

                if (!Misc.IsStringEmpty(value))
                {
                    if ("D".Equals(type, StringComparison.InvariantCultureIgnoreCase))
                    {
                        data.Tables[0].Rows[i]["value_c"] = value.Replace("'", "''");
                        // AcceptChanges commits the whole DataSet after each edited row, so no
                        // edits stay pending.
                        data.AcceptChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Получает схему данных для поиска. 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private ObjectSchema GetSchemaObject(DataSet data)
        {
            // The settings are changed in place before any part is built, so m_searchValues keeps
            // the escaped values.
            HackData(data);

            // The initializers run in the order written; GetObjProperties reads m_searchValues,
            // and GetDocValues renames the second settings table.
            ObjectSchema schema = new ObjectSchema
            {
                ObjectProperties = GetObjProperties(),
                ObjectFields = GetObjFields(data.Tables[0]),
                ObjectAliases = GetObjAliases(),
                DocumentValues = GetDocValues(data),
                SchemaTables = GetSchemaTables(data)
            };
            return schema;
        }


        /// <summary>
        /// Получает схемы свойств объекта
        /// </summary>
        private DataSet GetObjProperties()
        {
            DataSet objproperties = new DataSet();
            DataTable table = new DataTable();
            objproperties.Tables.Add(table);
            table.Rows.Add(table.NewRow());

            //Получить значение ссылки, по которой сделали выборку полей у объекта поиска
            string searchObject = "";
            // Only the first row with VAR_CODE 'OBJECT' is used; with no match, LINK holds an
            // empty string.
            DataRow[] rows = m_searchValues.Tables[0].Select("VAR_CODE='OBJECT'");
            if (rows.Length > 0)
            {
                searchObject = rows[0]["text"].ToString();
            }

            // Columns are added after the single row exists; each new column starts as DBNull in
            // that row and is then set.
            table.Columns.Add(SearchDocumentSchema.LINK_COLUMN);
            table.Rows[0][SearchDocumentSchema.LINK_COLUMN] = searchObject;

            table.Columns.Add(SearchDocumentSchema.CODE_COLUMN);
            table.Rows[0][SearchDocumentSchema.CODE_COLUMN] = "SEARCH_DOCUMENT_FORM";

            table.Columns.Add(SearchDocumentSchema.NAME_COLUMN);
            table.Rows[0][SearchDocumentSchema.NAME_COLUMN] = "Форма поиска документов";

            objproperties.AcceptChanges();

            return objproperties;
        }
        /// <summary>
        /// Получает схему полей элементов ввода
        /// </summary>
        private static DataSet GetObjFields(DataTable table)
        {
            DataSet fieldsset = new DataSet();
            // Four unnamed tables are created because the field schema is read by position; only
            // index 1 gets rows and only index 3 is named.
            for (int i = 0; i < 4; i++)
            {
                fieldsset.Tables.Add();
            }
            //ObjectFields содержит таблицы: field, clipboard_structure, control, property
            string[] columns = new string[] { "OBJ_CODE", "ASPTYPE", "TITLE", "FIELD_ALIAS", "FIELD_DATA", "CONTROL_DICT_METHOD" };
            // Each settings row becomes one field row: title, type, VAR_CODE and func are copied
            // into TITLE, ASPTYPE, FIELD_DATA and CONTROL_DICT_METHOD.
            DataTable field = fieldsset.Tables[1];
            foreach (string col in columns) field.Columns.Add(col);

            //подготовили
            foreach (DataRow row in table.Rows)
            {
                DataRow f = field.NewRow();
                f["OBJ_CODE"] = row["OBJ_CODE"];
                f["TITLE"] = row["title"];
                f["ASPTYPE"] = row["type"];
                // Every field gets the same alias, "1", the value also passed to the Relation for
                // the "data" table in InitModel.
                f["FIELD_ALIAS"] = "1";
                f["FIELD_DATA"] = row["VAR_CODE"];
                f["CONTROL_DICT_METHOD"] = row["func"];
                field.Rows.Add(f);
            }
            fieldsset.Tables[3].TableName = "property";
            fieldsset.Tables[3].Columns.Add("PROP_CODE");
            fieldsset.Tables[3].Columns.Add("VALUE");
            fieldsset.AcceptChanges();

            return fieldsset;
        }
        /// <summary>
        /// Получает схему aliases объекта
        /// </summary>
        private static DataSet GetObjAliases()
        {
            //в документе поиска не храним алиасы
            DataSet set = new DataSet();
            // Returns a DataSet with no tables.
            return set;
        }
        /// <summary>
        /// Получаем схему данных
        /// </summary>
        private DataSet GetDocValues(DataSet searchData)
        {
            //создаем таблицу где будут хранится значения полей поиска
            DataSet docValues = new DataSet();

            //первая таблица - данные введенные в поля
            DataTable data = docValues.Tables.Add(FIRST_TABLE);
            data.TableName = FIRST_TABLE;
            // The single value row is added before any columns, and LINK is left as DBNull.
            DataRow row = data.NewRow();
            data.Rows.Add(row);
            data.Columns.Add(LINK_COLUMN);

            //добавляем колонки с данными
            foreach (DataRow d in searchData.Tables[0].Rows)
            {
                // Each settings row adds two columns to the value row: with VAR_CODE "SUM", text
                // "100" and oper ">", it yields SUM = "100" and column_oper_SUM = ">". A repeated
                // VAR_CODE, or one equal to LINK, makes Columns.Add throw.
                string col = d["VAR_CODE"].ToString();
                data.Columns.Add(col);
                row[col] = d["text"];
                col = string.Format("column_oper_{0}", col);
                data.Columns.Add(col);
                row[col] = d["oper"];
            }
            //добавляем таблицу с записями включенными в выборку 
            if (searchData.Tables.Count > 1)
            {
                docValues.Tables.Add(searchData.Tables[1].Copy());
                docValues.Tables[1].TableName = SECOND_TABLE;
                m_searchValues.Tables[1].TableName = SECOND_TABLE;
            }

            // Only the value table's changes are committed, since the copied table is already as
            // received.
            data.AcceptChanges();

            return docValues;
        }



        /// <summary>
        /// Заполняет DataSet схем таблиц
        /// </summary>
        private static DataSet GetSchemaTables(DataSet searchData)
        {
            //создаем таблицу схем
            DataSet data = new DataSet();
            // Describes each column of the value row by name, SqlDbType and a size of 0.
            DataTable first = data.Tables.Add(FIRST_TABLE);
            first.Columns.Add("ColumnName");
            first.Columns.Add("ProviderType", typeof(SqlDbType));
            first.Columns.Add("ColumnSize", typeof(int));

            //добавляем колонки с данными
            foreach (DataRow d in searchData.Tables[0].Rows)
            {
                DataRow newRow = first.NewRow();

                //добавляем имя колонки
                newRow["ColumnName"] = d["VAR_CODE"];

                // The type is lowercased first: "c" gives VarChar, "n" Decimal, "d" DateTime,
                // "stat" Bit, and any other value, empty included, gives VarChar.
                switch (d["type"].ToString().ToLower())
                {
                    case "c": newRow["ProviderType"] = SqlDbType.VarChar;
                        break;
                    case "n": newRow["ProviderType"] = SqlDbType.Decimal;
                        break;
                    case "d": newRow["ProviderType"] = SqlDbType.DateTime;
                        break;
                    case "stat": newRow["ProviderType"] = SqlDbType.Bit;
                        break;
                    default: //в случае ошибки - строка
                        newRow["ProviderType"] = SqlDbType.VarChar;
                        break;
                }

                newRow["ColumnSize"] = 0;

                first.Rows.Add(newRow);
            }

            //добавляем то, что нужно всегда
            string[] columns = new string[] { LINK_COLUMN, NAME_COLUMN, CODE_COLUMN };
            // LINK, NAME and CODE are always appended as VarChar after the settings columns.
            foreach (string col in columns)
            {
                DataRow newRow = first.NewRow();
                newRow["ColumnName"] = col;
                newRow["ProviderType"] = SqlDbType.VarChar;
                newRow["ColumnSize"] = 0;
                first.Rows.Add(newRow);
            }
            //добавляем таблицу второй схемы
            data.Tables.Add(SECOND_TABLE);

            // The "selects" table in this schema has no columns.
            return data;
        }

        /// <summary>
        /// Инициирует модель по переданной схеме 
        /// </summary>
        /// <returns>контейнер по схеме</returns>
        protected override object InitModel(ObjectSchema schemaObject)
        {
            // Relations are set only when the base builds a model; a null model is returned
            // without them.
            object c = base.InitModel(schemaObject);

            if (c == null) return null;

            //задаем отношения
            Relations = new RelationsCollection(new DataTable());

            // Relations is replaced on each call, so exactly these two entries exist afterwards:
            // "data" keyed by LINK with "1", and "selects" keyed by "record" with "2".
            Relation relation = new Relation(FIRST_TABLE, 0, LINK_COLUMN, "1");
            Relations.Add(relation);

            relation = new Relation(SECOND_TABLE, 0, "record", "2");
            Relations.Add(relation);

            return c;
        }

        /// <summary>
        /// Возвращает коллекцию полей поиска
        /// </summary>
        /// <returns></returns>
        public DataSet GetSearchValues()
        {
            // m_searchValues is null until a fetch succeeds, so an earlier call throws
            // NullReferenceException; the copy keeps callers from changing the stored settings.
            return m_searchValues.Copy();
        }
    }
}
