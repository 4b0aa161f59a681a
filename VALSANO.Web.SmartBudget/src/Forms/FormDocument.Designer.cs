namespace VALSANO.Web.SmartBudget.Forms
{
	partial class FormDocument
	{
		private System.ComponentModel.IContainer components = null;
		private Infragistics.Win.UltraWinToolTip.UltraToolTipManager ultraToolTipManager;
		internal Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormTest_Toolbars_Dock_Area_Left;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager toolbarsManager;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormTest_Toolbars_Dock_Area_Right;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormTest_Toolbars_Dock_Area_Top;
		private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _FormTest_Toolbars_Dock_Area_Bottom;
		private Infragistics.Win.UltraWinTabControl.UltraTabControl utcContainer;
		private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
		private Infragistics.Win.UltraWinTabControl.UltraTabPageControl tab1;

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
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel4 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinStatusBar.UltraStatusPanel ultraStatusPanel5 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainToolbar");
			Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDocument));
			this.tab1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
			this.ultraToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
			this.statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
			this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._FormTest_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormTest_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormTest_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._FormTest_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this.utcContainer = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
			this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.utcContainer)).BeginInit();
			this.utcContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// tab1
			// 
			this.tab1.Location = new System.Drawing.Point(1, 20);
			this.tab1.Name = "tab1";
			this.tab1.Size = new System.Drawing.Size(790, 602);
			// 
			// ultraToolTipManager
			// 
			this.ultraToolTipManager.AutoPopDelay = 15000;
			this.ultraToolTipManager.ContainingControl = this;
			this.ultraToolTipManager.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
			this.ultraToolTipManager.ToolTipTitle = "Информация";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 643);
			this.statusBar.Name = "statusBar";
			ultraStatusPanel1.Key = "image";
			ultraStatusPanel1.Visible = false;
			ultraStatusPanel1.Width = 20;
			ultraStatusPanel2.Key = "status";
			ultraStatusPanel2.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel3.Key = "progress";
			ultraStatusPanel3.ProgressBarInfo.Maximum = 500;
			ultraStatusPanel3.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Progress;
			ultraStatusPanel3.Width = 300;
			ultraStatusPanel4.Key = "period";
			ultraStatusPanel4.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Spring;
			ultraStatusPanel4.ToolTipText = "Расчетный период";
			ultraStatusPanel4.WrapText = Infragistics.Win.DefaultableBoolean.False;
			ultraStatusPanel5.Key = "statusData";
			ultraStatusPanel5.Width = 450;
			this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            ultraStatusPanel1,
            ultraStatusPanel2,
            ultraStatusPanel3,
            ultraStatusPanel4,
            ultraStatusPanel5});
			this.statusBar.Size = new System.Drawing.Size(792, 23);
			this.statusBar.TabIndex = 1;
			this.statusBar.Text = "ultraStatusBar1";
			this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2003;
			// 
			// toolbarsManager
			// 
			this.toolbarsManager.DesignerFlags = 1;
			this.toolbarsManager.DockWithinContainer = this;
			this.toolbarsManager.DockWithinContainerBaseType = typeof(VALSANO.Web.SmartBudget.Classes.BaseMDIChildForm);
			this.toolbarsManager.LockToolbars = true;
			this.toolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			this.toolbarsManager.ShowFullMenusDelay = 500;
			this.toolbarsManager.ShowQuickCustomizeButton = false;
			this.toolbarsManager.ShowShortcutsInToolTips = true;
			this.toolbarsManager.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.Text = "mainToolbar";
			this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
			this.toolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			this.toolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			this.toolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.toolbarsManager_ToolClick);
			// 
			// _FormTest_Toolbars_Dock_Area_Left
			// 
			this._FormTest_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormTest_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._FormTest_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._FormTest_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormTest_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 20);
			this._FormTest_Toolbars_Dock_Area_Left.Name = "_FormTest_Toolbars_Dock_Area_Left";
			this._FormTest_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 623);
			this._FormTest_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
			// 
			// _FormTest_Toolbars_Dock_Area_Right
			// 
			this._FormTest_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormTest_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._FormTest_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._FormTest_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormTest_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(792, 20);
			this._FormTest_Toolbars_Dock_Area_Right.Name = "_FormTest_Toolbars_Dock_Area_Right";
			this._FormTest_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 623);
			this._FormTest_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
			// 
			// _FormTest_Toolbars_Dock_Area_Top
			// 
			this._FormTest_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormTest_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._FormTest_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._FormTest_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormTest_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
			this._FormTest_Toolbars_Dock_Area_Top.Name = "_FormTest_Toolbars_Dock_Area_Top";
			this._FormTest_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(792, 20);
			this._FormTest_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
			// 
			// _FormTest_Toolbars_Dock_Area_Bottom
			// 
			this._FormTest_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
			this._FormTest_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(215)))));
			this._FormTest_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._FormTest_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
			this._FormTest_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 643);
			this._FormTest_Toolbars_Dock_Area_Bottom.Name = "_FormTest_Toolbars_Dock_Area_Bottom";
			this._FormTest_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(792, 0);
			this._FormTest_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
			// 
			// utcContainer
			// 
			this.utcContainer.Controls.Add(this.ultraTabSharedControlsPage1);
			this.utcContainer.Controls.Add(this.tab1);
			this.utcContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.utcContainer.Location = new System.Drawing.Point(0, 20);
			this.utcContainer.Name = "utcContainer";
			this.utcContainer.SharedControlsPage = this.ultraTabSharedControlsPage1;
			this.utcContainer.Size = new System.Drawing.Size(792, 623);
			this.utcContainer.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.Office2007Ribbon;
			this.utcContainer.TabIndex = 18;
			ultraTab1.TabPage = this.tab1;
			ultraTab1.Text = "Документ";
			this.utcContainer.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1});
			this.utcContainer.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Office2003;
			// 
			// ultraTabSharedControlsPage1
			// 
			this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
			this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
			this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(790, 602);
			// 
			// FormDocument
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(792, 666);
			this.Controls.Add(this.utcContainer);
			this.Controls.Add(this._FormTest_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._FormTest_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._FormTest_Toolbars_Dock_Area_Top);
			this.Controls.Add(this._FormTest_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this.statusBar);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.Name = "FormDocument";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Редактирование";
			this.Load += new System.EventHandler(this.FormDocument_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormDocument_KeyPress);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDocument_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.utcContainer)).EndInit();
			this.utcContainer.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
