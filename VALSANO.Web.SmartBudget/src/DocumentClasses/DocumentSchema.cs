/*
 * Holds the schema of one document object as sent by the server. GetFromWebService fetches an
 * ObjectSchema and LoadCached takes one from cache; both pass it to InitModel. InitModel fills the
 * aliases, relations, table schemas, object identity, form properties, settings and the two column
 * lists. The other members only read that state: ResolveAlias maps numeric aliases to table names,
 * HasTable and GetSchemaTable look at the document values, and GetFieldMaxLength reads column
 * sizes. Until InitModel has run they return unchanged input, false, null or -1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.KSBase;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Interfaces;
using PelneNo.Services;
using KSSmallBu = VALSANO.Web.SmartBudget.PelneNo.SmartClientSettings;
using TableSchemaCollection = VALSANO.Web.SmartBudget.PelneNo.TableSchemaCollection;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
	public class DocumentSchema : IDocumentSchema, IManagableObject, ICacheable, IGetable, ILoadResult
	{
		public TableSchemaCollection TableSchemas { get { return m_tableSchemas; } set { m_tableSchemas = value; } }

		public DataSet Aliases { get { return m_aliases; } }

		/// <summary>
		/// Stays null when RestoreTableSchemas rejects the server data, and GetFieldMaxLength then
		/// returns -1.
		/// </summary>
		protected TableSchemaCollection m_tableSchemas;
		private DataSet m_aliases;
		protected string m_objectLink = "";
		protected string m_objectCode = "";
		protected string m_objectName = "";
		/// <summary>
		/// Stays 0 unless an OBJ_ACCESS property parses as a short.
		/// </summary>
		private short m_objectAccess = 0;
		private string m_closeCode;
		private string m_openCode;
		private bool m_isDraft;
		private string m_objectLoadCompleteEvent = "";
		private string m_objectInitEditMethod = "";
		private string m_selectRecordsMethodSQL = "";
		private string m_removeObjectMethodSql = "";

		public string ObjectLink { get { return m_objectLink; } }
		public virtual bool UseLongLink { get { return true; } }
		public string ObjectCode { get { return m_objectCode; } }
		public string ObjectName { get { return m_objectName; } }
		public short ObjectAccess { get { return m_objectAccess; } }
		public string CloseCode { get { return m_closeCode; } set { m_closeCode = value; } }
		public string OpenCode { get { return m_openCode; } }
		public bool IsDraft { get { return m_isDraft; } }
		public string ObjectLoadCompleteEvent { get { return m_objectLoadCompleteEvent; } }
		public string ObjectInitEditMethod { get { return m_objectInitEditMethod; } }
		public string SelectRecordsMethodSQL { get { return m_selectRecordsMethodSQL; } set { m_selectRecordsMethodSQL = value; } }
		public string SaveObjectMethodSQL { get; set; }
		public string RemoveObjectMethodSQL { get { return m_removeObjectMethodSql; } }
		public virtual bool SkipControl { get { return false; } }

		protected ColumnDescription[] m_docListColumns;
		protected ColumnDescription[] m_controlList;

		protected DataSet m_documentValues;
		private RelationsCollection m_relations;
		private readonly SettingsCollection m_settingsCollection = new SettingsCollection();
		private GridSettings m_gridSettings;
		private PropertiesOfForm m_properties;

		/// <summary>
		/// GetSerializeTypes returns these types when the schema object is serialized.
		/// </summary>
		private readonly Type[] m_possibleTypes = new[] { 	typeof(ObjectSchema)};

		private const string PROP_FIELD = "PROP_CODE";
		private string m_attributes = "";

		public ColumnDescription[] DocListColumns
		{
			get { return m_docListColumns; }
		}

		public DataSet DocumentValues { get { return m_documentValues; } set { m_documentValues = value; } }

		public RelationsCollection Relations { get { return m_relations; } protected set { m_relations = value; } }
		public SettingsCollection SettingsCollection { get { return m_settingsCollection; } }
		public GridSettings GridSettings { get { return m_gridSettings; } }
		public PropertiesOfForm Properties { get { return m_properties; } }
		public string Attributes { get { return m_attributes; } }
		public ColumnDescription[] ControlsList { get { return m_controlList; } }
		public const string PAYMENT_DRAFT_CODE = "DOCUMENTS_T0401002";
		public const string PAYMENT_CODE = "DOCUMENTS_T0401002";
		public const string GOS_NEED_CODE = "DOCUMENTS_GOS_NEED";
		public const string RASH_OBYAZ_CODE = "DOCUMENTS_REESTR_RO";

		public DocumentSchema(string objCode)
		{
			m_objectCode = objCode;
		}

		/// <summary>
		/// Возвращает пустую схему с заданным кодом закрытия
		/// </summary>
		/// <param name="closeCode">Код закрытия</param>
		public static DocumentSchema GetEmptySchema(string closeCode)
		{
			// ObjectCode is empty here, so GetSaveId gives "schema_".
			return new DocumentSchema(string.Empty) {m_closeCode = closeCode};
		}

		#region [ Step 1 — Загрузка схемы ]
		public void InitRelations(DataTable relTable)
		{
			m_relations = new RelationsCollection(relTable);
		}

		/// <summary>
		/// Splits a comma-separated list and maps each part on its own. A part that already names a
		/// table in the document values is kept. A number n selects the child table of relation
		/// n-1, with 0 also meaning the first relation. If there are fewer relations than n, it
		/// selects the name of document value table n-1. Anything else stays as it is. With three
		/// relations, "2,HEAD" becomes relation[1].ChildTable + ",HEAD".
		/// </summary>
		public virtual string ResolveAlias(string aliasNumber)
		{
			// Null or empty input comes back unchanged.
			if (Misc.IsStringEmpty(aliasNumber))
				return aliasNumber;
			List<string> table = new List<string>();
			foreach (string c in aliasNumber.Contains(",") ? aliasNumber.Split(new char[] { ',' }) : new string[]{aliasNumber})
			{
				string val = c;
				// A real table name wins over a number, so a table named "1" is never read as an
				// index.
				if (m_documentValues == null || m_documentValues.Tables.IndexOf(c) < 0)
				{
					int number;
					if (int.TryParse(c, out number))
					{
						if (m_relations != null && m_relations.Count >= number)
							val = (number == 0 ? m_relations[0].ChildTable : m_relations[number - 1].ChildTable);
						else if (m_documentValues != null && number <= m_documentValues.Tables.Count && number > 0)
							val = m_documentValues.Tables[number - 1].TableName.Clone().ToString();
					}
				}
				table.Add(val);
			}
			return string.Join(",", table.ToArray());
		}
		#endregion

		#region [ Step 2 — Конвертация их xml-представления ]

		/// <summary>
		/// Инициализирует поля класса по списку свойств
		/// </summary>
		/// <param name="dataView">DataView со списком свойств формы</param>
		private void InitProperties(DataView dataView)
		{
			// Every block points the shared DefaultView filter at one PROP_CODE and reads VALUE
			// from the first matching row. A missing property leaves its field as before, and the
			// view keeps the last filter after this method returns.
			dataView.RowFilter = string.Format("{0} = 'OBJ_ACCESS'", PROP_FIELD);
			if (dataView.Count > 0)
				short.TryParse(dataView[0]["VALUE"].ToString(), out m_objectAccess);

			dataView.RowFilter = string.Format("{0} = 'OPEN_CODE'", PROP_FIELD);
			if (dataView.Count > 0)
				m_openCode = dataView[0]["VALUE"].ToString();

			dataView.RowFilter = string.Format("{0} = 'CLOSE_CODE'", PROP_FIELD);
			if (dataView.Count > 0)
				m_closeCode = dataView[0]["VALUE"].ToString();

			dataView.RowFilter = string.Format("{0} = 'SAVE_OBJECT_METHOD_SQL'", PROP_FIELD);
			if (dataView.Count > 0)
				SaveObjectMethodSQL = dataView[0]["VALUE"].ToString();

			dataView.RowFilter = string.Format("{0} = 'SELECT_RECORDS_METHOD_SQL'", PROP_FIELD);
			if (dataView.Count > 0)
				m_selectRecordsMethodSQL = dataView[0]["VALUE"].ToString();

			dataView.RowFilter = string.Format("{0} = 'OBJECT_LOAD_COMPLETE_EVENT'", PROP_FIELD);
			if (dataView.Count > 0)
				m_objectLoadCompleteEvent = dataView[0]["VALUE"].ToString();

			dataView.RowFilter = string.Format("{0} = 'OBJECT_INIT_EDIT_METHOD'", PROP_FIELD);
			if (dataView.Count > 0)
				m_objectInitEditMethod = dataView[0]["VALUE"].ToString();

			dataView.RowFilter = string.Format("{0} = 'REMOVE_OBJECT_METHOD_SQL'", PROP_FIELD);
			if (dataView.Count > 0)
				m_removeObjectMethodSql = dataView[0]["VALUE"].ToString();

			dataView.RowFilter = string.Format("{0} = 'GRID_SETTINGS'", PROP_FIELD);
			// Falls back to a default GridSettings, so m_gridSettings is never null after this
			// method.
			m_gridSettings = dataView.Count > 0
				? new GridSettings(dataView[0]["VALUE"].ToString())
				: new GridSettings();

			dataView.RowFilter = string.Format("{0} = 'ATTRIBUTES'", PROP_FIELD);
			// Always a new instance; it is filled from ATTRIBUTES only when that value is not
			// empty.
			m_properties = new PropertiesOfForm();

			if (dataView.Count > 0)
			{
				if (dataView.Count > 0)
				{
					m_attributes = dataView[0]["VALUE"].ToString();
					if(!Misc.IsStringEmpty(m_attributes))
						m_properties.InitFromString(m_attributes);
				}
			}

			dataView.RowFilter = string.Format("{0} = 'used_acc_type'", PROP_FIELD);
			// Each setting is added to the collection only when its property row exists.
			if (dataView.Count > 0)
				m_settingsCollection.Add("used_acc_type", "Используемые типы счетов получателей", dataView[0]["VALUE"].ToString());

			dataView.RowFilter = string.Format("{0} = 'used_acc_type_sender'", PROP_FIELD);
			if (dataView.Count > 0)
				m_settingsCollection.Add("used_acc_type_sender", "Используемые типы счетов отправителей",
										 dataView[0]["VALUE"].ToString());

			dataView.RowFilter = string.Format("{0} = 'use_type_corr'", PROP_FIELD);
			if (dataView.Count > 0)
				m_settingsCollection.Add("use_type_corr", "Используемые типы корреспондентов получателей", dataView[0]["VALUE"].ToString());

			dataView.RowFilter = string.Format("{0} = 'use_corr_type_sender'", PROP_FIELD);
			if (dataView.Count > 0)
				m_settingsCollection.Add("use_corr_type_sender", "Используемые типы корреспондентов отправителей", dataView[0]["VALUE"].ToString());

			dataView.RowFilter = string.Format("{0} = 'use_type_corr_uchr'", PROP_FIELD);
			if (dataView.Count > 0)
				m_settingsCollection.Add("use_type_corr_uchr", "Используемые типы корреспондентов - учреждения", dataView[0]["VALUE"].ToString());

			dataView.RowFilter = string.Format("{0} = 'NASTR_AUTO_NUMBER'", PROP_FIELD);
			if (dataView.Count > 0)
				m_settingsCollection.Add("NASTR_AUTO_NUMBER", "Автонумерация", dataView[0]["VALUE"].ToString());

			dataView.RowFilter = string.Format("{0} = 'DOCUMENT_TYPE'", PROP_FIELD);
			int type;
			// Bit 8 marks a draft: 9 (binary 1001) sets IsDraft, 7 (0111) clears it. A value that
			// does not parse leaves IsDraft unchanged.
			if (dataView.Count > 0 && int.TryParse(dataView[0]["VALUE"].ToString(), out type))
				m_isDraft = (type & 8) > 0;
		}

		/// <summary>
		/// Инициализирует поля класса по объекту со схемой документа с сервера
		/// </summary>
		/// <param name="schemaObject">DataSet с таблицами схемы документа</param>
		protected virtual object InitModel(ObjectSchema schemaObject)
		{
			// A null return tells GetFromWebService that initialization failed; until the column
			// checks pass, no state has been changed.
			if (!schemaObject.ObjectFields.Tables.Contains("property"))
			{
				ClientLogger.Error("Поля объекта не содержат таблицы 'property'. Восстановление OPEN_CODE, CLOSE_CODE, SRMS, CLASS не возможно");
				return null;
			}

			if (schemaObject.ObjectFields.Tables["property"].Columns.IndexOf(PROP_FIELD) < 0 || schemaObject.ObjectFields.Tables["property"].Columns.IndexOf("VALUE") < 0)
			{
				ClientLogger.Error("Таблица 'property' не содержит полей PROP_CODE и VALUE. Восстановление OPEN_CODE, CLOSE_CODE, SRMS, CLASS не возможно");
				return null;
			}

			if (schemaObject.ObjectAliases != null)
			{
				// The aliases are copied, but the first alias table builds the relations that
				// ResolveAlias uses.
				m_aliases = schemaObject.ObjectAliases.Copy();
				if (schemaObject.ObjectAliases.Tables.Count > 0)
					InitRelations(schemaObject.ObjectAliases.Tables[0]);
			}
			// The reference is shared, not copied, so the schema and schemaObject point to the
			// same DataSet.
			m_documentValues = schemaObject.DocumentValues;
			
			// Must run before InitProperties: it renames schemaObject's schema tables to match the
			// value tables.
			m_tableSchemas = RestoreTableSchemas(schemaObject);
			DataView dataView = schemaObject.ObjectFields.Tables["property"].DefaultView;
			// When the properties are missing, only an error is logged, and link, code and name
			// keep their earlier values.
			if (schemaObject.ObjectProperties == null)
			{
				ClientLogger.Error(string.Format("Не заданы свойства объекта {0}", m_objectCode));
			}
			else
			{
				m_objectLink = schemaObject.ObjectProperties.Tables[0].Rows[0]["LINK"].ToString();
				// Overwrites the code given to the constructor, which changes the value GetSaveId
				// and HackPP see from here on.
				m_objectCode = schemaObject.ObjectProperties.Tables[0].Rows[0]["CODE"].ToString();
				m_objectName = schemaObject.ObjectProperties.Tables[0].Rows[0]["NAME"].ToString();
			}

			InitProperties(dataView);

			// Must follow the code update above and come before the control list is built, so the
			// patched FIELD_DATA reaches the ColumnDescription.
			HackPP(schemaObject.ObjectFields);

			List<ColumnDescription> docListColumns = new List<ColumnDescription>();
			// Rows of table 0 give the document list columns and rows of table 1 give the form
			// controls, each tied to this schema.
			foreach (DataRow row in schemaObject.ObjectFields.Tables[0].Rows)
			{
				docListColumns.Add(new ColumnDescription(row, this));
			}
			m_docListColumns = docListColumns.ToArray();
			List<ColumnDescription> controlList = new List<ColumnDescription>();
			foreach (DataRow row in schemaObject.ObjectFields.Tables[1].Rows)
			{
				controlList.Add(new ColumnDescription(row, this));
			}
			m_controlList = controlList.ToArray();

			// Any non-null return counts as success to the callers.
			return schemaObject;
		}

		/// <summary>
		/// Table counts must match, because schema tables take the names of the value tables by
		/// position. With values "HEAD","ROWS", SchemaTables[0] becomes HEAD and SchemaTables[1]
		/// becomes ROWS, so TableSchemas can be looked up by document table name.
		/// </summary>
		private TableSchemaCollection RestoreTableSchemas(ObjectSchema schemaObject)
		{
			if (schemaObject.SchemaTables == null)
			{
				ClientLogger.Error(string.Format("Таблицы схемы schemaObject.SchemaTables == null. Восстановление типов полей {0} не возможно", ObjectCode));
				return null;
			}

			if (schemaObject.DocumentValues == null)
			{
				ClientLogger.Error(string.Format("Значения объекта schemaObject.DocumentValues == null. Восстановление типов полей {0} будет пропущено", ObjectCode));
				return null;
			}

			if (schemaObject.DocumentValues.Tables.Count != schemaObject.SchemaTables.Tables.Count)
			{
				ClientLogger.Error(string.Format("Не совпадает количество таблиц значений и таблиц схем, schemaObject.DocumentValues.Tables.Count == {0}, schemaObject.SchemaTables.Tables.Count == {1}. Восстановление {2} невозможно",
					schemaObject.DocumentValues.Tables.Count, schemaObject.SchemaTables.Tables.Count, ObjectCode));
				return null;
			}

			for (int i = 0; i < schemaObject.DocumentValues.Tables.Count; i++)
			{
				schemaObject.SchemaTables.Tables[i].TableName = schemaObject.DocumentValues.Tables[i].TableName;
			}

			return new TableSchemaCollection(schemaObject.SchemaTables);
		}

		public bool HasTable(string tableName)
		{
			// False while no document values are loaded.
			return m_documentValues != null && !(m_documentValues.Tables.IndexOf(tableName) < 0);
		}

		public DataTable GetSchemaTable(string tableName)
		{
			if (!HasTable(tableName))
				return null;
			return m_documentValues.Tables[tableName];
		}

		/// <summary>
		/// Acts only when ObjectCode matches a payment code, compared without regard to case. It
		/// finds the control row whose OBJ_CODE is COLUMN_DOC_BK_TYPE and points its FIELD_DATA at
		/// BK_NAME. AcceptChanges then marks the table unchanged.
		/// </summary>
		private void HackPP(DataSet fieldsDS)
		{
			if(fieldsDS == null)
				return;
			if(!ObjectCode.Equals(PAYMENT_DRAFT_CODE, StringComparison.InvariantCultureIgnoreCase) 
				&& !ObjectCode.Equals(PAYMENT_CODE, StringComparison.InvariantCultureIgnoreCase)
			)
				return;
			
			var colType = fieldsDS.Tables[1].Select(string.Format("{0} = 'COLUMN_DOC_BK_TYPE'", "OBJ_CODE"));
			if (colType.Length > 0)
			{
				colType[0]["FIELD_DATA"] = "BK_NAME";
				fieldsDS.Tables[1].AcceptChanges();
			}
		}
		#endregion

		/// <summary>
		/// Returns ColumnSize for VarChar columns and 0 for every other type. Any exception,
		/// including null TableSchemas or a failed lookup, is logged and gives -1.
		/// </summary>
		public int GetFieldMaxLength(string tableName, string tableColumn)
		{
			try
			{
				var schemaColumn = TableSchemas[tableName][tableColumn];
				if(schemaColumn.Type != SqlDbType.VarChar)
					return 0;
				return schemaColumn.ColumnSize;
			}
			catch (Exception ex)
			{
				ClientLogger.Error(string.Format("Ошибка получения MaxLength. {0}.{1}.{2}", ObjectCode, tableName, tableColumn), ex);
				return -1;
			}
		}
		#region [ IGetable ]

		public bool IsDownloadForced
		{
			get { return false; }
		}

		public bool IsCacheable { get { return m_isCacheable; } set { m_isCacheable = value; } }
		public ServerResult LoadResult { get; set; }
		/// <summary>
		/// Caching is on unless someone sets IsCacheable to false.
		/// </summary>
		protected bool m_isCacheable = true;

		public virtual string GetSaveId()
		{
			// Gives keys like "schema_DOCUMENTS_GOS_NEED", built from the code InitModel may have
			// replaced.
			return string.Format("schema_{0}", m_objectCode);
		}

		public Type[] GetSerializeTypes()
		{
			return m_possibleTypes;
		}

		public virtual object LoadCached(object data)
		{
			// Runs the same initialization as a server load, so a cached object must pass the same
			// property-table checks.
			return InitModel(data as ObjectSchema);
		}

		/// <summary>
		/// Virtual, so derived schemas can fetch their data from the service another way.
		/// </summary>
		protected virtual ServerResult GetSchemaFormWebService(SyroNix service)
		{
			return service.GetSchema(KSSmallBu.ConnectionString, ObjectCode);
		}

		public virtual ServerResult GetFromWebService(SyroNix service)
		{
			try
			{
				var result = GetSchemaFormWebService(service);
				// A failed server result is logged and returned as it came.
				if (!result.S)
				{
					ClientLogger.Error(string.Format("Ошибка на сервисе при получении схемы. {0}", result.L));
					return result;
				}

				var queryResult = (ServerQueryResult) result;
				// The payload comes either as an ObjectSchema or as packed bytes that
				// Misc.UnPackData turns into one.
				var data = queryResult.D as ObjectSchema ?? Misc.UnPackData<ObjectSchema>(queryResult.D as byte[]);
				if (InitModel(data) == null)
				{
					// Initialization failure turns the result into a failed one with a message,
					// without throwing.
					result.S = false;
					result.L = "Ошибка инициализации схемы.";
					return result;
				}

				// Puts the unpacked object in place of the bytes, so callers get an ObjectSchema.
				queryResult.D = data;
				return result;
			}
			catch (Exception ex)
			{
				// Logs with the object code, then rethrows with the original stack.
				ClientLogger.Error(string.Format("Ошибка при загрузке схемы документа {0}", m_objectCode), ex);
				throw;
			}
		}
		#endregion
	}
}
