using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace VALSANO.Web.SmartBudget.Forms
{
    partial class FormSearchDate
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposes resources used by the form.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.dateGroupBox = new System.Windows.Forms.GroupBox();
            this.okButton = new Infragistics.Win.Misc.UltraButton();
            this.label3 = new System.Windows.Forms.Label();
            this.daysEditor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.label2 = new System.Windows.Forms.Label();
            this.monthEditor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.forDate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.label1 = new System.Windows.Forms.Label();
            this.highDate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.lowDate = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.emptyRadio = new System.Windows.Forms.RadioButton();
            this.lastDaysRadio = new System.Windows.Forms.RadioButton();
            this.lastMonthesRadio = new System.Windows.Forms.RadioButton();
            this.forRadio = new System.Windows.Forms.RadioButton();
            this.beetweenRadio = new System.Windows.Forms.RadioButton();
            this.dateGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.daysEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.monthEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.forDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.highDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lowDate)).BeginInit();
            this.SuspendLayout();
            // 
            // dateGroupBox
            // 
            this.dateGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dateGroupBox.Controls.Add(this.okButton);
            this.dateGroupBox.Controls.Add(this.label3);
            this.dateGroupBox.Controls.Add(this.daysEditor);
            this.dateGroupBox.Controls.Add(this.label2);
            this.dateGroupBox.Controls.Add(this.monthEditor);
            this.dateGroupBox.Controls.Add(this.forDate);
            this.dateGroupBox.Controls.Add(this.label1);
            this.dateGroupBox.Controls.Add(this.highDate);
            this.dateGroupBox.Controls.Add(this.lowDate);
            this.dateGroupBox.Controls.Add(this.emptyRadio);
            this.dateGroupBox.Controls.Add(this.lastDaysRadio);
            this.dateGroupBox.Controls.Add(this.lastMonthesRadio);
            this.dateGroupBox.Controls.Add(this.forRadio);
            this.dateGroupBox.Controls.Add(this.beetweenRadio);
            this.dateGroupBox.Location = new System.Drawing.Point(12, 12);
            this.dateGroupBox.Name = "dateGroupBox";
            this.dateGroupBox.Size = new System.Drawing.Size(369, 190);
            this.dateGroupBox.TabIndex = 0;
            this.dateGroupBox.TabStop = false;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(280, 159);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 16;
            this.okButton.Text = "&Ок";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(176, 128);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(31, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "дней";
            // 
            // daysEditor
            // 
            this.daysEditor.Location = new System.Drawing.Point(119, 124);
            this.daysEditor.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.daysEditor.MaxValue = 1000;
            this.daysEditor.MinValue = 1;
            this.daysEditor.Name = "daysEditor";
            this.daysEditor.Size = new System.Drawing.Size(51, 21);
            this.daysEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.daysEditor.TabIndex = 14;
            this.daysEditor.Value = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(176, 92);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(51, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "месяцев";
            // 
            // monthEditor
            // 
            this.monthEditor.Location = new System.Drawing.Point(119, 88);
            this.monthEditor.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.monthEditor.MaxValue = 96;
            this.monthEditor.MinValue = 1;
            this.monthEditor.Name = "monthEditor";
            this.monthEditor.Size = new System.Drawing.Size(51, 21);
            this.monthEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.monthEditor.TabIndex = 12;
            this.monthEditor.Value = 1;
            // 
            // forDate
            // 
            this.forDate.DateTime = new System.DateTime(0L);
            this.forDate.Location = new System.Drawing.Point(119, 51);
            this.forDate.Name = "forDate";
            this.forDate.Size = new System.Drawing.Size(100, 21);
            this.forDate.TabIndex = 9;
            this.forDate.Value = new System.DateTime(0L);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(230, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(13, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "и";
            // 
            // highDate
            // 
            this.highDate.DateTime = new System.DateTime(0L);
            this.highDate.Location = new System.Drawing.Point(255, 17);
            this.highDate.Name = "highDate";
            this.highDate.Size = new System.Drawing.Size(100, 21);
            this.highDate.TabIndex = 7;
            this.highDate.Value = new System.DateTime(0L);
            // 
            // lowDate
            // 
            this.lowDate.DateTime = new System.DateTime(0L);
            this.lowDate.Location = new System.Drawing.Point(119, 17);
            this.lowDate.Name = "lowDate";
            this.lowDate.Size = new System.Drawing.Size(100, 21);
            this.lowDate.TabIndex = 6;
            this.lowDate.Value = new System.DateTime(0L);
            // 
            // emptyRadio
            // 
            this.emptyRadio.AutoSize = true;
            this.emptyRadio.Location = new System.Drawing.Point(18, 162);
            this.emptyRadio.Name = "emptyRadio";
            this.emptyRadio.Size = new System.Drawing.Size(55, 17);
            this.emptyRadio.TabIndex = 4;
            this.emptyRadio.TabStop = true;
            this.emptyRadio.Text = "Пусто";
            this.emptyRadio.UseVisualStyleBackColor = true;
            // 
            // lastDaysRadio
            // 
            this.lastDaysRadio.AutoSize = true;
            this.lastDaysRadio.Location = new System.Drawing.Point(18, 126);
            this.lastDaysRadio.Name = "lastDaysRadio";
            this.lastDaysRadio.Size = new System.Drawing.Size(95, 17);
            this.lastDaysRadio.TabIndex = 3;
            this.lastDaysRadio.TabStop = true;
            this.lastDaysRadio.Text = "За последние";
            this.lastDaysRadio.UseVisualStyleBackColor = true;
            // 
            // lastMonthesRadio
            // 
            this.lastMonthesRadio.AutoSize = true;
            this.lastMonthesRadio.Location = new System.Drawing.Point(18, 90);
            this.lastMonthesRadio.Name = "lastMonthesRadio";
            this.lastMonthesRadio.Size = new System.Drawing.Size(95, 17);
            this.lastMonthesRadio.TabIndex = 2;
            this.lastMonthesRadio.TabStop = true;
            this.lastMonthesRadio.Text = "За последние";
            this.lastMonthesRadio.UseVisualStyleBackColor = true;
            // 
            // forRadio
            // 
            this.forRadio.AutoSize = true;
            this.forRadio.Location = new System.Drawing.Point(18, 53);
            this.forRadio.Name = "forRadio";
            this.forRadio.Size = new System.Drawing.Size(38, 17);
            this.forRadio.TabIndex = 1;
            this.forRadio.TabStop = true;
            this.forRadio.Text = "За";
            this.forRadio.UseVisualStyleBackColor = true;
            // 
            // beetweenRadio
            // 
            this.beetweenRadio.AutoSize = true;
            this.beetweenRadio.Location = new System.Drawing.Point(18, 21);
            this.beetweenRadio.Name = "beetweenRadio";
            this.beetweenRadio.Size = new System.Drawing.Size(59, 17);
            this.beetweenRadio.TabIndex = 0;
            this.beetweenRadio.TabStop = true;
            this.beetweenRadio.Text = "Между";
            this.beetweenRadio.UseVisualStyleBackColor = true;
            // 
            // FormSearchDate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(393, 214);
            this.Controls.Add(this.dateGroupBox);
            this.Name = "FormSearchDate";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Дата";
            this.Load += new System.EventHandler(this.FormSearchDate_Load);
            this.dateGroupBox.ResumeLayout(false);
            this.dateGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.daysEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.monthEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.forDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.highDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lowDate)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private GroupBox dateGroupBox;
        private RadioButton emptyRadio;
        private RadioButton lastDaysRadio;
        private RadioButton lastMonthesRadio;
        private RadioButton forRadio;
        private RadioButton beetweenRadio;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor lowDate;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor highDate;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor forDate;
        private Label label1;
        private Label label3;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor daysEditor;
        private Label label2;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor monthEditor;
        private Infragistics.Win.Misc.UltraButton okButton;
    }
}
