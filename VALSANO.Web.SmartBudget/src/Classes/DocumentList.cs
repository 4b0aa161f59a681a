/*
 * Holds one list of documents for a schema and navigator context and shows it in an Infragistics
 * grid. PrepareDocumentList only builds the object and its ObjectManagerParams. The table is
 * filled when GetFromFileCache or GetFromWebService runs: each loads the table (a dictionary view,
 * the primary-document list, the cached XML or a server call), keeps a copy as ServerDocList, adds
 * the mark and analytic columns and merges the locally cached documents. BindGrid then binds,
 * hides, orders and colors the columns. Later edits (adding, deleting, relinking documents) change
 * the DataTable, the list of local links and the row colors together, and adding a document raises
 * DocumentListChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Xml.Serialization;

using Infragistics.Win.UltraWinGrid;

using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;

using PelneNo.Services;
using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;

namespace VALSANO.Web.SmartBudget.Classes
{
    public class DocumentList : IManagableObject, Interfaces.IDocumentList
    {
        /// <summary>
        /// Name of the boolean mark column added to non-dictionary lists; BindGrid moves it to
        /// position 0, and added rows start with it set to false.
        /// </summary>
        private const string CHECKED_COLUMN = "checked";
        /// <summary>
        /// Name of the column holding comma-separated row marks; ColorizeRow reads it to paint
        /// local and rejected rows, and AddLocalDocument writes it.
        /// </summary>
        private const string ANALITIC_COLUMN = "canalitic";
        /// <summary>
        /// Context link passed as the only operation argument of the server list call and as the
        /// parameter of the primary-document list call.
        /// </summary>
        private readonly string m_navigatorLink;
        private readonly UltraGrid m_grid;

        /// <summary>
        /// Working table shown in the grid; null until GetFromFileCache or GetFromWebService has
        /// run, so methods that walk its rows need one of them first.
        /// </summary>
        private DataTable m_documentListTable;
        /// <summary>
        /// Links of documents known to be cached locally; ColorizeRow paints a row as local when
        /// its key cell text is in this list. GetLocalSavedDocuments replaces the list, AddDocument
        /// and AddLocalDocument add to it, and deletions and relinking remove from it.
        /// </summary>
        private List<string> m_localDocumentsLinks = new List<string>();
        private DocumentSchema m_documentSchema;
        //Список словарей колонок с изображениями
        private Dictionary<string, Dictionary<string, string>> m_imageColumnsDictionaries;
        /// <summary>
        /// Delegate behind the DocumentListChanged event, invoked by OnDocumentListChanged.
        /// </summary>
        private DocumentListChanged m_documentListChanged;

        public string NavigatorLink
        {
            get
            {
                return m_navigatorLink;
            }
        }

        public UltraGrid Grid
        {
            get
            {
                return m_grid;
            }
        }

        /// <summary>
        /// One lookup per image column, keyed by FIELD_DATA, built by FillImageDictionaries; it
        /// stays null for dictionary lists because those skip that step.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> ImageColumnsDictionaries
        {
            get
            {
                return m_imageColumnsDictionaries;
            }
        }

        /// <summary>
        /// Copy of the table taken right after loading, before the extra columns and local
        /// documents are merged, so it keeps the rows exactly as they came from cache or server.
        /// </summary>
        public DataTable ServerDocList
        {
            get
            {
                return m_servDocListTable;
            }
        }

        public DocumentSchema Schema
        {
            get
            {
                return m_documentSchema;
            }
            set
            {
                m_documentSchema = value;
            }
        }

        /// <summary>
        /// True when the cache file named by GetCachedPath for this schema code exists; it says
        /// nothing about whether the file can be read.
        /// </summary>
        public bool IsCached
        {
            get
            {
                return File.Exists(m_objectManagerParams.fileName);
            }
        }

        /// <summary>
        /// Является ли объект справочником
        /// </summary>
        public bool IsDictionary
        {
            get
            {
                if (m_documentSchema == null || m_documentSchema.ObjectProperties == null || Misc.IsStringEmpty(m_documentSchema.ObjectProperties.Code))
                {
                    return false;
                }

                // The code is trimmed and lowercased first, so " Dictionary_Units" counts as a
                // dictionary; a missing schema, missing properties or an empty code give false
                // instead of throwing.
                return m_documentSchema.ObjectProperties.Code.Trim().ToLower().StartsWith("dictionary_");
            }
        }

        /// <summary>
        /// Private: instances come from PrepareDocumentList, which also sets m_objectManagerParams.
        /// The grid may be null, as it is in UpdateCachedList.
        /// </summary>
        private DocumentList(DocumentSchema documentSchema, string navigatorLink, UltraGrid grid)
        {
            this.m_grid = grid;
            this.m_navigatorLink = navigatorLink;
            this.m_documentSchema = documentSchema;
        }

        /// <summary>
        /// Подготовка списка документов
        /// </summary>
        /// <param name="documentSchema">Схема документа</param>
        /// <param name="navigatorLink">Текущий контекст</param>
        /// <param name="grid">Грид, в который будут воспринят список</param>
        /// <param name="force">принудительно загружать с сервера</param>
        /// <returns></returns>
        public static DocumentList PrepareDocumentList(DocumentSchema documentSchema, string navigatorLink, UltraGrid grid, bool force)
        {
            if (documentSchema == null)
            {
                ClientLogger.Error("Схема документов Null, не получаем список.");
                return null;
            }

            if (documentSchema.ObjectClass == null)
            {
                ClientLogger.Error("ObjectClass схемы документов Null, не получаем список.");
                return null;
            }

            // Nothing is loaded here; the parameters only describe a later load: the connection,
            // whether the server must be used, the navigator link as argument and the cache file
            // path.
            ObjectManagerParams managerParams = new ObjectManagerParams();
            managerParams.connectionString = SmartClientSettings.ConnectionString;
            managerParams.isDownloadForced = force;
            managerParams.operationArguments = new string[] { navigatorLink };
            DocumentList docList = new DocumentList(documentSchema, navigatorLink, grid);
            // The cache file is named after the schema code alone, so every list of one schema
            // shares one file whatever its navigator link.
            managerParams.fileName = GetCachedPath(documentSchema.ObjectProperties.Code);
            docList.m_objectManagerParams = managerParams;
            return docList;
        }

        /// <summary>
        /// Заполнение внутренней структуры с изображениями
        /// </summary>
        private void FillImageDictionaries()
        {
            // Only view fields of type image get a lookup.
            DataRow[] viewRows = m_documentSchema.ViewFields.Select("ASPTYPE='image'");
            m_imageColumnsDictionaries = new Dictionary<string, Dictionary<string, string>>();
            foreach (DataRow row in viewRows)
            {
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                // DICTIONARY holds pairs separated by '@', each written as first#second with
                // optional double quotes; for "a"#"1"@"b"#"2" the lookup becomes 1→a and 2→b.
                string data = row["DICTIONARY"].ToString();
                if (!Misc.IsStringEmpty(data))
                {
                    string[] dics = data.Split('@');
                    foreach (string dic in dics)
                    {
                        string[] pair = dic.Split('#');
                        // The part after '#' is the key. A pair without '#' throws
                        // IndexOutOfRangeException and a repeated key throws ArgumentException;
                        // neither is caught here, so the exception reaches GetFromFileCache or
                        // GetFromWebService.
                        dictionary.Add(pair[1].Trim('"'), pair[0].Trim('"'));
                    }
                }

                // Keyed by the view field's FIELD_DATA, so an image field listed twice throws on
                // this Add. A field with an empty DICTIONARY still gets an empty lookup.
                m_imageColumnsDictionaries.Add(row["FIELD_DATA"].ToString(), dictionary);
            }
        }

        /// <summary>
        /// Загрузка списка
        /// </summary>
        /// <param name="fromCache">Грузить из кэша?</param>
        /// <returns></returns>
        private DataTable LoadDocumentList(bool fromCache)
        {
            // Dictionaries are checked first, so a dictionary schema never reaches the primary or
            // cache branches; fromCache is passed through to the dictionary loader.
            if (IsDictionary)
            {
                return Dictionary.GetDictionaryListView(m_documentSchema.ObjectProperties.Code, fromCache);
            }
            else if (m_documentSchema.IsPrimaryDocumentSchema)
            {
                // Primary-document lists always come from the server, whatever fromCache says.
                // GetPrimaryDocumentsList also writes the cache file and swaps the packed bytes
                // for a DataTable, which is why Data is cast straight to DataTable here.
                ServerResult result = GetPrimaryDocumentsList();
                // The outcome is kept on ManagerParams so callers can read the server message
                // after a null return.
                ManagerParams.Result = result;
                if (result.Success)
                {
                    return ((result as ServerQueryResult).Data as DataTable);
                }
                return null;
            }
            else if (fromCache)
            {
                // Reads the file written by SaveDocList or GetPrimaryDocumentsList; content that
                // is not a DataTable yields null.
                object data = ObjectSerializer.Deserialize(m_objectManagerParams.fileName, typeof(DataTable));
                return data as DataTable;
            }
            else
            {
                // If the service cannot be reached, its result is stored and null returned without
                // calling it.
                ServerGetResult serviceResult = ServiceWrapper.GetService(m_objectManagerParams.connectionString);
                if (!serviceResult.Success)
                {
                    m_objectManagerParams.Result = serviceResult;
                    return null;
                }

                // operationArguments[0] is the navigator link set in PrepareDocumentList.
                ServerResult result = serviceResult.Service.GetDocumentsList(m_objectManagerParams.connectionString, m_objectManagerParams.operationArguments[0]);
                ManagerParams.Result = result;
                if (!result.Success)
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при получении списка документов. {0}", result.LogMessage));
                    return null;
                }

                // The server sends the table packed as a byte array. It is unpacked, but unlike
                // the primary branch nothing writes it to the cache file in this method.
                DataTable retTable = Utils.UnPackData<DataTable>((result as ServerQueryResult).Data as byte[]);
                return retTable;
            }
        }

        /// <summary>
        /// Finishes a freshly loaded table. Image lookups and the mark and analytic columns are set
        /// up only for non-dictionary lists. They must exist before GetLocalSavedDocuments runs,
        /// because AddDocument fills those columns for each local document it merges.
        /// </summary>
        private void InitDocumentlist()
        {
            if (!IsDictionary)
            {
                FillImageDictionaries();
                AddAnaliticAndCheckedColumns();
            }

            GetLocalSavedDocuments();
        }


        /// <summary>
        /// Путь к кэшу
        /// </summary>
        public static string GetCachedPath(string code)
        {
            // For code "orders" the path is <DOCLISTS dir>\orders_list.xml; the separator is a
            // fixed backslash.
            return string.Format("{0}\\{1}_list.xml", Mapper.DirPath("DOCLISTS"), code);
        }

        /// <summary>
        /// Заполнение грида
        /// </summary>
        public void BindGrid()
        {
            // Binding needs a live grid and a loaded table; otherwise it only logs and returns.
            if (m_grid == null || m_grid.IsDisposed || m_documentListTable == null)
            {
                ClientLogger.Debug("Один из параметров == null");
                return;
            }

            if (m_documentListTable.Columns.Contains(CHECKED_COLUMN))
            {
                // Moving the mark column to ordinal 0 before binding makes it the first grid
                // column.
                m_documentListTable.Columns[CHECKED_COLUMN].SetOrdinal(0);
            }

            // Tree-view schemas bind a hierarchical data set built from the first table of this
            // table's DataSet, so in that case the loaded table must belong to a DataSet.
            if (!HierarchicalDictionary.IsTreeView(Schema))
            {
                m_grid.DataSource = m_documentListTable;
            }
            else
            {
                m_grid.DataSource = HierarchicalDictionary.PrepareHierarchicalDataset(m_documentListTable.DataSet.Tables[0]);
            }

            // Hiding and coloring run after DataSource is set because they look up columns and
            // rows in the grid's first band, which exist only once the data is bound.
            HideColumns();
            ColorizeGrid();

            InitGrid();
            GridUtilities.SetColumnSettings(this, m_grid);
        }

        private void InitGrid()
        {
            // Cell edits are written to the bound table when a cell changes or loses focus.
            m_grid.UpdateMode = UpdateMode.OnCellChangeOrLostFocus;
            m_grid.EndUpdate();
            m_grid.DisplayLayout.Override.RowSelectorHeaderStyle = RowSelectorHeaderStyle.ColumnChooserButtonFixedSize;
            m_grid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            m_grid.DisplayLayout.Override.FilterUIType = FilterUIType.FilterRow;
            m_grid.DisplayLayout.Override.FilterEvaluationTrigger = FilterEvaluationTrigger.OnCellValueChange;
            // Filter row with contains matching, re-evaluated on each cell change, with clear
            // buttons on rows and cells.
            m_grid.DisplayLayout.Override.FilterOperatorDefaultValue = FilterOperatorDefaultValue.Contains;
            m_grid.DisplayLayout.Override.FilterClearButtonLocation = FilterClearButtonLocation.RowAndCell;
        }

        /// <summary>
        /// Удаление документов
        /// </summary>
        public void DeleteDocument(string link)
        {
            // The document itself is deleted first; the list is touched only when Delete returns
            // true.
            Document doc = new Document(m_documentSchema, link, this);
            bool deleted = doc.Delete();
            if (!deleted)
            {
                return;
            }

            DataRow removeRow = null;
            // The loop does not stop at a match, so when several rows carry the link only the last
            // one found is deleted.
            foreach (DataRow row in m_documentListTable.Rows)
            {
                if (row[Schema.CloseCode].ToString() == link)
                {
                    removeRow = row;
                }
            }

            if (removeRow != null)
            {
                // Delete only marks the row; the AcceptChanges call below removes it from the
                // table.
                removeRow.Delete();
            }

            if (HierarchicalDictionary.IsTreeView(m_documentSchema))
            {
                // Tree views show a separate hierarchical data set, so the row is removed there as
                // well.
                HierarchicalDictionary.DeleteRowByLink(this, Schema.CloseCode, link);
            }

            m_documentListTable.AcceptChanges();
            m_grid.Update();
        }

        /// <summary>
        /// Удаление локальных документов, возвращает из переданного списка числовые линки (удаляемые только с сервера, которые есть в списке)
        /// </summary>
        /// <param name="links"></param>
        /// <param name="deleteFromServer"></param>
        /// <param name="hasDeleted"></param>
        public void DeleteLocalDocuments(string[] links, out string[] deleteFromServer, out bool hasDeleted)
        {
            if (links == null)
            {
                throw new ArgumentNullException("links", "Не проинициализирован список линков удаляемых документов");
            }

            ClientLogger.Debug("Удаляем локальные документы");

            List<string> linkList = new List<string>();
            // The starting candidates for server deletion are whatever Utils.FilterNegativeLinks
            // returns for the input, or none when it returns null.
            string[] clearedLinks = Utils.FilterNegativeLinks(links);
            if (clearedLinks != null)
            {
                linkList.InsertRange(0, clearedLinks);
            }

            int deletedCount = 0;

            // Each input link is checked against the local cache for this schema code. Links that
            // are not cached keep their place in the server list unchanged; only negative ones are
            // logged as errors.
            foreach (string link in links)
            {
                if (!Document.IsCahced(m_documentSchema.ObjectProperties.Code, link))
                {
                    if (link.StartsWith("-"))
                    {
                        ClientLogger.Error(string.Format("Документ имеющий отрицательный линк {0} не закэширован", link));
                    }

                    continue;
                }

                Document doc;
                try
                {
                    // A document that cannot be built is logged and skipped, leaving its entry in
                    // the server list as it was.
                    doc = new Document(Schema, link, this);
                }
                catch (Exception e)
                {
                    ClientLogger.Error("Ошибка при создании документа", e);
                    continue;
                }

                // On success the link stops counting as local. On failure it is dropped from the
                // server list: if "10" is cached and DeleteFromCache fails, "10" is left out of
                // deleteFromServer even when FilterNegativeLinks kept it.
                bool deleted = doc.DeleteFromCache();
                if (deleted)
                {
                    deletedCount++;

                    if (m_localDocumentsLinks.IndexOf(link) >= 0)
                    {
                        m_localDocumentsLinks.Remove(link);
                    }
                }
                else
                {
                    linkList.Remove(link);
                }
            }

            // hasDeleted reports whether at least one local copy was removed.
            hasDeleted = deletedCount > 0;
            deleteFromServer = linkList.ToArray();
        }


        /// <summary>
        /// Удаление документов с сервера, возвращает ServerResult обьект с информацией об удалении
        /// </summary>
        /// <param name="links"></param>
        public ServerResult DeleteDocumentsFromServer(string[] links)
        {
            if (links == null)
            {
                throw new ArgumentNullException("links", "Не проинициализирован список линков удаляемых документов");
            }

            // Both service calls below use the global connection string, not the one stored in
            // ManagerParams.
            ClientLogger.Debug(string.Format("Удаляем документы {0} для {1} с сервера", string.Join(",", links), m_documentSchema.ObjectProperties.Code));
            try
            {
                ServerGetResult serverResult = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (!serverResult.Success)
                {
                    return serverResult;
                }

                ServerResult result;
                // Primary documents are removed by passing the links as one comma-separated string
                // together with the application server; other documents pass the link array and
                // the schema's RemoveObjectMethodSQL.
                if (m_documentSchema.IsPrimaryDocumentSchema)
                {
                    result = serverResult.Service.RemovePrimaryDocuments(SmartClientSettings.ConnectionString, SmartClientSettings.AppServer, m_documentSchema.ObjectProperties.Link, string.Join(",", links));
                }
                else
                {
                    result = serverResult.Service.DeleteDocuments(SmartClientSettings.ConnectionString, m_documentSchema.ObjectProperties.Link, links, m_documentSchema.RemoveObjectMethodSQL);
                }

                if (result.Success)
                {
                    ClientLogger.Debug("Сервисная функция удаления документов выполнена успешно");
                }
                else
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при удалении документов. {0}", result.UserMessage));
                }

                // Service failures are logged but still returned, so the caller decides how to
                // report them.
                return result;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка при удалении документов с сервера", e);
                // Exceptions, such as a failed web call, are turned into a result object instead
                // of being thrown.
                return ServiceWrapper.GetResultObject(null, e);
            }
        }

        /// <summary>
        /// Добавление документа в список (грид)
        /// </summary>
        /// <param name="document">Документ</param>
        /// <param name="colorize">Делать перекрасску грида или нет</param>
        /// <returns></returns>
        public DataRow AddDocument(Document document, bool colorize)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document", "Невозможно добавить документ == null в список документов");
            }

            DataRow currentRow = null;

            // A cached document is remembered as local before the table is searched, so its link
            // is in the local list even when it gets no row below.
            if (document.IsCached && m_localDocumentsLinks.IndexOf(document.Link) < 0)
            {
                m_localDocumentsLinks.Add(document.Link);
            }

            // Rows are matched by link without regard to case, using the key column named by the
            // document's own schema.
            foreach (DataRow row in m_documentListTable.Rows)
            {
                if (document.Link.Equals(row[document.Schema.CloseCode].ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    currentRow = row;
                    break;
                }
            }

            // A cached document whose link does not start with '-' and has no row yet is not
            // added, and null is returned. A cached link "-7" with no row gets a new row, a cached
            // link "15" with no row gets none, and an uncached document always gets one.
            if (currentRow == null && document.IsCached && document.Link.IndexOf('-') != 0)
            {
                return currentRow;
            }

            // An existing row is refilled in place, so its position in the table is kept.
            DataRow gridRow = currentRow ?? m_documentListTable.NewRow();
            //Имеет смысл полностью перезаполнить строку. Если повторные записи, то они заменяются

            Dictionary<string, object> docValues = document.GetDocumentListValues();
            foreach (DataColumn column in m_documentListTable.Columns)
            {
                try
                {
                    object value;
                    // The key, link_self and analytic columns are taken only from the document's
                    // header table. When the header lacks the column the cell keeps its old value,
                    // and a null is written only where the column allows it.
                    if (column.ColumnName.Equals(m_documentSchema.CloseCode, StringComparison.InvariantCultureIgnoreCase)
                        || column.ColumnName.Equals("link_self", StringComparison.InvariantCultureIgnoreCase)
                        || column.ColumnName.Equals(ANALITIC_COLUMN, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (document.IsHdrTableContains(column.ColumnName))
                        {
                            value = document.GetValueFromHdrTable(column.ColumnName);
                            if ((value != DBNull.Value && value != null) || column.AllowDBNull)
                            {
                                gridRow[column] = value;
                            }
                        }

                        continue;
                    }

                    // Other columns come from the document's list values; a column the document
                    // does not supply is cleared to DBNull.
                    if (docValues.ContainsKey(column.ColumnName))
                    {
                        value = docValues[column.ColumnName];
                    }
                    else
                    {
                        value = DBNull.Value;
                    }

                    // Columns that reject nulls get 0 instead, so a missing value does not throw
                    // on assignment; the cell then shows 0.
                    if (!column.AllowDBNull)
                    {
                        if (value == null || value == DBNull.Value)
                        {
                            value = 0;
                        }
                    }

                    gridRow[column] = value;
                }
                catch (Exception e)
                {
                    // A failing column is logged and the remaining columns are still filled.
                    ClientLogger.Error(string.Format("Ошибка при простановке значения в колонку [{0}]", column.ColumnName), e);
                }
            }

            // A newly added or refilled row always starts unchecked (dictionary lists have no such column).
            if (m_documentListTable.Columns.Contains(CHECKED_COLUMN))
            {
                gridRow[CHECKED_COLUMN] = false;
            }
            if (currentRow == null)
            {
                m_documentListTable.Rows.Add(gridRow);
            }
            // Commits the new or refilled row so the table holds no pending changes afterward.
            m_documentListTable.AcceptChanges();
            if (m_grid != null)
            {
                m_grid.EndUpdate();
            }

            // Subscribers are told only after the table is committed.
            OnDocumentListChanged();
            // UpdateCachedList passes false and has no grid. Coloring walks the whole grid, so
            // callers adding many rows can leave it for the end.
            if (colorize && m_grid != null)
            {
                ColorizeGrid();
            }

            return gridRow;
        }

        /// <summary>
        /// Прогрузка линков локально сохраненных документов
        /// </summary>
        public void GetLocalSavedDocuments()
        {
            ClientLogger.Debug(string.Format("Получаем локальные документы [{0}]", m_documentSchema.ObjectProperties.Code));
            string localFilesPath = string.Format("{0}", Mapper.DirPath("LOCALDOCS"));
            // Only files named <code>#<anything> in the LOCALDOCS directory are considered.
            string[] filenames = Directory.GetFiles(localFilesPath, m_documentSchema.ObjectProperties.Code + "#*");
            // The local-link list is rebuilt from scratch; AddDocument puts back each document
            // that reports itself cached.
            m_localDocumentsLinks = new List<string>();
            foreach (string filename in filenames)
            {
                // Newer documents are cached as "<code>#<link>.xml" (a DataSet, not DocumentData);
                // the list window adds those through AddLocalDocument.
                if (filename.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }
                // The link is the text after the first '#' in the returned path, so ...\orders#-12
                // gives "-12".
                string link = filename.Substring(filename.IndexOf('#') + 1);
                try
                {
                    ClientLogger.Debug(string.Format("Загружаем документ с линком [{0}]", link));
                    Document doc = new Document(m_documentSchema, link, this);
                    // Loaded from cache before adding, so AddDocument sees it as cached and fills
                    // the row from its saved values.
                    doc.LoadFromCache();
                    // Coloring is skipped once the grid is disposed.
                    AddDocument(doc, !m_grid.IsDisposed);
                    ClientLogger.Debug(string.Format("Загрузили и добавили документ с линком [{0}] в список", link));
                }
                catch (Exception e)
                {
                    ClientLogger.Error(string.Format("Ошибка загрузки документа [{0}] в список", link));
                    // A failing document is reported in a message box, and the remaining files are
                    // still loaded.
                    MessageBox.Show("Ошибка загрузки данных документа.\r\n" + e.Message);
                }
            }

            ClientLogger.Debug("Получили локальные документы.");
        }

        /// <summary>
        /// Both columns are added with the default string type and only when missing, so running
        /// this again on the same table changes nothing.
        /// </summary>
        private void AddAnaliticAndCheckedColumns()
        {
            if (m_documentListTable == null)
            {
                return;
            }

            if (!m_documentListTable.Columns.Contains(CHECKED_COLUMN))
            {
                m_documentListTable.Columns.Add(CHECKED_COLUMN);
            }

            if (!m_documentListTable.Columns.Contains(ANALITIC_COLUMN))
            {
                m_documentListTable.Columns.Add(ANALITIC_COLUMN);
            }
        }

        /// <summary>
        /// Получение текста для заголовка колонки, в случае если он пустой, колонка скрывается
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private string GetColumnCaption(string columnName)
        {
            // Without a TITLE column in ViewFields every caption is empty, which makes HideColumns
            // hide every column it finds in the grid.
            if (m_documentSchema == null || !m_documentSchema.ViewFields.Columns.Contains("TITLE"))
            {
                return string.Empty;
            }

            // Single quotes are doubled for the Select filter, so a column named o'k is searched
            // as 'o''k'. Only the first matching view field's title is used.
            DataRow[] rows = m_documentSchema.ViewFields.Select(string.Format("[FIELD_DATA] = '{0}'", columnName.Replace("'", "''")));
            if (rows != null && rows.Length > 0)
            {
                return rows[0]["TITLE"].ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Скрытие заведомо таблиц карты
        /// </summary>
        private void HideColumns()
        {
            if (m_documentListTable == null)
            {
                return;
            }

            foreach (DataColumn column in m_documentListTable.Columns)
            {
                // Column names are normalized to trimmed lowercase before their caption is looked
                // up in ViewFields by FIELD_DATA.
                column.ColumnName = column.ColumnName.Trim().ToLower();
                column.Caption = GetColumnCaption(column.ColumnName);
                // A column without a title is hidden in the grid, not removed from the table.
                if (Misc.IsStringEmpty(column.Caption) && m_grid.DisplayLayout.Bands[0].Columns.IndexOf(column.ColumnName) >= 0)
                {
                    m_grid.DisplayLayout.Bands[0].Columns[column.ColumnName].Hidden = true;
                }
            }

            foreach (string columnName in m_documentSchema.GridSettings.Columns)
            {
                // A saved order is applied only when it is less than the column count, so an order
                // of 8 on a 6-column table is ignored instead of throwing in SetOrdinal.
                if (m_documentListTable.Columns.Contains(columnName) && m_documentListTable.Columns.Count > m_documentSchema.GridSettings.GetColumnOrder(columnName))
                {
                    m_documentListTable.Columns[columnName].SetOrdinal(m_documentSchema.GridSettings.GetColumnOrder(columnName));
                }
            }
        }

        private void ColorizeGrid()
        {
            // A disposed grid is left alone.
            if (m_grid.IsDisposed)
            {
                return;
            }

            // The three columns are resolved once for the whole pass. Any of them may be absent,
            // and ColorizeRow then skips the checks that need it.
            UltraGridColumn analiticColumn = null;
            if (m_grid.DisplayLayout.Bands[0].Columns.IndexOf(ANALITIC_COLUMN) >= 0)
            {
                analiticColumn = m_grid.DisplayLayout.Bands[0].Columns[ANALITIC_COLUMN];
            }

            UltraGridColumn checkedColumn = null;
            if (m_grid.DisplayLayout.Bands[0].Columns.IndexOf(CHECKED_COLUMN) >= 0)
            {
                checkedColumn = m_grid.DisplayLayout.Bands[0].Columns[CHECKED_COLUMN];
            }

            UltraGridColumn linkColumn = null;
            if (m_grid.DisplayLayout.Bands[0].Columns.IndexOf(Schema.CloseCode) >= 0)
            {
                linkColumn = m_grid.DisplayLayout.Bands[0].Columns[Schema.CloseCode];
            }

            // Only top-level rows are visited here; group-by rows are expanded inside ColorizeRow.
            foreach (UltraGridRow gridRow in m_grid.Rows)
            {
                ColorizeRow(linkColumn, analiticColumn, checkedColumn, null, gridRow);
            }
        }

        /// <summary>
        /// Single-row variant used after relinking a row; it resolves the same three columns as
        /// ColorizeGrid.
        /// </summary>
        private void ColorizeRow(UltraGridRow gridRow)
        {
            UltraGridColumn analiticColumn = null;
            if (m_grid.DisplayLayout.Bands[0].Columns.IndexOf(ANALITIC_COLUMN) >= 0)
            {
                analiticColumn = m_grid.DisplayLayout.Bands[0].Columns[ANALITIC_COLUMN];
            }

            UltraGridColumn checkedColumn = null;
            if (m_grid.DisplayLayout.Bands[0].Columns.IndexOf(CHECKED_COLUMN) >= 0)
            {
                checkedColumn = m_grid.DisplayLayout.Bands[0].Columns[CHECKED_COLUMN];
            }

            UltraGridColumn linkColumn = null;
            if (m_grid.DisplayLayout.Bands[0].Columns.IndexOf(Schema.CloseCode) >= 0)
            {
                linkColumn = m_grid.DisplayLayout.Bands[0].Columns[Schema.CloseCode];
            }

            ColorizeRow(linkColumn, analiticColumn, checkedColumn, null, gridRow);
        }

        /// <summary>
        /// Group-by rows carry no data and are colored by recursing into their child rows.
        /// </summary>
        public void ColorizeRow(UltraGridColumn linkColumn, UltraGridColumn analiticColumn, UltraGridColumn checkedColumn, Document document, UltraGridRow gridRow)
        {
            if (gridRow is UltraGridGroupByRow)
            {
                foreach (UltraGridRow row in ((UltraGridGroupByRow)gridRow).Rows)
                {
                    ColorizeRow(linkColumn, analiticColumn, checkedColumn, document, row);
                }
                return;
            }

            string link;
            // With a key column, local status comes from the local-link list; only without one
            // does the passed document's cache state decide.
            if (linkColumn != null)
            {
                link = gridRow.Cells[linkColumn].Text;
                if (m_localDocumentsLinks.IndexOf(link) >= 0)
                {
                    MarkAsLocal(gridRow);
                }
            }
            else if (document != null && document.IsCached)
            {
                MarkAsLocal(gridRow);
            }

            //Получаем аналитики строки (эта колонка содержит признаки локальности и неактуальности, которые ставятся в соответствующих функциях)
            if (analiticColumn != null && gridRow.Cells[analiticColumn].Value != null && gridRow.Cells[analiticColumn].Value != DBNull.Value)
            {
                // Marks are compared trimmed and without regard to case, so "Локальный, Серверный"
                // marks the row local. Both marks set the same background, so the later one in the
                // text wins: for "Локальный,Забракован" the row ends up red-tinted.
                string[] analitics = gridRow.Cells[analiticColumn].Text.Split(',');
                foreach (string analitic in analitics)
                {
                    if (analitic.Trim().Equals("локальный", StringComparison.InvariantCultureIgnoreCase))
                    {
                        MarkAsLocal(gridRow);
                    }
                    else if (analitic.Trim().Equals("Забракован", StringComparison.InvariantCultureIgnoreCase))
                    {
                        MarkAsBraked(gridRow);
                    }
                }
            }
        }

        /// <summary>
        /// Метод раскраски строки документа как локального
        /// </summary>
        /// <param name="row"></param>
        private static void MarkAsLocal(UltraGridRow row)
        {
            // Background RGB 200,200,255.
            row.Appearance.BackColor = Color.FromArgb(200, 200, 255);
        }

        /// <summary>
        /// Пометить строку как неактуальную (т.е. измененные данные были отменены. данная метка нужна для информации)
        /// </summary>
        /// <param name="row"></param>
        private static void MarkAsBraked(UltraGridRow row)
        {
            // Background RGB 255,160,160. This is the same property MarkAsLocal sets, so whichever
            // runs last decides the color.
            row.Appearance.BackColor = Color.FromArgb(255, 160, 160);
        }

        private void OnDocumentListChanged()
        {
            if (m_documentListChanged != null)
            {
                m_documentListChanged();
            }
        }

        /// <summary>
        /// Explicit accessors over m_documentListChanged; handlers run synchronously from
        /// AddDocument and AddLocalDocument.
        /// </summary>
        public event DocumentListChanged DocumentListChanged
        {
            add
            {
                this.m_documentListChanged += value;
            }
            remove
            {
                this.m_documentListChanged -= value;
            }
        }

        /// <summary>
        /// Each pair is the old link, then the new link. Grid rows whose key cell holds an old link
        /// are given the new one, the old link stops counting as local, and the row is recolored.
        /// </summary>
        public void UpdateSavedLinks(string[][] links)
        {
            try
            {
                // The key column is looked up by the uppercased CloseCode.
                UltraGridColumn codeColumn = m_grid.DisplayLayout.Bands[0].Columns[Schema.CloseCode.ToUpper()];
                if (codeColumn == null)
                {
                    MessageBox.Show("Не найдена колонка CLOSE_CODE.");
                    return;
                }

                // Pending cell edits are committed first, so the key texts read below are current.
                m_grid.UpdateData();
                SortedList<string, string> matchLinks = new SortedList<string, string>();
                foreach (string[] pair in links)
                {
                    // SortedList.Add throws on a repeated old link; the catch below logs it, and
                    // no row is changed because the replacement loop has not started yet.
                    matchLinks.Add(pair[0], pair[1]);
                }


                string localLink;
                foreach (UltraGridRow row in m_grid.Rows)
                {
                    if (matchLinks.ContainsKey(row.Cells[codeColumn].Text))
                    {
                        localLink = row.Cells[codeColumn].Text;
                        // Only the grid cell is written; no cache file is saved and
                        // DocumentListChanged is not raised here.
                        row.Cells[codeColumn].Value = matchLinks[row.Cells[codeColumn].Text];
                        if (m_localDocumentsLinks.IndexOf(localLink) >= 0)
                        {
                            m_localDocumentsLinks.Remove(localLink);
                        }

                        // Recoloring checks the new link against the local-link list and the row's
                        // analytic marks.
                        ColorizeRow(row);
                    }
                }
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка обновления линков в списке документов", e);
            }
        }

        /// <summary>
        /// Получение списка первичных документов с сервера
        /// </summary>
        /// <returns></returns>
        private ServerResult GetPrimaryDocumentsList()
        {
            ServerGetResult serverResult = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
            if (!serverResult.Success)
            {
                return serverResult;
            }

            // Uses the global connection string and application server with this list's navigator
            // link.
            ServerQueryResult result = serverResult.Service.GetPrimaryDocumentsList(SmartClientSettings.ConnectionString, SmartClientSettings.AppServer, m_navigatorLink);
            if (result.Success)
            {
                DataTable dataTable = Utils.UnPackData<DataTable>(result.Data as byte[]);
                // On success the table is written to this list's cache file and replaces the
                // packed bytes in Data, which LoadDocumentList relies on.
                ObjectSerializer.Serialize(m_objectManagerParams.fileName, dataTable);
                result.Data = dataTable;
            }
            else
            {
                ClientLogger.Error(string.Format("Ошибка получения списка первичных документов на сервисе.{0}", result.LogMessage));
            }

            return result;
        }

        /// <summary>
        /// Получение первичного документа с сервера
        /// </summary>
        public static ServerResult LoadPrimaryDocument(string[] fileData)
        {
            // fileData[0] is the server file name and fileData[1] the local name from which a
            // unique target path is made; a missing server name fails before any call.
            if (Misc.IsStringEmpty(fileData[0]))
            {
                return ServiceWrapper.GetResultObject(null, false, "Не задано имя файла первичного документа", "Не задано имя файла первичного документа");
            }

            ServerGetResult serverResult = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
            if (!serverResult.Success)
            {
                return serverResult;
            }

            //Получаем
            ServerQueryResult result = serverResult.Service.GetPrimaryDocument(SmartClientSettings.ConnectionString, fileData[0], SmartClientSettings.CompressPrimary);
            // CompressPrimary both asks the server for compressed data and decides below whether
            // to decompress, so the two agree within one call.
            if (!result.Success)
            {
                ClientLogger.Error("Ошибка получения первичного документа на сервисе: " + result.LogMessage);
                return result;
            }

            FileStream fs = null;
            try
            {
                // Utils.GetUniqueFileName picks the path actually written, and on success that
                // path is returned in Data instead of the bytes.
                string uniqueFileName = Utils.GetUniqueFileName(fileData[1]);
                // Открываем файл для записи:
                fs = new FileStream(uniqueFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Write, FileShare.None);
                byte[] data = result.Data as byte[];
                if (SmartClientSettings.CompressPrimary)
                {
                    data = Zipper.Decompress(data);
                }

                fs.Write(data, 0, data.Length);
                fs.Close();
                result.Data = uniqueFileName;
                //Загрузили
            }
            catch (Exception e)
            {
                ClientLogger.Error(string.Format("Ошибка при записи файла {0}", fileData[0]), e);
                // A write or decompression error replaces the server result with a failure built
                // from the exception.
                result = ServiceWrapper.GetResultObject(null, e);
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                }
            }
            return result;
        }

        /// <summary>
        /// Получение путей к выделенным первичным документам
        /// </summary>
        /// <param name="links"></param>
        /// <returns></returns>
        public string[][] GetPrimaryPaths(string[] links)
        {
            try
            {
                if (!Schema.IsPrimaryDocumentSchema)
                {
                    ClientLogger.Error("Невозможно получить пути первичных документов. Это не первичные документы");
                    return null;
                }

                // Rows are looked up in the grid by the key column; the path and filename cells
                // are checked only on the first row found.
                UltraGridRow[] selectedRows = GridUtilities.GetRowsByLinks(m_grid, Schema.CloseCode, links);
                if (selectedRows.Length == 0 || selectedRows[0].Cells.IndexOf("path") < 0 || selectedRows[0].Cells.IndexOf("filename") < 0)
                {
                    return null;
                }

                // The array is sized by the requested links but filled only for the rows found, in
                // their order; with 3 links and 2 rows found the third entry stays null. Each
                // entry is {path, filename}.
                string[][] retValue = new string[links.Length][];
                for (int i = 0; i < selectedRows.Length; i++)
                {
                    retValue[i] = new string[] { selectedRows[i].Cells["path"].Text, selectedRows[i].Cells["filename"].Text };
                }

                return retValue;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка получения путей к первичным документам", e);
                return null;
            }
        }

        /// <summary>
        /// Обновление списка, сохраненного в кэш, при той ситуации, когда документы были загружены, хотя были с закэширован на сервере
        /// </summary>
        /// <param name="docList"></param>
        /// <param name="replaceLinks"></param>
        /// <param name="documents"></param>
        /// <returns></returns>
        public static bool UpdateCachedList(DocumentList docList, string[][] replaceLinks, SortedList documents)
        {
            try
            {
                // A second, grid-less list over the same schema and context is used, so the cached
                // file can be edited without touching the list on screen.
                DocumentList updateDocList = PrepareDocumentList(docList.Schema, docList.NavigatorLink, null, false);
                // Loaded straight from cache without InitDocumentlist, so no local documents are
                // merged and no mark columns are added.
                updateDocList.m_documentListTable = updateDocList.LoadDocumentList(true);

                //Первый столбец - старый линк, второй - изменившийся
                foreach (string[] rowOfLinks in replaceLinks)
                {
                    //Если первый столбец - отрицательный, а второй - положительный
                    //И была загружена полная информация о старом линке
                    //Тогда добавляем в список
                    if ((rowOfLinks[0].IndexOf('-') == 0) && (rowOfLinks[1].IndexOf('-') != 0) && (documents.IndexOfKey(rowOfLinks[0]) >= 0))
                    {
                        // With pair {"-3", "117"} and document "-3" in documents, that document's
                        // row is added (AddDocument accepts it because its link starts with '-')
                        // and its key is then set to "117"; pairs like {"5", "6"} or {"-3", "-8"}
                        // are skipped.
                        DataRow addRow = updateDocList.AddDocument((Document)documents[rowOfLinks[0]], false);
                        if (addRow != null)
                        {
                            addRow[docList.Schema.CloseCode] = rowOfLinks[1];
                        }
                    }
                }

                // Commits the key changes made after AddDocument's own AcceptChanges, before the
                // table is written.
                updateDocList.m_documentListTable.AcceptChanges();
                return updateDocList.SaveDocList();
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка обновления сохраненного списка документов", e);
                return false;
            }
        }

        /// <summary>
        /// Writes the current table, including any added columns and local rows, to this list's
        /// cache file; errors are logged and give false.
        /// </summary>
        public bool SaveDocList()
        {
            try
            {
                ObjectSerializer.Serialize(m_objectManagerParams.fileName, m_documentListTable);
                return true;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка сохранения списка документов в кэш", e);
                return false;
            }
        }

        private DataTable m_servDocListTable;

        private ObjectManagerParams m_objectManagerParams;

        /// <summary>
        /// Set once in PrepareDocumentList; LoadDocumentList stores the latest server result on it.
        /// </summary>
        public ObjectManagerParams ManagerParams
        {
            get { return m_objectManagerParams; }
        }

        #region IDocumentList Members

        /// <summary>
        /// Same value as NavigatorLink.
        /// </summary>
        public string Link
        {
            get { return m_navigatorLink; }
        }

        public void SetAllChecks(bool state)
        {
            Service.GridUtilities.SetAllChecks(m_grid, state);
        }

        public void InverseSelection()
        {
            Service.GridUtilities.InverseSelection(m_grid);
        }

        /// <summary>
        /// Marks from the first row through the active row.
        /// </summary>
        public void CheckFromStartTillCurrent()
        {
            CheckRange(true);
        }

        /// <summary>
        /// Marks from the active row through the last row.
        /// </summary>
        public void CheckFromCurrenttTillEnd()
        {
            CheckRange(false);
        }

        public void CheckBeetweenSelected()
        {
            GridUtilities.CheckBeetweenSelected(m_grid);
        }

        /// <summary>
        /// Marks the rows before (toStart) or after the active row, the active row included.
        /// </summary>
        private void CheckRange(bool toStart)
        {
            // Nothing happens without a grid, an active row or a mark column in the first band.
            if (m_grid == null || m_grid.ActiveRow == null || m_grid.DisplayLayout.Bands[0].Columns.IndexOf(CHECKED_COLUMN) < 0)
            {
                return;
            }

            // A pending cell edit is committed first, so the mark just clicked is set as well
            // instead of being written back when its cell is left.
            m_grid.UpdateData();
            UltraGridColumn column = m_grid.DisplayLayout.Bands[0].Columns[CHECKED_COLUMN];
            // Going to the start, marking is on from the first row and the loop stops after the
            // active row; going to the end, marking starts at the active row. With rows A, B, C
            // and B active, toStart marks A and B, otherwise B and C.
            bool inRange = toStart;
            // Only data rows are enumerated, so group-by rows are passed over; rows already marked
            // stay marked, since only true is written.
            foreach (UltraGridRow row in m_grid.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                bool isActive = row == m_grid.ActiveRow;
                if (isActive)
                {
                    inRange = true;
                }

                if (inRange)
                {
                    row.Cells[column].Value = true;
                    // Each row is committed to the data source right away.
                    row.Update();
                }

                if (isActive && toStart)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Adds or refreshes the row of a document of the newer classes (FormDocument), as
        /// AddDocument does for Document: list fields come from the document's fields of the same
        /// name, the key column holds the link.
        /// </summary>
        public void AddLocalDocument(Interfaces.IDocument doc)
        {
            if (doc == null)
            {
                throw new ArgumentNullException("doc", "Невозможно добавить документ == null в список документов");
            }

            // Cache state comes from the object manager rather than from the document itself.
            bool cached = Service.ObjectManager.IsCached(doc);
            if (cached && m_localDocumentsLinks.IndexOf(doc.Link) < 0)
            {
                m_localDocumentsLinks.Add(doc.Link);
            }

            DataRow currentRow = null;
            foreach (DataRow row in m_documentListTable.Rows)
            {
                if (doc.Link.Equals(row[Schema.CloseCode].ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    currentRow = row;
                    break;
                }
            }

            // Unlike AddDocument, a cached document whose link does not start with '-' still gets
            // a row.
            DataRow gridRow = currentRow ?? m_documentListTable.NewRow();
            // Default alias for fields not listed in ControlsList, resolved from "1" by the
            // document's schema.
            string header = doc.Schema.ResolveAlias("1");
            foreach (DataColumn column in m_documentListTable.Columns)
            {
                try
                {
                    object value = DBNull.Value;
                    if (column.ColumnName.Equals(Schema.CloseCode, StringComparison.InvariantCultureIgnoreCase))
                    {
                        value = doc.Link;
                    }
                    else if (column.ColumnName.Equals(ANALITIC_COLUMN, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A cached new document is marked "Локальный" and a cached existing one
                        // "Локальный,Серверный"; ColorizeRow paints both as local. Uncached
                        // documents get no mark.
                        value = cached ? (doc.IsNewDocument ? "Локальный" : "Локальный,Серверный") : (object)DBNull.Value;
                    }
                    else if (column.ColumnName.Equals(CHECKED_COLUMN, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The mark column is skipped here and cleared after the loop.
                        continue;
                    }
                    else
                    {
                        string alias = header;
                        if (doc.Schema.ControlsList != null)
                        {
                            // The first control whose FieldData equals the column name and whose
                            // alias is not empty decides the alias.
                            foreach (ColumnDescription cd in doc.Schema.ControlsList)
                            {
                                if (column.ColumnName.Equals(cd.FieldData, StringComparison.InvariantCultureIgnoreCase) && !Misc.IsStringEmpty(cd.Alias))
                                {
                                    alias = cd.Alias;
                                    break;
                                }
                            }
                        }

                        DataCoordinates coord = new DataCoordinates(alias, column.ColumnName);
                        // A value is read only if the document has both the alias and the column;
                        // otherwise the cell becomes DBNull, or 0 for columns that reject nulls.
                        if (doc.HasAlias(alias) && doc.HasColumn(coord))
                        {
                            value = doc.GetValue(coord) ?? DBNull.Value;
                        }
                    }

                    if (!column.AllowDBNull && value == DBNull.Value)
                    {
                        value = 0;
                    }

                    gridRow[column] = value;
                }
                catch (Exception e)
                {
                    ClientLogger.Error(string.Format("Ошибка при простановке значения в колонку [{0}]", column.ColumnName), e);
                }
            }

            gridRow[CHECKED_COLUMN] = false;
            if (currentRow == null)
            {
                m_documentListTable.Rows.Add(gridRow);
            }
            m_documentListTable.AcceptChanges();
            if (m_grid != null)
            {
                m_grid.EndUpdate();
                // Coloring always runs here when a grid exists, whereas AddDocument leaves it to
                // its colorize argument.
                ColorizeGrid();
            }

            OnDocumentListChanged();
        }

        #endregion

        #region IManagableObject Members

        public object GetFromFileCache()
        {
            ClientLogger.Debug(string.Format("Пытаемся загрузить список документов из кэша[{0}].", ManagerParams));
            try
            {
                // When LoadDocumentList returns null, the Copy call below throws and the catch
                // returns null; any error in InitDocumentlist ends the same way.
                m_documentListTable = LoadDocumentList(true);
                // The copy is taken before InitDocumentlist, so ServerDocList has neither the mark
                // columns nor the local documents.
                m_servDocListTable = m_documentListTable.Copy();
                InitDocumentlist();
                return m_servDocListTable;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка загрузки документа из кэша", e);
                return null;
            }
        }

        public object GetFromWebService(SyroNix service)
        {
            ClientLogger.Debug(string.Format("Пытаемся загрузить список документов через сервис [{0}].", ManagerParams));
            try
            {
                // Same steps as GetFromFileCache but with a load that bypasses the cache file;
                // errors are logged and rethrown instead of being turned into null.
                m_documentListTable = LoadDocumentList(false);
                m_servDocListTable = m_documentListTable.Copy();
                InitDocumentlist();
                return m_servDocListTable;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка при получении списка документов через сервис. ", e);
                throw;
            }
        }

        #endregion
    }
}
