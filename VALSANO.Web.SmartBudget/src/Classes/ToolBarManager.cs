/* 
Класс предназначен для поиска и загрузки toolbar-ов.
*/

using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolbars;

using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;
using PelneNo.Services;
using VALSANO.Web.SmartBudget.PelneNo;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Holds one toolbar description as a DataSet and builds it either into UltraToolbarsManager
    /// tools or into a ToolStrip. LoadCached or GetFromWebService must fill the DataSet before a
    /// BuildToolBar call. Table 0 holds the top-level rows, and table 1 holds sub-buttons linked to
    /// them through the parent_button column.
    /// </summary>
    public sealed class ToolBarManager : Interfaces.IManagableObject, ICacheable, IGetable, ILoadResult
    {
        /// <summary>
        /// Bit of VisibleMask that, when set, keeps a drop-down tool visible even if none of its
        /// sub-tools can be used. 0x10 is 16, so a visible value of "16" or "17" keeps the tool,
        /// while "0" lets it be hidden.
        /// </summary>
        private const int VISIBLE_BIT = 0x10;
        /// <summary>
        /// Column of table 1 that names the top-level button a sub-button belongs to. It is used in
        /// the DataTable.Select filters below.
        /// </summary>
        public const string PARENT_BUTTON = "parent_button";
        #region IManagableObject Members
        /// <summary>
        /// The only type that GetSerializeTypes hands out. It matches the DataSet that LoadCached
        /// expects back from the cache.
        /// </summary>
        readonly Type[] m_possibleTypes = new Type[] { typeof(DataSet) };
        #endregion

        /// <summary>
        /// m_toolbarCode is sent to the service and appears in logs, while m_saveCode only shapes
        /// the cache key. The shorter PrepareToolBarManager overload sets both to the same value.
        /// </summary>
        readonly string m_toolbarCode = "";
        readonly string m_saveCode = "";
        /// <summary>
        /// Set by LoadCached or GetFromWebService only after the DataSet has proved to hold at
        /// least one table. While it is null, both BuildToolBar overloads return without building
        /// anything.
        /// </summary>
        private DataSet m_toolbar;
        readonly bool m_isEditToolbar = false;
        /// <summary>
        /// Part of both the service request and the cache key, so managers that differ only in this
        /// value are loaded and cached separately.
        /// </summary>
        private string m_nLink = "";
        /// <summary>
        /// Copied from SmartClientSettings.ForceToolbar when the manager is prepared, so later
        /// changes to that setting do not affect an existing manager.
        /// </summary>
        bool m_downloadForced = false;

        /// <summary>
        /// Private, so instances come only from PrepareToolBarManager, which also sets the link and
        /// the forced-download flag.
        /// </summary>
        private ToolBarManager(string toolbarCode, string saveCode, bool isEdit)
        {
            m_toolbarCode = toolbarCode;
            m_saveCode = saveCode;
            m_isEditToolbar = isEdit;
        }

        /// <summary>
        /// Shorter form for a toolbar whose own code is also its cache code.
        /// </summary>
        public static ToolBarManager PrepareToolBarManager(string objectCode, bool isEditToolbar, string nLink)
        {
            return PrepareToolBarManager(objectCode, objectCode, isEditToolbar, nLink);
        }

        /// <summary>
        /// Устанавливает данные для поиска
        /// </summary>
        /// <param name="objectCode">Код объекта тулбара</param>
        /// <param name="saveCode">Код объекта для which тулбар</param>
        public static ToolBarManager PrepareToolBarManager(string objectCode, string saveCode, bool isEditToolbar, string nLink)
        {
            ToolBarManager toolBar = new ToolBarManager(objectCode, saveCode, isEditToolbar);
            toolBar.m_downloadForced = SmartClientSettings.ForceToolbar;
            toolBar.m_nLink = nLink;
            return toolBar;
        }

        public bool IsDownloadForced
        {
            get { return m_downloadForced; }
        }
        #region IManagableObject Members
        /// <summary>
        /// Defaults to true; a caller may turn caching off for a single instance.
        /// </summary>
        bool m_isCacheable = true;

        public bool IsCacheable
        {
            get { return m_isCacheable; }
            set { m_isCacheable = value; }
        }
        #endregion

        public ServerResult LoadResult
        {
            get;
            set;
        }

        #region ICacheable Members

        public Type[] GetSerializeTypes()
        {
            return m_possibleTypes;
        }

        /// <summary>
        /// Builds the cache key from the save code and the link, with a separate name for the edit
        /// variant. For saveCode "doc" and link "7" it gives toolbar_doc\toolbar_doc#7, or
        /// toolbar_doc\toolbar_edit_doc#7 for the edit toolbar.
        /// </summary>
        public string GetSaveId()
        {
            if (m_isEditToolbar)
                return String.Format("toolbar_{0}\\toolbar_edit_{0}#{1}", m_saveCode, m_nLink);
            return String.Format("toolbar_{0}\\toolbar_{0}#{1}", m_saveCode, m_nLink);
        }

        #endregion

        #region IGetable Members

        /// <summary>
        /// Keeps the cached value only if it is a DataSet with at least one table. Anything else
        /// yields null and leaves m_toolbar unchanged, so a later BuildToolBar sees the earlier
        /// data or none at all.
        /// </summary>
        public object LoadCached(object data)
        {
            ClientLogger.Debug(String.Format("Пытаемся загрузить тулбар из кэша [{0}, {1}, {2}].", m_toolbarCode, m_isEditToolbar, m_nLink));
            try
            {
                // The as cast turns a value of the wrong type into null instead of throwing, so it
                // ends up in the format check below rather than in the catch.
                DataSet ds = data as DataSet;

                ClientLogger.Debug(String.Format("Тулбар загружен."));
                if (ds == null || ds.Tables.Count == 0)
                {
                    ClientLogger.Error(String.Format("Тулбар [{0}, {1}] загружен, но формат некорректен, возвращаем null.", m_toolbarCode, m_nLink));
                    return null;
                }
                
                m_toolbar = ds;
                return ds;
            }
            catch (Exception exc)
            {
                ClientLogger.Error("Ошибка при загрузке тулбара из кэша, возвращаем null. ", exc);
                return null;
            }
        }

        /// <summary>Загрузить новый тулбар</summary>
        public ServerResult GetFromWebService(SyroNix service)
        {
            ClientLogger.Debug(String.Format("Пытаемся загрузить тулбар через сервис [{0}, {1}, {2}, {3}].", m_toolbarCode, m_isEditToolbar, m_nLink, m_downloadForced));
            // Edit toolbars are requested with type "2" and ordinary ones with "1". The other
            // fixed argument is passed through as is.
            string objectToolbarType = (m_isEditToolbar) ? "2" : "1";
            ServerResult result = service.GetToolBar(SmartClientSettings.ConnectionString, m_toolbarCode,
                objectToolbarType, "16", m_nLink);
            // When S is false, the service result is returned untouched after logging, and
            // m_toolbar is not changed.
            if (!result.S)
            {
                ClientLogger.Error(String.Format("Ошибка на сервисе при получении тулбара.{0}", result.L));
                return result;
            }

            // The cast assumes the returned result is a ServerQueryResult. A null, non-byte or
            // empty D is turned into a result with S false and a user message, so it never reaches
            // the unpacker.
            byte[] infoBuffer = ((ServerQueryResult)(result)).D as byte[];
            if (infoBuffer == null || infoBuffer.Length == 0)
            {
                ClientLogger.Error(String.Format("Буфер с инфой тулбара пуст, возвращаем null."));
                result.S = false;
                result.U = "Ошибка загрузки тулбара";
                return result;
            }

            // UnPackData turns the byte payload back into a DataSet. A null or table-less outcome
            // is handled the same way as an empty buffer.
            DataSet ds = (infoBuffer as byte[]).UnPackData<DataSet>();
            
            ClientLogger.Debug(String.Format("Тулбар загружен."));
            if (ds == null || ds.Tables.Count == 0)
            {
                ClientLogger.Error(String.Format("Тулбар [{0}, {1}] загружен, но формат некорректен, возвращаем null.", m_toolbarCode, m_nLink));
                result.S = false;
                result.U = "Ошибка загрузки тулбара";
                return result;
            }
            
            m_toolbar = ds;
            // On success the method returns a new result wrapping the DataSet rather than the
            // service result. Setting m_toolbar first lets BuildToolBar run right after this call.
            return ServiceWrapper.GetResultObject(ds, true);
        }

        #endregion
        
        #region Построение прицепляемых toolbar-ов
        
        /// <summary>Этот метод является основным и вызывается из заголовка документа</summary>
        /// <param name="utbManager">Менеджер на который необходимо 'повесить' toolbar</param>
        /// <param name="objectAccess">Уровень доступа к действиям над объектом</param>
        public void BuildToolBar(UltraToolbarsManager utbManager, short objectAccess)
        {
            // Builds nothing unless data were loaded and a manager was given. Tools go onto the
            // manager's first toolbar. Any exception is logged and swallowed, so tools added
            // before the failure stay in place.
            ClientLogger.Debug("Строим тулбар.");
            if (m_toolbar == null || m_toolbar.Tables.Count == 0)
            {
                ClientLogger.Debug("Не строим тулбар, поскольку нет данных");
                return;
            }
            if (utbManager == null)
            {
                ClientLogger.Debug("Не рисуем тулбар, поскольку UltraToolbarsManager == null");
                return;
            }
            
            try
            {
                CreateToolBar(utbManager.Toolbars[0].Tools, objectAccess);
                ClientLogger.Debug("Тулбар построен.");
            }
            catch(Exception exc)
            {
                ClientLogger.Error("Ошибка построения тулбара. ", exc);
            }
        }

        public void BuildToolBar(ToolStrip toolStrip, short objectAccess)
        {
            // Uses the same guards and error handling as the other overload, but produces standard
            // ToolStrip items. objectAccess is matched against each row's access mask to enable or
            // disable the items.
            ClientLogger.Debug("Строим тулбар.");
            if (m_toolbar == null || m_toolbar.Tables.Count == 0)
            {
                ClientLogger.Debug("Не строим тулбар, поскольку нет данных");
                return;
            }
            if (toolStrip == null)
            {
                ClientLogger.Debug("Не рисуем тулбар, поскольку UltraToolbarsManager == null");
                return;
            }

            try
            {
                CreateToolBar(toolStrip, objectAccess);
                ClientLogger.Debug("Тулбар построен.");
            }
            catch (Exception exc)
            {
                ClientLogger.Error("Ошибка построения тулбара. ", exc);
            }
        }

        /// <summary>Рекурсивный метод выполняющий отрисовку всех кнопок toolbar-а</summary>
        /// <param name="toolsCollection">Коллекция кнопок для обработки на данном уровне</param>
        /// <param name="objectAccess">Уровень доступа к объекту</param>
        private void CreateToolBar(ToolsCollection toolsCollection, short objectAccess)
        {
            // Set after a row whose tooltip is "-" or "\-". It is cleared once the next created
            // tool has been marked first in its group, so a marker row draws a group line before
            // the tool that follows it.
            bool isGroupedTool = false;
            for (int i = 0; i < m_toolbar.Tables[0].Rows.Count; i++)
            {
                // Each row of table 0 becomes at most one top-level tool. Rows with a style other
                // than "0" or "5" create nothing, but they can still start a group and still pass
                // the checks at the end of the loop.
                ExtendedToolProps toolProps = ExtendedToolProps.CreateToolProps(m_toolbar.Tables[0].Rows[i]);
                Image icon = AssemblyHandler.GetToolIcon(toolProps.Plugin, toolProps.ToolIconName);

                ToolBase toolBase = null;
                ToolBase instanceToolBase = null;

                switch (toolProps.ToolStyle)
                {
                    // простая кнопка
                    case "0":
                        ButtonTool button = new ButtonTool(toolProps.ButtonName);
                        toolBase = button;
                        // The tool is first registered in the manager's shared Tools collection
                        // and then placed on this toolbar by key. The ToolProps tag is set on both
                        // the toolbar instance and the shared tool.
                        toolsCollection.ToolbarsManager.Tools.Add(toolBase);
                        instanceToolBase = toolsCollection.AddTool(toolProps.ButtonName);
                        toolsCollection[toolProps.ButtonName].Tag = new ToolProps(toolProps.ToolCode, toolProps.Plugin, toolProps.AccessMask, toolProps.VisibleMask);

                        button.SharedProps.ToolTipText = toolProps.ToolTip;
                        button.SharedProps.Caption = toolProps.ToolTip;

                        button.SharedProps.AppearancesSmall.Appearance.Image = icon;
                        button.SharedProps.AppearancesLarge.Appearance.Image = icon;
                        button.Tag = new ToolProps(toolProps.ToolCode, toolProps.Plugin, toolProps.AccessMask, toolProps.VisibleMask);

                        SetShortcut(button.SharedProps, toolProps.ShortcutString);

                        break;

                    // развернутый тулбар
                    case "5":
                        // Style "5" becomes a drop-down only when table 1 has rows whose
                        // parent_button equals this button name. With no such rows it is built
                        // exactly like a plain button.
                        DataRow[] subButtons = m_toolbar.Tables[1].Select(string.Format("{0} = '{1}'", PARENT_BUTTON, toolProps.ButtonName));
                        if (subButtons.Length == 0)
                        {
                            ButtonTool expandedToolButton = new ButtonTool(toolProps.ButtonName);
                            toolBase = expandedToolButton;
                            toolsCollection.ToolbarsManager.Tools.Add(toolBase);
                            instanceToolBase = toolsCollection.AddTool(toolProps.ButtonName);
                            toolsCollection[toolProps.ButtonName].Tag = new ToolProps(toolProps.ToolCode, toolProps.Plugin, toolProps.AccessMask, toolProps.VisibleMask);

                            expandedToolButton.SharedProps.ToolTipText = toolProps.ToolTip;
                            expandedToolButton.SharedProps.Caption = toolProps.ToolTip;

                            expandedToolButton.SharedProps.AppearancesSmall.Appearance.Image = icon;
                            expandedToolButton.SharedProps.AppearancesLarge.Appearance.Image = icon;
                            expandedToolButton.Tag = new ToolProps(toolProps.ToolCode, toolProps.Plugin, toolProps.AccessMask, toolProps.VisibleMask);
                            SetShortcut(expandedToolButton.SharedProps, toolProps.ShortcutString);
                            break;
                        }

                        PopupMenuTool buildToolBar = new PopupMenuTool(toolProps.ButtonName);
                        toolBase = buildToolBar;
                        toolsCollection.ToolbarsManager.Tools.Add(toolBase);
                        instanceToolBase = toolsCollection.AddTool(toolProps.ButtonName);
                        toolsCollection[toolProps.ButtonName].Tag = new ToolProps(toolProps.ToolCode, toolProps.Plugin, toolProps.AccessMask, toolProps.VisibleMask);

                        buildToolBar.SharedProps.ToolTipText = toolProps.ToolTip;
                        buildToolBar.SharedProps.Caption = toolProps.ToolTip;

                        buildToolBar.SharedProps.AppearancesSmall.Appearance.Image = icon;
                        buildToolBar.SharedProps.AppearancesLarge.Appearance.Image = icon;
                        // The segmented arrow style separates the clickable button part from the
                        // arrow that opens the sub-buttons.
                        buildToolBar.DropDownArrowStyle = DropDownArrowStyle.Segmented;
                        buildToolBar.Tag = new ToolProps(toolProps.ToolCode, toolProps.Plugin, toolProps.AccessMask, toolProps.VisibleMask);

                        SetShortcut(buildToolBar.SharedProps, toolProps.ShortcutString);

                        // Sub-buttons are created only after the popup has been registered,
                        // because each one is added to both the shared Tools and the popup's own
                        // Tools.
                        CreateSubButtons(toolProps.ButtonName, m_toolbar, toolsCollection.ToolbarsManager, buildToolBar, objectAccess);
                        break;
                }

                // instanceToolBase stays null for unknown styles, so a pending group mark waits
                // for the next row that actually creates a tool.
                if (isGroupedTool && instanceToolBase != null && instanceToolBase.InstanceProps != null)
                {
                    instanceToolBase.InstanceProps.IsFirstInGroup = true;
                    isGroupedTool = false;
                }

                if ("-".Equals(toolProps.ToolTip) || "\\-".Equals(toolProps.ToolTip))
                    isGroupedTool = true;

                // Rows whose access mask did not parse keep their default enabled state. With mask
                // 6 and objectAccess 2, 6 & 2 = 2 and the tool is enabled. With objectAccess 1 the
                // result is 0 and the tool is disabled.
                if (toolProps.AccessParsed && toolBase != null)
                    toolBase.SharedProps.Enabled = ((toolProps.AccessMask & objectAccess) > 0);
            }

            // First pass over the placed tools. Any tagged tool that is not a popup with children
            // and has an empty plugin is hidden; this includes "-" marker rows that carry no
            // plugin.
            ToolEnumerator enumerator = toolsCollection.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ToolBase tb = enumerator.Current;
                    ToolProps props = tb.Tag as ToolProps;
                    PopupMenuTool ptb = tb as PopupMenuTool;
                    // если на кнопке нет действия и она не раскрывающая, а просто кнопка - делаем ее невидимой
                    if (props != null)
                        if (ptb == null || ptb.Tools.Count <= 0)
                            if (Misc.IsStringEmpty(props.Plugin))
                                tb.SharedProps.Visible = false;
                }

            }
            finally
            {
                // The ToolEnumerator is disposed only if it implements IDisposable, which matches
                // what foreach would do.
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }


            // Second pass, run after the sub-buttons have their final enabled state. A popup whose
            // VisibleMask lacks bit 0x10 is hidden when none of its sub-tools is both resolved
            // visible and resolved enabled. With VisibleMask 0 and every sub-button disabled by
            // access, the popup disappears; with VisibleMask 16 it stays.
            enumerator = toolsCollection.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ToolBase tb = enumerator.Current;
                    ToolProps props = tb.Tag as ToolProps;
                    PopupMenuTool ptb = tb as PopupMenuTool;
                    if (props == null || ptb == null || (ptb).Tools.Count == 0)
                        continue;

                    // если кнопку нужно скрывать при отсутствии действий над ней
                    if ((props.VisibleMask & VISIBLE_BIT) == 0)
                    {
                        ToolEnumerator subEnumerator = ptb.Tools.GetEnumerator();
                        bool hasAvailable = false;
                        try
                        {
                            while (subEnumerator.MoveNext())
                            {
                                ToolBase stb = subEnumerator.Current;
                                // The search stops at the first usable sub-tool, so one available
                                // entry is enough to keep the popup visible.
                                if (stb.VisibleResolved && stb.EnabledResolved)
                                {
                                    hasAvailable = true;
                                    break;
                                }
                            }                            
                        }
                        finally
                        {
                            IDisposable subDisposable = subEnumerator as IDisposable;
                            if (subDisposable != null)
                                subDisposable.Dispose();
                        }
                        if (!hasAvailable)
                            tb.SharedProps.Visible = false;
                    }
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                    disposable.Dispose();
            }                        
        }

        private void CreateToolBar(ToolStrip toolStrip, short objectAccess)
        {            
            // Builds the same rows as icon-only ToolStrip items. Unlike the other overload, a "-"
            // row adds a real separator right after its item. Table 1 rows are used here only to
            // decide whether a row becomes a drop-down button.
            for (int i = 0; i < m_toolbar.Tables[0].Rows.Count; i++)
            {
                ExtendedToolProps toolProps = ExtendedToolProps.CreateToolProps(m_toolbar.Tables[0].Rows[i]);
                Image icon = AssemblyHandler.GetToolIcon(toolProps.Plugin, toolProps.ToolIconName);
                
                ToolStripItem toolBase = null;

                switch (toolProps.ToolStyle)
                {
                    // простая кнопка
                    case "0":
                        // The item's Name is the button name, so it can be looked up in Items by
                        // that key right after it is added.
                        ToolStripButton button = new ToolStripButton(toolProps.Caption, icon, null, toolProps.ButtonName);                        
                        toolBase = button;        

                        toolStrip.Items.Add(toolBase);
                        toolStrip.Items[toolProps.ButtonName].Tag = new ToolProps(toolProps.ToolCode, toolProps.Plugin, toolProps.AccessMask, toolProps.VisibleMask);

                        button.ToolTipText = toolProps.ToolTip;                        

                        button.Tag = new ToolProps(toolProps.ToolCode, toolProps.Plugin, toolProps.AccessMask, toolProps.VisibleMask);
                        button.DisplayStyle = ToolStripItemDisplayStyle.Image;

                        break;

                    // развернутый тулбар
                    case "5":
                        DataRow[] subButtons = m_toolbar.Tables[1].Select(string.Format("{0} = '{1}'", PARENT_BUTTON, toolProps.ButtonName));
                        if (subButtons.Length == 0)
                        {
                            ToolStripButton expandedToolButton = new ToolStripButton(toolProps.Caption, icon, null, toolProps.ButtonName);
                            toolBase = expandedToolButton;                            

                            toolStrip.Items.Add(toolBase);
                            toolStrip.Items[toolProps.ButtonName].Tag = new ToolProps(toolProps.ToolCode, toolProps.Plugin, toolProps.AccessMask, toolProps.VisibleMask);

                            expandedToolButton.ToolTipText = toolProps.ToolTip;                            

                            expandedToolButton.Tag = new ToolProps(toolProps.ToolCode, toolProps.Plugin, toolProps.AccessMask, toolProps.VisibleMask);
                            expandedToolButton.DisplayStyle = ToolStripItemDisplayStyle.Image;

                            break;
                        }

                        ToolStripDropDownButton dropDownButton = new ToolStripDropDownButton(toolProps.Caption, icon, null, toolProps.ButtonName);
                        toolBase = dropDownButton;                        

                        toolStrip.Items.Add(toolBase);
                        toolStrip.Items[toolProps.ButtonName].Tag = new ToolProps(toolProps.ToolCode, toolProps.Plugin, toolProps.AccessMask, toolProps.VisibleMask);

                        dropDownButton.ToolTipText = toolProps.ToolTip;                        

                        dropDownButton.Tag = new ToolProps(toolProps.ToolCode, toolProps.Plugin, toolProps.AccessMask, toolProps.VisibleMask);

                        dropDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
                        break;
                }

                // The separator follows the marker row's own item, and that item is made
                // unavailable in the next pass if it has no plugin.
                if ("-".Equals(toolProps.ToolTip) || "\\-".Equals(toolProps.ToolTip))
                    toolStrip.Items.Add(new ToolStripSeparator());

                if (toolProps.AccessParsed && toolBase != null)
                    toolBase.Enabled = ((toolProps.AccessMask & objectAccess) > 0);
            }

            // Items that have no action and no drop-down children are made unavailable, which
            // takes them out of the layout as well as out of view.
            foreach (ToolStripItem item in toolStrip.Items)
            {
                ToolProps props = item.Tag as ToolProps;
                ToolStripDropDownButton ptb = item as ToolStripDropDownButton;
                // если на кнопке нет действия и она не раскрывающая, а просто кнопка - делаем ее невидимой
                if (props != null)
                    if (ptb == null || ptb.DropDownItems.Count <= 0)
                        if (Misc.IsStringEmpty(props.Plugin))
                            item.Available = false;
            }

            // Collapses runs of separators: among available items, a separator that directly
            // follows another available separator is hidden. For Save, separator, unavailable
            // Print, separator, Close, Print is skipped, so the second separator is hidden.
            ToolStripSeparator lastSeparator = null;
            foreach (ToolStripItem item in toolStrip.Items)
            {
                if (!item.Available)
                    continue;
                
                ToolStripSeparator separator = item as ToolStripSeparator;
                if (separator == null)
                {
                    lastSeparator = null;
                }
                else
                {
                    if (lastSeparator != null)
                        item.Visible = false;
                    lastSeparator = separator;
                }
            }
        }
        #endregion

        #region Добавление ShortcutKeys
        private static void CreateSubButtons(string code, DataSet ds, UltraToolbarsManager utbManager, ToolBase toolBase, short objectAccess)
        {
            // Every table 1 row whose parent_button equals code is added to the popup, after first
            // being registered in the manager's shared Tools. toolBase must be a PopupMenuTool; if
            // it is not, the cast throws on the first sub-row and the exception reaches
            // BuildToolBar's catch.
            string filter = string.Format("{0} = '{1}'", PARENT_BUTTON, code);
            DataRow[] subButtons = ds.Tables[1].Select(filter);

            foreach (DataRow subButtonRow in subButtons)
            {
                ButtonTool subButton = CreateSubButton(subButtonRow, objectAccess);
                utbManager.Tools.Add(subButton);

                PopupMenuTool toolbarer = (PopupMenuTool)toolBase;

                toolbarer.Tools.Add(subButton);

                // The tag is copied onto the popup's instance of the sub-button, so the shared
                // tool and the instance both carry the same ToolProps object.
                toolbarer.Tools[subButton.Key].Tag = subButton.Tag;
            }
        }


        private static ButtonTool CreateSubButton(DataRow subButtonRow, short objectAccess)
        {
            // Sub-buttons are keyed by Code, the button name plus the parent name, rather than by
            // the bare button name, so one button name can appear under several parents without a
            // key clash.
            ExtendedToolProps subToolProps = ExtendedToolProps.CreateToolProps(subButtonRow);

            ButtonTool subButton = new ButtonTool(subToolProps.Code);
            subButton.SharedProps.ToolTipText = subToolProps.ToolTip;
            subButton.SharedProps.Caption = subToolProps.Caption;
            subButton.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyAlways;


            // Uses the same access rule as top-level tools; an unparsed mask leaves the sub-button
            // at its default enabled state.
            if (subToolProps.AccessParsed)
                subButton.SharedProps.Enabled = ((subToolProps.AccessMask & objectAccess) > 0);

            subButton.Tag = new ToolProps(subToolProps.ToolCode, subToolProps.Plugin, subToolProps.AccessMask, subToolProps.VisibleMask);

            SetShortcut(subButton.SharedProps, subToolProps.ShortcutString);
            return subButton;
        }

        private static void SetShortcut(SharedProps props, string shortcutStr)
        {
            // Converts strings such as "Ctrl+Del" or "Ctrl-S" into a Keys value and stores it as
            // the tool's Shortcut. Any failure is logged and leaves the tool's shortcut unchanged.
            if (Misc.IsStringEmpty(shortcutStr))
                return;

            try
            {
                Keys key = Keys.None;

                // Both '+' and '-' split the parts. "Ctrl+Del" gives Control | Delete and "Ctrl+S"
                // gives Control | S, while "Ctrl++" produces an empty part that makes Enum.Parse
                // throw.
                string[] pieces = shortcutStr.Split('+', '-');
                foreach (string piece in pieces)
                {
                    string lowPiece = piece.ToLower();
                    // The short names ctrl, ins and del are not Keys member names, so they are
                    // mapped here. continue moves on to the next part and skips the generic parse.
                    switch (lowPiece)
                    {
                        case "ctrl":
                            key |= Keys.Control;
                            continue;
                        case "ins":
                            key |= Keys.Insert;
                            continue;
                        case "del":
                            key |= Keys.Delete;
                            continue;
                    }

                    // esc is translated to the Escape member. Every other part must match a Keys
                    // name exactly, because this Enum.Parse call is case-sensitive: "F5" works and
                    // "f5" throws.
                    string s = piece;
                    if (piece.Equals("esc", StringComparison.InvariantCultureIgnoreCase))
                        s = "Escape";

                    key |= (Keys)Enum.Parse(typeof(Keys), s);
                }

                // Shortcut members are defined from Keys combinations, so the combined flags are
                // converted through int.
                props.Shortcut = (Shortcut)(int)key;
            }
            catch (Exception exc)
            {
                ClientLogger.Error(string.Format("Ошибка получения Shortcut'a для {0}", shortcutStr), exc);
            }
        }
        #endregion
    }

    /// <summary>
    /// Класс описывающий минимальную реализацию тулбара для клиентской части
    /// </summary>
    public class ToolProps
    {
        /// <summary>
        /// Each tool's Tag carries these four values, fixed at construction. The visibility and
        /// enable rules in ToolBarManager read Plugin, AccessMask and VisibleMask from the tags.
        /// </summary>
        public string ToolCode
        { get; private set; }

        public string Plugin
        { get; private set; }

        /// <summary>
        /// Bit mask that is ANDed with the object's access level; a nonzero result enables the
        /// tool.
        /// </summary>
        public int AccessMask
        { get; private set; }

        public int VisibleMask
        { get; private set; }

        public ToolProps(string toolCode, string plugin, int accessMask, int visibleMask)
        {
            ToolCode = toolCode;
            Plugin = plugin;
            AccessMask = accessMask;
            VisibleMask = visibleMask;
        }
        /// <summary>
        /// just for debugging
        /// </summary>
        public override string ToString()
        {
            // Returns Plugin, which can be null for tools that have no action.
            return Plugin;
        }
    }

    /// <summary>Инкапсулирует специальные поля Tag для объектов toolbar-а</summary>
    internal class ExtendedToolProps : ToolProps
    {
        /// <summary>Обработано ли успешно поле AccessMask</summary>
        public bool AccessParsed { get; private set; }

        /// <summary>
        /// Caption and ToolTip are both filled from the title column, so a title of "-" is what
        /// marks a group or a separator.
        /// </summary>
        public string Caption { get; private set; }       

        public string ToolTip { get; private set; }

        public string ToolIconName { get; private set; }

        /// <summary>
        /// Compared with "0" for a plain button and with "5" for a button that may open
        /// sub-buttons.
        /// </summary>
        public string ToolStyle { get; private set; }

        /// <summary>
        /// Имя кнопки
        /// </summary>
        public string ButtonName { get; private set; }

        /// <summary>
        /// версия кнопки в тулбаре, с добавлением Parent_Button
        /// </summary>
        public string Code { get; private set; }

        
        /// <summary>
        /// Raw hotkey text passed to SetShortcut; a null or empty value means no shortcut.
        /// </summary>
        public string ShortcutString
        { get; private set; }

        /// <summary>
        /// Private, so instances come only from CreateToolProps, which sets the extra fields
        /// through the object initializer.
        /// </summary>
        private ExtendedToolProps(string toolCode, string plugin, int accessMask, int visibleMask) : base(toolCode, plugin, accessMask, visibleMask)
        { }

        public static ExtendedToolProps CreateToolProps(DataRow dataRow)
        {
            // Reads the row by column name, so the execute_smart, code, access_mask, visible,
            // title, button, icon, style and hotkey columns must exist. The as casts turn
            // non-string values such as DBNull into null.
            string exeName = dataRow["execute_smart"] as string;
            string code = dataRow["code"] as string;
            string accessMaskStr = dataRow["access_mask"] as string;
            string visibleStr = dataRow["visible"] as string;

            short accessMask;
            // A failed parse leaves accessMask at 0 and AccessParsed false, and the builders then
            // leave Enabled alone. Values outside the short range, or non-string cells, also fail.
            bool parsed = Int16.TryParse(accessMaskStr, out accessMask);
            
            short visibleMask;
            // This result is not checked. A failed parse gives 0, which lacks bit 0x10 and so
            // allows a drop-down to be hidden.
            Int16.TryParse(visibleStr, out visibleMask);


            string caption = dataRow["title"] as string;
            string button = dataRow["button"] as string;

            ExtendedToolProps toolProps = new ExtendedToolProps(code, exeName, accessMask, visibleMask)
            {
                AccessParsed = parsed,
                Caption = caption,
                ToolTip = caption,
                ToolIconName = dataRow["icon"] as string,
                ToolStyle = dataRow["style"] as string,
                ButtonName = button,
                ShortcutString = dataRow["hotkey"] as string
            };
            
            // Code is set only when the row's table has a parent_button column. Button "print"
            // under parent "file" gets "printfile", while rows from a table without that column
            // keep Code null.
            if (dataRow.Table.Columns.IndexOf("parent_button") > -1)
                toolProps.Code = string.Format("{0}{1}", button, dataRow["parent_button"]);

            return toolProps;
        }
    }
}
