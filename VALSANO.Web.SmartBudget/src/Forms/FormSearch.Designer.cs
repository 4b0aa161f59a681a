using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace VALSANO.Web.SmartBudget.Forms
{
    partial class FormSearch
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.panelGrid = new System.Windows.Forms.Panel();
            this.ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.ubOK = new System.Windows.Forms.Button();
            this.ubCancel = new System.Windows.Forms.Button();
            this.panelGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGrid (флажки признаков добавляются справа от таблицы)
            // 
            this.panelGrid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panelGrid.Controls.Add(this.ultraGrid);
            this.panelGrid.Location = new System.Drawing.Point(8, 8);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Size = new System.Drawing.Size(576, 352);
            this.panelGrid.AutoScroll = true;
            // 
            // ultraGrid
            // 
            this.ultraGrid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.ultraGrid.Location = new System.Drawing.Point(0, 0);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(440, 352);
            this.ultraGrid.TabIndex = 0;
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.ubOK.Location = new System.Drawing.Point(416, 368);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new System.Drawing.Size(80, 24);
            this.ubOK.TabIndex = 1;
            this.ubOK.Text = "Найти";
            this.ubOK.Click += new System.EventHandler(this.ubOK_Click);
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.ubCancel.DialogResult = DialogResult.Cancel;
            this.ubCancel.Location = new System.Drawing.Point(504, 368);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new System.Drawing.Size(80, 24);
            this.ubCancel.TabIndex = 2;
            this.ubCancel.Text = "Отмена";
            // 
            // FormSearch
            // 
            this.AcceptButton = this.ubOK;
            this.CancelButton = this.ubCancel;
            this.ClientSize = new System.Drawing.Size(592, 400);
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.ubOK);
            this.Controls.Add(this.ubCancel);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.Name = "FormSearch";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Поиск документов";
            this.Load += new System.EventHandler(this.FormSearch_Load);
            this.panelGrid.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelGrid;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid;
        private System.Windows.Forms.Button ubOK;
        private System.Windows.Forms.Button ubCancel;
    }
}
