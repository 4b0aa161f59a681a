namespace VALSANO.Web.SmartBudget.Forms
{
	partial class FormAddCorrespondent
	{
		/// <summary>
		/// Требуется переменная конструктора.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
        /// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Код, автоматически созданный конструктором форм Windows

		/// <summary>
		/// Требуемый метод для поддержки конструктора — не изменяйте 
		/// содержимое этого метода в редакторе кода.
		/// </summary>
		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAddCorrespondent));
			this.ubOK = new Infragistics.Win.Misc.UltraButton();
			this.ute_caccount = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ulAppServer = new Infragistics.Win.Misc.UltraLabel();
			this.ute_ccorr = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
			this.ute_corr_name = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
			this.ute_cbank = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
			this.ute_cppu = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
			this.ute_bank_name = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel7 = new Infragistics.Win.Misc.UltraLabel();
			this.ute_ks = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel8 = new Infragistics.Win.Misc.UltraLabel();
			this.bankButton = new Infragistics.Win.Misc.UltraButton();
			this.cancelButton = new Infragistics.Win.Misc.UltraButton();
			this.ute_corr_sname = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
			this.ute_bank_sname = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.ute_caccount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_ccorr)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_corr_name)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_cbank)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_cppu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_bank_name)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_ks)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_corr_sname)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_bank_sname)).BeginInit();
			this.SuspendLayout();
			// 
			// ubOK
			// 
			this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
			this.ubOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ubOK.Location = new System.Drawing.Point(230, 281);
			this.ubOK.Name = "ubOK";
			this.ubOK.Size = new System.Drawing.Size(75, 23);
			this.ubOK.TabIndex = 10;
			this.ubOK.TabStop = false;
			this.ubOK.Text = "OK";
			this.ubOK.Click += new System.EventHandler(this.ubOK_Click);
			// 
			// ute_caccount
			// 
			this.ute_caccount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance5.BackColor = System.Drawing.Color.White;
			appearance5.BorderColor = System.Drawing.Color.SlateGray;
			appearance5.BorderColor2 = System.Drawing.Color.Transparent;
			this.ute_caccount.Appearance = appearance5;
			this.ute_caccount.BackColor = System.Drawing.Color.White;
			this.ute_caccount.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
			this.ute_caccount.Location = new System.Drawing.Point(118, 14);
			this.ute_caccount.MaxLength = 20;
			this.ute_caccount.Name = "ute_caccount";
			this.ute_caccount.ShowOverflowIndicator = true;
			this.ute_caccount.Size = new System.Drawing.Size(156, 21);
			this.ute_caccount.TabIndex = 0;
			// 
			// ulAppServer
			// 
			this.ulAppServer.Location = new System.Drawing.Point(12, 17);
			this.ulAppServer.Name = "ulAppServer";
			this.ulAppServer.Size = new System.Drawing.Size(100, 23);
			this.ulAppServer.TabIndex = 5;
			this.ulAppServer.Text = "Номер счета";
			// 
			// ute_ccorr
			// 
			this.ute_ccorr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance6.BackColor = System.Drawing.Color.White;
			appearance6.BorderColor = System.Drawing.Color.SlateGray;
			appearance6.BorderColor2 = System.Drawing.Color.Transparent;
			this.ute_ccorr.Appearance = appearance6;
			this.ute_ccorr.BackColor = System.Drawing.Color.White;
			this.ute_ccorr.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
			this.ute_ccorr.Location = new System.Drawing.Point(118, 41);
			this.ute_ccorr.MaxLength = 13;
			this.ute_ccorr.Name = "ute_ccorr";
			this.ute_ccorr.ShowOverflowIndicator = true;
			this.ute_ccorr.Size = new System.Drawing.Size(104, 21);
			this.ute_ccorr.TabIndex = 1;
			// 
			// ultraLabel1
			// 
			this.ultraLabel1.Location = new System.Drawing.Point(12, 44);
			this.ultraLabel1.Name = "ultraLabel1";
			this.ultraLabel1.Size = new System.Drawing.Size(100, 18);
			this.ultraLabel1.TabIndex = 7;
			this.ultraLabel1.Text = "ИНН";
			// 
			// ute_corr_name
			// 
			this.ute_corr_name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance7.BackColor = System.Drawing.Color.White;
			appearance7.BorderColor = System.Drawing.Color.SlateGray;
			appearance7.BorderColor2 = System.Drawing.Color.Transparent;
			this.ute_corr_name.Appearance = appearance7;
			this.ute_corr_name.BackColor = System.Drawing.Color.White;
			this.ute_corr_name.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
			this.ute_corr_name.Location = new System.Drawing.Point(118, 108);
			this.ute_corr_name.MaxLength = 160;
			this.ute_corr_name.Name = "ute_corr_name";
			this.ute_corr_name.ShowOverflowIndicator = true;
			this.ute_corr_name.Size = new System.Drawing.Size(266, 21);
			this.ute_corr_name.TabIndex = 3;
			// 
			// ultraLabel2
			// 
			this.ultraLabel2.Location = new System.Drawing.Point(12, 111);
			this.ultraLabel2.Name = "ultraLabel2";
			this.ultraLabel2.Size = new System.Drawing.Size(100, 23);
			this.ultraLabel2.TabIndex = 9;
			this.ultraLabel2.Text = "Корреспондент";
			// 
			// ute_cbank
			// 
			this.ute_cbank.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance8.BackColor = System.Drawing.Color.White;
			appearance8.BorderColor = System.Drawing.Color.SlateGray;
			appearance8.BorderColor2 = System.Drawing.Color.Transparent;
			this.ute_cbank.Appearance = appearance8;
			this.ute_cbank.BackColor = System.Drawing.Color.White;
			this.ute_cbank.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
			this.ute_cbank.Location = new System.Drawing.Point(118, 134);
			this.ute_cbank.MaxLength = 9;
			this.ute_cbank.Name = "ute_cbank";
			this.ute_cbank.ShowOverflowIndicator = true;
			this.ute_cbank.Size = new System.Drawing.Size(66, 21);
			this.ute_cbank.TabIndex = 4;
			// 
			// ultraLabel3
			// 
			this.ultraLabel3.Location = new System.Drawing.Point(12, 137);
			this.ultraLabel3.Name = "ultraLabel3";
			this.ultraLabel3.Size = new System.Drawing.Size(100, 23);
			this.ultraLabel3.TabIndex = 11;
			this.ultraLabel3.Text = "БИК";
			// 
			// ute_cppu
			// 
			this.ute_cppu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance9.BackColor = System.Drawing.Color.White;
			appearance9.BorderColor = System.Drawing.Color.SlateGray;
			appearance9.BorderColor2 = System.Drawing.Color.Transparent;
			this.ute_cppu.Appearance = appearance9;
			this.ute_cppu.BackColor = System.Drawing.Color.White;
			this.ute_cppu.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
			this.ute_cppu.Location = new System.Drawing.Point(118, 161);
			this.ute_cppu.MaxLength = 9;
			this.ute_cppu.Name = "ute_cppu";
			this.ute_cppu.ShowOverflowIndicator = true;
			this.ute_cppu.Size = new System.Drawing.Size(66, 21);
			this.ute_cppu.TabIndex = 5;
			// 
			// ultraLabel6
			// 
			this.ultraLabel6.Location = new System.Drawing.Point(12, 164);
			this.ultraLabel6.Name = "ultraLabel6";
			this.ultraLabel6.Size = new System.Drawing.Size(100, 23);
			this.ultraLabel6.TabIndex = 17;
			this.ultraLabel6.Text = "КППУ";
			// 
			// ute_bank_name
			// 
			this.ute_bank_name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance10.BackColor = System.Drawing.Color.White;
			appearance10.BorderColor = System.Drawing.Color.SlateGray;
			appearance10.BorderColor2 = System.Drawing.Color.Transparent;
			this.ute_bank_name.Appearance = appearance10;
			this.ute_bank_name.BackColor = System.Drawing.Color.White;
			this.ute_bank_name.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
			this.ute_bank_name.Location = new System.Drawing.Point(118, 215);
			this.ute_bank_name.MaxLength = 100;
			this.ute_bank_name.Name = "ute_bank_name";
			this.ute_bank_name.ShowOverflowIndicator = true;
			this.ute_bank_name.Size = new System.Drawing.Size(239, 21);
			this.ute_bank_name.TabIndex = 7;
			// 
			// ultraLabel7
			// 
			this.ultraLabel7.Location = new System.Drawing.Point(12, 215);
			this.ultraLabel7.Name = "ultraLabel7";
			this.ultraLabel7.Size = new System.Drawing.Size(100, 18);
			this.ultraLabel7.TabIndex = 19;
			this.ultraLabel7.Text = "Банк";
			// 
			// ute_ks
			// 
			this.ute_ks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance11.BackColor = System.Drawing.Color.White;
			appearance11.BorderColor = System.Drawing.Color.SlateGray;
			appearance11.BorderColor2 = System.Drawing.Color.Transparent;
			this.ute_ks.Appearance = appearance11;
			this.ute_ks.BackColor = System.Drawing.Color.White;
			this.ute_ks.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
			this.ute_ks.Location = new System.Drawing.Point(118, 242);
			this.ute_ks.MaxLength = 20;
			this.ute_ks.Name = "ute_ks";
			this.ute_ks.ShowOverflowIndicator = true;
			this.ute_ks.Size = new System.Drawing.Size(156, 21);
			this.ute_ks.TabIndex = 9;
			// 
			// ultraLabel8
			// 
			this.ultraLabel8.Location = new System.Drawing.Point(12, 242);
			this.ultraLabel8.Name = "ultraLabel8";
			this.ultraLabel8.Size = new System.Drawing.Size(100, 23);
			this.ultraLabel8.TabIndex = 21;
			this.ultraLabel8.Text = "Корр счет";
			// 
			// bankButton
			// 
			this.bankButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.bankButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
			this.bankButton.Location = new System.Drawing.Point(356, 214);
			this.bankButton.Name = "bankButton";
			this.bankButton.Size = new System.Drawing.Size(30, 23);
			this.bankButton.TabIndex = 8;
			this.bankButton.TabStop = false;
			this.bankButton.Text = "...";
			this.bankButton.Click += new System.EventHandler(this.bankButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.WindowsVista;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(311, 281);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 11;
			this.cancelButton.TabStop = false;
			this.cancelButton.Text = "О&тмена";
			// 
			// ute_corr_sname
			// 
			this.ute_corr_sname.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance12.BackColor = System.Drawing.Color.White;
			appearance12.BorderColor = System.Drawing.Color.SlateGray;
			appearance12.BorderColor2 = System.Drawing.Color.Transparent;
			this.ute_corr_sname.Appearance = appearance12;
			this.ute_corr_sname.BackColor = System.Drawing.Color.White;
			this.ute_corr_sname.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
			this.ute_corr_sname.Location = new System.Drawing.Point(118, 81);
			this.ute_corr_sname.MaxLength = 160;
			this.ute_corr_sname.Name = "ute_corr_sname";
			this.ute_corr_sname.ShowOverflowIndicator = true;
			this.ute_corr_sname.Size = new System.Drawing.Size(156, 21);
			this.ute_corr_sname.TabIndex = 2;
			// 
			// ultraLabel4
			// 
			this.ultraLabel4.Location = new System.Drawing.Point(12, 71);
			this.ultraLabel4.Name = "ultraLabel4";
			this.ultraLabel4.Size = new System.Drawing.Size(100, 31);
			this.ultraLabel4.TabIndex = 25;
			this.ultraLabel4.Text = "Кр. наим. корреспондента";
			// 
			// ute_bank_sname
			// 
			this.ute_bank_sname.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			appearance13.BackColor = System.Drawing.Color.White;
			appearance13.BorderColor = System.Drawing.Color.SlateGray;
			appearance13.BorderColor2 = System.Drawing.Color.Transparent;
			this.ute_bank_sname.Appearance = appearance13;
			this.ute_bank_sname.BackColor = System.Drawing.Color.White;
			this.ute_bank_sname.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
			this.ute_bank_sname.Location = new System.Drawing.Point(118, 188);
			this.ute_bank_sname.MaxLength = 100;
			this.ute_bank_sname.Name = "ute_bank_sname";
			this.ute_bank_sname.ShowOverflowIndicator = true;
			this.ute_bank_sname.Size = new System.Drawing.Size(156, 21);
			this.ute_bank_sname.TabIndex = 6;
			// 
			// ultraLabel5
			// 
			this.ultraLabel5.Location = new System.Drawing.Point(12, 188);
			this.ultraLabel5.Name = "ultraLabel5";
			this.ultraLabel5.Size = new System.Drawing.Size(100, 18);
			this.ultraLabel5.TabIndex = 27;
			this.ultraLabel5.Text = "Кр. наим банка";
			// 
			// FormAddCorrespondent
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(398, 316);
			this.Controls.Add(this.ute_bank_sname);
			this.Controls.Add(this.ultraLabel5);
			this.Controls.Add(this.ute_corr_sname);
			this.Controls.Add(this.ultraLabel4);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.bankButton);
			this.Controls.Add(this.ute_ks);
			this.Controls.Add(this.ultraLabel8);
			this.Controls.Add(this.ute_bank_name);
			this.Controls.Add(this.ultraLabel7);
			this.Controls.Add(this.ute_cppu);
			this.Controls.Add(this.ultraLabel6);
			this.Controls.Add(this.ute_cbank);
			this.Controls.Add(this.ultraLabel3);
			this.Controls.Add(this.ute_corr_name);
			this.Controls.Add(this.ultraLabel2);
			this.Controls.Add(this.ute_ccorr);
			this.Controls.Add(this.ultraLabel1);
			this.Controls.Add(this.ute_caccount);
			this.Controls.Add(this.ulAppServer);
			this.Controls.Add(this.ubOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "FormAddCorrespondent";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Добавление корреспондента";
			this.Load += new System.EventHandler(this.FormAddCorresponrent_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAddCorrespondent_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.ute_caccount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_ccorr)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_corr_name)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_cbank)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_cppu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_bank_name)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_ks)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_corr_sname)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ute_bank_sname)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private Infragistics.Win.Misc.UltraLabel ulAppServer;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor ute_ccorr;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor ute_corr_name;
		private Infragistics.Win.Misc.UltraLabel ultraLabel2;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor ute_cbank;
		private Infragistics.Win.Misc.UltraLabel ultraLabel3;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor ute_cppu;
		private Infragistics.Win.Misc.UltraLabel ultraLabel6;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor ute_bank_name;
		private Infragistics.Win.Misc.UltraLabel ultraLabel7;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor ute_ks;
		private Infragistics.Win.Misc.UltraLabel ultraLabel8;
		private Infragistics.Win.Misc.UltraButton bankButton;
		private Infragistics.Win.Misc.UltraButton cancelButton;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor ute_corr_sname;
		private Infragistics.Win.Misc.UltraLabel ultraLabel4;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor ute_bank_sname;
		private Infragistics.Win.Misc.UltraLabel ultraLabel5;

	}
}
