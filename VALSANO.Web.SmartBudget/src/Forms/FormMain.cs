/*
 * Hosts the application shell: on load it creates the status-bar manager, subscribes to
 * ObjectManager.StateChanged, and starts background loads of complex data, the default account and
 * the navigator tree. Each load goes through an ObjectManager whose Loaded callback updates the
 * caption, the status text or the tree. Menu and toolbar tools are built in code, and
 * utm_ToolClick routes them by key to session commands: period, account, settings, online/offline,
 * navigator refresh and cache clearing. Navigator leaves open one FormDocumentList per object code
 * and link, and an already open list is reused. Closing saves bounds and settings and unsubscribes
 * from the static state event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.Service;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.Forms
{
    using ObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;
    using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;

    /// <summary>
    /// Главное окно: навигатор, меню и панель инструментов, строка состояния; родитель MDI для
    /// окон документов (BaseMDIChildForm ищет его по имени "FormMain").
    /// </summary>
    public class FormMain : BoundsStorableForm
    {
        #region Ключи меню и инструментов

        /// <summary>
        /// Each key is used three times: to register the tool in BuildMenu, to place it with
        /// FillToolbar/FillPopup, and to dispatch it in utm_ToolClick, so all three stay consistent
        /// through this one constant.
        /// </summary>
        private const string MAIN_MENU = "MAIN_MENU";
        private const string MAIN_TOOLBAR = "mainToolbar";
        private const string MENU_FILE = "menuFile";
        private const string MENU_SERVICE = "menuService";
        private const string MENU_WINDOW = "menuWindow";
        private const string TOOL_PERIOD = "periodTool";
        private const string TOOL_ACCOUNT = "accountTool";
        private const string TOOL_SETTINGS = "settingsTool";
        private const string TOOL_EXIT = "exitTool";
        private const string TOOL_ONLINE = "onlineTool";
        private const string TOOL_OFFLINE = "offlineTool";
        private const string TOOL_REFRESH = "refreshTool";
        private const string TOOL_CLEAR_CACHE = "clearCacheTool";
        private const string TOOL_WINDOWS = "windowListTool";

        #endregion

        /// <summary>
        /// Owns utm, which receives it in its constructor, so Dispose(bool) releases the toolbars
        /// manager along with it.
        /// </summary>
        private IContainer components;
        private UltraToolbarsManager utm;
        private UltraToolbarsDockArea Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea Toolbars_Dock_Area_Bottom;
        private UltraStatusBar statusBar;
        private UltraTree navigator;
        private Splitter splitter;

        /// <summary>
        /// Created in FormMain_Load rather than the constructor, so LoadNavigator, which calls
        /// StartProgress, must not run before Load; disposed in FormMain_FormClosed.
        /// </summary>
        private StatusBarManager m_statusManager;
        /// <summary>
        /// Null until the first LoadAccount, then reused so that Account_Saved is attached only
        /// once; EditAccount and ShowState both tolerate null.
        /// </summary>
        private PersonalAccount m_account;
        /// <summary>
        /// Идет загрузка навигатора (прогресс в строке состояния крутится, пока true)
        /// </summary>
        private bool m_navigatorLoading;

        public FormMain()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it needs utm to exist.
            BuildMenu();
        }

        #region Построение меню

        /// <summary>
        /// Главное меню, панель инструментов и список окон MDI.
        /// </summary>
        private void BuildMenu()
        {
            // Toolbars are added before any tool so the FillToolbar calls below can find them by
            // key.
            utm.Toolbars.Add(UToolbarsBuilder.CreateToolbarObject(utm, UToolbarType.MainMenu, MAIN_MENU, "Главное меню"));
            utm.Toolbars.Add(UToolbarsBuilder.CreateToolbarObject(utm, UToolbarType.ToolBar, MAIN_TOOLBAR, "Панель инструментов"));

            // Every tool is registered once in utm.Tools; the fills below add instances by key, so
            // TOOL_REFRESH, TOOL_PERIOD, TOOL_ONLINE and TOOL_OFFLINE appear in both a menu and
            // the toolbar and share SharedProps such as Enabled.
            AddTool(UToolsType.MenuPopup, MENU_FILE, "Файл");
            AddTool(UToolsType.MenuPopup, MENU_SERVICE, "Сервис");
            AddTool(UToolsType.MenuPopup, MENU_WINDOW, "Окно");
            AddTool(UToolsType.Button, TOOL_PERIOD, "Расчетный период...");
            AddTool(UToolsType.Button, TOOL_ACCOUNT, "Лицевой счет по умолчанию...");
            AddTool(UToolsType.Button, TOOL_SETTINGS, "Настройки...");
            AddTool(UToolsType.Button, TOOL_EXIT, "Выход");
            AddTool(UToolsType.Button, TOOL_ONLINE, "Работать в сети");
            AddTool(UToolsType.Button, TOOL_OFFLINE, "Работать автономно");
            AddTool(UToolsType.Button, TOOL_REFRESH, "Обновить навигатор");
            AddTool(UToolsType.Button, TOOL_CLEAR_CACHE, "Очистить кэш");
            AddTool(UToolsType.MDIWindowList, TOOL_WINDOWS, "Окна");

            UToolbarsBuilder.FillToolbar(utm, MAIN_MENU, new[] { MENU_FILE, MENU_SERVICE, MENU_WINDOW });
            UToolbarsBuilder.FillPopup(utm, MENU_FILE, new[] { TOOL_PERIOD, TOOL_ACCOUNT, TOOL_SETTINGS, TOOL_EXIT });
            UToolbarsBuilder.FillPopup(utm, MENU_SERVICE, new[] { TOOL_ONLINE, TOOL_OFFLINE, TOOL_REFRESH, TOOL_CLEAR_CACHE });
            UToolbarsBuilder.FillPopup(utm, MENU_WINDOW, new[] { TOOL_WINDOWS });
            UToolbarsBuilder.FillToolbar(utm, MAIN_TOOLBAR, new[] { TOOL_REFRESH, TOOL_PERIOD, TOOL_ONLINE, TOOL_OFFLINE });

            ((PopupMenuTool)utm.Tools[MENU_FILE]).Tools[TOOL_EXIT].InstanceProps.IsFirstInGroup = true;
            ((PopupMenuTool)utm.Tools[MENU_SERVICE]).Tools[TOOL_REFRESH].InstanceProps.IsFirstInGroup = true;
        }

        /// <summary>
        /// Registers a shared tool; it must run before any FillToolbar or FillPopup that names the
        /// key.
        /// </summary>
        private void AddTool(UToolsType type, string key, string caption)
        {
            utm.Tools.Add(UToolbarsBuilder.CreateToolBase(type, key, caption, null));
        }

        private void utm_ToolClick(object sender, ToolClickEventArgs e)
        {
            // Keys without a case, such as the popups and the MDI window list, fall through and do
            // nothing.
            switch (e.Tool.Key)
            {
                case TOOL_PERIOD:
                    EditPeriod();
                    break;
                case TOOL_ACCOUNT:
                    EditAccount();
                    break;
                case TOOL_SETTINGS:
                    EditSettings();
                    break;
                case TOOL_ONLINE:
                    SwitchOnline();
                    break;
                case TOOL_OFFLINE:
                    SwitchOffline();
                    break;
                case TOOL_REFRESH:
                    RefreshNavigator();
                    break;
                case TOOL_CLEAR_CACHE:
                    // The cache is cleared only after the user answers Yes.
                    if (MessageBox.Show("Очистить кэш пользователя? Локальные документы сохранятся.", "Очистка кэша",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        ClearCache();
                    break;
                case TOOL_EXIT:
                    Close();
                    break;
            }
        }

        #endregion

        #region Загрузка

        private void FormMain_Load(object sender, EventArgs e)
        {
            // Order matters: the status manager exists before LoadNavigator starts progress, and
            // the subscription precedes the first ShowState so no state change is missed.
            LoadBounds();
            // The lambda reads the field on every call, so the manager always sees the current
            // loading flag rather than a copy.
            m_statusManager = new StatusBarManager(statusBar, () => m_navigatorLoading);
            ObjectManager.StateChanged += ObjectManager_StateChanged;
            // m_account is still null here, so only the connection state is shown; the account is
            // appended when LoadAccount's Loaded fires.
            ShowState();
            RefreshPeriod();
            LoadComplexData();
            LoadAccount();
            LoadNavigator(false);
        }

        /// <summary>
        /// Данные о комплексе: заголовок окна.
        /// </summary>
        private void LoadComplexData()
        {
            // Sets a title from settings immediately; it is set again once ComplexData arrives.
            // When PrepareManager yields null the settings title stays.
            SetCaption();
            ObjectManager manager = ObjectManager.PrepareManager(new ComplexData());
            if (manager == null)
                return;
            manager.Loaded += (managed, data) => SetCaption();
            manager.LoadAsync();
        }

        private void SetCaption()
        {
            // Precedence is ComplexData.Title, then SmartClientSettings.ComplexName, then a fixed
            // name; with title "X" and user "ivanov" the caption becomes "X - ivanov", and with no
            // user it is just "X".
            string title = string.IsNullOrEmpty(ComplexData.Title) ? SmartClientSettings.ComplexName : ComplexData.Title;
            if (string.IsNullOrEmpty(title))
                title = "Смарт-клиент";
            Text = string.IsNullOrEmpty(SmartClientSettings.UserName)
                       ? title
                       : string.Format("{0} - {1}", title, SmartClientSettings.UserName);
        }

        /// <summary>
        /// Лицевой счет по умолчанию (показывается в строке состояния). Повторный вызов читает
        /// заново тот же объект.
        /// </summary>
        private void LoadAccount()
        {
            // Lazy creation keeps the same object and its single Saved subscription across
            // reloads.
            if (m_account == null)
            {
                m_account = new PersonalAccount();
                m_account.Saved += Account_Saved;
            }
            ObjectManager manager = ObjectManager.PrepareManager(m_account);
            if (manager == null)
                return;
            // The status bar refreshes once the account data arrives, which is what adds the
            // account number to the state text.
            manager.Loaded += (managed, data) => ShowState();
            manager.LoadAsync();
        }

        /// <summary>
        /// Загружает навигатор в фоне (из кэша или с сервиса) и строит дерево.
        /// </summary>
        private void LoadNavigator(bool force)
        {
            NavigatorTree tree = NavigatorTree.GetNavigatorTree();
            ObjectManager manager = ObjectManager.PrepareManager(tree);
            if (manager == null)
                return;
            // Only RefreshNavigator passes true; the initial load from FormMain_Load leaves
            // ForceDownload untouched.
            if (force)
                manager.ForceDownload = true;
            manager.Loaded += Navigator_Loaded;
            // The flag is set before LoadAsync so the progress lambda sees true from the start;
            // Navigator_Loaded clears it.
            m_navigatorLoading = true;
            m_statusManager.StartProgress("Загрузка навигатора", true, true);
            manager.LoadAsync();
        }

        private void Navigator_Loaded(ILoadResult managed, object data)
        {
            // Progress is stopped before the IsDisposed check, so the indicator never keeps
            // spinning even when the callback arrives after the form closed.
            m_navigatorLoading = false;
            m_statusManager.StopProgress();
            if (IsDisposed)
                return;
            NavigatorTree tree = (NavigatorTree)managed;
            // Null data means the load failed; the previous tree stays as it was, and the message
            // gets LoadResult.U appended only when it is non-empty.
            if (data == null)
            {
                string message = "Навигатор не загружен.";
                if (managed.LoadResult != null && !string.IsNullOrEmpty(managed.LoadResult.U))
                    message += " " + managed.LoadResult.U;
                ClientLogger.Error(message);
                SetStatusText(message);
                return;
            }
            // Clearing first keeps a refresh from appending a second copy of the tree.
            navigator.Nodes.Clear();
            tree.BuildTree(navigator);
            // The status image shows whether the tree came from the service or not.
            CommonUtils.SetStatusImage(statusBar, tree.IsFromService);
            ShowState();
        }

        #endregion

        #region Навигатор

        private void navigator_DoubleClick(object sender, EventArgs e)
        {
            OpenSelectedNode();
        }

        /// <summary>
        /// Enter в навигаторе (форма видит клавиши раньше элементов: KeyPreview).
        /// </summary>
        private void FormMain_KeyDown(object sender, KeyEventArgs e)
        {
            // Only handled while the navigator has focus; Handled stops the key from reaching
            // other controls.
            if (e.KeyCode == Keys.Enter && navigator.ContainsFocus)
            {
                OpenSelectedNode();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Лист навигатора открывает список своего объекта.
        /// </summary>
        private void OpenSelectedNode()
        {
            // Only the first selected node is considered.
            if (navigator.SelectedNodes.Count == 0)
                return;
            UltraTreeNode node = navigator.SelectedNodes[0];
            TreeLeaf leaf = node.Tag as TreeLeaf;
            // Only true leaves open a list: a node whose Tag is not a TreeLeaf, or one that has
            // child nodes, is ignored.
            if (leaf == null || node.Nodes.Count != 0)
                return;
            // The leaf's ToString() serves as the object code and its Key as the navigator link.
            OpenList(leaf.ToString(), leaf.Key);
        }

        /// <summary>
        /// Открывает окно списка объекта навигатора (FormDocumentList) по коду объекта и ссылке
        /// узла; уже открытый список того же узла активируется.
        /// </summary>
        /// <param name="code">Код объекта (OBJ_CODE узла)</param>
        /// <param name="link">Ссылка узла навигатора (LINK)</param>
        public FormDocumentList OpenList(string code, string link)
        {
            ClientLogger.Debug(string.Format("Открываем список объекта [{0}] узла навигатора [{1}]", code, link));
            // A linear scan of MDI children; a match needs both code and link to be equal (ordinal
            // string comparison), so the same object under another node opens a separate list.
            foreach (Form child in MdiChildren)
            {
                FormDocumentList open = child as FormDocumentList;
                if (open != null && open.ObjectCode == code && open.NavigatorLink == link)
                {
                    open.Activate();
                    return open;
                }
            }
            FormDocumentList form = new FormDocumentList(code, link);
            form.Show();
            return form;
        }

        /// <summary>
        /// Перезагружает навигатор с сервиса.
        /// </summary>
        public void RefreshNavigator()
        {
            LoadNavigator(true);
        }

        #endregion

        #region Строка состояния

        /// <summary>
        /// STATUS_KEY names the spring-sized panel created in InitializeComponent.
        /// </summary>
        private void SetStatusText(string text)
        {
            statusBar.Panels[StatusBarManager.STATUS_KEY].Text = text;
        }

        /// <summary>
        /// Состояние соединения и лицевой счет; доступность переключения он-лайн/автономно.
        /// </summary>
        private void ShowState()
        {
            // Guards against load and state callbacks that arrive after the form was disposed.
            if (IsDisposed)
                return;
            string state;
            switch (ObjectManager.State)
            {
                case ManagerState.Online:
                    state = "В сети";
                    break;
                case ManagerState.Offline:
                    state = "Автономно";
                    break;
                case ManagerState.Disconnected:
                    state = "Нет связи с сервером";
                    break;
                default:
                    state = "";
                    break;
            }
            // For example, "В сети" with account 123 becomes "В сети   Лицевой счет: 123".
            if (m_account != null && !string.IsNullOrEmpty(m_account.Account))
                state = string.Format("{0}   Лицевой счет: {1}", state, m_account.Account);
            SetStatusText(state);
            // Each switch is disabled only when that state is already active; while Disconnected,
            // both switches stay enabled.
            utm.Tools[TOOL_ONLINE].SharedProps.Enabled = !ObjectManager.IsOnline;
            utm.Tools[TOOL_OFFLINE].SharedProps.Enabled = !ObjectManager.IsOffline;
        }

        /// <summary>
        /// ServiceWrapper меняет состояние и из фоновых потоков.
        /// </summary>
        private void ObjectManager_StateChanged()
        {
            // Without a handle BeginInvoke cannot post, so notifications before creation or after
            // destruction are dropped.
            if (IsDisposed || !IsHandleCreated)
                return;
            if (InvokeRequired)
            {
                // BeginInvoke posts asynchronously, so the background thread raising the event is
                // not blocked by the UI.
                BeginInvoke(new MethodInvoker(ShowState));
                return;
            }
            ShowState();
        }

        /// <summary>
        /// Расчетный период в строке состояния.
        /// </summary>
        private void RefreshPeriod()
        {
            // Errors are logged and swallowed so that a display failure does not abort
            // FormMain_Load or a Saved callback.
            try
            {
                StatusBarManager.SetStatusBarInfo(statusBar, true, true);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка отображения расчетного периода. ", ex);
            }
        }

        #endregion

        #region Команды сеанса

        /// <summary>
        /// Расчетный период: правка, сохранение на сервере, строка состояния обновляется по Saved.
        /// </summary>
        public void EditPeriod()
        {
            DateManager dateManager = DateManager.GetDateManager();
            // The data is read before the dialog so that FormPeriod edits the current values.
            dateManager.GetData();
            using (var form = new FormPeriod(dateManager))
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
            }
            // The handler is attached only after OK and before Save, so the server result
            // refreshes the panel; the direct call below shows the new period immediately.
            dateManager.Saved += (sender, result) => RefreshPeriod();
            dateManager.Save();
            RefreshPeriod();
        }

        /// <summary>
        /// Лицевой счет по умолчанию: выбор или ввод и сохранение на сервере.
        /// </summary>
        public void EditAccount()
        {
            // Before the first LoadAccount there is nothing to edit.
            if (m_account == null)
                return;
            using (var form = new FormAccount(m_account))
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
            }
            // The server's answer arrives in Account_Saved; ShowState shows the edited value right
            // away.
            m_account.SaveToServer();
            ShowState();
        }

        /// <summary>
        /// Отказ сервера показывается, как и другие, и лицевой счет, оставшийся на сервере, читается заново.
        /// </summary>
        private void Account_Saved(object sender, OperationResult result)
        {
            // On failure the value stored on the server is reloaded, replacing the local edit; on
            // success only the status is refreshed.
            if (result != OperationResult.SuccessfulyDone)
            {
                CommonUtils.ShowErrMsg(m_account, "Ошибка сохранения лицевого счета по умолчанию. ");
                LoadAccount();
            }
            ShowState();
        }

        public void EditSettings()
        {
            using (var form = new FormSettings())
            {
                // Settings can change ComplexName or UserName, both used by SetCaption.
                if (form.ShowDialog(this) == DialogResult.OK)
                    SetCaption();
            }
        }

        /// <summary>
        /// Переход в он-лайн: в автономном режиме сервис не вызывается, поэтому сначала
        /// отсоединенный режим, где ConfirmServiceConnect спрашивает пользователя и дозванивается,
        /// затем проверка сервиса, которая и возвращает состояние Online.
        /// </summary>
        public void SwitchOnline()
        {
            if (ObjectManager.IsOnline)
                return;
            // Saved so that every failure path, whether a declined confirmation, an error, or a
            // state that is not Online, restores it at the end.
            ManagerState previous = ObjectManager.State;
            ObjectManager.SwitchOnline = false;
            ObjectManager.State = ManagerState.Disconnected;
            if (ServiceWrapper.ConfirmServiceConnect())
            {
                ServerGetResult result = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                // The branch proceeds only when ShowErrMsg returns false and the state actually
                // became Online.
                if (!CommonUtils.ShowErrMsg(result, "Не удалось подключиться к серверу.\r\n") && ObjectManager.IsOnline)
                {
                    ObjectManager.SwitchOnline = false;
                    // After a successful reconnection the cache is checked and the period panel is
                    // refreshed before returning.
                    CommonUtils.CheckCacheActual();
                    RefreshPeriod();
                    return;
                }
            }
            ObjectManager.SwitchOnline = false;
            ObjectManager.State = previous;
        }

        /// <summary>
        /// Автономная работа с данными кэша.
        /// </summary>
        public void SwitchOffline()
        {
            // Only the state is set here, with no confirmation and no service call.
            ObjectManager.State = ManagerState.Offline;
        }

        /// <summary>
        /// Очищает кэш пользователя, оставляя локальные документы.
        /// </summary>
        public void ClearCache()
        {
            Mapper.ClearUserCache(true);
            // This text replaces the connection state in the panel until the next ShowState.
            SetStatusText("Кэш очищен");
        }

        #endregion

        #region Закрытие

        /// <summary>
        /// Дочерние окна получают FormClosing (MdiFormClosing) раньше главного и спрашивают о
        /// сохранении; отказ одного из них приходит сюда как e.Cancel и отменяет выход.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Bounds and settings are saved only when no child window has cancelled the close.
            if (e.Cancel)
                return;
            SaveBounds();
            SmartClientSettings.Save(true);
        }

        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The event is static, so without unsubscribing it would keep calling into this closed
            // form.
            ObjectManager.StateChanged -= ObjectManager_StateChanged;
            if (m_statusManager != null)
                m_statusManager.Dispose();
            if (m_account != null)
                m_account.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            // components holds utm, so this releases the toolbars manager.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// utm's configuration is bracketed by BeginInit/EndInit, and the panel keys come from
        /// StatusBarManager constants so that SetStatusText, progress and period display find their
        /// panels.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var statusPanel = new UltraStatusPanel();
            var progressPanel = new UltraStatusPanel();
            var periodPanel = new UltraStatusPanel();
            var imagePanel = new UltraStatusPanel();
            statusBar = new UltraStatusBar();
            navigator = new UltraTree();
            splitter = new Splitter();
            utm = new UltraToolbarsManager(components);
            Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
            Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
            Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
            ((ISupportInitialize)utm).BeginInit();
            SuspendLayout();
            // 
            // statusBar
            // 
            statusBar.Location = new Point(0, 577);
            statusBar.Name = "statusBar";
            statusPanel.Key = StatusBarManager.STATUS_KEY;
            statusPanel.SizingMode = PanelSizingMode.Spring;
            progressPanel.Key = StatusBarManager.PROGRESS_KEY;
            progressPanel.ProgressBarInfo.Maximum = 100;
            progressPanel.Style = PanelStyle.Progress;
            progressPanel.Width = 200;
            periodPanel.Key = StatusBarManager.PERIOD_KEY;
            periodPanel.SizingMode = PanelSizingMode.Automatic;
            periodPanel.ToolTipText = "Расчетный период";
            imagePanel.Key = StatusBarManager.IMAGE_KEY;
            imagePanel.SizingMode = PanelSizingMode.Automatic;
            statusBar.Panels.AddRange(new[] { statusPanel, progressPanel, periodPanel, imagePanel });
            statusBar.Size = new Size(900, 23);
            statusBar.TabIndex = 3;
            // 
            // navigator
            // 
            navigator.Dock = DockStyle.Left;
            navigator.Name = "navigator";
            navigator.Size = new Size(260, 549);
            navigator.TabIndex = 1;
            navigator.DoubleClick += navigator_DoubleClick;
            // 
            // splitter
            // 
            splitter.Dock = DockStyle.Left;
            splitter.Name = "splitter";
            splitter.Width = 4;
            // 
            // utm
            // 
            utm.DesignerFlags = 1;
            utm.DockWithinContainer = this;
            utm.ShowFullMenusDelay = 500;
            utm.Style = ToolbarStyle.Office2003;
            utm.ToolClick += utm_ToolClick;
            // 
            // Toolbars_Dock_Area_Left
            // 
            Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            Toolbars_Dock_Area_Left.Name = "Toolbars_Dock_Area_Left";
            Toolbars_Dock_Area_Left.ToolbarsManager = utm;
            // 
            // Toolbars_Dock_Area_Right
            // 
            Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            Toolbars_Dock_Area_Right.Name = "Toolbars_Dock_Area_Right";
            Toolbars_Dock_Area_Right.ToolbarsManager = utm;
            // 
            // Toolbars_Dock_Area_Top
            // 
            Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            Toolbars_Dock_Area_Top.Name = "Toolbars_Dock_Area_Top";
            Toolbars_Dock_Area_Top.ToolbarsManager = utm;
            // 
            // Toolbars_Dock_Area_Bottom
            // 
            Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            Toolbars_Dock_Area_Bottom.Name = "Toolbars_Dock_Area_Bottom";
            Toolbars_Dock_Area_Bottom.ToolbarsManager = utm;
            // 
            // FormMain
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(900, 600);
            // the MDI client goes first, so the docked controls take their edges before it fills the rest
            IsMdiContainer = true;
            Controls.Add(splitter);
            Controls.Add(navigator);
            Controls.Add(Toolbars_Dock_Area_Left);
            Controls.Add(Toolbars_Dock_Area_Right);
            Controls.Add(Toolbars_Dock_Area_Top);
            Controls.Add(Toolbars_Dock_Area_Bottom);
            Controls.Add(statusBar);
            KeyPreview = true;
            Name = "FormMain";
            Text = "Смарт-клиент";
            Load += FormMain_Load;
            KeyDown += FormMain_KeyDown;
            FormClosing += FormMain_FormClosing;
            FormClosed += FormMain_FormClosed;
            ((ISupportInitialize)utm).EndInit();
            ResumeLayout(false);
        }
    }
}
