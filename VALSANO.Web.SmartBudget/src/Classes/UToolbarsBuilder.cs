/*
 * Builds Infragistics toolbar and menu objects for an UltraToolbarsManager, either from explicit
 * arguments or from DataRow and DataTable data of a menu table. The factory methods create tools
 * (CreateToolBase) and toolbars (CreateToolbarObject) without registering them. The Fill methods
 * and AddOptionGroup then attach tools, by key, to a toolbar, popup or option set; those tools
 * must already be registered. BuildAllOld shows the whole sequence on a menu DataTable: create the
 * main menu toolbar, register every linked tool, then place root items on the main menu and the
 * rest into their parent popups. Most failures are logged through ClientLogger and reported as
 * null or -1 rather than thrown.
 */
namespace VALSANO.Web.SmartBudget.Classes
{
	using System;
	using System.Drawing;
	using System.Data;
	using Infragistics.Win;
	using Infragistics.Win.UltraWinToolbars;
	using VALSANO.Web.SmartBudget.PelneNo;

	/// <summary>
	/// Summary description for UToolbarsBuilder.
	/// Построитель для Toolbar'ов и меню.
	/// Создает, объекты Infragistics по заданным параметрам или 
	/// по данным из таблицы системы меню.
	/// </summary>
	public sealed class UToolbarsBuilder
	{
		#region функции построения карты и объетов tools для utm

		/// <summary>
		/// Creates one unregistered tool of the requested kind, keyed by the trimmed key. A null or
		/// blank key is logged and gives null. A kind outside the five handled cases gives null
		/// without a log entry. Caption must be non-null because it is trimmed below; image may be
		/// null.
		/// </summary>
		public static ToolBase CreateToolBase(
			UToolsType type,	
			string key,			
			string caption,		
			Bitmap image
			)
		{
			if(key == null || key.Trim().Length == 0)
			{
				ClientLogger.Error("Параметр Key метода UCreateToolBase задан неверно");
				return null;
			}
			
			ToolBase t = null;

			// Each case picks the concrete tool class and its display and merge behaviour. State
			// buttons and plain buttons show image and text, the MDI window list and menu popups
			// show text only, and toolbar popups get a segmented drop-down arrow.
			switch(type)
			{
				#region Здесь страшные вещи из реализации в библиотеке Ig
				case UToolsType.StateButton:{
					t = new Infragistics.Win.UltraWinToolbars.StateButtonTool(key.Trim());
					
					t.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
					t.SharedProps.MergeType = MenuMergeType.MergeReplace;
					
					((StateButtonTool)t).MenuDisplayStyle = StateButtonMenuDisplayStyle.DisplayToolImage;

					break;
				}

				case UToolsType.MDIWindowList:{
					t = new Infragistics.Win.UltraWinToolbars.MdiWindowListTool(key.Trim());
					
					t.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyAlways;
					t.SharedProps.MergeType = MenuMergeType.MergeAppend;
					
					((MdiWindowListTool)t).DisplayCheckmark = true;
					((MdiWindowListTool)t).MaxItemsToDisplay = 5;
					((MdiWindowListTool)t).MoreItemsText = "...";
					((MdiWindowListTool)t).MoreItemsText = "...";

					break;				
				}

				case UToolsType.Button:{
					t = new Infragistics.Win.UltraWinToolbars.ButtonTool(key.Trim());
					
					t.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
					t.SharedProps.MergeType = MenuMergeType.MergeSort;
					break;				
				}

				case UToolsType.MenuPopup:{
					t = new Infragistics.Win.UltraWinToolbars.PopupMenuTool(key.Trim());
					t.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyAlways;
					t.SharedProps.MergeType = MenuMergeType.MergeSort;
					((PopupToolBase)t).DropDownArrowStyle = DropDownArrowStyle.Standard;
					break;				
				}

				case UToolsType.ToolbarPopup:{
					t = new Infragistics.Win.UltraWinToolbars.PopupMenuTool(key.Trim());
					t.SharedProps.DisplayStyle = ToolDisplayStyle.ImageAndText;
					t.SharedProps.MergeType = MenuMergeType.MergeSort;
					((PopupToolBase)t).DropDownArrowStyle = DropDownArrowStyle.Segmented;
					break;				
				}
				#endregion
				
				default:
					return null;
			}

			//Общая настройка всех tools'ов из библиотеки Ig
			t.SharedProps.AppearancesLarge.AppearanceOnToolbar.Image = image;
			t.SharedProps.AppearancesSmall.AppearanceOnToolbar.Image = image;

			t.SharedProps.AppearancesLarge.AppearanceOnMenu.Image = image;
			t.SharedProps.AppearancesSmall.AppearanceOnMenu.Image = image;
			
			// The caption is trimmed, so " Save " becomes "Save". AllowMultipleInstances lets the
			// same tool key appear on several toolbars or menus at once, and every tool gets
			// MergeOrder 1.
			t.SharedProps.Caption = caption.Trim();
			
			t.SharedProps.AllowMultipleInstances = true;
			t.SharedProps.MergeOrder = 1;
						
			return t;
		}

		/// <summary>
		/// This overload ignores its argument and returns null for any row.
		/// </summary>
		public static ToolBase CreateToolBase(DataRow dr)
		{
			return null;
		}


		/// <summary>
		/// Adds each item, by trimmed tool key, to the popup menu tool registered in utm under the
		/// trimmed popup_key. Each item is tried on its own: a missing popup, a tool that is not a
		/// PopupMenuTool or an unknown item key is logged and the loop moves on, so the popup can
		/// end up partly filled.
		/// </summary>
		public static void FillPopup(
			UltraToolbarsManager utm,
			string popup_key,
			string[] items)
		{
			if(popup_key == null || popup_key.Trim().Length == 0 
				|| items == null || items.Length == 0)
			{
				ClientLogger.Error("Неудалось заполнить popup, проверте параметры");
				return;
			}
			
			foreach(string s in items)
			{
				try
				{
					((PopupMenuTool)utm.Tools[popup_key.Trim()]).Tools.AddTool(s.Trim());
				}
				catch
				{
					ClientLogger.Error("Неудалось добавить элемент " + s);
				}
			}
		}

		/// <summary>
		/// Same pattern as FillPopup, but it targets the toolbar with the trimmed key in
		/// utm.Toolbars and logs the exception message too. With items {"A","B"} where only A is
		/// registered, A is added and B produces one log entry.
		/// </summary>
		public static void FillToolbar(
			UltraToolbarsManager utm,
			string toolbar,
			string[] items
			)
		{
			if(toolbar == null || toolbar.Trim().Length == 0 
				|| items == null || items.Length == 0)
			{
				ClientLogger.Error("Неудалось заполнить toolbar, проверте параметры");
				return;
			}
			foreach(string s in items)
			{
				try
				{
					((UltraToolbarBase)utm.Toolbars[toolbar.Trim()]).Tools.AddTool(s.Trim());
				}
				catch(Exception e)
				{
					ClientLogger.Error("Неудалось добавить элемент " + s + " MESSAGE: " + e.Message);
				}
			}			
		}
		#endregion

		#region Функции Доступные извне построения меню
		
		/// <summary>
		/// Creates but does not add a toolbar; the caller must add it to utm.Toolbars. utm is only
		/// checked for null. A null utm or a blank key returns null without logging, and caption
		/// must be non-null.
		/// </summary>
		public static UltraToolbar CreateToolbarObject(
			UltraToolbarsManager utm,
			UToolbarType type,
			string key,
			string caption
			)
		{
			if(utm == null || key == null || key.Trim().Length == 0)
			{
				return null;
			}

			UltraToolbar t = new UltraToolbar(key.Trim());
           
			// MainMenu docks at row 0, column 0, fills the whole row and cannot float. ToolBar,
			// and any other value, docks at row 1, column 1 and may float. Both kinds are visible,
			// left out of the toolbar list and cannot be customized or hidden.
			switch(type)
			{
				case UToolbarType.MainMenu:
				{
					t.IsMainMenuBar = true;
					t.DockedColumn = 0;
					t.DockedRow = 0;
					t.Visible = true;
					t.ShowInToolbarList = false;
                    
					t.Settings.AllowCustomize = DefaultableBoolean.False;
					t.Settings.AllowFloating = DefaultableBoolean.False;
					t.Settings.AllowHiding = DefaultableBoolean.False;
					t.Settings.FillEntireRow = DefaultableBoolean.True;
					break;
				}

				case UToolbarType.ToolBar:
				default:
					t.IsMainMenuBar = false;
					t.DockedColumn = 1;
					t.DockedRow = 1;
					t.Visible = true;
					t.ShowInToolbarList = false;
                    
					t.Settings.AllowCustomize = DefaultableBoolean.False;
					t.Settings.AllowFloating = DefaultableBoolean.True;
					t.Settings.AllowHiding = DefaultableBoolean.False;
					t.Settings.FillEntireRow = DefaultableBoolean.False;
					break;
			}

			t.Text = caption.Trim();

			return t;			
		}

		/// <summary>
		/// Reads the toolbar settings from the row by column position: 0 key, 1 caption, 2 main
		/// menu flag, 3 docked column, 4 docked row, 5 floating, 6 hiding, 7 customize, 8 fill row,
		/// 9 in toolbar list, 10 visible. Flag columns count as true when greater than zero, so 1
		/// gives True and 0 or -1 gives False.
		/// </summary>
		public static UltraToolbar CreateToolbarObject(
			UltraToolbarsManager utm,
			DataRow dr)
		{
			if(utm == null || dr == null)
			{
				return null;
			}

			string key;
			string caption;
			bool main;
			int dockColumn;
			int dockRow;
			bool visible;
			bool inList;
			bool allowCustomize;
			bool allowFloating; 
			bool allowHiding;
			bool fillRow;

			// The (int) casts unbox, so each numeric column must hold an Int32. DBNull, a string
			// or another numeric type throws InvalidCastException, and a row with fewer than 11
			// columns throws too; both are logged and give null.
			try
			{
				key = (string)dr[0];
				caption = (string)dr[1];
				main = ((int)dr[2] > 0 ? true : false);
				dockColumn = (int)dr[3];
				dockRow = (int)dr[4];
				allowFloating = ((int)dr[5] > 0 ? true : false);
				allowHiding = ((int)dr[6] > 0 ? true : false);
				allowCustomize = ((int)dr[7] > 0 ? true : false);
				fillRow = ((int)dr[8] > 0 ? true : false);
				inList = ((int)dr[9] > 0 ? true : false);
				visible = ((int)dr[10] > 0 ? true : false);
			}
			catch(Exception e)
			{
				ClientLogger.Error("Не удалось распознать параметры заданные в строке DataRow " + e.Message);
				return null;
			}
			
			UltraToolbar t;

            // An ArgumentException while building the toolbar, which the log attributes to the
            // key, is logged and gives null; other exceptions propagate to the caller.
            try
            {
                t = new UltraToolbar(key.Trim());
                t.IsMainMenuBar = main;
                t.DockedColumn = dockColumn;
                t.DockedRow = dockRow;
                t.Visible = visible;
                t.ShowInToolbarList = inList;

                t.Settings.AllowCustomize = (allowCustomize ? DefaultableBoolean.True : DefaultableBoolean.False);
                t.Settings.AllowFloating = (allowFloating ? DefaultableBoolean.True : DefaultableBoolean.False);
                t.Settings.AllowHiding = (allowHiding ? DefaultableBoolean.True : DefaultableBoolean.False);
                t.Settings.FillEntireRow = (fillRow ? DefaultableBoolean.True : DefaultableBoolean.False);

                t.Text = caption.Trim();

                return t;
            }
            catch(ArgumentException e)
            {
                ClientLogger.Error("Некорректный параметр KEY при создании UltraToolBar " + e.Message);
                return null;
            }
		}


		/// <summary>
		/// Creates an option set named by the trimmed group code and adds each trimmed tool key to
		/// it. Returns the index that OptionSets.Add reported, or -1 when the arguments are empty
		/// or the set cannot be created. Tools that fail to join are logged one by one and do not
		/// undo the set, so the returned index can name a set with fewer tools than items.
		/// </summary>
		public static int AddOptionGroup(
			UltraToolbarsManager utm,	// Добавляемый UtmBase
			string group,				// Код добавляемой группы; 
			bool allowAllUp,				
			string[] items				// Список кодов инструментов, 
		)
		{
			if (group == null || group.Trim().Length == 0 || items == null || items.Length == 0)
			{
				ClientLogger.Error("Параметры для создания опциональной группы некорректны");
				return -1;
			}
			int ret = -1;

			// Создание опциональной группы
			try
			{
				ret = utm.OptionSets.Add(allowAllUp, group.Trim());
			}
			catch(Exception e)
			{
				ClientLogger.Error("Неудалось Создать опциональную группу " + e.Message);
				return -1;
			}

			foreach(string s in items)
			{
				try
				{
					// The set is looked up by the index Add returned, not by its name.
					utm.OptionSets[ret].Tools.AddTool(s.Trim());
				}
				catch
				{
					ClientLogger.Error("Неудалось добавить элемент " + s + " в функциональную группу");
				}
			}
			return ret;
		}

		public static void BuildAll(
			UltraToolbarsManager utm,
            DataSet ds)
		{
        }
		#endregion
		
		#region построение объекта ToolBase (Устаревшее)
		/// <summary>
		/// Создает объект по строке из БД.
		/// </summary>
		/// <returns>
		/// Вновь созданный инструмент
		/// </returns>
		/// 
		/// <param name="dr">
		/// Строка данных для создания объекта 
		/// Определяет тип и параметры создаваемого объекта.
		/// </param>
		private static ToolBase CreateToolBaseOld(DataRow dr)
		{
			if(dr == null)
			{
				ClientLogger.Error("Строка для создания UCreateToolBase IS NULL");
				return null;
			}
			
			string key = "";
			string caption = "";

			#region Считает поля и закрывает их 
			try
			{
				// ToString turns a DBNull field into an empty string, so only a missing column
				// reaches the catch.
				key = dr["obj_code"].ToString(); 
				caption = dr["title"].ToString(); 
			}
			catch(Exception e)
			{
				ClientLogger.Error("Не удалось распознать элемент меню! MESSAGE: " + e.Message);
				return null;
			}
			#endregion
			// The tool kind comes from the first eight characters of obj_code: "MENU_POPFILE"
			// starts with "MENU_POP" and becomes a popup menu, "MENU_BAR…" becomes a button,
			// "MENU_SER…" gives null without a log entry, and anything else is logged. This
			// Substring is outside the try, so a code shorter than eight characters throws
			// ArgumentOutOfRangeException to the caller. Tools are created with no image.
			switch(key.Substring(0,8))
			{
				case "MENU_BAR":
					return CreateToolBase(UToolsType.Button, key, caption, null);
				case "MENU_POP":
					return CreateToolBase(UToolsType.MenuPopup, key, caption, null);
				case "MENU_SER":
					return null;
				
			}

			ClientLogger.Error("Тип элемента меню " + dr["obj_code"].ToString() + " не опознан!");

			return null;
		}

		/// <summary>
		/// Создает панель соответстующую описанию в БД
		/// </summary>
		/// <returns>
		/// Созданный объект панели. В случае ошибки NULL.
		/// </returns>
		/// <param name="utm">
		/// UltraToolbarsManager в который помещается создаваемая панель.
		/// </param>
		/// <param name="dr">
		/// Строка объекта DataTable заполненная данными из БД. Из нее берутся код и заголовок 
		/// объекта, по которым создается объект, соответствующий MainMenu в библиотеке Infragistics.
		/// </param>
		private static UltraToolbar CreateToolbarObjectOld(
			UltraToolbarsManager utm,
			DataRow dr
			)			
		{
			if(dr == null)
			{
				ClientLogger.Error("Строка для создания UCreateToolbar IS NULL");
				return null;
			}
         
			string key = "";
			// Fallback title, kept when the row's title is empty or DBNull.
			string caption = "Главное меню";
			
			#region Распознаем элемент меню и заполняем его необходимые характеристики
			try
			{
				key = dr["obj_code"].ToString(); 
				caption = dr["title"].ToString().Length > 0 ? dr["title"].ToString() : caption; 
			}
			catch(Exception e)
			{
				ClientLogger.Error("Не удалось распознать панель меню! MESSAGE: " + e.Message);
				return null;
			}
			#endregion
			
			// Always built as the main menu bar, whatever the row's code is.
			return CreateToolbarObject(utm, UToolbarType.MainMenu, key, caption);
		}

		/// <summary>
		/// Создает описание окружающее главное меню
		/// </summary>
		public static void BuildAllOld(UltraToolbarsManager utm, DataTable dt)
		{
			if(dt == null)
			{
				ClientLogger.Error("Строка для создания меню IS NULL");
				return;
			}

			// Needs at least one row whose OBJ_CODE is 'MAIN_MENU', otherwise dra[0] throws
			// IndexOutOfRangeException; extra matching rows are ignored. The toolbar's key comes
			// from that row's obj_code, which is why FillToolbar below finds it under "MAIN_MENU".
			DataRow[] dra = dt.Select("OBJ_CODE = 'MAIN_MENU'"); 

			utm.Toolbars.Add(CreateToolbarObjectOld(utm, dra[0]));

			// Every row with a link_self value becomes a registered tool before any item is
			// placed, because FillToolbar and FillPopup attach tools only by keys already present
			// in utm.Tools.
			dra = dt.Select("link_self is not NULL"); 
			foreach(DataRow r in dra)
			{
				ToolBase t = CreateToolBaseOld(r);
				if(t != null)
				{
					((ToolsCollectionBase)utm.Tools).Add(CreateToolBaseOld(r));
				}
			}

			// Добавляем корневые элементы в главное меню
			dra = dt.Select("OBJ_PARENT_CODE = 'MAIN_MENU'");
			// Root items go onto the main menu toolbar one key per call, in the order Select
			// returns them.
			foreach(DataRow r in dra)
            {
                FillToolbar(utm, "MAIN_MENU", new string[] { r["obj_code"].ToString()});
            }

            // Заполняем декревья внутри всех Popup элементов меню
            dra = dt.Select("link_self is not NULL and not OBJ_PARENT_CODE = 'MAIN_MENU'");
			// Each remaining linked row is added to the popup named by its OBJ_PARENT_CODE. That
			// parent code must be the key of a registered popup menu tool (a MENU_POP row);
			// otherwise FillPopup logs the item and skips it.
			foreach(DataRow r in dra)
			{
				FillPopup(utm, r["OBJ_PARENT_CODE"].ToString(), new string[] {r["obj_CODE"].ToString()});
			}			
		}

		#endregion
	}
}
