/*
 * Represents one grid column as a control template that reads and writes the cell of its FieldData
 * column in the active row of the bound WGrid. GetText and SetText go through Grid, which only
 * BindWGrid sets; BindGrid sets just the control. Display order comes from ORDER_NUMBER at
 * construction, and width comes from the Width attribute once Initialized fires.
 */
namespace VALSANO.Web.SmartBudget.Classes
{
    using PelneNo;

    using System;
    using System.Data;
    using System.Windows.Forms;

    using VALSANO.Web.SmartBudget.KSPrimary;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinToolbars;
    using Infragistics.Win.UltraWinTabControl;
    using Infragistics.Shared;

    using VALSANO.Web.SmartBudget.PelneNo;
    using Infragistics.Win.UltraWinToolTip;

    public class WGridColumn : ControlTemplate
		{

        private WGrid m_grid;
        private int m_columnWidth = -1;
        private int m_order = -1;

        public int ColumnWidth
        {
            get { return m_columnWidth; }
        }

        public WGrid Grid
        {
            get { return m_grid; }
        }

        private Dictionary m_dictionary;

        public Dictionary ColumnDictionary
        {
            get { return m_dictionary; }
            set { m_dictionary = value; }
        }
        private bool m_readOnly;

        public bool IsReadOnly
        {
            get { return m_readOnly; }
        }
        
        public int Order
        {
            get { return m_order; }
        }
		
		/// <summary>
		/// Resolved again on every read against the active row, so a dependent code can change from
		/// row to row. IsDependentDictionary is only set after the first read.
		/// </summary>
		public override string DictionaryCode
        {
            get
            {
                return ParseDictionaryCode(((UltraGrid)(this.ThisControl as UltraGrid)).ActiveRow);               
            }
		}

        private bool m_dependentDictionary;

        public bool IsDependentDictionary
        {
            get { return m_dependentDictionary; }
        }		
		
		/// <summary>
		/// Order is set only when ORDER_NUMBER is non-null, non-empty and an integer; otherwise it
		/// stays -1.
		/// </summary>
		public WGridColumn(DataRow dataRow) : base(dataRow)
		{
            this.Initialized += new EventHandler(AfterInit);        
            Object order = dataRow["ORDER_NUMBER"];
            int result;
            if (order != DBNull.Value && !Misc.IsStringEmpty(order) && int.TryParse(order.ToString(), out result))
            {
                m_order = result;
            }
		}

        /// <summary>
        /// A missing or non-numeric Width attribute leaves ColumnWidth at -1.
        /// </summary>
        protected void AfterInit(object obj, EventArgs args)
        {        
            int width;
            if (AttributesDictionary.ContainsKey("Width"))
            {
                if (int.TryParse(AttributesDictionary["Width"], out width))
                {
                    m_columnWidth = width;
                }
            }
        }

		public override void Draw(Control placeHolder, UltraToolTipManager uttm)
		{
			
		}

		/// <summary>
		/// Returns null when there is no active row or matching column. It prefers the cell value
		/// and falls back to the displayed Text when that value is null, DBNull or empty. A
		/// remaining null becomes "", and the prompt character is stripped from both ends, e.g.
		/// "__42_" with prompt '_' gives "42".
		/// </summary>
		protected override string GetText()
		{
            UltraGridRow activeRow = m_grid.GetActiveRow();
            if (activeRow == null) return null;

            UltraGridColumn gridColumn = GetGridColumn();

            if (gridColumn == null) return null;

            string retVal = ((activeRow.Cells[gridColumn].Value == null) || (activeRow.Cells[gridColumn].Value == DBNull.Value))? null : activeRow.Cells[gridColumn].Value.ToString();
            if (Misc.IsStringEmpty(retVal))
            {
                retVal = activeRow.Cells[gridColumn].Text;
            }
            if(retVal == null)
            {
                return "";
            }
            
		    return retVal.Trim(gridColumn.PromptChar);
		}

		protected override void SetText(string text)
		{
            UltraGridRow activeRow = m_grid.GetActiveRow();
            if (activeRow == null) return;

            UltraGridColumn gridColumn = GetGridColumn();

            if (gridColumn == null) return;

            activeRow.Cells[gridColumn].Value = text;
		}

        /// <summary>
        /// A code in braces names a column of the row: "{REGION}", with cell REGION holding R01,
        /// returns R01. It returns null when no row is given, the column doesn't exist or the cell
        /// is empty. All braces are removed, and codes without a leading brace come back unchanged.
        /// </summary>
        private String ParseDictionaryCode(UltraGridRow calledRow)
        {
            String code = m_dictionaryCode;
            if (code.StartsWith("{"))
            {
                m_dependentDictionary = true;
                code = code.Replace("{", String.Empty);
                code = code.Replace("}", String.Empty);
                if (calledRow == null) return null;
                if (calledRow.Band.Columns.Exists(code))
                {
                    if (Convert.ToString(calledRow.Cells[code].Value) == String.Empty)
                    {
                        ClientLogger.Warn(String.Format("Зависимый справочник {0} контрола {1} ссылается на пустое поле", code, ObjCode));
                        return null;
                    }
                    code = calledRow.Cells[code].Value.ToString();                                       
                }
                else
                {
                    ClientLogger.Warn(String.Format("Зависимый справочник {0} контрола {1} ссылается на отсутвующее в таблице поле", code, ObjCode));
                    return null;
                }
            }
            return code;
        }

        public void BindWGrid(WGrid grid)
        {
            m_grid = grid;
            this.m_control = grid.ThisControl;
        }

        public void BindGrid(UltraGrid grid)
        {
            this.m_control = grid;
        }

        /// <summary>
        /// Looks the column up by its FieldData key; a null result makes GetText and SetText return
        /// early.
        /// </summary>
        private UltraGridColumn GetGridColumn()
        {
            return WGrid.GetColumnByKey((this.ThisControl as UltraGrid), this.FieldData);
        }
	}
}
