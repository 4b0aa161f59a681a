// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinGrid.UltraGrid), written from
// how this project calls it. The grid keeps its own rows/cells model over the bound list and shows it in
// an unbound DataGridView: child rows of an expanded row are shown below it (indented in a leading
// column; a child band's columns the top band lacks follow its own), the filter row is the grid's first
// row, the add row its last. The top band's summaries are shown in a totals line under it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>The data part of the grid: binding, layout, rows. The view is a DataGridView inside.</summary>
    public abstract class UltraGridBase : Control
    {
        private static readonly object FilterRowTag = new object();
        private static readonly object AddRowTag = new object();
        private const string ExpanderName = "\u0001expander";

        private readonly GridView view;
        private readonly Panel footer;
        private readonly UltraGridLayout layout;
        private object dataSource;
        private RowsCollection rows;
        private readonly Dictionary<UltraGridRow, DataGridViewRow> shown = new Dictionary<UltraGridRow, DataGridViewRow>();
        private readonly List<UltraGridRow> pendingRows = new List<UltraGridRow>();
        private UltraGridRow activeRow;
        private UltraGridCell activeCell;
        private bool viewDirty = true, refreshPosted, building;
        private int updateLevel;
        private Control editingControl;

        protected UltraGridBase()
        {
            layout = new UltraGridLayout(this);
            // As the grid's own layout, an unbound grid has its first band (without columns).
            layout.Bands.Add(new UltraGridBand(this, string.Empty, null));
            view = new GridView(this);
            view.Dock = DockStyle.Fill;
            view.AllowUserToAddRows = false;
            view.AllowUserToDeleteRows = false;
            view.AllowUserToOrderColumns = false;
            view.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            view.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            view.MultiSelect = true;
            view.EnableHeadersVisualStyles = false;
            view.BackgroundColor = SystemColors.Window;
            view.RowHeadersWidth = 24;
            view.CellValueChanged += View_CellValueChanged;
            view.CellBeginEdit += View_CellBeginEdit;
            view.CellEndEdit += View_CellEndEdit;
            view.EditingControlShowing += View_EditingControlShowing;
            view.CurrentCellDirtyStateChanged += View_CurrentCellDirtyStateChanged;
            view.CurrentCellChanged += View_CurrentCellChanged;
            view.SelectionChanged += View_SelectionChanged;
            view.CellClick += View_CellClick;
            view.CellDoubleClick += View_CellDoubleClick;
            view.ColumnHeaderMouseClick += View_ColumnHeaderMouseClick;
            view.ColumnWidthChanged += View_ColumnWidthChanged;
            view.DataError += (s, e) => { e.ThrowException = false; };
            view.KeyDown += View_KeyDown;
            view.KeyPress += (s, e) => OnKeyPress(e);
            view.KeyUp += (s, e) => OnKeyUp(e);
            view.DoubleClick += (s, e) => OnDoubleClick(e);
            view.Enter += (s, e) => OnEnter(e);
            view.Leave += (s, e) => OnLeave(e);
            view.Scroll += (s, e) => footer.Invalidate();
            view.ColumnWidthChanged += (s, e) => footer.Invalidate();
            Controls.Add(view);
            footer = new Panel();
            footer.Dock = DockStyle.Bottom;
            footer.Height = view.RowTemplate.Height + 2;
            footer.Visible = false;
            footer.Paint += Footer_Paint;
            Controls.Add(footer);
        }

        #region Public members

        /// <summary>A DataTable, DataView, DataSet (its first table, with child bands for its relations) or other list.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Bind();
            }
        }

        public UltraGridLayout DisplayLayout { get { return layout; } }

        /// <summary>The top-level rows.</summary>
        public RowsCollection Rows
        {
            get
            {
                if (rows == null)
                    rows = new RowsCollection(this, layout.Bands[0], null, new ArrayList());
                return rows;
            }
        }

        public UltraGridRow ActiveRow
        {
            get { return activeRow; }
            set { SetActiveRow(value); }
        }

        public UltraGridCell ActiveCell
        {
            get { return activeCell; }
            set
            {
                if (value == null)
                {
                    if (view.IsCurrentCellInEditMode)
                        view.EndEdit();
                    activeCell = null;
                }
                else
                    SetActiveCell(value);
            }
        }

        /// <summary>Commits the cell being edited and the rows added but not yet ended to the bound list.</summary>
        public void UpdateData()
        {
            if (view.IsCurrentCellInEditMode)
                view.EndEdit();
            foreach (UltraGridRow r in pendingRows.ToArray())
                r.Update();
            pendingRows.Clear();
        }

        public event InitializeLayoutEventHandler InitializeLayout;
        public event InitializeRowEventHandler InitializeRow;
        public event CellEventHandler AfterCellUpdate;
        public event CellEventHandler CellChange;
        public event CellEventHandler CellListSelect;
        public event DoubleClickCellEventHandler DoubleClickCell;
        public event DoubleClickRowEventHandler DoubleClickRow;
        public event RowEventHandler AfterRowInsert;
        public event BeforeRowsDeletedEventHandler BeforeRowsDeleted;
        public event EventHandler AfterRowsDeleted;
        public event CancelEventHandler BeforeEnterEditMode;
        public event EventHandler AfterEnterEditMode;
        public event AfterRowFilterChangedEventHandler AfterRowFilterChanged;
        /// <summary>Raised after another row became the active row.</summary>
        public event EventHandler AfterRowActivate;

        private void RowActivated(UltraGridRow old)
        {
            if (activeRow != old && activeRow != null && AfterRowActivate != null)
                AfterRowActivate(this, EventArgs.Empty);
        }

        #endregion

        #region Binding

        private static IList ResolveList(object source, out string key, out DataTable table)
        {
            key = string.Empty;
            table = null;
            if (source == null)
                return null;
            DataSet ds = source as DataSet;
            if (ds != null)
            {
                if (ds.Tables.Count == 0)
                    return null;
                source = ds.Tables[0];
            }
            IListSource ls = source as IListSource;
            if (ls != null)
                source = ls.GetList();
            DataView dv = source as DataView;
            if (dv != null)
            {
                table = dv.Table;
                key = table.TableName;
            }
            IList list = source as IList;
            if (list == null)
                throw new ArgumentException("The data source is not a list.", "DataSource");
            return list;
        }

        /// <summary>
        /// (Re)binds to DataSource. Binding the list already shown keeps the rows, bands and column settings
        /// (columns follow the current schema); another list gets a new layout.
        /// </summary>
        internal void Bind()
        {
            string key;
            DataTable table;
            IList list = ResolveList(dataSource, out key, out table);
            bool same = rows != null && list != null && ReferenceEquals(rows.List, list);
            Dictionary<string, UltraGridBand> old = new Dictionary<string, UltraGridBand>(StringComparer.OrdinalIgnoreCase);
            if (same)
                foreach (UltraGridBand b in layout.Bands)
                    old[b.Key] = b;
            if (!same && rows != null)
                rows.Detach();
            if (!same)
            {
                pendingRows.Clear();
                activeRow = null;
                ActiveCell = null;
            }
            layout.Bands.Clear();
            if (list == null)
            {
                layout.Bands.Add(new UltraGridBand(this, string.Empty, null));
                rows = null;
                LayoutChanged();
                return;
            }
            UltraGridBand root = BuildBand(key, list, new PropertyDescriptor[0], table, null, old);
            if (same && root != rows.Band)
            {
                rows.Detach();
                same = false;
            }
            if (same)
            {
                // Child lists are made again from the new bands when asked for.
                foreach (UltraGridRow r in rows.ListRows)
                    r.DetachChildren();
                rows.MarkDirty();
            }
            else
            {
                rows = new RowsCollection(this, root, null, list);
                if (InitializeLayout != null)
                    InitializeLayout(this, new InitializeLayoutEventArgs(layout));
            }
            rows.Sync();
            LayoutChanged();
        }

        private UltraGridBand BuildBand(string key, IList list, PropertyDescriptor[] accessors, DataTable table,
            UltraGridBand parent, Dictionary<string, UltraGridBand> old)
        {
            UltraGridBand band;
            if (!old.TryGetValue(key, out band))
                band = new UltraGridBand(this, key, parent);
            band.Attach(this, parent);
            layout.Bands.Add(band);
            band.ChildRelations.Clear();
            PropertyDescriptorCollection props = ListBindingHelper.GetListItemProperties(list, accessors);
            HashSet<string> bound = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            List<KeyValuePair<PropertyDescriptor, DataTable>> relations = new List<KeyValuePair<PropertyDescriptor, DataTable>>();
            foreach (PropertyDescriptor pd in props)
            {
                if (typeof(IList).IsAssignableFrom(pd.PropertyType))
                {
                    DataTable child = null;
                    if (table != null && table.ChildRelations.Contains(pd.Name))
                        child = table.ChildRelations[pd.Name].ChildTable;
                    relations.Add(new KeyValuePair<PropertyDescriptor, DataTable>(pd, child));
                    continue;
                }
                if (table != null && table.Columns.Contains(pd.Name) && table.Columns[pd.Name].ColumnMapping == MappingType.Hidden)
                    continue;
                bound.Add(pd.Name);
                UltraGridColumn col = band.Columns[pd.Name];
                if (col == null)
                    band.Columns.AddBound(col = new UltraGridColumn(band, pd.Name, pd));
                else
                    col.Property = pd;
                col.DataColumn = table != null && table.Columns.Contains(pd.Name) ? table.Columns[pd.Name] : null;
            }
            // Bound columns whose property is gone leave; unbound columns stay.
            for (int i = band.Columns.Count - 1; i >= 0; i--)
                if (band.Columns[i].Property != null && !bound.Contains(band.Columns[i].Key))
                    band.Columns.RemoveAt(i);
            if (accessors.Length < 16)
            {
                foreach (KeyValuePair<PropertyDescriptor, DataTable> rel in relations)
                {
                    PropertyDescriptor[] next = new PropertyDescriptor[accessors.Length + 1];
                    accessors.CopyTo(next, 0);
                    next[accessors.Length] = rel.Key;
                    UltraGridBand child = BuildBand(rel.Key.Name, list, next, rel.Value, band, old);
                    band.ChildRelations.Add(new KeyValuePair<PropertyDescriptor, UltraGridBand>(rel.Key, child));
                }
            }
            return band;
        }

        #endregion

        #region Model notifications

        internal void LayoutChanged()
        {
            ScheduleRefresh();
        }

        internal void RowsChanged()
        {
            ScheduleRefresh();
        }

        internal void RowCreated(UltraGridRow row)
        {
            if (InitializeRow != null)
                InitializeRow(this, new InitializeRowEventArgs(row, false));
        }

        internal void RowDataChanged(UltraGridRow row)
        {
            if (InitializeRow != null)
                InitializeRow(this, new InitializeRowEventArgs(row, true));
            ShowRowValues(row);
        }

        internal void RowRemoved(UltraGridRow row)
        {
            if (activeRow == row)
            {
                activeRow = null;
                activeCell = null;
            }
            pendingRows.Remove(row);
        }

        internal void RowInserted(UltraGridRow row)
        {
            pendingRows.Add(row);
            if (AfterRowInsert != null)
                AfterRowInsert(this, new RowEventArgs(row));
        }

        internal void CellValueSet(UltraGridCell cell, bool raise)
        {
            ShowRowValues(cell.Row);
            if (raise && AfterCellUpdate != null)
                AfterCellUpdate(this, new CellEventArgs(cell));
        }

        internal void RowLookChanged(UltraGridRow row)
        {
            ShowRowValues(row);
        }

        internal void RowSelectionChanged(UltraGridRow row)
        {
            DataGridViewRow r;
            if (building || !shown.TryGetValue(row, out r) || r.Index < 0)
                return;
            building = true;
            try { r.Selected = row.Selected; }
            finally { building = false; }
        }

        internal void SetActiveRow(UltraGridRow row)
        {
            if (activeCell != null && activeCell.Row != row)
                activeCell = null;
            UltraGridRow old = activeRow;
            activeRow = row;
            if (row != null)
                ShowCurrent(row, null);
            RowActivated(old);
        }

        internal void SetActiveCell(UltraGridCell cell)
        {
            UltraGridRow old = activeRow;
            activeCell = cell;
            activeRow = cell.Row;
            ShowCurrent(cell.Row, cell.Column);
            RowActivated(old);
        }

        /// <summary>Deletes rows from their lists, raising BeforeRowsDeleted (which may cancel or turn off the prompt) and AfterRowsDeleted.</summary>
        internal bool DeleteRows(UltraGridRow[] toDelete, bool displayPrompt)
        {
            BeforeRowsDeletedEventArgs e = new BeforeRowsDeletedEventArgs(toDelete, displayPrompt);
            if (BeforeRowsDeleted != null)
                BeforeRowsDeleted(this, e);
            if (e.Cancel)
                return false;
            if (e.DisplayPromptMsg && MessageBox.Show(string.Format("Удалить выбранные строки ({0})?", toDelete.Length),
                    "Удаление", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return false;
            foreach (UltraGridRow r in toDelete)
            {
                pendingRows.Remove(r);
                DataRowView drv = r.ListObject as DataRowView;
                if (drv != null)
                    drv.Delete();
                else if (r.ParentCollection.List.Contains(r.ListObject))
                    r.ParentCollection.List.Remove(r.ListObject);
                r.ParentCollection.MarkDirty();
                if (activeRow == r)
                {
                    activeRow = null;
                    activeCell = null;
                }
            }
            RowsChanged();
            if (AfterRowsDeleted != null)
                AfterRowsDeleted(this, EventArgs.Empty);
            return true;
        }

        internal bool IsInEditMode(UltraGridCell cell)
        {
            return view.IsCurrentCellInEditMode && CellAt(view.CurrentCell) == cell;
        }

        internal bool TryGetEditText(UltraGridCell cell, out string text)
        {
            text = null;
            if (editingControl == null || !IsInEditMode(cell))
                return false;
            text = editingControl.Text;
            return true;
        }

        internal int GetSelection(UltraGridCell cell, bool start)
        {
            TextBoxBase tb = editingControl as TextBoxBase;
            if (tb == null || !IsInEditMode(cell))
                return 0;
            return start ? tb.SelectionStart : tb.SelectionLength;
        }

        internal void SetSelection(UltraGridCell cell, int value, bool start)
        {
            TextBoxBase tb = editingControl as TextBoxBase;
            if (tb == null || !IsInEditMode(cell))
                return;
            if (start)
                tb.SelectionStart = Math.Max(0, value);
            else
                tb.SelectionLength = Math.Max(0, value);
        }

        internal void BeginUpdateView() { updateLevel++; }

        internal void EndUpdateView()
        {
            if (updateLevel > 0)
                updateLevel--;
            if (updateLevel == 0 && viewDirty && IsHandleCreated)
                RefreshView();
        }

        internal bool EnterEditMode()
        {
            if (activeCell == null || !activeCell.CanEnterEditMode)
                return false;
            ShowCurrent(activeCell.Row, activeCell.Column);
            DataGridViewCell c = view.CurrentCell;
            if (c == null || CellAt(c) != activeCell)
                return false;
            return view.BeginEdit(true);
        }

        internal bool ExitEditMode()
        {
            return !view.IsCurrentCellInEditMode || view.EndEdit();
        }

        #endregion

        #region View

        private void ScheduleRefresh()
        {
            viewDirty = true;
            if (updateLevel > 0 || refreshPosted || !IsHandleCreated)
                return;
            refreshPosted = true;
            BeginInvoke((MethodInvoker)delegate
            {
                refreshPosted = false;
                if (viewDirty && updateLevel == 0)
                    RefreshView();
            });
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (viewDirty)
                ScheduleRefresh();
        }

        /// <summary>Builds the DataGridView's columns and rows from the model.</summary>
        private void RefreshView()
        {
            if (building)
                return;
            if (view.IsCurrentCellInEditMode)
            {
                // Rebuilt when the edit ends.
                viewDirty = true;
                return;
            }
            viewDirty = false;
            building = true;
            try
            {
                int firstShown = view.Rows.Count > 0 ? Math.Max(0, view.FirstDisplayedScrollingRowIndex) : 0;
                shown.Clear();
                view.Rows.Clear();
                view.Columns.Clear();
                footer.Visible = rows != null && rows.Band.Summaries.List.Count > 0;
                footer.Invalidate();
                if (rows == null)
                    return;
                UltraGridBand root = rows.Band;
                bool fill = layout.AutoFitStyle == AutoFitStyle.ResizeAllColumns;
                view.AutoSizeColumnsMode = fill ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                view.ColumnHeadersVisible = root.ColHeadersVisible;
                view.RowHeadersVisible = layout.Override.RowSelectors != DefaultableBoolean.False;
                if (root.ChildRelations.Count > 0)
                {
                    DataGridViewTextBoxColumn ex = new DataGridViewTextBoxColumn();
                    ex.Name = ExpanderName;
                    ex.HeaderText = string.Empty;
                    ex.ReadOnly = true;
                    ex.Width = 40;
                    ex.FillWeight = 40;
                    ex.SortMode = DataGridViewColumnSortMode.NotSortable;
                    view.Columns.Add(ex);
                }
                foreach (UltraGridColumn col in root.Columns)
                    view.Columns.Add(MakeColumn(col, fill));
                // the columns of the child bands shown under expanded rows that the top band lacks follow its own
                foreach (UltraGridBand band in ShownChildBands(rows))
                    foreach (UltraGridColumn col in band.Columns)
                        if (!view.Columns.Cast<DataGridViewColumn>().Any(c => string.Equals(c.Name, col.Key, StringComparison.OrdinalIgnoreCase)))
                            view.Columns.Add(MakeColumn(col, fill));

                List<DataGridViewRow> list = new List<DataGridViewRow>();
                List<UltraGridRow> models = new List<UltraGridRow>();
                bool filterRow = root.FilterRowShown;
                if (filterRow)
                {
                    list.Add(NewViewRow(FilterRowTag));
                    models.Add(null);
                }
                bool addRow = root.EffectiveAllowAddNew == AllowAddNew.Yes || root.EffectiveAllowAddNew == AllowAddNew.FixedAddRowOnTop;
                IBindingList bl = rows.List as IBindingList;
                addRow = addRow && bl != null && bl.AllowNew;
                if (addRow && root.EffectiveAllowAddNew == AllowAddNew.FixedAddRowOnTop)
                {
                    list.Add(NewViewRow(AddRowTag));
                    models.Add(null);
                }
                Flatten(rows, list, models);
                if (addRow && root.EffectiveAllowAddNew != AllowAddNew.FixedAddRowOnTop)
                {
                    list.Add(NewViewRow(AddRowTag));
                    models.Add(null);
                }
                view.Rows.AddRange(list.ToArray());
                for (int i = 0; i < view.Rows.Count; i++)
                {
                    DataGridViewRow vr = view.Rows[i];
                    UltraGridRow m = models[i];
                    if (m != null)
                    {
                        vr.Tag = m;
                        shown[m] = vr;
                        ApplyRow(vr, m);
                        if (m.Selected)
                            vr.Selected = true;
                    }
                    else if (vr.Tag == FilterRowTag)
                        ApplyFilterRow(vr, root);
                    else
                    {
                        vr.Tag = AddRowTag;
                        vr.HeaderCell.Value = "*";
                    }
                }
                if (filterRow)
                    view.Rows[0].Frozen = true;
                if (firstShown > 0 && firstShown < view.Rows.Count)
                    view.FirstDisplayedScrollingRowIndex = firstShown;
                if (activeRow != null && shown.ContainsKey(activeRow))
                    ShowCurrent(activeRow, activeCell != null ? activeCell.Column : null);
                else
                    view.CurrentCell = null;
            }
            finally
            {
                building = false;
            }
        }

        private DataGridViewRow NewViewRow(object tag)
        {
            DataGridViewRow r = new DataGridViewRow();
            r.CreateCells(view);
            r.Tag = tag;
            return r;
        }

        private static IEnumerable<UltraGridBand> ShownChildBands(RowsCollection coll)
        {
            foreach (UltraGridRow r in coll)
                if (!r.Hidden && !r.IsFilteredOut && r.Expanded && r.ExpansionIndicator != ShowExpansionIndicator.Never)
                    foreach (UltraGridChildBand cb in r.ChildBands)
                        if (!cb.Band.Hidden && cb.Rows.Count > 0)
                        {
                            yield return cb.Band;
                            foreach (UltraGridBand b in ShownChildBands(cb.Rows))
                                yield return b;
                        }
        }

        private void Flatten(RowsCollection coll, List<DataGridViewRow> list, List<UltraGridRow> models)
        {
            foreach (UltraGridRow r in coll)
            {
                if (r.Hidden || r.IsFilteredOut)
                    continue;
                list.Add(NewViewRow(null));
                models.Add(r);
                if (r.Expanded && r.ExpansionIndicator != ShowExpansionIndicator.Never)
                    foreach (UltraGridChildBand cb in r.ChildBands)
                        if (!cb.Band.Hidden)
                            Flatten(cb.Rows, list, models);
            }
        }

        private DataGridViewColumn MakeColumn(UltraGridColumn col, bool fill)
        {
            DataGridViewColumn c;
            if (col.Style == global::ColumnStyle.CheckBox)
                c = new DataGridViewCheckBoxColumn();
            else if (col.ValueList != null && col.Style != global::ColumnStyle.Edit)
            {
                DataGridViewComboBoxColumn cb = new DataGridViewComboBoxColumn();
                cb.DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton;
                foreach (ValueListItem item in col.ValueList.ValueListItems)
                    cb.Items.Add(item.DisplayText ?? string.Empty);
                c = cb;
            }
            else
            {
                DataGridViewTextBoxColumn tb = new DataGridViewTextBoxColumn();
                if (col.MaxLength > 0)
                    tb.MaxInputLength = col.MaxLength;
                c = tb;
            }
            c.Name = col.Key;
            c.Tag = col;
            c.HeaderText = col.Header.Caption;
            c.Visible = !col.Hidden;
            c.MinimumWidth = Math.Max(2, col.MinWidth);
            c.Width = Math.Max(c.MinimumWidth, col.Width);
            if (fill)
                c.FillWeight = Math.Max(1, col.Width);
            c.SortMode = DataGridViewColumnSortMode.Programmatic;
            if (col.SortIndicator == SortIndicator.Ascending)
                c.HeaderCell.SortGlyphDirection = SortOrder.Ascending;
            else if (col.SortIndicator == SortIndicator.Descending)
                c.HeaderCell.SortGlyphDirection = SortOrder.Descending;
            Appearance a = col.CellAppearance;
            if (!a.BackColor.IsEmpty) c.DefaultCellStyle.BackColor = a.BackColor;
            if (!a.ForeColor.IsEmpty) c.DefaultCellStyle.ForeColor = a.ForeColor;
            switch (a.TextHAlign)
            {
                case HAlign.Left: c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft; break;
                case HAlign.Center: c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter; break;
                case HAlign.Right: c.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight; break;
            }
            if (!col.Header.Appearance.ForeColor.IsEmpty)
                c.HeaderCell.Style.ForeColor = col.Header.Appearance.ForeColor;
            return c;
        }

        private void ApplyFilterRow(DataGridViewRow vr, UltraGridBand band)
        {
            vr.HeaderCell.Value = "\u2207";
            vr.DefaultCellStyle.BackColor = Color.FromArgb(255, 255, 230);
            foreach (DataGridViewColumn c in view.Columns)
            {
                UltraGridColumn col = c.Tag as UltraGridColumn;
                if (col == null)
                {
                    vr.Cells[c.Index].ReadOnly = true;
                    continue;
                }
                if (!(vr.Cells[c.Index] is DataGridViewTextBoxCell))
                    vr.Cells[c.Index] = new DataGridViewTextBoxCell();
                string text;
                band.FilterTexts.TryGetValue(col.Key, out text);
                vr.Cells[c.Index].Value = text ?? string.Empty;
                vr.Cells[c.Index].ReadOnly = false;
            }
        }

        /// <summary>Puts a row's values, look and editability into its DataGridView row.</summary>
        private void ApplyRow(DataGridViewRow vr, UltraGridRow m)
        {
            foreach (DataGridViewColumn c in view.Columns)
            {
                DataGridViewCell vc = vr.Cells[c.Index];
                UltraGridColumn col = c.Tag as UltraGridColumn;
                if (col == null)
                {
                    bool indicator = m.ExpansionIndicator == ShowExpansionIndicator.Always
                        || (m.ExpansionIndicator == ShowExpansionIndicator.Default && m.ChildBands.Count > 0 && m.HasChild());
                    vc.Value = new string(' ', m.Level * 3) + (indicator ? (m.Expanded ? "[-]" : "[+]") : string.Empty);
                    continue;
                }
                UltraGridCell cell = m.Cells[col];
                if (cell == null)
                {
                    vc.Value = null;
                    vc.ReadOnly = true;
                    continue;
                }
                object v;
                if (vc is DataGridViewCheckBoxCell)
                    v = ToBool(cell.Value);
                else
                {
                    string text = cell.Column.FormatValue(cell.Value, cell.Style);
                    DataGridViewComboBoxCell cb = vc as DataGridViewComboBoxCell;
                    if (cb != null && !cb.Items.Contains(text))
                        ((DataGridViewComboBoxColumn)c).Items.Add(text);
                    v = text;
                }
                vc.Value = v;
                vc.ReadOnly = !cell.CanEnterEditMode;
                vc.Style.ForeColor = cell.EffectiveActivation == Activation.Disabled ? SystemColors.GrayText : Color.Empty;
            }
            vr.DefaultCellStyle.BackColor = Opaque(m.Appearance.BackColor);
            vr.DefaultCellStyle.ForeColor = m.Appearance.ForeColor;
            vr.HeaderCell.Style.ForeColor = m.RowSelectorAppearance.ForeColor;
        }

        /// <summary>The grid draws a half-transparent colour over its background; the view takes only opaque ones.</summary>
        private Color Opaque(Color c)
        {
            if (c.IsEmpty || c.A == 255)
                return c;
            Color b = view.DefaultCellStyle.BackColor;
            return Color.FromArgb((c.R * c.A + b.R * (255 - c.A)) / 255, (c.G * c.A + b.G * (255 - c.A)) / 255, (c.B * c.A + b.B * (255 - c.A)) / 255);
        }

        private void ShowRowValues(UltraGridRow row)
        {
            footer.Invalidate();
            DataGridViewRow vr;
            if (building || viewDirty || !shown.TryGetValue(row, out vr) || vr.Index < 0 || vr.DataGridView == null)
                return;
            if (view.IsCurrentCellInEditMode && view.CurrentCell.OwningRow == vr)
                return;
            building = true;
            try { ApplyRow(vr, row); }
            finally { building = false; }
        }

        /// <summary>Draws each summary of the top band under its column, as the column is shown now.</summary>
        private void Footer_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, footer.Width, 0);
            if (rows == null || viewDirty)
                return;
            foreach (SummarySettings s in rows.Band.Summaries.List)
            {
                if (s.SourceColumn == null || !view.Columns.Contains(s.SourceColumn.Key))
                    continue;
                Rectangle r = view.GetColumnDisplayRectangle(view.Columns[s.SourceColumn.Key].Index, false);
                if (r.Width > 0)
                    TextRenderer.DrawText(e.Graphics, s.Text(rows), view.Font, new Rectangle(r.X, 1, r.Width - 2, footer.Height - 1),
                        ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        private void ShowCurrent(UltraGridRow row, UltraGridColumn column)
        {
            DataGridViewRow vr;
            if (!shown.TryGetValue(row, out vr) || vr.Index < 0 || vr.DataGridView == null)
                return;
            DataGridViewCell target = null;
            if (column != null && view.Columns.Contains(column.Key) && view.Columns[column.Key].Visible)
                target = vr.Cells[view.Columns[column.Key].Index];
            if (target == null)
                foreach (DataGridViewColumn c in view.Columns)
                    if (c.Visible)
                    {
                        target = vr.Cells[c.Index];
                        break;
                    }
            if (target == null || view.CurrentCell == target)
                return;
            bool was = building;
            building = true;
            try { view.CurrentCell = target; }
            catch (InvalidOperationException) { }
            finally { building = was; }
        }

        private static bool ToBool(object v)
        {
            if (v == null || v == DBNull.Value) return false;
            if (v is bool) return (bool)v;
            if (v is string)
            {
                string s = ((string)v).Trim();
                return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            try { return Convert.ToDecimal(v) != 0; }
            catch (Exception) { return false; }
        }

        private UltraGridCell CellAt(DataGridViewCell vc)
        {
            if (vc == null || vc.RowIndex < 0)
                return null;
            UltraGridRow m = vc.OwningRow.Tag as UltraGridRow;
            UltraGridColumn col = vc.OwningColumn.Tag as UltraGridColumn;
            if (m == null || col == null)
                return null;
            // The grid was bound to another list (say in AfterRowActivate) and the view not yet
            // rebuilt: the cell is that of the new list's row in the same place, as the grid's rows
            // already are.
            if (rows != null && m.ParentRow == null && m.ParentCollection != rows)
            {
                m = rows.ListRows.Find(r => r.ListIndex == m.ListIndex);
                col = rows.Band.Columns[col.Key];
                if (m == null || col == null)
                    return null;
            }
            return m.Cells[col];
        }

        #endregion

        #region View events

        private void View_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (building || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            DataGridViewRow vr = view.Rows[e.RowIndex];
            DataGridViewCell vc = vr.Cells[e.ColumnIndex];
            UltraGridColumn col = vc.OwningColumn.Tag as UltraGridColumn;
            if (col == null)
                return;
            if (vr.Tag == FilterRowTag)
            {
                SetFilter(col, Convert.ToString(vc.Value));
                return;
            }
            UltraGridCell cell = CellAt(vc);
            if (cell == null)
                return;
            try
            {
                object value;
                if (vc is DataGridViewCheckBoxCell)
                    value = ToBool(vc.Value);
                else
                    value = col.ParseText(Convert.ToString(vc.Value), cell.Style);
                cell.Value = value;
            }
            catch (Exception ex)
            {
                // The typed text does not fit the column: as the grid's data error, a message says so and
                // the cell shows its value again (the editor is still open here, so ShowRowValues would not).
                building = true;
                try { ApplyRow(vr, cell.Row); }
                finally { building = false; }
                MessageBox.Show("Не удалось изменить значение ячейки.\n" + ex.Message, "Ошибка данных", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void SetFilter(UltraGridColumn col, string text)
        {
            UltraGridBand band = rows.Band;
            string old;
            band.FilterTexts.TryGetValue(col.Key, out old);
            if ((old ?? string.Empty) == (text ?? string.Empty))
                return;
            band.FilterTexts[col.Key] = text;
            band.Version++;
            RefreshDataRows();
            footer.Invalidate();
            if (AfterRowFilterChanged != null)
                AfterRowFilterChanged(this, new AfterRowFilterChangedEventArgs(col));
        }

        /// <summary>Replaces the data rows below the filter row (which may be in edit mode) after a filter change.</summary>
        private void RefreshDataRows()
        {
            if (view.Rows.Count == 0 || view.Rows[0].Tag != FilterRowTag)
            {
                ScheduleRefresh();
                return;
            }
            building = true;
            try
            {
                List<DataGridViewRow> list = new List<DataGridViewRow>();
                List<UltraGridRow> models = new List<UltraGridRow>();
                Flatten(rows, list, models);
                for (int i = view.Rows.Count - 1; i >= 1; i--)
                    if (view.Rows[i].Tag != AddRowTag)
                        view.Rows.RemoveAt(i);
                shown.Clear();
                int at = 1;
                for (int i = 0; i < list.Count; i++)
                {
                    view.Rows.Insert(at + i, list[i]);
                    DataGridViewRow vr = view.Rows[at + i];
                    vr.Tag = models[i];
                    shown[models[i]] = vr;
                    ApplyRow(vr, models[i]);
                }
            }
            finally
            {
                building = false;
            }
        }

        private void View_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (building)
                return;
            DataGridViewRow vr = view.Rows[e.RowIndex];
            if (vr.Tag == FilterRowTag)
                return;
            // a click on a cell of a row-select column selects the row: the grid opens no editor there
            UltraGridColumn col = view.Columns[e.ColumnIndex].Tag as UltraGridColumn;
            if (view.Pressed && col != null && col.Band.EffectiveCellClickAction(col) == CellClickAction.RowSelect)
            {
                e.Cancel = true;
                return;
            }
            if (vr.Tag == AddRowTag)
            {
                // Typing into the add row adds a row to the list; the add row moves below it.
                UltraGridRow added;
                try { added = rows.AddNew(); }
                catch (Exception) { e.Cancel = true; return; }
                if (added == null)
                {
                    e.Cancel = true;
                    return;
                }
                building = true;
                try
                {
                    vr.Tag = added;
                    vr.HeaderCell.Value = null;
                    shown[added] = vr;
                    ApplyRow(vr, added);
                    DataGridViewRow next = NewViewRow(AddRowTag);
                    view.Rows.Insert(vr.Index + 1, next);
                    view.Rows[vr.Index + 1].HeaderCell.Value = "*";
                }
                finally
                {
                    building = false;
                }
                activeRow = added;
            }
            UltraGridCell cell = CellAt(view.Rows[e.RowIndex].Cells[e.ColumnIndex]);
            if (cell == null || !cell.CanEnterEditMode)
            {
                e.Cancel = true;
                return;
            }
            activeCell = cell;
            activeRow = cell.Row;
            CancelEventArgs ce = new CancelEventArgs();
            if (BeforeEnterEditMode != null)
                BeforeEnterEditMode(this, ce);
            e.Cancel = ce.Cancel;
        }

        private void View_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (editingControl != null)
            {
                editingControl.TextChanged -= EditingControl_TextChanged;
                editingControl.KeyPress -= EditingControl_KeyPress;
                ComboBox old = editingControl as ComboBox;
                if (old != null)
                    old.SelectionChangeCommitted -= EditingControl_ListSelect;
            }
            editingControl = e.Control;
            editingControl.TextChanged += EditingControl_TextChanged;
            editingControl.KeyPress += EditingControl_KeyPress;
            ComboBox combo = editingControl as ComboBox;
            if (combo != null)
                combo.SelectionChangeCommitted += EditingControl_ListSelect;
            BeginInvoke((MethodInvoker)delegate
            {
                if (view.IsCurrentCellInEditMode && AfterEnterEditMode != null)
                    AfterEnterEditMode(this, EventArgs.Empty);
            });
        }

        /// <summary>A key typed in a cell's editor is the grid's KeyPress, as for keys typed in the grid.</summary>
        private void EditingControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            OnKeyPress(e);
        }

        private void EditingControl_TextChanged(object sender, EventArgs e)
        {
            if (building || !view.IsCurrentCellInEditMode || view.CurrentCell == null)
                return;
            DataGridViewCell vc = view.CurrentCell;
            UltraGridColumn col = vc.OwningColumn.Tag as UltraGridColumn;
            if (vc.OwningRow.Tag == FilterRowTag && col != null)
            {
                SetFilter(col, editingControl.Text);
                return;
            }
            UltraGridCell cell = CellAt(vc);
            if (cell != null && CellChange != null)
                CellChange(this, new CellEventArgs(cell));
        }

        private void EditingControl_ListSelect(object sender, EventArgs e)
        {
            UltraGridCell cell = CellAt(view.CurrentCell);
            if (cell != null && CellListSelect != null)
                CellListSelect(this, new CellEventArgs(cell));
        }

        private void View_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (building || !view.IsCurrentCellDirty || !(view.CurrentCell is DataGridViewCheckBoxCell))
                return;
            UltraGridCell cell = CellAt(view.CurrentCell);
            if (cell != null && CellChange != null)
                CellChange(this, new CellEventArgs(cell));
            view.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void View_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (viewDirty)
                ScheduleRefreshAfterEdit();
        }

        private void ScheduleRefreshAfterEdit()
        {
            refreshPosted = false;
            ScheduleRefresh();
        }

        private void View_CurrentCellChanged(object sender, EventArgs e)
        {
            if (building || view.CurrentCell == null)
                return;
            UltraGridRow m = view.CurrentCell.OwningRow.Tag as UltraGridRow;
            if (m == null)
                return;
            UltraGridRow old = activeRow;
            activeRow = m;
            activeCell = CellAt(view.CurrentCell);
            RowActivated(old);
        }

        private void View_SelectionChanged(object sender, EventArgs e)
        {
            if (building)
                return;
            foreach (KeyValuePair<UltraGridRow, DataGridViewRow> p in shown)
                if (p.Value.Index >= 0)
                    p.Key.SetSelectedQuiet(p.Value.Selected);
        }

        private void View_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            DataGridViewRow vr = view.Rows[e.RowIndex];
            UltraGridRow m = vr.Tag as UltraGridRow;
            if (m == null)
                return;
            DataGridViewColumn c = view.Columns[e.ColumnIndex];
            if (c.Name == ExpanderName)
            {
                if (m.ExpansionIndicator != ShowExpansionIndicator.Never && m.HasChild())
                    m.Expanded = !m.Expanded;
                return;
            }
            UltraGridColumn col = c.Tag as UltraGridColumn;
            if (col == null)
                return;
            CellClickAction action = m.Band.EffectiveCellClickAction(col);
            if (action == CellClickAction.RowSelect)
            {
                building = true;
                try
                {
                    view.ClearSelection();
                    vr.Selected = true;
                }
                finally { building = false; }
                View_SelectionChanged(view, EventArgs.Empty);
            }
            else if ((action == CellClickAction.Edit || action == CellClickAction.EditAndSelectText || action == CellClickAction.Default)
                && !(vr.Cells[e.ColumnIndex] is DataGridViewCheckBoxCell) && !vr.Cells[e.ColumnIndex].ReadOnly && !view.IsCurrentCellInEditMode)
                view.BeginEdit(action == CellClickAction.EditAndSelectText);
        }

        private void View_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            UltraGridRow m = view.Rows[e.RowIndex].Tag as UltraGridRow;
            if (m == null)
                return;
            if (e.ColumnIndex >= 0)
            {
                UltraGridCell cell = CellAt(view.Rows[e.RowIndex].Cells[e.ColumnIndex]);
                if (cell != null && DoubleClickCell != null)
                    DoubleClickCell(this, new DoubleClickCellEventArgs(cell));
            }
            if (DoubleClickRow != null)
                DoubleClickRow(this, new DoubleClickRowEventArgs(m));
        }

        private void View_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.ColumnIndex < 0)
                return;
            UltraGridColumn col = view.Columns[e.ColumnIndex].Tag as UltraGridColumn;
            if (col == null)
                return;
            SortIndicator next = col.SortIndicator == SortIndicator.Ascending ? SortIndicator.Descending : SortIndicator.Ascending;
            if ((ModifierKeys & Keys.Control) == 0)
                foreach (UltraGridColumn other in col.Band.SortedColumns.List.ToArray())
                    if (other != col)
                        other.SortIndicator = SortIndicator.None;
            col.SortIndicator = next;
        }

        private void View_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (building || layout.AutoFitStyle == AutoFitStyle.ResizeAllColumns)
                return;
            UltraGridColumn col = e.Column.Tag as UltraGridColumn;
            if (col != null)
            {
                building = true;
                try { col.Width = e.Column.Width; }
                finally { building = false; }
                viewDirty = false;
            }
        }

        private void View_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
            if (e.Handled || e.KeyCode != Keys.Delete || view.IsCurrentCellInEditMode || rows == null || !rows.Band.AllowDelete)
                return;
            List<UltraGridRow> sel = new List<UltraGridRow>();
            foreach (DataGridViewRow vr in view.SelectedRows)
                if (vr.Tag is UltraGridRow)
                    sel.Add((UltraGridRow)vr.Tag);
            if (sel.Count == 0)
                return;
            e.Handled = true;
            DeleteRows(sel.ToArray(), true);
        }

        internal bool HandleEnter()
        {
            if (view.IsCurrentCellInEditMode)
                view.EndEdit();
            KeyPressEventArgs e = new KeyPressEventArgs('\r');
            OnKeyPress(e);
            return true;
        }

        #endregion

        /// <summary>The DataGridView inside; Enter goes to the grid's KeyPress handlers instead of moving down, a mouse press is marked, and a row selector's press activates its row.</summary>
        private class GridView : DataGridView
        {
            private readonly UltraGridBase owner;

            public GridView(UltraGridBase owner)
            {
                this.owner = owner;
            }

            /// <summary>True while a mouse press is handled, where the view begins an edit of the current cell.</summary>
            internal bool Pressed { get; private set; }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                Pressed = true;
                try { base.OnMouseDown(e); }
                finally { Pressed = false; }
                // a press on a row's selector makes that row the active row, not only a selected one
                HitTestInfo hit = HitTest(e.X, e.Y);
                if (e.Button == MouseButtons.Left && hit.Type == DataGridViewHitTestType.RowHeader && hit.RowIndex >= 0
                    && (CurrentCell == null || CurrentCell.RowIndex != hit.RowIndex))
                {
                    DataGridViewCell first = Rows[hit.RowIndex].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
                    if (first == null)
                        return;
                    // the rows the press selected (with Ctrl, the earlier ones too) stay selected
                    DataGridViewRow[] selected = SelectedRows.Cast<DataGridViewRow>().ToArray();
                    CurrentCell = first;
                    foreach (DataGridViewRow row in selected)
                        row.Selected = true;
                }
            }

            protected override bool ProcessDialogKey(Keys keyData)
            {
                if (keyData == Keys.Enter)
                    return owner.HandleEnter();
                return base.ProcessDialogKey(keyData);
            }

            protected override bool ProcessDataGridViewKey(KeyEventArgs e)
            {
                if (e.KeyData == Keys.Enter)
                    return owner.HandleEnter();
                return base.ProcessDataGridViewKey(e);
            }
        }
    }

    /// <summary>The grid control.</summary>
    public class UltraGrid : UltraGridBase, ISupportInitialize
    {
        /// <summary>Kept; cells write the bound item at once.</summary>
        public UpdateMode UpdateMode { get; set; }

        /// <summary>Reads the bound list again (the rows and the column settings made so far stay).</summary>
        public void DataBind()
        {
            Bind();
        }

        public void BeginUpdate()
        {
            BeginUpdateView();
        }

        /// <summary>Ends a BeginUpdate and shows the grid as it now is.</summary>
        public void EndUpdate()
        {
            EndUpdateView();
        }

        public bool PerformAction(UltraGridAction action)
        {
            switch (action)
            {
                case UltraGridAction.EnterEditMode: return EnterEditMode();
                case UltraGridAction.ExitEditMode: return ExitEditMode();
            }
            // Every action other than EnterEditMode and ExitEditMode does nothing here and gives
            // false. This stub differs from UltraGrid, whose PerformAction carries out the many
            // navigation, selection and editing actions that UltraGridAction names.
            return false;
        }

        public void ApplyPresetFromXml(string file)
        {
            ApplyPresetFromXml(file, PropertyCategories.All);
        }

        /// <summary>Applies a layout file written by SaveAsXml as a preset.</summary>
        public void ApplyPresetFromXml(string file, PropertyCategories categories)
        {
            if (!File.Exists(file))
                throw new FileNotFoundException("Preset file not found", file);
            DisplayLayout.LoadFromXml(file, categories);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
