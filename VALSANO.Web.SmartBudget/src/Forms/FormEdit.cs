/*
 * Hosts one document in an MDI child editor: it builds the form from the document schema, then
 * loads the document in a chain of asynchronous steps, each started by the previous step's
 * completion. Load starts a background job that prepares tree context menus; its completion builds
 * the menus and requests the toolbar; the toolbar's completion fills the document from cache, as a
 * new document, or from the server, and AfterLoad finishes the server case. Toolbar buttons, tree
 * double clicks and keys all go through ExecutePlugin. Change events set the m_askForSave flag,
 * which closing reads to offer a save.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.PelneNo;
using ToolBarManager = VALSANO.Web.SmartBudget.PelneNo.ToolBarManager;
using VALSANO.Web.SmartBudget.Plugin;
using VALSANO.Web.SmartBudget.KSPrimary;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinStatusBar;

#endregion

namespace VALSANO.Web.SmartBudget.Forms
{
    /// <summary>
    /// Owns the document, its toolbar manager and a status bar with panels keyed "status",
    /// "progress" and "period", plus an "ID" panel added on load.
    /// </summary>
    public class FormEdit : BaseMDIChildForm
    {
        private IContainer components;
        private UltraToolTipManager ultraToolTipManager;
        private UltraTabControl utcContainer;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        internal UltraStatusBar statusBar;
        private UltraTabPageControl tab1;
        private UltraToolbarsManager utm;
        private UltraToolbarsDockArea Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea Toolbars_Dock_Area_Bottom;

        /// <summary>
        /// Set by DocumentChanged, cleared by LoadDocument and a successful SaveToLocal;
        /// FormEdit_FormClosing asks to save only while it is true.
        /// </summary>
        private bool m_askForSave;
        /// <summary>
        /// Internal so plugins and other forms can reach the document; ExecutePlugin also passes it
        /// for the "DOCUMENT" parameter.
        /// </summary>
        internal Document m_document = null;
        /// <summary>
        /// Created in FormEdit_Load, so no progress call may run before Load.
        /// </summary>
        private StatusBarManager m_statusmanager;

        public Document Document => m_document;

        #region Designer

        /// <summary>
        /// Disposes the container that holds the toolbar and tooltip managers, then lets the base
        /// form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            UltraStatusPanel ultraStatusPanel1 = new UltraStatusPanel();
            UltraStatusPanel ultraStatusPanel2 = new UltraStatusPanel();
            UltraStatusPanel ultraStatusPanel3 = new UltraStatusPanel();
            UltraToolbar ultraToolbar1 = new UltraToolbar("UltraToolbar1");
            UltraTab ultraTab1 = new UltraTab();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormEdit));
            tab1 = new UltraTabPageControl();
            statusBar = new UltraStatusBar();
            utm = new UltraToolbarsManager(components);
            Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
            Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
            Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
            ultraToolTipManager = new UltraToolTipManager(components);
            utcContainer = new UltraTabControl();
            ultraTabSharedControlsPage1 = new UltraTabSharedControlsPage();
            ((ISupportInitialize)utm).BeginInit();
            ((ISupportInitialize)utcContainer).BeginInit();
            utcContainer.SuspendLayout();
            SuspendLayout();
            // 
            // tab1
            // 
            tab1.Location = new Point(1, 20);
            tab1.Name = "tab1";
            tab1.Size = new Size(790, 602);
            // 
            // statusBar
            // 
            statusBar.Location = new Point(0, 643);
            statusBar.Name = "statusBar";
            ultraStatusPanel1.Key = "status";
            ultraStatusPanel1.SizingMode = PanelSizingMode.Automatic;
            ultraStatusPanel2.Key = "progress";
            ultraStatusPanel2.ProgressBarInfo.Maximum = 500;
            ultraStatusPanel2.Style = PanelStyle.Progress;
            ultraStatusPanel2.Width = 300;
            ultraStatusPanel3.Key = "period";
            ultraStatusPanel3.SizingMode = PanelSizingMode.Automatic;
            ultraStatusPanel3.ToolTipText = "Расчетный период";
            ultraStatusPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
            statusBar.Panels.AddRange(new UltraStatusPanel[] { ultraStatusPanel1, ultraStatusPanel2, ultraStatusPanel3 });
            statusBar.Size = new Size(792, 23);
            statusBar.TabIndex = 0;
            statusBar.Text = "ultraStatusBar1";
            statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2003;
            // 
            // utm
            // 
            utm.AlwaysShowMenusExpanded = Infragistics.Win.DefaultableBoolean.True;
            utm.DesignerFlags = 1;
            utm.DockWithinContainer = this;
            utm.LockToolbars = true;
            utm.RuntimeCustomizationOptions = RuntimeCustomizationOptions.None;
            utm.ShowFullMenusDelay = 500;
            utm.ShowQuickCustomizeButton = false;
            utm.Style = ToolbarStyle.Office2003;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Text = "Правка документа";
            utm.Toolbars.AddRange(new UltraToolbar[] { ultraToolbar1 });
            utm.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            utm.ToolClick += utmEdit_ToolClick;
            // 
            // Toolbars_Dock_Area_Left
            // 
            Toolbars_Dock_Area_Left.AccessibleRole = AccessibleRole.Grouping;
            Toolbars_Dock_Area_Left.BackColor = Color.FromArgb(229, 229, 215);
            Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            Toolbars_Dock_Area_Left.ForeColor = SystemColors.ControlText;
            Toolbars_Dock_Area_Left.Location = new Point(0, 20);
            Toolbars_Dock_Area_Left.Name = "Toolbars_Dock_Area_Left";
            Toolbars_Dock_Area_Left.Size = new Size(0, 623);
            Toolbars_Dock_Area_Left.ToolbarsManager = utm;
            // 
            // Toolbars_Dock_Area_Right
            // 
            Toolbars_Dock_Area_Right.AccessibleRole = AccessibleRole.Grouping;
            Toolbars_Dock_Area_Right.BackColor = Color.FromArgb(229, 229, 215);
            Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            Toolbars_Dock_Area_Right.ForeColor = SystemColors.ControlText;
            Toolbars_Dock_Area_Right.Location = new Point(792, 20);
            Toolbars_Dock_Area_Right.Name = "Toolbars_Dock_Area_Right";
            Toolbars_Dock_Area_Right.Size = new Size(0, 623);
            Toolbars_Dock_Area_Right.ToolbarsManager = utm;
            // 
            // Toolbars_Dock_Area_Top
            // 
            Toolbars_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
            Toolbars_Dock_Area_Top.BackColor = Color.FromArgb(229, 229, 215);
            Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            Toolbars_Dock_Area_Top.ForeColor = SystemColors.ControlText;
            Toolbars_Dock_Area_Top.Location = new Point(0, 0);
            Toolbars_Dock_Area_Top.Name = "Toolbars_Dock_Area_Top";
            Toolbars_Dock_Area_Top.Size = new Size(792, 20);
            Toolbars_Dock_Area_Top.ToolbarsManager = utm;
            // 
            // Toolbars_Dock_Area_Bottom
            // 
            Toolbars_Dock_Area_Bottom.AccessibleRole = AccessibleRole.Grouping;
            Toolbars_Dock_Area_Bottom.BackColor = Color.FromArgb(229, 229, 215);
            Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            Toolbars_Dock_Area_Bottom.ForeColor = SystemColors.ControlText;
            Toolbars_Dock_Area_Bottom.Location = new Point(0, 643);
            Toolbars_Dock_Area_Bottom.Name = "Toolbars_Dock_Area_Bottom";
            Toolbars_Dock_Area_Bottom.Size = new Size(792, 0);
            Toolbars_Dock_Area_Bottom.ToolbarsManager = utm;
            // 
            // ultraToolTipManager
            // 
            ultraToolTipManager.AutoPopDelay = 15000;
            ultraToolTipManager.ContainingControl = this;
            ultraToolTipManager.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
            ultraToolTipManager.ToolTipTitle = "Информация";
            // 
            // utcContainer
            // 
            utcContainer.Controls.Add(ultraTabSharedControlsPage1);
            utcContainer.Controls.Add(tab1);
            utcContainer.Dock = DockStyle.Fill;
            utcContainer.Location = new Point(0, 20);
            utcContainer.Name = "utcContainer";
            utcContainer.SharedControlsPage = ultraTabSharedControlsPage1;
            utcContainer.Size = new Size(792, 623);
            utcContainer.Style = UltraTabControlStyle.VisualStudio2005;
            utcContainer.TabIndex = 11;
            ultraTab1.TabPage = tab1;
            ultraTab1.Text = "Документ";
            utcContainer.Tabs.AddRange(new UltraTab[] { ultraTab1 });
            utcContainer.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2003;
            // 
            // ultraTabSharedControlsPage1
            // 
            ultraTabSharedControlsPage1.Location = new Point(-10000, -10000);
            ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            ultraTabSharedControlsPage1.Size = new Size(790, 602);
            // 
            // FormEdit
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(792, 666);
            Controls.Add(utcContainer);
            Controls.Add(Toolbars_Dock_Area_Left);
            Controls.Add(Toolbars_Dock_Area_Right);
            Controls.Add(Toolbars_Dock_Area_Top);
            Controls.Add(Toolbars_Dock_Area_Bottom);
            Controls.Add(statusBar);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            Name = "FormEdit";
            Text = "FormEdit";
            KeyPress += FormEdit_KeyPress;
            FormClosing += FormEdit_FormClosing;
            Load += FormEdit_Load;
            ((ISupportInitialize)utm).EndInit();
            ((ISupportInitialize)utcContainer).EndInit();
            utcContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Creates an empty document with link "0"; calls the parameterless LoadPosition before
        /// SetFormParams calls the schema-code overload.
        /// </summary>
        public FormEdit(DocumentSchema documentSchema, DocumentList documentsList)
        {
            InitializeComponent();

            LoadPosition();

            m_document = new Document(documentSchema, "0", documentsList);
            SetFormParams(documentSchema);
        }

        /// <summary>
        /// Creates a new document like the first constructor but checks that its header table
        /// exists and has a link_self column, throwing if not.
        /// </summary>
        public FormEdit(DocumentSchema documentSchema, DocumentList documentsList, string link)
        {
            InitializeComponent();
            m_document = new Document(documentSchema, "0", documentsList);
            SetFormParams(documentSchema);
            if (m_document == null)
            {
                throw new Exception("Ошибка создания документа [m_document == null]");
            }
            if (m_document.Data == null)
            {
                throw new Exception("Ошибка создания документа [m_document.Data == null]");
            }
            if (m_document.Data.Values == null)
            {
                throw new Exception("Ошибка создания документа [m_document.Data.Values == null]");
            }
            // The header table is found by HeaderIndex, so an index pointing at the wrong table
            // fails here rather than on the write below.
            if (!m_document.Data.Values.Tables[m_document.HeaderIndex].Columns.Contains("link_self"))
            {
                throw new Exception("Ошибка создания документа [Нет поля link_self]");
            }
            // Only tree-view schemas get the given link written to the first header row; for other
            // schemas the link is ignored.
            if (HierarchicalDictionary.IsTreeView(m_document.Schema))
            {
                m_document.Data.Values.Tables[m_document.HeaderIndex].Rows[0]["link_self"] = link;
            }
        }

        /// <summary>
        /// Opens an existing document by its link; loading its data happens later in
        /// getToolBar_Completed.
        /// </summary>
        public FormEdit(DocumentSchema documentSchema, string documentLink, DocumentList documentsList)
        {
            InitializeComponent();
            m_document = new Document(documentSchema, documentLink, documentsList);
            SetFormParams(documentSchema);
        }

        /// <summary>
        /// Wraps a document that is already built, for example one taken from cache.
        /// </summary>
        public FormEdit(Document doc)
        {
            InitializeComponent();
            m_document = doc;
            SetFormParams(doc.Schema);
        }

        public FormEdit(Document doc, bool isDialogForm) : base(isDialogForm)
        {
            InitializeComponent();
            m_document = doc;
            SetFormParams(doc.Schema);
        }

        /// <summary>
        /// Runs once the form is shown; if the schema is missing it reports the error and closes
        /// before any loading starts.
        /// </summary>
        private void FormEdit_Load(object sender, EventArgs e)
        {
            m_statusmanager =
                new StatusBarManager(statusBar, null);
            if (m_document == null || m_document.Schema == null || m_document.Schema.ObjectProperties == null)
            {
                MessageBox.Show(String.Format("Ошибка открытия документа, некорректная схема документа."), @"Ошибка.",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                Close();
                return;
            }
            // The ID panel is written again in LoadDocument, so it shows the link the document has
            // after loading.
            statusBar.Panels.Add("ID");
            statusBar.Panels["ID"].Text = "ID: " + m_document.Link;
            statusBar.Panels["ID"].SizingMode = PanelSizingMode.Automatic;
            Text = m_document.Schema.ObjectProperties.Name;
            m_document.Draw(tab1, ultraToolTipManager, true);
            m_statusmanager.ShowProgress = true;
            // Context menus are prepared on a worker thread; getContextMenu_RunWorkerCompleted
            // continues the load chain on completion.
            Utils.StartToWork(getContextMenu_DoWork, getContextMenu_RunWorkerCompleted, null);
            m_statusmanager.StartProgress("Загрузка контекстного меню.", true);
            LoadBounds(Document.Schema.ObjectProperties.Code);
            // Removing each handler before adding it keeps one subscription per handler even if
            // this code runs more than once.
            m_document.Controls.ControlChanged -= DocumentChanged;
            m_document.Data.RowChanged -= DocumentChanged;
            m_document.Controls.ControlChanged += DocumentChanged;
            m_document.Data.RowChanged += DocumentChanged;
        }

        /// <summary>
        /// Any control or data row change marks the document as needing a save.
        /// </summary>
        private void DocumentChanged(object sender, object args)
        {
            m_askForSave = true;
        }

        /// <summary>
        /// Applies the schema's size limits; any failure is logged and the form keeps its designer
        /// sizes.
        /// </summary>
        private void SetFormParams(DocumentSchema documentSchema)
        {
            LoadPosition(documentSchema.ObjectProperties.Code);
            try
            {
                ClientLogger.Debug("Задаем ограничения по размерам формы");
                ClientLogger.Debug(string.Format("MinSize=({0}), Size=({1}), MaxSize=({2})",
                                                 documentSchema.Properties.MinSize,
                                                 documentSchema.Properties.Size, documentSchema.Properties.MaxSize));
                MinimumSize = documentSchema.Properties.MinSize;
                // A minimum size with either dimension zero falls back to 740 by 350, e.g. a
                // schema MinSize of 800 by 0 becomes 740 by 350.
                if (MinimumSize.Height == 0 || MinimumSize.Width == 0)
                {
                    MinimumSize = new Size(740, 350);
                }
                MaximumSize = documentSchema.Properties.MaxSize;
                // The schema size is applied only when both height and width are positive.
                if (documentSchema.Properties.Size.Height > 0)
                    if (documentSchema.Properties.Size.Width > 0)
                    {
                        Size = documentSchema.Properties.Size;
                    }
                ClientLogger.Debug("Ограничения заданы");
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Не удалось задать ограничения по размерам формы", ex);
            }
        }

        /// <summary>
        /// Cancel keeps the form open; Yes runs the save plugin; No closes without saving.
        /// </summary>
        private void FormEdit_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_askForSave)
            {
                DialogResult result = MessageBox.Show("Сохранить измененные данные?", "Внимание",
                                                      MessageBoxButtons.YesNoCancel,
                                                      MessageBoxIcon.Question);
                if (result == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                if (result == DialogResult.Yes)
                {
                    object res = ExecutePlugin("SmartBudget.SaveDocument");
                    // A null result, such as when the plugin is not found, lets closing go on;
                    // only an explicit false cancels it.
                    if (res != null && ((bool) res == false))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            // Bounds and layout are saved, and the document closed, on every close that is not
            // cancelled, whether or not data was saved.
            SaveBounds(Document.Schema.ObjectProperties.Code);
            Document.Layout.Save();
            m_document.Close();
        }

        #region Асинхронная загрузка меню

        /// <summary>
        ///     Обработка списка меню - создание контекстного меню
        /// </summary>
        private void getContextMenu_DoWork(object sender, DoWorkEventArgs e)
        {
            // Errors are logged and swallowed, so the completion handler still runs and the
            // toolbar still loads.
            try
            {
                foreach (WTree t in m_document.Controls.DocumentTreeList)
                {
                    t.SetContextMenu();
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка загрузки контекстного меню", ex);
            }
        }

        /// <summary>
        ///     Окончание обработки списка меню - создание контекстного меню
        /// </summary>
        private void getContextMenu_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Starts the toolbar request first, then wires each tree; the toolbar's completion is
            // what finally loads the document.
            m_statusmanager.ShowProgress = false;
            GetToolbarAsync();
            /// строим меню
            foreach (WTree treeCtrl in m_document.Controls.DocumentTreeList)
            {
                // двойной щелчок по листу дерева вызывает метод из атрибута DblclickMethod
                WTree tree = treeCtrl;
                // Each handler captures the tree it was attached to, so a double click runs that
                // tree's own DblClickMethod when it is not empty.
                tree.DoubleClickNode += delegate { if (!Misc.IsStringEmpty(tree.DblClickMethod)) ExecutePlugin(tree.DblClickMethod); };
                // A tree's context menu has its own toolbar manager, so its clicks go to the same
                // utmEdit_ToolClick handler as the main toolbar.
                UltraToolbarsManager m = treeCtrl.BuildContextMenu();
                if (m != null)
                {
                    m.ToolClick += utmEdit_ToolClick;
                }
            }
        }

        #endregion

        #region Загрузка панели инструментов

        /// <summary>
        ///     Запрашивает асинхронную загрузку меню
        /// </summary>
        private void GetToolbarAsync()
        {
            // With no document list the toolbar is requested with an empty navigator link.
            string navLink = "";
            if (m_document != null && m_document.DocList != null)
            {
                navLink = m_document.DocList.NavigatorLink;
            }
            ToolBarManager toolBarManager =
                ToolBarManager.PrepareToolBarManager(m_document.Schema.ObjectProperties.Code, true, navLink);
            ObjectManager asyncLoader = ObjectManager.PrepareManager(toolBarManager);
            // Without a loader the completion handler is called directly with null, so it goes
            // through the same error check as a failed load.
            if (asyncLoader == null)
            {
                getToolBar_Completed(null, null);
                return;
            }
            m_statusmanager.ShowProgress = true;
            asyncLoader.ObjectRecieved += getToolBar_Completed;
            asyncLoader.GetManagedAsync();
            m_statusmanager.StartProgress("Загрузка панели инструментов.", true);
        }

        /// <summary>
        ///     Действия после загрузки панели
        /// </summary>
        private void getToolBar_Completed(IManagableObject managable, object sender)
        {
            ToolBarManager toolBarManager = managable as ToolBarManager;
            m_statusmanager.ShowProgress = false;
            if (Utils.ShowErrMsg(toolBarManager, "Ошибка при загрузке панели инструментов. "))
            {
                Close();
                return;
            }

            // The toolbar is built against the schema's access rights before any document data is
            // loaded.
            toolBarManager.BuildToolBar(utm, m_document.Schema.ObjectAccess);
            // When this toolbar is merged into the MDI parent's manager, the merge is refreshed so
            // the parent shows the new tools.
            if (utm.MdiMergeable)
                if (utm.MdiParentManager != null)
                {
                    utm.RefreshMerge();
                }
            // Cache first, then a new document, then the server; only the server path is
            // asynchronous and finishes in AfterLoad.
            if (m_document.IsCached)
            {
                m_document.LoadFromCache();
                LoadDocument();
                return;
            }
            else
            {
                if (m_document.Link.IndexOf("-") != -1) // новый документ
                {
                    LoadDocument();
                    return;
                }
                // если документ не новый - спрашиваем, загружать ли с сервера
                bool doLoad = SmartClientSettings.Lan;
                // On a LAN setting the server copy loads without asking; otherwise the user
                // confirms, and No ends in Close below.
                if (!doLoad)
                {
                    DialogResult res =
                        MessageBox.Show("Данный документ находится на сервере, загрузить документ с сервера для редактирования?\r\n",
                                        "Сообщение", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    doLoad = (res == DialogResult.Yes);
                }
                if (doLoad)
                {
                    m_document.Loaded -= AfterLoad;
                    m_document.Loaded += AfterLoad;
                    m_statusmanager.ShowProgress = true;
                    m_document.LoadFromServerAsync();
                    m_statusmanager.StartProgress("Загрузка документа с сервера.", true);
                    return;
                }
                // Reached only when the user declines loading from the server, so the form never
                // shows an unloaded existing document.
                Close();
            }
        }

        #endregion

        /// <summary>
        ///     Обработка завершения операции загрузки документа
        /// </summary>
        private void AfterLoad(object sender, OperationResult loadResult)
        {
            // Unsubscribes itself so a later load does not call this handler twice.
            m_document.Loaded -= AfterLoad;
            m_statusmanager.ShowProgress = false;
            if (loadResult == OperationResult.Error)
            {
                MessageBox.Show("Не удалось загрузить документ.", @"Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }
            // Results other than Error or Success leave the form open without filling it.
            if (loadResult == OperationResult.Success)
            {
                LoadDocument();
            }
        }

        /// <summary>
        /// Final step for all three load paths: wires grid relations, fills the controls and
        /// restores the saved layout.
        /// </summary>
        private void LoadDocument()
        {
            // Relation handlers are set only when the document has grids.
            if (m_document.Controls.DocumentGridsList.Count > 0)
                m_document.Data.SetRelationHandlers();
            m_document.FillForm();
            m_document.Layout.Load();
            statusBar.Panels["ID"].Text = "ID: " + m_document.Link;
            if (m_document.IsCached)
            {
                m_document.AddDocumentToList();
            }
            // Cleared last so change events raised while filling the form do not count as user
            // edits.
            m_askForSave = false;
        }

        /// <summary>
        ///     Обработчик нажатия на кнопку. Выполняет вызов требуемого метода
        /// </summary>
        private void utmEdit_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Looks the tool up in the sender rather than utm, because tree context-menu managers
            // use this handler too.
            UltraToolbarsManager m = sender as UltraToolbarsManager;
            if (m == null || e == null || e.Tool == null || Misc.IsStringEmpty(e.Tool.Key))
            {
                MessageBox.Show("Ошибка вызова модуля.", @"Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (m.Tools[e.Tool.Key] == null)
            {
                ClientLogger.Error("Ошибка вызова модуля.Кнопка не найдена");
                MessageBox.Show("Ошибка вызова модуля.", @"Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The tool's Tag holds the plugin call string passed to ExecutePlugin.
            object tag = m.Tools[e.Tool.Key].Tag;
            if (tag == null || tag.ToString().Trim() == string.Empty)
            {
                ClientLogger.Error("Ошибка вызова модуля.Не определен вызываемый плагин");
                MessageBox.Show("Ошибка вызова модуля.", @"Ошибка.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            ExecutePlugin(tag.ToString());
        }

        /// <summary>
        /// Splits the call string into a plugin name and arguments, finds the plugin, and builds
        /// the argument array from the names in its CallParametersAttribute; returns the plugin's
        /// result, or null if the plugin is not found.
        /// </summary>
        internal object ExecutePlugin(string pluginCallString)
        {
            string plugin;
            string[] pars = Utils.ExtractPluginArguments(pluginCallString, out plugin);

            IPluginInterface pi = AssemblyHandler.GetPluginInterface(plugin);
            if (pi == null)
            {
                return null;
            }
            // The first custom attribute on the plugin type is read as the
            // CallParametersAttribute.
            object[] attrs = pi.GetType().GetCustomAttributes(false);
            CallParametersAttribute cpa = attrs[0] as CallParametersAttribute;
            string funcpars = cpa.methodParams;
            string[] split = funcpars.Split(',');
            object[] p = new object[split.Length];
            // Each comma-separated name is trimmed and upper-cased, so "Form, document" gives
            // [this, m_document]; names not matched leave a null at that position.
            for (int i = 0; i < split.Length; i++)
            {
                string param = split[i].Trim().ToUpper();
                switch (param)
                {
                    case "CONN_PARAMS":
                        p[i] = SmartClientSettings.ConnectionString;
                        break;
                    case "FORM":
                        p[i] = this;
                        break;
                    case "ARGS":
                        p[i] = pars;
                        break;
                    case "DOCUMENT":
                        p[i] = m_document;
                        break;
                    case "CUR_CONTROL":
                        p[i] = ActiveControl;
                        break;
                }
            }
            // The array keeps the attribute's order, so the plugin receives its arguments in the
            // order it declared.
            return pi.Execute(p);
        }

        #region OnKeyPress

        private void FormEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Escape goes through the close-document plugin rather than calling Close directly.
            if (e.KeyChar == ((char)(int)Keys.Escape))
            {
                ExecutePlugin("SmartBudget.CloseDocument()");

                e.Handled = true;
            }
            // Character code 4 opens a debug window over the document's data values.
            if (e.KeyChar == (char)4)
            {
                FormDebug fdeb = new FormDebug(m_document.Data.Values);
                fdeb.Show();
            }
        }
        #endregion

        /// <summary>
        /// Saves the document locally and clears the unsaved-changes flag only when the save
        /// succeeds.
        /// </summary>
        public bool SaveToLocal()
        {
            if (Document.SaveToLocal(true))
            {
                m_askForSave = false;
                return true;
            }
            return false;
        }
    }
}
