/*
 * Wraps a document's tables and schema with the work done on them: loading from the service or the
 * local cache, copying into a new unsaved document or a draft, editing linked "alias" documents,
 * and saving to the cache or the server. New documents get a negative pseudo-link, and loaded
 * documents keep their server link. The two copy flows chain callbacks: CopyToDraftAsync loads the
 * document, builds the draft schema code, loads that schema, then MakeCopy and InitCopy reset
 * keys, number, row ids, operations and date before the data is copied into the draft. The state
 * each save sees is settled by AcceptChanges, which every save path runs first. Alias and
 * AddDocSave/EditDocSave flows keep their call arguments and target coordinates in instance fields
 * between the call that opens a child form and the child document's AfterSave or AfterFillDocument
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Data;
using System.Windows.Forms;

using PelneNo.Services;

using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.DocumentClasses;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.Service;
using ObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;

using Infragistics.Win.UltraWinStatusBar;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Document built on DocBase that also serves as a cache-managed object (see GetSerializeTypes,
    /// GetSaveId, LoadCached, GetFromWebService) and as a toolbar and event source for its view.
    /// </summary>
    public class Document : DocBase, IDocument, Interfaces.IManagableObject
    {
        /// <summary>
        /// The payload types LoadCached can accept back from the cache: a plain DataSet or a
        /// DocumentData wrapper.
        /// </summary>
        private readonly Type[] m_possibleTypes = new Type[] { typeof(DocumentData), typeof(DataSet) };

        /// <summary>
        /// Asks the object manager whether an entry for this document exists in the local cache;
        /// the constructor relies on it while picking a free pseudo-link.
        /// </summary>
        public bool IsCached
        {
            get
            {
                return ObjectManager.IsCached(this);
            }
        }

        /// <summary>
        /// View the document was created with; several members cast it to DocumentView and only
        /// then use grid, control and validation features.
        /// </summary>
        protected readonly IDocView m_docView;
        protected readonly MacroProcessor m_macroProcessor;

        /// <summary>
        /// Raised by OnLoaded after LoadFromServerAsync ends, with Ok, Error or Cancelled;
        /// CopyToDraftAsync subscribes to it temporarily.
        /// </summary>
        public event AsyncCompletedHandler Loaded;
        /// <summary>
        /// Raised when the draft copy chain ends; the sender is the new draft on success and this
        /// document on failure.
        /// </summary>
        public event AsyncCompletedHandler Copied;

        public event BoolHandler BeforeSave;
        public event GUIMessageHandler GUIMessage;

        public event EventHandler AfterSave;

        /// <summary>
        /// A link starting with "-" is a pseudo-link from GetPseudoLink, so the document has not
        /// yet been stored on the server.
        /// </summary>
        public bool IsNewDocument
        {
            get
            {
                return Link.StartsWith("-");
            }
        }

        /// <summary>
        /// Grid coordinate that was active when AddDocSave or EditDocSave opened a child form;
        /// accountDoc_OnAfterSave writes the saved account into that row or a new one.
        /// </summary>
        private IDataCoordinates m_activeCoord;
        /// <summary>
        /// Arguments of the last AddDocSave or EditDocSave call, read later by
        /// doc_OnAfterFillDocument.
        /// </summary>
        private object[] m_args;
        /// <summary>
        /// Copy mode passed to MakeCopy or CopyToDraftAsync; InitCopy uses it once to prefill
        /// header fields and then sets it back to None.
        /// </summary>
        private LinkCopyMode m_prevLinkLinkCopy;
        /// <summary>
        /// Filled only while doc_OnAfterFillDocument runs, so ArgResolver can hand the filled
        /// document to the plugin as "document".
        /// </summary>
        private Document m_savedDoc;
        /// <summary>
        /// Whether the document was already in the cache when a draft copy started; if not, the
        /// copy removes the cache entry that loading created.
        /// </summary>
        private bool m_cachedBeforeCopy;
        /// <summary>
        /// Parameters of AddDocAlias or EditDocAlias: [0] grid control code, [1] alias object code,
        /// [2] and [3] comma-separated table lists, [4] source control codes, [5] target
        /// "alias.field" list.
        /// </summary>
        private string[] m_aliasCallParams;
        /// <summary>
        /// Row of this document that a saved alias document is written into; null after AddDocAlias
        /// until AfterLocalSavedAlias adds a row.
        /// </summary>
        private IDataCoordinates m_aliasCoord;

        private bool m_isCacheable = true;

        /// <summary>
        /// Link "0" marks a new document: a pseudo-link is generated, and the loop draws again
        /// while a cached document already uses it. Any other link is kept as is and the loop runs
        /// once.
        /// </summary>
        public Document(IDocumentSchema schema, IDocControllerBase controller, IDocView view, string link, IDocumentList documentsList)
            : base(schema, controller, view, link, documentsList)
        {
            m_docView = view;
            // Schema macros (dictionary calls, validation, load-complete handlers) are delegated
            // to a processor bound to this document.
            m_macroProcessor = new MacroProcessor(this);

            // ищем уникальный pseudolink.
            do
            {
                var pseudoLink = GetPseudoLink(schema.UseLongLink);
                // m_link is set before IsCached is evaluated in the loop condition, so the cache
                // check sees the candidate link.
                m_link = (link.Equals("0")) ? pseudoLink : link;
            }
            while(link.Equals("0") && IsCached);
        }

        /// <summary>
        /// Convenience constructor that supplies a default controller and DocumentView.
        /// </summary>
        public Document(IDocumentSchema schema, string link, IDocumentList documentsList)
            : this(schema, new DocumentController(), new DocumentView(), link, documentsList)
        {
        }

        /// <summary>
        /// After base initialisation, forwards tool clicks from a view that provides a toolbar to
        /// this document's ToolClicked event.
        /// </summary>
        public override void Init()
        {
            base.Init();

            var provider = m_docView as IToolbarProvider;
            if(provider != null)
                provider.ToolClicked += OnToolClicked;
        }

        /// <summary>
        /// Reads DATE from the header table (schema alias "1") and parses it; when no tables are
        /// loaded yet or the text does not parse, the current time is returned instead.
        /// </summary>
        public DateTime GetDate()
        {
            if(m_documentValues == null || m_documentValues.Tables.Count < 1)
                return DateTime.Now;

            var doctableAlias = Schema.ResolveAlias("1");
            var dateStr = GetText(new DataCoordinates(doctableAlias, "DATE"));
            DateTime date;
            if(!CommonUtils.TryParseDate(dateStr, out date))
                date = DateTime.Now;
            
            return date;
        }

        /// <summary>
        /// Это для yt  создания линка для нового документа
        /// </summary>
        /// <param name="longLink"></param>
        /// <returns></returns>
        private static string GetPseudoLink(bool longLink)
        {
            DateTime now;
            string pseudoLink;

            do
            {
                now = DateTime.Now;
                if(longLink)
                    pseudoLink = string.Format("-{0}", now.Ticks % 1000000000);
                else
                {
                    var random = new Random((int)now.Ticks);
                    pseudoLink = string.Format("-{0}", random.Next() % 32000);
                }
            }
            while(pseudoLink.Equals("-0"));

            return pseudoLink;
        }

        /// <summary>
        /// Lets Changed handlers veto a value change; with no subscribers the change is accepted.
        /// </summary>
        private bool OnValueChanged(IDataCoordinates coord, object value)
        {
            return eChanged == null || eChanged(coord, value);
        }

        /// <summary>
        /// Views other than DocumentView validate every coordinate; a DocumentView decides per
        /// coordinate.
        /// </summary>
        public bool IsValidatable(IDataCoordinates coord)
        {
            return !(m_docView is DocumentView) || ((DocumentView)m_docView).IsValidatable(coord);
        }

        /// <summary>
        /// Returns the .NET type of a column in the loaded data set. A missing table or column
        /// throws instead of returning null, so callers must pass existing coordinates.
        /// </summary>
        public Type GetColumnType(IDataCoordinates coords)
        {
            if (coords == null)
                throw new ArgumentNullException("coords", @"Не инициализированы координаты.");

            if (!m_documentValues.Tables.Contains(coords.Alias))
                throw new ArgumentException(@"Таблицы указанной в координатах не существует", "coords");

            var table = m_documentValues.Tables[coords.Alias];
            if (!table.Columns.Contains(coords.Field))
                throw new ArgumentException(@"Колонки указанной в координатах не существует", "coords");

            return table.Columns[coords.Field].DataType;
        }

        /// <summary>
        /// В св-ве документа можно указать ключевые поля.
        /// Перевод в -(ключ) выполняется здесь.
        /// </summary>
        private void NegativizeKeyValues()
        {
            if (Schema.Relations == null)
                return;

            foreach (var rel in Schema.Relations)
            {
                var keysFields = GetKeyFields(rel, "");
                #region key table
                if (keysFields.Length > 0)
                {
                    // The row count is read once before the loop; SetValue only rewrites values,
                    // so the count stays valid.
                    var rowCount = GetRowCount(rel.ChildTable);

                    var coord = new MultiRowCoord(rel.ChildTable, "");
                    for (var rowNum = 0; rowNum < rowCount; rowNum++)
                    {
                        coord.RowNum = rowNum;
                        foreach (var key in keysFields)
                        {
                            coord.Field = key;
                            var text = GetText(coord);
                            if (!text.IsStringEmpty() && !text.StartsWith("-"))
                                SetValue(coord, string.Format("-{0}", text));
                        }
                    }
                }
                #endregion key table

                #region relation table
                if(!rel.ParentTable.IsStringEmpty() && !rel.ParentField.IsStringEmpty())
                {
                    var rowCount = GetRowCount(rel.ParentTable);

                    var coord = new MultiRowCoord(rel.ParentTable, rel.ParentField);
                    for (var rowNum = 0; rowNum < rowCount; rowNum++)
                    {
                        coord.RowNum = rowNum;
                        var text = GetText(coord);
                        if (!text.StartsWith("-"))
                            SetValue(coord, string.Format("-{0}", text));
                    }
                }
                #endregion relation table
            }
        }

        /// <summary>
        /// Устанавливает одно значение для всех строк таблицы
        /// </summary>
        /// <param name="coords"></param>
        private void SetAllValue(IDataCoordinates coords, object value)
        {
            var coord = new MultiRowCoord(coords.Alias, coords.Field);
            var rowCount = GetRowCount(coords.Alias);
            for(var rowsNum = 0; rowsNum < rowCount; rowsNum++)
            {
                coord.RowNum = rowsNum;
                SetValue(coord, value);
            }
        }

        /// <summary>
        /// Copies header fields of this document to header fields of destDoc, pairing srcFields[i]
        /// with destFields[i]; fields this document lacks are skipped, and both arrays are expected
        /// to have equal length.
        /// </summary>
        private void CopyPrevDocHdrFields(IDocBase destDoc, string[] srcFields, string[] destFields)
        {
            var schema = Schema;
            var doctableAlias = schema.ResolveAlias("1");
            var coord = new DataCoordinates(doctableAlias, "");

            var destCoord = new DataCoordinates(doctableAlias, "");

            for(var i = 0; i < srcFields.Length; i++)
            {
                coord.Field = srcFields[i];
                if (!HasColumn(coord))
                    continue;

                destCoord.Field = destFields[i];
                destDoc.SetValue(destCoord, GetValue(coord));
            }
        }
        /// <summary>
        /// Only for DOCUMENTS_GOS_NEED: stores the source link, number, name and date in the
        /// *_CLASS fields; a non-empty REG_NUMBER then overwrites NUMBER_CLASS.
        /// </summary>
        private void PBNCopyInit(IDocBase destDoc)
        {
            if (!Schema.ObjectCode.Equals("DOCUMENTS_GOS_NEED", StringComparison.InvariantCultureIgnoreCase))
                return;

            CopyPrevDocHdrFields(destDoc, new[] { "LINK", "NUMBER", "NAME", "DATE" }, 
                    new[] { "LINK_CLASS", "NUMBER_CLASS", "NAME_CLASS", "DATE_CLASS" });

            var schema = Schema;
            var doctableAlias = schema.ResolveAlias("1");
            var coord = new DataCoordinates(doctableAlias, "REG_NUMBER");
            var destCoord = new DataCoordinates(doctableAlias, "NUMBER_CLASS");

            if (!HasColumn(coord) || !destDoc.HasColumn(destCoord))
                return;

            var value = GetValue(coord);
            if (!value.IsStringEmpty())
                destDoc.SetValue(destCoord, value);
        }

        /// <summary>
        /// Only for DOCUMENTS_REESTR_RO: stores the source link, number, name and date in
        /// LINK_CLASS, CODE_CLASS, NAME_CLASS and DATE_CLASS.
        /// </summary>
        private void RoCopyInit(IDocBase destDoc)
        {
            if (!Schema.ObjectCode.Equals("DOCUMENTS_REESTR_RO", StringComparison.InvariantCultureIgnoreCase))
                return;
            CopyPrevDocHdrFields(destDoc, new[]{"LINK", "NUMBER", "NAME", "DATE" }, 
                new[] {"LINK_CLASS", "CODE_CLASS", "NAME_CLASS", "DATE_CLASS"});
        }

        /// <summary>
        /// Turns loaded values into a fresh copy. The order matters: header links are copied from
        /// the still-unchanged fields first, then selection tables are cleared and keys negated,
        /// the number and row ids are cleared, and operations and date are reset. AcceptChanges
        /// runs last so keys, row numbers and synchronized rows match the new state.
        /// </summary>
        private void InitCopy()
        {
            switch (m_prevLinkLinkCopy)
            {
                case LinkCopyMode.PBNLink:
                    // Both prefill methods write into this document itself, so the copied header
                    // records where it came from; the mode is reset so a later copy does not
                    // repeat it.
                    PBNCopyInit(this);
                    m_prevLinkLinkCopy = LinkCopyMode.None;
                    break;
                case LinkCopyMode.RoLink:
                    RoCopyInit(this);
                    m_prevLinkLinkCopy = LinkCopyMode.None;
                    break;
            }

            var schema = Schema;
            var docTableAlias = schema.ResolveAlias("1");

            var coord = new DataCoordinates(docTableAlias, "");
            // Удаляем данные из dataset'a, относящиеся к таблицам выборок
            ClearCopyDataTables();

            // переводим значения ключевых полей в отрицательную величину 
            NegativizeKeyValues();

            // обнуляем номер
            coord.Field = "number";
            SetValue(coord, string.Empty);

            // Устанавливаем id в  null
            var dataTablesNames = GetTablesNames();
            foreach (var tableName in dataTablesNames)
            {
                var idCoord = new DataCoordinates(tableName, "row_id");
                if(HasColumn(idCoord))
                    SetAllValue(idCoord, null);
            }

            #region Сбрасываем операции
            // Operation and account columns of the table resolved from alias "2" are cleared in
            // every row; only the columns that exist are touched.
            string[] srchCols = new[] { "OPER", "OPER_SNAME", "OPER_SN", "CDEBIT", "CCREDIT" };
            string destTable = Schema.ResolveAlias("2");
            var operCoord = new MultiRowCoord(destTable, "");
            foreach (var col in srchCols)
            {
                operCoord.Field = col;
                if (HasColumn(operCoord))
                    SetAllValue(operCoord, null);
            }

            #endregion Сбрасываем операции

            coord.Field = "DATE";

            // The copy date comes from the shared DateManager once it loads; on a failed load the
            // date kept from the source is left and the failure is logged. If no manager is
            // prepared, the date step is skipped.
            var dm = DateManager.GetDateManager();
            var manager = ObjectManager.PrepareManager(dm);
            if (manager != null)
            {
                manager.LoadWithProgress();
                if (dm.LoadResult.S) 
                    SetValue(coord, dm.Current);
                else
                    ClientLogger.Error("Не удалось задать дату копии документа");
            }
            AcceptChanges();
        }

        /// <summary>
        /// Loads the document values when they are cached or on the server, reinitialises, swaps in
        /// the loaded values, gives the document a new pseudo-link and calls InitCopy. Returns
        /// false only when the manager cannot be prepared or loading returns null. Afterwards
        /// IsNewDocument is true, so a later save creates a new server document.
        /// </summary>
        public bool MakeCopy(LinkCopyMode linkCopyMode)
        {
            m_prevLinkLinkCopy = linkCopyMode;
            if(IsCached || IsServerDocument)
            {
                var prevCached = IsCached;
                var manager = ObjectManager.PrepareManager(this);

                if(manager == null)
                    return false;

                // Loading may put an entry into the cache; it is removed again when the document
                // was not cached before, so copying leaves the cache as it was.
                if(manager.Load() == null)
                    return false;

                // Если документа нет в кэше, то удаляем сохраненный при загрузке
                if (!prevCached)
                    ObjectManager.DeleteFromCache(this);
            }

            Init();
            // перезаписываем значения в Dataset'e
            if(m_loadedValues != null)
                m_documentValues = m_loadedValues;

            // The new link is assigned before InitCopy, so everything InitCopy writes belongs to
            // the pseudo-linked copy.
            Link = GetPseudoLink(Schema.UseLongLink);

            InitCopy();

            return true;
        }

        /// <summary>
        /// Очистка данных из таблиц выборок.
        /// </summary>
        private void ClearCopyDataTables()
        {
            if (Schema.Relations == null || Schema.Relations.Count == 0)
                return;
            foreach (var rel in Schema.Relations)
            {
                if (rel.TableType == TableType.Zero)
                    ClearRows(rel.ChildTable);
            }
        }

        private void OnLoaded(OperationResult result)
        {
            if (Loaded != null)
                Loaded(this, result);
        }
 
        protected bool OnBeforeSave()
        {
            return BeforeSave == null || BeforeSave(this);
        }
        protected bool OnAfterSave()
        {
            if (AfterSave != null)
                AfterSave(this, EventArgs.Empty);

            return true;
        }
        /// <summary>
        /// Загружаем асинхронно.
        /// </summary>
        public void LoadFromServerAsync()
        {
            ClientLogger.Debug(string.Format("Загружаем документ {0} линк:{1} с сервера", Schema.ObjectCode, m_link));
            var manager = ObjectManager.PrepareManager(this);
            if (manager == null)
            {
                ClientLogger.Debug("Загрузка документа отменена пользователем");
                OnLoaded(OperationResult.Cancelled);
                return;
            }

            manager.Loaded += BwLoadFromServer_RunWorkerCompleted;
            manager.LoadAsync();
        }

        /// <summary>
        /// Any result that is not a DocumentData counts as a failed load; success only raises
        /// Loaded, and the data itself is read later through the cache.
        /// </summary>
        private void BwLoadFromServer_RunWorkerCompleted(ILoadResult managedObject, object data)
        {
            var doc = data as DocumentData;
            if (doc == null)
            {
                ClientLogger.Error("Ошибка асинхронного получения документа с сервера. doc == null");
                OnLoaded(OperationResult.Error);
                return;
            }
            OnLoaded(OperationResult.Ok);
        }

        /// <summary>
        /// Создает черновик с копированием данных текущего документа.
        /// Если такого документа нет в кэшэ, получаем его с сервера.
        /// Если документ находится в кэше, то его из кэша не выгружаем.
        /// </summary>
        /// <returns></returns>
        public bool CopyToDraftAsync(LinkCopyMode linkCopyMode)
        {
            ClientLogger.Debug(string.Format("Копируем документ {0} линк: {1} в черновики", Schema.ObjectCode, m_link));
            if (CommonUtils.IsDraftSchema(Schema))
                return false;
            m_prevLinkLinkCopy = linkCopyMode;
            #region Документа нет в кэше
            if (!IsCached)
            {
                //Получаем документ. Асинхронный метод. Задаем колбэк на окончание.
                m_cachedBeforeCopy = false;
                // The handler unsubscribes itself when called, so repeated copies do not stack
                // handlers.
                Loaded += CopyToDraftDocumentLoaded;
                LoadFromServerAsync();
            }
            #endregion Документа нет в кэше
            #region Документ уже кэширован
            //Документ уже кэширован. Загрузка не требуется.
            else
            {
                m_cachedBeforeCopy = true;
                CopyToDraftDocumentLoaded(null, OperationResult.Ok);
            }
            #endregion Документ уже кэширован

            return true;
        }

        private void OnCopied(object sender, OperationResult result)
        {
            if (Copied != null)
                Copied(sender, result);
        }

        /// <summary>
        /// Second step of the draft copy. It reads the values from the cache, then builds the draft
        /// schema code by prefixing the second "_" segment of the object code with "T", e.g.
        /// "DOCUMENTS_ORDER" becomes "DOCUMENTS_TORDER". It then loads that schema asynchronously
        /// and continues in DraftSchemaLoadComplete. Codes with no "_" end the chain with Error.
        /// </summary>
        private void CopyToDraftDocumentLoaded(object sender, OperationResult result)
        {
            Loaded -= CopyToDraftDocumentLoaded;
            if (result != OperationResult.Ok)
            {
                OnCopied(this, result);
                return;
            }
            if (ObjectManager.LoadCached(this) == null)
            {
                ClientLogger.Error("Ошибка загрузки документа для копирования.");
                return;
            }

            #region Удаляем документ из кэша, если его изначально не был в кэше.
            if (!m_cachedBeforeCopy)
                ObjectManager.DeleteFromCache(this);
            #endregion Удаляем документ из кэша, если его изначально не был в кэше.

            try
            {
                var parts = Schema.ObjectCode.Split('_');
                if (parts.Length < 2)
                {
                    OnCopied(this, OperationResult.Error);
                    return;
                }
                parts[1] = string.Format("T{0}", parts[1]);

                var schemaCode = string.Join("_", parts);
                var manager = ObjectManager.PrepareManager(SchemaBuilder.CreateSchema(schemaCode));

                if (manager == null)
                {
                    OnCopied(this, OperationResult.Error);
                    return;
                }

                manager.Loaded += DraftSchemaLoadComplete;
                manager.LoadAsync();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка копирования документа в черновики. ", ex);
                OnCopied(this, OperationResult.Error);
            }
        }

        /// <summary>
        /// Очищает дату проведения.
        /// </summary>
        public void ClearDateExec()
        {
            if (Schema.Relations == null || Schema.Relations.Count == 0)
                return;
            var tableName = Schema.Relations[0].ChildTable;

            if (tableName.IsStringEmpty())
            {
                ClientLogger.Error("Дата проводки не найдена.");
                return;
            }

            var coord = new DataCoordinates(tableName, "date_exec");
            SetValue(coord, DBNull.Value);
        }

        /// <summary>
        /// Вызывается при получении схемы черновика с сервера.
        /// результат негативный - выдаем сообщение об ошибке 
        /// </summary>
        /// <param name="result"></param>
        private void DraftSchemaLoadComplete(ILoadResult managedObject, object result)
        {
            //Получили схему T_...
            try
            {
                var draftSchema = managedObject as DocumentSchema;
                if (draftSchema == null)
                {
                    ClientLogger.Error("Ошибка получения схемы черновика draftSchema == null");
                    OnCopied(this, OperationResult.Error);
                    return;
                }
                MakeCopy(m_prevLinkLinkCopy);

                //Создаем черновик с линком "0".
                var draftDoc = new Document(draftSchema, "0", null);
                draftDoc.Init();
                draftDoc.CheckRequiredFields = false;

                //Копурем данные таблиц из текущего документа в черновик.                        
                CopyDocData(this, draftDoc);

                //Проставляем в черновике в серверной части ссылку на сам черновик.
                draftDoc.Link = draftDoc.Link;
                draftDoc.ClearDateExec();

                //Сохраняем черновик в кэш.
                draftDoc.SaveToLocal();

                ClientLogger.Debug(string.Format("Документ созданный копированием в черновики [{0}][{1}]", draftDoc.Schema.ObjectCode, draftDoc.Link));
                OnCopied(draftDoc, OperationResult.Ok);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения черновика-копии документа. ", ex);
                OnCopied(this, OperationResult.Error);
            }
        }

        /// <summary>
        /// Copies every table of src that dest also has, except "alias", column by column for the
        /// columns dest has. Rows dest already has are overwritten, and a row is added only when
        /// the index reaches dest's row count, so extra dest rows stay. dest's own OBJECT value is
        /// read first and written back at the end, so copying never replaces it.
        /// </summary>
        protected static void CopyDocData(DocBase src, DocBase dest)
        {
            if(src == null)
                throw new ArgumentNullException("src", "Не указан источник копирования");
            if(dest == null)
                throw new ArgumentNullException("dest", "Не указан приемник копирования");

            var destDoctableAlias = dest.Schema.ResolveAlias("1");

            #region Сохраняем ссылку на объект.
            var coord = new DataCoordinates(destDoctableAlias, "OBJECT");
            var objectField = dest.GetValue(coord);
            #endregion

            var srcTables = src.GetTablesNames();

            foreach (var table in srcTables)
            {
                if (table.Equals("alias") || !dest.HasAlias(table))
                    continue;

                var srcCoord = new MultiRowCoord(table, "");
                var rowCount = src.GetRowCount(table);

                for (var i = 0; i < rowCount; i++)
                {
                    srcCoord.RowNum = i;

                    // Example: dest has 1 row and src has 3, so row 0 is overwritten and rows 1
                    // and 2 are added as the loop reaches them.
                    if (i == dest.GetRowCount(table))
                        dest.AddRow(srcCoord);

                    var fields = src.GetColumnsNames(table);
                    foreach (var columnName in fields)
                    {
                        srcCoord.Field = columnName;
                        if (dest.HasColumn(srcCoord))
                            dest.SetValue(srcCoord, src.GetValue(srcCoord));
                    }
                }
            }

            coord.Field = "object";
            dest.SetValue(coord, objectField);
        }

        /// <summary>
        /// First control in the schema whose object code equals controlCode, ignoring case; null
        /// when none matches.
        /// </summary>
        private ColumnDescription GetDescription(string controlCode)
        {
            ColumnDescription colDesc = null;
            foreach (ColumnDescription item in Schema.ControlsList)
            {
                if (item.ObjCode.Equals(controlCode, StringComparison.InvariantCultureIgnoreCase))
                {
                    colDesc = item;
                    break;
                }
            }
            return colDesc;
        }

        /// <summary>
        /// First control in the given table whose data field, or key field when field is non-empty,
        /// equals field after trimming and ignoring case; null when none matches.
        /// </summary>
        private ColumnDescription GetDescription(string alias, string field)
        {
            foreach (ColumnDescription item in Schema.ControlsList)
            {
                if (!item.Alias.Equals(alias, StringComparison.InvariantCultureIgnoreCase))
                    continue;
                if (item.FieldData.Trim().Equals(field.Trim(), StringComparison.InvariantCultureIgnoreCase))
                    return item;
                if (!field.IsStringEmpty() && item.FieldKey.Trim().Equals(field.Trim(), StringComparison.InvariantCultureIgnoreCase))
                    return item;
            }
            return null;
        }

        /// <summary>
        ///  Устанавливает в документ дополнительные таблицы для подчиненного объекта
        /// </summary>
        /// <param name="alias">Пользовательский алиас для загружаемой таблицы</param>
        /// <param name="cCode">Код связываемого контрола или алиас.поле</param>
        /// <returns></returns>
        public void SetAddAttr(string alias, string cCode)
        {
            try
            {
                if (cCode.IsStringEmpty())
                {
                    ClientLogger.Error(string.Format("Указан пустой код контрола в макросе SetAddAttr документа [{0}, {1}].", Schema.ObjectCode, Link));
                    throw new Exception("Неверные параметры вызова");
                }

                bool history;
                ColumnDescription desc;
                var controlCode = cCode;
                if (cCode.Contains("."))
                {
                    var callAliases = GetCallAliases(cCode);
                    desc = GetDescription(callAliases[0][0], callAliases[0][1]);
                    // With the dotted form, the key field is chosen only when the named field
                    // matches FieldKey and not FieldData.
                    history = desc != null
                        && !callAliases[0][1].Equals(desc.FieldData, StringComparison.InvariantCultureIgnoreCase)
                        && callAliases[0][1].Equals(desc.FieldKey, StringComparison.InvariantCultureIgnoreCase);
                }
                else
                {
                    history = cCode.EndsWith("_h", StringComparison.InvariantCultureIgnoreCase);
                    if (history)
                        controlCode = cCode.Substring(0, cCode.Length - 2);

                    desc = GetDescription(controlCode);
                }

                if (desc == null)
                {
                    ClientLogger.Error(string.Format("Не найден контрол {0}.", controlCode));
                    throw new Exception("Неверные параметры вызова");
                }

                var field = history ? desc.FieldKey : desc.FieldData;
                var val = GetValue(new DataCoordinates(Schema.ResolveAlias(desc.Alias), field));

                if (val.IsStringEmpty())
                    return;

                var serviceResult = (ServiceWrapper.GetService(SmartClientSettings.ConnectionString));

                if(!serviceResult.S)
                    return;

                var queryResult = serviceResult.Service.SetAddAttr(SmartClientSettings.ConnectionString, val.ToString());

                if (!queryResult.S)
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при получении выборки. {0}", queryResult.L));
                    return;
                }

                if (queryResult.D == null)
                {
                    ClientLogger.Error("Сервис не вернул выборку данных.");
                    return;
                }
                var ds = Misc.UnPackData<DataTable>(queryResult.D as byte[]);
                var qAliasCoordinate = new DataCoordinates(Schema.ResolveAlias(alias), "");

                foreach (DataColumn column in ds.Columns)
                {
                    qAliasCoordinate.Field = column.ColumnName;
                    if (!HasColumn(qAliasCoordinate))
                        continue;
                    
                    SetValue(qAliasCoordinate, ds.Rows[0][column]);
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка вызова SetAddAttr. ", ex);
            }
        }

        /// <summary>
        /// Moves rows whose CHECKED is "1" from the table of one grid control to the table of
        /// another, copying every source column into a new last destination row. When AddRow fails
        /// the row stays; when DeleteRow fails the copy stays in the destination as well as the
        /// source.
        /// </summary>
        public void MoveCandidates(string gridSource, string gridDestination)
        {
            var srcAlias = "";
            foreach (ColumnDescription item in Schema.ControlsList)
            {
                if (item.ObjCode.Equals(gridSource, StringComparison.InvariantCultureIgnoreCase))
                {
                    srcAlias = item.Alias;
                    break;
                }
            }
            var dstAlias = "";
            foreach (ColumnDescription item in Schema.ControlsList)
            {
                if (item.ObjCode.Equals(gridDestination, StringComparison.InvariantCultureIgnoreCase))
                {
                    dstAlias = item.Alias;
                    break;
                }
            }
            if (srcAlias.IsStringEmpty() || dstAlias.IsStringEmpty())
            {
                ClientLogger.Error(string.Format("Один из гридов [{0}, {1}] отсутсвует на форме", gridSource, gridDestination));
                return;
            }
            //Т.к. ряды будут удалятся из srcAlias
            var rowCount = (GetRowCount(srcAlias));
            var srcCoord = new MultiRowCoord(srcAlias, "CHECKED");
            var destCoord = new MultiRowCoord(dstAlias, "CHECKED");

            //Переносим ряды, где CHECKED = "1"
            for (var i = 0; i < rowCount; i++)
            {
                srcCoord.Field = "CHECKED";
                srcCoord.RowNum = i;

                if (!"1".Equals(GetText(srcCoord), StringComparison.InvariantCultureIgnoreCase))
                    continue;
 
                if (!AddRow(destCoord))
                    continue;

                destCoord.RowNum = GetRowCount(destCoord.Alias) - 1;
                //Копируем строку целиком
                var columns = GetColumnsNames(srcAlias);
                foreach (var column in columns)
                {
                    srcCoord.Field = column;
                    destCoord.Field = column;

                    SetValue(destCoord, GetValue(srcCoord));
                }
                //удаляем перемещенный ряд
                if (!DeleteRow(srcCoord)) 
                    continue;

                // Deleting shifts later rows up, so the index and the count are lowered to read
                // the next row at the same position. Example: rows 0..3 with rows 1 and 2 checked;
                // after moving row 1 the old row 2 is at index 1 and is found on the next pass.
                i--;
                rowCount--;
            }
        }

        /// <summary>
        /// Loads the schema named by m_aliasCallParams[1] and creates an alias document for it.
        /// Values of the controls in [4] are written into the "alias.field" targets in [5],
        /// pairwise, and targets without exactly one dot are skipped. The document is kept out of
        /// the cache and its AfterSave is routed to AfterLocalSavedAlias.
        /// </summary>
        private Document PrepareAliasDoc()
        {
            var schema = SchemaBuilder.CreateSchema(m_aliasCallParams[1]);
            var manager = ObjectManager.PrepareManager(schema);

            if(manager == null)
                return null;

            if (manager.Load() == null)
                return null;

            var doc = new AliasDocument(schema);
            var fromFields = m_aliasCallParams[4].Split(new[] {','});
            var toFields = m_aliasCallParams[5].Split(new[] {','});

            // With unequal list lengths nothing is prefilled, but the document is still returned.
            if (fromFields.Length != toFields.Length)
                ClientLogger.Error(string.Format("Число контролов источников[{0}], не равно числу полей примеников {1}", m_aliasCallParams[4], m_aliasCallParams[5]));
            else
            {
                var view = (DocumentView)m_docView;
                for (var i = 0; i < fromFields.Length; i++)
                {
                    var field = toFields[i].Split('.');
                    if (field.Length != 2)
                        continue;
                    var value = view.GetControlValue(fromFields[i]);
                    doc.SetValue(new DataCoordinates(field[0], field[1]), value);
                }
            }

            doc.IsCacheable = false;
            doc.AfterSave += AfterLocalSavedAlias;
            return doc;
        }

        /// <summary>
        /// Runs when an alias document is saved: a new alias first gets a new row in the grid table
        /// of control [0], then the alias tables [2] are copied into this document's tables [3].
        /// </summary>
        private void AfterLocalSavedAlias(object sender, EventArgs e)
        {
            try
            {
                var localDoc = sender as IDocument;
                if (localDoc == null)
                {
                    ClientLogger.Error("Ошибка сохранения alias. Doc == null");
                    return;
                }

                var docView = (DocumentView)m_docView;

                if (m_aliasCoord == null)
                {
                    var gAliasCoordinate = docView.GetControlCoord(m_aliasCallParams[0]);
                    if (gAliasCoordinate == null || gAliasCoordinate.IsEmpty())
                    {
                        ClientLogger.Error(string.Format("Не найден грид {0} для сохранения alias'a", m_aliasCallParams[0]));
                        return;
                    }

                    if (AddRow(gAliasCoordinate))
                        m_aliasCoord = new MultiRowCoord(gAliasCoordinate.Alias, gAliasCoordinate.Field,
                            GetRowCount(gAliasCoordinate.Alias) - 1);

                }
                var fromTables = m_aliasCallParams[2].Split(new[] { ',' });
                var toTables   = m_aliasCallParams[3].Split(new[] { ',' });

                CopyAliasData(fromTables, localDoc, toTables, this);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка редактирования Alias документа. ", ex);
            }
        }

        /// <summary>
        /// Копирует данные таблицы из одного документа в другой
        /// </summary>
        /// <param name="sourceTables">таблицы из источника копирования</param>
        /// <param name="srcDoc">источник копирования</param>
        /// <param name="destTables">таблицы из приемника копирования</param>
        /// <param name="destDoc">приемник копирования</param>
        private void CopyAliasData(string[] sourceTables, IDocBase srcDoc, string[] destTables, DocBase destDoc)
        {
            if (sourceTables.Length != destTables.Length)
            {
                ClientLogger.Error(string.Format("Число таблиц источника [{0}] не равно числу таблиц приемника [{1}]", m_aliasCallParams[2], m_aliasCallParams[3]));
                return;
            }

            if (!m_aliasCoord.Alias.Equals(destTables[0], StringComparison.InvariantCultureIgnoreCase))
                return;

            #region 0-вая таблица
            var cols = destDoc.GetColumnsNames(destTables[0]);
            var from = new DataCoordinates(sourceTables[0], "");
            var to = m_aliasCoord.SmartCopy(m_aliasCoord.Alias, "");

            foreach (var col in cols)
            {
                from.Field = col;
                if (!srcDoc.HasColumn(from))
                    continue;

                var src = srcDoc.GetValue(from);
                to.Field = col;
                destDoc.SetValue(to, src);
            }
            #endregion 0-вая таблица

            var viaRelations = destDoc.Schema.Relations.GetLookingUp(to.Alias);
            
            if(viaRelations == null || viaRelations.Length == 0)
                return;

            #region 1-ая таблица
            foreach (var relat in viaRelations)
            {
                var hasRelation = relat.ChildTable.Equals(destTables[1], StringComparison.InvariantCultureIgnoreCase);

                var viaCoord = new MultiRowCoord(destTables[1], "");
                var relationValue = "";
                #region Удаляем все имеющие отношение строки из dest.
                // For the relation whose child is destTables[1], dest rows whose child field
                // equals the parent row's link value are deleted first (the index is stepped back
                // after each delete), so saving again replaces the rows instead of duplicating
                // them.
                if (hasRelation)
                {
                    to.Field = relat.ParentField;
                    relationValue = destDoc.GetText(to);
                    viaCoord.Field = relat.ChildField;
                    if (!relationValue.IsStringEmpty())
                        for (var i = 0; i < destDoc.GetRowCount(viaCoord.Alias); i++)
                        {
                            viaCoord.RowNum = i;
                            var val = destDoc.GetText(viaCoord);
                            if (val.IsStringEmpty() || !val.Equals(relationValue, StringComparison.InvariantCultureIgnoreCase))
                                continue;

                            destDoc.DeleteRow(viaCoord);
                            i--;
                        }
                }
                #endregion Удаляем все имеющие отношение строки из dest.

                var srcCount = srcDoc.GetRowCount(sourceTables[1]);

                var viaCols = destDoc.GetColumnsNames(viaCoord.Alias);
                var viaFrom = new MultiRowCoord(sourceTables[1], "");
                viaCoord.RowNum = 0;

                // Each source row is appended and copied by the dest columns the source has; with
                // the matching relation, its child field is then set to the parent value so the
                // new rows stay linked to the edited row.
                for (var i = 0; i < srcCount; i++)
                {
                    destDoc.AddRow(viaCoord);

                    viaCoord.RowNum = destDoc.GetRowCount(viaCoord.Alias) - 1;
                    viaFrom.RowNum = i;

                    #region Копируем строку за строкой.
                    foreach (var col in viaCols)
                    {
                        viaCoord.Field = col;
                        viaFrom.Field = col;

                        if (!srcDoc.HasColumn(viaFrom))
                            continue;

                        destDoc.SetValue(viaCoord, srcDoc.GetValue(viaFrom));
                    }
                    #endregion Копируем строку за строкой.
                    if(!hasRelation)
                        continue;

                    viaCoord.Field = relat.ChildField;
                    destDoc.SetValue(viaCoord, relationValue);
                }
            }
            #endregion 1-ая таблица
        }

        /// <summary>
        /// Добавление счета alias
        /// </summary>
        /// <param name="callParams"></param>
        public void AddDocAlias(string[] callParams)
        {
            try
            {
                m_aliasCallParams = callParams;
                var aliasDoc = PrepareAliasDoc();
                if (aliasDoc == null)
                {
                    ClientLogger.Error("Не удалось создать документ-alias");
                    MessageBox.Show(@"Ошибка открытия документа.", @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                m_aliasCoord = null;
                var form = new FormDocument(aliasDoc);
                form.Show();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка добавления нового счета в alias. ", ex);
            }
        }

        /// <summary>
        /// Edits the alias for the active row: the active coordinate becomes the save target, and
        /// this document's data is copied into the alias document before its form opens. Without an
        /// active coordinate nothing happens.
        /// </summary>
        public void EditDocAlias(string[] callParams)
        {
            try
            {
                var coord = GetActiveCoord();
                if (coord == null || coord.IsEmpty())
                {
                    ClientLogger.Debug(@"Редактирование алиаса невозможно. Неуказана активная координата.");
                    return;
                }

                m_aliasCallParams = callParams;
                var aliasDoc = PrepareAliasDoc();
                if (aliasDoc == null)
                {
                    ClientLogger.Error("Не удалось создать документ-alias.");
                    MessageBox.Show(@"Ошибка открытия документа.", @"Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                m_aliasCoord = coord;
                var destTables = m_aliasCallParams[2].Split(',');
                var sourceTables = m_aliasCallParams[3].Split(',');
                aliasDoc.Init();
                CopyAliasData(sourceTables, this, destTables, aliasDoc);
                var fAlias = new FormDocument(aliasDoc);
                fAlias.Show();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка добавления нового счета в alias. ", ex);
            }
        }
        /// <summary>
        /// Удаление строки
        /// </summary>
        /// <param name="args"></param>
        public void DelDocAlias(string[] args)
        {
            var view = (DocumentView)m_docView;
            var gAliasCoordinate = view.GetControlCoord(args[0]);
            if (gAliasCoordinate == null || gAliasCoordinate.IsEmpty())
            {
                ClientLogger.Error(string.Format("Не найден грид {0} для сохранения alias'a", args[0]));
                return;
            }
            var aCoordinate = GetActiveCoord();
            if (aCoordinate != null && !aCoordinate.IsEmpty() && aCoordinate.Alias.Equals(gAliasCoordinate.Alias, StringComparison.InvariantCultureIgnoreCase))
                DeleteRow(aCoordinate);
            else
                DeleteRow(gAliasCoordinate);
        }


        /// <summary>
        /// Формирует строку целиком из значений конкретных колонок
        /// </summary>
        /// <param name="args">
        /// [0] - поле результата (алиас.поле), [1] - алиас таблицы-источника,
        /// [2] - формат строки с колонками в виде {код колонки}, [3] - разделитель
        /// </param>
        public void bStringfDS(string[] args)
        {
            if (args.Length < 4)
                return;
            var coords = args[0].Split(new[] {'.'});
            coords[0] = Schema.ResolveAlias(coords[0]);

            var srcAlias = Schema.ResolveAlias(args[1]);
            var sepFormat = args[2];
            var divisor = args[3];

            var regAttr = new System.Text.RegularExpressions.Regex(@"{([\w|\d]+)}",
                                                                   System.Text.RegularExpressions.RegexOptions.
                                                                       IgnoreCase);
            var regSplitFormat = regAttr.Split(sepFormat);
            var regResult = "";

            var rowCount = GetRowCount(srcAlias);
            var srcCoord = new MultiRowCoord(srcAlias, "");
            for (var i = 0; i < rowCount; i++)
            {
                srcCoord.RowNum = i;
                var template = sepFormat;
                for (var j = 1; j < regSplitFormat.Length; j += 2)
                {
                    srcCoord.Field = regSplitFormat[j].Trim();
                    var val = GetValue(srcCoord);

                    if (val == null || val == DBNull.Value)
                        val = "";

                    if (val is DateTime)
                        val = ((DateTime)val).ToString("dd.MM.yyyy");
                    template = template.Replace(string.Format("{{{0}}}", regSplitFormat[j]), val.ToString());
                }
                regResult += template + divisor;
            }

            // The divisor after the last row is cut off; with no rows the result stays empty and
            // the field is set to an empty string.
            if (!regResult.IsStringEmpty())
            {
                regResult = regResult.Substring(0, regResult.Length - divisor.Length);
            }

            SetValue(new DataCoordinates(coords[0], coords[1]), regResult);
        }

        /// <summary>
        /// Commits pending edits in the view into the document values; AcceptChanges relies on this
        /// before synchronising and numbering rows.
        /// </summary>
        public void UpdateData()
        {
            ((IDocViewBase)m_docView).UpdateData();
        }

        /// <summary>
        /// Only a DocumentView knows key columns; any other view reports none.
        /// </summary>
        public bool IsKeyColumn(IDataCoordinates column)
        {
            if (!(m_docView is DocumentView))
                return false;

            var docView = (DocumentView)m_docView;
            return docView.IsKeyColumn(column);
        }

        /// <summary>
        /// Runs the schema's load-complete macro, if one is configured, with the status panel
        /// passed in.
        /// </summary>
        public void OnLoadCompleteEvent(UltraStatusPanel panel)
        {
            if (Schema.ObjectLoadCompleteEvent.IsStringEmpty())
                return;

            m_macroProcessor.LoadComplete(Schema.ObjectLoadCompleteEvent, panel);
        }

        /// <summary>
        /// True for links that come from the server: neither the "0" new marker nor a negative
        /// pseudo-link.
        /// </summary>
        public bool IsServerDocument
        {
            get
            {
                return m_link != "0" && !m_link.StartsWith("-");
            }
        }

        public bool ResolveArg(string arg, out object argValue)
        {
            if (m_docView.ResolveArg(arg, out argValue))
                return true;
            
            return false;
        }

        public void SaveDocSettings()
        {
            m_docView.SaveDocSettings();
        }

        #region IDocument Members

        public ServerResult LoadResult { get; set; }

        /// <summary>
        /// Backing flag m_downloadForced is protected, so only derived classes can set it.
        /// </summary>
        public virtual bool IsDownloadForced
        {
            get { return m_downloadForced; }
        }

        public bool IsCacheable
        {
            get { return m_isCacheable; }
            set { m_isCacheable = value; }
        }
        protected bool m_downloadForced;

        /// <summary>
        /// Replaces all rows of table repAlias with the rows of data, matching columns by name.
        /// Existing rows are removed with one DeleteRow call per row, then as many empty rows are
        /// added as data has, then filled by index. Relation and key columns and columns the table
        /// lacks are not written. Returns false when the table does not exist, and throws on a null
        /// or empty alias or null data.
        /// </summary>
        public bool SmartReplace(string repAlias, DataTable data)
        {
            if(repAlias.IsStringEmpty())
                throw new ArgumentNullException("repAlias", "Не инициализирован алиас.");
            if(data == null)
                throw new ArgumentNullException("data", "Не инициализирована таблица данных.");

            if (!m_documentValues.Tables.Contains(repAlias))
                return false;

            var dataTable = m_documentValues.Tables[repAlias];
            var coord = new  DataCoordinates(repAlias, "");

            var rCount = dataTable.Rows.Count;
            for (var i = 0; i < rCount; i++)
                DeleteRow(coord);
            for (var i = 0; i < data.Rows.Count; i++)
                AddRow(coord);


            var rowCoord = new MultiRowCoord(repAlias, "", 0);
            for (var i = 0; i < data.Rows.Count; i++)
            {
                rowCoord.RowNum = i;

                foreach (DataColumn column in data.Columns)
                {
                    coord.Field = column.ColumnName;
                    if (IsRelationColumn(coord) || !dataTable.Columns.Contains(column.ColumnName))
                        continue;


                    rowCoord.Field = column.ColumnName;
                    SetValue(rowCoord, data.Rows[i][column.ColumnName]);
                }
            }
            return true;
        }

        /// <summary>
        /// Обновляет или добавляет строки таблиц по полям условия
        /// </summary>
        /// <param name="repAlias"></param>
        /// <param name="data"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool SmartReplace(string repAlias, DataSet data, string condition)
        {
            if(repAlias == null)
                throw new ArgumentNullException("repAlias", "Не инициализирован алиас.");

            var aliases = repAlias.Split(new[] { ',' });
            for (var iAlias = 0; iAlias < aliases.Length; iAlias++)
            {
                var tableAlias = aliases[iAlias];

                if (!m_documentValues.Tables.Contains(tableAlias))
                {
                    return false;
                }
                var src = data.Tables[iAlias];
                var dest = m_documentValues.Tables[tableAlias];

                if (condition.IsStringEmpty())
                {
                    SmartReplace(tableAlias, src);
                    continue;
                }

                var conds = condition.Split(new[]{','});

                foreach (DataRow row in src.Rows)
                {
                    var filter = new System.Text.StringBuilder("");
                    foreach (var cond in conds)
                    {
                        string region = "IS NULL";
                        // Empty or DBNull values are matched with IS NULL, others by equality with
                        // single quotes doubled for the DataTable filter syntax.
                        if (!row[cond].IsStringEmpty() && row[cond] != DBNull.Value)
                            region = string.Format(" = '{0}'", row[cond].ToString().Replace("'", "''"));
                        filter.AppendFormat("{0} {1} AND", cond, region);
                    }
                    // The trailing " AND" (4 characters) is removed. Example with condition "CODE"
                    // and value A'B: the filter becomes "CODE  = 'A''B'".
                    var rows = dest.Select(filter.ToString().Substring(0, filter.Length - 4));

                    if (rows.Length > 0)
                    {
                        foreach (var estRow in rows)
                        {
                            var indx = dest.Rows.IndexOf(estRow);
                            var coord = new MultiRowCoord(tableAlias, "", indx);

                            foreach (DataColumn column in src.Columns)
                            {
                                coord.Field = column.ColumnName;
                                if (dest.Columns.Contains(column.ColumnName) && !IsRelationColumn(coord))
                                    SetValue(coord, row[column]);
                            }
                        }
                    }
                    else
                    {
                        var coord = new MultiRowCoord(tableAlias, "", dest.Rows.Count);
                        AddRow(coord);

                        foreach (DataColumn column in src.Columns)
                        {
                            coord.Field = column.ColumnName;
                            if (dest.Columns.Contains(column.ColumnName) && !IsRelationColumn(coord))
                                SetValue(coord, row[column]);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// True when a field links rows: the child field or a key field of the relation for the
        /// coordinate's table, or a parent field of a relation returned by GetLookingUp for that
        /// table. A table without a relation, seen as KeyNotFoundException, gives false. Both
        /// SmartReplace overloads use this to keep link columns unchanged.
        /// </summary>
        private bool IsRelationColumn(IDataCoordinates coord)
        {
            if (Schema.Relations == null || Schema.Relations.Count == 0 || coord.Field.IsStringEmpty())
                return false;

            Relation rel;
            try
            {
                rel = Schema.Relations[coord.Alias];
            }
            catch (KeyNotFoundException)
            {
                return false;
            }
            if (!rel.ChildField.IsStringEmpty() && rel.ChildField.Equals(coord.Field, StringComparison.InvariantCultureIgnoreCase))
                return true;

            var keys = GetKeyFields(rel, "");
            foreach (var key in keys)
            {
                if (key.Equals(coord.Field, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }

            var lookingUp = Schema.Relations.GetLookingUp(coord.Alias);

            if(lookingUp == null || lookingUp.Length == 0)
                return false;
            
            foreach (var rel2 in lookingUp)
            {
                if (!rel2.ParentField.IsStringEmpty() && rel2.ParentField.Equals(coord.Field, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            return false;
        }

        public CoordCollection<string> GetAutoNumCalculations()
        {
            return m_docView.GetAutoNumCalculations();
        }

        public CoordCollection<string> GetAutoStrCalculations()
        {
            return m_docView.GetAutoStrCalculations();
        }

        /// <summary>
        /// Uses the first TreeChild relation whose parent and child tables both exist. For each
        /// parent row with a non-empty parent key, it picks among the child rows with that key the
        /// first one whose FIRST_REC_FIELD is "1", or else the first such row. It copies every
        /// parent column into that row, except the parent, child and key fields and columns the
        /// child lacks. Example: parent key "7" with child rows A (flag empty) and B (flag "1")
        /// updates B only.
        /// </summary>
        private void SyncBC()
        {
            if(Schema == null || Schema.Relations == null || Schema.Relations.Count == 0)
                return;

            Relation relation = null;
            foreach (var rel in Schema.Relations)
            {
                if (rel.TableType != TableType.TreeChild) 
                    continue;

                if (rel.IsEmpty || !HasAlias(rel.ParentTable))
                {
                    ClientLogger.Error("Не удалось синхронизировать БК. Не найдена родительская таблица");
                    continue;
                }

                if (!HasAlias(rel.ChildTable))
                {
                    ClientLogger.Error("Не удалось синхронизировать БК. Не найдена зависимая таблица");
                    continue;
                }
                relation = rel;
                break;
            }

            if (relation == null)
                return;

            var rowCoord = new MultiRowCoord(relation.ParentTable,"");
            var parCount = GetRowCount(rowCoord.Alias);
            var childRowsCount = GetRowCount(relation.ChildTable);

            for (var i = 0; i < parCount; i++)
            {
                rowCoord.RowNum = i;
                
                rowCoord.Field = relation.ParentField;
                var parentRowKey = GetText(rowCoord);

                if (parentRowKey.IsStringEmpty())
                    continue;

                var childRow = new List<MultiRowCoord>();
                var firstRows = new List<MultiRowCoord>();

                for (var j = 0; j < childRowsCount; j++)
                {
                    var childrenRow = new MultiRowCoord(relation.ChildTable, relation.ChildField, j);
                    var childRowKey = GetText(childrenRow);
                    if (childRowKey.IsStringEmpty() || !childRowKey.Equals(parentRowKey, StringComparison.InvariantCultureIgnoreCase))
                        continue;

                    childrenRow.Field = FIRST_REC_FIELD;
                    var sFNRow = GetText(childrenRow);
                    if (!sFNRow.IsStringEmpty() && sFNRow.Equals("1", StringComparison.InvariantCultureIgnoreCase))
                        firstRows.Add(childrenRow);

                    childRow.Add(childrenRow);
                }
                // Если нашлось ответственное подразд. то код в этот ряд скопируем.
                // Иначе - в первый попавшийся.

                IDataCoordinates isResponsibleRow;
                if (firstRows.Count > 0)
                    isResponsibleRow = firstRows[0];
                else
                {
                    if (childRow.Count <= 0)
                        continue;
                    isResponsibleRow = childRow[0];
                }

                var cols = GetColumnsNames(rowCoord.Alias);

                foreach (var col in cols)
                {
                    if (col.Equals(relation.ParentField, StringComparison.InvariantCultureIgnoreCase) || col.Equals(relation.ChildField, StringComparison.InvariantCultureIgnoreCase) || col.Equals(relation.KeyField, StringComparison.InvariantCultureIgnoreCase))
                        continue;
                    
                    isResponsibleRow.Field = col;
                    if(!HasColumn(isResponsibleRow))
                        continue;
                    
                    rowCoord.Field = col;
                    var val = GetValue(rowCoord);
                    SetValue(isResponsibleRow, val);
                }
            }
        }

        /// <summary>
        /// Проставляем RowNumber
        /// </summary>
        private void ProcessRowNum()
        {
            if(Schema.Relations == null || Schema.Relations.Count == 0)
                return;

            foreach (var rel in Schema.Relations)
            {
                if (rel.RowNumber.IsStringEmpty())
                    continue;

                var coord = new MultiRowCoord(rel.ChildTable, rel.RowNumber);

                if (!HasColumn(coord))
                    continue;

                var rowCount = GetRowCount(coord.Alias);
                for (var i = 0; i < rowCount; i++)
                {
                    SetValue(coord, i, i + 1);
                }
            }
        }

        /// <summary>
        /// Fills empty key fields in every relation's child table with a value from
        /// CreateUniqueColumnValue, built from the row and the relation's key list; the scan of a
        /// table stops at the first row HasRow rejects.
        /// </summary>
        private void CheckKeyValues()
        {
            foreach (var rel in Schema.Relations)
            {
                if (rel.ChildTable.IsStringEmpty())
                    continue;

                var count = GetRowCount(rel.ChildTable);
                var keys = GetKeyFields(rel, "");

                var coord = new MultiRowCoord(rel.ChildTable, "", 0);
                for (var i = 0; i < count; i++)
                {
                    coord.RowNum = i;
                    if(!HasRow(coord, 0))
                        break;

                    foreach (var key in keys)
                    {
                        coord.Field = key;
                        var text = GetText(coord);
                        if (text.IsStringEmpty())
                            SetValue(coord, CreateUniqueColumnValue(m_documentValues.Tables[coord.Alias].Rows[coord.RowNum], keys));
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the data for saving or copying, in order: missing keys are filled, view edits
        /// are committed, linked rows are synchronised, and rows are numbered last so the numbers
        /// match the final rows.
        /// </summary>
        protected void AcceptChanges()
        {
            // Проверка на незаполненность ключевых полей
            CheckKeyValues();

            // Применяем обновления, сделанные по нажатию "ВВОД"
            UpdateData();

            // Синхронизация БК
            SyncBC();

            // Проставляем номера рядов
            ProcessRowNum();
        }

        /// <summary>
        /// Saves to the local cache. Returns false when the view's data check fails, a BeforeSave
        /// handler vetoes, or the cache write fails; otherwise raises AfterSave and returns true.
        /// </summary>
        public virtual bool SaveToLocal()
        {
            AcceptChanges();

            if (! ((IDocViewBase)m_docView).CheckData() || !OnBeforeSave())
                return false;

            ClientLogger.Debug(string.Format("Сохраняем документ {0} в кэш", GetSaveId()));

            // Сохраняем документ в кэш
            var saved = ObjectManager.SaveAsObjectCache(this, m_documentValues);
            
            if (!saved)
                return false;

            return OnAfterSave();
        }

        /// <summary>
        /// Uploads the file of a new primary document, whose cache path is in the header "filename"
        /// field, and then stores the file name and the server path in the header. Returns an empty
        /// string on success or an error text, which PrepareSaveQuery puts into the save result.
        /// The service timeout is doubled for the upload.
        /// </summary>
        private string PreSavePrimary(SyroNix service, string realLink)
        {
            var fnCoord = new DataCoordinates(Schema.ResolveAlias("1"),
                "filename");

            //Ссылка в базе - это имя файла в кэше.
            var cachedFileName = GetText(fnCoord);
            if (!File.Exists(cachedFileName))
                return string.Format("Первичный документ {0} не найден.\r\n Возможно он был перемещен или удален.", cachedFileName);

            var cachedFileInfo = new FileInfo(cachedFileName);

            //Берем данные файла из кэша.
            FileStream fileStream = null;
            byte[] data;
            try
            {
                fileStream = new FileStream(cachedFileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.Read);
                data = new byte[fileStream.Length];
                fileStream.Read(data, 0, data.Length);
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Close();
            }
            service.Timeout = 2 * SmartClientSettings.ServiceTimeout;

            ClientLogger.Debug(string.Format("Сохраняем файл на сервер [л линк: {0}, р линк: {1}, путь: {2}, размер: {3}]", Link, realLink, cachedFileInfo.FullName, data.Length));

            //Проверяем конфигурацию базы и возможность сохранять файл по частям.
            bool saveBin;
            try
            {
                // Chunked upload is used only when the service says it is supported; an error or
                // exception here falls back to sending the whole file.
                var res = service.CanAddPrimaryByPart();
                if (res.S)
                    saveBin = (bool)res.D;
                else
                {
                    ClientLogger.Error(string.Format(@"Ошибка  на сервисе при определении возможности сохранения по частям: {0}", res.L));
                    saveBin = false;
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при определении возможности сохранения по частям.", ex);
                saveBin = false; // пробуем по старинке.
            }

            ServerQueryResult resSave;
            //Определяем параметры сохранения.
            var hash = Misc.GetHashFromFile(cachedFileInfo.FullName);
            if (saveBin)
            {
                ClientLogger.Debug("Сохраняем первичный файл по частям.");

                var fInd = 0;
                var fn = cachedFileInfo.Name;
                bool endSaving;
                
                #region Сохраняем по частям
                // Sends chunks of at most 120*1024 = 122880 bytes; the server returns the file
                // name to use for the next chunk. Example: a 300000-byte file goes as 122880,
                // 122880 and 54240 bytes, and only the last call has endSaving true. A file of
                // 122880 bytes or less, including an empty one, goes in a single call flagged both
                // start and end.
                do
                {
                    var partLen = data.Length - fInd;
                    partLen = partLen > 120*1024 ? 120*1024 : partLen;
                    var tmpData = new byte[partLen];
                    Array.Copy(data, fInd, tmpData, 0, partLen);

                    endSaving = fInd >= data.Length - 120*1024;
                    var startSaving = fInd == 0;
                    resSave =  service.AddPrimaryDocumentByPart(SmartClientSettings.ConnectionString, tmpData, fn, startSaving, endSaving, hash);

                    if(!resSave.S)
                    {
                        ClientLogger.Error(string.Format("Не удалось сохранить часть файла {0}[{1}][{2}]", cachedFileInfo.Name, startSaving, endSaving));
                        return "Не удалось сохранить часть файла.";
                    }
                    fn = (string) resSave.D;
                    fInd += partLen;

                }while (!endSaving);
                #endregion Сохраняем по частям
            }
            else
            {
                ClientLogger.Debug("Сохраняем первичный файл целиком.");
                #region Сохраняем файл
                resSave = service.AddPrimaryDocument(SmartClientSettings.ConnectionString, data, cachedFileInfo.Name, hash);

                if(!resSave.S)
                {
                    ClientLogger.Error(string.Format("Ошибка сохранения первичного документа на сервисе. {0}", resSave.L));
                    return resSave.L;
                }
                #endregion Сохраняем файл
            }
            ClientLogger.Debug("Сохранили первичный файл на сервер.");

            var path = resSave.D as string;

            fnCoord.Field = "filename";
            SetValue(fnCoord, cachedFileInfo.Name);
            fnCoord.Field = "path";
            SetValue(fnCoord, path);
            // Оньзательно добавляем документ в список для добавления ряда в гриде списка первичников.
            AddToList();
            return "";
        }

        /// <summary>
        /// Passes the skip-control flag when the schema requests it or when this is an
        /// InitialDocument; derived classes can replace the service call.
        /// </summary>
        protected virtual SaveDocumentResult SaveDocumentToServer(SyroNix service, byte[] compressedQuery, bool newSaveAlg, string guidStr)
        {
            return service.SaveDocument(SmartClientSettings.ConnectionString, Link, Schema.ObjectCode, compressedQuery, Schema.SkipControl || this is InitialDocument, newSaveAlg, guidStr);
        }

        /// <summary>
        /// Builds and sends the save script and returns the service result; errors are put into ER
        /// rather than thrown. A returned D payload is unpacked into a DataTable. AfterSave is
        /// raised on every path that ends without an exception.
        /// </summary>
        public SaveDocumentResult SaveToServer()
        {
            var finalResult = new SaveDocumentResult();
            try
            {
                ClientLogger.Debug(string.Format("Сохраняем документ на сервер [линк: {0}]", m_link));
                var serviceResult = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

                if (serviceResult.S)
                {
                    #region Особые случаи подготовки документа к сохранению 
                    PrepareServerSave();
                    #endregion Особые случаи подготовки документа к сохранению 

                    var newSEnabled = false;
                    // Preparing
                    var guidStr = "";
                    var secondLink = "";

                    #region Чёрный документ - отдельно сохранение синхронное
                    if (Schema is DocumentSchema)
                    {
                        var ds = (DocumentSchema)Schema;

                        // The extra insert script and its GUID are produced only when the schema's
                        // alias set has a second table with rows; both go to the server along with
                        // the flag.
                        newSEnabled = ds.Aliases.Tables.Count > 1 && ds.Aliases.Tables[1].Rows.Count > 0;
                        if (newSEnabled)
                        {
                            var guid = Guid.NewGuid();
                            guidStr = guid.ToString();
                            secondLink =  GetSQLScriptInsert(ds.Aliases, "", guidStr);
                        }
                    }
                    #endregion Чёрный документ - отдельно сохранение синхронное
                    // Формируем запрос на сохранение документа
                    var query = PrepareSaveQuery(serviceResult.Service, finalResult);

                    // An empty query ends the save early; for primary documents the failed upload
                    // text is already in ER.
                    if (query.IsStringEmpty())
                        return finalResult;

                    // The main script and the optional second script travel together as one
                    // serialized, compressed array.
                    var compressedQuery = Misc.SerializeAndCompress(new[]{query, secondLink});

                    finalResult = SaveDocumentToServer(serviceResult.Service, compressedQuery, newSEnabled, guidStr);
                }
                else
                    finalResult.ER = serviceResult.U;

                if(finalResult.CDR != null && finalResult.CDR.ST < 2)
                {
                    if(finalResult.LN.IsStringEmpty())
                        ClientLogger.Error(string.Format("Документ {0} не сохранен. Возвращенный линк == null. ", Schema.ObjectCode));
                    else
                        ClientLogger.Debug(string.Format("Документ сохранен [реальный линк: {0}]", finalResult.LN));
                }
                else
                    ClientLogger.Debug(string.Format("Документ сохранен [реальный линк: {0}]", finalResult.LN));

                if (finalResult.D != null)
                    finalResult.D = Misc.UnPackData<DataTable>(finalResult.D as byte[]);
 
                OnAfterSave();
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка сохранения на сервер {0}. ", Schema.ObjectCode), ex);
                finalResult.ER = ex.Message;
            }
            return finalResult;
        }

        protected virtual void PrepareServerSave()
        {
        }

        /// <summary>
        /// Returns the document's save script, followed for primary documents by a header that puts
        /// the list's link into a temporary #docsdocs table. For trade parents the header also runs
        /// an image procedure on that table. New primary documents upload their file first; an
        /// upload error makes the query empty.
        /// </summary>
        protected virtual string PrepareSaveQuery(SyroNix service, SaveDocumentResult result)
        {
            var header = "";
            if (Schema is PrimaryDocumentSchema)
            {
                // Вех  - сохраняем документы в первичниках
                var realLink = DocList.Link;
                if (IsNewDocument)
                {
                    result.ER = PreSavePrimary(service, realLink);
                    if(!result.ER.IsStringEmpty())
                        return "";
                }

                 header = string.Format(
                    "CREATE TABLE #docsdocs ([LINK] Int)\r\n" +
                    " INSERT INTO #docsdocs ([LINK]) values ({0})\r\n", realLink);

                if (CommonUtils.IsTrade(((PrimaryDocumentSchema)Schema).ParentCode))
                {
                    header += "exec dbo.SET_GET_PRIMARY_IMAGE @cMode = 'trade', @cTable = '#docsdocs'";
                }
            }
            return string.Format("{0} {1}", GetSQLSaveScript(), header);
        }

        /// <summary>
        /// Same checks as SaveToLocal but saves to the server; returns null when validation or
        /// BeforeSave stops the save.
        /// </summary>
        public SaveDocumentResult SaveEditToServer()
        {
            AcceptChanges();

            if (!((IDocViewBase)m_docView).CheckData() || !OnBeforeSave())
                return null;

            ClientLogger.Debug(string.Format("Сохраняем документ {0} на сервер.", GetSaveId()));

            var result = SaveToServer();

            return result;
        }

        public virtual void AddToList()
        {
            if (DocList != null)
                DocList.AddLocalDocument(this);
        }

        public void SendMessage(GUISubMessage message, GUISubMessageArg arg)
        {
            if (GUIMessage != null)
                GUIMessage(message, arg);
        }

        protected override bool SetTableValue(IDataCoordinates coord, object value)
        {
            return !base.SetTableValue(coord, value) || OnValueChanged(coord, value);
        }

        public virtual bool OnCallDictionary(IDataCoordinates coord, object value)
        {
            return m_macroProcessor.CallDictionary(coord, value);
        }

        public bool OnValidate(IDataCoordinates coord, object value)
        {
            return m_macroProcessor.Validate(coord, value);
        }

        /// <summary>
        /// args[0] is a grid control code. When the active row is in that grid, the remaining
        /// arguments go to AddDocSave, which returns null; otherwise a row is added to the grid and
        /// null is returned. An active but empty coordinate stops the call.
        /// </summary>
        public object AddDocSaveEx(object[] args)
        {
            var view = (DocumentView)m_docView;
            var gCoordinate = view.GetControlCoord((string)args[0]);
            if (gCoordinate == null || gCoordinate.IsEmpty())
            {
                ClientLogger.Error(string.Format("Не найден грид {0} для вызова AddDocSave.", args[0]));
                return null;
            }
            var aCoordinate = GetActiveCoord();

            if (aCoordinate != null && aCoordinate.IsEmpty())
                return null;

            if (aCoordinate != null && !aCoordinate.IsEmpty() && aCoordinate.Alias.Equals(gCoordinate.Alias, StringComparison.InvariantCultureIgnoreCase))
            {
                var lArgs = new List<object>();
                lArgs.AddRange(args);
                lArgs.RemoveAt(0);
                return AddDocSave(lArgs.ToArray());
            }
            AddRow(gCoordinate);
            return null;
        }

        /// <summary>
        /// args[0] is the object code: its schema is loaded with progress, and a document with the
        /// given link is created, or null when loading is cancelled or fails.
        /// </summary>
        private static Document PrepareEditDoc(object[] args, string link)
        {
            if(args[0].IsStringEmpty())
                throw new Exception("Не задан код объекта.");

            var objCode = (string)args[0];
            var schema = SchemaBuilder.CreateSchema(objCode);
            var manager = ObjectManager.PrepareManager(schema);
            if(manager == null)
                return null;

            ClientLogger.Debug(string.Format("Загружаем схему объекта {0}.", objCode));
            manager.LoadWithProgress();
            
            if (CommonUtils.ShowErrMsg(schema.LoadResult, "Ошибка загрузки схемы объекта. "))
            {
                ClientLogger.Error(string.Format("Ошибка загрузки схемы {0}.", objCode));
                return null;
            }

            return new Document(schema, link, null);
        }

        /// <summary>
        /// Opens a modal form for a new document of object args[0]. When it fills, fields listed in
        /// args[1] are copied into the fields listed in args[2] and the plugin named by the last
        /// argument runs; when it saves, its account is written into the active grid row. Always
        /// returns null.
        /// </summary>
        public object AddDocSave(object[] args)
        {
            m_activeCoord = GetActiveCoord();

            if (m_activeCoord != null && m_activeCoord.IsEmpty())
                return null;

            var addingDoc = PrepareEditDoc(args, "0");

            if (addingDoc == null)
                return null;

            m_args = args;
            addingDoc.AfterFillDocument += doc_OnAfterFillDocument;
            addingDoc.AfterSave += accountDoc_OnAfterSave;

            var form = new FormDocument(addingDoc, true);
            form.ShowDialog();

            return null;
        }

        /// <summary>
        /// Copies this document's fields in m_args[1] to the new document's fields in m_args[2],
        /// pairwise; fields missing on either side are skipped. Then it runs the plugin named by
        /// the last argument, which can reach the new document through ArgResolver while m_savedDoc
        /// is set.
        /// </summary>
        private void doc_OnAfterFillDocument(object sender, EventArgs e)
        {
            var strTo = m_args[1] as string;
            var strFrom = m_args[2] as string;

            if (strTo.IsStringEmpty() || strFrom.IsStringEmpty())
                return;

            var addedDoc = (Document)sender;

            m_savedDoc = addedDoc;

            var fromFields = GetCallAliases(strTo);
            var toFields = addedDoc.GetCallAliases(strFrom);

            if (fromFields == null || toFields == null || fromFields.Length != toFields.Length)
            {
                ClientLogger.Error(string.Format("Число полей источников и примеников не совпадает [{0}][{1}]", strTo, strFrom));
                m_savedDoc = null;
                return;
            }

            for (var i = 0; i < fromFields.Length; i++)
            {
                var fromCoordinate = new DataCoordinates(fromFields[i][0], fromFields[i][1]);
                var toCoordinate = new DataCoordinates(toFields[i][0], toFields[i][1]);
                if (!HasColumn(fromCoordinate) || !addedDoc.HasColumn(toCoordinate))
                    continue;

                addedDoc.SetValue(toCoordinate, GetValue(fromCoordinate));
            }
            Utils.ExecutePlugin(m_args[m_args.Length-1].ToString(), "", ArgResolver);
            m_savedDoc = null;
        }

        private object ArgResolver(string arg, string pressedToolKey, string[] args)
        {
            switch (arg.ToLower().Trim())
            {
                case "document":
                    return m_savedDoc;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Same flow as AddDocSave for an existing document opened by link.
        /// </summary>
        public object EditDocSave(string link, object[] args)
        {
            var editingDoc = PrepareEditDoc(args, link);

            if (editingDoc == null)
                return null;

            m_activeCoord = GetActiveCoord();
            m_args = args;

            editingDoc.AfterFillDocument += doc_OnAfterFillDocument;
            editingDoc.AfterSave += accountDoc_OnAfterSave;
            new FormDocument(editingDoc, true).ShowDialog();

            return null;
        }

        /// <summary>
        /// Writes the saved account into the grid. When the active row's account differs from the
        /// saved document's link, a row is added and becomes the target. Then link, account,
        /// type_sn and bank_n of the saved document go to account, caccount, type_sn and bank_sn of
        /// that row, where both columns exist.
        /// </summary>
        private void accountDoc_OnAfterSave(object sender, EventArgs e)
        {
            if (m_activeCoord == null || m_activeCoord.IsEmpty())
                return;

            var accCoordinate = m_activeCoord.SmartCopy(m_activeCoord.Alias, "account");
            var sAcc = GetText(accCoordinate);

            var savedDoc = (Document)sender;
            // если счет открытого наверху счета объекта не равняетя выбранному
            // добавляем строку
            if (!sAcc.Equals(savedDoc.Link))
            {
                if (!AddRow(m_activeCoord))
                {
                    ClientLogger.Error("Не удалось добавить ряд для счета прочих организаций.");
                    return;
                }
                m_activeCoord = new MultiRowCoord(accCoordinate.Alias, accCoordinate.Field, GetRowCount(accCoordinate.Alias) - 1);
            }

            // записываем счет в активную или новую строку

            var account = m_activeCoord.SmartCopy(m_activeCoord.Alias, m_activeCoord.Field);
            var fields = savedDoc.GetCallAliases(@"1.link, 1.account, 1.type_sn, 1.bank_n");
            var colMap = new[] { "account", "caccount", "type_sn", "bank_sn" };
            for (var i = 0; i < fields.Length; i++)
            {
                var field = new DataCoordinates(fields[i][0], fields[i][1]);
                account.Field = colMap[i];
                if (savedDoc.HasColumn(field) && HasColumn(account))
                    SetValue(account, savedDoc.GetValue(field));
            }
       }

        /// <summary>
        /// Only a DocumentView supplies a load-sum mode; other views give an empty string.
        /// </summary>
        public string GetLoadSumMode()
        {
            if (!(m_docView is DocumentView))
                return "";

            return ((DocumentView)m_docView).GetLoadSumMode();
        }

        #endregion

        #region IEventProvider implementation
        /// <summary>
        /// Explicit event accessors marked Synchronized lock on this instance, so subscribing and
        /// unsubscribing from different threads do not overwrite each other's handler lists.
        /// </summary>
        private ColumnHandler eCallDict;
        public event ColumnHandler CallDictionary
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                eCallDict = (ColumnHandler)Delegate.Combine(eCallDict, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                eCallDict = (ColumnHandler)Delegate.Remove(eCallDict, value);
            }
        }
        
        private ColumnHandler eValidate;
        public event ColumnHandler Validate
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                eValidate = (ColumnHandler)Delegate.Combine(eValidate, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                eValidate = (ColumnHandler)Delegate.Remove(eValidate, value);
            }
        }
        /// <summary>
        /// Invoked through OnValueChanged; a false result from its handler vetoes a value change.
        /// </summary>
        private ColumnHandler eChanged;
        public event ColumnHandler Changed
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                eChanged = (ColumnHandler)Delegate.Combine(eChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                eChanged = (ColumnHandler)Delegate.Remove(eChanged, value);
            }
        }

        #endregion

        #region ISerializable Members

        public Type[] GetSerializeTypes()
        {
            return m_possibleTypes;
        }
        #endregion
        #region ISaver Members

        /// <summary>
        /// Cache identity of the document: object code and link, e.g. "DOCUMENTS_ORDER#-4512".
        /// </summary>
        public string GetSaveId()
        {
            return string.Format("{0}#{1}", Schema.ObjectCode, m_link);
        }

        #endregion

        #region ILoad Members

        /// <summary>
        /// Accepts either cache payload type and keeps its DataSet as the loaded values; MakeCopy
        /// later uses them to replace the current values. Any other payload gives null.
        /// </summary>
        public object LoadCached(object data)
        {
            //Пока у нас может быть обычный датасет.
            var set = data as DataSet;
            if (set != null)
            {
                m_loadedValues = set;
                return m_loadedValues;
            }
            
            var doc = data as DocumentData;
            if (doc != null)
            {
                m_loadedValues = doc.Values;
                return m_loadedValues;
            }

            return null;
        }

        protected virtual ServerResult LoadServerValues(SyroNix service)
        {
            return service.GetDocumentValues(SmartClientSettings.ConnectionString, Schema.ObjectCode, Link, false, null);
        }
        /// <summary>
        /// Gets the values from the service, unpacks D into a DataSet, keeps it as the loaded
        /// values and replaces D with a DocumentData wrapper, which
        /// BwLoadFromServer_RunWorkerCompleted expects. A failed service result gives null, and
        /// exceptions are logged and rethrown.
        /// </summary>
        public ServerResult GetFromWebService(SyroNix service)
        {
            ClientLogger.Debug(string.Format("Пытаемся загрузить документ [{0},{1}] через сервис", Schema.ObjectCode, Link));
            try
            {
                //Используем метод, создающий илиполучающий кэшированный объект.
                var getResult = LoadServerValues(service);

                if (!getResult.S)
                {
                    ClientLogger.Debug(string.Format("Ошибка на сервисе при получении документа. {0}", getResult.L));
                    return null;
                }

                var serviceGetResult = (ServerQueryResult)getResult;

                var documentData = new DocumentData
                                       {Values = Misc.UnPackData<DataSet>(serviceGetResult.D as byte[])};

                m_loadedValues = documentData.Values;
                serviceGetResult.D = documentData;
                ClientLogger.Debug(string.Format("Документ загружен."));
                
                return serviceGetResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка загрузки документа, возвращаем null.", ex);
                throw;
            }
        }
        #endregion

        #region IToolbarProvider Members

        public event ToolClickHandler ToolClicked;
        /// <summary>
        /// Raises this document's ToolClicked for clicks forwarded from the view, as set up in
        /// Init.
        /// </summary>
        public void OnToolClicked(ToolProps props, object[][] args)
        {
            if(ToolClicked != null)
                ToolClicked(props, args);
        }

        #endregion
    }
}
