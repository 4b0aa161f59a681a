/*
 * Hosts one document: draws it into the single tab, builds a toolbar, then fills a new document or
 * loads an existing one in the background, and tracks edits so closing can ask to save. The
 * constructors prepare the document and the form limits, and the Load handler draws the document
 * and subscribes to its events. An InitialDocument gets only Save and Exit buttons and loads at
 * once. Any other document first loads its toolbar asynchronously, and ToolbarLoadComplete then
 * fills or loads it. For server documents, saving and the save prompt stay off until a background
 * check allows changes. Toolbar and document tool clicks run plugins whose arguments come from
 * ArgResolver.
 */
using System;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDataSource;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;

using System.Windows.Forms;
using System.Drawing;

using VALSANO.Web.SmartBudget.Classes;
using ToolBarManager = VALSANO.Web.SmartBudget.Classes.ToolBarManager;
using VALSANO.Web.SmartBudget.DocumentClasses;
using Document = VALSANO.Web.SmartBudget.DocumentClasses.Document;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.Service;
using ObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;

using System.Deployment.Application;

using System.Diagnostics;
using System.ComponentModel;


using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Excel;

using System.Drawing.Printing;
using System.Security.Policy;
using System.Security.Permissions;
using System.Resources;



namespace VALSANO.Web.SmartBudget.Forms
{
	public partial class FormDocument : BaseMDIChildForm
	{
		/// <summary>
		/// Key of the save tool. SetSaveState and SetSavePlugin look it up by this key and do
		/// nothing when the toolbar has no such tool, and ExecuteSave runs the plugin bound to it.
		/// </summary>
		private const string BUTTON_SAVE = "BUTTON_SAVE";
		
		/// <summary>
		/// Set by every constructor. The first constructor rejects null, and the others create the
		/// document themselves.
		/// </summary>
		readonly Document m_doc = null;
		/// <summary>
		/// Copied into m_askForSave on every document change, so while it is false edits never
		/// trigger the save prompt. SetToolbarState clears it, and it comes back only when the
		/// server check passes.
		/// </summary>
		private bool m_allowAskForSave = true;
		/// <summary>
		/// Worker of the current toolbar load, document load or initial save, kept so closing can
		/// cancel it; each completion handler sets it back to null.
		/// </summary>
		private BackgroundWorker m_currentWorker = null;
	    private StatusBarManager m_statusmanager = null;
        /// <summary>
        /// True when the document is an InitialDocument, which means a Save/Exit toolbar, no saved
        /// bounds and saving through SaveInitial; set in the Load handler.
        /// </summary>
        private bool m_basicButtons = false;
        /// <summary>
        /// Records that LoadDocumentAsync switched the document's IsCacheable off for the load, so
        /// DocumentLoadComplete switches it back on.
        /// </summary>
        private bool m_isCacheable = false;
	    /// <summary>
	    /// True while the server modify check is pending or after it failed; closing then returns
	    /// at once, with no data update, prompt, bounds save or worker cancel.
	    /// </summary>
	    private bool m_saveBlocked = false;

        //Нужно спрашвать о сохранении или нет!
        private bool m_askForSave = false;
        /// <summary>
        /// Name/value pairs from the document's ToolClicked event, which ResolveCallArgument
        /// prefers over the built-in values; every toolbar click resets them to null.
        /// </summary>
        private object[][] m_customArgs = null;

		#region Конструкторы

		/// <summary>
		/// showDialog goes to the base form and also decides whether the form shows in the taskbar.
		/// The null check runs before any controls are built, and Init runs only on a document not
		/// yet initialized.
		/// </summary>
		public FormDocument(Document doc, bool showDialog)
            : base(showDialog)
		{
			if (doc == null) throw new ArgumentNullException("doc", "Не инициализирован документ.");
			
			InitializeComponent();
			m_doc = doc;
		    LoadPosition(doc.Schema.ObjectCode);

		    if (!doc.Initialized) doc.Init();
            this.ShowInTaskbar = showDialog;
		    SetFormParams();
		}

		/// <summary>
		/// Opens an existing document in the non-dialog mode.
		/// </summary>
		public FormDocument(Document doc)
            : this(doc, false)
		{
		}

        /// <summary>
        /// Creates a document with link "0" for the schema and list and always initializes it.
        /// </summary>
        public FormDocument(IDocumentSchema schema, IDocumentList docList)
		{
			InitializeComponent();

            // Documet схемы -> документ
            this.m_doc = new Document(schema, "0", docList);

            //!!! инициализируем форму позицией формы для соответствующего объекта
            LoadPosition(this.m_doc.Schema.ObjectCode);

            this.m_doc.Init();

            SetFormParams();
		}

        /// <summary>
        /// Creates the document for the given link and list before initializing it.
        /// </summary>
        public FormDocument(IDocumentSchema schema, string link, IDocumentList docList)
		{
			InitializeComponent();

            //Документ схемы -> документ
            this.m_doc = new Document(schema, link, docList);

            //!!! инициализируем форму позицией формы для соответствующего объекта
            LoadPosition(this.m_doc.Schema.ObjectCode);
            
            m_doc.Init();

            SetFormParams();
        }
        #endregion

		#region Обработчики событий
		/// <summary>
		/// Загрузка формы
		/// </summary>
		private void FormDocument_Load(object sender, EventArgs e)
		{
		    // Decided here, after the constructors have already run SetFormParams.
		    m_basicButtons = m_doc is InitialDocument;
            Text = m_doc.Schema.ObjectName;

            if (!m_basicButtons)
            {
                // The status panel shows the document link as "ID: <link>"; basic documents leave
                // it at its designer state.
                statusBar.Panels["status"].Text = string.Format("ID: {0}", m_doc.Link);
                statusBar.Panels["status"].SizingMode = PanelSizingMode.Spring;
                statusBar.Panels["status"].Visible = true;
            }

            //Рисуем документ
            m_statusmanager = new StatusBarManager(statusBar, null);
            
            // The document builds its controls on the tab page and uses the form's tooltip manager
            // for hints.
            m_doc.Draw(tab1, this.ultraToolTipManager, true);
            OnLoadDocument();
            // OnAfterFillDocument unsubscribes itself, so only the first fill resets change
            // tracking.
            m_doc.AfterFillDocument += new EventHandler(OnAfterFillDocument);
            m_doc.Changed += new ColumnHandler(OnDocChanged);
            m_doc.AfterSave += new EventHandler(doc_OnAfterSave);
            m_doc.ToolClicked += doc_OnToolClicked;

            //Задаем размер формы
            if (!m_basicButtons) LoadBounds(m_doc.Schema.ObjectCode);

            // Passed to the toolbar loader; stays empty when the document has no list.
            string docListLink = "";
            if (m_doc.DocList != null) docListLink = m_doc.DocList.Link;

            // Basic documents skip the toolbar download and start loading their data straight
            // away.
            if (m_basicButtons)
            {
                BuildBasicToolbar();
                LoadDocumentAsync();
                return;
            }
		    // Строим панель инструментов
		    var tbm = ToolBarManager.PrepareToolBarManager(m_doc.Schema.ObjectCode, true, docListLink);
		    // When no manager is prepared, ToolbarLoadComplete never runs, so the document is
		    // neither filled nor loaded.
		    var oManager = ObjectManager.PrepareManager(tbm);
		    if (oManager == null) return;
		    oManager.Loaded += ToolbarLoadComplete;
		    // The worker is kept so that closing the form can cancel the toolbar load.
		    m_currentWorker = oManager.LoadAsync();
		    m_statusmanager.ShowProgress = true;
		    m_statusmanager.StartProgress("Загрузка панели инструментов", true, false);
		}

	    /// <summary>
	    /// The statusData panel is hidden unless the schema names a load-complete event; in that
	    /// case the document receives the panel.
	    /// </summary>
	    private void OnLoadDocument()
		{
            SetStatusIcon();
			
			if (Misc.IsStringEmpty(m_doc.Schema.ObjectLoadCompleteEvent)) 
                statusBar.Panels["statusData"].Visible = false;
			else m_doc.OnLoadCompleteEvent(statusBar.Panels["statusData"]);
		}

        /// <summary>
        /// A finished save leaves nothing to ask about, and the status icon is refreshed from the
        /// document's cached and server flags.
        /// </summary>
        private void doc_OnAfterSave(object sender, EventArgs e)
        {
            m_askForSave = false;
            SetStatusIcon();
        }

	    /// <summary>
	    /// Filling in data is not a user edit, so both the form's prompt flag and the document's
	    /// IsChanged are cleared.
	    /// </summary>
	    private void OnAfterFillDocument(object sender, EventArgs e)
		{
            SetStatusIcon();
		    m_askForSave = false;
            m_doc.IsChanged = false;
            m_doc.AfterFillDocument -= OnAfterFillDocument;
        }

        /// <summary>
        /// Any change sets the prompt flag to m_allowAskForSave; the handler returns true in every
        /// case.
        /// </summary>
        private bool OnDocChanged(IDataCoordinates coord, object value)
        {
            m_askForSave = m_allowAskForSave;
            return true;
        }

        /// <summary>
        /// Создать панель инструментов для первоначальных документов
        /// </summary>
        private void BuildBasicToolbar()
	    {
            //Сохранить и Выход
	        string[][] basicButtons = 
            {
                new[] {"Сохранить", "SAVE", "saveButton"},
                new[] {"Выход", "EXIT", "exitButton"}
            };

            // Each entry holds caption, image name and tool key. The tool is added to the
            // manager's Tools before the first toolbar references it by key. ToolClick compares
            // these keys ignoring case.
            Image img;
            ButtonTool tool;
            foreach (var arr in basicButtons)
            {
                img = AssemblyHandler.GetImage(arr[1]);
                tool = new ButtonTool(arr[2]);
                toolbarsManager.Tools.Add(tool);
                toolbarsManager.Toolbars[0].Tools.AddTool(arr[2]);
                tool.Tag = new ToolProps("", "", 0, 16);
                tool.SharedProps.ToolTipText = arr[0];
                tool.SharedProps.Caption = arr[0];
                tool.SharedProps.AppearancesSmall.Appearance.Image = img;
                tool.SharedProps.AppearancesLarge.Appearance.Image = img;
            }
	    }

        /// <summary>
        /// Завершение загрузки панели инструметнов
        /// </summary>
        private void ToolbarLoadComplete(object managedObject, object data)
		{
		    // Runs when the toolbar load completes, so the worker and progress bar are released
		    // first.
		    m_currentWorker = null;
		    m_statusmanager.ShowProgress = false;

            //Перерисовываем панель инструментов
		    var oManager = managedObject as ToolBarManager;
		    if (oManager != null)
		    {
		        // Tools are built against the schema's ObjectAccess.
		        oManager.BuildToolBar(toolbarsManager, m_doc.Schema.ObjectAccess);
		    }

            // A document that is neither cached nor on the server is new and is filled only now,
            // after the toolbar exists. A failed fill is logged and the form stays open.
            if (!m_doc.IsCached && !m_doc.IsServerDocument)
            {
                //Если имеем новый создаваемый документ, то заполняем его.
                //(Происходит здесь, чтобы скрипт отработал после построения панели инструментов)
                try
                {
                    m_doc.FillDocument();
                }
                catch (Exception ex)
                {
                    ClientLogger.Error("Ошибка заполнения нового документа.", ex);
                }
            }
            else
		    {
                // загружаем документ для редактирования
                var editable = m_doc.IsCached || m_doc is InitialDocument;

                if (!editable)
		        {
                    var question = MessageBox.Show("Данный документ находится на сервере, загрузить документ с сервера для редактирования?\r\n",
                                           "Сообщение", MessageBoxButtons.YesNo,MessageBoxIcon.Question);
		                
                    // Any answer other than Yes closes the form without loading.
                    if (question != DialogResult.Yes) 
                    {
                        Close();
                        return;
                    }
		        }
                // The load runs in the background, while SetToolbarState turns saving off straight
                // away for server documents.
                LoadDocumentAsync();
                SetToolbarState();
		    }
		}

        /// <summary>
        /// Acts only on server documents, and does nothing when there is no save tool. Otherwise
        /// saving, the save prompt and the closing logic stay off until ToolbarState_Completed
        /// decides.
        /// </summary>
        private void SetToolbarState()
        {
            if (!m_doc.IsServerDocument) return;

            //Сначала блокируем возможность сохранения
            if (!SetSaveState(false)) return;
            
            m_allowAskForSave = false;
            m_saveBlocked = true;
            
            //Проверяем возможность изменения документа на сервере
            Utils.StartToWork(ToolbarState_DoWork, ToolbarState_Completed, null);
        }

        /// <summary>
        /// Returns false when the save tool is missing, so callers know nothing was changed.
        /// </summary>
        private bool SetSaveState(bool value)
        {
            if (toolbarsManager.Tools.IndexOf(BUTTON_SAVE) < 0) return false;
            toolbarsManager.Tools[BUTTON_SAVE].SharedProps.Enabled = value;
            return true;
        }

        /// <summary>
        /// An empty string as the result means the server allows changes; otherwise the result is
        /// the server's reason.
        /// </summary>
        private void ToolbarState_DoWork(object sender, DoWorkEventArgs e)
        {
            string msg;
            var res = CommonUtils.IsAllowServerModify(m_doc.Schema.ObjectCode, m_doc.Link, out msg);
            e.Result = res ? "" : msg;
        }

        /// <summary>
        /// On an exception or a non-empty reason, only a message is shown. Saving stays disabled
        /// and m_saveBlocked stays true, so closing later skips all save handling.
        /// </summary>
        private void ToolbarState_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            var errMsg = e.Error != null ? e.Error.Message : e.Result as string;
            if (Misc.IsStringEmpty(errMsg))
            {
                SetSaveState(true);
                m_saveBlocked = false;
                m_allowAskForSave = true;
                return;
            }
            MessageBox.Show(string.Format("Редактирование документа невозможно. {0}", errMsg),
                            "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Returns without loading when no manager can be prepared.
        /// </summary>
        private void LoadDocumentAsync()
        {
            
            var oManager = ObjectManager.PrepareManager(m_doc);
            if (oManager == null) return;
            // When settings don't keep server documents, a cacheable document that isn't cached
            // yet has IsCacheable turned off for the load; m_isCacheable restores it later.
            if (!m_doc.IsCached && m_doc.IsCacheable && !SmartClientSettings.SaveServerDocs)
            {
                m_doc.IsCacheable = false;
                m_isCacheable = true;
            }
            oManager.Loaded += DocumentLoadComplete;
            m_currentWorker = oManager.LoadAsync();
            m_statusmanager.ShowProgress = true;
            m_statusmanager.StartProgress("Открытие документа", true, false);
        }

        /// <summary>
        /// Exceptions from FillDocument aren't caught here, unlike the new-document fill in
        /// ToolbarLoadComplete.
        /// </summary>
        private void DocumentLoadComplete(object sender, object e)
        {
            m_currentWorker = null;
            m_statusmanager.ShowProgress = false;
            if (m_isCacheable) m_doc.IsCacheable = true;

            m_doc.FillDocument();

            //Add to cache if opening cached doc 
            if (m_doc.DocList != null && m_doc.IsCached) m_doc.DocList.AddLocalDocument(m_doc);
        }

        /// <summary>
        /// Задаем свойства формы
        /// </summary>
        private void SetFormParams()
		{
			// Repeats the position load the constructors already did.
			LoadPosition(m_doc.Schema.ObjectCode);
            if (m_basicButtons) return;
		    try
		    {
                //Задаем Size и MinSize формы
                ClientLogger.Debug("Задаем ограничения по размерам формы");
		        ClientLogger.Debug(string.Format("MinSize=({0}), Size=({1}), MaxSize=({2})", m_doc.Schema.Properties.MinSize,
		                                    m_doc.Schema.Properties.Size, m_doc.Schema.Properties.MaxSize));
                MinimumSize = m_doc.Schema.Properties.MinSize; 
                // A zero width or height means there is no usable minimum: schema MinSize (0, 400)
                // gives 740x350.
                if (this.MinimumSize.Height == 0 || this.MinimumSize.Width == 0) MinimumSize = new Size(740, 350);
				MaximumSize = m_doc.Schema.Properties.MaxSize;
				// The schema Size is applied only when both sides are positive; otherwise the
				// designer size stays.
				if ((m_doc.Schema.Properties.Size.Height > 0) &&(m_doc.Schema.Properties.Size.Width > 0))
					Size = m_doc.Schema.Properties.Size;
				
                // Scrolling is turned on for both the form and the tab page, so large document
                // layouts can scroll.
                if (m_doc.Schema.Properties.Scrollable)
				{
					AutoScroll = true;
					tab1.AutoScroll = true;
				}
                ClientLogger.Debug("Ограничения заданы");
		    }
		    catch (Exception ex)
		    {
		        // Any failure is only logged, and the limits already applied stay.
		        ClientLogger.Error("Не удалось задать ограничения по размерам формы. ", ex);
		    }
		}
        #endregion

        #region Панель инструментов
        /// <summary>
        /// Clears custom args so a plain toolbar click resolves arguments only from defaults and
        /// the document.
        /// </summary>
        private void toolbarsManager_ToolClick(object sender, ToolClickEventArgs e)
        {
            m_customArgs = null;
            if (m_basicButtons)
            {
                if (e.Tool.Key.Equals("savebutton", StringComparison.InvariantCultureIgnoreCase))
                {
                    SaveInitial();
                }
                if (e.Tool.Key.Equals("exitbutton", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Exit runs the close-document plugin command instead of closing the form
                    // directly.
                    Utils.ExecutePlugin("SmartBudget.CloseDocument()", "", ArgResolver);
                }
                return;
            }
            var manager = (UltraToolbarsManager)sender;
            // Other tools run the plugin that the manager has bound to the clicked key.
            Utils.ExecutePlugin(manager, e.Tool.Key, ArgResolver);
        }

        #region macros call
        /// <summary>
        /// Returns the second element of the first custom pair whose first element's string equals
        /// arg exactly. It skips empty pairs and pairs whose first element Misc.IsStringEmpty
        /// reports empty. Example: args {{"FORM", x}} resolve "FORM" to x instead of the form.
        /// </summary>
        private object ResolveCallArgument(string arg, object defaultValue)
        {
            if (m_customArgs == null || m_customArgs.Length == 0)
                return defaultValue;

            foreach (var pair in m_customArgs)
            {
                if (pair.Length == 0) continue;
                if (Misc.IsStringEmpty(pair[0])) continue;
                if (pair[0].ToString().Equals(arg))
                    return pair[1];
            }
            return defaultValue;
        }

        /// <summary>
        /// Plugin argument lookup. FORM, ARGS, DOCUMENT, CUR_CONTROL and CUR_COORD default to the
        /// form, the plugin args, the document, the active control and the document's active
        /// coordinate. Other names are asked from the document and default to null. Custom args
        /// override every default, and each default is computed even when overridden.
        /// </summary>
        private object ArgResolver(string arg, string pressedToolKey, string[] args)
        {
            object retObj;
            switch (arg)
            {
                case "FORM": retObj = ResolveCallArgument(arg, this); break;
                case "ARGS": retObj = ResolveCallArgument(arg, args); break;
                case "DOCUMENT": retObj = ResolveCallArgument(arg, m_doc); break;
                case "CUR_CONTROL": retObj = ResolveCallArgument(arg, this.ActiveControl); break;
                case "CUR_COORD": retObj = ResolveCallArgument(arg, m_doc.GetActiveCoord()); break;
                default:
                {
                    if (!m_doc.ResolveArg(arg, out retObj))
                    {
                        retObj = null;
                    }
                    retObj = ResolveCallArgument(arg, retObj);
                }
                    break;
            }
            return retObj;
        }

        /// <summary>
        /// Pushes the control values into the document before the background save starts.
        /// </summary>
        private void SaveInitial()
        {
            m_doc.UpdateData();
            m_statusmanager.ShowProgress = true;
            m_statusmanager.StartProgress("Выполнение операции", true, false);
        	m_currentWorker = Utils.StartToWork(this.SaveExecutable_DoWork, this.SaveExecutable_Completed, null);
        }
        /// <summary>
        /// Turns an exception into a result object, so the completion handler always checks errors
        /// the same way.
        /// </summary>
        private void SaveExecutable_DoWork(object sender, DoWorkEventArgs e)
        {
        	try
			{
            	e.Result = ((InitialDocument)m_doc).SaveExecutableDocument();
			}
        	catch (Exception ex)
			{
				ClientLogger.Error("Ошибка сохранения документа. ", ex);
            	e.Result = global::PelneNo.Services.ServiceWrapper.GetResultObject(null, ex);
			}
        }

        /// <summary>
        /// When ShowErrMsg reports an error, the form stays open. On success the prompt flag is
        /// cleared, the save protocol from the result is shown modally, and the form closes.
        /// </summary>
        private void SaveExecutable_Completed(object sender, RunWorkerCompletedEventArgs e)
        {
            m_currentWorker = null;
            m_statusmanager.ShowProgress = false;
            if (e.Cancelled) return;

            var res = e.Result as global::PelneNo.Services.ServerResult;
            if (CommonUtils.ShowErrMsg(res, "Ошибка выполнения. ")) return;

            m_askForSave = false;
            var form = new FormPrint(((global::PelneNo.Services.ServerQueryResult)res).D as string) { Text = "Протокол сохранения" };
            form.ShowDialog();
            this.Close();
        }

        #endregion

        #endregion

        #region Закрытие формы
        private void FormDocument_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_saveBlocked) return;
            //Обновляем данные
            m_doc.UpdateData();
            m_doc.SaveDocSettings();

            // InitialDocument forms never ask.
            if (m_askForSave && !(m_doc is InitialDocument))
            {
                var question = MessageBox.Show("Сохранить измененные данные?", 
                                                "Внимание", 
                                                MessageBoxButtons.YesNoCancel, 
                                                MessageBoxIcon.Question);
                if (question == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                if (question == DialogResult.Yes)
                {
                    // SaveInitial only starts a background save, so closing continues. A false
                    // ExecuteSave cancels the close.
                    if (m_basicButtons) SaveInitial();
                    else if (!ExecuteSave())
                    {
                        e.Cancel = true;
                        return;    
                    }
                }
            }

            // Cancels any running load or save before the form goes.
            if (m_currentWorker != null && m_currentWorker.IsBusy)
                m_currentWorker.CancelAsync();
            // Bounds are stored per object code, matching LoadBounds in the Load handler.
            SaveBounds(m_doc.Schema.ObjectCode);
        }
        #endregion

        private void FormDocument_KeyPress(object sender, KeyPressEventArgs e)
        {
            
        }
        
		/// <summary>
		/// Both codes are required. The schema is loaded with progress, and if no manager can be
		/// prepared nothing opens. Otherwise the document opens in a modal dialog with no list.
		/// </summary>
		public static void ShowDocument(string docCode, string link)
		{
			if (Misc.IsStringEmpty(docCode)) 
                throw new ArgumentNullException("docCode", "Указан пустой код документа");
			if (Misc.IsStringEmpty(link)) 
                throw new ArgumentNullException("link", "Указан пустой линк документа");
			//Загружаем кэш схемы документа
			var schema = SchemaBuilder.CreateSchema(docCode);
            var oManager = ObjectManager.PrepareManager(schema);
            if (oManager == null) return;
            oManager.LoadWithProgress();
            oManager = null;
			var doc = new Document(schema, link, null);
			var form = new FormDocument(doc, true);
			form.ShowDialog();
		}

        /// <summary>
        /// Вызов плагина сохранения документа
        /// </summary>
        /// <returns>Успешность вызова (не путать с успешностью сохранения)</returns>
        public bool ExecuteSave()
        {
            // A null plugin result counts as success; any other result is cast to bool.
            var ret = Utils.ExecutePlugin(toolbarsManager, BUTTON_SAVE, ArgResolver);
            return ret == null || (bool) ret;
        }

        /// <summary>
        /// Swaps the save tool's plugin by replacing its Tag. The new ToolProps is built from an
        /// empty string, the plugin and the old AccessMask and VisibleMask.
        /// </summary>
        public void SetSavePlugin(string plugin)
        {
            if (toolbarsManager.Tools.IndexOf(BUTTON_SAVE) < 0) return;
            var props = (ToolProps)toolbarsManager.Tools[BUTTON_SAVE].Tag;
            var newProps = new ToolProps("", plugin, props.AccessMask, props.VisibleMask);
            toolbarsManager.Tools[BUTTON_SAVE].Tag = newProps;
        }

        /// <summary>
        /// Линк документа в строке состояния; после сохранения на сервер он серверный, а не локальный.
        /// Линк, полученный при сохранении, не является изменением пользователя.
        /// </summary>
        public void ShowLink()
        {
            // The link given by a save isn't a user edit, so the prompt flag is cleared.
            m_askForSave = false;
            statusBar.Panels["status"].Text = string.Format("ID: {0}", m_doc.Link);
            SetStatusIcon();
        }

        /// <summary>
        /// Cached documents show the image panel with SetStatusImage(false) and server documents
        /// with true. Other documents hide the panel.
        /// </summary>
        private void SetStatusIcon()
        {
            if (m_doc == null) return;
            // Установка иконки документа в статусбаре
            if (m_doc.IsCached)
            {
                m_statusmanager.SetImagePanelVisible(true);
                CommonUtils.SetStatusImage(statusBar, false);
            }
            else
            {
                if (m_doc.IsServerDocument)
                {
                    m_statusmanager.SetImagePanelVisible(true);
                    CommonUtils.SetStatusImage(statusBar, true);
                }
                else
                {
                    m_statusmanager.SetImagePanelVisible(false);
                }
            }
        }

        private void doc_OnToolClicked(ToolProps props, object[][] args)
        {
            // The args stay stored until the next toolbar click resets them, so ArgResolver sees
            // them during this plugin run.
            m_customArgs = args;
            Utils.ExecutePlugin(props.Plugin, props.ToolCode, ArgResolver);
        }

    }
}
