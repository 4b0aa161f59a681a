/*
 * Shows a budget classification document in an Infragistics grid and passes the user's edits back
 * as events. Bind must run before Draw, because Draw reads the stored document to bind the grid to
 * its filtered view. Draw then shows the tabs, lays out the columns from the schema's per-tab
 * column list, and attaches the grid and tab handlers. Grid rows are mapped to document row
 * indices through GetRowIndex, so dictionary calls, validation and change events carry coordinates
 * in table "bkTable". SetValue uses the same mapping in reverse to write incoming values into the
 * grid.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using System.Data;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolTip;

namespace VALSANO.Web.SmartBudget.Classes
{
    class BudgetClassificationView : BaseEventsProvider, IDocView
    {
        /// <summary>
        /// Set by Draw; the grid handlers, OnAfterAddRow and SetValue all use it, so they need Draw
        /// to have run.
        /// </summary>
        private UltraGrid m_grid = null;
        /// <summary>
        /// Set by Bind together with m_schema; Draw, FillComboValues and GetRowIndex read it.
        /// </summary>
        private BudgetClassification m_budgetDocument = null;
        private BudgetClassificationSchema m_schema;

        public void Draw(int tabVisibility, bool allowAddNewRow, UltraTabStripControl ultraTabStripControl, UltraGrid ultraGrid)
        {
            m_grid = ultraGrid;

            m_grid.DataSource = m_budgetDocument.FilteredBindableView;
            // tabVisibility is a bit mask over the first three tabs: bit 1 shows tab 0, bit 2
            // shows tab 1 and bit 4 shows tab 2. For example, 5 shows tabs 0 and 2 and hides tab
            // 1.
            ultraTabStripControl.Tabs[0].Visible = ((tabVisibility & 1) == 1);
            ultraTabStripControl.Tabs[1].Visible = ((tabVisibility & 2) == 2);
            ultraTabStripControl.Tabs[2].Visible = ((tabVisibility & 4) == 4);

            // When adding is allowed, the add-row is pinned above the data rows; otherwise the
            // user cannot add rows in the grid.
            ultraGrid.DisplayLayout.Override.AllowAddNew = allowAddNewRow ? AllowAddNew.FixedAddRowOnTop : AllowAddNew.No;

            // Columns are first laid out for the first selectable visible tab, so a hidden tab 0
            // does not decide the initial column set.
            AdjustGridColumns(ultraTabStripControl.VisibleTabs.FirstSelectableTab.Index);

            SetGridHandlers();

            // Later tab switches lay out the grid columns again for the newly active tab.
            ultraTabStripControl.ActiveTabChanged += new ActiveTabChangedEventHandler(ultraTabStripControl_ActiveTabChanged);
        }

        void ultraTabStripControl_ActiveTabChanged(object sender, ActiveTabChangedEventArgs e)
        {
            AdjustGridColumns(e.Tab.Index);
        }

        /// <summary>
        /// Hides every column of the top band, then shows, captions and styles only those listed
        /// for the tab. tabNumber is used as an index into the schema's per-tab array, so it must
        /// be within that array's range.
        /// </summary>
        private void AdjustGridColumns(int tabNumber)
        {
            foreach (UltraGridColumn column in m_grid.DisplayLayout.Bands[0].Columns)
            {
                column.Hidden = true;
            }

            ColumnDescription[][] columnsByTabs = m_schema.GetColumnsByTabsList();
            // A column is looked up by FieldData first and by FieldKey second. When neither exists
            // that column is skipped and the rest of the tab is still set up.
            foreach (ColumnDescription description in columnsByTabs[tabNumber])
            {
                UltraGridColumn ultraGridColumn;
                if (m_grid.DisplayLayout.Bands[0].Columns.IndexOf(description.FieldData) >= 0)
                {
                    ultraGridColumn = m_grid.DisplayLayout.Bands[0].Columns[description.FieldData];
                }
                else if (m_grid.DisplayLayout.Bands[0].Columns.IndexOf(description.FieldKey) >= 0)
                {
                    ultraGridColumn = m_grid.DisplayLayout.Bands[0].Columns[description.FieldKey];
                }
                else
                    continue;

                ultraGridColumn.Hidden = false;
                ultraGridColumn.Header.Caption = description.Title;

                // AspType picks the editor style; a type not listed here leaves the column's
                // current style.
                switch (description.AspType)
                {
                    case "gc_textbox":
                        ultraGridColumn.Style = ColumnStyle.Edit;
                        break;
                    case "gc_combobox":
                        ultraGridColumn.Style = ColumnStyle.DropDownList;
                        // Combo columns get their list of choices rebuilt each time the tab is
                        // laid out.
                        FillComboValues(description, ultraGridColumn);
                        break;
                    case "gc_datetime":
                        ultraGridColumn.Style = ColumnStyle.Date;
                        break;
                    case "gc_checkbox":
                        ultraGridColumn.Style = ColumnStyle.CheckBox;
                        break;
                    case "gc_moneybox":
                        ultraGridColumn.Style = ColumnStyle.DoubleNonNegativeWithSpin;
                        break;
                }
            }
            m_grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
        }

        /// <summary>
        /// Builds the drop-down list from the values CommonUtils returns for the schema's object
        /// code and the column. Row 0 of that result is skipped; each later row gives the display
        /// text at [0], with null shown as empty, and the stored value at [1]. A null result leaves
        /// an empty list. Otherwise the first item's value becomes the default for new cells.
        /// </summary>
        private void FillComboValues(ColumnDescription desc, UltraGridColumn ultraGridColumn)
        {
            object[][] valueList = CommonUtils.GetComboValues(m_budgetDocument.Schema.ObjectCode, desc);
            ValueList resultList = new ValueList();
            if (valueList != null)
            {
                for (int i = 1; i < valueList.Length; i++)
                {
                    string text = valueList[i][0] == null ? "" : valueList[i][0].ToString();
                    resultList.ValueListItems.Add(valueList[i][1], text);
                }
            }
            ultraGridColumn.ValueList = resultList;
            if (resultList.ValueListItems.Count > 0)
            {
                ultraGridColumn.DefaultCellValue = ultraGridColumn.ValueList.GetValue(0);
            }
        }

        private void SetGridHandlers()
        {
            m_grid.DoubleClickCell += new DoubleClickCellEventHandler(grid_DoubleClickCell);
            m_grid.KeyPress += new KeyPressEventHandler(grid_KeyPress);
            m_grid.AfterCellUpdate += new CellEventHandler(grid_AfterCellUpdate);
        }

        /// <summary>
        /// Maps a grid row to a document row index. Rows bound to a DataRowView are looked up in
        /// the document; any other row uses its position in the grid.
        /// </summary>
        private int GetRowIndex(UltraGridRow row)
        {
            if (row.ListObject is DataRowView)
            {
                return m_budgetDocument.GetRowIndex((DataRowView)row.ListObject);
            }
            return row.Index;
        }

        /// <summary>
        /// Linear search over the grid's rows for the one whose document index matches. Returns
        /// null when no shown grid row maps to that index.
        /// </summary>
        private UltraGridRow FindGridRow(int rowIndex)
        {
            foreach (UltraGridRow row in m_grid.Rows)
            {
                if (GetRowIndex(row) == rowIndex)
                    return row;
            }
            return null;
        }

        /// <summary>
        /// Opens the dictionary for the clicked cell with no typed text; rows that map to a
        /// negative index are ignored.
        /// </summary>
        private void grid_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            int rowNumber = GetRowIndex(e.Cell.Row);
            if (rowNumber < 0)
                return;

            OnCallDictionary(new MultiRowCoord("bkTable", e.Cell.Column.Key, rowNumber), null);
        }

        /// <summary>
        /// Returns the cell's text with pad and prompt characters stripped from both ends, or ""
        /// for an empty value. For example, "__12__" with prompt character '_' gives "12".
        /// </summary>
        private static string GetText(UltraGridCell cell)
        {
            if (Misc.IsStringEmpty(cell.Value))
                return "";

            string result = cell.Value.ToString();
            result = result.Trim(cell.Column.PadChar);
            result = result.Trim(cell.Column.PromptChar);
            return result;
        }

        private void grid_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (m_grid.ActiveCell == null)
                return;

            // Enter in the active cell opens the dictionary with the cell's current text, unlike a
            // double-click, which passes null.
            if (e.KeyChar == '\r')
            {
                OnCallDictionary(new MultiRowCoord("bkTable", m_grid.ActiveCell.Column.Key, GetRowIndex(m_grid.ActiveCell.Row)),
                        GetText(m_grid.ActiveCell));
            }
        }

        /// <summary>
        /// True while SetValue writes a cell, so the AfterCellUpdate it causes is not reported back
        /// as a user change.
        /// </summary>
        private bool m_changing = false;
        private void grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            if (m_changing)
            {
                return;
            }

            // A user edit is validated first and raises OnChanged only when validation accepts it;
            // both calls receive the same coordinate and trimmed text.
            if (OnValidate(new MultiRowCoord("bkTable", e.Cell.Column.Key, GetRowIndex(e.Cell.Row)),
                            GetText(e.Cell)))
            {
                OnChanged(new MultiRowCoord("bkTable", e.Cell.Column.Key, GetRowIndex(e.Cell.Row)),
                            GetText(e.Cell));
            }
        }

        #region IBaseEvents Members

        public CoordCollection<string> GetAutoNumCalculations()
        {
            return new CoordCollection<string>();
        }

        public CoordCollection<string> GetAutoStrCalculations()
        {
            return new CoordCollection<string>();
        }

        public bool ResolveArg(string arg, out object argValue)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IDocViewBase Members

        public void SaveDocSettings()
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IDocView Members

        /// <summary>
        /// Stores the document and its schema for Draw. The casts require a BudgetClassification
        /// whose schema is a BudgetClassificationSchema; any other type throws
        /// InvalidCastException.
        /// </summary>
        public void Bind(IDocBase document)
        {
 	        if (document == null)
	        {
                throw new ArgumentNullException("document", "Не инициализирован документ.");
	        }
            m_budgetDocument = (BudgetClassification)document;
            m_schema = (BudgetClassificationSchema)m_budgetDocument.Schema;
        }

        public void Init()
        {
        }

        /// <summary>
        /// Writes a value into the grid cell for the coordinate's field and row. Returns false only
        /// when the row number taken from the coordinate is negative; an unknown column or a row
        /// not found in the grid is skipped and true is returned. Empty values are stored as
        /// DBNull, and an exception while writing is logged rather than thrown.
        /// </summary>
        public bool SetValue(IDataCoordinates coord, object value)
        {
            if (coord == null)
	        {
                throw new ArgumentNullException("coord", "Не инициализирована координата.");
	        }

            // Set before the write and cleared in finally, so user edits are reported again even
            // after a failed write.
            m_changing = true;

            int rowNum = 0;
            try
            {
                if (m_grid.DisplayLayout.Bands[0].Columns.IndexOf(coord.Field) < 0)
                {
                    return true;
                }

                rowNum = CommonUtils.GetRowNum(coord);
                if (rowNum < 0)
                {
                    return false;
                }

                if (Misc.IsStringEmpty(value))
                {
                    value = DBNull.Value;
                }

                UltraGridRow gridRow = FindGridRow(rowNum);
                if (gridRow == null)
                {
                    return true;
                }

                gridRow.Cells[coord.Field].Value = value;
            }
            catch (Exception e)
            {
                VALSANO.Web.SmartBudget.PelneNo.ClientLogger.Error(string.Format("Ошибка вставки значения в {0} ряд {1} .", coord.Field, rowNum), e);
            }
            finally
            {
                m_changing = false;
            }

            return true;
        }

        public bool IsVisibleData(IDataCoordinates coord)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IContainProxy Members

        public void ResizeContainer(Control container)
        {
        }

        #endregion

        public IDataCoordinates GetActiveCoord()
        {
            throw new NotImplementedException();
        }

        public bool CheckData()
        {
            throw new NotImplementedException();
        }

        public bool UpdateData()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Makes the last grid row active after a row is added.
        /// </summary>
        public bool OnAfterAddRow(IDataCoordinates coords)
        {
            m_grid.ActiveRow = m_grid.Rows[m_grid.Rows.Count - 1];
            return true;
        }

        public bool OnAfterDeleteRow(IDataCoordinates coords)
        {
            return true;
        }

        public bool OnGUIMessage(GUISubMessage message, GUISubMessageArg arg)
        {
            throw new NotImplementedException();
        }

        public int GetActiveNum(string alias)
        {
            throw new NotImplementedException();
        }
        #region IDrawable Members

        public void Draw(Control container)
        {
            throw new NotImplementedException();
        }

        public void Draw(Control container, UltraToolTipManager uttm)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
