/*
 * Holds one business document: its schema, its own copy of the schema's values DataSet, the link
 * that identifies it, and the form controls built from the schema's edit fields. FillForm pushes
 * values into the controls and subscribes change handlers that set "upd" to "1" on edited rows.
 * ApplyDocumentData reads the controls back before SaveToLocal serializes the data to a cache file
 * named from the schema code and link; SaveToServer sends the SQL scripts produced by
 * DocumentData. New documents carry a pseudo link starting with "-". Copies load the source from
 * cache or through ObjectManager, then negate key values and clear the number so the copy behaves
 * as new. Alias and additional-attribute calls copy values between this document's tables and
 * another document or a service result.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using PelneNo.Services;
using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;
using IDocument = VALSANO.Web.SmartBudget.Classes.Legacy.IDocument;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Implements IManagableObject, so ObjectManager can fetch this document's DocumentData through
    /// GetFromFileCache or GetFromWebService, using the fileName and operationArguments stored in
    /// ManagerParams.
    /// </summary>
    public class Document : IDocument, IManagableObject
    {
        #region Constants
        /// <summary>
        /// Passed to Mapper.DirPath to get the directory where cached documents are stored as
        /// files.
        /// </summary>
        public const string LOCAL_DOCS_ALIAS = "LOCALDOCS";
        #endregion

        #region Fields
        /// <summary>
        /// Set while a change handler writes the "upd" flag, so the change events raised by that
        /// write return early instead of re-entering.
        /// </summary>
        private bool m_isChangingHandler;
        /// <summary>
        /// Created anew on every Draw and bound in AfterDrawInit, after the controls have limits
        /// and visibility set.
        /// </summary>
        private MacroProcessor m_macroProcessor;
        /// <summary>
        /// Records whether the source file was already in the cache when a copy started, so a file
        /// fetched only for the copy is deleted once it has been read.
        /// </summary>
        private bool m_cachedBeforeCopy;
        /// <summary>
        /// Positional call parameters for alias editing: [0] grid control code, [1] alias schema
        /// code, [2] and [3] comma-separated table lists, [4] source control codes, [5]
        /// "table.field" targets.
        /// </summary>
        private string[] m_aliasCallParams;
        /// <summary>
        /// May be null, as for alias and draft documents created with a null list;
        /// AddDocumentToList does nothing in that case.
        /// </summary>
        private DocumentList m_documentsList;
        /// <summary>
        /// For alias documents, holds the grid row that the document's saved values are written
        /// back into.
        /// </summary>
        private object m_parentObject;
        private DocumentData m_data;
        private ControlsCollection m_controls;
        private Interfaces.ILayout m_layout;
        /// <summary>
        /// Assigned only in the constructor; every path, copy and save method reads codes and field
        /// lists from it.
        /// </summary>
        private readonly DocumentSchema m_schema;
        /// <summary>
        /// Either a server link or a pseudo link beginning with "-"; it is part of the cache file
        /// name, so changing it changes Path and IsCached.
        /// </summary>
        private string m_link;
        private ObjectManagerParams m_objectManagerParams;
        #endregion

        public DocumentList DocList { get { return m_documentsList; } }

        private object Parent
        {
            get
            {
                return m_parentObject;
            }
            set
            {
                m_parentObject = value;
            }
        }
        /// <summary>
        /// Pseudo links from GetPseudoLink start with "-", so any negative link counts as not yet
        /// saved on the server.
        /// </summary>
        public bool IsNewDocument
        {
            get
            {
                return m_link.StartsWith("-");
            }
        }
        public DocumentData Data
        {
            get
            {
                return m_data;
            }
        }
        public ControlsCollection Controls
        {
            get
            {
                return m_controls;
            }
            set
            {
                m_controls = value;
            }
        }
        public Interfaces.ILayout Layout
        {
            get
            {
                return m_layout;
            }
        }
        public DocumentSchema Schema
        {
            get
            {
                return m_schema;
            }
        }
        public string Link { get { return m_link; } set { m_link = value; } }
        /// <summary>
        /// Index of the header table in the values DataSet, fixed at 1 by the field initializer.
        /// </summary>
        public ushort HeaderIndex { get { return m_headerIndex; } }
        public string Number
        {
            get
            {
                // GetValueFromHdrTable returns DBNull.Value when the column, row or value is
                // missing, and its ToString gives an empty string.
                return GetValueFromHdrTable("number").ToString();
            }
        }
        public string Path
        {
            get
            {
                // Computed on each access from the schema code and the current link, so it follows
                // any change to Link.
                return GetDocumentPath(m_schema.ObjectProperties.Code, m_link);
            }
        }
        public bool IsCached
        {
            // Checks the file system on every call rather than keeping a flag, so deletes and
            // saves are seen at once.
            get
            {
                return File.Exists(Path);
            }
        }
        /// <summary>
        /// Raised with the load result, including Canceled when no ObjectManager could be prepared.
        /// </summary>
        public event AsyncCompletedHandler Loaded;
        /// <summary>
        /// Raised with the source document as sender for CopyAsync, and with the new draft document
        /// as sender for a successful CopyToDraftAsync.
        /// </summary>
        public event AsyncCompletedHandler Copied;
        /// <summary>
        /// Raised on every exit from SaveToLocal, with Success or Error.
        /// </summary>
        public event AsyncCompletedHandler LocalSaved;
        /// <summary>
        /// Header table position in the DataSet; index methods check Tables.Count is greater than
        /// this before using it.
        /// </summary>
        private ushort m_headerIndex = 1;
        #region Constructors
        /// <summary>
        /// A null schema, a null link or a blank link returns at once and leaves data, controls and
        /// layout null.
        /// </summary>
        public Document(DocumentSchema documentSchema, string link, DocumentList documentsList)
        {
            if (documentSchema == null || link == null || link.Trim() == string.Empty) return;

            // The values schema is the template copied for this document's DataSet, so it cannot
            // be missing.
            if (documentSchema.ValuesSchema == null)
                throw new Exception("Ошибка создания документа [documentSchema.ValuesSchema == null].");

            m_documentsList = documentsList;
            string pseudoLink;
            // For link "0", draws pseudo links until one has no cache file; for any other link the
            // loop runs once and keeps the given link. IsCahced is static because m_schema is not
            // yet assigned here.
            do
            {
                //если линк нулевой, то присваимваем псевдолинк
                pseudoLink = GetPseudoLink(documentSchema.IsPrimaryDocumentSchema);
                m_link = link == "0" ? pseudoLink : link;
            }
            while (link == "0" && IsCahced(documentSchema.ObjectProperties.Code, m_link));

            m_schema = documentSchema;
            // Copying gives each document its own DataSet, so edits do not reach the shared schema
            // template.
            DataSet dataSet = documentSchema.ValuesSchema.Copy();
            m_data = new DocumentData(this, dataSet);
            // Default values written here are then accepted, so RowState does not show them as
            // user changes.
            InitNewDocument();
            m_data.Values.AcceptChanges(); //допустимо что инициализированные поля будем считать не грязнымию
            m_layout = new Layout(this);
        }
        private void InitNewDocument()
        {
            // Runs for every document, so the cache path and connection string are set even when
            // the header is not initialized.
            InitManagerParams();

            //если не готовим к отправке на сервер, то больше ничего не делаем
            if (m_link.IndexOf('-') == -1 ||
                m_data.Values == null) return;

            if (m_data.Values.Tables.Count == 0) return;
            // The header is table 1, so at least two tables are required.
            if (m_data.Values.Tables.Count <= m_headerIndex)
            {
                ClientLogger.Error(string.Format("Не найдена таблица m_headerIndex == {0}", m_headerIndex));
                return;
            }
            //создаем новую запись в header
            if (m_data.Values.Tables[m_headerIndex].Rows.Count == 0)
                m_data.Values.Tables[m_headerIndex].Rows.Add(m_data.Values.Tables[m_headerIndex].NewRow());

            //для шапки документа можно точно знать где ключевое поле
            if (m_data.Relations.Contains(m_data.Values.Tables[(int)m_headerIndex].TableName))
            {
                Relation relation = m_data.Relations[m_data.Values.Tables[(int)m_headerIndex].TableName];

                if (relation.KeyFieldDefined &&
                    m_data.Values.Tables[(int)m_headerIndex].Columns.Contains(relation.KeyField))
                    m_data.Values.Tables[(int)m_headerIndex].Rows[0][relation.KeyField] = m_link;
            }

            //устанавливаем значения в полях, которые должны быть заданы в шапке
            if (m_data.Values.Tables[(int)m_headerIndex].Columns.Contains("link"))
                m_data.Values.Tables[(int)m_headerIndex].Rows[0]["link"] = m_link;

            // The schema's CloseCode column, when present in the header, also receives the link.
            if (!Misc.IsStringEmpty(m_schema.CloseCode) && m_data.Values.Tables[(int)m_headerIndex].Columns.Contains(m_schema.CloseCode))
                m_data.Values.Tables[(int)m_headerIndex].Rows[0][m_schema.CloseCode] = m_link;

            // The header's "object" column receives the schema object's link.
            if (m_data.Values.Tables[(int)m_headerIndex].Columns.Contains("object"))
                m_data.Values.Tables[(int)m_headerIndex].Rows[0]["object"] = m_schema.ObjectProperties.Link;

            DataTable tbl = null;

            // The date goes into the "hdr" table when it exists, otherwise into table 1; with
            // tables "alias" and "hdr" it would be "hdr".
            if (m_data.Values.Tables.IndexOf("hdr") >= 0)
                tbl = m_data.Values.Tables["hdr"];
            else if (m_data.Values.Tables.Count > 1)
                tbl = m_data.Values.Tables[1];

            if (tbl != null && tbl.Columns.IndexOf("DATE") >= 0)
            {
                // Fills the DATE column with DateManager's current date after asking it to refresh
                // its data.
                DateManager dateManager = DateManager.GetDateManager();
                dateManager.GetData();

                tbl.Rows[0]["DATE"] = dateManager.Current;
            }
            else
                ClientLogger.Error("Не найдено поле расчетной даты");
        }
        #endregion
        #region static methods
        public static bool IsCahced(string docCode, string link)
        {
            return File.Exists(GetDocumentPath(docCode, link));
        }

        private static string GetDocumentPath(string docCode, string link)
        {
            // Builds "<cache dir>\<code>#<link>"; code "DOC_1" with link "-15" gives a file named
            // "DOC_1#-15".
            return string.Format(@"{0}\{1}#{2}", Mapper.DirPath(LOCAL_DOCS_ALIAS), docCode, link);
        }


        #endregion
        #region Methods
        /// <summary>
        /// Controls are built lazily from the schema's edit fields and the values DataSet, so a
        /// second Draw reuses the existing collection.
        /// </summary>
        public void Draw(Control container, UltraToolTipManager uttm, bool resizeContainer)
        {
            if (m_controls == null)
                m_controls = new ControlsCollection(m_schema.EditFields, m_data.Values);

            if (m_controls != null)
            {
                if (resizeContainer)
                    m_controls.ResizeContainer(container);

                if (uttm == null)
                    m_controls.Draw(container);
                else
                    m_controls.Draw(container, uttm);

                // The collection's Document must be set before AfterDrawInit, which binds macros
                // to this document.
                m_macroProcessor = new MacroProcessor();
                m_controls.Document = this;
                AfterDrawInit();
                // Tab order is built last, once every control exists in the container.
                Utils.BuildTabOrder(container);
            }
        }
        public void Draw(Control container, bool resizeContainer)
        {
            Draw(container, null, resizeContainer);
        }
        /// <summary>
        /// Order matters: date hiding and length limits first, then the file control lock, then
        /// macros, which must see the finished form.
        /// </summary>
        private void AfterDrawInit()
        {
            HideDateExec();
            SetControlsLimits();
            // Для первичных документов отключаем изменение файла
            if (m_schema.IsPrimaryDocumentSchema && !IsNewDocument)
            {
                // Primary documents already on the server cannot have their attached file
                // replaced; the indexer lookup expects that control to exist in primary schemas.
                ControlTemplate ctrl = m_controls["COLUMN_DOC_PRIM_IMAGE_FILE"];
                ctrl.Enabled = false;
            }
            //макросы должны вызываться после нормального отображения (например, ограничения)
            m_macroProcessor.Bind(this);
        }
        /// <summary>
        /// Looks up each bound control's column type in Schema.TableSchemas and sets MaxLength from
        /// varchar types. For "varchar(50)", Substring(7) gives "(50)", trimming gives "50" and
        /// MaxLength becomes 50; for "varchar(max)" parsing fails and MaxLength becomes 0.
        /// </summary>
        private void SetControlsLimits()
        {
            foreach (ControlTemplate ctrl in m_controls)
            {
                // Controls not bound to a table alias and field have no column type to read.
                if (Misc.IsStringEmpty(ctrl.Alias) ||
                    Misc.IsStringEmpty(ctrl.FieldData)) continue;

                if (Schema.TableSchemas == null ||
                    !Schema.TableSchemas.Contains(ctrl.Alias) ||
                    !Schema.TableSchemas[ctrl.Alias].Contains(ctrl.FieldData)) continue;

                try
                {
                    string typeDesc = Schema.TableSchemas[ctrl.Alias][ctrl.FieldData];
                    if (Misc.IsStringEmpty(typeDesc)) return;
                    if (typeDesc.ToLower().StartsWith("varchar"))
                    {
                        char[] chars = { '(', ')', ' ' };
                        string strLen = typeDesc.Substring(7).Trim(chars);
                        int len;
                        if (!int.TryParse(strLen, out len))
                            len = 0;
                        ctrl.MaxLength = len;
                    }
                }
                catch (Exception ex)
                {
                    // The catch is per control, so an error in one type description does not stop
                    // the others from being processed.
                    ClientLogger.Error("Ошибка вычисления Maxlength", ex);
                }
            }
        }
        /// <summary>
        /// для тен документов скрываем контрол колонки date_exec
        /// </summary>
        private void HideDateExec()
        {
            //если это не тен документ, то выходим
            if (!Utils.IsDraftSchema(m_schema)) return;

            if (m_data.Relations.Count == 0)
            {
                ClientLogger.Warn("Не возможно скрыть дату проводки. Relations.Count == 0");
                return;
            }

            // The child table of the first relation is taken as the table holding date_exec; both
            // the control and its label are hidden.
            string tableName = m_data.Relations[0].ChildTable;
            if (Misc.IsStringEmpty(tableName))
            {
                ClientLogger.Warn("Не возможно скрыть дату проводки. Не определена tableName");
                return;
            }

            ControlTemplate ctrl = m_controls.GetControl(tableName, "date_exec");
            if (ctrl != null)
            {
                ctrl.ThisControl.Visible = false;
                ctrl.ControlLabel.Visible = false;
            }
        }
        /// <summary>
        /// Scalar controls get their content from DocumentData, while grids and trees are bound
        /// straight to tables; only then are the change handlers subscribed, so filling the form
        /// does not set "upd".
        /// </summary>
        public void FillForm()
        {
            try
            {
                foreach (ControlTemplate control in Controls)
                {
                    //пропускаем..
                    if (control is WGridColumn ||
                        control is WTree ||
                        control is WTab ||
                        control.ThisControl is UltraLabel ||
                        control is WGrid ||
                        control.ThisControl is UltraGroupBox) continue;

                    ControlContent content = m_data.GetContent(control);
                    if (content == null) continue;
                    // A failing control shows a message but does not stop the remaining controls
                    // from being filled.
                    try
                    {
                        control.SetContent(content);
                    }
                    catch (Exception ex)
                    {
                        ClientLogger.Error(string.Format("Ошибка при заполнении контрола [{0}]", control.ObjCode), ex);
                        MessageBox.Show("Ошибка подстановки данных в элемент управления формы.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                foreach (WGrid grid in Controls.DocumentGridsList)
                {
                    // Grids bind to the table named by their alias, so grid edits land directly in
                    // the DataSet.
                    grid.DataSource = m_data.Values.Tables[grid.Alias];
                    grid.DataBind();
                    grid.AdjustColumns();
                }

                foreach (WTree tree in Controls.DocumentTreeList)
                {
                    // Tree rows are sorted by the relation's key field and linked to themselves
                    // through its child field; events come from a second table with its own key
                    // field.
                    tree.FieldSort = m_data.Relations[tree.Alias].KeyField;
                    tree.FieldLinkSelf = m_data.Relations[tree.Alias].ChildField;
                    tree.DataSource = m_data.Values.Tables[tree.Alias];
                    tree.EventsFieldSort = m_data.Relations[tree.EventTable].KeyField;
                    tree.Events = m_data.Values.Tables[tree.EventTable];
                    tree.DataBind();
                }
                Data.RowChanged += RowChangedHandler;
                Controls.ControlChanged += ControlChangedHandler;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при заполнении значениями контролов формы.", ex);
                MessageBox.Show(ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Marks edited data with upd = "1". Grid edits mark the edited grid row; any other control
        /// marks row 0 of its alias table.
        /// </summary>
        private void ControlChangedHandler(ControlTemplate sender, ControlHandlerArgs args)
        {
            if (m_isChangingHandler) return;

            try
            {
                if (sender is WGrid || sender is WGridColumn)
                {
                    // простановка признака принадлежности табл регистра см. Misc.UpdateRegister
                    WGridEventArgs gridArguments = args.Argument as WGridEventArgs;
                    if (gridArguments == null || gridArguments.Row == null) return;

                    if (gridArguments.Row.Cells.IndexOf("upd") >= 0)
                    {
                        // при простановке признака срабатывает обработчик события ValueChanged, на предыдущем этапе была простановка значения в строку таблицы
                        m_isChangingHandler = true;
                        gridArguments.Row.Cells["upd"].Value = "1";
                        m_isChangingHandler = false;
                    }
                    return;
                }

                // Non-grid controls are treated as editing a single-row table, so only row 0 is
                // flagged.
                DataTable tbl = Data.Values.Tables[sender.Alias];
                if (tbl.Rows.Count > 0 && tbl.Columns.IndexOf("upd") >= 0)
                    tbl.Rows[0]["upd"] = "1";
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка простановки upd=1 в " + sender, ex);
            }
        }
        /// <summary>
        /// Marks added or modified rows with UPD = "1"; the flag keeps the write from re-entering
        /// this handler through the row change it raises.
        /// </summary>
        private void RowChangedHandler(object sender, EventArgs args)
        {
            if (m_isChangingHandler || !(sender is DataRow)) return;

            try
            {
                DataRow row = sender as DataRow;
                // Unchanged covers rows right after AcceptChanges, so rows are flagged only while
                // they hold pending changes.
                if (row.RowState == DataRowState.Deleted ||
                    row.RowState == DataRowState.Detached ||
                    row.RowState == DataRowState.Unchanged) return;
                if (row.Table.Columns.IndexOf("upd") >= 0)
                {
                    m_isChangingHandler = true;
                    row["UPD"] = "1";
                }
                // Cleared outside the if, so the flag is reset whether or not the table has an
                // "upd" column.
                m_isChangingHandler = false;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка простановки upd=1. ", ex);
            }
        }

        /// <summary>
        /// Runs only when the DataSet has an "alias" table. For every one-to-one relation that is
        /// not empty or filtered, copies the parent table's row-0 parent field into the child field
        /// of each child row; a header link of "-15" becomes the link of every child row.
        /// </summary>
        private void SetRelations()
        {
            if (!m_data.Values.Tables.Contains("alias")) return;
            foreach (DataTable tbl in m_data.Values.Tables)
            {
                if (!m_data.Relations.Contains(tbl.TableName) ||
                  m_data.Relations[tbl.TableName].TableType == Relation.TableTypes.OneToMany ||
                  m_data.Relations[tbl.TableName].IsEmpty ||
                  m_data.Relations[tbl.TableName].TableType == Relation.TableTypes.FilteredOneToOne) continue;
                Relation relation = m_data.Relations[tbl.TableName];
                foreach (DataRow row in tbl.Rows)
                    row[relation.ChildField] = m_data.Values.Tables[relation.ParentTable].Rows[0][relation.ParentField];
            }
        }
        /// <summary>
        /// Reverse of FillForm: pulls each scalar control's content into DocumentData. Grids are
        /// skipped because they are bound to their tables already.
        /// </summary>
        private void GetValuesFromControls()
        {
           #region store data from main form
            foreach (ControlTemplate control in Controls)
            {
                if (control is WTree ||
                    control is WTab ||
                    control is WGridColumn ||
                    control.ThisControl is UltraLabel ||
                    control.ThisControl is UltraGrid ||
                    control.ThisControl is UltraGroupBox) continue;
                ControlContent content = control.GetContent();
                m_data.SetContent(content, control);
            }
            #endregion
            #region reset grids cells
            // Clearing the active cell leaves no grid cell in edit mode after values are read.
            foreach (WGrid webGrid in Controls.DocumentGridsList)
            {
                UltraGrid grid = webGrid.ThisControl as UltraGrid;
                if (grid != null)
                    grid.ActiveCell = null;
            }
            #endregion
        }
        /// <summary>
        /// Returns false, with a debug log, when the DataSet has no header table.
        /// </summary>
        public bool IsHdrTableContains(string columnName)
        {
            if (m_data.Values.Tables.Count <= m_headerIndex)
            {
                ClientLogger.Debug(string.Format("m_headerIndex={0} больше чем число таблиц m_data {1}, документа {2}",
                    m_headerIndex, m_data.Values.Tables.Count, m_link));
                return false;
            }
            return m_data.Values.Tables[m_headerIndex].Columns.Contains(columnName);
        }
        /// <summary>
        /// Returns null when there is no header table, and DBNull.Value when the column, the row or
        /// the value is missing.
        /// </summary>
        public object GetValueFromHdrTable(string fieldName)
        {
            if (m_data.Values.Tables.Count <= m_headerIndex)
            {
                ClientLogger.Debug(string.Format("m_headerIndex={0} больше чем число таблиц m_data {1}, документа {2}",
                    m_headerIndex, m_data.Values.Tables.Count, m_link));
                return null;
            }
            // из документальной структуры с источника кеширования нам нужно получить некоторое значение:
            // если документ серверный, то вернуть «Локальный,Серверный»;
            // если документ локальный, то вернуть «Локальный».
            if (fieldName.Equals("canalitic", StringComparison.InvariantCultureIgnoreCase) && IsCached)
            {
                if (IsNewDocument) return "Локальный";
                return "Локальный,Серверный";
            }

            if (m_data.Values.Tables[m_headerIndex].Columns.Contains(fieldName) &&
                m_data.Values.Tables[m_headerIndex].Rows.Count > 0 &&
                m_data.Values.Tables[m_headerIndex].Rows[0][fieldName] != DBNull.Value)
                return m_data.Values.Tables[m_headerIndex].Rows[0][fieldName];
            return DBNull.Value;
        }
        /// <summary>
        /// возьмем значения из контролов документа, которые будем выводить в DocumentList
        /// </summary>
        public Dictionary<string, object> GetDocumentListValues()
        {
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
            //в ViewFields есть поля, которых нет в EditFields: номер, дата, хлинк и хоб
            //в EditFields есть поля, которых нет в VIewfields: маркер ручного изменения даты
            if (m_schema.ViewFields == null)
            {
                ClientLogger.Error("В схеме не инициализирована информация о полях для списка [m_schema.ViewFields == null]");
                return values;
            }
            // Every column used by the three lookups below must exist in both field tables, or an
            // empty dictionary is returned.
            if (!m_schema.ViewFields.Columns.Contains("obj_code") ||
                !m_schema.ViewFields.Columns.Contains("field_data") ||
                !m_schema.EditFields.Columns.Contains("visible") ||
                !m_schema.EditFields.Columns.Contains("obj_code") ||
                !m_schema.EditFields.Columns.Contains("field_data") ||
                !m_schema.EditFields.Columns.Contains("field_alias"))
            {
                ClientLogger.Error("В схеме отсутствуют необходимые колонки");
                return values;
            }
            // Для получения текущих значений существующих полей:
            //Взять последовательно все описания полей с ViewFields
            //если описание поля есть в EditFields, то имеем информацию по получению значения для ViewFields
            //если нет, то берем логику получения значения из EditFields - есть 3 варианта: прямая колонка, составные поля, колонка из связанной таблицы
            System.Text.RegularExpressions.Regex mathRegEx = new System.Text.RegularExpressions.Regex(@"^.*\+(.*)$");
            string fldAlias = "field_alias";
            string colObjCode = "OBJ_CODE";
            string colFieldData = "FIELD_DATA";
            string colControlSourceEdit = "CONTROLSOURCE_EDIT";
            //Берем поочередно поля из секции view
            foreach (DataRow viewRow in m_schema.ViewFields.Rows)
            {
                string fieldData = viewRow[colFieldData].ToString();  //field_data в view и edit совпадают
                // Case 1: the view field also exists in EditFields, so its value is read from that
                // edit row's table alias.
                DataRow[] rows = m_schema.EditFields.Select(string.Format("{0}='{1}'", colFieldData, fieldData));
                //1) случай прямой колонки
                if (rows.Length > 0)
                {
                    string tableAlias = rows[0][fldAlias].ToString();
                    values.Add(fieldData, m_data.GetValueAsObject(fieldData, tableAlias));
                }
                else
                {
                    //2) случай составного поля
                    string objCode = viewRow[colObjCode].ToString();
                    // Case 2: matched by OBJ_CODE, and the value comes from the edit row's own
                    // field_data, which may differ from the view field name.
                    rows = m_schema.EditFields.Select(string.Format("{0}='{1}'", colObjCode, objCode));
                    if (rows.Length > 0)
                    {
                        string tableAlias = rows[0][fldAlias].ToString();
                        string compFieldData = rows[0][colFieldData].ToString();
                        values.Add(fieldData, m_data.GetValueAsObject(compFieldData, tableAlias));
                    }
                    else
                    {
                        //3) случай колонки из связанной таблицы
                        if (!Misc.IsStringEmpty(viewRow[colControlSourceEdit]))
                        {
                            string controlSource = viewRow[colControlSourceEdit].ToString();
                            if (mathRegEx.IsMatch(controlSource))
                            {
                                controlSource = mathRegEx.Matches(controlSource)[0].Groups[1].Captures[0].Value;
                                controlSource = controlSource.Trim(new char[] { '\"', '.', ' ' });
                            }
                            // Case 3: the reduced control source must itself be an edit field;
                            // otherwise this view field is left out of the result.
                            rows = m_schema.EditFields.Select(string.Format("{0}='{1}'", colFieldData, controlSource));
                            if (rows.Length > 0)
                            {
                                string tableAlias = rows[0][fldAlias].ToString();
                                values.Add(fieldData, m_data.GetValueAsObject(controlSource, tableAlias));
                            }
                        }
                    }
                }
            }
            return values;
        }
        /// <summary>
        /// Writes the value into every header row; a missing header table or column is logged and
        /// nothing changes.
        /// </summary>
        public void SetValueToHdrTable(string fieldName, object value)
        {
            if (m_data.Values.Tables.Count <= m_headerIndex)
            {
                ClientLogger.Debug(string.Format("m_headerIndex={0} больше чем число таблиц m_data {1}, документа {2}", m_headerIndex, m_data.Values.Tables.Count, m_link));
                return;
            }

            if (!m_data.Values.Tables[m_headerIndex].Columns.Contains(fieldName))
            {
                ClientLogger.Error(string.Format("Поле {0} не найдено в таблице hdr [индекс: {1}]", fieldName, m_headerIndex));
                return;
            }
            SetTableColumnValue(m_data.Values.Tables[m_headerIndex], fieldName, value);
        }
        /// <summary>
        /// Replaces only Values from the cache file; schema, relations and controls stay. A null
        /// deserialization result leaves the current values.
        /// </summary>
        public void LoadFromCache()
        {
            if (!IsCached)
            {
                ClientLogger.Debug(string.Format("Документ не найден в кеше [линк: {0}]", m_link));
                MessageBox.Show("Ошибка загрузки документа из кэша", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            ClientLogger.Debug(string.Format("Загружаем документ из кэша [линк: {0}]", m_link));
            DocumentData doc = ObjectSerializer.Deserialize(Path, typeof(DocumentData)) as DocumentData;
            if (doc != null) m_data.Values = doc.Values;
        }
        /// <summary>
        /// When refreshing from controls, stops with a warning before reading them if required
        /// values are missing. AcceptChanges marks all rows unchanged before SetRelations copies
        /// parent keys into child rows.
        /// </summary>
        private bool ApplyDocumentData(bool refreshDataFromControls)
        {
            if (refreshDataFromControls)
            {
                string checkErrorMessage;
                if (!m_controls.CheckRequiredValues(out checkErrorMessage))
                {
                    MessageBox.Show(checkErrorMessage, "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                GetValuesFromControls();
            }
            m_data.Values.AcceptChanges();
            SetRelations();
            return true;
        }
        /// <summary>
        /// Сохраняем документ в кэш
        /// </summary>
        /// <param name="refreshDataFromControls">Перед сохранением перезагрузить значения из контролов</param>
        public bool SaveToLocal(bool refreshDataFromControls)
        {
            try
            {
                if (!ApplyDocumentData(refreshDataFromControls))
                {
                    OnLocalSaved(this, OperationResult.Error);
                    return false;
                }

                if (ManagerParams.isCacheable)
                    ObjectSerializer.Serialize(Path, m_data);

                OnLocalSaved(this, OperationResult.Success);
                return true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка локального сохранения документа", ex);
            }
            OnLocalSaved(this, OperationResult.Error);
            return false;
        }
        public void AddDocumentToList()
        {
            if (m_documentsList == null) return;
            // Tree-view schemas are added through HierarchicalDictionary; other schemas go
            // straight into the list.
            if (HierarchicalDictionary.IsTreeView(m_schema))
                HierarchicalDictionary.AddDocument(m_documentsList, this);
            else
                m_documentsList.AddDocument(this, true);
        }
        /// <summary>
        /// Errors are returned in the result's ErrorText rather than thrown; on success the result
        /// is the one the service returns from SaveDocument.
        /// </summary>
        public SaveDocumentResult SaveToServer()
        {
            SaveDocumentResult sdr = new SaveDocumentResult();
            try
            {
                ClientLogger.Debug(string.Format("Сохраняем документ на сервер [линк: {0}]", m_link));
                ServerGetResult sr = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

                if (sr.Success)
                {
                    string primaryDocSQLSend = "";
                    if (m_schema.IsPrimaryDocumentSchema)
                    {
                        #region Сохраняем первичный документ на файл-сервер
                        // NavigatorLink is read even for primary documents already on the server,
                        // since the link script below needs it.
                        string prnavLink = m_documentsList.NavigatorLink;
                        if (IsNewDocument)
                        {
                            // New primary documents hold the local file path in table 1's
                            // "filename" column; the file must still exist to be uploaded.
                            string currFilename = m_data.Values.Tables[1].Rows[0]["filename"].ToString();
                            if (!File.Exists(currFilename))
                            {
                                sdr.ErrorText = string.Format("Первичный документ {0} не найден.\r\n Возможно он был перемещен или удален.", currFilename);
                                return sdr;
                            }
                            FileInfo fileInfo = new FileInfo(currFilename);

                            // A single Read call may return fewer bytes than the file length.
                            byte[] fileBytes;
                            using (FileStream stream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
                            {
                                fileBytes = new byte[stream.Length];
                                stream.Read(fileBytes, 0, fileBytes.Length);
                            }

                            // The upload gets twice the configured timeout; this setting stays on
                            // the service object for the SaveDocument call that follows.
                            sr.Service.Timeout = 2*SmartClientSettings.ServiceTimeout;

                            ClientLogger.Debug(string.Format("Сохраняем файл на сервер [л линк: {0}, р линк: {1}, путь: {2}, размер: {3}]",
                                Link,
                                prnavLink,
                                fileInfo.FullName,
                                fileBytes.Length));

                            if (SmartClientSettings.CompressPrimary) fileBytes = Zipper.Compress(fileBytes);
                            ServerQueryResult addPrimaryDocResult = sr.Service.AddPrimaryDocument(SmartClientSettings.ConnectionString, fileBytes,
                                fileInfo.Name, SmartClientSettings.CompressPrimary);
                            if (!addPrimaryDocResult.Success)
                            {
                                ClientLogger.Error(string.Format("Ошибка сохранения первичного документа на сервисе. {0}", addPrimaryDocResult.LogMessage));
                                sdr.ErrorText = addPrimaryDocResult.LogMessage;
                                return sdr;
                            }

                            // After upload, "filename" keeps only the short name and "path" takes
                            // the value returned by the service; accepting changes on table 1
                            // clears their modified state.
                            m_data.Values.Tables[1].Rows[0]["filename"] = fileInfo.Name;
                            m_data.Values.Tables[1].Rows[0]["path"] = addPrimaryDocResult.Data as string;
                            m_data.Values.Tables[1].AcceptChanges();

                            AddDocumentToList();
                        }

                        //теперь нам нужно добавить основное поле связи в таблицу
                        int navigatorLink;
                        // A non-integer navigator link gives SQL NULL; "42" produces INSERT ...
                        // values (42) into the #docsdocs temporary table.
                        string navigatorLinkValue = int.TryParse(prnavLink, out navigatorLink) ? navigatorLink.ToString() : "NULL";
                        primaryDocSQLSend = string.Format("CREATE TABLE #docsdocs ([LINK] Int) INSERT INTO #docsdocs ([LINK]) values ({0})", navigatorLinkValue);
                        #endregion
                    }

                    // Create scripts come before insert scripts, each on its own line, and the
                    // primary-document script is appended last to form one batch.
                    StringBuilder sqlScripts = new StringBuilder();
                    foreach (string sqlCreate in m_data.SQLScriptsCreate)
                    {
                        sqlScripts.AppendLine(sqlCreate);
                    }

                    foreach (string sqlInsert in m_data.SQLScriptsInsert)
                    {
                        sqlScripts.AppendLine(sqlInsert);
                    }

                    string sqlStatement = sqlScripts + primaryDocSQLSend;

                    sdr = sr.Service.SaveDocument(SmartClientSettings.ConnectionString, m_schema.ObjectProperties.Code, sqlStatement, true);
                }
                else
                {
                    sdr.ErrorText = sr.UserMessage;
                }
                // When the control result's State is below 2, an empty returned Link is logged as
                // not saved; other outcomes log the returned link.
                if (sdr.ControlDocumentResult != null &&
                    sdr.ControlDocumentResult.State < 2)
                {
                    if (Misc.IsStringEmpty(sdr.Link))
                        ClientLogger.Error(string.Format("Документ {0} не сохранен. Возвращенный линк == null. ", Schema.ObjectProperties.Code));
                    else
                        ClientLogger.Debug(string.Format("Документ сохранен [реальный линк: {0}]", sdr.Link));
                }
                else
                {
                    ClientLogger.Debug(string.Format("Документ сохранен [реальный линк: {0}]", sdr.Link));
                }
            }
            catch (System.Web.Services.Protocols.SoapException x)
            {
                ClientLogger.Error("SoapException", x);
                sdr.ErrorText = x.Message;
            }
            catch (System.Net.WebException x)
            {
                ClientLogger.Error("WebException", x);
                sdr.ErrorText = x.Message;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Exception", ex);
                sdr.ErrorText = ex.Message;
            }
            return sdr;
        }
        /// <summary>
        /// Throws FileNotFoundException when the document is not cached; a failed delete is logged,
        /// shown with the document number when it has one, and returns false.
        /// </summary>
        public bool DeleteFromCache()
        {
            if (!IsCached)
                throw new FileNotFoundException(string.Format("Документ [link: {0}] не кэширован.", m_link), Path);
            ClientLogger.Debug(string.Format("Удаляем документ [link: {0}] из кэша [{1}]", m_link, Path));
            try
            {
                File.Delete(Path);
                return true;
            } catch(Exception e)
            {
                ClientLogger.Error(string.Format("Не удалось удалить документ [link: {0}] из кэша.]", Link), e);
                StringBuilder msg = new StringBuilder();
                msg.Append("Ошибка удаления локального документа");
                if (!Misc.IsStringEmpty(Number))
                    msg.AppendFormat(" № {0}", Number);
                msg.AppendFormat(". {0}", e.Message);

                MessageBox.Show(msg.ToString(), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        /// <summary>
        /// Requires the schema's RemoveObjectMethodSQL; without it a failed result is returned and
        /// no service call is made. The connection string comes from the manager parameters set in
        /// InitManagerParams.
        /// </summary>
        public ServerResult DeleteFromServer()
        {
            ClientLogger.Debug(string.Format("Удаляем документ {0} [link: {1}] с сервера", Schema.ObjectProperties.Code, m_link));
            try
            {

                if (Misc.IsStringEmpty(m_schema.RemoveObjectMethodSQL))
                {
                    ClientLogger.Error(string.Format("Не задано значение RemoveObjectMethodSQL для {0}", Schema.ObjectProperties.Code));
                    return ServiceWrapper.GetResultObject(null, false, "Не задано значение RemoveObjectMethodSQL", "");
                }

                ServerGetResult res = ServiceWrapper.GetService(m_objectManagerParams.connectionString);
                if (!res.Success) return res;
                return res.Service.DeleteDocument(m_objectManagerParams.connectionString, m_schema.ObjectProperties.Link, m_link, m_schema.RemoveObjectMethodSQL);
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка при удалении документа [link: {0}] с сервера", Link), ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }
        /// <summary>
        /// Order: tree-view preparation, cache removal, a recheck that the file is gone, then for
        /// server documents a confirmation and a server delete. A new document ends after the cache
        /// step.
        /// </summary>
        public bool Delete()
        {
            if (HierarchicalDictionary.IsTreeView(m_schema) &&
                !HierarchicalDictionary.PrepareDelete(m_documentsList, Schema.CloseCode, m_link))
                return false;

            if (IsCached) DeleteFromCache();
            //если не удалили, то прерываем операцию
            if (IsCached)
            {
                ClientLogger.Error("Ошибка удаления документа из кэша. После DeleteFromCache имеем IsCached==true");
                MessageBox.Show("Не удалось удалить локальный документ.","Ошибка",MessageBoxButtons.OK,MessageBoxIcon.Error);
                return false;
            }
            //нулевой документ надо только из кэша удалить (иначе глюки будут, например в файлах)
            if (IsNewDocument) return true;
            DialogResult dr = MessageBox.Show("Документ находится на сервере, удалить?", "Сообщение.", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr != DialogResult.Yes) return false;

            ServerResult result = DeleteFromServer();
            // A true result from Utils.ShowErrMsg means an error message was shown, so the delete
            // reports false.
            if (Utils.ShowErrMsg(result, "Ошибка удаления документа. ")) return false;
            return true;
        }
        #endregion
        #region Ractivator
        /// <summary>
        /// Rebuilt by InitNewDocument, so after a copy changes Link the cache file name follows the
        /// new link.
        /// </summary>
        private void InitManagerParams()
        {
            m_objectManagerParams = new ObjectManagerParams();
            m_objectManagerParams.connectionString = SmartClientSettings.ConnectionString;
            m_objectManagerParams.fileName = GetDocumentPath(m_schema.ObjectProperties.Code, m_link);
        }

        public void LoadFromServerAsync()
        {
            ClientLogger.Debug(string.Format("Загружаем документ {0} линк:{1} с сервера", m_schema.ObjectProperties.Code, m_link));
            
            //анализируем механизм кэширования
            string cachePath = GetDocumentPath(m_schema.ObjectProperties.Code, m_link);

            // The cache path and the code and link arguments are what GetFromFileCache and
            // GetFromWebService read when ObjectManager calls back.
            m_objectManagerParams.fileName = cachePath;
            m_objectManagerParams.isDownloadForced = false;
            m_objectManagerParams.operationArguments = new string[] { m_schema.ObjectProperties.Code, m_link };

            ObjectManager manager = ObjectManager.PrepareManager(this);
            // A null manager is treated as cancellation and reported through Loaded with Canceled.
            if (manager == null)
            {
                ClientLogger.Debug("Загрузка документа отменена пользователем");
                OnLoaded(OperationResult.Canceled);
                return;
            }
            manager.ObjectRecieved += BwLoadFromServer_RunWorkerCompleted;
            manager.GetManagedAsync();
        }

        /// <summary>
        /// Only the values DataSet is taken from the received data; a null or wrong type is
        /// reported as Error.
        /// </summary>
        private void BwLoadFromServer_RunWorkerCompleted(IManagableObject managable, object data)
        {
            DocumentData doc = data as DocumentData;
            if (doc == null)
            {
                ClientLogger.Error("Ошибка асинхронного получения документа с сервера. doc == null");
                OnLoaded(OperationResult.Error);
                return;
            }
            m_data.Values = doc.Values;

            OnLoaded(OperationResult.Success);
        }
        private void OnLoaded(OperationResult result)
        {
            if (Loaded != null)
                Loaded(this, result);
        }
        #endregion
        #region Copyers
        /// <summary>
        /// Генерим псевдолинк
        /// </summary>
        /// <param name="shortLink">Короткий линк</param>
        /// <returns>Псевдолинк</returns>
        static string GetPseudoLink(bool shortLink)
        {
            DateTime d = DateTime.Now;
            string link;
            if (shortLink)
                link = string.Format("-{0}", d.Ticks % 32000);
            else
                link = string.Format("-{0}", d.Ticks % 1000000000);

            return link;
        }
        private void OnCopied(OperationResult result)
        {
            if (Copied != null)
                Copied(this, result);
        }
        /// <summary>
        /// Lets the draft copy be passed as sender instead of this document.
        /// </summary>
        private void OnCopied(Document doc, OperationResult result)
        {
            if (Copied != null)
                Copied(doc, result);
        }
        private void OnLocalSaved(Document doc, OperationResult result)
        {
            if (LocalSaved != null)
                LocalSaved(doc, result);
        }
        /// <summary>
        /// Асинхронное копирование в существующий (то есть скидываем с сервера, меняем линк и схему)
        /// </summary>
        public bool CopyAsync()
        {
            ClientLogger.Debug(string.Format("Копируем документ {0} линк:{1}", m_schema.ObjectProperties.Code, m_link));

            if (!IsCached)
            {
                m_cachedBeforeCopy = false;
                Loaded += DocumentCopyLoaded;
                LoadFromServerAsync();
            }
            else
            {
                m_cachedBeforeCopy = true;
                DocumentCopyLoaded(null, OperationResult.Success);
            }
            return m_cachedBeforeCopy;
        }
        /// <summary>
        /// LoadFromCache reads the file at Path, so after a server load it relies on that file
        /// being there; the file is deleted when it was not cached before the copy.
        /// </summary>
        private void DocumentCopyLoaded(object sender, OperationResult result)
        {
            if (result != OperationResult.Success)
            {
                OnCopied(result);
                return;
            }
            LoadFromCache();
            if (!m_cachedBeforeCopy) DeleteFromCache();
            // The link changes before InitNewDocument because that method writes header fields
            // only for links containing "-"; it also points the manager parameters at the new
            // cache path.
            Link = GetPseudoLink(m_schema.IsPrimaryDocumentSchema);
            InitNewDocument();
            InitCopy();

            //applying data of document copy to datatable
            ApplyDocumentData(false);
            OnCopied(OperationResult.Success);
        }

        /// <summary>
        /// Negates keys, blanks the number and sets row_id to DBNull in every table, so the copy
        /// gets new identifiers when saved.
        /// </summary>
        private void InitCopy()
        {
            NegativizeKeyValues();
            SetValueToHdrTable("number", string.Empty);
            foreach (DataTable tbl in m_data.Values.Tables)
                SetTableColumnValue(tbl, "row_id", null);
        }
        private static void SetTableColumnValue(DataTable table, string columnName, object value)
        {
            if (table == null) return;
            if (!table.Columns.Contains(columnName)) return;
            // Null is stored as DBNull.Value; a null table or a missing column changes nothing.
            if (value == null) value = DBNull.Value;
            foreach (DataRow row in table.Rows)
                row[columnName] = value;
        }

        /// <summary>
        /// Needs at least one relation with a named child table; the value itself is cleared in the
        /// header's date_exec column.
        /// </summary>
        public void ClearDateExec()
        {
            if (m_data.Relations.Count == 0) return;

            string tableName = m_data.Relations[0].ChildTable;
            if (Misc.IsStringEmpty(tableName))
            {
                ClientLogger.Error("Дата проводки не найдена");
                return;
            }
            SetValueToHdrTable("date_exec", DBNull.Value);
        }
        /// <summary>
        /// Replaces oldValue with newValue in child fields of every relation whose parent is this
        /// table and field, and recurses first so grandchild rows keyed by that child field are
        /// updated too. With hdr.link "15", child rows where link = '15' get "-15".
        /// </summary>
        private void NegativizeRelatedFields(string table, string field, string oldValue, string newValue)
        {
            foreach (Relation relation in m_data.Relations)
            {
                if (!Misc.IsStringEmpty(relation.ParentTable) &&
                    !Misc.IsStringEmpty(relation.ParentField) &&
                    relation.ParentTable.Equals(table, StringComparison.InvariantCultureIgnoreCase) &&
                    relation.ParentField.Equals(field, StringComparison.InvariantCultureIgnoreCase))
                {
                    DataTable childTable = Data.Values.Tables[relation.ChildTable];
                    DataRow[] rows = childTable.Select(string.Format("{0} = '{1}'", relation.ChildField, oldValue));
                    foreach (DataRow row in rows)
                    {
                        NegativizeRelatedFields(relation.ChildTable, relation.ChildField, oldValue, newValue);

                        row[relation.ChildField] = newValue;
                    }
                }
            }
        }
        /// <summary>
        /// For each relation, prefixes "-" to child key values and to parent field values, pushing
        /// each change into related child fields. Values already starting with "-" are left, so
        /// "-15" never becomes "--15".
        /// </summary>
        private void NegativizeKeyValues()
        {
            foreach (Relation relation in m_data.Relations)
            {
                DataTable ptable = null, ctable = null;
                if (!Misc.IsStringEmpty(relation.ParentTable))
                    ptable = Data.Values.Tables[relation.ParentTable];
                if (!Misc.IsStringEmpty(relation.ChildTable))
                    ctable = Data.Values.Tables[relation.ChildTable];
                if (ctable == null) continue;
                //отрицательные значения ключей в дочерних таблицах
                foreach (DataRow crow in ctable.Rows)
                {
                    // A null child key becomes an empty string and so is written as "-"; empty
                    // parent values are skipped below.
                    string oldValue = crow[relation.KeyField] != null && crow[relation.KeyField] != DBNull.Value ? crow[relation.KeyField].ToString() : "";
                    if (oldValue.StartsWith("-")) continue;
                    string newValue = string.Format("-{0}", oldValue);
                    crow[relation.KeyField] = newValue;
                    NegativizeRelatedFields(relation.ChildTable, relation.KeyField, oldValue, newValue);
                }
                if (ptable == null) continue;
                //отрицательные значения ссылок в родит таблицах
                foreach (DataRow prow in ptable.Rows)
                {
                    string oldValue = prow[relation.ParentField] != null && prow[relation.ParentField] != DBNull.Value ? prow[relation.ParentField].ToString() : "";
                    if (Misc.IsStringEmpty(oldValue) || oldValue.StartsWith("-")) continue;
                    string newValue = string.Format("-{0}", oldValue);
                    NegativizeRelatedFields(relation.ParentTable, relation.ParentField, oldValue, newValue);
                    prow[relation.ParentField] = newValue;
                }
            }
        }
        /// <summary>
        /// Асинхронное копирование в черновики
        /// </summary>
        public bool CopyToDraftAsync()
        {
            ClientLogger.Debug(string.Format("Копируем документ {0} линк: {1} в черновики", m_schema.ObjectProperties.Code, m_link));

            //копирование в черновики разрешено только для реально введенных документов
            if (Utils.IsDraftSchema(m_schema)) return false;

            if (!IsCached)
            {
                m_cachedBeforeCopy = false;
                Loaded += CopyToDraftDocumentLoaded;
                LoadFromServerAsync();
            }
            else
            {
                m_cachedBeforeCopy = true;
                CopyToDraftDocumentLoaded(null, OperationResult.Success);
            }
            return true;
        }
        private void CopyToDraftDocumentLoaded(object sender, OperationResult result)
        {
            // Unsubscribes first so later loads of this document do not start another draft copy.
            Loaded -= CopyToDraftDocumentLoaded;
            if (result != OperationResult.Success)
            {
                OnCopied(result);
                return;
            }
            LoadFromCache();
            //если загрузка шла с сервера, удаляем полученный документ, иначе просто копируем документ в черновики
            if (!m_cachedBeforeCopy) DeleteFromCache();
            try
            {
                string fullCode = Schema.ObjectProperties.Code;
                // The draft schema code prefixes "T" to the second "_" segment: "DOC_123_X"
                // becomes "DOC_T123_X"; a code with no "_" reports Error.
                string[] codes = fullCode.Split('_');
                if (codes.Length < 2)
                {
                    OnCopied(OperationResult.Error);
                    return;
                }
                codes[1] = string.Format("T{0}", codes[1]);
                string tDocCode = string.Join("_", codes);

                ObjectManager tManager = ObjectManager.PrepareManager(DocumentSchema.PrepareSchema(tDocCode));

                if (tManager == null)
                {
                    OnCopied(OperationResult.Error);
                    return;
                }

                tManager.ObjectRecieved += DraftSchemaLoadComplete;
                tManager.GetManagedAsync();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка копирования документа в черновики", ex);
                OnCopied(OperationResult.Error);
            }
        }
        /// <summary>
        /// Builds a new draft document from the loaded draft schema and copies this document's
        /// tables into it by table and column name, then saves it locally and raises Copied with
        /// the draft as sender.
        /// </summary>
        private void DraftSchemaLoadComplete(IManagableObject managable, object result)
        {
            try
            {
                DocumentSchema draftSchema = managable as DocumentSchema;
                if (draftSchema == null)
                {
                    ClientLogger.Error("Ошибка получения схемы черновика draftSchema == null");
                    OnCopied(OperationResult.Error);
                    return;
                }

                // Link "0" makes the constructor assign a free pseudo link and initialize the
                // header, including its "object" value.
                Document doc = new Document(draftSchema, "0", null);
                doc.Data.SetRelationHandlers();
                // The draft's own object value is kept because copying the header columns
                // overwrites it; it is put back after InitCopy.
                object objectValue = doc.GetValueFromHdrTable("OBJECT");

                foreach (DataTable tbl in m_data.Values.Tables)
                {
                    if (tbl.TableName == "alias") continue;
                    if (!doc.Data.Values.Tables.Contains(tbl.TableName)) continue;

                    DataTable tblDest = doc.Data.Values.Tables[tbl.TableName];
                    List<DataColumn> fields = new List<DataColumn>();
                    //первой колонкой всегда идет link - убираем ее, так как это стандартная практика, что она подставляется автоматом
                    foreach (DataColumn col in tbl.Columns)
                    {
                        if (!col.ColumnName.Equals("link", StringComparison.InvariantCultureIgnoreCase) &&
                            tblDest.Columns.Contains(col.ColumnName))
                            fields.Add(col);
                    }

                    // Rows are matched by position: with 3 source rows and 1 draft row, row 0 is
                    // overwritten and rows 1 and 2 are added.
                    for (int i = 0; i < tbl.Rows.Count; i++)
                    {
                        DataRow row = tbl.Rows[i];
                        if (i < tblDest.Rows.Count)
                        {
                            foreach (DataColumn fld in fields)
                                tblDest.Rows[i][fld.ColumnName] = row[fld];
                        }
                        else
                        {
                            DataRow newRow = tblDest.NewRow();
                            foreach (DataColumn fld in fields)
                            {
                                // Values Misc.IsStringEmpty treats as empty are stored as DBNull
                                // in new rows.
                                if (Misc.IsStringEmpty(row[fld]))
                                    newRow[fld.ColumnName] = DBNull.Value;
                                else
                                    newRow[fld.ColumnName] = row[fld];
                            }
                            tblDest.Rows.Add(newRow);
                        }
                    }
                }

                doc.InitCopy();
                doc.SetValueToHdrTable("object", objectValue);
                doc.ClearDateExec();

                // Saves without reading controls, since the draft has none drawn.
                doc.SaveToLocal(false);

                OnCopied(doc, OperationResult.Success);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка получения черновика-копии документа", ex);
                OnCopied(OperationResult.Error);
            }
        }
        #endregion
        #region TabOrder
        /// <summary>
        /// Numbers tab stops from 0 in the order set by TabOrderComparer. Grid columns and tabs are
        /// left out, zero-size controls lose TabStop, and the parent of the first tab page joins as
        /// one stop.
        /// </summary>
        public void BuildTabOrder()
        {
            TabOrderComparer tabOrderComparer = new TabOrderComparer();
            List<Control> helpControlList = new List<Control>();

            foreach (ControlTemplate control in m_controls)
            {
                if (control is WGridColumn ||
                    control is WTab) continue;
                if (control.ThisControl == null ||
                    control.ThisControl.Width == 0 ||
                    control.ThisControl.Height == 0)
                {
                    if (control.ThisControl != null)
                        control.ThisControl.TabStop = false;
                    continue;
                };
                helpControlList.Add(control.ThisControl);
            }

            if (m_controls.DocumentTabsList.Count > 0)
            {
                Control ContentContainer = m_controls.DocumentTabsList[0].ThisControl.Parent;
                helpControlList.Add(ContentContainer);
            }
            #region to controls
            helpControlList.Sort(tabOrderComparer);

            for (int i = 0; i < helpControlList.Count; i++)
                helpControlList[i].TabIndex = i;
            #endregion
        }
        #endregion
        /// <summary>
        /// Releases every control; does nothing before the first Draw has built them.
        /// </summary>
        public void Close()
        {
            if (m_controls == null) return;
            foreach (ControlTemplate control in m_controls)
                control.Release();
        }
        #region Alias
        /// <summary>
        /// Поиск объекта аliаs
        /// </summary>
        /// <returns>Документ</returns>
        private Document PrepareAliasDoc()
        {
            DocumentSchema aliasSchema = DocumentSchema.PrepareSchema(m_aliasCallParams[1]);

            ObjectManager aliasManager = ObjectManager.PrepareManager(aliasSchema);
            if (aliasManager == null) return null;
            // Loads the alias schema synchronously before the document is built from it.
            if (aliasManager.GetManagedObject() == null) return null;
            
            Document aliasDoc = new Document(aliasSchema, "0", null);
            string[] alias = m_aliasCallParams[4].Split(',');
            string[] fields = m_aliasCallParams[5].Split(',');
            if (alias.Length == fields.Length)
            {
                for (int i = 0; i < alias.Length; i++)
                {
                    string[] objCfld = fields[i].Split('.');
                    // Entries without exactly one dot are skipped.
                    if (objCfld.Length == 2)
                        aliasDoc.Data.SetValueAsObject(objCfld[1], objCfld[0], Controls.GetControlValueByObjCode(alias[i]));
                }
            }
            else
                ClientLogger.Error(string.Format("Число контролов источников[{0}], не равно числу полей примеников {1}", m_aliasCallParams[4], m_aliasCallParams[5]));

            // Alias documents are not cached, so saving them only raises LocalSaved, which writes
            // their values back into this document.
            aliasDoc.ManagerParams.isCacheable = false;
            aliasDoc.LocalSaved += AfterLocalSavedAlias;
            return aliasDoc;
        }
        /// <summary>
        /// Тут уже заполняем строку переданными значениями
        /// </summary>
        private void AfterLocalSavedAlias(object savedDoc, OperationResult result)
        {
            try
            {
                Document doc = savedDoc as Document;
                if (doc == null)
                {
                    ClientLogger.Error("Ошибка сохранения alias. Doc == null");
                    return;
                }
                UltraGridRow row = doc.Parent as UltraGridRow;
                if (row == null)
                {
                    WGrid grid = Controls[m_aliasCallParams[0]] as WGrid;
                    if (grid == null)
                    {
                        ClientLogger.Error(string.Format("Не найден грид {0} для сохранения alias'a", m_aliasCallParams[0]));
                        return;
                    }
                    row = grid.AddRow();
                }
                string[] sourceTable = m_aliasCallParams[2].Split(',');
                string[] destinationTable = m_aliasCallParams[3].Split(',');
                if (sourceTable.Length != destinationTable.Length)
                {
                    ClientLogger.Error(string.Format("Число таблиц источника [{0}] не равно числу таблиц приемника [{1}]",
                        m_aliasCallParams[2], m_aliasCallParams[3]));
                    return;
                }
                DataRowView dataRowView = row.ListObject as DataRowView;
                if (dataRowView != null)
                    for (int i = 0; i < destinationTable.Length; i++)
                    {
                        DataTable sTable = doc.Data.Values.Tables[sourceTable[i]];
                        if (sTable.Rows.Count == 0) continue;
                        DataTable fTable = Data.Values.Tables[destinationTable[i]];
                        DataRow fRow;
                        if (dataRowView.Row.Table == fTable)
                            fRow = dataRowView.Row;
                        else
                            fRow = fTable.Rows[0];
                        foreach (DataColumn column in fRow.Table.Columns)
                        {
                            if (sTable.Columns.Contains(column.ColumnName))
                            {
                                fRow[column] = sTable.Rows[0][column.ColumnName];
                            }
                        }
                    }
                // Links the alias document and the row both ways, so EditDocAlias reuses this
                // document and a later save updates the same row.
                doc.Parent = row;
                row.Tag = doc;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка редактирования Alias документа", ex);
            }
        }
        /// <summary>
        /// Opens the alias form without waiting; the new grid row is created only when that
        /// document is saved.
        /// </summary>
        public void AddDocAlias(string[] callParams)
        {
            try
            {
                m_aliasCallParams = callParams;
                Document aliasDoc = PrepareAliasDoc();
                if (aliasDoc == null)
                {
                    ClientLogger.Error("Не удалось создать документ-alias");
                    MessageBox.Show("Ошибка открытия документа", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                FormEdit formAlias = new FormEdit(aliasDoc);
                formAlias.Show();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка добавления нового счета в alias", ex);
            }
        }
        /// <summary>
        /// Edits the alias behind the active row of grid [0], reusing the document stored in its
        /// Tag. Otherwise a new alias document is built and prefilled from the row before the form
        /// opens.
        /// </summary>
        public void EditDocAlias(string[] callParams)
        {
            try
            {
                WGrid grid = Controls[callParams[0]] as WGrid;
                if (grid == null)
                {
                    ClientLogger.Error(string.Format("Не найден грид {0} для редактирования alias'a", callParams[0]));
                    return;
                }
                UltraGrid gridObj = grid.ThisControl as UltraGrid;
                if (gridObj == null || gridObj.IsDisposed)
                {
                    ClientLogger.Error("Grid == null или Disposed");
                    return;
                }
                UltraGridRow row = gridObj.ActiveRow;
                if (row == null) return;
                m_aliasCallParams = callParams;
                Document aliasDoc = row.Tag as Document;
                if (aliasDoc == null)
                {
                    aliasDoc = PrepareAliasDoc();
                    if (aliasDoc == null)
                    {
                        ClientLogger.Error("Не удалось создать документ-alias");
                        return;
                    }
                    // Setting Parent before the form opens makes the later save write back into
                    // this row instead of adding one.
                    aliasDoc.Parent = row;
                    DataRowView dataRowView = row.ListObject as DataRowView;
                    if (dataRowView != null)
                    {
                        // Tables named in [2] are filled in the alias document. When the [3]
                        // table's name matches the grid row's table, values come from the grid
                        // row; otherwise from that table's row 0.
                        string[] sourceTable = m_aliasCallParams[3].Split(',');
                        string[] destinationTable = m_aliasCallParams[2].Split(',');
                        for (int i = 0; i < destinationTable.Length; i++)
                        {
                            DataTable fTable = aliasDoc.Data.Values.Tables[destinationTable[i]];
                            if (fTable.Rows.Count == 0) continue;
                            DataTable sTable = aliasDoc.Data.Values.Tables[sourceTable[i]];
                            bool sameTable = dataRowView.Row.Table.TableName == sTable.TableName;
                            DataRow sRow;
                            if (sameTable)
                                sRow = dataRowView.Row;
                            else
                                sRow = sTable.Rows[0];
                            foreach (DataColumn column in fTable.Columns)
                            {
                                if (sameTable && dataRowView.Row.Table.Columns.Contains(column.ColumnName))
                                    fTable.Rows[0][column.ColumnName] = dataRowView[column.ColumnName];
                                else if (sRow.Table.Columns.Contains(column.ColumnName))
                                    fTable.Rows[0][column.ColumnName] = sRow[column.ColumnName];
                            }
                        }
                    }
                }
                FormEdit formAlias = new FormEdit(aliasDoc);
                formAlias.Show();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка редактирования счета в alias", ex);
            }
        }
        #endregion
        #region AddAtt
        /// <summary>
        /// Вызов доп. атрибутов документов
        /// </summary>
        /// <param name="alias">Номер источника, например 0,1..</param>
        /// <param name="cCode">Код контрола, на котором вызвали атрибут</param>
        public void SetAddAttr(string alias, string cCode)
        {
            try
            {
                int store;
                if (!int.TryParse(alias, out store))
                {
                    ClientLogger.Error(string.Format("Неверный формат номера алиаса {0}", alias));
                    throw new Exception("Неверные параметры вызова");
                }
                if (Misc.IsStringEmpty(cCode))
                {
                    ClientLogger.Error("Пустой код контрола");
                    throw new Exception("Неверные параметры вызова");
                }
                // A code ending in "_h" names the control without that suffix and uses its Value;
                // other codes use the control's Text. "acc_h" reads control "acc".
                bool isCCode = cCode.EndsWith("_h", StringComparison.InvariantCultureIgnoreCase);
                string temp = cCode;
                if (isCCode) temp = cCode.Substring(0, cCode.Length - 2);

                ControlTemplate control = Controls[temp];
                if (control == null)
                {
                    ClientLogger.Error(string.Format("Не найден контрол{0}", temp));
                    throw new Exception("Неверные параметры вызова");
                }
                object par = isCCode ? control.Value : control.Text;
                // An empty value ends the call without contacting the service.
                if (Misc.IsStringEmpty(par)) return;

                ServerGetResult sr = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (!sr.Success) return;
                ServerQueryResult qr = sr.Service.SetAddAttr(SmartClientSettings.ConnectionString, par.ToString());
                if (!qr.Success)
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при получении выборки. {0}", qr.LogMessage));
                    return;
                }
                if (qr.Data == null)
                {
                    ClientLogger.Debug("Сервис не вернул выборку данных");
                    return;
                }
                DataTable tbl = Utils.UnPackData<DataTable>(qr.Data as byte[]);
                DataRow row = tbl.Rows[0];
                DataTable destinationTable = Data.Values.Tables[store];
                foreach (DataColumn col in row.Table.Columns)
                {
                    if (destinationTable.Columns.IndexOf(col.ColumnName) >= 0)
                        destinationTable.Rows[0][col.ColumnName] = row[col];
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка вызова SetAddAttr", ex);
            }
        }
        #endregion
        #region IManager methods
        public ObjectManagerParams ManagerParams
        {
            get
            {
                return m_objectManagerParams;
            }
        }
        /// <summary>
        /// Errors and empty results both return null instead of throwing, so the caller can fall
        /// back to another source.
        /// </summary>
        public object GetFromFileCache()
        {
            ClientLogger.Debug(string.Format("Пытаемся загрузить докукмент из кэша [{0}].", m_objectManagerParams.fileName));
            try
            {
                DocumentData doc = ObjectSerializer.Deserialize(m_objectManagerParams.fileName, typeof(DocumentData)) as DocumentData;
                ClientLogger.Debug(string.Format("Документ загружен из кэша.", new object[] { }));
                if (doc == null)
                {
                    ClientLogger.Debug(string.Format("Документ загружен, но пуст, возвращаем null.", new object[] { }));
                    return null;
                }
                return doc;
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка при загрузке документа из кэша, возвращаем null [{0}].", m_objectManagerParams.fileName), ex);
                return null;
            }
        }
        
        /// <summary>
        /// Reads the code and link from operationArguments set by LoadFromServerAsync. A failed
        /// service result returns null, while exceptions are logged and rethrown.
        /// </summary>
        public object GetFromWebService(SyroNix service)
        {
            ClientLogger.Debug(string.Format("Пытаемся загрузить документ через сервис [{0}]", ManagerParams));
            try
            {
                ServerResult res = service.GetDocumentValues
                    (
                        m_objectManagerParams.connectionString,
                        m_objectManagerParams.operationArguments[0],
                        m_objectManagerParams.operationArguments[1]
                    );
                if (!res.Success)
                {
                    ClientLogger.Debug(string.Format("Ошибка на сервисе при получении документа. {0}", res.LogMessage));
                    return null;
                }
                DocumentData doc = new DocumentData();
                // The service result is cast to ServerQueryResult to reach the packed DataSet
                // bytes.
                doc.Values = Utils.UnPackData<DataSet>((res as ServerQueryResult).Data as byte[]);
                ClientLogger.Debug("Документ загружен.");
                return doc;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка загрузки документа, возвращаем null.", ex);
                throw;
            }
        }
        #endregion
    }
}
