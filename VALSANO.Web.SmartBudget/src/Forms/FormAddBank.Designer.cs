namespace VALSANO.Web.SmartBudget.Forms
{
    partial class FormAddBank
    {
        private System.ComponentModel.IContainer components;

        private Infragistics.Win.UltraWinEditors.UltraTextEditor bicText;
        private Infragistics.Win.Misc.UltraLabel ulAppServer;
        private Infragistics.Win.Misc.UltraButton ubOK;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor bankText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor corrText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.Misc.UltraButton cancelButton;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor sbankText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor cityText;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;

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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAddBank));
            this.bicText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ulAppServer = new Infragistics.Win.Misc.UltraLabel();
            this.ubOK = new Infragistics.Win.Misc.UltraButton();
            this.bankText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.corrText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.cancelButton = new Infragistics.Win.Misc.UltraButton();
            this.sbankText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.cityText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.bicText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bankText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.corrText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbankText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cityText)).BeginInit();
            this.SuspendLayout();
            // 
            // bicText
            // 
            appearance1.BackColor = System.Drawing.Color.White;
            appearance1.BorderColor = System.Drawing.Color.SlateGray;
            appearance1.BorderColor2 = System.Drawing.Color.Transparent;
            this.bicText.Appearance = appearance1;
            this.bicText.BackColor = System.Drawing.Color.White;
            this.bicText.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.bicText.Location = new System.Drawing.Point(76, 10);
            this.bicText.MaxLength = 0;
            this.bicText.Name = "bicText";
            this.bicText.ShowOverflowIndicator = true;
            this.bicText.Size = new System.Drawing.Size(105, 21);
            this.bicText.TabIndex = 0;
            // 
            // ulAppServer
            // 
            this.ulAppServer.Location = new System.Drawing.Point(12, 13);
            this.ulAppServer.Name = "ulAppServer";
            this.ulAppServer.Size = new System.Drawing.Size(82, 23);
            this.ulAppServer.TabIndex = 7;
            this.ulAppServer.Text = "БИК";
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.ubOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ubOK.Location = new System.Drawing.Point(134, 157);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new System.Drawing.Size(75, 23);
            this.ubOK.TabIndex = 5;
            this.ubOK.TabStop = false;
            this.ubOK.Text = "&OK";
            this.ubOK.Click += new System.EventHandler(this.ubOK_Click);
            // 
            // bankText
            // 
            appearance2.BackColor = System.Drawing.Color.White;
            appearance2.BorderColor = System.Drawing.Color.SlateGray;
            appearance2.BorderColor2 = System.Drawing.Color.Transparent;
            this.bankText.Appearance = appearance2;
            this.bankText.BackColor = System.Drawing.Color.White;
            this.bankText.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.bankText.Location = new System.Drawing.Point(76, 70);
            this.bankText.MaxLength = 0;
            this.bankText.Name = "bankText";
            this.bankText.ShowOverflowIndicator = true;
            this.bankText.Size = new System.Drawing.Size(213, 21);
            this.bankText.TabIndex = 2;
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Location = new System.Drawing.Point(12, 72);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(46, 23);
            this.ultraLabel1.TabIndex = 13;
            this.ultraLabel1.Text = "Банк";
            // 
            // corrText
            // 
            appearance3.BackColor = System.Drawing.Color.White;
            appearance3.BorderColor = System.Drawing.Color.SlateGray;
            appearance3.BorderColor2 = System.Drawing.Color.Transparent;
            this.corrText.Appearance = appearance3;
            this.corrText.BackColor = System.Drawing.Color.White;
            this.corrText.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.corrText.Location = new System.Drawing.Point(76, 124);
            this.corrText.MaxLength = 0;
            this.corrText.Name = "corrText";
            this.corrText.ShowOverflowIndicator = true;
            this.corrText.Size = new System.Drawing.Size(212, 21);
            this.corrText.TabIndex = 4;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Location = new System.Drawing.Point(13, 127);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(59, 23);
            this.ultraLabel2.TabIndex = 15;
            this.ultraLabel2.Text = "Корр счет";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(215, 157);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.TabStop = false;
            this.cancelButton.Text = "О&тмена";
            // 
            // sbankText
            // 
            appearance4.BackColor = System.Drawing.Color.White;
            appearance4.BorderColor = System.Drawing.Color.SlateGray;
            appearance4.BorderColor2 = System.Drawing.Color.Transparent;
            this.sbankText.Appearance = appearance4;
            this.sbankText.BackColor = System.Drawing.Color.White;
            this.sbankText.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.sbankText.Location = new System.Drawing.Point(76, 42);
            this.sbankText.MaxLength = 0;
            this.sbankText.Name = "sbankText";
            this.sbankText.ShowOverflowIndicator = true;
            this.sbankText.Size = new System.Drawing.Size(213, 21);
            this.sbankText.TabIndex = 1;
            // 
            // ultraLabel3
            // 
            this.ultraLabel3.Location = new System.Drawing.Point(11, 35);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(58, 28);
            this.ultraLabel3.TabIndex = 18;
            this.ultraLabel3.Text = "Кр. наим. банка";
            // 
            // cityText
            // 
            appearance5.BackColor = System.Drawing.Color.White;
            appearance5.BorderColor = System.Drawing.Color.SlateGray;
            appearance5.BorderColor2 = System.Drawing.Color.Transparent;
            this.cityText.Appearance = appearance5;
            this.cityText.BackColor = System.Drawing.Color.White;
            this.cityText.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.cityText.Location = new System.Drawing.Point(76, 97);
            this.cityText.MaxLength = 0;
            this.cityText.Name = "cityText";
            this.cityText.ShowOverflowIndicator = true;
            this.cityText.Size = new System.Drawing.Size(213, 21);
            this.cityText.TabIndex = 3;
            // 
            // ultraLabel4
            // 
            this.ultraLabel4.Location = new System.Drawing.Point(12, 100);
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.Size = new System.Drawing.Size(46, 23);
            this.ultraLabel4.TabIndex = 20;
            this.ultraLabel4.Text = "Город";
            // 
            // FormAddBank
            // 
            this.AcceptButton = this.ubOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(298, 192);
            this.Controls.Add(this.cityText);
            this.Controls.Add(this.ultraLabel4);
            this.Controls.Add(this.sbankText);
            this.Controls.Add(this.ultraLabel3);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.corrText);
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.bankText);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.ubOK);
            this.Controls.Add(this.bicText);
            this.Controls.Add(this.ulAppServer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "FormAddBank";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.FormAddBank_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAddBank_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.bicText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bankText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.corrText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbankText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cityText)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
