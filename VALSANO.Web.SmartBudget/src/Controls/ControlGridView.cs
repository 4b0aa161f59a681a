/*
 * Presents a ControlGrid model as a panel holding a toolstrip, hidden until its items load, above
 * an UltraGrid bound to the model's GridData. Bind reorders the data columns by the model's column
 * Order and then binds. AdjustColumns, run after the model's AfterInit and on rebind, hides band
 * columns with no description and hands matched ones to their column views. AddRow and DeleteRow
 * copy row changes the document has already made into the grid's table. m_activeRowNum tracks
 * activation for the Before/AfterActiveRowChanged events, and m_rowsEditable keeps per-row edit
 * locks that InitializeRow reapplies to rows the grid recreates. The toolbar loads asynchronously
 * on first Draw, and its clicks are forwarded with the active cell coordinate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using ToolBarManager = VALSANO.Web.SmartBudget.Classes.ToolBarManager;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// Представление грида ввода: панель с необязательным меню грида (панель инструментов с сервера)
    /// и UltraGrid, привязанный к копии таблицы документа (ControlGrid.GridData).
    /// Колонки грида настраиваются представлениями колонок (ControlGridColumnView).
    /// </summary>
    internal class ControlGridView : ControlView, IControlView, IBaseEvents, IDrawable
    {
        #region Fields

        private readonly ControlGrid m_model;
        private readonly Panel m_panel;
        private readonly UltraGrid m_grid;
        private readonly ToolStrip m_toolStrip;

        /// <summary>
        /// Номер активной строки (ListIndex), -1 - нет активной строки
        /// </summary>
        private int m_activeRowNum = -1;

        /// <summary>
        /// Строки, запрещенные к редактированию (SetRowEditable)
        /// </summary>
        private readonly Dictionary<int, bool> m_rowsEditable = new Dictionary<int, bool>();

        /// <summary>
        /// Set on the first attempt and never reset, so a failed toolbar load is not retried for
        /// this view.
        /// </summary>
        private bool m_toolbarRequested;

        #endregion

        #region Events

        public event ColumnHandler BeforeActiveRowChanged;

        public event ColumnHandler AfterActiveRowChanged;

        public event ToolClickHandler ToolClicked;

        #endregion

        #region .ctor

        public ControlGridView(ControlGrid model)
            : base(model)
        {
            m_model = model;
            m_panel = new Panel();
            m_grid = new UltraGrid();
            m_grid.Dock = DockStyle.Fill;
            // Строки документа удаляются только через документ (DocBase.DeleteRow)
            m_grid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            m_toolStrip = new ToolStrip();
            m_toolStrip.Dock = DockStyle.Top;
            m_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            m_toolStrip.Visible = false;
            m_toolStrip.ItemClicked += toolStrip_OnItemClicked;
            m_panel.Controls.Add(m_grid);
            // Adding the Top-docked strip after the Fill-docked grid lets the strip take its band
            // first and the grid fill what remains.
            m_panel.Controls.Add(m_toolStrip);

            m_grid.AfterRowActivate += grid_OnAfterRowActivate;
            m_grid.InitializeRow += grid_OnInitializeRow;
            // Колонки грида доступны только после инициализации дочерних контролов модели
            m_model.AfterInit += model_OnAfterInit;

            SetControl(m_panel);
        }

        #endregion

        #region Model calls

        public UltraGrid GetGrid()
        {
            return m_grid;
        }

        /// <summary>
        /// Привязка данных модели к гриду
        /// </summary>
        /// <param name="rebind">данные заменены после инициализации - колонки настраиваются заново</param>
        public void Bind(bool rebind)
        {
            if (m_grid.InvokeRequired) return;
            OrderColumns();
            // Reset before binding, so the first activation on the new data counts as a change and
            // no BeforeActiveRowChanged is raised for a row of the old data.
            m_activeRowNum = -1;
            m_grid.DataSource = m_model.GridData;
            m_grid.DataBind();
            // Without rebind, the columns are set up by the AfterInit handler instead.
            if (rebind)
            {
                AdjustColumns();
            }
        }

        /// <summary>
        /// Добавляет строку в конец таблицы грида (строка уже добавлена в документ)
        /// </summary>
        public bool AddRow()
        {
            DataTable table = GetTable();
            if (table == null) return false;
            // Leaves cell edit mode so a pending cell edit is ended before the table changes.
            m_grid.PerformAction(UltraGridAction.ExitEditMode);
            table.Rows.Add(table.NewRow());
            // AcceptChanges marks the new row as unchanged, so the grid table holds no pending row
            // states.
            table.AcceptChanges();
            if (m_grid.Rows.Count > 0)
            {
                // The new row was appended, so the last grid row is the one taken as active.
                m_grid.ActiveRow = m_grid.Rows[m_grid.Rows.Count - 1];
            }
            return true;
        }

        /// <summary>
        /// Удаляет строку из таблицы грида (строка уже удалена из документа)
        /// </summary>
        public bool DeleteRow(IDataCoordinates coord)
        {
            DataTable table = GetTable();
            if (table == null || coord == null) return false;
            int rowNum = CommonUtils.GetRowNum(coord);
            // Out-of-range numbers, e.g. 5 in a 5-row table, return false and change nothing.
            if (rowNum < 0 || rowNum >= table.Rows.Count) return false;
            table.Rows.RemoveAt(rowNum);
            table.AcceptChanges();
            // Later row numbers drop by one after a delete, so a lock kept on row 4 would
            // otherwise land on the former row 5.
            m_rowsEditable.Clear();
            // Resynced quietly to the current active row, without raising the change events.
            m_activeRowNum = m_grid.ActiveRow == null ? -1 : m_grid.ActiveRow.ListIndex;
            return true;
        }

        /// <summary>
        /// Координаты активной ячейки (или активной строки), null - нет активной строки
        /// </summary>
        public IDataCoordinates GetActiveCellCoord()
        {
            UltraGridRow row = m_grid.ActiveRow;
            if (row == null) return null;
            // With no active cell the coordinate names only the row, with an empty field.
            string field = m_grid.ActiveCell == null ? "" : m_grid.ActiveCell.Column.Key;
            return new MultiRowCoord(m_model.Definition.Alias, field, row.ListIndex);
        }

        public bool SetEditable(EditableModes value)
        {
            if (m_grid.InvokeRequired) return false;
            // Only the toolbar follows the mode; cell editing is left to the column views and the
            // row locks.
            m_toolStrip.Enabled = value == EditableModes.ENABLED || value == EditableModes.LISTONLY;
            return true;
        }

        public void SetRowEditable(int rowNum, bool state)
        {
            // Stored even when the row is not in the grid yet, so that InitializeRow applies it
            // later.
            m_rowsEditable[rowNum] = state;
            foreach (UltraGridRow row in m_grid.Rows)
            {
                if (row.ListIndex == rowNum)
                {
                    row.Activation = state ? Activation.AllowEdit : Activation.NoEdit;
                    break;
                }
            }
        }

        #endregion

        #region Columns

        private DataTable GetTable()
        {
            // GridData may be a DataTable or a DataSet whose first table is used; anything else
            // gives null, so AddRow and DeleteRow return false and OrderColumns does nothing.
            DataTable table = m_model.GridData as DataTable;
            if (table != null) return table;
            DataSet ds = m_model.GridData as DataSet;
            if (ds != null && ds.Tables.Count > 0) return ds.Tables[0];
            return null;
        }

        /// <summary>
        /// Порядок колонок данных по порядку колонок грида (колонки с одинаковым порядком - в порядке описания)
        /// </summary>
        private void OrderColumns()
        {
            DataTable table = GetTable();
            if (table == null) return;
            var columns = new List<ControlGridColumn>();
            foreach (ControlGridColumn column in m_model.GetGridColumns())
            {
                // Columns with a negative Order are not moved.
                if (column.Order >= 0) columns.Add(column);
            }
            // Устойчивая сортировка: List.Sort неустойчив
            columns = new List<ControlGridColumn>(System.Linq.Enumerable.OrderBy(columns, c => c.Order));
            int ordinal = 0;
            foreach (ControlGridColumn column in columns)
            {
                // Matched by FieldData name; a missing data column is skipped without using up an
                // ordinal. E.g. Orders 2, 0, 1 for fields C, A, B put A at 0, B at 1 and C at 2.
                int index = table.Columns.IndexOf(column.Definition.FieldData);
                if (index < 0) continue;
                table.Columns[index].SetOrdinal(ordinal);
                ordinal++;
            }
        }

        /// <summary>
        /// Колонки без описания скрываются, описанные настраиваются своими представлениями
        /// </summary>
        private void AdjustColumns()
        {
            // No band exists until data is bound, so there is nothing to adjust yet.
            if (m_grid.DisplayLayout.Bands.Count == 0) return;
            UltraGridBand band = m_grid.DisplayLayout.Bands[0];
            ControlGridColumn[] columns = m_model.GetGridColumns();
            foreach (UltraGridColumn bandColumn in band.Columns)
            {
                ControlGridColumn column = null;
                foreach (ControlGridColumn gc in columns)
                {
                    if (Misc.IsStringsEqual(gc.Definition.FieldData, bandColumn.Key))
                    {
                        column = gc;
                        break;
                    }
                }
                if (column == null)
                {
                    bandColumn.Hidden = true;
                    continue;
                }
                column.ColumnView.SetColumnObject(m_grid, bandColumn);
            }
            // Only AutoSizeMode.All makes the columns fit the grid width; every other mode turns
            // fitting off.
            m_grid.DisplayLayout.AutoFitStyle = m_model.AutoFitColumns == AutoSizeMode.All
                                                    ? AutoFitStyle.ResizeAllColumns
                                                    : AutoFitStyle.None;
        }

        #endregion

        #region Event handlers

        private void model_OnAfterInit(object sender, EventArgs e)
        {
            if (m_grid.InvokeRequired) return;
            AdjustColumns();
        }

        private void grid_OnInitializeRow(object sender, InitializeRowEventArgs e)
        {
            bool state;
            // Rows with no entry keep their default activation.
            if (m_rowsEditable.TryGetValue(e.Row.ListIndex, out state))
            {
                e.Row.Activation = state ? Activation.AllowEdit : Activation.NoEdit;
            }
        }

        private void grid_OnAfterRowActivate(object sender, EventArgs e)
        {
            UltraGridRow row = m_grid.ActiveRow;
            int newRowNum = row == null ? -1 : row.ListIndex;
            // Activating the same row again raises nothing.
            if (newRowNum == m_activeRowNum) return;
            // The before-event carries the previous row and is skipped when there was none (-1).
            if (m_activeRowNum >= 0 && BeforeActiveRowChanged != null)
            {
                BeforeActiveRowChanged(new MultiRowCoord(m_model.Definition.Alias, "", m_activeRowNum), null);
            }
            m_activeRowNum = newRowNum;
            if (newRowNum >= 0 && AfterActiveRowChanged != null)
            {
                AfterActiveRowChanged(new MultiRowCoord(m_model.Definition.Alias, "", newRowNum), null);
            }
        }

        private void toolStrip_OnItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolProps props = e.ClickedItem.Tag as ToolProps;
            // Items without a ToolProps tag, and clicks while nobody listens, are ignored.
            if (props == null || ToolClicked == null) return;
            // Активная ячейка грида передается команде как CUR_COORD
            ToolClicked(props, new[] { new object[] { "CUR_COORD", GetActiveCellCoord() } });
        }

        /// <summary>
        /// Меню грида - панель инструментов с кодом грида
        /// </summary>
        private void LoadToolbar()
        {
            if (m_toolbarRequested || !m_model.GridHasMenu) return;
            m_toolbarRequested = true;
            try
            {
                // The toolbar is looked up by the grid's object code; loading finishes later in
                // ToolbarLoaded.
                var tbm = ToolBarManager.PrepareToolBarManager(m_model.Definition.ObjCode, true, "");
                var oManager = Service.ObjectManager.PrepareManager(tbm);
                if (oManager == null) return;
                oManager.Loaded += ToolbarLoaded;
                oManager.LoadAsync();
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка загрузки меню грида [{0}]. ", m_model.Definition.ObjCode), ex);
            }
        }

        private void ToolbarLoaded(object managedObject, object data)
        {
            var tbm = managedObject as ToolBarManager;
            // The view may already be disposed by the time the asynchronous load completes.
            if (tbm == null || m_toolStrip.IsDisposed) return;
            tbm.BuildToolBar(m_toolStrip, m_model.Controls.Document.Schema.ObjectAccess);
            // The strip stays hidden when the toolbar has no items.
            m_toolStrip.Visible = m_toolStrip.Items.Count > 0;
            // Applies the current editable mode again now that the strip has its items.
            SetEditable(m_model.Editable);
        }

        #endregion

        #region IControlView members

        public Rectangle Bounds
        {
            get
            {
                if (m_panel.InvokeRequired) return Rectangle.Empty;
                return m_panel.Bounds;
            }
        }

        public string GetText()
        {
            return "";
        }

        /// <summary>
        /// Значения ячеек устанавливают колонки; таблицу целиком - модель (ControlGrid.SetValue)
        /// </summary>
        public bool SetValue(IDataCoordinates coord, object value)
        {
            // Always returns true and changes nothing.
            return true;
        }

        public bool Update()
        {
            if (m_grid.InvokeRequired) return false;
            return true;
        }

        public override void Draw(Control container)
        {
            Draw(container, null);
        }

        public override void Draw(Control container, UltraToolTipManager uttm)
        {
            if (m_panel.InvokeRequired) return;
            BasicDraw(m_model, container, m_panel, uttm);
            SetEditable(m_model.Editable);
            // After the first drawing the toolbar is requested, at most once per view.
            LoadToolbar();
        }

        #endregion
    }
}
