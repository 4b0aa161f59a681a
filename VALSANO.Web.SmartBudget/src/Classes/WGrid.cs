/*
 * Wraps an Infragistics UltraGrid as a form control that is built from a DataRow template and
 * bound to a DataTable. Once the base class fires Initialized, attributes set the resize flags,
 * read-only mode, column fitting and default width. Draw reorders the table's columns by each
 * column control's Order, binds the table, styles each band column by its AspType, and only then
 * attaches the editing handlers. Edits reach dictionary lookups through AfterCellUpdate, the Enter
 * key and double click (CallDict, LostedFocus, CallColumnDictionary). A lookup fills the row's
 * columns named in DictionaryColumnList and keeps lookup state per column and per row in
 * m_cellsCachedValues. SetDictionaryValue and ResetCells detach the AfterCellUpdate handler while
 * they write cells, so their own writes do not run it again.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;
using IControl = VALSANO.Web.SmartBudget.Classes.Legacy.IControl;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary> Класс, представляющий WGrid
    /// </summary>
    public class WGrid : ControlTemplate
    {
        /// <summary>
        /// When true, SetGridAppearence sets AutoFitStyle.ResizeAllColumns and AdjustColumns leaves
        /// widths alone. When false, each width comes from the column's ColumnWidth, or from
        /// m_defaultColumnWidth when that is negative.
        /// </summary>
        private bool m_autoFitColumns = true;
        /// <summary>
        /// Pixel width used when auto-fit is off and a column's ColumnWidth is negative. The
        /// DefaultColumnWidth attribute can replace it in AfterInit.
        /// </summary>
        private int m_defaultColumnWidth = 90;
        /// <summary>
        /// Lookup state keyed first by column control and then by grid row. It is created in
        /// AfterInit, so SetCachedValue relies on initialization having run; GetCachedValue accepts
        /// a null map.
        /// </summary>
        private Dictionary<WGridColumn, Dictionary<UltraGridRow, StringDictionary>> m_cellsCachedValues;

        /// <summary>
        /// Name of the column that holds each row's link number. Grid_OnAfterRowInsert and
        /// FindMinimalLink index it directly, so both the bound table and the band must contain it.
        /// </summary>
        private const String LINK = "link";

        /// <summary> Колонки
        /// </summary>
        private readonly Dictionary<String, IControl> m_columns = new Dictionary<string, IControl>(StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Returns the live map, not a copy, and keys compare without regard to case. OrderColumns,
        /// AdjustColumns and GetColumnControl treat every value as a WGridColumn, so only
        /// WGridColumn instances should be stored here.
        /// </summary>
        public Dictionary<String, IControl> Columns
        {
            get { return m_columns; }
        }

        /// <summary> Таблица
        /// </summary>
        private readonly UltraGrid m_grid;
        /// <summary>
        /// Table bound by DataBind and Draw. OrderColumns changes its column ordinals in place, and
        /// AddRow and DelRow edit its Rows directly.
        /// </summary>
        private DataTable m_rowData;

        /// <summary> Источник данных
        /// </summary>
        public DataTable DataSource
        {
            get { return m_rowData; }
            // Assigning a table does not rebind it; DataBind or Draw must follow before the grid
            // shows the new data.
            set { m_rowData = value; }
        }

        private bool m_horizontalResizable;
        /// <summary>
        /// Filled from the HorResize attribute in AfterInit.
        /// </summary>
        public bool HorizontalResizeable
        {
            get { return m_horizontalResizable; }
            set { m_horizontalResizable = value; }
        }

        private bool m_verticalResizable;
        /// <summary>
        /// Filled from the VertResize attribute in AfterInit.
        /// </summary>
        public bool VerticalResizeable
        {
            get { return m_verticalResizable; }
            set { m_verticalResizable = value; }
        }

        public bool ReadOnly
        {
            get
            {
                // The grid counts as read-only only when AllowUpdate is exactly False; Default or
                // True both read as editable.
                UltraGridOverride over = m_grid.DisplayLayout.Override;
                if (over.AllowUpdate != DefaultableBoolean.False)
                    return false;
                return true;
            }
            set
            {
                UltraGridOverride over = m_grid.DisplayLayout.Override;
                // Clearing read-only restores Default rather than True, so editability then
                // follows the grid's own defaults until SetGridAppearence forces AllowAddNew to
                // Yes.
                over.AllowDelete = value ? DefaultableBoolean.False : DefaultableBoolean.Default;
                // A read-only grid gets AllowAddNew set to No, so rows can't be added either.
                over.AllowAddNew = value ? AllowAddNew.No : AllowAddNew.Default;
                over.AllowUpdate = value ? DefaultableBoolean.False : DefaultableBoolean.Default;
            }
        }

        /// <summary>
        /// Invoked with null event arguments, through OnRowDeleted, after the grid reports that
        /// rows were deleted.
        /// </summary>
        public ControlHandler RowDeleted;

        public WGrid(DataRow dataRow) : base(dataRow)
        {
            // The grid is also stored in the base field m_control, so the base class draws and
            // holds this UltraGrid. AfterInit runs on Initialized, after the base has the
            // attributes ready.
            m_grid = new UltraGrid();
            m_control = m_grid;
            Initialized += AfterInit;
        }

        /// <summary> Вызывает биндинг DataTable в таблицу
        /// </summary>
        public void DataBind() 
        {
            // Column ordinals must be set before binding, because the band columns are built from
            // the table at bind time.
            OrderColumns();
            m_grid.DataSource = m_rowData;
            m_grid.DataBind();
        }

        protected void AfterInit(object obj, EventArgs args)
        {
            // Each boolean attribute below has surrounding quotes and spaces trimmed and is then
            // compared to "true" without regard to case. For example, "\"True \"" becomes true,
            // while any other present value gives false. A missing attribute keeps the current
            // value.
            ThisControl.AutoSize = false;

            if (AttributesDictionary.ContainsKey("VertResize"))
                m_verticalResizable = AttributesDictionary["VertResize"].TrimStart("\" ".ToCharArray()).TrimEnd("\" ".ToCharArray()).ToLower() == "true" ? true : false;

            if (AttributesDictionary.ContainsKey("HorResize"))
                m_horizontalResizable = AttributesDictionary["HorResize"].TrimStart("\" ".ToCharArray()).TrimEnd("\" ".ToCharArray()).ToLower() == "true" ? true : false;

            // Goes through the ReadOnly property, so AllowDelete, AllowAddNew and AllowUpdate
            // change together.
            if (AttributesDictionary.ContainsKey("ReadOnly"))
                ReadOnly = AttributesDictionary["ReadOnly"].TrimStart("\" ".ToCharArray()).TrimEnd("\" ".ToCharArray()).ToLower() == "true" ? true : false;

            if (AttributesDictionary.ContainsKey("AutoFitColumns"))
                m_autoFitColumns = AttributesDictionary["AutoFitColumns"].TrimStart("\" ".ToCharArray()).TrimEnd("\" ".ToCharArray()).ToLower() == "true" ? true : false;

            // Int32.TryParse writes 0 when it fails, so an unparsable value gives a width of 0
            // rather than keeping 90.
            if (AttributesDictionary.ContainsKey("DefaultColumnWidth"))
                Int32.TryParse(AttributesDictionary["DefaultColumnWidth"].TrimStart("\" ".ToCharArray()).TrimEnd("\" ".ToCharArray()).ToLower(),out m_defaultColumnWidth);
            // The cache starts empty on each initialization. CellChange is wired here rather than
            // in SetHandlers, so it stays attached regardless of SetHandlers(false).
            m_cellsCachedValues = new Dictionary<WGridColumn, Dictionary<UltraGridRow, StringDictionary>>();
            m_grid.CellChange += CellChanged;
        }

        void CellChanged(object sender, CellEventArgs args)
        {
            // Reports the edit as a change of the whole grid control, carrying the edited row.
            // grid_AfterCellUpdate reports committed values on the column control instead.
            OnChanged(this, new WGridEventArgs(args.Cell.Row));
        }

        public override void Draw(Control placeHolder)
        {
            // Only the overload that takes a tooltip manager draws this control.
            throw new Exception("grid exception");
        }

        /// <summary> Отображает WGrid
        /// </summary>
        /// <param name="placeHolder"> На что отображать
        /// </param>
        /// <param name="uttmFormEdit"> Менеджер tooltip'ов
        /// </param>
        public override void Draw(Control placeHolder, UltraToolTipManager uttmFormEdit)
        {
            // AdjustColumns needs the band columns that exist only after binding. The handlers are
            // attached last, so binding and styling run without them.
            base.Draw(placeHolder, uttmFormEdit);
            OrderColumns();
            m_grid.DataSource = m_rowData;
            m_grid.DataBind();
            AdjustColumns();
            SetHandlers(true);
        }

        private void OrderColumns()
        {
            // Groups column controls with a nonnegative Order in a SortedList by Order; controls
            // that share an Order keep the dictionary's enumeration order. Consecutive ordinals
            // from 0 are then assigned. Example: B order 0, A order 2, C order 2 and D order -1
            // give B ordinal 0, A 1, C 2. D and any table columns without a control keep whatever
            // positions SetOrdinal shifts them to.
            SortedList<int, List<ControlTemplate>> columnsOfOrder = new SortedList<int, List<ControlTemplate>>();
            List<ControlTemplate> columnsWithSameOrder; 

            foreach (WGridColumn column in m_columns.Values)
            {
                if (column.Order >= 0)
                {
                    if (columnsOfOrder.ContainsKey(column.Order))
                    {
                        columnsOfOrder[column.Order].Add(column);
                    }
                    else
                    {
                        columnsWithSameOrder = new List<ControlTemplate>();
                        columnsWithSameOrder.Add(column);
                        columnsOfOrder.Add(column.Order, columnsWithSameOrder);
                    }
                }
            }

            DataColumn dataColumn;
            int curentOrder = 0;
            foreach (KeyValuePair<int, List<ControlTemplate>> columnWithSameOrder in columnsOfOrder)
            {
                foreach (ControlTemplate column in columnWithSameOrder.Value)
                {
                    dataColumn = null;
                    // The table column is matched to FieldData without regard to case. A control
                    // with no matching table column is skipped and uses no ordinal.
                    foreach (DataColumn col in m_rowData.Columns)
                    { 
                        if (column.FieldData.Equals(col.ColumnName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            dataColumn = col;
                            break;
                        }
                    }
                    if (dataColumn != null)
                    {
                        dataColumn.SetOrdinal(curentOrder);
                        curentOrder++;
                    }
                }
            }
        }

        public void AdjustColumns()
        {
            if (m_grid == null)
                return;

            // Only band 0 is styled. Every band column starts hidden and becomes visible only when
            // a column control with the same FieldData is Enabled, so table columns that have no
            // control stay hidden.
            foreach (UltraGridColumn bandColumn in m_grid.DisplayLayout.Bands[0].Columns)
            {
                String key = bandColumn.Key;
                bandColumn.Hidden = true;

                // A column keyed "code" gets CellSelect even when no control matches it.
                if(key.Equals("code",StringComparison.InvariantCultureIgnoreCase))
                    bandColumn.CellClickAction = CellClickAction.CellSelect;
                
                foreach (ControlTemplate column in m_columns.Values)
                {
                    if (column.FieldData.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                    {
                        WGridColumn gridColumn = column as WGridColumn;

                        ((HeaderBase)bandColumn.Header).Caption = column.Title;
                        bandColumn.Hidden = !column.Enabled;
                        // ObjCode is stored in Tag so that GetColumnsList can match
                        // DictionaryColumnList entries by either Key or ObjCode.
                        bandColumn.Tag = column.ObjCode;
                        bandColumn.MaxLength = gridColumn.MaxLength;
                        // CellSelect lets a click select the cell without entering edit mode.
                        if (gridColumn.IsReadOnly)
                            bandColumn.CellClickAction = CellClickAction.CellSelect;
                        if (!m_autoFitColumns)
                        {
                            // Only a negative ColumnWidth falls back to the default; 0 is taken as
                            // an explicit width.
                            if (gridColumn.ColumnWidth >= 0)
                                bandColumn.Width = gridColumn.ColumnWidth;
                            else
                                bandColumn.Width = m_defaultColumnWidth;
                        }
                        bandColumn.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Left;

                        // An AspType not listed here leaves the band column's Style as the grid
                        // set it.
                        switch (column.AspType)
                        {
                            case "gc_textbox":
                                bandColumn.Style = ColumnStyle.Edit;
                                break;
                            case "gc_combobox":
                                bandColumn.Style = ColumnStyle.DropDownList;
                                FillComboValues(column, bandColumn);
                                break;
                            case "gc_datetime":
                                bandColumn.Style = ColumnStyle.Date;
                                break;
                            case "gc_checkbox":
                                bandColumn.Style = ColumnStyle.CheckBox;
                                bandColumn.CellDisplayStyle = CellDisplayStyle.PlainText;
                                // The order of the two writes keeps MinWidth from ever exceeding
                                // MaxWidth. If 25 is below the current MinWidth, the minimum is
                                // lowered first; otherwise the maximum is capped at 25 first, and
                                // then the minimum is raised to match.
                                if (CheckColumnWidth < bandColumn.MinWidth)
                                {
                                    bandColumn.MinWidth = CheckColumnWidth;
                                    bandColumn.MaxWidth = CheckColumnWidth;
                                }
                                else
                                {
                                    bandColumn.MaxWidth = CheckColumnWidth;
                                    bandColumn.MinWidth = CheckColumnWidth;
                                }
                                bandColumn.Width = CheckColumnWidth;
                                break;
                            case "gc_moneybox":
                                bandColumn.Style = ColumnStyle.Double;
                                // Format "n" with the current culture's NumberFormatInfo shows
                                // group separators and the culture's number of decimal digits; the
                                // amount is right-aligned.
                                bandColumn.FormatInfo = System.Globalization.NumberFormatInfo.CurrentInfo;
                                bandColumn.Format = "n";
                                bandColumn.CellAppearance.TextHAlign = Infragistics.Win.HAlign.Right;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// true attaches and false detaches the same seven handlers. Each call with true adds
        /// another subscription, so calls must alternate.
        /// </summary>
        protected override void SetHandlers(bool state)
        {
            if (state)
            {
                m_grid.DoubleClickCell += grid_DoubleClickCell;
                m_grid.AfterRowInsert += Grid_OnAfterRowInsert;
                m_grid.BeforeRowsDeleted += Grid_OnBeforeRowsDeleted;
                m_grid.AfterRowsDeleted += Grid_OnAfterRowsDeleted;
                m_grid.AfterCellUpdate += grid_AfterCellUpdate;
                m_grid.KeyPress += grid_KeyPress;
                m_grid.AfterEnterEditMode += Grid_OnAfterBeginEdit;
            }
            else
            {
                m_grid.DoubleClickCell -= grid_DoubleClickCell;
                m_grid.AfterRowInsert -= Grid_OnAfterRowInsert;
                m_grid.BeforeRowsDeleted -= Grid_OnBeforeRowsDeleted;
                m_grid.AfterRowsDeleted -= Grid_OnAfterRowsDeleted;
                m_grid.AfterCellUpdate -= grid_AfterCellUpdate;
                m_grid.KeyPress -= grid_KeyPress;
                m_grid.AfterEnterEditMode -= Grid_OnAfterBeginEdit;
            }
        }

        private void grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            // Handles a committed cell value. Hidden, checkbox and drop-down columns are ignored.
            // Over-long text is then truncated. A column without a dictionary just raises
            // OnChanged. Otherwise an empty value clears the related cells, a value the calculator
            // produced is left alone, and anything else goes through LostedFocus, which may look
            // up the typed text.
            UltraGridColumn gridColumn = e.Cell.Column;
            UltraGridRow calledRow = e.Cell.Row;
            if (gridColumn.Hidden || gridColumn.Style == ColumnStyle.CheckBox || gridColumn.Style == ColumnStyle.DropDownList)
                return;

            WGridColumn column = GetColumnControl(gridColumn);
            if (column == null)
            {
                MessageBox.Show("Не найден код колонки таблицы.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Int32 maxLength = column.MaxLength;
            // Truncates to MaxLength characters, so with MaxLength 5 the text "abcdefg" is stored
            // as "abcde". A MaxLength of 0 or less means no limit. The checks below still use
            // e.Cell.Text.
            if (maxLength > 0 && !Misc.IsStringEmpty(e.Cell.Text) && e.Cell.Text.Length > maxLength)
            {
                e.Cell.Row.Cells[gridColumn].Value = e.Cell.Text.Substring(0, maxLength);

            }
            
            // если нет гридового справочника - бросили событие измененния значения в колонке и выходим
            if (String.IsNullOrEmpty(column.DictionaryCode) || String.IsNullOrEmpty(column.FieldKey))
            {
                column.OnChanged(column, new WGridEventArgs(e.Cell.Row));
                return;
            }

            // сбрасываем связанные значения если значения сброшены
            if (Misc.IsStringEmpty(e.Cell.Text))
            {
                // Clearing the cell also sets DBNull in every column named in this column's
                // DictionaryColumnList for the same row.
                ResetCells(column, calledRow);
                column.OnChanged(column, new WGridEventArgs(e.Cell.Row));
                return;
            }

            // Если используется калькулятор для данной колонки необходимо проверить, 
            // не было ли текущее значение рассчитано калькулятором, и пропустить 
            // выполнение процедуры просчитывания формул
            if (column.CalculationObject != null && column.CalculationObject.LastCalculated == e.Cell.Text)
                return;
            
            // если колонка потеряла фокус вызываем событие изменения значения колонки и выходим
            if (LostedFocus(m_grid))
            {
                column.OnChanged(column, new WGridEventArgs(e.Cell.Row));
                return;
            }

            // иначе сбрасываем связанные поля и вызываем событие изменения занчения колонки
            ResetCells(column, calledRow);
            column.OnChanged(column, new WGridEventArgs(e.Cell.Row));
        }

        private void grid_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            // если в колонке une со style DropDownList (combobox) то ничнего не делаем
            if (e.Cell.Column.Style != ColumnStyle.DropDownList)
                CallDict(sender as UltraGrid, false);
        }

        private void Grid_OnAfterRowInsert(object sender, RowEventArgs e)
        {
            // Gives a new row a link one below the smallest existing one. For example, links 3, -1
            // and -4 give -5, and a table with no links gives -1. Update then commits the cell to
            // the bound row.
            int minimalLink = FindMinimalLink(m_rowData);
            e.Row.Cells[LINK].Value = minimalLink;
            e.Row.Update();
            m_grid.EndUpdate();
        }

        private void Grid_OnBeforeRowsDeleted(object sender, BeforeRowsDeletedEventArgs e)
        {
            // Turns off the grid's own confirmation prompt, so deletion runs without asking.
            e.DisplayPromptMsg = false;
            m_grid.EndUpdate();
        }

        /// <summary> Обработчик события входа в режим ввода редактирования
        /// </summary>
        /// <param name="sender"> Отправитель 
        /// </param>
        /// <param name="e"> Параметры
        /// </param>
        private void Grid_OnAfterBeginEdit(object sender, EventArgs e)
        {
            // When the active cell holds a decimal equal to zero, the first '0' in its displayed
            // text is selected, so the first key typed replaces it. For example, "0.00" gets
            // SelStart 0 and SelLength 1. Values of other types are left unselected, and any
            // exception is only logged.
            try
            {
                UltraGrid grid = ThisControl as UltraGrid;
                if (grid == null)
                    return;

                if (!(grid.ActiveCell.Value is decimal))
                    return;

                decimal val = ((decimal) grid.ActiveCell.Value);

                if (val != 0)
                    return;

                grid.ActiveCell.SelStart = grid.ActiveCell.Text.IndexOf('0');
                grid.ActiveCell.SelLength = 1;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Не удалось выделить символ 0 при активации ячейки", ex);
            }
        }
        
        private void Grid_OnAfterRowsDeleted(object sender, EventArgs e)
        {
            OnRowDeleted();
        }

        // обработка нажатия enter
        private void grid_KeyPress(object sender, KeyPressEventArgs e)
        {
            // не нажали enter выходим
            if (e.KeyChar != '\r')
                return;

            // Enter on an editable cell that is not in edit mode only opens the editor. A second
            // Enter, or Enter on a cell that cannot be edited, either runs a filtered dictionary
            // lookup with the cell text or moves on.
            UltraGrid grid = sender as UltraGrid;
            // как только нажимаем энтер, то ячейка становится активной
            if (grid.ActiveCell != null && grid.ActiveCell.CanEnterEditMode && !grid.ActiveCell.IsInEditMode)
                grid.PerformAction(UltraGridAction.EnterEditMode);
                // иначе открываем справочник
            else
            {
                if (grid.ActiveCell == null)
                    return;
                WGridColumn column = GetColumnControl(grid.ActiveCell.Column);
                // A null column makes HasDictionary show an error and return false, and the cursor
                // then still moves to the next cell.
                if (HasDictionary(column))
                {
                    // With a dictionary, the cursor moves on only when CallDict reports that a
                    // value was chosen.
                    if(CallDict(grid, true)) //активируем ячейку только если значение выбрано
                        ActivateNextCell(grid); //активируем следующую ячейку
                }
                else
                    ActivateNextCell(grid); //активируем следующую ячейку
            }
        }

        private WGridColumn GetColumnControl(IKeyedSubObject gridColumn)
	    {
	        // Linear search that returns the first control whose FieldData equals the band
	        // column's Key under Misc.IsStringsEqual, or null when none does.
	        WGridColumn column = null;
	        foreach (IControl col in m_columns.Values)
	        {
	            WGridColumn wColumn = col as WGridColumn;
	            if (Misc.IsStringsEqual(gridColumn.Key, wColumn.FieldData))
	            {
	                column = wColumn;
	                break;
	            }
	        }
	        return column;
	    }

	    /// <summary> Устанавливает внешний вид используя пресеты
        /// </summary>
        /// <param name="bounds"> Границы формы ввода
        /// </param>
        public void SetGridAppearence(Rectangle bounds)
        {
            // загрузка внешнего вида
            try
            {
                // The preset file is loaded from the presets folder under the application start
                // path. If loading fails, the error is logged and sizing still runs.
                m_grid.ApplyPresetFromXml(string.Format(@"{0}\presets\wgrid.xml", Application.StartupPath));
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Не удалось загрузит пресет для WGrid", ex);
            }

            // установка ширины и высоты грида
            int width;
            // A plain number is taken as pixels, and a value containing '%' is taken as a share of
            // the bounds. For example, "50%" with a width of 801 gives 50 * 801 / 100 = 400 in
            // integer arithmetic.
            string widthStr = AttributesDictionary["Width"];
            if (widthStr.IndexOf('%') < 0)
                width = Convert.ToInt32(widthStr);
            else
                width = Convert.ToInt32(widthStr.Trim('%')) * bounds.Width / 100;

            int height;
            string heightStr = AttributesDictionary["Height"];
            if (heightStr.IndexOf('%') < 0)
                height = Convert.ToInt32(heightStr);
            else
                height = Convert.ToInt32(heightStr.Trim('%')) * bounds.Height / 100;


            m_grid.Size = new Size(width, height);
            // Docking is turned off so that the explicit size set above is kept.
            m_grid.Dock = DockStyle.None;

            if (m_autoFitColumns)
                m_grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
	        else
                m_grid.DisplayLayout.AutoFitStyle = AutoFitStyle.None;
              
            // Add Raw behaviour
			m_grid.DisplayLayout.Override.AllowAddNew = ReadOnly ? AllowAddNew.No : AllowAddNew.Yes;
		}
        
        // установка справочных значений
        private void SetDictionaryValue(UltraGridRow calledRow, WGridColumn column)
        {
            // A null column is ignored; otherwise the column's current dictionary supplies the
            // values.
            if (column == null)
                return;

            SetDictionaryValue(calledRow, column.ColumnDictionary);
        }

        private void SetDictionaryValue(UltraGridRow calledRow, Dictionary dictionary)
        {
            // Values are matched to DictionaryColumnList by position: Values[i] goes to the i-th
            // comma-separated name. For example, list "name,code" with Values {"Foo", ""} writes
            // "Foo" and DBNull. A count mismatch reports an error and writes nothing.
            if (dictionary.Values == null || dictionary.Values.Length == 0)
                return;
            
            String[] dictionaryListNames = dictionary.Control.DictionaryColumnList.Split(new Char[] {','});
            if (dictionary.Values.Length != dictionaryListNames.Length)
            {
                ClientLogger.Error(String.Format("Не совпадает количество справочных значение DictionaryFieldList и DictionaryColumnList в {0}", dictionary.Control.ObjCode));
                MessageBox.Show(String.Format("Не совпадает длина DictionaryFieldsList и DictionaryColumnList в {0}.", dictionary.Control.ObjCode),
                                "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Detached so that writing the related cells does not run grid_AfterCellUpdate, which
            // could clear them again or start another lookup.
            m_grid.AfterCellUpdate -= grid_AfterCellUpdate;
            
            int valuesCounter = 0;
            int columnsNotFound = 0;
            foreach (string fieldName in dictionaryListNames)
            {
                UltraGridColumn gridColumn = GetColumnByKey(m_grid, fieldName);
                if (gridColumn != null)
                {
                    if (dictionary.Values[valuesCounter] != String.Empty)
                        calledRow.Cells[gridColumn].Value = dictionary.Values[valuesCounter];
                    else
                        calledRow.Cells[gridColumn].Value = DBNull.Value;

                    // Each written column's own control raises OnChanged, so listeners on those
                    // columns see the dictionary-filled value.
                    WGridColumn dbColumn = GetColumnControl(gridColumn);
                    if (dbColumn != null)
                        dbColumn.OnChanged(dbColumn, new WGridEventArgs(calledRow));
                }
                else
                    columnsNotFound++;
                // The index advances even for names with no grid column, so later values stay
                // aligned with their names.
                valuesCounter++;
            }

            // Commits the written cells to the bound DataTable row.
            m_grid.UpdateData();

            if (columnsNotFound > 0)
            {
                ClientLogger.Debug(String.Format("При простановке справочных значений {0}, не найдено {1} колонок",
                                                 dictionary.Control.ObjCode, columnsNotFound));
            }
            m_grid.AfterCellUpdate += grid_AfterCellUpdate;
        }

        // сбрасываем значения связанных колонок
        private void ResetCells(IControl calledColumn, UltraGridRow calledRow)
        {
            // The same detach and reattach as in SetDictionaryValue keeps these writes from
            // running grid_AfterCellUpdate.
            List<UltraGridColumn> listCalledColumns = GetColumnsList(calledColumn);
            m_grid.AfterCellUpdate -= grid_AfterCellUpdate;

            foreach (UltraGridColumn gridColumn in listCalledColumns)
                calledRow.Cells[gridColumn].Value = DBNull.Value;

            m_grid.AfterCellUpdate += grid_AfterCellUpdate;
        }

        private static void FillComboValues(IControl control, UltraGridColumn ultraGridColumn)
        {
            // DictionaryCode for a combo box is a '@'-separated list of "text#value" entries; each
            // entry becomes a ValueList item with value as data and text as display. For example,
            // "Yes#1@No#0" gives two items. Every entry must contain '#', or pair[1] throws. The
            // first item's value becomes the default for new cells.
            ControlTemplate column = control as ControlTemplate;
            // установка списка значений для combobox
            if (!Misc.IsStringEmpty(column.DictionaryCode))
            {
                string[] aList = column.DictionaryCode.Split('@');
                ValueList valueList = new ValueList();
                foreach (string valuePair in aList)
                {
                    string[] pair = valuePair.Split('#');
                    valueList.ValueListItems.Add(pair[1], pair[0]);
                }
                ultraGridColumn.ValueList = valueList;
                // первое значение по умолчанию
                ultraGridColumn.DefaultCellValue = ultraGridColumn.ValueList.GetValue(0);
            }
        }

        public static UltraGridColumn GetColumnByKey(UltraGrid ultraGrid, string key)
        {
            // A null grid is logged and null is returned. Only band 0 is searched, and the first
            // column whose Key matches is returned.
            if (ultraGrid == null)
            {
                ClientLogger.Error("Для получения колонки по ключю передан не инициализированный грид.");
                return null;
            }

            foreach (UltraGridColumn column in ultraGrid.DisplayLayout.Bands[0].Columns)
            {
                if (Misc.IsStringsEqual(column.Key, key))
                    return column;
            }

            return null;
        }

        /// <summary> Список колонок для простановки справочных значений
        /// </summary>
        /// <param name="column"> Колонка, со справочным значением
        /// </param>
        /// <returns> Список колонок для простановки значений
        /// </returns>
        public static List<UltraGridColumn> GetColumnsList(IControl column)
        {
            // Spaces are removed from the list before splitting on commas. Each name is matched
            // against each band-0 column's Key first and then its Tag (ObjCode), and the first
            // column matching either way wins. Names with no match are skipped, and a repeated
            // name adds the same column twice. The grid is read from the column's ThisControl.
            List<UltraGridColumn> columnsList = new List<UltraGridColumn>();
            string columnsToFillString = ((ControlTemplate)column).DictionaryColumnList;
            String columnsString = columnsToFillString.Replace(" ", ""); //убираем из списка пробелы
            string[] calledColumns = columnsString.Split(new Char[] { ',' });
            UltraGrid ultraGrid = ((ControlTemplate) column).ThisControl as UltraGrid;

            foreach (string calledColumn in calledColumns)
            {
                foreach (UltraGridColumn ultraGridColumn in ultraGrid.DisplayLayout.Bands[0].Columns)
                {
                    if (Misc.IsStringsEqual(ultraGridColumn.Key, calledColumn))
                    {
                        columnsList.Add(ultraGridColumn);
                        break;
                    }
                    else if(ultraGridColumn.Tag != null && Misc.IsStringsEqual(ultraGridColumn.Tag, calledColumn))
                    {
                        columnsList.Add(ultraGridColumn);
                        break;
                    }
                }
                
            }
            return columnsList;
        }

        private static bool HasDictionary(ControlTemplate column)
        {
            // A null column shows the missing-column error and returns false.
            if (column == null)
            {
                MessageBox.Show("Не найден код колонки таблицы.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // A column has a dictionary when either a ControlDictMethod handler or a
            // DictionaryCode is set.
            if (!Misc.IsStringEmpty(column.ControlDictMethod))
                return true;

            if (!Misc.IsStringEmpty(column.DictionaryCode))
                return true;

            return false;
        }

	    private bool CallDict(UltraGrid grid, bool filter)
        {
            if (grid == null)
                return false;

            // A read-only grid never opens a dictionary.
            if (ReadOnly)
                return false;
           
            UltraGridCell activeCell = grid.ActiveCell;
            if (activeCell == null)
                return false;

            UltraGridColumn gridColumn = activeCell.Column;
            if (gridColumn == null)
                return false;

            WGridColumn column = GetColumnControl(gridColumn);
            if (column == null)
            {
                MessageBox.Show("Не найден код колонки таблицы.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (!HasDictionary(column))
                return false;

            // A ControlDictMethod handler takes priority over DictionaryCode. It gets the cell
            // text when filtering and null otherwise, and this always counts as success, whatever
            // the handler does.
            if (!Misc.IsStringEmpty(column.ControlDictMethod))
            {
                if (filter)
                    column.OnCallDictionary(column, activeCell.Text);
                else
                    column.OnCallDictionary(column, null);
                return true;
            }

            // No single-record shortcut here (tryPrepare false), so the dictionary dialog is
            // shown.
            return CallColumnDictionary(column, activeCell.Row, activeCell.Text, filter, false);
        }

	    /// <summary> Проверяет поддерживает ли колонка пробуждение при потере фокуса
        /// и если поддерживает, возвращает справочные значения
        /// </summary>
        /// <param name="grid"> Таблица
        /// </param>
        /// <returns> возвращает true - если значения найдены и отображены ok, или нажата клавиша отмена
        /// false если не удалось найти значения или не определен обработчик
        /// </returns>
        private bool LostedFocus(UltraGrid grid)
        {
            if (grid == null)
                return false;

            if (ReadOnly)
                return false;

            UltraGridCell activeCell = grid.ActiveCell;
            if (activeCell == null)
                return false;

            UltraGridColumn gridColumn = activeCell.Column;
            if (gridColumn == null)
                return false;

            WGridColumn column = GetColumnControl(gridColumn);
            if (column == null)
            {
                MessageBox.Show("Не найден код колонки таблицы.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // A ControlLostFocusMethod handler takes priority and receives the cell text;
            // otherwise a filtered lookup with the single-record shortcut is tried.
            if (!Misc.IsStringEmpty(column.ControlLostFocusMethod))
            {
                column.OnLostFocus(column, activeCell.Text);
                return true;
            }

            return CallColumnDictionary(column, activeCell.Row, activeCell.Text, true, true);
        }

        private bool CallColumnDictionary(WGridColumn column, UltraGridRow calledRow, string val, bool filter, bool tryPrepare)
        {
            // Returns false without any lookup when the column has no DictionaryCode.
            if (Misc.IsStringEmpty(column.DictionaryCode))
                return false;
            
            bool checkCashedValue = true;
	        // The Dictionary object is built once per column and reused. When
	        // IsDependentDictionary is set, it is rebuilt on every call from the current text,
	        // because its contents depend on other values.
	        if (column.ColumnDictionary == null || column.IsDependentDictionary)
	        {
	            column.ColumnDictionary = new Dictionary(column, val);
                if (!column.ColumnDictionary.GetDictionaryWithProgress())
                {
                    ClientLogger.Error(String.Format("Не удалось получить справочник {0} для колонки {1}",DictionaryCode,ObjCode));
                    MessageBox.Show("Не удалось получить справочник", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
	            // For an AutoStrCalculation column, the cached value is parsed from the typed text
	            // instead of being read from the per-row cache.
	            if (column.CalculationObject != null && column.CalculationObject is AutoStrCalculation)
	            {
	                column.ColumnDictionary.CachedValue =
	                    ((AutoStrCalculation) column.CalculationObject).ParseValue(val);
	                checkCashedValue = false;
	            }
	        }
            
            if (checkCashedValue)
                column.ColumnDictionary.CachedValue = GetCachedValue(column, calledRow);

            // Pushes the cell text into the dictionary before any filtering or showing.
            column.ColumnDictionary.UpdateControlText(val);
       
            // подготавливаем значения если возможно
            if (tryPrepare)
            {
                column.ColumnDictionary.Filtered = true; // в данном случае нам нужны отфильтрованные значения
                // When exactly one record matches, its values are applied straight to the row
                // without showing the dialog, and the call counts as success.
                if (column.ColumnDictionary.State == DictionaryState.ONE_RECORD)
                {
                    column.ColumnDictionary.Prepare();
                    SetDictionaryValue(calledRow, column.ColumnDictionary);
                    column.OnChanged(column, new WGridEventArgs(calledRow));
                    return true;
                }
            }

            column.ColumnDictionary.MarkerEnabled = false;
            column.ColumnDictionary.Filtered = filter;
            // The dialog's values are written and cached for this row, and OnChanged is raised,
            // whatever the dialog returned. Success also needs Values to be non-null.
            bool result = column.ColumnDictionary.Show();

            SetDictionaryValue(calledRow, column);
            SetCachedValue(column, calledRow, column.ColumnDictionary.CachedValue);
            column.OnChanged(column, new WGridEventArgs(calledRow));

            return result && column.ColumnDictionary.Values != null;
        }

        private StringDictionary GetCachedValue(WGridColumn column, UltraGridRow row)
        {
            // Returns null whenever the map, the column entry or the row entry is missing.
            if (m_cellsCachedValues == null || m_cellsCachedValues.Count == 0)
                return null;
            if (!m_cellsCachedValues.ContainsKey(column))
                return null;
            if (!m_cellsCachedValues[column].ContainsKey(row))
                return null;
            return m_cellsCachedValues[column][row];
        }

        private void SetCachedValue(WGridColumn column, UltraGridRow row, StringDictionary value)
        {
            // Creates the inner map and the row entry as needed, then overwrites any earlier value
            // for that column and row.
            if(!m_cellsCachedValues.ContainsKey(column))
                m_cellsCachedValues.Add(column,new Dictionary<UltraGridRow, StringDictionary>());
            if(!m_cellsCachedValues[column].ContainsKey(row))
                m_cellsCachedValues[column].Add(row,null);
            m_cellsCachedValues[column][row] = value;
        }

        /// <summary> Находит номер минимальной линии
        /// </summary>
        /// <param name="dataTable"> Данные
        /// </param>
        /// <returns> Минимальная линия - 1
        /// </returns>
        private static int FindMinimalLink(DataTable dataTable)
        {
            // Starting from 0 makes the result at most -1, so new links stay below every existing
            // non-deleted link. Deleted rows and rows with an empty link are skipped.
            int minLink = 0;

            foreach (DataRow row in dataTable.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                if (row[LINK] == DBNull.Value || Misc.IsStringEmpty(row[LINK]))
                    continue;

                int link = Convert.ToInt32(row[LINK]);
                if (link < minLink)
                    minLink = link;
            }

            minLink--;
            return minLink;
        }

        private void ActivateNextCell(UltraGrid grid)
        {
            if (grid == null)
                return;

            if (grid.ActiveCell == null)
                return;
            UltraGridCell activeCell = grid.ActiveCell;
            // Moves to the next visible column in the same row. After the last column it wraps to
            // the first visible column of the next row, appending a row first when there is none
            // and the grid is not read-only.
            UltraGridColumn nextColumn = activeCell.Column.GetRelatedVisibleColumn(VisibleRelation.Next);
            UltraGridCell newActiveCell;

            if (nextColumn == null)
            {
                UltraGridRow nextRow = activeCell.Row.GetSibling(SiblingRow.Next);
                if (nextRow == null && !ReadOnly) //пробуем добавить новую строку
                {
                    AddRow();
                    // The sibling is queried again because AddRow has just appended the row after
                    // this one.
                    nextRow = activeCell.Row.GetSibling(SiblingRow.Next);
                }
                nextColumn = activeCell.Column.GetRelatedVisibleColumn(VisibleRelation.First);
                if (nextColumn == null || nextRow == null)
                    return;
                // nextRow can still be null when AddRow failed, so that case returns above.
                newActiveCell = nextRow.Cells[nextColumn];
            }
            else
            {
                newActiveCell = activeCell.Row.Cells[nextColumn];
            }

            //ActiveCell go to new cell and goes in edit mode
            newActiveCell.Activate();
            // The cell is always activated, but edit mode starts only when the cell allows
            // editing.
            if (newActiveCell.CanEnterEditMode)
                grid.PerformAction(UltraGridAction.EnterEditMode);
        }

        public UltraGridRow AddRow()
        {
            try
            {
                // The new row is added to the DataSource. AcceptChanges then commits every pending
                // change in the table, not only this row, so earlier edits lose their Added or
                // Modified state.
                DataRow newRow = DataSource.NewRow();
                DataSource.Rows.Add(newRow);
                DataSource.AcceptChanges();
                // The last grid row is taken to be the new one. On failure the error is logged and
                // shown, and null is returned.
                UltraGridRow addedRow = m_grid.Rows[m_grid.Rows.Count - 1];
                m_grid.ActiveRow = addedRow;

                return addedRow;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка добавления строки в грид", ex);
                MessageBox.Show("Ошибка добавления строки", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

        public override void SetControlContent(ControlContent controlContent)
        {
            // The grid does not exchange content or values through these base members; its data is
            // reached through DataSource.
            throw new NotSupportedException();
        }

        public override ControlContent GetContent()
        {
            throw new NotSupportedException();
        }

        protected override object GetValue()
        {
            throw new NotSupportedException();
        }

        protected override void SetValue(object value)
        {
            throw new NotSupportedException();
        }

        protected override string GetText()
        {
            throw new NotSupportedException();
        }

        protected override void SetText(string text)
        {
            throw new NotSupportedException();
        }
        
        protected override String GetToolTipString()
        {
            // Lists the template's attributes, one per line, for the tooltip.
            return String.Format("AspType: [{0}]\r\nObjCode: [{1}]\r\nClassName: [{2}]\r\nAttributes: [{3}]\r\nTitle: [{4}]\r\nLabelAttribs: [{5}]\r\nDictionary: [{6}]\r\nFieldAlias: [{7}]\r\nFieldData: [{8}]\r\nFieldKey: [{9}]\r\nDictionaryAddParameter: [{10}]\r\nDictionaryFieldsList: [{11}]\r\nDictionaryColumnsList: [{12}]",
                AspType, ObjCode, ClassName, Attributes, Title, LabelAttribs, DictionaryCode, Alias, FieldData, FieldKey,
                                 DictionaryAddParameter, DictionaryFieldsList, DictionaryColumnList);
        }
        public void DelRow()
        {
            try
            {
                if (m_grid.ActiveRow == null)
                {
                    MessageBox.Show("Выберите строку для удаления", "Внимание", MessageBoxButtons.OK,
                                    MessageBoxIcon.Information);
                    return;
                }
                // The grid row's Index is used as the DataTable row index, so this relies on the
                // grid showing rows in table order. RemoveAt takes the row out of the table
                // entirely. The last remaining row then becomes active.
                DataSource.Rows.RemoveAt(m_grid.ActiveRow.Index);
                if (m_grid.Rows.Count > 0)
                {
                    m_grid.ActiveRow = m_grid.Rows[m_grid.Rows.Count - 1];
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка удаления строки в грид", ex);
                MessageBox.Show("Ошибка удаления строки", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OnRowDeleted()
        {
            // Invokes RowDeleted only when something is subscribed.
            if (RowDeleted != null)
                RowDeleted(this, null);
        }

        public UltraGridRow GetActiveRow()
        {
            // Returns null when there is no grid or no active row.
            if (m_grid == null)
                return null;
            return m_grid.ActiveRow;
        }

        /// <summary>
        /// Fixed pixel width used as the minimum, maximum and actual width of checkbox columns.
        /// </summary>
        private const Int32 CheckColumnWidth = 25;
    }
}
