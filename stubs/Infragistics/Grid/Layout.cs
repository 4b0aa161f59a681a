// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinGrid layout, bands, columns),
// written from how this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Xml;
using Infragistics.Win.UltraWinMaskedEdit;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>The grid's layout: bands, the shared override and the whole-grid settings.</summary>
    public class UltraGridLayout
    {
        private readonly UltraGridBase grid;
        private readonly BandsCollection bands = new BandsCollection();
        private readonly UltraGridOverride over;
        private AutoFitStyle autoFitStyle;
        private Graphics cachedGraphics;

        internal UltraGridLayout(UltraGridBase grid)
        {
            this.grid = grid;
            over = new UltraGridOverride(grid);
            AddNewBox = new AddNewBox();
            GroupByBox = new GroupByBox();
            BandsSerializer = new BandsSerializer();
        }

        internal UltraGridBase Grid { get { return grid; } }

        public BandsCollection Bands { get { return bands; } }
        public UltraGridOverride Override { get { return over; } }

        public AutoFitStyle AutoFitStyle
        {
            get { return autoFitStyle; }
            set { autoFitStyle = value; grid.LayoutChanged(); }
        }

        public AddNewBox AddNewBox { get; private set; }
        public GroupByBox GroupByBox { get; private set; }
        public BandsSerializer BandsSerializer { get; private set; }
        public Appearance Appearance { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public int MaxColScrollRegions { get; set; }
        public int MaxRowScrollRegions { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public bool UseFixedHeaders { get; set; }
        /// <summary>Kept; the stand-in shows no group-by box, so rows are never grouped.</summary>
        public ViewStyleBand ViewStyleBand { get; set; }

        /// <summary>A Graphics of the grid for measuring text.</summary>
        public Graphics GetCachedGraphics()
        {
            if (cachedGraphics == null)
                cachedGraphics = grid.CreateGraphics();
            return cachedGraphics;
        }

        public void SaveAsXml(string file)
        {
            SaveAsXml(file, PropertyCategories.All);
        }

        /// <summary>
        /// Writes the settings the program keeps per grid (fit style; per band and column: position, width,
        /// hidden, caption, sort) as XML of the stand-in's own form.
        /// </summary>
        public void SaveAsXml(string file, PropertyCategories categories)
        {
            // The categories argument is never read, so every setting listed above is written
            // whatever is asked. The library saves only the property categories that are passed
            // in.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("GridLayout");
            root.SetAttribute("AutoFitStyle", autoFitStyle.ToString());
            doc.AppendChild(root);
            foreach (UltraGridBand band in bands)
            {
                XmlElement b = doc.CreateElement("Band");
                b.SetAttribute("Key", band.Key);
                b.SetAttribute("Hidden", band.Hidden ? "1" : "0");
                root.AppendChild(b);
                int pos = 0;
                foreach (UltraGridColumn col in band.Columns)
                {
                    XmlElement c = doc.CreateElement("Column");
                    c.SetAttribute("Key", col.Key);
                    c.SetAttribute("Position", (pos++).ToString(CultureInfo.InvariantCulture));
                    c.SetAttribute("Width", col.Width.ToString(CultureInfo.InvariantCulture));
                    c.SetAttribute("Hidden", col.Hidden ? "1" : "0");
                    c.SetAttribute("Caption", col.Header.Caption);
                    c.SetAttribute("Sort", col.SortIndicator.ToString());
                    b.AppendChild(c);
                }
            }
            doc.Save(file);
        }

        public void LoadFromXml(string file)
        {
            LoadFromXml(file, PropertyCategories.All);
        }

        /// <summary>Applies settings written by SaveAsXml to the bands and columns that have the same keys.</summary>
        public void LoadFromXml(string file, PropertyCategories categories)
        {
            // The categories argument is ignored here too, so every setting found in the file is
            // applied. The library restores only the categories that are asked for.
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(file);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "GridLayout")
                throw new FormatException("Not a grid layout file: " + file);
            AutoFitStyle fit;
            if (Enum.TryParse(root.GetAttribute("AutoFitStyle"), out fit))
                autoFitStyle = fit;
            foreach (XmlElement b in root.GetElementsByTagName("Band"))
            {
                UltraGridBand band = bands[b.GetAttribute("Key")];
                if (band == null)
                    continue;
                band.Hidden = b.GetAttribute("Hidden") == "1";
                List<KeyValuePair<int, UltraGridColumn>> order = new List<KeyValuePair<int, UltraGridColumn>>();
                foreach (XmlElement c in b.GetElementsByTagName("Column"))
                {
                    UltraGridColumn col = band.Columns[c.GetAttribute("Key")];
                    if (col == null)
                        continue;
                    int n;
                    if (int.TryParse(c.GetAttribute("Width"), NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                        col.Width = n;
                    col.Hidden = c.GetAttribute("Hidden") == "1";
                    if (c.HasAttribute("Caption"))
                        col.Header.Caption = c.GetAttribute("Caption");
                    SortIndicator sort;
                    if (Enum.TryParse(c.GetAttribute("Sort"), out sort))
                        col.SortIndicator = sort;
                    if (int.TryParse(c.GetAttribute("Position"), NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
                        order.Add(new KeyValuePair<int, UltraGridColumn>(n, col));
                }
                order.Sort((x, y) => x.Key.CompareTo(y.Key));
                band.Columns.Reorder(order.ConvertAll(p => p.Value));
            }
            grid.LayoutChanged();
        }
    }

    /// <summary>Behaviour settings shared by the bands; a band's own override wins where it is set.</summary>
    public class UltraGridOverride
    {
        private readonly UltraGridBase grid;
        private AllowAddNew allowAddNew;
        private DefaultableBoolean allowDelete, allowUpdate, allowRowFiltering, rowSelectors;
        private FilterUIType filterUIType;
        private CellClickAction cellClickAction;

        internal UltraGridOverride(UltraGridBase grid)
        {
            this.grid = grid;
        }

        private void Changed()
        {
            if (grid != null)
                grid.LayoutChanged();
        }

        public AllowAddNew AllowAddNew { get { return allowAddNew; } set { allowAddNew = value; Changed(); } }
        public DefaultableBoolean AllowDelete { get { return allowDelete; } set { allowDelete = value; } }
        public DefaultableBoolean AllowUpdate { get { return allowUpdate; } set { allowUpdate = value; Changed(); } }
        public DefaultableBoolean AllowRowFiltering { get { return allowRowFiltering; } set { allowRowFiltering = value; Changed(); } }
        public FilterUIType FilterUIType { get { return filterUIType; } set { filterUIType = value; Changed(); } }
        public CellClickAction CellClickAction { get { return cellClickAction; } set { cellClickAction = value; Changed(); } }
        public DefaultableBoolean RowSelectors { get { return rowSelectors; } set { rowSelectors = value; Changed(); } }

        /// <summary>Filter row cells are compared by this operator (Contains when Default).</summary>
        public FilterOperatorDefaultValue FilterOperatorDefaultValue { get; set; }
        public FilterEvaluationTrigger FilterEvaluationTrigger { get; set; }
        public FilterClearButtonLocation FilterClearButtonLocation { get; set; }
        public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
        public AllowRowSummaries AllowRowSummaries { get; set; }
        public SummaryDisplayAreas SummaryDisplayArea { get; set; }
        public SelectType SelectTypeRow { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public UIElementBorderStyle BorderStyleRow { get; set; }
        public int CellPadding { get; set; }
        public Appearance ActiveCellAppearance { get; set; }
        public Appearance ActiveRowAppearance { get; set; }
        public Appearance CardAreaAppearance { get; set; }
        public Appearance CellAppearance { get; set; }
        public Appearance GroupByRowAppearance { get; set; }
        public Appearance HeaderAppearance { get; set; }
        public Appearance RowAppearance { get; set; }
        public Appearance RowSelectorAppearance { get; set; }
        public Appearance SelectedRowAppearance { get; set; }
        public Appearance TemplateAddRowAppearance { get; set; }
    }

    /// <summary>Designer settings of the add-new box; kept, not shown (rows are added in the grid's add row).</summary>
    public class AddNewBox
    {
        public UIElementButtonStyle ButtonStyle { get; set; }
        public string Prompt { get; set; }
        public AddNewBoxStyle Style { get; set; }
    }

    /// <summary>Designer settings of the group-by box; kept, not shown.</summary>
    public class GroupByBox
    {
        public Appearance Appearance { get; set; }
        public Appearance BandLabelAppearance { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public Appearance PromptAppearance { get; set; }
    }

    /// <summary>Takes the bands the designer wrote; bands are made from the data source when it is bound.</summary>
    public class BandsSerializer
    {
        /// <summary>
        /// The band is dropped in this stub. Bands exist only once a data source is bound.
        /// </summary>
        public void Add(UltraGridBand band)
        {
        }
    }

    /// <summary>One level of the bound data: the rows of one list (a table, or a relation's child rows).</summary>
    public class UltraGridBand
    {
        private UltraGridBase grid;
        private readonly ColumnsCollection columns;
        private readonly UltraGridOverride over;
        private readonly SortedColumnsCollection sortedColumns;
        private readonly SummarySettingsCollection summaries;
        private bool hidden, colHeadersVisible = true;
        /// <summary>Child bands with the property that gives a row's child list.</summary>
        internal readonly List<KeyValuePair<PropertyDescriptor, UltraGridBand>> ChildRelations = new List<KeyValuePair<PropertyDescriptor, UltraGridBand>>();
        /// <summary>Text typed in the filter row, by column key; rows whose cell text does not match are filtered out.</summary>
        internal readonly Dictionary<string, string> FilterTexts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Bumped when the sort or the filter changes, so row collections redo their order.</summary>
        internal int Version;

        /// <summary>A band as the designer writes it (not attached to a grid).</summary>
        public UltraGridBand(string key, int parentIndex)
        {
            Key = key;
            columns = new ColumnsCollection(this);
            sortedColumns = new SortedColumnsCollection(this);
            summaries = new SummarySettingsCollection(this);
            over = new UltraGridOverride(null);
        }

        internal UltraGridBand(UltraGridBase grid, string key, UltraGridBand parent)
        {
            this.grid = grid;
            Key = key;
            ParentBand = parent;
            columns = new ColumnsCollection(this);
            sortedColumns = new SortedColumnsCollection(this);
            summaries = new SummarySettingsCollection(this);
            over = new UltraGridOverride(grid);
        }

        internal UltraGridBase Grid { get { return grid; } }

        public string Key { get; private set; }
        public int Index { get { return grid == null ? -1 : grid.DisplayLayout.Bands.IndexOf(this); } }
        public UltraGridBand ParentBand { get; internal set; }
        public ColumnsCollection Columns { get { return columns; } }
        public UltraGridOverride Override { get { return over; } }
        public SortedColumnsCollection SortedColumns { get { return sortedColumns; } }
        public SummarySettingsCollection Summaries { get { return summaries; } }

        public bool Hidden { get { return hidden; } set { hidden = value; Changed(); } }
        public bool ColHeadersVisible { get { return colHeadersVisible; } set { colHeadersVisible = value; Changed(); } }
        public bool HeaderVisible { get; set; }

        /// <summary>Adds a row to this band's list (the top-level rows; the band must be the root band).</summary>
        public UltraGridRow AddNew()
        {
            return grid.Rows.AddNew();
        }

        internal void Changed()
        {
            if (grid != null)
                grid.LayoutChanged();
        }

        // Effective settings: the band's override, then the layout's.
        internal AllowAddNew EffectiveAllowAddNew
        {
            get { return over.AllowAddNew != AllowAddNew.Default ? over.AllowAddNew : grid.DisplayLayout.Override.AllowAddNew; }
        }

        internal bool AllowUpdate
        {
            get { return (over.AllowUpdate != DefaultableBoolean.Default ? over.AllowUpdate : grid.DisplayLayout.Override.AllowUpdate) != DefaultableBoolean.False; }
        }

        internal bool AllowDelete
        {
            get { return (over.AllowDelete != DefaultableBoolean.Default ? over.AllowDelete : grid.DisplayLayout.Override.AllowDelete) != DefaultableBoolean.False; }
        }

        internal bool FilterRowShown
        {
            get
            {
                UltraGridOverride lo = grid.DisplayLayout.Override;
                DefaultableBoolean allow = over.AllowRowFiltering != DefaultableBoolean.Default ? over.AllowRowFiltering : lo.AllowRowFiltering;
                FilterUIType ui = over.FilterUIType != FilterUIType.Default ? over.FilterUIType : lo.FilterUIType;
                return allow == DefaultableBoolean.True && ui == FilterUIType.FilterRow;
            }
        }

        internal CellClickAction EffectiveCellClickAction(UltraGridColumn col)
        {
            if (col.CellClickAction != CellClickAction.Default) return col.CellClickAction;
            if (over.CellClickAction != CellClickAction.Default) return over.CellClickAction;
            return grid.DisplayLayout.Override.CellClickAction;
        }

        internal void Attach(UltraGridBase owner, UltraGridBand parent)
        {
            grid = owner;
            ParentBand = parent;
        }
    }

    /// <summary>All bands of the layout: the root band first, then the child bands depth first.</summary>
    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        private readonly List<UltraGridBand> list = new List<UltraGridBand>();

        public int Count { get { return list.Count; } }

        public UltraGridBand this[int index] { get { return list[index]; } }

        /// <summary>The band with the key (a table or relation name, any case), or null.</summary>
        public UltraGridBand this[string key]
        {
            get { return list.Find(b => string.Equals(b.Key, key, StringComparison.OrdinalIgnoreCase)); }
        }

        internal int IndexOf(UltraGridBand band) { return list.IndexOf(band); }
        internal void Add(UltraGridBand band) { list.Add(band); }
        internal void Clear() { list.Clear(); }

        public IEnumerator<UltraGridBand> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>The columns of a band, in display order; keys are compared without regard to case.</summary>
    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly UltraGridBand band;
        private readonly List<UltraGridColumn> list = new List<UltraGridColumn>();

        internal ColumnsCollection(UltraGridBand band) { this.band = band; }

        public int Count { get { return list.Count; } }

        public UltraGridColumn this[int index] { get { return list[index]; } }

        /// <summary>The column with the key, or null.</summary>
        public UltraGridColumn this[string key]
        {
            get { int i = IndexOf(key); return i < 0 ? null : list[i]; }
        }

        public int IndexOf(string key)
        {
            return list.FindIndex(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        public int IndexOf(UltraGridColumn column) { return list.IndexOf(column); }

        public bool Exists(string key) { return IndexOf(key) >= 0; }

        /// <summary>Adds an unbound column (its values are kept by the grid rows).</summary>
        public UltraGridColumn Add(string key)
        {
            return Insert(list.Count, key);
        }

        /// <summary>Inserts an unbound column at the position.</summary>
        public UltraGridColumn Insert(int index, string key)
        {
            UltraGridColumn col = new UltraGridColumn(band, key, null);
            list.Insert(index, col);
            band.Changed();
            return col;
        }

        internal void AddBound(UltraGridColumn col) { list.Add(col); }
        internal void RemoveAt(int index) { list.RemoveAt(index); }

        internal void Reorder(List<UltraGridColumn> first)
        {
            List<UltraGridColumn> rest = list.FindAll(c => !first.Contains(c));
            list.Clear();
            list.AddRange(first);
            list.AddRange(rest);
        }

        public IEnumerator<UltraGridColumn> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    /// <summary>The columns a band is sorted by.</summary>
    public class SortedColumnsCollection
    {
        private readonly UltraGridBand band;
        internal readonly List<UltraGridColumn> List = new List<UltraGridColumn>();

        internal SortedColumnsCollection(UltraGridBand band) { this.band = band; }

        public int Count { get { return List.Count; } }

        /// <summary>Sorts the band by the column (added after the columns already sorted by); returns its index.</summary>
        public int Add(string key, bool descending)
        {
            UltraGridColumn col = band.Columns[key];
            if (col == null)
                throw new ArgumentException("No column " + key, "key");
            col.SortIndicator = descending ? SortIndicator.Descending : SortIndicator.Ascending;
            return List.IndexOf(col);
        }

        internal void Set(UltraGridColumn col, SortIndicator sort)
        {
            List.Remove(col);
            if (sort != SortIndicator.None)
                List.Add(col);
            band.Version++;
            band.Changed();
        }
    }

    /// <summary>Summaries of a band; the top band's are shown in a totals line under the grid and exported after its rows.</summary>
    public class SummarySettingsCollection
    {
        private readonly UltraGridBand band;
        internal readonly List<SummarySettings> List = new List<SummarySettings>();

        internal SummarySettingsCollection(UltraGridBand band) { this.band = band; }

        public SummarySettings Add(string key, SummaryType type, UltraGridColumn column)
        {
            SummarySettings s = new SummarySettings(key, type, column);
            List.Add(s);
            band.Changed();
            return s;
        }

        public void Clear()
        {
            List.Clear();
            band.Changed();
        }

        public int IndexOf(string key)
        {
            return List.FindIndex(s => string.Equals(s.Key, key, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class SummarySettings
    {
        internal SummarySettings(string key, SummaryType type, UltraGridColumn column)
        {
            Key = key;
            SummaryType = type;
            SourceColumn = column;
        }

        public string Key { get; private set; }
        public SummaryType SummaryType { get; private set; }
        public UltraGridColumn SourceColumn { get; private set; }
        /// <summary>The shown text, {0} being the value ("Sum = {0}" when not set).</summary>
        public string DisplayFormat { get; set; }

        /// <summary>The Sum of the column over the rows (hidden and filtered-out rows left out, empty cells as nothing).</summary>
        internal decimal Evaluate(RowsCollection rows)
        {
            // SummaryType is never read here, so every summary is a Sum. The library computes the
            // chosen type, such as Count, Average, Minimum or Maximum.
            decimal sum = 0;
            foreach (UltraGridRow row in rows)
            {
                if (row.Hidden || row.IsFilteredOut)
                    continue;
                UltraGridCell cell = row.Cells[SourceColumn];
                if (cell != null && cell.Value != null && cell.Value != DBNull.Value)
                    sum += Convert.ToDecimal(cell.Value);
            }
            return sum;
        }

        internal string Text(RowsCollection rows)
        {
            return string.Format(DisplayFormat ?? "Sum = {0}", Evaluate(rows));
        }
    }

    public abstract class HeaderBase
    {
        private string caption;
        internal Action OnChange;
        /// <summary>The caption shown while none was set.</summary>
        internal Func<string> DefaultCaption;

        public string Caption
        {
            get { return caption ?? (DefaultCaption != null ? DefaultCaption() : null); }
            set { caption = value; if (OnChange != null) OnChange(); }
        }
    }

    public class ColumnHeader : HeaderBase
    {
        private readonly Appearance appearance = new Appearance();

        internal ColumnHeader() { appearance.Changed += (s, e) => { if (OnChange != null) OnChange(); }; }

        public Appearance Appearance { get { return appearance; } }
        public string ToolTipText { get; set; }
    }

    /// <summary>A column of a band: bound to a property of the band's list items, or unbound.</summary>
    public class UltraGridColumn : IKeyedSubObject
    {
        private readonly UltraGridBand band;
        private readonly ColumnHeader header = new ColumnHeader();
        private readonly Appearance cellAppearance = new Appearance();
        private bool hidden;
        private int width = 100, minWidth, maxWidth, maxLength;
        private global::ColumnStyle style;
        private ValueList valueList;
        private Activation cellActivation;
        private CellClickAction cellClickAction;
        private SortIndicator sortIndicator;
        private string format;

        internal UltraGridColumn(UltraGridBand band, string key, PropertyDescriptor property)
        {
            this.band = band;
            Key = key;
            Property = property;
            header.DefaultCaption = () => DataColumn != null ? DataColumn.Caption : Key;
            header.OnChange = Changed;
            cellAppearance.Changed += (s, e) => Changed();
            PromptChar = '_';
            PadChar = ' ';
        }

        /// <summary>The list item property this column shows; null for an unbound column.</summary>
        internal PropertyDescriptor Property { get; set; }

        /// <summary>The DataColumn the column is bound to, if any: its Caption is the header's until one is set.</summary>
        internal System.Data.DataColumn DataColumn { get; set; }

        public UltraGridBand Band { get { return band; } }
        public string Key { get; private set; }
        public ColumnHeader Header { get { return header; } }
        public Appearance CellAppearance { get { return cellAppearance; } }

        /// <summary>The type of the bound values (string for an unbound column).</summary>
        public Type DataType
        {
            get
            {
                if (Property == null)
                    return typeof(string);
                return Nullable.GetUnderlyingType(Property.PropertyType) ?? Property.PropertyType;
            }
        }

        public bool IsReadOnly { get { return Property != null && Property.IsReadOnly; } }

        public bool Hidden { get { return hidden; } set { hidden = value; Changed(); } }

        public int Width
        {
            get { return width; }
            set
            {
                int w = value;
                if (maxWidth > 0 && w > maxWidth) w = maxWidth;
                if (w < minWidth) w = minWidth;
                width = w;
                Changed();
            }
        }

        public int MinWidth { get { return minWidth; } set { minWidth = value; if (width < value) width = value; Changed(); } }
        public int MaxWidth { get { return maxWidth; } set { maxWidth = value; if (value > 0 && width > value) width = value; Changed(); } }
        public int MaxLength { get { return maxLength; } set { maxLength = value; Changed(); } }
        public global::ColumnStyle Style { get { return style; } set { style = value; Changed(); } }
        public ValueList ValueList { get { return valueList; } set { valueList = value; Changed(); } }
        public Activation CellActivation { get { return cellActivation; } set { cellActivation = value; Changed(); } }
        public CellClickAction CellClickAction { get { return cellClickAction; } set { cellClickAction = value; Changed(); } }
        public CellDisplayStyle CellDisplayStyle { get; set; }
        public string Format { get { return format; } set { format = value; Changed(); } }
        public IFormatProvider FormatInfo { get; set; }
        public object DefaultCellValue { get; set; }
        public object Tag { get; set; }

        /// <summary>Compares two UltraGridCell objects of this column when the band is sorted by it.</summary>
        public IComparer SortComparer { get; set; }

        public SortIndicator SortIndicator
        {
            get { return sortIndicator; }
            set
            {
                sortIndicator = value;
                band.SortedColumns.Set(this, value);
            }
        }

        // Masks are kept; cells are edited as plain text and parsed into DataType.
        public string MaskInput { get; set; }
        public MaskMode MaskClipMode { get; set; }
        public MaskMode MaskDataMode { get; set; }
        public MaskMode MaskDisplayMode { get; set; }
        public char PromptChar { get; set; }
        public char PadChar { get; set; }

        /// <summary>The first, last, next or previous column of the band that is not hidden, or null.</summary>
        public UltraGridColumn GetRelatedVisibleColumn(VisibleRelation relation)
        {
            List<UltraGridColumn> visible = new List<UltraGridColumn>();
            foreach (UltraGridColumn c in band.Columns)
                if (!c.Hidden || c == this)
                    visible.Add(c);
            int i = visible.IndexOf(this);
            UltraGridColumn r = null;
            switch (relation)
            {
                case VisibleRelation.First: r = visible.Find(c => !c.Hidden); break;
                case VisibleRelation.Last: r = visible.FindLast(c => !c.Hidden); break;
                case VisibleRelation.Next: r = i + 1 < visible.Count ? visible[i + 1] : null; break;
                case VisibleRelation.Previous: r = i > 0 ? visible[i - 1] : null; break;
            }
            return r;
        }

        private void Changed()
        {
            band.Changed();
        }

        /// <summary>The display text of a value of this column (value list text, format, or the plain value).</summary>
        internal string FormatValue(object value, global::ColumnStyle cellStyle)
        {
            if (value == null || value == DBNull.Value)
                return string.Empty;
            if (valueList != null)
            {
                foreach (ValueListItem item in valueList.ValueListItems)
                    if (SameValue(item.DataValue, value))
                        return item.DisplayText;
            }
            IFormattable f = value as IFormattable;
            if (f != null && !string.IsNullOrEmpty(format))
                return f.ToString(format, FormatInfo);
            if (value is DateTime && cellStyle == global::ColumnStyle.Date)
                return ((DateTime)value).ToString("d", FormatInfo);
            return Convert.ToString(value, FormatInfo ?? CultureInfo.CurrentCulture);
        }

        internal static bool SameValue(object a, object b)
        {
            if (Equals(a, b)) return true;
            if (a == null || b == null) return false;
            return string.Equals(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
        }

        /// <summary>Turns text typed into a cell into a value of DataType (DBNull for empty text).</summary>
        internal object ParseText(string text, global::ColumnStyle cellStyle)
        {
            if (valueList != null)
            {
                foreach (ValueListItem item in valueList.ValueListItems)
                    if (item.DisplayText == text)
                        return item.DataValue;
            }
            Type t = DataType;
            if (t == typeof(string) || t == typeof(object))
                return text;
            if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
                return DBNull.Value;
            IFormatProvider fp = FormatInfo ?? CultureInfo.CurrentCulture;
            if (t == typeof(bool))
            {
                if (text == "1") return true;
                if (text == "0") return false;
                return bool.Parse(text);
            }
            if (t == typeof(DateTime))
                return DateTime.Parse(text, fp);
            if (IsNumeric(t))
            {
                NumberFormatInfo nf = NumberFormatInfo.GetInstance(fp);
                string s = text.Replace(PromptChar.ToString(), "").Replace(" ", "").Replace("\u00a0", "");
                if (nf.NumberGroupSeparator.Trim().Length > 0)
                    s = s.Replace(nf.NumberGroupSeparator, "");
                // Accept either decimal separator.
                if (nf.NumberDecimalSeparator == "," ) s = s.Replace('.', ',');
                else if (nf.NumberDecimalSeparator == ".") s = s.Replace(',', '.');
                decimal d = decimal.Parse(s, NumberStyles.Number, fp);
                return Convert.ChangeType(d, t, fp);
            }
            return Convert.ChangeType(text, t, fp);
        }

        internal static bool IsNumeric(Type t)
        {
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
            }
            return false;
        }
    }
}
