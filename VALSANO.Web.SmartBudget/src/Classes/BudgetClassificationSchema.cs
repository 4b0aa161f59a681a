/*
 * Builds a budget classification document schema from a DataSet of field descriptions, which is
 * loaded either from the cache (LoadCached) or from the service (GetFromWebService, which unpacks
 * bytes into a DataSet). Each load that yields a non-empty schema calls InitModel. InitModel turns
 * the field rows into per-tab and flat control lists and creates an empty value table named
 * TABLE_NAME. SetSchemaTable can later replace that table with a copy of the caller's table.
 * Because the value DataSet exists only after InitModel, a successful load must come before
 * SetSchemaTable or DocumentValues is used. ResolveAlias, HasTable and GetSchemaTable answer
 * lookups against the fixed table names.
 */
namespace VALSANO.Web.SmartBudget.Classes
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using Interfaces;
	using KSBase;
	using VALSANO.Web.SmartBudget.PelneNo;
	using VALSANO.Web.SmartBudget.KSPrimary;
	using global::PelneNo.Services;

	/// <summary>
	/// Бюджетная классификация
	/// </summary>
    public sealed class BudgetClassificationSchema : IDocumentSchema
	{
		/// <summary>
		/// Конструктор класса
		/// </summary>
		public BudgetClassificationSchema()
		{
		}

		/// <summary>
		/// Name of the single value table. InitModel, SetSchemaTable, HasTable and ResolveAlias all
		/// depend on it, so renaming it changes which names HasTable accepts.
		/// </summary>
		public const string TABLE_NAME = "bkTable";

		/// <summary>
		/// Returned by ResolveAlias for alias "1". HasTable does not accept this name, so
		/// GetSchemaTable gives null for it.
		/// </summary>
		public string HdrTableName = "hdr";

        /// <summary>
        /// Created only by InitModel, so it stays null until a load succeeds. SetSchemaTable
        /// dereferences it without a null check.
        /// </summary>
        private DataSet m_documentValues;

        /// <summary>
        /// Raw field descriptions, with one table per tab and one row per control. Both loaders set
        /// it, an empty result resets it to null, and Dispose releases it.
        /// </summary>
        private DataSet m_fields;

		/// <summary>
		/// Indexed first by tab, then by row, in the same order as m_fields.Tables.
		/// </summary>
		private ColumnDescription[][] m_columnsByTabsList;

		/// <summary>
		/// Flat list of every description across all tabs, in tab order. A field name repeated on
		/// two tabs appears twice here but only once as a value column.
		/// </summary>
		private ColumnDescription[] m_controlsList;

		/// <summary>
		/// Stays null until InitRelations is called; Relations returns it as is.
		/// </summary>
		private RelationsCollection m_relations;

        public bool IsDraft
        {
            get
            {
                return false;
            }
        }


        #region Implementation of IIdentificable

        /// <summary>
        /// Builds one column list per tab from each fields table and a single value table with one
        /// column per distinct FieldData; duplicate field names share one column.
        /// </summary>
        private void InitModel()
        {
            DataTable dt = new DataTable(TABLE_NAME);
            List<ColumnDescription> cd = new List<ColumnDescription>();
            List<ColumnDescription[]> cdByTabs = new List<ColumnDescription[]>();
            for (int i = 0; i < m_fields.Tables.Count; i++)
            {
                List<ColumnDescription> tmp = new List<ColumnDescription>();

                foreach (DataRow dr in m_fields.Tables[i].Rows)
                {
                    ColumnDescription el = new ColumnDescription(dr, this);
                    tmp.Add(el);
                    cd.Add(el);

                    // Example: if tabs 0 and 1 both contain the FieldData "kbk", the check finds
                    // the column on the second pass and adds nothing.
                    if (dt.Columns.IndexOf(el.FieldData) < 0)
                    {
                        dt.Columns.Add(el.FieldData);
                    }
                }

                // A tab whose table has no rows still adds an empty array, so tab indexes here
                // stay aligned with m_fields.Tables.
                cdByTabs.Add(tmp.ToArray());
            }

            m_controlsList      = cd.ToArray();
            m_columnsByTabsList = cdByTabs.ToArray();

            // A new DataSet is created on every load, so a value table installed earlier through
            // SetSchemaTable is dropped when the schema is reloaded.
            m_documentValues    = new DataSet();
            m_documentValues.Tables.Add(dt);
        }

		// Может быть null - шаблон по умолчанию
		public ColumnDescription[][] GetColumnsByTabsList()
		{
			return m_columnsByTabsList;
		}



        /// <summary>
        /// A null table is ignored and the current value table is kept. This method needs InitModel
        /// to have run first.
        /// </summary>
        public void SetSchemaTable(DataTable table)
        {
            if (table == null)
            {
                return;
            }

            // The caller's table is copied, so renaming it and adding it to this DataSet leave the
            // original untouched.
            table = table.Copy();

            // Replaces any previous value table, because a DataSet rejects a second table with the
            // same name.
            if (m_documentValues.Tables.IndexOf(TABLE_NAME) >= 0)
            {
                m_documentValues.Tables.Remove(TABLE_NAME);
            }

            // The copy, not the caller's table, takes the fixed name, so later HasTable and
            // GetSchemaTable calls find it.
            table.TableName = TABLE_NAME;

            m_documentValues.Tables.Add(table);
        }

        #endregion // Implementation of IIdentificable

        #region Implementation of IMetadataDictionary

        public string ObjectLink
        {
            get { return ""; }
        }

        public bool UseLongLink
        {
            get { return true; }
        }

        public string ObjectCode
        {
            // Same string as GetSaveId, so the object code and the cache key stay equal.
            get { return "schema_bk"; }
        }

        public string ObjectName
        {
            get { return "Бюджетная классификация"; }
        }

        public short ObjectAccess
        {
            get { return 0; }
        }

        public string CloseCode
        {
            get { return ""; }
            set { }
        }

        public string OpenCode
        {
            get { return ""; }
        }

        public string ObjectLoadCompleteEvent
        {
            get { throw new NotImplementedException(); }
        }

        public string ObjectInitEditMethod
        {
            get { throw new NotImplementedException(); }
        }

        public string RemoveObjectMethodSQL
        {
            get{throw new NotImplementedException();}
        }
        #endregion // Implementation of IMetadataDictionary

        #region Implementation of IDocumentSchema

        public bool SkipControl
        {
            get { throw new NotImplementedException(); }
        }

        public ColumnDescription[] DocListColumns
        {
            // A new empty array is returned on each call, so callers cannot modify shared state
            // through it.
            get { return new ColumnDescription[0]; }
        }

        public ColumnDescription[] ControlsList
        {
            get { return m_controlsList; }
        }

        public DataSet DocumentValues
        {
            get
            {
                return m_documentValues;
            }

            set
            {
                throw new NotImplementedException();
            }
        }

        public TableSchemaCollection TableSchemas
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public RelationsCollection Relations
        {
            get { return m_relations; }
        }

		public SettingsCollection SettingsCollection
		{
			get
			{
				return null;
			}
		}

		public GridSettings GridSettings
		{
			get
			{
				return null;
			}
		}

		public PropertiesOfForm Properties
		{
			get
			{
				return null;
			}
		}

        // Разрешение алиаса
        public string ResolveAlias(string aliasNumber)
        {
            // Alias "1" refers to the header table; every other alias maps to the classification
            // table.
            if (aliasNumber.Equals("1"))
            {
                // HasTable rejects this name, so an alias of "1" cannot be looked up through
                // GetSchemaTable.
                return HdrTableName;
            }
            else
            {
                return TABLE_NAME;
            }
        }



        public bool HasTable(string tableName)
        {
            // Null and empty names are both rejected with an exception rather than a false result.
            if (tableName == null || string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException("tableName", "Не инициализированное имя таблицы");
            }

            // Example: "BKTABLE" matches and returns true; "hdr" returns false.
            return tableName.Equals(BudgetClassificationSchema.TABLE_NAME, 
                StringComparison.InvariantCultureIgnoreCase);
        }

		public void InitRelations(DataTable relTable)
		{
			// Each call replaces any earlier collection rather than merging into it.
			m_relations = new RelationsCollection(relTable);
        }

		// Вернуть таблицу по имени
		public DataTable GetSchemaTable(string tableName)
		{
            // An unknown name returns null here, while a null or empty name throws from HasTable.
            if (!HasTable(tableName))
                return null;

			// The lookup is by the caller's name, while HasTable matched it case-insensitively;
			// DataTableCollection also resolves names case-insensitively when there is no exact
			// match.
			return m_documentValues.Tables[tableName];
		}

		public int GetFieldMaxLength(string tableName, string tableColumn)
		{
			throw new NotImplementedException();
		}

        #endregion // Implementation of IDocumentSchema

        #region Implementation of IManagableObject

        public bool IsDownloadForced
        {
            get
            {
                // The global setting is read on every access, so a change affects later loads.
                return SmartClientSettings.ForceDocumentSchema;
            }
        }

        #endregion // Implementation of IManagableObject

        /// <summary>
        /// Caching is on by default; a caller can switch it off for this instance.
        /// </summary>
        private bool m_isCacheable = true;
        public bool IsCacheable
        {
            get { return m_isCacheable; }
            set { m_isCacheable = value; }
        }

        public Type[] GetSerializeTypes()
        {
            // The cached payload is a DataSet, which matches the cast in LoadCached.
            return new Type[] { typeof(DataSet) };
        }

        public string GetSaveId()
        {
            // Cache key shared with ObjectCode.
            return "schema_bk";
        }

        public object LoadCached(object data)
        {
            ClientLogger.Debug("Загружаем схему БК из кэша.");

            try
            {
                // An object that is not a DataSet throws here and is caught, so the method returns
                // null.
                m_fields = (DataSet)data;

                // An empty schema is returned as null, so the loader treats it as absent.
                if (m_fields == null || m_fields.Tables.Count == 0)
                {
                    ClientLogger.Debug("Схема пуста, возвращаем null.");
                    m_fields = null;
                    return null;
                }

                InitModel();

                ClientLogger.Debug("Схема загружена из кэша.");
                // Returns the DataSet it was given, now with the model built from it; null signals
                // failure or an empty schema.
                return m_fields;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при загрузке схемы из кэша, возвращаем null.", ex);
                return null;
            }
        }

        public ServerResult LoadResult { get; set; }

        public ServerResult GetFromWebService(SyroNix service)
        {
            ClientLogger.Debug("Пытаемся загрузить схему БК через сервис.");

            try
            {
                ServerResult res = service.GetBKFields(SmartClientSettings.ConnectionString);

                if (!res.S)
                {
                    ClientLogger.Error($"Ошибка на сервисе при получении схемы БК.{res.L}");
                    return res;
                }

                ServerQueryResult resQ = res as ServerQueryResult;
                m_fields = Misc.UnPackData<DataSet>(resQ.D as byte[]);

                if (m_fields == null || m_fields.Tables.Count == 0)
                {
                    ClientLogger.Debug("Схема пуста, возвращаем null.");
                    m_fields = null;
                    return ServiceWrapper.GetResultObject(
                        null, false, "Получена пустая схема", "Получена пустая схема");
                }

                // The unpacked DataSet replaces the raw bytes so the cached form matches what
                // LoadCached expects.
                resQ.D = m_fields;
                InitModel();
                ClientLogger.Debug("Схема загружена через сервис.");
                return resQ;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Exception при закачке схемы документа.", ex);
                // Unlike LoadCached, which swallows errors and returns null, this method rethrows
                // after logging, so the caller must handle service failures.
                throw;
            }
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            // Either DataSet can be null when no load succeeded, so each is checked separately.
            if (m_documentValues != null)
            {
                m_documentValues.Dispose();
            }

            if (m_fields != null)
            {
                m_fields.Dispose();
            }

            GC.SuppressFinalize(this);
        }

        #endregion
	}
}
