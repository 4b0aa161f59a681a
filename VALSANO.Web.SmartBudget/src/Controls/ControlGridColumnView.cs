/*
 * Binds one model column to an Infragistics UltraGrid column. SetColumnObject hands over the grid
 * and column, and InitGridColumn applies caption, visibility, edit access, width and a per-type
 * style before subscribing to grid-wide events. Every column view subscribes to the same grid, so
 * each handler first filters on its own column. User edits go out through OnValidate and OnChanged
 * with the row's ListIndex, while SetValue writes model values into cells. The flags m_isChanging,
 * m_modelChanging and m_changed are shared between handlers to suppress echoes and to remember
 * pending edits for Update.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// Представление колонки таблицы 
    /// </summary>
    internal class ControlGridColumnView : ControlView, IControlView, IBaseEvents, IDrawable
    {

        /// <summary>
        /// Стандартная ширина колонки с CheckBox
        /// </summary>
        private const int CheckColumnWidth = 25;

        /// <summary>
        /// Грид
        /// </summary>
        private UltraGrid m_grid;

        /// <summary>
        /// Колонка грида
        /// </summary>
        private UltraGridColumn m_gridColumn;

        /// <summary>
        /// Its Editable, ColumnType, Definition and Grid settings decide every configuration choice
        /// below; the constructor subscribes to its EditableChanged event.
        /// </summary>
        private readonly ControlGridColumn m_model;

        #region Аттрибуты

        /// <summary>
        /// Контрол изменяется
        /// </summary>
        private bool m_isChanging;

        /// <summary>
        /// Модель изменяется
        /// </summary>
        private bool m_modelChanging;

        /// <summary>
        /// Контрол был изменен
        /// </summary>
        private bool m_changed;

        /// <summary>
        /// Значения 
        /// </summary>
        private object[][] m_dictValues;

        #endregion


        #region Члены IControl

        /// <summary>
        /// Always an empty rectangle: the column has no bounds of its own, since the grid lays it
        /// out.
        /// </summary>
        public Rectangle Bounds
        {
            get { return new Rectangle();}
        }

        #endregion


        /// <summary>
        /// Конструктор
        /// </summary>
        public ControlGridColumnView(ControlGridColumn model) : base(model)
        {
            m_model = model;
            // Editability changes made after binding update CellClickAction through this handler;
            // before SetColumnObject it does nothing because m_gridColumn is null.
            m_model.EditableChanged += model_OnEditableChanged;
        }

        private bool model_OnEditableChanged(object sender)
        {
            if (m_gridColumn != null)
            {
                // A non-Combo column that is not ENABLED gets RowSelect, so a click selects the
                // row instead of opening an editor. A Combo column always gets Edit, and
                // grid_OnBeforeEnterEditMode then decides whether editing is allowed; e.g.
                // DISABLED Text gives RowSelect, DISABLED Combo gives Edit.
                m_gridColumn.CellClickAction = m_model.Editable != EditableModes.ENABLED && m_model.ColumnType != GridColumnType.Combo ? CellClickAction.RowSelect : CellClickAction.Edit;
            }
            
            return true;
        }

        #region Методы 

        /// <summary>
        /// Устанавливает объект колонки
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="obj"></param>
        internal void SetColumnObject(Object owner, Object obj)
        {
            // The "as" casts turn a wrong type into null, which InitGridColumn logs before
            // returning without attaching handlers.
            m_grid = owner as UltraGrid;
            m_gridColumn = obj as UltraGridColumn;
            InitGridColumn();
        }

        /// <summary>
        /// Инициализирует колонку грида
        /// </summary>
        private void InitGridColumn()
        {
            if (m_grid == null || m_gridColumn == null)
            {
                ClientLogger.Error("Не удается инициализировать колонку не найден грид или сама колонка. ");
                return;
            }

            // Attributes from the model's dictionary are applied first, so the explicit settings
            // below override any overlapping ones.
            SetReflectedControlAttribs(m_model.AttributesDictionary, m_gridColumn);

            //Устанавливаем значения для атрибута 
            m_gridColumn.Header.Caption  = m_model.Definition.Title;
            m_gridColumn.Hidden          = !m_model.Visible;
            // A disabled column only gets a grey header here; whether cells can be edited is
            // governed separately by Editable.
            if (!m_model.Enabled)
            {
                m_gridColumn.Header.Appearance.ForeColor = Color.LightSlateGray;
            }
            m_gridColumn.Tag             = m_model.Definition.ObjCode;
            m_gridColumn.MaxLength       = m_model.MaxLength;

            //Устанавливаем доступ на редактирование
            if ((m_model.Editable != EditableModes.ENABLED || m_gridColumn.CellClickAction == CellClickAction.RowSelect) && m_model.ColumnType != GridColumnType.Combo)
            {
                // RowSelect is also kept when the reflected attributes already set it, so
                // attributes can make a column read-only even when Editable is ENABLED; Combo
                // columns still get Edit either way.
                m_gridColumn.CellClickAction = CellClickAction.RowSelect;
            }
            else
            {
                m_gridColumn.CellClickAction = CellClickAction.Edit;
            }

            //Ширина 
            if (m_model.Grid.AutoFitColumns == AutoSizeMode.None)
            {
                // An explicit width is set only when the grid does not auto-fit. A negative
                // ColumnWidth falls back to the grid default: -1 gives DefaultColumnWidth, while 0
                // gives a zero width.
                m_gridColumn.Width = m_model.ColumnWidth >= 0 ? m_model.ColumnWidth : m_model.Grid.DefaultColumnWidth;
            }
            // Left alignment is the baseline; the Money case below overrides it with Right.
            m_gridColumn.CellAppearance.TextHAlign = HAlign.Left;

            //Устанавливаем атрибуты
            switch (m_model.ColumnType)
            {
                case GridColumnType.Text:
                    m_gridColumn.Style = ColumnStyle.Edit;
                    break;
                case GridColumnType.Combo:
                    m_gridColumn.Style = ColumnStyle.DropDownList;
                    FillComboValues();
                    break;
                case GridColumnType.Date:
                    m_gridColumn.Style = ColumnStyle.Date;
                    break;
                case GridColumnType.CheckBox:
                    m_gridColumn.Style = ColumnStyle.CheckBox;
                    m_gridColumn.CellDisplayStyle = CellDisplayStyle.FullEditorDisplay;
                    // The order of the two assignments keeps MinWidth no greater than MaxWidth at
                    // every step. For example, with MinWidth 40 the minimum is lowered to 25
                    // first, and only then is the maximum set to 25.
                    if (CheckColumnWidth < m_gridColumn.MinWidth)
                    {
                        m_gridColumn.MinWidth = CheckColumnWidth;
                        m_gridColumn.MaxWidth = CheckColumnWidth;
                    }
                    else
                    {
                        m_gridColumn.MaxWidth = CheckColumnWidth;
                        m_gridColumn.MinWidth = CheckColumnWidth;
                    }
                    // With minimum, maximum and width all at 25, the checkbox column has a fixed
                    // width.
                    m_gridColumn.Width = CheckColumnWidth;
                    break;
                case GridColumnType.Money:
                    m_gridColumn.Style = ColumnStyle.DecimalWithSign;
                    // Format "n" with the current culture's NumberFormatInfo shows group
                    // separators and the culture's decimal separator.
                    m_gridColumn.FormatInfo = System.Globalization.NumberFormatInfo.CurrentInfo;
                    m_gridColumn.Format = "n";
                    // The mask allows an optional minus sign, up to twelve integer digits and two
                    // decimals. The Raw modes keep the mask literals out of the clipboard, the
                    // data value and the display.
                    m_gridColumn.MaskInput = "-nnn,nnn,nnn,nnn.nn";
                    m_gridColumn.MaskClipMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
                    m_gridColumn.MaskDataMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
                    m_gridColumn.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
                    m_gridColumn.CellAppearance.TextHAlign = HAlign.Right;
                    break;
                default:
                    break;
            }

            //Устанавливаем обработчики событий
            SetHandlers();
        }

        /// <summary>
        /// Заполняет комбобос значениями
        /// </summary>
        private void FillComboValues()
        {
            try
            {
                var valueList = new ValueList();
                // Row 0 of the result holds field names. Later rows are entries whose column 0 is
                // the displayed text and whose column 1, when present, is the stored value;
                // grid_OnCellListSelect relies on the same layout.
                m_dictValues = CommonUtils.GetComboValues(m_model.Controls.Document.Schema.ObjectCode, m_model.Definition);
                if (m_dictValues != null)
                {
                    // Starting at 1 skips the header row, so a null or header-only result leaves
                    // an empty value list.
                    for (var i = 1; i < m_dictValues.Length; i++)
                    {
                        var val = m_dictValues[i][0] == null ? "" : m_dictValues[i][0].ToString();
                        if (m_dictValues[i].Length > 1)
                        {
                            // Add takes the data value first and the display text second. For
                            // example, entry {"Москва", 77} stores 77 and shows "Москва"; a null
                            // display text becomes "".
                            valueList.ValueListItems.Add(m_dictValues[i][1], val);
                        }
                        else
                        {
                            valueList.ValueListItems.Add(val, val);
                        }
                    }
                }
                m_gridColumn.ValueList = valueList;
                if (valueList.ValueListItems.Count > 0)
                {
                    // The first item becomes the default value for new rows.
                    m_gridColumn.DefaultCellValue = m_gridColumn.ValueList.GetValue(0);
                }
            }
            catch(Exception ex)
            {
                // A failure while fetching or building the list is logged, and ValueList is not
                // assigned.
                ClientLogger.Error("Ошибка заполнения комбобокса. ", ex);
            }
        }

        /// <summary>
        /// Устанавливает обработчики для колонки грида
        /// </summary>
        private void SetHandlers()
        {
            //События грида, связанные с колонкой
            m_grid.DoubleClickCell -= grid_DoubleClickCell;
            // Removing each handler before adding it keeps a single subscription per handler, even
            // if InitGridColumn runs again on the same grid.
            m_grid.DoubleClickCell += grid_DoubleClickCell;

            //Событие изменения ячейки
            m_grid.AfterCellUpdate -= grid_AfterCellUpdate;
            m_grid.AfterCellUpdate += grid_AfterCellUpdate;

            //Событие нажатия клавиш в гриде
            m_grid.KeyPress -= grid_KeyPress;
            m_grid.KeyPress += grid_KeyPress;

            //Выбор элемента в ячейке колонки грида
            m_grid.CellListSelect -= grid_OnCellListSelect;
            m_grid.CellListSelect += grid_OnCellListSelect;

            //Событие, перед входом в режим редактирования в ячейке
            m_grid.BeforeEnterEditMode -= grid_OnBeforeEnterEditMode;
            m_grid.BeforeEnterEditMode += grid_OnBeforeEnterEditMode;

            m_grid.AfterEnterEditMode -= grid_OnAfterEnterEditMode;
            m_grid.AfterEnterEditMode += grid_OnAfterEnterEditMode;
        }

        /// <summary>
        /// Колонка вызывается на обработку
        /// </summary>
        /// <param name="col">Колонка</param>
        /// <returns></returns>
        private bool IsCallable(UltraGridColumn col)
        {
            // Only this view's column qualifies, and only when it is not a dropdown and Editable
            // is ENABLED or LISTONLY. This keeps combo columns away from the dictionary call and
            // from validation in the handlers below.
            return col == m_gridColumn &&
                   col.Style != ColumnStyle.DropDownList &&
                   (m_model.Editable == EditableModes.ENABLED || m_model.Editable == EditableModes.LISTONLY);
        }

        /// <summary>
        /// Двойное нажатие кнопки мыши на ячейке колонки
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие</param>
        /// <param name="e">Аргументы события</param>
        private void grid_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            try
            {
                if (!IsCallable(e.Cell.Column))
                {
                    return;
                }
                // The row is identified by ListIndex, its index in the data source, so sorting the
                // grid does not change which record is meant.
                OnCallDictionary(new MultiRowCoord("", "", e.Cell.Row.ListIndex), "");
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка вызова справочника [{0}]. ", m_model.Definition.ObjCode), ex);
                // Any failure is both logged and shown to the user in a message box.
                MessageBox.Show("Ошибка вызова справочника.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Возвращает текст текущей ячейки
        /// </summary>
        /// <param name="row">Ряд</param>
        /// <returns>Текст</returns>
        private string GetText(UltraGridRow row)
        {
            return GetText(row, m_gridColumn.Key);
        }

        /// <summary>
        /// Возвращает текст текущей ячейки
        /// </summary>
        /// <param name="row">Ряд</param>
        /// <param name="key">Ключ колонки, по которой нужнло получить данные</param>
        /// <returns>Текст</returns>
        private string GetText(UltraGridRow row, string key)
        {
            // A null cell text becomes "", and pad, prompt and non-breaking space (160) characters
            // are trimmed from both ends.
            string s = row.Cells[key].Text;
            s = s ?? "";
            char[] charsToTrim = { m_gridColumn.PadChar, m_gridColumn.PromptChar, Convert.ToChar(160) };
            s = s.Trim(charsToTrim);
            // грязный хак чтобы не округляло ввод когда он находится в режиме редактирования
            if (row.Cells[key].IsInEditMode && row.Cells[key].Column.Style == ColumnStyle.DecimalWithSign)
            {
                // While a Money cell is being edited, spaces, non-breaking spaces and pad
                // characters inside the text are removed too, so "1 234,5" yields "1234,5".
                s = s.Replace(m_gridColumn.PadChar.ToString(), "");
                s = s.Replace(" ", "");
                s = s.Replace(Convert.ToChar(160).ToString(), "");
                if (s.Equals(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Under a comma-decimal culture, an empty mask that shows only "," yields "".
                    s = "";
                }
            }
            return s;
        }

        /// <summary>
        /// Выбор элемента в ячейке колонки грида
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие</param>
        /// <param name="e">Аргументы события</param>
        private void grid_OnCellListSelect(object sender, CellEventArgs e)
        {
            // Acts only for this column, and only after FillComboValues has loaded entries.
            if (m_dictValues == null || e.Cell.Column != m_gridColumn)
            {
                return;
            }
            // he stays -1 when the cell text matches no entry.
            int he = -1;
            string txt = e.Cell.Text;
            // Определяем номер строки справочника в зависимости от того, что было выбрано.
            for (int i = 1; i < m_dictValues.Length; i++)
            {
                // The match against the display column ignores case; with duplicate texts the
                // first entry wins.
                if (txt.Equals(Convert.ToString(m_dictValues[i][0]), StringComparison.InvariantCultureIgnoreCase))
                {
                    he = i;
                    break;
                }
            }
            // Walks the header row. Every non-blank field name that is also a cell key in this row
            // gets the value at the same position of the selected entry, so one choice can fill
            // several columns. For example, header {"NAME","ID"} with entry {"Москва",77} sets
            // NAME to "Москва" and ID to 77.
            for (int y = 0; y < m_dictValues[0].Length; y++)
            {
                string colname = ((string)m_dictValues[0][y]).Trim();
                if (!Misc.IsStringEmpty(colname))
                {
                    object value;
                    if (he < 0)
                    {
                        // Without a matched entry, only the column named by the model's FieldData
                        // gets the raw text; every other named column is cleared to null.
                        value = colname.Equals(m_model.Definition.FieldData, StringComparison.InvariantCultureIgnoreCase) ? txt : null;
                    }
                    else
                    {
                        value = m_dictValues[he][y];
                    }
                    if (e.Cell.Row.Cells.IndexOf(colname) >= 0)
                    {
                        // m_isChanging makes the AfterCellUpdate raised by this assignment return
                        // early, so OnChanged runs once here and without validation; finally
                        // resets the flag.
                        m_isChanging = true;
                        try
                        {
                            e.Cell.Row.Cells[colname].Value = value;
                            // Unlike the other calls, this coordinate carries the target column
                            // name, because several columns are updated.
                            OnChanged(new MultiRowCoord("", colname, e.Cell.Row.ListIndex), value);
                        }
                        finally
                        {
                            m_isChanging = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Изменение контрола
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие</param>
        /// <param name="e">Аргументы события</param>
        private void grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            try
            {
                // Skips other columns and any update made by this view (m_isChanging) or by
                // SetValue (m_modelChanging), which stops writes from bouncing back.
                if (e.Cell.Column != m_gridColumn || m_isChanging || m_modelChanging)
                {
                    return;
                }

                var row = e.Cell.Row;
                // Only callable columns are validated. If validation fails, OnChanged is skipped
                // and the cell keeps what was typed.
                if (IsCallable(m_gridColumn) && !OnValidate(new MultiRowCoord("", "", row.ListIndex), GetText(row)))
                {
                    return;
                }

                // Guards against re-entry if OnChanged writes cells of this column back into the
                // grid.
                m_isChanging = true;
                try
                {
                    OnChanged(new MultiRowCoord("", "", row.ListIndex), GetText(row));
                }
                finally
                {
                    m_isChanging = false;
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка валидации справочника [{0}]. ", m_model.Definition.ObjCode), ex);
            }
        }

        /// <summary>
        /// Нажатие кнопки на клавиатуре
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие</param>
        /// <param name="e">Аргументы события</param>
        private void grid_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Recomputed on every key press: true only in the view whose column holds the
                // active cell. Update relies on this flag later.
                m_changed = m_grid.ActiveCell != null && m_grid.ActiveCell.Column == m_gridColumn;
                // Only an unhandled Enter in this column goes further; marking it handled then
                // stops further processing of the key.
                if (e.KeyChar != (char)Keys.Enter || !m_changed || e.Handled)
                {
                    return;
                }
                e.Handled = true;

                // On a column that is not ENABLED, Enter first tries to open the editor instead of
                // moving. For non-Combo columns grid_OnBeforeEnterEditMode cancels that attempt,
                // so in practice this opens Combo cells.
                if(m_model.Editable != EditableModes.ENABLED  &&  m_grid.ActiveCell.CanEnterEditMode && !m_grid.ActiveCell.IsInEditMode)
                {
                    m_grid.PerformAction(UltraGridAction.EnterEditMode);
                    return;
                }

                var row = m_grid.ActiveRow;
                // With a dictionary check method, the cursor moves only after validation succeeds
                // and otherwise stays on the cell; every other column moves on unconditionally.
                if (IsCallable(m_grid.ActiveCell.Column) && !Misc.IsStringEmpty(m_model.Definition.ControlDictMethod))
                {
                    if (OnValidate(new MultiRowCoord("", "", row.ListIndex), GetText(row)))
                    {
                        ActivateNextCell(m_grid);
                    }
                }
                else
                {
                    ActivateNextCell(m_grid); // переключаем на некст
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка валидации справочника [{0}]. ", m_model.Definition.ObjCode), ex);
            }
        }

        /// <summary>
        /// Перевод курсора на следующую ячейку таблицы
        /// </summary>
        /// <param name="grid">Таблица</param>
        private void ActivateNextCell(UltraGrid grid)
        {
            if (grid == null)
            {
                return;
            }
            if (grid.ActiveCell == null)
            {
                return;
            }

            var cell = grid.ActiveCell;
            // Moves to the next visible column in the same row. After the last column, it wraps to
            // the first visible column of the next sibling row.
            var col = cell.Column.GetRelatedVisibleColumn(VisibleRelation.Next);
            UltraGridCell nextCell;
            if (col == null)
            {
                var row = cell.Row.GetSibling(SiblingRow.Next);
                if (null == row)
                {
                    // On the last row, a new row is added through the model's grid and the sibling
                    // is read again; if there is still none, an error is logged and the cursor
                    // stays.
                    m_model.Grid.AddNewRow();
                    row = cell.Row.GetSibling(SiblingRow.Next);
                }
                if (null == row)
                {
                    ClientLogger.Error("Не удалось получить следующий ряд");
                    return;
                }
                col = cell.Column.GetRelatedVisibleColumn(VisibleRelation.First);
                if (null == col)
                {
                    return;
                }
                nextCell = row.Cells[col];
            }
            else
            {
                nextCell = cell.Row.Cells[col];
            }
            nextCell.Activate();
            // The next cell is always activated, but it enters edit mode only when it allows that.
            if (nextCell.CanEnterEditMode)
            {
                grid.PerformAction(UltraGridAction.EnterEditMode);
            }
        }

        /// <summary>
        /// Обработка перед входом в режим редактирования
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие</param>
        /// <param name="e">Аргументы события</param>
        private void grid_OnBeforeEnterEditMode(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (m_grid.ActiveCell == null || m_grid.ActiveCell.Column != m_gridColumn)
            {
                return;
            }

            // A non-Combo column that is not ENABLED can never enter edit mode.
            if (m_model.Editable != EditableModes.ENABLED && m_model.ColumnType != GridColumnType.Combo)
            {
                e.Cancel = true;
                return;
            }

            if (m_model.ColumnType == GridColumnType.Combo)
            {
                // A Combo column may be edited when it is ENABLED or LISTONLY; e.g. a DISABLED
                // Combo is cancelled.
                e.Cancel = m_model.Editable != EditableModes.ENABLED && m_model.Editable != EditableModes.LISTONLY;
            }
        }

        /// <summary>
        /// Обработка после входа в режим редактирования
        /// </summary>
        /// <param name="sender">Объект, вызвавший событие</param>
        /// <param name="e">Аргументы события</param>
        private void grid_OnAfterEnterEditMode(object sender, EventArgs e)
        {
            try
            {
                if (m_grid.ActiveCell == null || m_grid.ActiveCell.Column != m_gridColumn)
                {
                    return;
                }
                // это не числовое значение, пропускаем
                if (!(m_grid.ActiveCell.Value is decimal))
                {
                    return;
                }
                var vlu = (decimal)m_grid.ActiveCell.Value;
                // Выделяем только 0
                if (vlu != 0)
                {
                    return;
                }
                // Selecting the single "0" character of a zero value lets the first keystroke
                // replace it; any exception from setting the selection is only logged.
                m_grid.ActiveCell.SelStart = m_grid.ActiveCell.Text.IndexOf('0');
                m_grid.ActiveCell.SelLength = 1;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Не удалось выделить символ 0 при активации ячейки", ex);
            }
        }

        #endregion


        #region Члены IControl

        public bool GetEnabled()
        {
            // Every mode except DISABLED counts as enabled, including LISTONLY.
            return m_model.Editable != EditableModes.DISABLED;
        }

        public void SetEnabled(bool value)
        {
            // true writes the current mode back to the model, and the view itself does not touch
            // CellClickAction on this branch. false switches the column to RowSelect without
            // changing the model's Editable.
            if (value)
            {
                m_model.Editable = m_model.Editable;
            }
            else
            {
                m_gridColumn.CellClickAction = CellClickAction.RowSelect;
            }
        }

        public string GetTitle()
        {
            // Returns null before SetColumnObject has bound a column.
            if (m_gridColumn == null)
            {
                return null;
            }
            return m_gridColumn.Header.Caption;
        }

        public void SetTitle(string title)
        {
            if (m_gridColumn == null)
            {
                return;
            }
            m_gridColumn.Header.Caption = title;
        }

        public string GetText()
        {
            // Returns text only when the active cell belongs to this column, and "" otherwise.
            if (m_grid.ActiveCell == null || m_grid.ActiveCell.Column != m_gridColumn)
            {
                return "";
            }
            return GetText(m_grid.ActiveRow, m_grid.ActiveCell.Column.Key);
        }

        public bool SetValue(IDataCoordinates coord, object value)
        {
            // Returns false before binding; a null coordinate throws.
            if (m_grid == null || m_gridColumn == null)
            {
                return false;
            }
            if (coord == null)
            {
                throw new ArgumentNullException("coord", "Не инициализирована координата.");
            }

            // Only a coordinate whose alias and field both match the definition, ignoring case, is
            // accepted. Any other returns false, so the same value can be offered to every column.
            if (!m_model.Definition.Alias.Equals(coord.Alias, StringComparison.InvariantCultureIgnoreCase) || !m_model.Definition.FieldData.Equals(coord.Field, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            int rowIndex = CommonUtils.GetRowNum(coord);

            //Исправляем номер списочного индекса (он может быть таким, если была произведена сортировка по столбцу)
            rowIndex = Utils.GetRowIndexByListIndex(m_grid, rowIndex);

            if (rowIndex < 0)
            {
                return false;
            }

            // While set, AfterCellUpdate ignores this write, so model values are not sent back
            // through OnChanged.
            m_modelChanging = true;
            
            var cell = m_grid.Rows[rowIndex].Cells[m_gridColumn];
            if (Misc.IsStringEmpty(value) && cell.Column.DataType.ToString() == typeof (decimal).ToString())
            {
                value = null;
            }
            // An empty value is stored as DBNull.Value.
            cell.Value = Misc.IsStringEmpty(value) ? DBNull.Value : value;
            if (cell.IsInEditMode && Misc.IsStringEmpty(value) && !Misc.IsStringEmpty(cell.Text))
            {
                // If the cell is being edited and still shows text after an empty value, Value is
                // set to null once more to clear the editor.
                cell.Value = null;
            }
            
            m_modelChanging = false;
            return true;
        }


        public bool Update()
        {
            // Nothing is pending unless the last key press happened in this column and that
            // column's cell is still active.
            if (!m_changed)
            {
                return true;
            }
            if (m_grid.ActiveCell == null)
            {
                return true;
            }
            if (m_grid.ActiveCell.Column != m_gridColumn)
            {
                return true;
            }
            //Подтверждаем изменения
            var row = m_grid.ActiveCell.Row;
            if (m_grid.ActiveCell.IsInEditMode)
            {
                // Leaving edit mode first commits the editor text to the cell, so validation and
                // OnChanged see the final text.
                m_grid.PerformAction(UltraGridAction.ExitEditMode);
            }
            if (!OnValidate(new MultiRowCoord("", "", row.ListIndex), GetText(row)))
            {
                return false;
            }
            if (OnChanged(new MultiRowCoord("", "", row.ListIndex), GetText(row)))
            {
                // m_changed is cleared only after OnChanged succeeds. On failure it stays set, and
                // the next Update retries.
                m_changed = false;
                return true;
            }
            return false;
        }

        #endregion


        /// <summary>
        /// Draws nothing; the column is rendered by the grid that owns it.
        /// </summary>
        public override void Draw(Control container)
        {
        }

        public override void Draw(Control container, UltraToolTipManager uttm)
        {
        }
    }
}
