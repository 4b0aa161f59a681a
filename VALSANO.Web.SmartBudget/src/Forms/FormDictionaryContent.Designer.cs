#pragma warning disable 1591
#region Using directives

using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolTip;

#endregion

namespace VALSANO.Web.SmartBudget.Forms
{
    public partial class FormDictionaryContent
    {
        /// <summary>
        /// Определяет максимальную ширину колонки в ячейках
        /// </summary>
        private const int m_limitStrWidth = 60;

        private Dictionary<string, int> m_columnWidths;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer Generated Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDictionaryContent));
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand11 = new Infragistics.Win.UltraWinGrid.UltraGridBand("", -1);
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool1 = new ButtonTool("btSaveGridSettings");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool2 = new ButtonTool("btSelectAll");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool3 = new ButtonTool("btUnSelectAll");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool4 = new ButtonTool("btAdd");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool5 = new ButtonTool("btDelete");
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool6 = new ButtonTool("btEdit");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool7 = new ButtonTool("refreshTool");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            StateButtonTool stateButtonTool1 = new StateButtonTool("resizeColumnsTool", "");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            ButtonTool buttonTool8 = new ButtonTool("copyTool");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab4 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab5 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusBarPanel1 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusBarPanel2 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            Infragistics.Win.UltraWinStatusBar.UltraStatusPanel statusBarPanel3 = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            ultraGrid = new Infragistics.Win.UltraWinGrid.UltraGrid();
            ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            userPanel = new System.Windows.Forms.Panel();
            ubOK = new Infragistics.Win.Misc.UltraButton();
            ultraToolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            FormDictionaryContent_Fill_Panel = new System.Windows.Forms.Panel();
            cancelButton = new Infragistics.Win.Misc.UltraButton();
            tabsControl = new Infragistics.Win.UltraWinTabControl.UltraTabControl();
            statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            _FormDictionaryContent_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _FormDictionaryContent_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _FormDictionaryContent_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            _FormDictionaryContent_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ultraToolTipManager = new Infragistics.Win.UltraWinToolTip.UltraToolTipManager(this.components);
            ultraTabPageControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ultraGrid)).BeginInit();
            ultraTabPageControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ultraToolbarsManager)).BeginInit();
            FormDictionaryContent_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(tabsControl)).BeginInit();
            tabsControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraGrid
            // 
            this.ultraGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraGrid.DisplayLayout.AddNewBox.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.ultraGrid.DisplayLayout.AddNewBox.Prompt = "Добавить...";
            this.ultraGrid.DisplayLayout.AddNewBox.Style = Infragistics.Win.UltraWinGrid.AddNewBoxStyle.Compact;
            appearance1.BackColor = System.Drawing.Color.White;
            this.ultraGrid.DisplayLayout.Appearance = appearance1;
            ultraGridBand11.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.True;
            this.ultraGrid.DisplayLayout.BandsSerializer.Add(ultraGridBand11);
            this.ultraGrid.DisplayLayout.MaxColScrollRegions = 1;
            this.ultraGrid.DisplayLayout.MaxRowScrollRegions = 1;
            this.ultraGrid.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.ultraGrid.DisplayLayout.Override.AllowRowFiltering = Infragistics.Win.DefaultableBoolean.True;
            this.ultraGrid.DisplayLayout.Override.AllowRowSummaries = Infragistics.Win.UltraWinGrid.AllowRowSummaries.BasedOnDataType;
            this.ultraGrid.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.True;
            appearance2.BackColor = System.Drawing.Color.Transparent;
            this.ultraGrid.DisplayLayout.Override.CardAreaAppearance = appearance2;
            appearance3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance3.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance3.FontData.BoldAsString = "True";
            appearance3.FontData.Name = "Arial";
            appearance3.FontData.SizeInPoints = 10F;
            appearance3.ForeColor = System.Drawing.Color.White;
            appearance3.ThemedElementAlpha = Infragistics.Win.Alpha.Transparent;
            this.ultraGrid.DisplayLayout.Override.HeaderAppearance = appearance3;
            this.ultraGrid.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            appearance4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(167)))), ((int)(((byte)(191)))));
            appearance4.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(112)))), ((int)(((byte)(111)))), ((int)(((byte)(145)))));
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraGrid.DisplayLayout.Override.RowSelectorAppearance = appearance4;
            this.ultraGrid.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.True;
            appearance5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(230)))), ((int)(((byte)(148)))));
            appearance5.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(149)))), ((int)(((byte)(21)))));
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            this.ultraGrid.DisplayLayout.Override.SelectedRowAppearance = appearance5;
            this.ultraGrid.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            this.ultraGrid.DisplayLayout.Override.SummaryDisplayArea = Infragistics.Win.UltraWinGrid.SummaryDisplayAreas.None;
            this.ultraGrid.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            this.ultraGrid.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.ultraGrid.DisplayLayout.UseFixedHeaders = true;
            this.ultraGrid.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.ultraGrid.Location = new System.Drawing.Point(7, 3);
            this.ultraGrid.Name = "ultraGrid";
            this.ultraGrid.Size = new System.Drawing.Size(630, 288);
            this.ultraGrid.TabIndex = 2;
            this.ultraGrid.InitializeRow += new Infragistics.Win.UltraWinGrid.InitializeRowEventHandler(this.ultraGrid_InitializeRow);
            this.ultraGrid.InitializeLayout += new Infragistics.Win.UltraWinGrid.InitializeLayoutEventHandler(this.ultraGrid_InitializeLayout);
            this.ultraGrid.DoubleClickRow += new Infragistics.Win.UltraWinGrid.DoubleClickRowEventHandler(this.ultraGrid_DoubleClickRow);
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(641, 294);
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Controls.Add(this.ultraGrid);
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(641, 294);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Controls.Add(this.userPanel);
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(641, 294);
            // 
            // userPanel
            // 
            this.userPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userPanel.BackColor = System.Drawing.Color.White;
            this.userPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.userPanel.Location = new System.Drawing.Point(4, 22);
            this.userPanel.Name = "userPanel";
            this.userPanel.Size = new System.Drawing.Size(633, 269);
            this.userPanel.TabIndex = 0;
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ubOK.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.ubOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ubOK.Location = new System.Drawing.Point(493, 329);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new System.Drawing.Size(75, 23);
            this.ubOK.TabIndex = 12;
            this.ubOK.Text = "&OK";
            this.ubOK.Click += new System.EventHandler(this.ubOK_Click);
            // 
            // ultraToolbarsManager
            // 
            UltraToolbar ultraToolbar1 = new UltraToolbar("utbmDictionary");
            this.ultraToolbarsManager.DesignerFlags = 1;
            this.ultraToolbarsManager.DockWithinContainer = this;
            this.ultraToolbarsManager.LockToolbars = true;
            ButtonTool buttonTool19 = new ButtonTool("btSelectAll");
            ButtonTool buttonTool20 = new ButtonTool("btUnSelectAll");
            ButtonTool buttonTool21 = new ButtonTool("btAdd");
            ButtonTool buttonTool22 = new ButtonTool("btEdit");
            ButtonTool buttonTool23 = new ButtonTool("btDelete");
            ButtonTool buttonTool25 = new ButtonTool("copyTool");
            ButtonTool buttonTool26 = new ButtonTool("refreshTool");
            StateButtonTool stateButtonTool2 = new StateButtonTool("resizeColumnsTool", "");
            ButtonTool buttonTool30 = new ButtonTool("btSaveGridSettings");
            this.ultraToolbarsManager.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.ultraToolbarsManager.ShowFullMenusDelay = 500;
            this.ultraToolbarsManager.ShowQuickCustomizeButton = false;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Text = "utbmDictionary";
            buttonTool19.InstanceProps.IsFirstInGroup = true;
            buttonTool21.InstanceProps.IsFirstInGroup = true;
            buttonTool26.InstanceProps.IsFirstInGroup = true;
            buttonTool30.InstanceProps.IsFirstInGroup = true;
            ultraToolbar1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool19,
            buttonTool20,
            buttonTool21,
            buttonTool22,
            buttonTool23,
            buttonTool25,
            buttonTool26,
            stateButtonTool2,
            buttonTool30});
            this.ultraToolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            this.ultraToolbarsManager.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowDockTop = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            appearance6.Image = ((object)(resources.GetObject("appearance6.Image")));
            buttonTool1.SharedProps.AppearancesSmall.Appearance = appearance6;
            buttonTool1.SharedProps.Caption = "Сохранить настройки списка";
            buttonTool1.SharedProps.CustomizerCaption = "Сохранить настройки списка";
            appearance7.Image = ((object)(resources.GetObject("appearance7.Image")));
            buttonTool2.SharedProps.AppearancesSmall.Appearance = appearance7;
            buttonTool2.SharedProps.Caption = "Выделить все";
            buttonTool2.SharedProps.Enabled = false;
            appearance8.Image = ((object)(resources.GetObject("appearance8.Image")));
            buttonTool3.SharedProps.AppearancesSmall.Appearance = appearance8;
            buttonTool3.SharedProps.Caption = "Снять выделение";
            buttonTool3.SharedProps.Enabled = false;
            appearance9.Image = ((object)(resources.GetObject("appearance9.Image")));
            buttonTool4.SharedProps.AppearancesSmall.Appearance = appearance9;
            buttonTool4.SharedProps.Caption = "Добавить";
            buttonTool4.SharedProps.Enabled = false;
            appearance10.Image = ((object)(resources.GetObject("appearance10.Image")));
            buttonTool5.SharedProps.AppearancesSmall.Appearance = appearance10;
            buttonTool5.SharedProps.Caption = "Удалить";
            buttonTool5.SharedProps.Enabled = false;
            appearance11.Image = ((object)(resources.GetObject("appearance11.Image")));
            buttonTool6.SharedProps.AppearancesSmall.Appearance = appearance11;
            buttonTool6.SharedProps.Caption = "Редактировать";
            buttonTool6.SharedProps.Enabled = false;
            appearance12.Image = global::PelneNo.Properties.Resources.refresh;
            buttonTool7.SharedProps.AppearancesSmall.Appearance = appearance12;
            buttonTool7.SharedProps.Caption = "Обновить с сервера";
            appearance13.Image = global::PelneNo.Properties.Resources.Grid_Column;
            stateButtonTool1.SharedProps.AppearancesSmall.Appearance = appearance13;
            stateButtonTool1.SharedProps.Caption = "Подгонять размеры колонок";
            appearance14.Image = global::PelneNo.Properties.Resources.copy;
            buttonTool8.SharedProps.AppearancesSmall.Appearance = appearance14;
            this.ultraToolbarsManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool1,
            buttonTool2,
            buttonTool3,
            buttonTool4,
            buttonTool5,
            buttonTool6,
            buttonTool7,
            stateButtonTool1,
            buttonTool8});
            this.ultraToolbarsManager.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager_ToolClick);
            // 
            // FormDictionaryContent_Fill_Panel
            // 
            this.FormDictionaryContent_Fill_Panel.Controls.Add(this.cancelButton);
            this.FormDictionaryContent_Fill_Panel.Controls.Add(this.tabsControl);
            this.FormDictionaryContent_Fill_Panel.Controls.Add(this.statusBar);
            this.FormDictionaryContent_Fill_Panel.Controls.Add(this.ubOK);
            this.FormDictionaryContent_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormDictionaryContent_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.FormDictionaryContent_Fill_Panel.Location = new System.Drawing.Point(0, 23);
            this.FormDictionaryContent_Fill_Panel.Name = "FormDictionaryContent_Fill_Panel";
            this.FormDictionaryContent_Fill_Panel.Size = new System.Drawing.Size(657, 381);
            this.FormDictionaryContent_Fill_Panel.TabIndex = 0;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Office2007RibbonButton;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(574, 329);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 13;
            this.cancelButton.Text = "О&тмена";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // tabsControl
            // 
            this.tabsControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabsControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.tabsControl.Controls.Add(this.ultraTabPageControl1);
            this.tabsControl.Controls.Add(this.ultraTabPageControl2);
            this.tabsControl.Location = new System.Drawing.Point(7, 3);
            this.tabsControl.Name = "tabsControl";
            this.tabsControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.tabsControl.Size = new System.Drawing.Size(645, 320);
            this.tabsControl.TabIndex = 10;
            ultraTab4.TabPage = this.ultraTabPageControl1;
            ultraTab4.Text = "Бюджетная классификация";
            ultraTab5.TabPage = this.ultraTabPageControl2;
            ultraTab5.Text = "Дополнительно";
            this.tabsControl.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab4,
            ultraTab5});
            this.tabsControl.ActiveTabChanged += new Infragistics.Win.UltraWinTabControl.ActiveTabChangedEventHandler(this.tabsControl_ActiveTabChanged);
            // 
            // statusBar
            // 
            this.statusBar.Location = new System.Drawing.Point(0, 358);
            this.statusBar.Name = "statusBar";
            statusBarPanel1.Key = "status";
            statusBarPanel1.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            statusBarPanel1.WrapText = Infragistics.Win.DefaultableBoolean.False;
            statusBarPanel2.Key = "progress";
            statusBarPanel2.ProgressBarInfo.Label = "Кэширование";
            statusBarPanel2.ProgressBarInfo.Maximum = 500;
            statusBarPanel2.ProgressBarInfo.SegmentWidth = 1;
            statusBarPanel2.ProgressBarInfo.Value = 50;
            statusBarPanel2.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Progress;
            statusBarPanel2.Width = 300;
            statusBarPanel3.Key = "period";
            statusBarPanel3.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            statusBarPanel3.ToolTipText = "Расчетный период";
            statusBarPanel3.WrapText = Infragistics.Win.DefaultableBoolean.False;
            this.statusBar.Panels.AddRange(new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel[] {
            statusBarPanel1,
            statusBarPanel2,
            statusBarPanel3});
            this.statusBar.Size = new System.Drawing.Size(657, 23);
            this.statusBar.TabIndex = 9;
            this.statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2007;
            // 
            // _FormDictionaryContent_Toolbars_Dock_Area_Left
            // 
            this._FormDictionaryContent_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDictionaryContent_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._FormDictionaryContent_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._FormDictionaryContent_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDictionaryContent_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._FormDictionaryContent_Toolbars_Dock_Area_Left.Name = "_FormDictionaryContent_Toolbars_Dock_Area_Left";
            this._FormDictionaryContent_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 381);
            this._FormDictionaryContent_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _FormDictionaryContent_Toolbars_Dock_Area_Right
            // 
            this._FormDictionaryContent_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDictionaryContent_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._FormDictionaryContent_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._FormDictionaryContent_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDictionaryContent_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(657, 23);
            this._FormDictionaryContent_Toolbars_Dock_Area_Right.Name = "_FormDictionaryContent_Toolbars_Dock_Area_Right";
            this._FormDictionaryContent_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 381);
            this._FormDictionaryContent_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _FormDictionaryContent_Toolbars_Dock_Area_Top
            // 
            this._FormDictionaryContent_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDictionaryContent_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._FormDictionaryContent_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._FormDictionaryContent_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDictionaryContent_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._FormDictionaryContent_Toolbars_Dock_Area_Top.Name = "_FormDictionaryContent_Toolbars_Dock_Area_Top";
            this._FormDictionaryContent_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(657, 23);
            this._FormDictionaryContent_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // _FormDictionaryContent_Toolbars_Dock_Area_Bottom
            // 
            this._FormDictionaryContent_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._FormDictionaryContent_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._FormDictionaryContent_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._FormDictionaryContent_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._FormDictionaryContent_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 404);
            this._FormDictionaryContent_Toolbars_Dock_Area_Bottom.Name = "_FormDictionaryContent_Toolbars_Dock_Area_Bottom";
            this._FormDictionaryContent_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(657, 0);
            this._FormDictionaryContent_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager;
            // 
            // ultraToolTipManager
            // 
            this.ultraToolTipManager.AutoPopDelay = 15000;
            this.ultraToolTipManager.ContainingControl = this;
            this.ultraToolTipManager.ToolTipImage = Infragistics.Win.ToolTipImage.Info;
            this.ultraToolTipManager.ToolTipTitle = "Информация";
            // 
            // FormDictionaryContent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(657, 404);
            this.Controls.Add(this.FormDictionaryContent_Fill_Panel);
            this.Controls.Add(this._FormDictionaryContent_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._FormDictionaryContent_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._FormDictionaryContent_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._FormDictionaryContent_Toolbars_Dock_Area_Bottom);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(665, 400);
            this.Name = "FormDictionaryContent";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDictionaryContent_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormDictionaryContent_KeyDown);
            this.Load += new System.EventHandler(this.FormDictionaryContent_Load);
            this.ultraTabPageControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid)).EndInit();
            this.ultraTabPageControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager)).EndInit();
            this.FormDictionaryContent_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabsControl)).EndInit();
            this.tabsControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private UltraButton ubOK;
        private IContainer components;
        #endregion Designer Generated Code
        private UltraToolbarsManager ultraToolbarsManager;
        private System.Windows.Forms.Panel FormDictionaryContent_Fill_Panel;
        private UltraToolbarsDockArea _FormDictionaryContent_Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea _FormDictionaryContent_Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea _FormDictionaryContent_Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea _FormDictionaryContent_Toolbars_Dock_Area_Bottom;
        private UltraStatusBar statusBar;
        private UltraTabControl tabsControl;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private UltraTabPageControl ultraTabPageControl1;
        private UltraGrid ultraGrid;
        private UltraTabPageControl ultraTabPageControl2;
        private UltraButton cancelButton;
        private System.Windows.Forms.Panel userPanel;
        private UltraToolTipManager ultraToolTipManager;
    }
}
