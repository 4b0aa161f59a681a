// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinGrid rows, cells and their
// collections), written from how this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// The rows of one list (the top-level rows of the grid, or one row's child rows in a child band).
    /// Enumerates and indexes in display order (the band's sort), hidden and filtered-out rows included.
    /// </summary>
    public class RowsCollection : IEnumerable<UltraGridRow>
    {
        private readonly UltraGridBase grid;
        private readonly UltraGridBand band;
        private readonly UltraGridRow parentRow;
        private readonly IList list;
        private readonly List<UltraGridRow> listRows = new List<UltraGridRow>();
        private readonly Dictionary<object, UltraGridRow> byKey = new Dictionary<object, UltraGridRow>();
        private List<UltraGridRow> ordered;
        private int orderedVersion = -1;
        private bool dirty = true;

        internal RowsCollection(UltraGridBase grid, UltraGridBand band, UltraGridRow parentRow, IList list)
        {
            this.grid = grid;
            this.band = band;
            this.parentRow = parentRow;
            this.list = list;
            IBindingList bl = list as IBindingList;
            if (bl != null)
                bl.ListChanged += OnListChanged;
        }

        internal void Detach()
        {
            IBindingList bl = list as IBindingList;
            if (bl != null)
                bl.ListChanged -= OnListChanged;
            foreach (UltraGridRow r in listRows)
                r.DetachChildren();
        }

        internal IList List { get { return list; } }
        internal UltraGridRow ParentRow { get { return parentRow; } }

        public UltraGridBand Band { get { return band; } }

        public int Count { get { return Ordered.Count; } }

        public UltraGridRow this[int index] { get { return Ordered[index]; } }

        /// <summary>The rows that no filter-row condition filters out.</summary>
        public int FilteredInRowCount
        {
            get
            {
                int n = 0;
                foreach (UltraGridRow r in Ordered)
                    if (!r.IsFilteredOut)
                        n++;
                return n;
            }
        }

        /// <summary>The data rows of this collection and of all child bands below it, depth first.</summary>
        public IEnumerable GetRowEnumerator(GridRowType rowType, UltraGridBand band1, UltraGridBand band2)
        {
            // Unlike Infragistics, where the row type and the two bands limit which rows are
            // returned, this stub ignores all three arguments. It always returns a new list of
            // every row in this collection, each one followed depth first by all its descendant
            // rows, with hidden and filtered-out rows included.
            List<UltraGridRow> all = new List<UltraGridRow>();
            Collect(all);
            return all;
        }

        private void Collect(List<UltraGridRow> all)
        {
            foreach (UltraGridRow r in Ordered)
            {
                all.Add(r);
                foreach (UltraGridChildBand cb in r.ChildBands)
                    cb.Rows.Collect(all);
            }
        }

        public IEnumerator<UltraGridRow> GetEnumerator() { return Ordered.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return Ordered.GetEnumerator(); }

        /// <summary>Rows in list order.</summary>
        internal List<UltraGridRow> ListRows { get { Sync(); return listRows; } }

        internal List<UltraGridRow> Ordered
        {
            get
            {
                Sync();
                if (ordered == null || orderedVersion != band.Version)
                {
                    orderedVersion = band.Version;
                    ordered = new List<UltraGridRow>(listRows);
                    if (band.SortedColumns.List.Count > 0)
                    {
                        // Stable sort by the band's sorted columns.
                        List<KeyValuePair<int, UltraGridRow>> keyed = new List<KeyValuePair<int, UltraGridRow>>();
                        for (int i = 0; i < ordered.Count; i++)
                            keyed.Add(new KeyValuePair<int, UltraGridRow>(i, ordered[i]));
                        keyed.Sort((a, b) =>
                        {
                            int c = CompareRows(a.Value, b.Value);
                            return c != 0 ? c : a.Key.CompareTo(b.Key);
                        });
                        ordered = keyed.ConvertAll(p => p.Value);
                    }
                    // This stub applies filter-row conditions only to top-level collections. Rows
                    // in child bands keep IsFilteredOut false and are never filtered out, whereas
                    // Infragistics can filter child bands as well.
                    if (parentRow == null)
                        ApplyFilter();
                }
                return ordered;
            }
        }

        private int CompareRows(UltraGridRow a, UltraGridRow b)
        {
            foreach (UltraGridColumn col in band.SortedColumns.List)
            {
                UltraGridCell ca = a.Cells[col], cb = b.Cells[col];
                int c;
                if (col.SortComparer != null)
                    c = col.SortComparer.Compare(ca, cb);
                else
                    c = CompareValues(ca.Value, cb.Value);
                if (col.SortIndicator == SortIndicator.Descending)
                    c = -c;
                if (c != 0)
                    return c;
            }
            return 0;
        }

        private static int CompareValues(object x, object y)
        {
            bool nx = x == null || x == DBNull.Value, ny = y == null || y == DBNull.Value;
            if (nx || ny)
                return nx == ny ? 0 : nx ? -1 : 1;
            if (x.GetType() == y.GetType() && x is IComparable)
                return ((IComparable)x).CompareTo(y);
            return string.Compare(Convert.ToString(x, CultureInfo.CurrentCulture), Convert.ToString(y, CultureInfo.CurrentCulture), StringComparison.CurrentCultureIgnoreCase);
        }

        private void ApplyFilter()
        {
            FilterOperatorDefaultValue op = band.Override.FilterOperatorDefaultValue != FilterOperatorDefaultValue.Default
                ? band.Override.FilterOperatorDefaultValue
                : grid.DisplayLayout.Override.FilterOperatorDefaultValue;
            foreach (UltraGridRow r in ordered)
            {
                bool outside = false;
                foreach (KeyValuePair<string, string> f in band.FilterTexts)
                {
                    if (string.IsNullOrEmpty(f.Value))
                        continue;
                    UltraGridCell cell = r.Cells[f.Key];
                    string text = cell == null ? string.Empty : cell.Text;
                    bool match;
                    // Only Equals and StartsWith have their own test here. Every other operator,
                    // including the comparison operators, falls back to a case-insensitive
                    // contains test on the cell's shown text. Infragistics instead applies the
                    // operator that each value names.
                    switch (op)
                    {
                        case FilterOperatorDefaultValue.Equals: match = string.Equals(text, f.Value, StringComparison.CurrentCultureIgnoreCase); break;
                        case FilterOperatorDefaultValue.StartsWith: match = text.StartsWith(f.Value, StringComparison.CurrentCultureIgnoreCase); break;
                        default: match = text.IndexOf(f.Value, StringComparison.CurrentCultureIgnoreCase) >= 0; break;
                    }
                    if (!match)
                    {
                        outside = true;
                        break;
                    }
                }
                r.IsFilteredOut = outside;
            }
        }

        private static object KeyOf(object item)
        {
            DataRowView drv = item as DataRowView;
            return drv != null ? drv.Row : item;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemChanged && !dirty && e.NewIndex >= 0 && e.NewIndex < listRows.Count
                && Equals(KeyOf(list[e.NewIndex]), KeyOf(listRows[e.NewIndex].ListObject)))
            {
                ordered = null;
                grid.RowDataChanged(listRows[e.NewIndex]);
                return;
            }
            dirty = true;
            ordered = null;
            grid.RowsChanged();
        }

        /// <summary>Brings the rows in line with the list: keeps the row objects of items still there, makes new ones.</summary>
        internal void Sync()
        {
            if (!dirty)
                return;
            dirty = false;
            ordered = null;
            List<UltraGridRow> added = new List<UltraGridRow>();
            HashSet<object> seen = new HashSet<object>();
            listRows.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                object item = list[i];
                object key = KeyOf(item);
                UltraGridRow row;
                if (!byKey.TryGetValue(key, out row))
                {
                    row = new UltraGridRow(grid, this, item);
                    byKey[key] = row;
                    added.Add(row);
                }
                row.ListObject = item;
                row.ListIndex = i;
                listRows.Add(row);
                seen.Add(key);
            }
            List<object> gone = new List<object>();
            foreach (KeyValuePair<object, UltraGridRow> p in byKey)
                if (!seen.Contains(p.Key))
                    gone.Add(p.Key);
            foreach (object key in gone)
            {
                UltraGridRow r = byKey[key];
                r.ListIndex = -1;
                r.DetachChildren();
                byKey.Remove(key);
                grid.RowRemoved(r);
            }
            foreach (UltraGridRow r in added)
                grid.RowCreated(r);
        }

        internal void MarkDirty()
        {
            dirty = true;
            ordered = null;
        }

        /// <summary>Adds an item to the list (IBindingList.AddNew) and returns its row, the column defaults set.</summary>
        internal UltraGridRow AddNew()
        {
            IBindingList bl = list as IBindingList;
            if (bl == null || !bl.AllowNew)
                throw new NotSupportedException("The bound list does not allow adding rows.");
            object item = bl.AddNew();
            MarkDirty();
            Sync();
            UltraGridRow row;
            byKey.TryGetValue(KeyOf(item), out row);
            if (row == null)
                return null;
            row.PendingEdit = true;
            foreach (UltraGridColumn col in band.Columns)
                if (col.DefaultCellValue != null)
                    row.Cells[col].SetValue(col.DefaultCellValue, false);
            grid.RowInserted(row);
            return row;
        }
    }

    /// <summary>A row of the grid: one item of a bound list.</summary>
    public class UltraGridRow
    {
        private readonly UltraGridBase grid;
        private readonly RowsCollection owner;
        private readonly Dictionary<UltraGridColumn, UltraGridCell> cells = new Dictionary<UltraGridColumn, UltraGridCell>();
        internal readonly Dictionary<UltraGridColumn, object> UnboundValues = new Dictionary<UltraGridColumn, object>();
        private readonly Appearance appearance = new Appearance();
        private readonly Appearance rowSelectorAppearance = new Appearance();
        private CellsCollection cellsCollection;
        private ChildBandsCollection childBands;
        private bool hidden, expanded, selected;
        private Activation activation;
        private ShowExpansionIndicator expansionIndicator;

        internal UltraGridRow(UltraGridBase grid, RowsCollection owner, object listObject)
        {
            this.grid = grid;
            this.owner = owner;
            ListObject = listObject;
            appearance.Changed += (s, e) => grid.RowLookChanged(this);
            rowSelectorAppearance.Changed += (s, e) => grid.RowLookChanged(this);
        }

        internal UltraGridBase Grid { get { return grid; } }
        internal RowsCollection ParentCollection { get { return owner; } }
        internal bool IsFilteredOut { get; set; }
        /// <summary>Added through AddNew and not yet ended (committed by Update or UpdateData).</summary>
        internal bool PendingEdit { get; set; }

        public UltraGridBand Band { get { return owner.Band; } }
        /// <summary>The bound list item (a DataRowView for tables and views).</summary>
        public object ListObject { get; internal set; }
        /// <summary>The position of the item in the bound list; -1 once it left the list.</summary>
        public int ListIndex { get; internal set; }
        /// <summary>The position of the row among its sibling rows, in display order.</summary>
        public int Index { get { return owner.Ordered.IndexOf(this); } }
        public UltraGridRow ParentRow { get { return owner.ParentRow; } }
        public object Tag { get; set; }
        public Appearance Appearance { get { return appearance; } }
        public Appearance RowSelectorAppearance { get { return rowSelectorAppearance; } }

        public CellsCollection Cells
        {
            get
            {
                if (cellsCollection == null)
                    cellsCollection = new CellsCollection(this);
                return cellsCollection;
            }
        }

        public ChildBandsCollection ChildBands
        {
            get
            {
                if (childBands == null)
                    childBands = new ChildBandsCollection(this);
                return childBands;
            }
        }

        public Activation Activation { get { return activation; } set { activation = value; grid.RowLookChanged(this); } }
        public bool Hidden { get { return hidden; } set { hidden = value; grid.RowsChanged(); } }
        public bool Expanded { get { return expanded; } set { expanded = value; grid.RowsChanged(); } }
        public ShowExpansionIndicator ExpansionIndicator { get { return expansionIndicator; } set { expansionIndicator = value; grid.RowLookChanged(this); } }

        public bool Selected
        {
            get { return selected; }
            set { selected = value; grid.RowSelectionChanged(this); }
        }

        internal void SetSelectedQuiet(bool value) { selected = value; }

        /// <summary>Makes this the active row.</summary>
        public bool Activate()
        {
            // This always returns true, because nothing here can cancel the activation. In
            // Infragistics, Activate returns false when the row could not be activated.
            grid.SetActiveRow(this);
            return true;
        }

        /// <summary>Collapses this row and every row below it.</summary>
        public void CollapseAll()
        {
            expanded = false;
            if (childBands != null)
                foreach (UltraGridChildBand cb in childBands)
                    foreach (UltraGridRow r in cb.Rows)
                        r.CollapseAll();
            grid.RowsChanged();
        }

        public bool Delete()
        {
            return Delete(true);
        }

        /// <summary>Deletes the row from the bound list (BeforeRowsDeleted/AfterRowsDeleted are raised).</summary>
        public bool Delete(bool displayPrompt)
        {
            return grid.DeleteRows(new UltraGridRow[] { this }, displayPrompt);
        }

        /// <summary>A sibling row in display order, hidden and filtered-out rows skipped; null when there is none.</summary>
        public UltraGridRow GetSibling(SiblingRow sibling)
        {
            List<UltraGridRow> rows = owner.Ordered.FindAll(r => r == this || (!r.Hidden && !r.IsFilteredOut));
            int i = rows.IndexOf(this);
            switch (sibling)
            {
                case SiblingRow.First: return rows[0] == this ? null : rows[0];
                case SiblingRow.Last: return rows[rows.Count - 1] == this ? null : rows[rows.Count - 1];
                case SiblingRow.Next: return i + 1 < rows.Count ? rows[i + 1] : null;
                default: return i > 0 ? rows[i - 1] : null;
            }
        }

        /// <summary>Whether any child band holds rows.</summary>
        public bool HasChild()
        {
            foreach (UltraGridChildBand cb in ChildBands)
                if (cb.Rows.Count > 0)
                    return true;
            return false;
        }

        /// <summary>Ends the pending edit of the bound item, so its values are committed to the list.</summary>
        public bool Update()
        {
            // This stub always returns true, even when no commit took place. In Infragistics,
            // Update reports false when the update fails.
            IEditableObject eo = ListObject as IEditableObject;
            if (eo != null && ListIndex >= 0)
                eo.EndEdit();
            PendingEdit = false;
            return true;
        }

        internal UltraGridCell GetCell(UltraGridColumn column)
        {
            UltraGridCell cell;
            if (!cells.TryGetValue(column, out cell))
            {
                cell = new UltraGridCell(this, column);
                cells[column] = cell;
            }
            return cell;
        }

        internal void DetachChildren()
        {
            if (childBands != null)
                childBands.Detach();
            childBands = null;
        }

        /// <summary>The nesting depth: 0 for top-level rows.</summary>
        internal int Level { get { return ParentRow == null ? 0 : ParentRow.Level + 1; } }
    }

    /// <summary>A group-by row. The stand-in shows no group-by box, so no row is ever of this type.</summary>
    public class UltraGridGroupByRow : UltraGridRow
    {
        internal UltraGridGroupByRow(UltraGridBase grid, RowsCollection owner) : base(grid, owner, null)
        {
            Rows = owner;
        }

        public RowsCollection Rows { get; private set; }
    }

    /// <summary>One child band of a row, with the row's child rows in it.</summary>
    public class UltraGridChildBand
    {
        private readonly UltraGridRow parent;
        private readonly PropertyDescriptor relation;
        private RowsCollection rows;

        internal UltraGridChildBand(UltraGridRow parent, PropertyDescriptor relation, UltraGridBand band)
        {
            this.parent = parent;
            this.relation = relation;
            Band = band;
        }

        public UltraGridBand Band { get; private set; }

        public RowsCollection Rows
        {
            get
            {
                if (rows == null)
                {
                    IList list = relation.GetValue(parent.ListObject) as IList ?? new ArrayList();
                    rows = new RowsCollection(parent.Grid, Band, parent, list);
                }
                return rows;
            }
        }

        internal void Detach()
        {
            if (rows != null)
                rows.Detach();
            rows = null;
        }
    }

    public class ChildBandsCollection : IEnumerable<UltraGridChildBand>
    {
        private readonly List<UltraGridChildBand> list = new List<UltraGridChildBand>();

        internal ChildBandsCollection(UltraGridRow row)
        {
            foreach (KeyValuePair<PropertyDescriptor, UltraGridBand> p in row.Band.ChildRelations)
                list.Add(new UltraGridChildBand(row, p.Key, p.Value));
        }

        public int Count { get { return list.Count; } }
        public UltraGridChildBand this[int index] { get { return list[index]; } }

        internal void Detach()
        {
            foreach (UltraGridChildBand cb in list)
                cb.Detach();
        }

        public IEnumerator<UltraGridChildBand> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>The cells of a row, one per column of its band, in column order.</summary>
    public class CellsCollection : IEnumerable<UltraGridCell>
    {
        private readonly UltraGridRow row;

        internal CellsCollection(UltraGridRow row) { this.row = row; }

        public int Count { get { return row.Band.Columns.Count; } }

        public UltraGridCell this[int index] { get { return row.GetCell(row.Band.Columns[index]); } }

        /// <summary>The cell of the column with the key (any case), or null.</summary>
        public UltraGridCell this[string key]
        {
            get
            {
                UltraGridColumn col = row.Band.Columns[key];
                return col == null ? null : row.GetCell(col);
            }
        }

        /// <summary>The cell of the column; a column of another band is matched by key.</summary>
        public UltraGridCell this[UltraGridColumn column]
        {
            get
            {
                if (column == null)
                    return null;
                if (column.Band != row.Band)
                    return this[column.Key];
                return row.GetCell(column);
            }
        }

        public int IndexOf(string key) { return row.Band.Columns.IndexOf(key); }

        public IEnumerator<UltraGridCell> GetEnumerator()
        {
            foreach (UltraGridColumn col in row.Band.Columns)
                yield return row.GetCell(col);
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A cell: the value of one column in one row.</summary>
    public class UltraGridCell
    {
        private global::ColumnStyle? style;

        internal UltraGridCell(UltraGridRow row, UltraGridColumn column)
        {
            Row = row;
            Column = column;
        }

        public UltraGridRow Row { get; private set; }
        public UltraGridColumn Column { get; private set; }

        /// <summary>The cell's own style; the column's style unless set.</summary>
        public global::ColumnStyle Style
        {
            get { return style ?? Column.Style; }
            set { style = value; Row.Grid.RowLookChanged(Row); }
        }

        /// <summary>
        /// The value. A bound cell reads and writes the bound item at once (a DataRowView writes its DataRow;
        /// null is written as DBNull); AfterCellUpdate is raised after every write.
        /// </summary>
        public object Value
        {
            get
            {
                if (Column.Property == null)
                {
                    object v;
                    return Row.UnboundValues.TryGetValue(Column, out v) ? v : Column.DefaultCellValue;
                }
                if (Row.ListObject == null)
                    return null;
                DataRowView drv = Row.ListObject as DataRowView;
                if (drv != null && (drv.Row.RowState == DataRowState.Deleted || drv.Row.RowState == DataRowState.Detached && Row.ListIndex < 0))
                    return null;
                return Column.Property.GetValue(Row.ListObject);
            }
            set { SetValue(value, true); }
        }

        internal void SetValue(object value, bool raise)
        {
            if (Column.Property == null)
                Row.UnboundValues[Column] = value;
            else
            {
                object v = value;
                if (Row.ListObject is DataRowView)
                {
                    if (v == null || (v is string && ((string)v).Length == 0 && Column.DataType != typeof(string)))
                        v = DBNull.Value;
                }
                else if (v == DBNull.Value)
                    v = null;
                Column.Property.SetValue(Row.ListObject, v);
            }
            Row.Grid.CellValueSet(this, raise);
        }

        /// <summary>The text shown: the editor's text while editing, else the formatted value.</summary>
        public string Text
        {
            get
            {
                string editText;
                if (Row.Grid.TryGetEditText(this, out editText))
                    return editText;
                return Column.FormatValue(Value, Style);
            }
        }

        internal Activation EffectiveActivation
        {
            get
            {
                Activation a = Row.Activation > Column.CellActivation ? Row.Activation : Column.CellActivation;
                return a;
            }
        }

        /// <summary>Whether the cell can be edited: activation AllowEdit, updates allowed, column writable.</summary>
        public bool CanEnterEditMode
        {
            get
            {
                if (EffectiveActivation != Activation.AllowEdit || !Row.Band.AllowUpdate)
                    return false;
                if (Column.IsReadOnly && !Row.PendingEdit)
                    return false;
                return true;
            }
        }

        public bool IsInEditMode { get { return Row.Grid.IsInEditMode(this); } }

        public int SelStart { get { return Row.Grid.GetSelection(this, true); } set { Row.Grid.SetSelection(this, value, true); } }
        public int SelLength { get { return Row.Grid.GetSelection(this, false); } set { Row.Grid.SetSelection(this, value, false); } }

        /// <summary>Makes this the active cell (and its row the active row).</summary>
        public void Activate()
        {
            Row.Grid.SetActiveCell(this);
        }
    }
}
