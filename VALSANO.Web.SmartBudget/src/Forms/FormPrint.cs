/*
 * Shows HTML in an embedded browser and lets the user print it, set up the page, save it to a file
 * or close the window from a toolbar. The constructor used fixes the mode. The register
 * constructor stores document links and Load starts a background worker that asks the web service
 * for the register report and unpacks it. The completion handler then passes the HTML to ShowHtml.
 * The HTML constructor keeps the text and Load shows it at once. ShowHtml enables printing,
 * Navigated resizes the window to the page, and closing disposes the browser and saves the window
 * bounds.
 */
using System;
using System.Deployment.Application;
using System.IO;
using System.Text;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.Forms
{
    /// <summary>
    /// Print window with two modes: it either fetches a payment order register from the web service
    /// by document links, or shows HTML passed in directly.
    /// </summary>
    public class FormPrint : BaseMDIChildForm
    {
        /// <summary>
        /// Chosen once by the constructor; FormPrint_Load switches on it to pick the fetch path or
        /// the direct display path.
        /// </summary>
        private enum PrintMode
        {
            PrintReestr = 0,
            PrintHtml = 1,
        }

        private readonly PrintMode m_mode;
        /// <summary>
        /// Only set in register mode; passed unchanged to CreateReestrReport.
        /// </summary>
        private readonly string[] m_docLinks;
        /// <summary>
        /// Null in HTML mode, because only the register constructor creates it.
        /// </summary>
        private readonly StatusBarManager m_statusmanager;
        private readonly bool m_preSave;
        /// <summary>
        /// Holds the HTML on display, and SaveHtml writes it out. In register mode it stays ""
        /// until the report arrives, so saving earlier writes an empty file.
        /// </summary>
        private string m_htmlCode = "";

        private System.ComponentModel.IContainer components;
        private Infragistics.Win.UltraWinStatusBar.UltraStatusBar statusBar;
        private WebBrowser webBrowser;
        private System.ComponentModel.BackgroundWorker bwGetReport;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager utm;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea Toolbars_Dock_Area_Bottom;

        /// <summary>
        /// Register mode: the status bar manager exists only here, so the HTML constructor must
        /// never reach code that uses m_statusmanager.
        /// </summary>
        public FormPrint(String[] links)
        {
            InitializeComponent();
            // Restores the saved window bounds; FormClosing stores them again with SaveBounds.
            LoadBounds();

            m_docLinks = links;
            m_mode = PrintMode.PrintReestr;
            // IsBusy is handed over as a method group, so the manager can ask at any time whether
            // the worker is still running.
            m_statusmanager = new StatusBarManager(statusBar, IsBusy);
        }

        /// <summary>
        /// HTML mode without pre-saving, so the text goes straight into DocumentText.
        /// </summary>
        public FormPrint(string text) : this(text, false) { }

        /// <summary>
        /// HTML mode: with preSave the HTML is first written to protocol.html in the protocols
        /// folder and loaded from that file instead of from memory.
        /// </summary>
        public FormPrint(string text, bool preSave) : base(true)
        {
            InitializeComponent();
            m_preSave = preSave;
            // The window has no MDI parent here, so webBrowser_Navigated finds the main form
            // through Application.OpenForms instead.
            MdiParent = null;
            LoadBounds();
            m_htmlCode = text;
            m_mode = PrintMode.PrintHtml;
            // Hidden because HTML mode has no status bar manager to drive it.
            statusBar.Visible = false;
        }

        private void FormPrint_Load(object sender, EventArgs e)
        {
            // Printing stays disabled until ShowHtml has loaded content, so the user cannot print
            // an empty page while the register is loading.
            utm.Tools["printTool"].SharedProps.Enabled = false;
            switch (m_mode)
            {
                case PrintMode.PrintReestr:
                    ClientLogger.Debug("Открытие формы реестра");
                    // The worker is started before the progress display; both run on the UI
                    // thread, so completion cannot arrive in between.
                    bwGetReport.RunWorkerAsync();
                    m_statusmanager.StartProgress("Загрузка реестра для печати", false);
                    break;
                case PrintMode.PrintHtml:
                    ShowHtml(m_htmlCode);
                    break;
            }
        }

        /// <summary>
        /// Returns false once the status bar is null or disposed, even if the worker is still
        /// running; otherwise it returns the worker's own IsBusy.
        /// </summary>
        private bool IsBusy()
        {
            return statusBar != null && !statusBar.IsDisposed && bwGetReport.IsBusy;
        }

        /// <summary>
        /// Runs on the worker thread, so it touches no controls and passes every outcome, including
        /// exceptions, back through e.Result for the completed handler.
        /// </summary>
        private void bwGetReport_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                ClientLogger.Debug("Получаем реестр через web-сервис");

                var result = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                // If the service cannot be obtained, the wrapper result itself carries the error
                // to the completion handler, which shows it through ShowErrMsg.
                if (!result.S)
                {
                    e.Result = result;
                    return;
                }
                
                var getResultObject = result.Service.CreateReestrReport(SmartClientSettings.ConnectionString, m_docLinks);
                if (getResultObject.S)
                {
                    var gr = (ServerQueryResult)getResultObject;
                    // The service returns the report as packed bytes; D is replaced in place with
                    // the unpacked HTML string that ShowHtml expects.
                    gr.D = Misc.UnPackData<string>(gr.D as Byte[]);
                }
                else
                {
                    // On a service error D is left as it is; the result still goes to e.Result, so
                    // the completion handler reports the error.
                    ClientLogger.Error(string.Format("Ошибка на сервисе при печати реестра платежных поручений : {0}", getResultObject.L));
                }

                e.Result = getResultObject;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка создания отчета реестра. ", ex);
                // The exception is wrapped in a result object rather than rethrown. A
                // BackgroundWorker that ends with e.Error set throws when e.Result is read, so
                // this keeps one error path in the completion handler.
                e.Result = ServiceWrapper.GetResultObject(null, ex);
            }
        }

        /// <summary>
        /// ShowErrMsg returns true when the result carries an error and has shown it, in which case
        /// nothing is displayed.
        /// </summary>
        private void bwGetReport_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            var getResultObject = (ServerResult)e.Result;
            if (CommonUtils.ShowErrMsg(getResultObject, "Ошибка получения документов в виде реестра. "))
                return;

            ClientLogger.Debug("Выводим полученный отчет");
            // This is reached only on success, where DoWork has already replaced D with the
            // unpacked string.
            m_htmlCode = ((ServerQueryResult)getResultObject).D as string;
            ShowHtml(m_htmlCode);
        }

        private void ShowHtml(string html)
        {
            StreamWriter sw = null;
            try
            {
                if (m_preSave)
                {
                    // The file name is fixed, so each preview overwrites the previous
                    // protocol.html.
                    var file = string.Format("{0}\\protocol.html", Service.Mapper.ProtocolsPath);
                    // Written in the system ANSI code page (Encoding.Default), while SaveHtml
                    // always uses windows-1251. The two files match only when the system code page
                    // is 1251.
                    sw = new StreamWriter(file, false, System.Text.Encoding.Default);
                    sw.Write(html);
                    // The writer is closed before Navigate so the browser reads the complete file.
                    // The finally block disposes it again only if an exception left it open, and
                    // disposing a StreamWriter twice is harmless.
                    sw.Close();
                    sw.Dispose();
                    webBrowser.Navigate(string.Format("file://{0}", file));
                }
                else
                    webBrowser.DocumentText = html;
                // Document can still be null right after setting DocumentText or Navigate, in
                // which case the click handler is not attached.
                if (webBrowser.Document != null)
                    webBrowser.Document.Click += Document_Click;
                // Enabled as soon as the content is assigned, not when the browser has finished
                // rendering it.
                utm.Tools["printTool"].SharedProps.Enabled = true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка инициализации webBrowser полученным значением. ", ex);
                MessageBox.Show("Ошибка просмотра документа.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Dispose();
                }
            }
        }

        /// <summary>
        /// Stops clicks in the page from bubbling, while ReturnValue true leaves the default action
        /// in place.
        /// </summary>
        private static void Document_Click(object sender, HtmlElementEventArgs e)
        {
            e.BubbleEvent = false;
            e.ReturnValue = true;
        }

        private void ultraToolbarsManager_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            // The keys match the tools registered in InitializeComponent. pageSetupTool is the
            // item inside the print popup menu, and clicking the print button itself gives
            // printTool.
            switch (e.Tool.Key)
            {
                case "printTool":
                    try
                    {
                        ClientLogger.Debug("Печатаем реестр документов");
                        webBrowser.ShowPrintDialog();
                    }
                    catch (Exception ex)
                    {
                        ClientLogger.Error("Ошибка печати документов в виде реестра. ", ex);
                        MessageBox.Show("Ошибка печати реестра.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                case "pageSetupTool":
                    try
                    {
                        ClientLogger.Debug("Настраиваем параметры страницы");
                        webBrowser.ShowPageSetupDialog();
                    }
                    catch (Exception ex)
                    {
                        ClientLogger.Error("Ошибка настройки параметров страницы. ", ex);
                        MessageBox.Show("Ошибка настройки параметров страницы.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                case "exitTool":
                    Close();
                    break;
                case "saveTool":
                    SaveHtml();
                    break;
            }
        }

        private void SaveHtml()
        {
            try
            {
                var sfile = new SaveFileDialog { Filter = "HTML протокол|*.html", FileName = "protocol.html"};
                if (sfile.ShowDialog() != DialogResult.OK)
                    return;
                // The dialog creates or truncates the chosen file and returns a writable stream to
                // it.
                var stream = sfile.OpenFile();
                // The HTML shown: the text passed in, or in register mode the fetched report.
                var buff = Encoding.GetEncoding("windows-1251").GetBytes(m_htmlCode);
                stream.Write(buff, 0, buff.Length);
                stream.Close();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка сохранения протокола. ", ex);
                MessageBox.Show(string.Format("Ошибка сохранения документа. {0}", ex.Message), "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Grows the window by the part of the page that is scrolled out of view, capped at the
        /// main form's client area; a 400 wide client showing a 600 wide page becomes 200 wider.
        /// </summary>
        private void webBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Width and Height are the outer form size, so only the overflow of the page body
            // beyond its visible area is added.
            var docWidth = Width + (webBrowser.Document.Body.ScrollRectangle.Width - webBrowser.Document.Body.ClientRectangle.Width);
            var docHeight = Height + (webBrowser.Document.Body.ScrollRectangle.Height - webBrowser.Document.Body.ClientRectangle.Height);
            // With MdiParent cleared in HTML mode, the main form is looked up by name among open
            // forms.
            var mainForm = (MdiParent ?? Application.OpenForms["FormMain"]);
            var cHeight = mainForm.ClientSize.Height;
            if (mainForm.Menu != null)
                cHeight -= mainForm.MainMenuStrip.Height;
            Height = docHeight > cHeight ? mainForm.ClientRectangle.Height : docHeight;
            Width = docWidth > mainForm.ClientRectangle.Width ? mainForm.ClientRectangle.Width : docWidth;
        }

        /// <summary>
        /// Unhooks the completion handler so a report that arrives after closing does not touch the
        /// disposed browser.
        /// </summary>
        private void FormReestrPrint_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The browser is disposed here, before the base form tears down its controls.
            if (webBrowser != null && !webBrowser.IsDisposed)
                webBrowser.Dispose();
            bwGetReport.RunWorkerCompleted -= bwGetReport_RunWorkerCompleted;
            // Pairs with LoadBounds in the constructors, so the next FormPrint opens with these
            // bounds.
            SaveBounds();
        }

        private void FormPrint_KeyPress(object sender, KeyPressEventArgs e)
        {
            // KeyPreview is set in InitializeComponent, so the form sees Escape before the focused
            // control does.
            if (e.KeyChar == (char)Keys.Escape)
                Close();
        }

        /// <summary>
        /// components owns the toolbars manager, which was created with it; the controls are
        /// disposed by the base form through its Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the status bar, browser, worker, toolbars manager and dock areas, and wires up
        /// every event handler the form uses. Each toolbar button is declared twice under one key:
        /// once as an instance on mainToolbar and once as a root tool in utm.Tools, whose
        /// SharedProps supply the caption and image. The key is what links the two. Navigation and
        /// the browser's context menu and shortcuts are switched off.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var statusPanel = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            var progressPanel = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            var periodPanel = new Infragistics.Win.UltraWinStatusBar.UltraStatusPanel();
            var mainToolbar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("mainToolbar");
            var saveToolbarTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("saveTool");
            var printToolbarTool = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("printTool");
            var exitToolbarTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("exitTool");
            var exitTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("exitTool");
            var exitAppearance = new Infragistics.Win.Appearance();
            var printTool = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("printTool");
            var printAppearance = new Infragistics.Win.Appearance();
            var pageSetupMenuTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("pageSetupTool");
            var pageSetupTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("pageSetupTool");
            var saveTool = new Infragistics.Win.UltraWinToolbars.ButtonTool("saveTool");
            var saveAppearance = new Infragistics.Win.Appearance();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPrint));
            statusBar = new Infragistics.Win.UltraWinStatusBar.UltraStatusBar();
            webBrowser = new WebBrowser();
            bwGetReport = new System.ComponentModel.BackgroundWorker();
            utm = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(components);
            Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            ((System.ComponentModel.ISupportInitialize)utm).BeginInit();
            SuspendLayout();
            // 
            // statusBar
            // 
            statusBar.Location = new System.Drawing.Point(0, 436);
            statusBar.Name = "statusBar";
            statusPanel.Key = "status";
            statusPanel.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            statusPanel.WrapText = Infragistics.Win.DefaultableBoolean.False;
            progressPanel.Key = "progress";
            progressPanel.ProgressBarInfo.Label = "Кэширование";
            progressPanel.ProgressBarInfo.Maximum = 500;
            progressPanel.ProgressBarInfo.Value = 50;
            progressPanel.Style = Infragistics.Win.UltraWinStatusBar.PanelStyle.Progress;
            progressPanel.Width = 300;
            periodPanel.Key = "period";
            periodPanel.SizingMode = Infragistics.Win.UltraWinStatusBar.PanelSizingMode.Automatic;
            periodPanel.ToolTipText = "Расчетный период";
            periodPanel.WrapText = Infragistics.Win.DefaultableBoolean.False;
            statusBar.Panels.AddRange(new[] { statusPanel, progressPanel, periodPanel });
            statusBar.Size = new System.Drawing.Size(493, 23);
            statusBar.TabIndex = 9;
            statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2003;
            // 
            // webBrowser
            // 
            webBrowser.AllowNavigation = false;
            webBrowser.AllowWebBrowserDrop = false;
            webBrowser.Dock = DockStyle.Fill;
            webBrowser.IsWebBrowserContextMenuEnabled = false;
            webBrowser.Location = new System.Drawing.Point(0, 28);
            webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            webBrowser.Name = "webBrowser";
            webBrowser.Size = new System.Drawing.Size(493, 408);
            webBrowser.TabIndex = 10;
            webBrowser.WebBrowserShortcutsEnabled = false;
            webBrowser.Navigated += webBrowser_Navigated;
            // 
            // bwGetReport
            // 
            bwGetReport.DoWork += bwGetReport_DoWork;
            bwGetReport.RunWorkerCompleted += bwGetReport_RunWorkerCompleted;
            // 
            // utm
            // 
            utm.DesignerFlags = 1;
            utm.DockWithinContainer = this;
            utm.DockWithinContainerBaseType = typeof(BaseMDIChildForm);
            utm.LockToolbars = true;
            utm.ShowFullMenusDelay = 500;
            utm.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2003;
            mainToolbar.DockedColumn = 0;
            mainToolbar.DockedRow = 0;
            exitToolbarTool.InstanceProps.IsFirstInGroup = true;
            mainToolbar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] { saveToolbarTool, printToolbarTool, exitToolbarTool });
            mainToolbar.Settings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Settings.AllowDockBottom = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Settings.AllowDockLeft = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Settings.AllowDockRight = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Settings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Settings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            mainToolbar.Text = "mainToolbar";
            utm.Toolbars.AddRange(new[] { mainToolbar });
            exitAppearance.Image = resources.GetObject("appearance1.Image");
            exitTool.SharedProps.AppearancesSmall.Appearance = exitAppearance;
            exitTool.SharedProps.Caption = "Выход";
            printTool.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Segmented;
            printAppearance.Image = resources.GetObject("appearance2.Image");
            printTool.SharedProps.AppearancesSmall.Appearance = printAppearance;
            printTool.SharedProps.Caption = "Печать";
            printTool.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] { pageSetupMenuTool });
            pageSetupTool.SharedProps.Caption = "Параметры страницы";
            saveAppearance.Image = resources.GetObject("appearance13.Image");
            saveTool.SharedProps.AppearancesSmall.Appearance = saveAppearance;
            saveTool.SharedProps.Caption = "Сохранить";
            utm.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] { exitTool, printTool, pageSetupTool, saveTool });
            utm.ToolClick += ultraToolbarsManager_ToolClick;
            // 
            // Toolbars_Dock_Area_Left
            // 
            Toolbars_Dock_Area_Left.AccessibleRole = AccessibleRole.Grouping;
            Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(229, 229, 215);
            Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 28);
            Toolbars_Dock_Area_Left.Name = "Toolbars_Dock_Area_Left";
            Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 408);
            Toolbars_Dock_Area_Left.ToolbarsManager = utm;
            // 
            // Toolbars_Dock_Area_Right
            // 
            Toolbars_Dock_Area_Right.AccessibleRole = AccessibleRole.Grouping;
            Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(229, 229, 215);
            Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(493, 28);
            Toolbars_Dock_Area_Right.Name = "Toolbars_Dock_Area_Right";
            Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 408);
            Toolbars_Dock_Area_Right.ToolbarsManager = utm;
            // 
            // Toolbars_Dock_Area_Top
            // 
            Toolbars_Dock_Area_Top.AccessibleRole = AccessibleRole.Grouping;
            Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(229, 229, 215);
            Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            Toolbars_Dock_Area_Top.Name = "Toolbars_Dock_Area_Top";
            Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(493, 28);
            Toolbars_Dock_Area_Top.ToolbarsManager = utm;
            // 
            // Toolbars_Dock_Area_Bottom
            // 
            Toolbars_Dock_Area_Bottom.AccessibleRole = AccessibleRole.Grouping;
            Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(229, 229, 215);
            Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 436);
            Toolbars_Dock_Area_Bottom.Name = "Toolbars_Dock_Area_Bottom";
            Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(493, 0);
            Toolbars_Dock_Area_Bottom.ToolbarsManager = utm;
            // 
            // FormPrint
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(493, 459);
            Controls.Add(webBrowser);
            Controls.Add(Toolbars_Dock_Area_Left);
            Controls.Add(Toolbars_Dock_Area_Right);
            Controls.Add(Toolbars_Dock_Area_Top);
            Controls.Add(Toolbars_Dock_Area_Bottom);
            Controls.Add(statusBar);
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            KeyPreview = true;
            MinimumSize = new System.Drawing.Size(300, 200);
            Name = "FormPrint";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Протокол";
            Load += FormPrint_Load;
            KeyPress += FormPrint_KeyPress;
            FormClosing += FormReestrPrint_FormClosing;
            ((System.ComponentModel.ISupportInitialize)utm).EndInit();
            ResumeLayout(false);
        }
    }
}
