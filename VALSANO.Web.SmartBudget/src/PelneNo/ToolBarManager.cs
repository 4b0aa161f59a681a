/*
 * Loads a toolbar description as a DataSet, either from a file cache or from the web service, and
 * turns it into Infragistics toolbar buttons or a tree context menu. PrepareToolBarManager fills
 * ObjectManagerParams with the cache file path and the service arguments. GetFromFileCache or
 * GetFromWebService then store the loaded DataSet in m_toolbar, and BuildToolBar and
 * BuildContextMenu read that field, so a loader must succeed first. Table 0 holds the top-level
 * buttons and table 1 holds drop-down items, linked by parent_button. Each tool keeps its
 * execute_smart text in Tag, and its access_mask is ANDed with the caller's access to enable or
 * disable it.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

using PelneNo;
using PelneNo.Services;
using VALSANO.Web.SmartBudget.KSPrimary;
using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// Мэнеджер по загрузке и сбору тулбаров.
    /// </summary>
    public sealed class ToolBarManager : IManagableObject
    {
        /// <summary>
        /// Папка, где лежат тулбары.
        /// </summary>
        public const string TOOLBARS_PATH = "TOOLBARS";
        /// <summary>
        /// Stays null until a loader succeeds; a failed load leaves any earlier value in place.
        /// </summary>
        private DataSet m_toolbar; // toolbar

        /// <summary>
        /// Set by PrepareToolBarManager. The loaders read the file name and arguments from it and
        /// write the service outcome to its Result.
        /// </summary>
        private ObjectManagerParams m_objectManagerParams; // параметры получения тулбара

        /// <summary>
        /// Параметры для получения тулбара.
        /// </summary>
        public ObjectManagerParams ManagerParams
        {
            get { return m_objectManagerParams; }
        }

        private ToolBarManager()
        {
        }

        #region фабрика тулбаров

        /// <summary>
        /// Создает экземпляр манэджера тулбаров.
        /// </summary>
        private static ToolBarManager GetToolBarManager(ObjectManagerParams objectManagerParams)
        {
            // Null parameters give a null manager. PrepareToolBarManager always passes a new
            // object, so it never takes this branch.
            if (objectManagerParams == null)
            {
                ClientLogger.Debug("Не инициализированы параметры получения тулбара, возвращаем null");
                return null;
            }

            ToolBarManager toolBarManager = new ToolBarManager();
            toolBarManager.m_objectManagerParams = objectManagerParams;

            return toolBarManager;
        }

        /// <summary>
        /// Готовим все необходимое для загрузки тулбара.
        /// В т. ч. инициализируем параметры для получения тулбара.
        /// </summary>
        public static ToolBarManager PrepareToolBarManager(string objectCode, 
                                                            bool isEditToolbar, string nLink)
        {
            ObjectManagerParams om = new ObjectManagerParams();
            om.connectionString = SmartClientSettings.ConnectionString;
            // The service receives these in order: object code, toolbar kind, a fixed "16", and
            // the node link.
            om.operationArguments = new string[4];

            if (isEditToolbar)
            {
                // For objectCode "X" this gives "toolbar_X\toolbar_edit_X.xml" under the folder
                // Mapper.DirPath returns for TOOLBARS, with kind "2". The regular toolbar uses
                // toolbar_X.xml and kind "1", so both toolbars of an object share one folder.
                om.fileName = string.Format("{0}\\toolbar_{1}\\toolbar_edit_{1}.xml", Mapper.DirPath(TOOLBARS_PATH), objectCode);
                om.operationArguments[1] = "2";
            }
            else
            {
                om.fileName = string.Format("{0}\\toolbar_{1}\\toolbar_{1}.xml", Mapper.DirPath(TOOLBARS_PATH), objectCode);
                om.operationArguments[1] = "1";
            }

            om.isDownloadForced = SmartClientSettings.ForceToolbar;
            om.operationArguments[0] = objectCode;
            om.operationArguments[2] = "16";
            om.operationArguments[3] = nLink;

            return GetToolBarManager(om);
        }

        #endregion

        /// <summary>
        /// Строим тулбар
        /// </summary>
        /// <param name="utbManager"></param>
        /// <param name="objectAccess"></param>
        public void BuildToolBar(UltraToolbarsManager utbManager, Int16 objectAccess)
        {
            ClientLogger.Debug("Строим тулбар.");
            // Without a loaded DataSet nothing is built and no error is raised.
            if ((m_toolbar == null) || m_toolbar.Tables.Count == 0)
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
                // Only the manager's first toolbar receives the tools. An exception while building
                // is logged and swallowed, so any tools already added stay.
                CreateToolBar(utbManager.Toolbars[0].Tools, objectAccess);
                ClientLogger.Debug("Тулбар построен.");
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка построения тулбара", ex);
            }
        }

        /// <summary>
        /// Обработка тулбара
        /// </summary>
        /// <param name="toolsCollection"></param>
        /// <param name="objectAccess"></param>
        private void CreateToolBar(ToolsCollection toolsCollection,
                                   Int16 objectAccess)
        {
            // Set by a separator row and consumed by the next row that creates a tool, which then
            // starts a new group.
            bool haveToAddSeparator = false;

            foreach (DataRow dataRow in m_toolbar.Tables[0].Rows)
            {
                string title = dataRow["title"] as string;
                string execute = dataRow["execute_smart"] as string;
                string icon = dataRow["icon"] as string;
                string style = dataRow["style"] as string;

                string button = dataRow["button"] as string;

                // ToString turns DBNull into an empty string, which skips the access check below.
                string accessMask = dataRow["access_mask"].ToString();
                string hotkey = dataRow["hotkey"].ToString();

                // Выцепляем картинку
                Image image = AssemblyHandler.GetToolIcon(execute, icon);

                ToolBase newButtonTool = null;
                ToolBase ultraToolbarBase = null;
                // Only styles "0" and "5" create tools. Any other style adds nothing, though its
                // title can still set the separator flag.
                switch (style)
                {
                    // кнопка
                    case "0":
                        ButtonTool buttonTool = new ButtonTool(button);
                        newButtonTool = buttonTool;
                        // The tool is first registered in the manager's root Tools under the key
                        // in button, and AddTool then places an instance of that key in this
                        // collection.
                        toolsCollection.ToolbarsManager.Tools.Add(newButtonTool);
                        // The instance is looked up again by key and given the same execute text
                        // as the root tool, because the instance and the root tool are separate
                        // objects.
                        ultraToolbarBase = toolsCollection.AddTool(button);
                        ((ToolBase)toolsCollection[button]).Tag = execute; // Запоминаем для упратвления доступностью

                        buttonTool.SharedProps.ToolTipText = title;
                        buttonTool.SharedProps.Caption = title;
                        buttonTool.SharedProps.AppearancesSmall.Appearance.Image = image;
                        buttonTool.SharedProps.AppearancesLarge.Appearance.Image = image;
                        buttonTool.Tag = execute; // Запоминаем для упратвления доступностью

                        SetShortcut(buttonTool.SharedProps, hotkey);

                        break;
                    // кнопка с подменю
                    case "5":
                        PopupMenuTool popupMenuTool = new PopupMenuTool(button);
                        newButtonTool = popupMenuTool;
                        toolsCollection.ToolbarsManager.Tools.Add(newButtonTool);
                        ultraToolbarBase = toolsCollection.AddTool(button);
                        ((ToolBase)toolsCollection[button]).Tag = execute; // Запоминаем для упратвления доступностью

                        popupMenuTool.SharedProps.ToolTipText = title;
                        popupMenuTool.SharedProps.Caption = title;
                        popupMenuTool.SharedProps.AppearancesSmall.Appearance.Image = image;
                        popupMenuTool.SharedProps.AppearancesLarge.Appearance.Image = image;
                        popupMenuTool.DropDownArrowStyle = DropDownArrowStyle.Segmented;
                        popupMenuTool.Tag = execute; // Запоминаем для упратвления доступностью

                        SetShortcut(popupMenuTool.SharedProps, hotkey);

                        // Sub-items come from the second table, so a style "5" row needs that
                        // table in the DataSet.
                        CreateSubButtons(button, m_toolbar, toolsCollection.ToolbarsManager, 
                                            newButtonTool, objectAccess);

                        break;
                }

                // The flag is cleared only once a tool with instance properties takes the group
                // start; otherwise it carries on to later rows.
                if(haveToAddSeparator && ultraToolbarBase != null) 
                    if (ultraToolbarBase.InstanceProps != null)
                    {
                        ultraToolbarBase.InstanceProps.IsFirstInGroup = true;
                        haveToAddSeparator = false;
                    }

                //добавление разделителя к следующему элементу
                if (title == "-" || title == @"\-") haveToAddSeparator = true;


                // Example: access_mask "6" with objectAccess 2 gives 6 & 2 = 2, so the tool is
                // enabled; with objectAccess 1 it gives 0 and disables it. A mask that does not
                // parse becomes 0, which disables the tool.
                if (!string.IsNullOrEmpty(accessMask) && newButtonTool != null)
                {
                    Int16 actMask;
                    Int16.TryParse(accessMask, out actMask);
                    newButtonTool.SharedProps.Enabled = (actMask & objectAccess) > 0;
                }
            }
        }

        /// <summary>
        /// Создание кнопок для подменю.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="ds"></param>
        /// <param name="toolbarsManager"></param>
        /// <param name="toolBase"></param>
        /// <param name="objectAccess"></param>
        private static void CreateSubButtons(string code, DataSet ds,
                                UltraToolbarsManager toolbarsManager, 
                                ToolBase toolBase, short objectAccess)
        {
            // Picks the rows of table 1 whose parent_button equals the popup's button code.
            string filter = string.Format("parent_button = '{0}'", code);
            DataRow[] subButtons = ds.Tables[1].Select(filter);

            foreach (DataRow subButton in subButtons)
            {
                ButtonTool subTool = CreateSubButton(subButton, objectAccess);

                // Each sub-button is registered in the manager's root tools before an instance is
                // added to the popup. The instance's Tag is then copied, since it is separate from
                // the root tool's Tag.
                toolbarsManager.Tools.Add(subTool);
                ((PopupMenuTool)toolBase).Tools.Add(subTool);
                ((PopupMenuTool)toolBase).Tools[subTool.Key].Tag = subTool.Tag; // Запоминаем execute_smart для упратвления доступностью
            }
        }


        //формируем субкнопку
        private static ButtonTool CreateSubButton(DataRow subButton,
                                                  short objectAccess)
        {
            string title = subButton["title"] as string;
            string caption = subButton["title"] as string; // не подходит поле caption
            string icon = subButton["icon"].ToString().Trim();
            // The key joins the sub-button's own code with its parent's, so "save" under "file"
            // becomes "savefile", and the same code under two popups gives two distinct keys.
            string button = subButton["button"].ToString() + subButton["parent_button"];
            string execute = subButton["execute_smart"] as string;

            //код прав
            string accessMask = subButton["access_mask"].ToString();

            string hotkey = subButton["hotkey"].ToString();

            ButtonTool subTool = new ButtonTool(button);
            subTool.SharedProps.ToolTipText = title;
            subTool.SharedProps.Caption = caption;
            subTool.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
            subTool.Tag = execute; // Запоминаем для упратвления доступностью

            // Same rule as for top-level buttons: the button is enabled only when mask and access
            // share a bit, and an empty mask leaves it enabled.
            if (!string.IsNullOrEmpty(accessMask))
            {
                Int16 actMask;
                Int16.TryParse(accessMask, out actMask);
                subTool.SharedProps.Enabled = (actMask & objectAccess) > 0;
            }

            SetShortcut(subTool.SharedProps, hotkey);
            return subTool;
        }


        /// <summary>
        /// Построение контекстного меню.
        /// </summary>
        public UltraToolbarsManager BuildContextMenu(Classes.WTree wtree)
        {
            // wtree must not be null, because its ObjCode is read before the try block.
            ClientLogger.Debug(string.Format("Строим контекстное меню для {0}.", wtree.ObjCode));
            try
            {
                // Создаем и настраиваем ToolbarsManager (окна меню)
                UltraToolbarsManager toolbarsManager = new UltraToolbarsManager();

                // Создаем меню
                PopupMenuTool menuTool = new PopupMenuTool("ContextMenuTool");

                toolbarsManager.Tools.Add(menuTool);

                // Access is fixed at 1, so the menu enables only rows whose mask has the lowest
                // bit set, whatever the caller's rights. The tools go into the popup rather than a
                // toolbar.
                CreateToolBar(menuTool.Tools, 1);
                // Binds the popup to the tree's control by its key, so the tree shows it as its
                // context menu.
                toolbarsManager.SetContextMenuUltra(wtree.ThisControl, "ContextMenuTool");

                ClientLogger.Debug("Контекстное меню построено.");
                return toolbarsManager;
            }
            catch(Exception ex)
            {
                ClientLogger.Error("Ошибка построения контекстного меню", ex);
            }

            // Reached only after an exception; the caller then gets null instead of a manager.
            return null;
        }

        /// <summary>
        /// Получаем объект из файлового кэша.
        /// </summary>
        /// <returns></returns>
        public object GetFromFileCache()
        {
            ClientLogger.Debug(String.Format("Пытаемся загрузить тулбар из кэша [{0}].", m_objectManagerParams.fileName));
            try
            {
                // A read or deserialize error goes to the catch, which returns null without
                // setting Result. A wrong format instead sets a failed Result.
                DataSet ds = ObjectSerializer.Deserialize(m_objectManagerParams.fileName, typeof(DataSet)) as DataSet;
                ClientLogger.Debug(String.Format("Тулбар загружен."));

                if ((ds == null) || ds.Tables.Count == 0)    // из кэша вытянули неверную инфу
                {
                    ClientLogger.Error(String.Format("Тулбар загружен, но формат некорректен, возвращаем null."));
                    m_objectManagerParams.Result = ServiceWrapper.GetResultObject(
                        null,
                        false, "Неверный формат панели инструментов", "");
                    return null;
                }

                m_toolbar = ds;
                return ds; // все ок
            }
            catch (Exception e)
            {
                ClientLogger.Error(String.Format(
                    "Ошибка при загрузке тулбара из кэша, возвращаем null[{0}].",
                    m_objectManagerParams.fileName), e);
                return null;
            }
        }

        /// <summary>
        /// Получаем объект из веб-сервиса.
        /// </summary>
        /// <returns></returns>
        public object GetFromWebService(SyroNix service)
        {

            try
            {
                ClientLogger.Debug(String.Format("Пытаемся загрузить тулбар через сервис [{0}, {1}, {2}, {3}].",
                                                 m_objectManagerParams.operationArguments[0],
                                                 m_objectManagerParams.operationArguments[1],
                                                 m_objectManagerParams.operationArguments[2],
                                                 m_objectManagerParams.operationArguments[3]));

                ServerResult result = service.GetToolBar(m_objectManagerParams.connectionString,
                                                m_objectManagerParams.operationArguments[0],
                                                m_objectManagerParams.operationArguments[1],
                                                m_objectManagerParams.operationArguments[2],
                                                m_objectManagerParams.operationArguments[3]);

                // Result is stored before the success check, so callers can see the server's
                // message even when null is returned.
                m_objectManagerParams.Result = result;

                if (!result.Success)
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при получении тулбара.{0}", result.LogMessage));
                    return null;
                }

                // Data holds packed bytes that Utils.UnPackData turns back into a DataSet.
                byte[] data = (result as ServerQueryResult).Data as byte[];

                if (data == null|| data.Length==0)// не смогли скачать тулбар
                {
                    ClientLogger.Debug(String.Format("Буфер с инфой тулбара пуст, возвращаем null."));
                    return null;
                }

                // Все ок, получили объект
                DataSet ds = Utils.UnPackData<DataSet>(data);
                ClientLogger.Debug(String.Format("Тулбар загружен."));
                // Провреяем все ли поля есть
                if ((ds == null) || ds.Tables.Count == 0)    // не смогли распаковать данные
                {
                    ClientLogger.Debug(String.Format("Тулбар загружен, но формат некорректен, возвращаем null."));
                    return null;
                }
                m_toolbar = ds;
                return ds; // все ок
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка при загрузке тулбара через сервис", e);
                // Unlike the cache loader, this one rethrows errors after logging them, so the
                // caller must handle them.
                throw;
            }
        }

        /// <summary>
        /// Устанавливает горячее сочетание клавиш для кнопки
        /// </summary>
        /// <param name="props">Бокс с инфой по кнопочкам тулбара</param>
        /// <param name="shortcutString">Строка с горячим сочетанием клавищ</param>
        private static void SetShortcut(Infragistics.Win.UltraWinToolbars.SharedProps props,
                                        string shortcutString)
        {
            if (Misc.IsStringEmpty(shortcutString))
            {
                return;
            }

            try
            {
                Keys key = Keys.None;
                // Parts are split on '+' or '-', so "Ctrl+Ins" and "Ctrl-Ins" mean the same.
                string[] keys = shortcutString.Split(new char[]{'+', '-'});
                foreach (string str in keys)
                {
                    // ctrl, ins and del are matched ignoring case. Any other part goes to
                    // Enum.Parse as written and must be a Keys name such as "F5".
                    switch (str.ToLower())
                    {
                        case "ctrl":
                            key |= Keys.Control;
                            break;
                        case "ins":
                            key |= Keys.Insert;
                            break;
                        case "del":
                            key |= Keys.Delete;
                            break;
                        default:
                            // A part that is not a Keys name makes Enum.Parse throw, and the catch
                            // below leaves the button without a shortcut.
                            key |= (Keys)Enum.Parse(typeof(Keys), str);
                            break;
                    }
                }
                IntPtr ptr = (IntPtr)(int)key;
                int ptrInt = (int)ptr;

                // The combined Keys number is read as a Shortcut; for example Control | Insert
                // equals Shortcut.CtrlIns.
                props.Shortcut = (Shortcut)ptrInt;
            }
            catch (Exception e)
            {
                ClientLogger.Error(string.Format("Ошибка получения Shortcut'a для {0}", shortcutString), e);
                // Если не смогли грохаем тихо и не ставим
            }
        }
    } 
}
