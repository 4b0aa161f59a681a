/*
 * Describes one document kind on the client: its view and edit field tables, open, close, select
 * and remove codes, access level, named settings, form attributes, grid settings and per-table
 * column types. PrepareSchema only prepares a cache file path and service arguments for an object
 * code. The schema stays empty until GetFromFileCache or GetFromWebService obtains a
 * SchemaTransferObject and hands it to RestoreDocumentSchema, which unpacks each part into the
 * members here. A part that is absent or malformed is logged and leaves its own members null or
 * unchanged, while the other parts are still restored. GetFieldMaxLength then reads string lengths
 * from the restored column types.
 */
using System;
using System.Data;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using PelneNo;
using PelneNo.Services;
using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;

namespace VALSANO.Web.SmartBudget.Classes
{
    public sealed class DocumentSchema : IManagableObject
    {
        /// <summary>
        /// IsPrimaryDocumentSchema compares this code with ObjectProperties.Code, ignoring case.
        /// </summary>
        public const string PRIMARY_SCHEMA_CODE = "DOCUMENT_MODE_PRIMARY_IMAGE";

        /// <summary>
        /// Field tables from the transfer object. Table 0 backs ViewFields and table 1 backs
        /// EditFields, and a table named property holds the key/value rows read in
        /// RestoreObjectFields.
        /// </summary>
        private System.Data.DataSet m_fields;

        public PropertiesOfForm Properties
        {
            get { return m_properties; }
        }

        /// <summary>
        /// Stays null until RestoreObjectFields reaches the ATTRIBUTES lookup, which needs the
        /// property table with PROP_CODE and VALUE columns.
        /// </summary>
        private PropertiesOfForm m_properties = null;

        public string CloseCode
        {
            get { return m_closeCode; }
            set { m_closeCode = value; }
        }
        private string m_closeCode = null;

        public string OpenCode
        {
            get { return m_openCode; }
            set { m_openCode = value; }
        }
        private string m_openCode = null;

        public string SelectRecordsMethodSQL
        {
            get { return m_selectRecordsMethodSQL; }
            set { m_selectRecordsMethodSQL = value; }
        }
        private string m_selectRecordsMethodSQL = null;

        public string RemoveObjectMethodSQL
        {
            get { return m_RemoveObjectMethodSql; }
            set { m_RemoveObjectMethodSql = value; }
        }
        private string m_RemoveObjectMethodSql = "";

        public string ObjectClass
        {
            get { return m_objectClass; }
            set { m_objectClass = value; }
        }
        private string m_objectClass = null;

        public ObjectProperties ObjectProperties
        {
            get { return m_objectProperties; }
            set { m_objectProperties = value; }
        }

        private ObjectProperties m_objectProperties = null;

        /// <summary>
        /// Null when no field set was restored or it has no tables; otherwise the first table.
        /// </summary>
        public DataTable ViewFields
        {
            get
            {
                if (m_fields == null || m_fields.Tables.Count <= 0)
                {
                    return null;
                }
                return m_fields.Tables[0];
            }
        }

        /// <summary>
        /// Needs at least two tables; with only one, this is null even though ViewFields is
        /// available.
        /// </summary>
        public DataTable EditFields
        {
            get
            {
                if (m_fields == null || m_fields.Tables.Count <= 1)
                {
                    return null;
                }
                return m_fields.Tables[1];
            }
        }

        public short ObjectAccess
        {
            get { return m_objectAccess; }
        }
        /// <summary>
        /// Parsed from the OBJ_ACCESS property. It stays 0 when that property is absent and becomes
        /// 0 when the value is not a valid Int16.
        /// </summary>
        private short m_objectAccess = 0;
        private DataSet m_valuesSchema = null;

        public DataSet ValuesSchema
        {
            get { return m_valuesSchema; }
            set { m_valuesSchema = value; }
        }

        /// <summary>
        /// Created together with the instance, so SettingsCollection is never null.
        /// </summary>
        private SettingsCollection m_settingsCollection = new SettingsCollection();

        public SettingsCollection SettingsCollection
        {
            get { return m_settingsCollection; }
        }

        /// <summary>
        /// Null until RestoreObjectFields runs to its end. After that it is always set, to an empty
        /// GridSettings when there is no GRID_SETTINGS row.
        /// </summary>
        private GridSettings m_gridSettings = null;

        public GridSettings GridSettings
        {
            get { return m_gridSettings; }
        }

        private TableSchemaCollection m_tableSchemas = null;

        public TableSchemaCollection TableSchemas
        {
            get { return m_tableSchemas; }
            set { m_tableSchemas = value; }
        }
        private bool m_useAutoNumeration = false;
        public bool UseAutoNumeration
        {
            get { return m_useAutoNumeration; }
        }

        /// <summary>
        /// False when no object properties were restored or their code is empty. Otherwise it is
        /// true for a match with PRIMARY_SCHEMA_CODE in any letter case.
        /// </summary>
        public bool IsPrimaryDocumentSchema
        {
            get
            {
                if (ObjectProperties == null || Misc.IsStringEmpty(ObjectProperties.Code))
                {
                    return false;
                }
                return ObjectProperties.Code.Equals(PRIMARY_SCHEMA_CODE, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        #region Конструкторы и методы объекта

        /// <summary>
        /// Returns a schema with default manager params and nothing loaded. SettingsCollection and
        /// an empty RemoveObjectMethodSQL are the only non-null reference data.
        /// </summary>
        public static DocumentSchema GetEmptySchema()
        {
            return new DocumentSchema();
        }

        public static DocumentSchema PrepareSchema(String objectCode)
        {
            return PrepareSchema(objectCode, false);
        }

        /// <summary>
        /// An empty code returns null and builds nothing. Otherwise the result holds only
        /// ManagerParams: the connection string from client settings, the per-code cache file, the
        /// forceDownload flag and an argument array with the object code in slot 0 (slot 1 stays
        /// null), which GetFromWebService sends and logs.
        /// </summary>
        public static DocumentSchema PrepareSchema(String objectCode, bool forceDownload)
        {
            if(Misc.IsStringEmpty(objectCode))
            {
                ClientLogger.Debug("Код объекта при получении схемы пуст, возвращаем null.");
                return null;
            }
            ObjectManagerParams managerParams = new ObjectManagerParams();
            managerParams.connectionString = SmartClientSettings.ConnectionString;
            // The cache file is named per object code, for example code ABC gives schema_ABC.xml
            // in the schemes directory (the one the newer schema classes use).
            managerParams.fileName = String.Format("{0}\\schema_{1}.xml", Mapper.SchemesPath, objectCode);
            managerParams.isDownloadForced = forceDownload;
            managerParams.operationArguments = new String[] { objectCode, null };
            DocumentSchema docSchema = new DocumentSchema();
            docSchema.m_managerParams = managerParams;
            return docSchema;
        }

        /// <summary>
        /// Private, so instances come only from GetEmptySchema or PrepareSchema, and ManagerParams
        /// is never null.
        /// </summary>
        private DocumentSchema()
        {
            m_managerParams = new ObjectManagerParams();
        }

        /// <summary>
        /// Returns false only for a null transfer object. It returns true even when some parts
        /// failed and were left null, so the result does not tell a partial restore from a full
        /// one.
        /// </summary>
        private Boolean RestoreDocumentSchema(SchemaTransferObject schemaTransferObject)
        {
            ClientLogger.Debug("Восстановление схемы документа");
            if(schemaTransferObject == null)
            {
                ClientLogger.Error("Объект передачи SchemaTransferObject == null. Восстановление невозможно.");
                return false;
            }
            ObjectProperties = RestoreObjectProperties(schemaTransferObject);
            RestoreObjectFields(schemaTransferObject);
            ValuesSchema = RestoreValuesSchema(schemaTransferObject);
            TableSchemas = RestoreTableSchemas(schemaTransferObject);
            return true;
        }

        /// <summary>
        /// Passes DocumentValues through as is; a null part is logged and gives a null
        /// ValuesSchema.
        /// </summary>
        private static DataSet RestoreValuesSchema(SchemaTransferObject schemaTransferObject)
        {
            ClientLogger.Debug("Восстанавливаем схему значений документа");

            if(schemaTransferObject.DocumentValues == null)
            {
                ClientLogger.Error("Значения объекта SchemaTransferObject.DocumentValues == null. Восстановление не возможно");
                return null;
            }
            ClientLogger.Debug("Восстановили схему значений документа");
            return schemaTransferObject.DocumentValues;
        }

        /// <summary>
        /// Stores the field set, then reads named settings from the property table. Each lookup
        /// filters that table's DefaultView by PROP_CODE and takes VALUE from the first matching
        /// row, so later duplicates are ignored and a missing code leaves its member untouched.
        /// Without the table or its two columns the method returns right after storing the field
        /// set, leaving Properties and GridSettings as they were.
        /// </summary>
        private void RestoreObjectFields(SchemaTransferObject schemaTransferObject)
        {
            ClientLogger.Debug("Восстановление полей объекта");

            if(schemaTransferObject.ObjectFields == null)
            {
                ClientLogger.Error("Поля объекта SchemaTransferObject.ObjectFields == null. Восстановление не возможно");
                m_fields = null;
                return ;
            }
            m_fields = schemaTransferObject.ObjectFields;

            if(!schemaTransferObject.ObjectFields.Tables.Contains("property"))
            {
                ClientLogger.Error("Поля объекта не содержат таблицы 'property'. Восстановление OPEN_CODE, CLOSE_CODE, SRMS, CLASS не возможно");
                return ;
            }
            if(!schemaTransferObject.ObjectFields.Tables["property"].Columns.Contains("PROP_CODE") || !schemaTransferObject.ObjectFields.Tables["property"].Columns.Contains("VALUE"))
            {
                ClientLogger.Error("Таблица 'property' не содержит полей PROP_CODE и VALUE. Восстановление OPEN_CODE, CLOSE_CODE, SRMS, CLASS не возможно");
                return ;
            }

            // DefaultView belongs to the table itself, so the filters set below also change what
            // other readers of this view see, and the GRID_SETTINGS filter stays in place
            // afterwards.
            DataView objectProperties = schemaTransferObject.ObjectFields.Tables["property"].DefaultView;
            objectProperties.RowFilter = "PROP_CODE = 'OPEN_CODE'";
            if(objectProperties.Count > 0)
            {
                // VALUE goes through ToString, so a DBNull value gives an empty string rather than
                // null.
                OpenCode = objectProperties[0]["VALUE"].ToString();
            }

            objectProperties.RowFilter = "PROP_CODE = 'CLOSE_CODE'";
            if(objectProperties.Count > 0)
            {
                CloseCode = objectProperties[0]["VALUE"].ToString();
            }

            objectProperties.RowFilter = "PROP_CODE = 'SELECT_RECORDS_METHOD_SQL'";
            if(objectProperties.Count > 0)
            {
                SelectRecordsMethodSQL = objectProperties[0]["VALUE"].ToString();
            }

            objectProperties.RowFilter = "PROP_CODE = 'REMOVE_OBJECT_METHOD_SQL'";
            if (objectProperties.Count > 0)
            {
                RemoveObjectMethodSQL = objectProperties[0]["VALUE"].ToString();
            }

            objectProperties.RowFilter = "PROP_CODE = 'CLASS'";
            if(objectProperties.Count > 0)
            {
                ObjectClass = objectProperties[0]["VALUE"].ToString();
            }

            objectProperties.RowFilter = "PROP_CODE = 'DOCUMENT_TYPE'";
            objectProperties.RowFilter = "PROP_CODE = 'OBJ_ACCESS'";
            if(objectProperties.Count > 0)
            {
                Int16.TryParse(objectProperties[0]["VALUE"].ToString(), out m_objectAccess);
            }

            objectProperties.RowFilter = "PROP_CODE = 'used_acc_type'";
            if(objectProperties.Count > 0)
            {
                // Each setting is added under its PROP_CODE with a fixed caption, and only the
                // codes present in the table are added.
                SettingsCollection.Add("used_acc_type", "Используемые типы счетов получателей", objectProperties[0]["VALUE"].ToString());
            }

            objectProperties.RowFilter = "PROP_CODE = 'used_acc_type_sender'";
            if(objectProperties.Count > 0)
            {
                SettingsCollection.Add("used_acc_type_sender", "Используемые типы счетов отправителей", objectProperties[0]["VALUE"].ToString());
            }

            objectProperties.RowFilter = "PROP_CODE = 'use_type_corr'";
            if(objectProperties.Count > 0)
            {
                SettingsCollection.Add("use_type_corr", "Используемые типы корреспондентов получателей", objectProperties[0]["VALUE"].ToString());
            }

            objectProperties.RowFilter = "PROP_CODE = 'use_corr_type_sender'";
            if(objectProperties.Count > 0)
            {
                SettingsCollection.Add("use_corr_type_sender", "Используемые типы корреспондентов отправителей", objectProperties[0]["VALUE"].ToString());
            }

            objectProperties.RowFilter = "PROP_CODE = 'use_type_corr_uchr'";
            if (objectProperties.Count > 0)
            {
                SettingsCollection.Add("use_type_corr_uchr", "Используемые типы корреспондентов - учреждения", objectProperties[0]["VALUE"].ToString());
            }

            objectProperties.RowFilter = "PROP_CODE = 'use_type_corr_post'";
            if (objectProperties.Count > 0)
            {
                SettingsCollection.Add("use_type_corr_post", "Используемые типы корреспондентов - поставщиков", objectProperties[0]["VALUE"].ToString());
            }

            objectProperties.RowFilter = "PROP_CODE = 'use_type_acc_uchr'";
            if (objectProperties.Count > 0)
            {
                SettingsCollection.Add("use_type_acc_uchr", "Используемые типы счетов - учреждений", objectProperties[0]["VALUE"].ToString());
            }
            objectProperties.RowFilter = "PROP_CODE = 'ATTRIBUTES'";
            // Always created once the property table is usable, so Properties is non-null after
            // such a restore. It is filled from text only when an ATTRIBUTES row exists with a
            // non-DBNull value.
            m_properties = new PropertiesOfForm();
            if(objectProperties.Count > 0 && objectProperties[0]["VALUE"] != DBNull.Value)
            {
                m_properties.InitFromString(objectProperties[0]["VALUE"].ToString());
            }

            objectProperties.RowFilter = "PROP_CODE = 'GRID_SETTINGS'";
            if(objectProperties.Count > 0)
            {
                m_gridSettings = new GridSettings(objectProperties[0]["VALUE"].ToString());
            }
            else
            {
                m_gridSettings = new GridSettings() ;
            }
            ClientLogger.Debug("Восстановили поля объекта");
        }

        /// <summary>
        /// Reads LINK, CODE and NAME from the first row of the first table only, and ignores
        /// further rows. Null or empty input gives null ObjectProperties, which makes
        /// IsPrimaryDocumentSchema false. Missing columns are only logged as warnings.
        /// </summary>
        private static ObjectProperties RestoreObjectProperties(SchemaTransferObject schemaTransferObject)
        {
            ClientLogger.Debug("Восстановление свойств объекта.");
            if(schemaTransferObject.ObjectProperties == null)
            {
                ClientLogger.Error("Cвойства объекта SchemaTransferObject.ObjectProperties == null. Восстановление невозможно");
                return null;
            }

            if(schemaTransferObject.ObjectProperties.Tables.Count < 1 || schemaTransferObject.ObjectProperties.Tables[0].Rows.Count < 1)
            {
                ClientLogger.Error("SchemaTransferObject.ObjectProperties не содержит таблиц или строк в первой таблице. Восстановление не возможно");
                return null;
            }

            if(!schemaTransferObject.ObjectProperties.Tables[0].Columns.Contains("LINK"))
            {
                ClientLogger.Warn("Отсутствует колонка LINK");
            }
            if(!schemaTransferObject.ObjectProperties.Tables[0].Columns.Contains("CODE"))
            {
                ClientLogger.Warn("Отсутствует колонка CODE");
            }
            if(!schemaTransferObject.ObjectProperties.Tables[0].Columns.Contains("NAME"))
            {
                ClientLogger.Warn("Отсутствует колонка NAME");
            }

            ObjectProperties properties = new ObjectProperties();

            properties.Link = schemaTransferObject.ObjectProperties.Tables[0].Rows[0]["LINK"].ToString();
            properties.Code = schemaTransferObject.ObjectProperties.Tables[0].Rows[0]["CODE"].ToString();
            properties.Name = schemaTransferObject.ObjectProperties.Tables[0].Rows[0]["NAME"].ToString();
            ClientLogger.Debug("Свойства объекта восстановлены");
            return properties;
        }

        /// <summary>
        /// Needs SchemaTables and DocumentValues with the same number of tables, otherwise it
        /// returns null. Tables are paired by position and each schema table is renamed after its
        /// value table, so TableSchemas can be indexed by value table names. For example, if value
        /// table 1 is named ROWS, schema table 1 becomes ROWS. The renaming changes the transfer
        /// object in place.
        /// </summary>
        private static TableSchemaCollection RestoreTableSchemas(SchemaTransferObject schemaTransferObject)
        {
            if(schemaTransferObject.SchemaTables == null)
            {
                ClientLogger.Error("Таблицы схемы schemaTransferObject.SchemaTables == null. Восстановление типов полей не возможно");
                return null;
            }

            if(schemaTransferObject.DocumentValues == null)
            {
                ClientLogger.Error("Значения объекта schemaTransferObject.DocumentValues == null. Восстановление типов полей будет пропущено");
                return null;
            }

            if(schemaTransferObject.DocumentValues.Tables.Count != schemaTransferObject.SchemaTables.Tables.Count)
            {
                ClientLogger.Error(String.Format("Не совпадает количество таблиц значений и таблиц схем, schemaTransferObject.DocumentValues.Tables.Count == {0}, schemaTransferObject.SchemaTables.Tables.Count == {1}. Восстановление невозможно", schemaTransferObject.DocumentValues.Tables.Count, schemaTransferObject.SchemaTables.Tables.Count));
                return null;
            }

            // Восстановление имен таблиц
            for(int i = 0; i < schemaTransferObject.DocumentValues.Tables.Count; i++)
            {
                schemaTransferObject.SchemaTables.Tables[i].TableName = schemaTransferObject.DocumentValues.Tables[i].TableName;
            }

            TableSchemaCollection result = new TableSchemaCollection(schemaTransferObject.SchemaTables);
            return result;
        }

        /// <summary>
        /// Takes the column type string from TableSchemas and, for varchar types of any letter
        /// case, returns the declared length. For "varchar(50)", dropping seven characters leaves
        /// "(50)", trimming brackets and spaces leaves "50", and the result is 50. Other types
        /// return 0, and a length that doesn't parse also gives 0. Any exception, such as a failed
        /// lookup or a null type string, is logged and gives -1.
        /// </summary>
        public int GetFieldMaxLength(String tableName, String tableColumn)
        {
            try
            {
                String str = this.TableSchemas[tableName][tableColumn];
                if(!str.ToLower().StartsWith("varchar"))
                {
                    return 0; // поле не строковое. длины у него нету
                }

                char[] trimChars = { '(', ')', ' ' };
                string lengthText = str.Substring(7).Trim(trimChars);
                int maxLen;
                Int32.TryParse(lengthText, out maxLen);
                return maxLen;
            }
            catch(Exception ex)
            {
                ClientLogger.Error("Ошибка получения MaxLength", ex);
                // Ошибка парсинга, таблицы, значения и т.п
                return -1;
            }
        }

        private ObjectManagerParams m_managerParams = null;

        public ObjectManagerParams ManagerParams
        {
            get { return m_managerParams; }
        }

        /// <summary>
        /// Deserializes a SchemaTransferObject from the cache file in ManagerParams, restores this
        /// schema from it and returns the transfer object, not the schema. A null result and any
        /// exception while reading or restoring both give null, so a missing or unreadable cache
        /// file doesn't throw from here.
        /// </summary>
        public Object GetFromFileCache()
        {
            ClientLogger.Debug(String.Format("Пытаемся загрузить схему документа из кэша [{0}].", m_managerParams.fileName));

            try
            {
                SchemaTransferObject result = ObjectSerializer.Deserialize(m_managerParams.fileName, typeof (SchemaTransferObject)) as SchemaTransferObject;
                ClientLogger.Debug(String.Format("Схема загружена из кэша."));
                if(result == null)
                {
                    ClientLogger.Debug(String.Format("Схема загружена, но пустА, возвращаем null."));
                    return null;
                }
                RestoreDocumentSchema(result);
                return result;
            }
            catch(Exception ex)
            {
                ClientLogger.Error(String.Format("Ошибка при загрузке схемы из кэша, возвращаем null [{0}].", m_managerParams.fileName), ex);
                return null;
            }
        }

        /// <summary>
        /// Requests the schema for the object code in slot 0 of operationArguments. A failed
        /// ServerResult is kept in ManagerParams.Result and null is returned. On success the byte
        /// payload of the ServerQueryResult is unpacked, restored into this schema and returned.
        /// Unlike GetFromFileCache, exceptions here are logged and then rethrown.
        /// </summary>
        public Object GetFromWebService(SyroNix service)
        {
            ClientLogger.Debug(String.Format("Пытаемся загрузить схему через сервис [{0}].", m_managerParams.operationArguments[0]));

            try
            {
                ServerResult result = service.GetDocumentSchema(m_managerParams.connectionString, m_managerParams.operationArguments[0]);
                if(!result.Success)
                {
                    ClientLogger.Error("Ошибка на сервисе при получении схемы документа." + result.LogMessage);
                    m_managerParams.Result = result;
                    return null;
                }
                else
                {
                    SchemaTransferObject schemaTransferObject = Utils.UnPackData<SchemaTransferObject>((result as ServerQueryResult).Data as byte[]);
                    RestoreDocumentSchema(schemaTransferObject);
                    return schemaTransferObject;
                }
            }
            catch(Exception ex)
            {
                ClientLogger.Error(String.Format("Ошибка при загрузке схемы документа {0}", m_managerParams.operationArguments[0]), ex);
                throw;
            }
        }

        #endregion
    }
}
