/*
 * Loads a document's values from the server for a fixed set of links, then redirects reads and
 * writes for tables other than the active one through a key-field match. OnAfterActiveChanged
 * stores the active coordinate and refills the document. After that, GetValue and SetTableValue
 * take the first relation's key field from the active row for any other alias and work on the
 * first row of the target table with that key. PrepareSaveQuery narrows the save script to the
 * same key. SaveExecutableDocument sends the full script to the service's execute-save call and
 * returns the service result.
 */
using System;
using System.Data;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using global::PelneNo.Services;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    public class InitialDocument : Document
    {
        #region Constants

        public const string OBJ_CODE = "DOCUMENTS_X401002_SHOW";
        #endregion Constants

        #region Members

        /// <summary>
        /// Links passed unchanged to the server on every load of the document values.
        /// </summary>
        private readonly string[] m_links;
        /// <summary>
        /// Active coordinate set by OnAfterActiveChanged. While it is null or empty, reads and
        /// writes go straight to the base document.
        /// </summary>
        private IDataCoordinates m_currentCoords;

        #endregion Members

        #region Properties

        /// <summary>
        /// Признак необходимости принудительного (синхронного) получения серверной копии документа.
        /// </summary>
        public override bool IsDownloadForced
        {
            get { return true; }
        }

        #endregion Properties

        #region Constructors

        public InitialDocument(IDocumentSchema schema, IDocumentList documentsList, string[] links)
            : base(schema, new InitialDocumentController(), new InitialDocumentView(), "1", documentsList)
        {
            m_links = links;
        }

        #endregion Constructors

        #region Private methods

        protected override ServerResult LoadServerValues(SyroNix service)
        {
            // The stored links go along with the connection string, object code and document link,
            // so the server returns values only for them.
            return service.GetDocumentValues(SmartClientSettings.ConnectionString, Schema.ObjectCode, Link, true, m_links);
        }

        public override object GetValue(IDataCoordinates coord)
        {
            if (coord == null) throw new ArgumentNullException("coord", "Не инициализирована координата.");
            // Reads for the active alias itself, or reads made before any coordinate is active,
            // need no key lookup.
            if (m_currentCoords == null || (m_currentCoords.IsEmpty()) ||
                coord.Alias.Equals(m_currentCoords.Alias, StringComparison.InvariantCultureIgnoreCase))
            {
                return base.GetValue(coord);
            }
            // Only the first relation's key field is used to join the active row to other tables.
            string keyFieldName = Schema.Relations[0].KeyField;
            object keyFieldValue = GetValue(m_currentCoords.Alias, keyFieldName, CommonUtils.GetRowNum(m_currentCoords));
            // An empty key in the active row means no related row can be matched, so the result is
            // null rather than an error.
            if (Misc.IsStringEmpty(keyFieldValue)) return null;

            if (m_documentValues.Tables.IndexOf(coord.Alias) < 0) return null;
            DataTable dataTable = m_documentValues.Tables[coord.Alias];
            // A table without the key column is not related to the active row, so the normal
            // coordinate read applies.
            if (dataTable.Columns.IndexOf(keyFieldName) < 0) return base.GetValue(coord);
            if (dataTable.Columns.IndexOf(coord.Field) < 0)
            {
                ClientLogger.Error(String.Format("Ошибка чтения. Колонка {0} не найдена в таблице {1}", coord.Field, coord.Alias));
                return null;
            }
            int rowIndex = CommonUtils.GetRowNum(coord);
            // Only row indexes from 0 to Rows.Count - 1 are accepted, although the match below is
            // made by key and not by this index.
            if (rowIndex < 0 || rowIndex >= dataTable.Rows.Count) return null;

            // The key value is put into the filter unquoted. For example, key ID = 42 on the
            // active row gives "ID = 42", and the value comes from the first row that matches.
            string filter = String.Format("{0} = {1}", keyFieldName, keyFieldValue);
            DataRow[] dataRows = dataTable.Select(filter);
            if (dataRows.Length == 0) return null;
            return dataRows[0][coord.Field];
        }

        protected override bool SetTableValue(IDataCoordinates coord, object value)
        {
            if (m_currentCoords == null || (m_currentCoords.IsEmpty()) ||
                coord.Alias.Equals(m_currentCoords.Alias, StringComparison.InvariantCultureIgnoreCase))
            {
                return base.SetTableValue(coord, value);
            }
            // Mirrors GetValue. When the key is empty, the table is unknown, the column is missing
            // or no row matches, the result is false and nothing is written.
            string keyFieldName = Schema.Relations[0].KeyField;
            object keyFieldValue = GetValue(m_currentCoords.Alias, keyFieldName, CommonUtils.GetRowNum(m_currentCoords));
            if (Misc.IsStringEmpty(keyFieldValue)) return false;

            if (m_documentValues.Tables.IndexOf(coord.Alias) < 0) return false;
            DataTable dataTable = m_documentValues.Tables[coord.Alias];
            if (dataTable.Columns.IndexOf(keyFieldName) < 0) return base.SetTableValue(coord, value);
            if (dataTable.Columns.IndexOf(coord.Field) < 0)
            {
                ClientLogger.Error(String.Format("Ошибка чтения. Колонка {0} не найдена в таблице {1}", coord.Field, coord.Alias));
                return false;
            }
            string filter = String.Format("{0} = {1}", keyFieldName, keyFieldValue);
            DataRow[] dataRows = dataTable.Select(filter);
            if (dataRows.Length == 0) return false;
            // Only the first row with the matching key is changed; any other rows with the same
            // key are left as they are.
            dataRows[0][coord.Field] = value;
            return true;
        }

        /// <summary>
        /// Заносит данные текущего документа в форму.
        /// </summary>
        /// <returns>true - успешное завершение операции, false - в противном случае.</returns>
        private bool LoadFormContent()
        {
            FillDocument();
            return true;
        }

        private static bool SaveFormContent()
        {
            return false;
        }

        #endregion Private methods

        #region Public methods


        /// <summary>
        /// Сохранение документа в локальном хранилище.
        /// </summary>
        /// <returns>true - операция выполнена успешно, false - в противном случае.</returns>
        public override bool SaveToLocal()
        {
            if ((!m_docView.CheckData()) || (!OnBeforeSave())) return false;
            if (!SaveFormContent()) return false;
            SaveToServer();
            return true;
        }

        public bool OnBeforeActiveChanged(IDataCoordinates coord)
        {
            return SaveFormContent();
        }

        public bool OnAfterActiveChanged(IDataCoordinates coord)
        {
            // Storing the coordinate before filling means the form content is read through the
            // redirected GetValue for the new active row.
            m_currentCoords = coord;
            return LoadFormContent();
        }

        public override void AddToList()
        {
        }

        protected override string PrepareSaveQuery(SyroNix service, SaveDocumentResult result)
        {
            // Returning an empty script skips the save when there is no active row or its key is
            // blank.
            if (m_currentCoords == null || (m_currentCoords.IsEmpty())) return "";
            string keyFieldName = Schema.Relations[0].KeyField;
            string keyFieldValue = GetText(m_currentCoords.SmartCopy(m_currentCoords.Alias, keyFieldName));
            if (Misc.IsStringEmpty(keyFieldValue)) return "";
            // The save script is filtered by the active row's key, the same way the redirected
            // reads are.
            return GetSQLSaveScript(String.Format("{0} = {1}", keyFieldName, keyFieldValue));
        }

        public ServerResult SaveExecutableDocument()
        {
            try
            {
                ServerGetResult get = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                // When the service cannot be obtained, its failure result goes back to the caller
                // unchanged.
                if (!get.S) return get;
                // Unlike PrepareSaveQuery, the unfiltered script is sent here, so all document
                // data goes to the service.
                string sqlData = GetSQLSaveScript();
                ServerQueryResult serverResult = get.Service.SaveExecDoc(SmartClientSettings.ConnectionString, Schema.ObjectCode, sqlData);
                if (!serverResult.S)
                {
                    ClientLogger.Error(String.Format("Ошибка на сервисе при сохранении. {0}", serverResult.L));
                    return serverResult;
                }
                //Очистка результата
                get = null;
                // On success the packed bytes in D are replaced by the unpacked protocol (HTML),
                // which the caller shows.
                serverResult.D = Misc.UnPackData<string>(serverResult.D as byte[]);
                return serverResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка сохранения и выполнения документа ", ex);
                // Exceptions are not rethrown. They are logged and wrapped in a result object, so
                // callers check the result instead of catching.
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        #endregion Public methods
    }
}
