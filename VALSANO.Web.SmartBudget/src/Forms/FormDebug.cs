/*
 * Shows a snapshot of a DataSet in a hierarchical grid. Each table gets one parent row with its
 * name, row count and column count, and under it a child band holding that table's non-deleted
 * rows. The snapshot is a copy made when the form is built, so later changes to the source DataSet
 * do not appear. A double-click rebuilds the view from the same copy. Closing the form disposes
 * the data source and the copy.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using VALSANO.Web.SmartBudget.Classes;

namespace VALSANO.Web.SmartBudget.Forms
{
    public class FormDebug : BoundsStorableForm
    {
        #region Members

        private readonly DataSet m_dataSet;
        private UltraDataSource m_ultraDataSource;

        private System.ComponentModel.IContainer components;
        public UltraGrid dataGrid;

        #endregion Members

        #region Constructors

        public FormDebug(DataSet dataSet)
        {
            if (dataSet == null) throw new ArgumentNullException("dataSet", "Не инициализирован датасет.");
            // DataSet.Copy copies both structure and data, so the form owns this instance and can
            // clear and dispose it on close.
            m_dataSet = dataSet.Copy();
            InitializeComponent();
        }

        #endregion Constructors

        #region Event handlers

        private void FormDebug_Load(object sender, EventArgs e)
        {
            m_ultraDataSource = new UltraDataSource();
            UltraDataColumn nameColumn = m_ultraDataSource.Band.Columns.Add("Name", typeof(string));
            UltraDataColumn rowCountColumn = m_ultraDataSource.Band.Columns.Add("RowCount", typeof(int));
            UltraDataColumn colCountColumn = m_ultraDataSource.Band.Columns.Add("ColCount", typeof(int));

            foreach (DataTable dataTable in m_dataSet.Tables)
            {
                UltraDataRow ultraRow = m_ultraDataSource.Rows.Add();
                ultraRow[nameColumn] = dataTable.TableName;
                ultraRow[rowCountColumn] = dataTable.Rows.Count;
                ultraRow[colCountColumn] = dataTable.Columns.Count;
                // A fresh GUID gives every child band a unique name within the data source, even
                // when two table names would otherwise clash.
                string bandName = String.Format("{0} GUID: {1}", dataTable.TableName, Guid.NewGuid());
                UltraDataBand ultraBand = m_ultraDataSource.Band.ChildBands.Add(bandName);
                foreach (DataColumn dataColumn in dataTable.Columns)
                {
                    ultraBand.Columns.Add(dataColumn.ColumnName, dataColumn.DataType);
                }
                UltraDataRowsCollection newRows = ultraRow.GetChildRows(bandName);
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // Deleted rows are skipped because their ItemArray cannot be read.
                    if (dataRow.RowState != DataRowState.Deleted) newRows.Add(dataRow.ItemArray);
                }
                // The data source is bound inside the loop so the grid layout contains the new
                // band before it is looked up by name on the next line.
                dataGrid.DataSource = m_ultraDataSource;
                dataGrid.DisplayLayout.Bands[bandName].HeaderVisible = true;
            }
        }

        private void ultraGrid1_DoubleClick(object sender, EventArgs e)
        {
            // Rebuilds a new data source from the copied DataSet, so the data shown stays the same
            // as at construction.
            FormDebug_Load(this, new EventArgs());
        }


        private void FormDebug_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (m_ultraDataSource != null) m_ultraDataSource.Dispose();
            if (m_dataSet != null)
            {
                m_dataSet.Tables.Clear();
                m_dataSet.Dispose();
            }
        }

        #endregion Event handlers

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #endregion Dispose

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
        	Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
        	Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
        	Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
        	Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
        	Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
        	Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
        	Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
        	Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
        	Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
        	Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
        	Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
        	this.dataGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
        	((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// dataGrid
        	// 
        	appearance1.BackColor = System.Drawing.SystemColors.Window;
        	appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
        	this.dataGrid.DisplayLayout.Appearance = appearance1;
        	this.dataGrid.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
        	this.dataGrid.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
        	appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
        	appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
        	appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
        	appearance2.BorderColor = System.Drawing.SystemColors.Window;
        	this.dataGrid.DisplayLayout.GroupByBox.Appearance = appearance2;
        	appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
        	this.dataGrid.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
        	this.dataGrid.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
        	appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
        	appearance4.BackColor2 = System.Drawing.SystemColors.Control;
        	appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
        	appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
        	this.dataGrid.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
        	this.dataGrid.DisplayLayout.MaxColScrollRegions = 1;
        	this.dataGrid.DisplayLayout.MaxRowScrollRegions = 1;
        	appearance5.BackColor = System.Drawing.SystemColors.Window;
        	appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
        	this.dataGrid.DisplayLayout.Override.ActiveCellAppearance = appearance5;
        	appearance6.BackColor = System.Drawing.SystemColors.Highlight;
        	appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
        	this.dataGrid.DisplayLayout.Override.ActiveRowAppearance = appearance6;
        	this.dataGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
        	this.dataGrid.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
        	this.dataGrid.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
        	appearance7.BackColor = System.Drawing.SystemColors.Window;
        	this.dataGrid.DisplayLayout.Override.CardAreaAppearance = appearance7;
        	appearance8.BorderColor = System.Drawing.Color.Silver;
        	appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
        	this.dataGrid.DisplayLayout.Override.CellAppearance = appearance8;
        	this.dataGrid.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
        	this.dataGrid.DisplayLayout.Override.CellPadding = 0;
        	this.dataGrid.DisplayLayout.Override.FilterUIType = Infragistics.Win.UltraWinGrid.FilterUIType.FilterRow;
        	appearance9.BackColor = System.Drawing.SystemColors.Control;
        	appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
        	appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
        	appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
        	appearance9.BorderColor = System.Drawing.SystemColors.Window;
        	this.dataGrid.DisplayLayout.Override.GroupByRowAppearance = appearance9;
        	appearance10.TextHAlignAsString = "Left";
        	this.dataGrid.DisplayLayout.Override.HeaderAppearance = appearance10;
        	this.dataGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
        	this.dataGrid.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.Standard;
        	appearance11.BackColor = System.Drawing.SystemColors.Window;
        	appearance11.BorderColor = System.Drawing.Color.Silver;
        	this.dataGrid.DisplayLayout.Override.RowAppearance = appearance11;
        	this.dataGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
        	appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
        	this.dataGrid.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
        	this.dataGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
        	this.dataGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
        	this.dataGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
        	this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
        	this.dataGrid.Location = new System.Drawing.Point(0, 0);
        	this.dataGrid.Name = "dataGrid";
        	this.dataGrid.Size = new System.Drawing.Size(744, 426);
        	this.dataGrid.TabIndex = 0;
        	this.dataGrid.Text = "ultraGrid1";
        	this.dataGrid.DoubleClick += new System.EventHandler(this.ultraGrid1_DoubleClick);
        	// 
        	// FormDebug
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.ClientSize = new System.Drawing.Size(744, 426);
        	this.Controls.Add(this.dataGrid);
        	this.Name = "FormDebug";
        	this.Text = "FormDebug";
        	this.Load += new System.EventHandler(this.FormDebug_Load);
        	this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormDebug_FormClosed);
        	((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
        	this.ResumeLayout(false);
        }

        #endregion
    }
}
