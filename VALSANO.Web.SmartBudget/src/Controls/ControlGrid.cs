/*
 * A grid input control that keeps its own data object, taken from the document table for its alias
 * or from a DataSet or DataTable passed to SetValue, and binds it through a ControlGridView. The
 * constructor gives that view to the base control and builds a ControlGridController over this
 * control and the view. BeforeInitControl loads the data and binds the view; AfterInitControl
 * reads layout options from the attribute dictionary. Row and toolbar notifications go through
 * private delegate fields that subscribers fill through custom event accessors; with no
 * subscriber, each handler-raising method that returns bool returns true.
 */
using System;
using System.Collections.Generic;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.PelneNo;
using Infragistics.Win.UltraWinToolbars;
using VALSANO.Web.SmartBudget.Classes;

namespace VALSANO.Web.SmartBudget.Controls
{
    using KSPrimary;
    using System.Data;
    using System.Windows.Forms;

    /// <summary>
    /// Грид ввода.
    /// </summary>
    public class ControlGrid : ControlTemplate, IMultiRowControl, IMultiRow, IToolbarProvider
    {
        /// <summary>
        /// Starts true, but a GridHasMenu attribute that bool.TryParse cannot read sets it to
        /// false, because TryParse writes false on failure.
        /// </summary>
        private bool m_gridHasMenu = true;
        /// <summary>
        /// Typed as object because it may hold a DataSet or a DataTable copied in SetValue, or
        /// whatever GetDataTableCopy returns.
        /// </summary>
        private object m_gridData;

        private readonly ControlGridView m_gridView;
        
        /// <summary>
        /// Both sizing modes keep the enum's default value unless AfterInitControl finds the
        /// matching attribute.
        /// </summary>
        private AutoSizeMode m_autoFitColumns;
        private AutoSizeMode m_autoSize;
        /// <summary>
        /// Stays 0 when the attribute is missing or is not an integer, since int.TryParse writes 0
        /// on failure; for example "\"120\"" gives 120 and "abc" gives 0.
        /// </summary>
        private int m_defaultColumnWidth;

        /// <summary>
        /// Always false, so the grid is never reported empty, whatever rows it holds.
        /// </summary>
        public override bool IsEmpty
        {
            get
            {
                return false;
            }
        }

        public Infragistics.Win.UltraWinGrid.UltraGrid GridControl
        {
            get
            {
                // Returns null instead of calling into a missing view.
                if (m_gridView == null)
                {
                    return null;
                }
                else
                {
                    return m_gridView.GetGrid();
                }
            }
        }

        /// <summary>
        /// Признак того, что должны быть подогнаны размеры колонок.
        /// </summary>
        public AutoSizeMode AutoFitColumns
        {
            get
            {
                return m_autoFitColumns;
            }
        }

        /// <summary>
        /// Пнизнак того, что размер грида должен быть одгонан к размеру окна.
        /// </summary>
        public AutoSizeMode AutoSize
        {
            get
            {
                return m_autoSize;
            }
        }

        /// <summary>
        /// Ширина колонок по умолчанию.
        /// </summary>
        internal int DefaultColumnWidth
        {
            get
            {
                return m_defaultColumnWidth;
            }
        }

        public object GridData
        {
            get
            {
                return m_gridData;
            }
        }

        public bool GridHasMenu
        {
            get { return m_gridHasMenu; }
            set { m_gridHasMenu = value; }
        }


        /// <summary>
        /// The view is created with a reference back to this control and is then shared by the base
        /// control (as CtrlView) and the controller.
        /// </summary>
        public ControlGrid(ColumnDescription control, IControlsCollection controls)
            : base(control, controls)
        {
            m_gridView = new ControlGridView(this);
            this.CtrlView = m_gridView;
            this.Controller = new ControlGridController(this, m_gridView);
        }

        /// <summary>
        /// Filters ChildControls down to ControlGridColumn items; the list is used only to return
        /// an empty array when there are no child controls.
        /// </summary>
        public ControlGridColumn[] GetGridColumns()
        {
            List<ControlGridColumn> lstCols = new List<ControlGridColumn>();

            if (this.ChildControls != null)
            {
                return CommonUtils.GetControls<ControlGridColumn>(this.ChildControls);
            }
            else
            {
                return lstCols.ToArray();
            }
        }

        protected override void BeforeInitControl()
        {
            // Assumes the document implements IDocBase; the table is looked up by this grid's
            // Definition.Alias before the view is bound to it.
            m_gridData = ((IDocBase)this.Controls.Document).GetDataTableCopy(this.Definition.Alias);
            m_gridView.Bind(false);
        }

        protected override void AfterInitControl()
        {
            // Quotes and spaces are stripped from both ends of every attribute value, so "\" true
            // \"" becomes "true".
            char[] trimChars = new char[] { '\"', ' ' };

            if (this.AttributesDictionary.ContainsKey("AutoFitColumns"))
            {
                // The comparison ignores case, so "TRUE" selects All and any other text, such as
                // "yes" or "1", selects None.
                if (this.AttributesDictionary["AutoFitColumns"].TrimStart(trimChars).TrimEnd(trimChars).Equals("true", StringComparison.InvariantCultureIgnoreCase))
                {
                    m_autoFitColumns = AutoSizeMode.All;
                }
                else
                {
                    m_autoFitColumns = AutoSizeMode.None;
                }
            }

            if (this.AttributesDictionary.ContainsKey("AutoSize"))
            {
                // Same rule as AutoFitColumns: only a case-insensitive "true" selects All.
                if (this.AttributesDictionary["AutoSize"].TrimStart(trimChars).TrimEnd(trimChars).Equals("true", StringComparison.InvariantCultureIgnoreCase))
                {
                    m_autoSize = AutoSizeMode.All;
                }
                else
                {
                    m_autoSize = AutoSizeMode.None;
                }
            }

            if (this.AttributesDictionary.ContainsKey("DefaultColumnWidth"))
            {
                // ToLower has no effect on digits; a failed parse leaves the width at 0.
                int.TryParse(this.AttributesDictionary["DefaultColumnWidth"].TrimStart(trimChars).TrimEnd(trimChars).ToLower(), out m_defaultColumnWidth);
            }

            if (this.AttributesDictionary.ContainsKey("Width"))
            {
                WidthStr = this.AttributesDictionary["Width"].TrimStart(trimChars).TrimEnd(trimChars);

                // An attribute that is only quotes or spaces trims to an empty string, which
                // becomes "0".
                if (Misc.IsStringEmpty(WidthStr))
                {
                    WidthStr = "0";
                }
            }

            if (this.AttributesDictionary.ContainsKey("Height"))
            {
                HeightStr = this.AttributesDictionary["Height"].TrimStart(trimChars).TrimEnd(trimChars);

                // Same empty-to-"0" rule as Width.
                if (Misc.IsStringEmpty(HeightStr))
                {
                    HeightStr = "0";
                }
            }

            if (AttributesDictionary.ContainsKey("GridHasMenu"))
            {
                // Only a value that bool.TryParse accepts, such as "true" or "False", is kept;
                // anything else turns the menu off.
                bool.TryParse(AttributesDictionary["GridHasMenu"].TrimStart(trimChars).TrimEnd(trimChars), out m_gridHasMenu);
            }
        }

        /// <summary>
        /// A DataSet or DataTable is copied, so later changes to the caller's object do not reach
        /// the grid; it is stored and the view is rebound with true, and the method returns true.
        /// Any other value goes to the base control.
        /// </summary>
        public override bool SetValue(IDataCoordinates coord, object value)
        {
            DataSet ds = value as DataSet;
            DataTable dt = value as DataTable;

            if (ds != null || dt != null)
            {
                if (ds != null)
                {
                    value = ds.Copy();
                }
                else
                {
                    value = dt.Copy();
                }

                m_gridData = value;
                m_gridView.Bind(true);
                return true;
            }
            else
            {
                return base.SetValue(coord, value);
            }
        }

        /// <summary>
        /// Each field may hold several subscribers; when a multicast delegate is invoked, its
        /// result is the one returned by the last subscriber.
        /// </summary>
        private ColumnHandler m_afterDelRowHandler;
        private BoolHandler m_afterAddRowHandler;

        /// <summary>
        /// Passes the grid itself to the AfterAddRow subscribers; with none subscribed, adding is
        /// reported as allowed.
        /// </summary>
        private bool OnAddRow()
        {
            if (m_afterAddRowHandler != null)
            {
                return m_afterAddRowHandler(this);
            }
            return true;
        }

        private bool OnDeleteRow(IDataCoordinates coord)
        {
            if (m_afterDelRowHandler != null)
            {
                // The coordinates are passed through unchanged with a null value.
                return m_afterDelRowHandler(coord, null);
            }
            return true;
        }

        public IDataCoordinates GetActiveCellCoord()
        {
            return m_gridView.GetActiveCellCoord();
        }

        public void SetRowEditable(int rowNum, bool state)
        {
            m_gridView.SetRowEditable(rowNum, state);
        }

        private ColumnHandler m_beforeActiveRowChangedHandler;
        private ColumnHandler m_afterActiveRowChangedHandler;

        /// <summary>
        /// Вызывает событие BeforeActiveRowChanged.
        /// </summary>
        /// <param name="coord"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool OnBeforeActiveRowChanged(IDataCoordinates coord, object value)
        {
            if (m_beforeActiveRowChangedHandler != null)
            {
                // The incoming coordinates are rebuilt as a MultiRowCoord with this grid's alias,
                // an empty second argument and only the row number taken from coord, so
                // subscribers always see the grid's own alias.
                return m_beforeActiveRowChangedHandler(new MultiRowCoord(this.Definition.Alias, string.Empty, CommonUtils.GetRowNum(coord)), value);
            }
            return true;
        }

        public bool OnAfterActiveRowChanged(IDataCoordinates coord, object value)
        {
            if (m_afterActiveRowChangedHandler != null)
            {
                return m_afterActiveRowChangedHandler(new MultiRowCoord(this.Definition.Alias, string.Empty, CommonUtils.GetRowNum(coord)), value);
            }
            return true;
        }

        /// <summary>
        /// Добавляет строку в конец таблицы.
        /// </summary>
        public void AddNewRow()
        {
            ((IMultiRow)this.Controls.Document).AddRow(new DataCoordinates(this.Definition.Alias, this.Definition.FieldData));
        }

        private ToolClickHandler m_toolClickedHandler;

        /// <summary>
        /// Adds no row itself; it only raises AfterAddRow and returns its result.
        /// </summary>
        public bool AddRow()
        {
            return OnAddRow();
        }

        public bool AddRow(IDataCoordinates coords)
        {
            if (coords == null)
            {
                throw new ArgumentNullException("coords", "Не заданы координаты ряда.");
            }

            // Aliases are compared ignoring case, so "Items" matches "ITEMS"; for another table's
            // coordinates it returns false without raising AfterAddRow.
            if (!coords.Alias.Equals(this.Definition.Alias, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            return OnAddRow();
        }

        /// <summary>
        /// Unlike AddRow, no alias check is made before AfterDelRow is raised.
        /// </summary>
        public bool DeleteRow(IDataCoordinates coords)
        {
            return OnDeleteRow(coords);
        }

        /// <summary>
        /// With no subscriber the click is dropped silently.
        /// </summary>
        public void OnGridToolClicked(ToolProps props, object[][] args)
        {
            if (m_toolClickedHandler != null)
            {
                m_toolClickedHandler(props, args);
            }
        }

        #region IMultiRowControl Members

        /// <summary>
        /// These accessors combine subscribers into the private fields that the On* and
        /// AddRow/DeleteRow methods invoke.
        /// </summary>
        public event BoolHandler AfterAddRow
        {
            add {
                m_afterAddRowHandler += value;
            }
            remove {
                m_afterAddRowHandler -= value;
            }
        }

        public event ColumnHandler AfterDelRow
        {
            add {
                m_afterDelRowHandler += value;
            }
            remove {
                m_afterDelRowHandler -= value;
            }
        }

        public event ColumnHandler BeforeActiveRowChanged
        {
            add {
                m_beforeActiveRowChangedHandler += value;
            }
            remove {
                m_beforeActiveRowChangedHandler -= value;
            }
        }
        public event ColumnHandler AfterActiveRowChanged
        {
            add {
                m_afterActiveRowChangedHandler += value;
            }
            remove {
                m_afterActiveRowChangedHandler -= value;
            }
        }

        #endregion

        #region IToolbarProvider Members

        /// <summary>
        /// Subscribers are stored in m_toolClickedHandler and called from OnGridToolClicked.
        /// </summary>
        public event ToolClickHandler ToolClicked
        {
            add {
                m_toolClickedHandler += value;
            }
            remove {
                m_toolClickedHandler -= value;
            }
        }

        #endregion
    }
}
