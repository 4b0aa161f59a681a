/*
 * Shows the documents of one object code under one navigator link in a grid, and opens, deletes
 * and uploads them. The constructor stores the code and link. The Load handler first loads the
 * list schema synchronously; if that fails, it closes the window and skips the rest. Otherwise it
 * starts the toolbar load and the list load, both asynchronous. LoadList keeps a single
 * DocumentList for the window and either binds the result at once or waits for ListLoaded, which
 * calls BindList. BindList binds the grid and then adds documents found only in the local cache.
 * The m_loading flag is shared by LoadList, BindList and OnDocumentListChanged so that change
 * events arriving during a load do not queue further reloads. Toolbar tools run plugins, whose
 * named arguments are answered by ArgResolver.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinToolbars;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.PelneNo;
using PelneNo.Services;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;
using ListSchema = VALSANO.Web.SmartBudget.Classes.DocumentSchema;
using DocSchema = VALSANO.Web.SmartBudget.DocumentClasses.DocumentSchema;
using Document = VALSANO.Web.SmartBudget.DocumentClasses.Document;
using InitialDocument = VALSANO.Web.SmartBudget.DocumentClasses.InitialDocument;
using SchemaBuilder = VALSANO.Web.SmartBudget.DocumentClasses.SchemaBuilder;
using ObjectManager = VALSANO.Web.SmartBudget.PelneNo.ObjectManager;
using IManagableObject = VALSANO.Web.SmartBudget.PelneNo.IManagableObject;
using NewObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;
using ToolBarManager = VALSANO.Web.SmartBudget.Classes.ToolBarManager;
using GridUtilities = VALSANO.Web.SmartBudget.Classes.GridUtilities;
using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;
using Utils = VALSANO.Web.SmartBudget.PelneNo.Utils;

#endregion

namespace VALSANO.Web.SmartBudget.Forms
{
    /// <summary>
    /// List window of a navigator object: the documents of one object code and navigator link in a
    /// grid, the server's list toolbar whose tools run plugins, and the document windows opened
    /// from it (FormDocument; FormEdit for the dictionaries of the older classes).
    /// </summary>
    public class FormDocumentList : BaseMDIChildForm
    {
        private IContainer components;
        private UltraGrid grid;
        private UltraToolbarsManager utm;
        private UltraToolbarsDockArea Toolbars_Dock_Area_Left;
        private UltraToolbarsDockArea Toolbars_Dock_Area_Right;
        private UltraToolbarsDockArea Toolbars_Dock_Area_Top;
        private UltraToolbarsDockArea Toolbars_Dock_Area_Bottom;
        internal UltraStatusBar statusBar;

        /// <summary>
        /// Set once in the constructor; it keys the schema loads, the saved grid layout and bounds,
        /// and the local cache file names (code#link.xml).
        /// </summary>
        private readonly string m_objCode;
        private readonly string m_navLink;
        private ListSchema m_listSchema;
        /// <summary>
        /// Filled by GetDocSchema after its first successful load and reused from then on; a failed
        /// load leaves it null, so the next call tries again.
        /// </summary>
        private DocSchema m_docSchema;
        /// <summary>
        /// Created by the first LoadList call that succeeds; later calls reuse the same object and
        /// only change its forced-download flag.
        /// </summary>
        private DocumentList m_docList;
        private StatusBarManager m_statusManager;
        /// <summary>
        /// True from the start of LoadList until BindList finishes, or until LoadList fails to get
        /// a manager; OnDocumentListChanged ignores events while it is set.
        /// </summary>
        private bool m_loading;

        public string ObjectCode => m_objCode;
        public string NavigatorLink => m_navLink;
        public ListSchema Schema => m_listSchema;
        public DocumentList DocumentList => m_docList;
        public UltraGrid Grid => grid;

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel keys are the StatusBarManager constants; BindList finds the status panel by
        /// STATUS_KEY, so renaming a key breaks the document count display.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            UltraStatusPanel panelImage = new UltraStatusPanel();
            UltraStatusPanel panelStatus = new UltraStatusPanel();
            UltraStatusPanel panelProgress = new UltraStatusPanel();
            UltraStatusPanel panelPeriod = new UltraStatusPanel();
            UltraToolbar ultraToolbar1 = new UltraToolbar("UltraToolbar1");
            grid = new UltraGrid();
            statusBar = new UltraStatusBar();
            utm = new UltraToolbarsManager(components);
            Toolbars_Dock_Area_Left = new UltraToolbarsDockArea();
            Toolbars_Dock_Area_Right = new UltraToolbarsDockArea();
            Toolbars_Dock_Area_Top = new UltraToolbarsDockArea();
            Toolbars_Dock_Area_Bottom = new UltraToolbarsDockArea();
            ((ISupportInitialize)grid).BeginInit();
            ((ISupportInitialize)utm).BeginInit();
            SuspendLayout();
            // 
            // grid
            // 
            grid.Dock = DockStyle.Fill;
            grid.Location = new Point(0, 20);
            grid.Name = "grid";
            grid.Size = new Size(792, 423);
            grid.TabIndex = 0;
            grid.DoubleClickRow += grid_DoubleClickRow;
            // 
            // statusBar
            // 
            statusBar.Location = new Point(0, 443);
            statusBar.Name = "statusBar";
            panelImage.Key = StatusBarManager.IMAGE_KEY;
            panelImage.Visible = false;
            panelImage.Width = 20;
            panelStatus.Key = StatusBarManager.STATUS_KEY;
            panelStatus.SizingMode = PanelSizingMode.Spring;
            panelProgress.Key = StatusBarManager.PROGRESS_KEY;
            panelProgress.ProgressBarInfo.Maximum = 500;
            panelProgress.Style = PanelStyle.Progress;
            panelProgress.Width = 300;
            panelPeriod.Key = StatusBarManager.PERIOD_KEY;
            panelPeriod.SizingMode = PanelSizingMode.Spring;
            panelPeriod.ToolTipText = "Расчетный период";
            panelPeriod.WrapText = Infragistics.Win.DefaultableBoolean.False;
            statusBar.Panels.AddRange(new UltraStatusPanel[] { panelImage, panelStatus, panelProgress, panelPeriod });
            statusBar.Size = new Size(792, 23);
            statusBar.TabIndex = 1;
            statusBar.ViewStyle = Infragistics.Win.UltraWinStatusBar.ViewStyle.Office2003;
            // 
            // utm
            // 
            utm.DesignerFlags = 1;
            utm.DockWithinContainer = this;
            utm.LockToolbars = true;
            utm.RuntimeCustomizationOptions = RuntimeCustomizationOptions.None;
            utm.ShowQuickCustomizeButton = false;
            utm.Style = ToolbarStyle.Office2003;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Text = "Список документов";
            utm.Toolbars.AddRange(new UltraToolbar[] { ultraToolbar1 });
            utm.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
            utm.ToolClick += utm_ToolClick;
            // 
            // Toolbars_Dock_Area_*
            // 
            Toolbars_Dock_Area_Left.DockedPosition = DockedPosition.Left;
            Toolbars_Dock_Area_Left.Name = "Toolbars_Dock_Area_Left";
            Toolbars_Dock_Area_Left.ToolbarsManager = utm;
            Toolbars_Dock_Area_Right.DockedPosition = DockedPosition.Right;
            Toolbars_Dock_Area_Right.Name = "Toolbars_Dock_Area_Right";
            Toolbars_Dock_Area_Right.ToolbarsManager = utm;
            Toolbars_Dock_Area_Top.DockedPosition = DockedPosition.Top;
            Toolbars_Dock_Area_Top.Name = "Toolbars_Dock_Area_Top";
            Toolbars_Dock_Area_Top.Size = new Size(792, 20);
            Toolbars_Dock_Area_Top.ToolbarsManager = utm;
            Toolbars_Dock_Area_Bottom.DockedPosition = DockedPosition.Bottom;
            Toolbars_Dock_Area_Bottom.Name = "Toolbars_Dock_Area_Bottom";
            Toolbars_Dock_Area_Bottom.ToolbarsManager = utm;
            // 
            // FormDocumentList
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(792, 466);
            Controls.Add(grid);
            Controls.Add(Toolbars_Dock_Area_Left);
            Controls.Add(Toolbars_Dock_Area_Right);
            Controls.Add(Toolbars_Dock_Area_Top);
            Controls.Add(Toolbars_Dock_Area_Bottom);
            Controls.Add(statusBar);
            KeyPreview = true;
            Name = "FormDocumentList";
            Text = "FormDocumentList";
            Load += FormDocumentList_Load;
            FormClosing += FormDocumentList_FormClosing;
            ((ISupportInitialize)grid).EndInit();
            ((ISupportInitialize)utm).EndInit();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The list of an object code in a navigator context (the leaf's link).
        /// </summary>
        public FormDocumentList(string objCode, string navLink)
        {
            InitializeComponent();
            m_objCode = objCode;
            m_navLink = navLink;
            LoadPosition(objCode);
        }

        private void FormDocumentList_Load(object sender, EventArgs e)
        {
            // The status manager is created here rather than in the constructor, and the
            // asynchronous branch of LoadList uses it without a null check, so that branch needs
            // Load to have run first.
            m_statusManager = new StatusBarManager(statusBar, null);
            StatusBarManager.SetStatusBarInfo(statusBar, true, true);
            LoadBounds(m_objCode);
            GridUtilities.LocalizeUltraGridStrings();

            // Close is posted with BeginInvoke, so it runs after this Load handler returns; the
            // toolbar and the list are never loaded, and m_docList stays null.
            if (!LoadSchema())
            {
                BeginInvoke(new MethodInvoker(Close));
                return;
            }
            Text = m_listSchema.ObjectProperties.Name;
            LoadToolbar();
            // The first load goes to the server only when the RefreshDocumentList setting asks for
            // it; otherwise the cache is used.
            LoadList(SmartClientSettings.RefreshDocumentList, true);
        }

        private void FormDocumentList_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detaching here stops a later list change from queueing RefreshList on a window that
            // is closing.
            if (m_docList != null)
            {
                m_docList.DocumentListChanged -= OnDocumentListChanged;
            }
            SaveGridLayout();
            SaveBounds(m_objCode);
        }

        /// <summary>
        /// Column widths and order, where SetColumnSettings reads them when the list is bound;
        /// a grid never bound has none to save.
        /// </summary>
        private void SaveGridLayout()
        {
            if (grid.DataSource != null)
            {
                GridSettings.SaveGridSettings(grid, m_objCode);
            }
        }

        #region Загрузка

        /// <summary>
        /// The list's schema (the older classes, as DocumentList takes it), loaded synchronously.
        /// </summary>
        private bool LoadSchema()
        {
            // PrepareSchema may return null; that case, a missing manager and missing object
            // properties all lead to the same error message and a false result.
            m_listSchema = ListSchema.PrepareSchema(m_objCode, SmartClientSettings.ForceDocumentSchema);
            ObjectManager manager = m_listSchema == null ? null : ObjectManager.PrepareManager(m_listSchema);
            if (manager == null || manager.GetManagedObject() == null || m_listSchema.ObjectProperties == null)
            {
                Utils.ShowErrMsg(m_listSchema, "Ошибка загрузки схемы документа. ");
                return false;
            }
            return true;
        }

        private void LoadToolbar()
        {
            // If no manager is prepared, the window keeps only the designer's empty toolbar.
            ToolBarManager toolBarManager = ToolBarManager.PrepareToolBarManager(m_objCode, false, m_navLink);
            NewObjectManager manager = NewObjectManager.PrepareManager(toolBarManager);
            if (manager == null)
            {
                return;
            }
            manager.Loaded += ToolbarLoaded;
            manager.LoadAsync();
        }

        private void ToolbarLoaded(ILoadResult managed, object data)
        {
            ToolBarManager toolBarManager = managed as ToolBarManager;
            // The load may finish after the window has closed, so a disposed form is skipped
            // rather than touched.
            if (toolBarManager == null || IsDisposed)
            {
                return;
            }
            // The server's tools are built against the list schema's access rights, so tools the
            // user may not use are handled by BuildToolBar.
            toolBarManager.BuildToolBar(utm, m_listSchema.ObjectAccess);
            // When this toolbar is merged into the MDI parent's toolbar, the merge is refreshed so
            // that the parent shows the newly built tools.
            if (utm.MdiMergeable && utm.MdiParentManager != null)
            {
                utm.RefreshMerge();
            }
        }

        /// <summary>
        /// (Re)reads the list into the grid: from the server when force is set (or nothing is
        /// cached), else from the cache; documents saved locally are added to it.
        /// </summary>
        /// <returns>false when the load could not start or (synchronously) failed</returns>
        public bool LoadList(bool force, bool async)
        {
            // Every exit must clear m_loading and end the grid update: the no-manager path below
            // does it directly, and every other path goes through BindList.
            m_loading = true;
            grid.BeginUpdate();
            // One DocumentList per window: the documents opened from it keep it as their list.
            if (m_docList == null)
            {
                m_docList = DocumentList.PrepareDocumentList(m_listSchema, m_navLink, grid, force);
                if (m_docList != null)
                {
                    m_docList.DocumentListChanged += OnDocumentListChanged;
                }
            }
            else
            {
                // Only the forced flag changes on the reused list, so a refresh with force false
                // reads the cache.
                m_docList.ManagerParams.isDownloadForced = force;
            }
            ObjectManager manager = m_docList == null ? null : ObjectManager.PrepareManager(m_docList);
            if (manager == null)
            {
                grid.EndUpdate();
                m_loading = false;
                return false;
            }
            if (!async)
            {
                // In the synchronous path, the managed object is bound at once and BindList's
                // result is returned.
                return BindList(manager.GetManagedObject());
            }
            m_statusManager.ShowProgress = true;
            m_statusManager.StartProgress("Загрузка списка документов", true, false);
            manager.ObjectRecieved += ListLoaded;
            manager.GetManagedAsync();
            // True here only means the load has started; failures are reported later by BindList.
            return true;
        }

        /// <summary>
        /// Same as the refresh command: reads the list again, from the server unless offline.
        /// </summary>
        public void RefreshList()
        {
            // While offline, force is false, so the list is read from the cache.
            LoadList(!ObjectManager.IsOffline, true);
        }

        private void ListLoaded(IManagableObject managed, object data)
        {
            BindList(data);
        }

        private bool BindList(object data)
        {
            // The null check covers a synchronous LoadList that runs before Load has created the
            // status manager.
            if (m_statusManager != null)
            {
                m_statusManager.ShowProgress = false;
            }
            try
            {
                // A null result means the load failed; the error is shown only while the window
                // still exists.
                if (data == null || IsDisposed)
                {
                    grid.EndUpdate();
                    if (!IsDisposed)
                    {
                        Utils.ShowErrMsg(m_docList, "Ошибка загрузки списка документов. ");
                    }
                    return false;
                }
                // The binding reloads the saved layout, so the widths set since are saved first.
                SaveGridLayout();
                m_docList.BindGrid();
                AddLocalDocuments();
                // The count is taken after AddLocalDocuments, so it includes rows for documents
                // saved only locally.
                statusBar.Panels[StatusBarManager.STATUS_KEY].Text = string.Format("Документов: {0}", grid.Rows.Count);
                return true;
            }
            finally
            {
                // Cleared in finally so that an exception from BindGrid or from the local rows
                // does not leave later change events ignored forever.
                m_loading = false;
            }
        }

        /// <summary>
        /// Documents of the newer classes saved to the local cache (LOCALDOCS\code#link.xml,
        /// negative links for the ones not yet on the server) join the list as rows.
        /// </summary>
        private void AddLocalDocuments()
        {
            // Dictionaries and primary documents get no local rows here.
            if (m_docList.IsDictionary || m_listSchema.IsPrimaryDocumentSchema)
            {
                return;
            }
            // For example, with code ORD the pattern is ORD#*.xml, and a file ORD#-3.xml gives the
            // name ORD#-3 and the link -3, everything after the first '#'.
            string[] files = Directory.GetFiles(Mapper.LocalDocsPath, m_objCode + "#*.xml");
            // The newer schema is loaded only when at least one cached file exists.
            if (files.Length == 0 || GetDocSchema() == null)
            {
                return;
            }
            foreach (string file in files)
            {
                string name = Path.GetFileNameWithoutExtension(file);
                string link = name.Substring(name.IndexOf('#') + 1);
                // Each file is handled on its own: a failing file is logged and the remaining
                // files are still added.
                try
                {
                    Document doc = new Document(m_docSchema, link, m_docList);
                    DataSet values = NewObjectManager.LoadCached(doc) as DataSet;
                    // A file whose cached values do not load as a DataSet is skipped without a
                    // message.
                    if (values == null)
                    {
                        continue;
                    }
                    doc.ReplaceValues(values);
                    m_docList.AddLocalDocument(doc);
                }
                catch (Exception ex)
                {
                    ClientLogger.Error(string.Format("Ошибка загрузки документа [{0}] в список", link), ex);
                }
            }
        }

        /// <summary>
        /// A document added to the list (saved locally or to the server) makes the list read
        /// again, from the server unless offline, so server links and local rows are current.
        /// </summary>
        private void OnDocumentListChanged()
        {
            if (m_loading || IsDisposed)
            {
                return;
            }
            // Setting the flag before posting means a burst of change events queues only one
            // RefreshList; LoadList sets it again and BindList clears it.
            m_loading = true;
            // BeginInvoke runs the refresh later on the UI thread, outside the code that raised
            // the change event.
            BeginInvoke(new MethodInvoker(RefreshList));
        }

        #endregion

        #region Документы

        /// <summary>
        /// The schema of the newer document classes for this code (FormDocument takes it).
        /// </summary>
        public DocSchema GetDocSchema()
        {
            if (m_docSchema != null)
            {
                return m_docSchema;
            }
            DocSchema schema = SchemaBuilder.CreateSchema(m_objCode);
            NewObjectManager manager = NewObjectManager.PrepareManager(schema);
            // On failure nothing is cached, so each caller sees null and gets the error message
            // again.
            if (manager == null || manager.Load() == null)
            {
                CommonUtils.ShowErrMsg(schema, "Ошибка загрузки схемы документа. ");
                return null;
            }
            m_docSchema = schema;
            return m_docSchema;
        }

        /// <summary>
        /// Opens the document with the given link (a new one when link is empty) in its window:
        /// dictionaries in FormEdit, primary documents as the downloaded file, other documents in
        /// FormDocument. Returns the window, or null.
        /// </summary>
        public Form OpenDocument(string link)
        {
            // A primary document with a link is opened as the downloaded file and no window is
            // returned; an empty link falls through to the windows below.
            if (m_listSchema.IsPrimaryDocumentSchema && !Misc.IsStringEmpty(link))
            {
                OpenPrimaryDocument(link);
                return null;
            }

            if (m_objCode.Equals(InitialDocument.OBJ_CODE, StringComparison.InvariantCultureIgnoreCase))
            {
                // An empty link opens the batch document over no documents; otherwise it runs over
                // that single link.
                return OpenInitialDocument(Misc.IsStringEmpty(link) ? new string[0] : new string[] { link });
            }

            Form form;
            // Dictionaries use the older schema and FormEdit; all other codes need the newer
            // schema.
            if (m_docList.IsDictionary)
            {
                form = Misc.IsStringEmpty(link)
                           ? new FormEdit(m_listSchema, m_docList)
                           : new FormEdit(m_listSchema, link, m_docList);
            }
            else
            {
                if (GetDocSchema() == null)
                {
                    return null;
                }
                // A state schema builds its own form from the separately loaded library; other
                // schemas get FormDocument, using the link-less constructor for a new document.
                form = m_docSchema is DocumentClasses.StateSchema
                           ? ((DocumentClasses.StateSchema)m_docSchema).CreateForm(link, m_docList)
                           : Misc.IsStringEmpty(link)
                           ? new FormDocument(m_docSchema, m_docList)
                           : new FormDocument(m_docSchema, link, m_docList);
            }
            form.Show();
            return form;
        }

        /// <summary>
        /// The batch (initial) document over the given documents' links.
        /// </summary>
        public Form OpenInitialDocument(string[] links)
        {
            // Unlike GetDocSchema, this schema is built and loaded again on each call.
            DocSchema schema = SchemaBuilder.CreateSchema(InitialDocument.OBJ_CODE);
            NewObjectManager manager = NewObjectManager.PrepareManager(schema);
            if (manager == null || manager.Load() == null)
            {
                CommonUtils.ShowErrMsg(schema, "Ошибка загрузки схемы документа. ");
                return null;
            }
            FormDocument form = new FormDocument(new InitialDocument(schema, m_docList, links));
            form.Show();
            return form;
        }

        private void OpenPrimaryDocument(string link)
        {
            // Only one link is asked for, so only paths[0] is read; a null entry means no path was
            // found and nothing happens.
            string[][] paths = m_docList.GetPrimaryPaths(new string[] { link });
            if (paths == null || paths[0] == null)
            {
                return;
            }
            ServerResult result = DocumentList.LoadPrimaryDocument(paths[0]);
            // ShowErrMsg returns true when it reported an error, the same reading DeleteDocuments
            // uses with ok = !ShowErrMsg(...).
            if (Utils.ShowErrMsg(result, "Ошибка получения первичного документа. "))
            {
                return;
            }
            Utils.ShowDocument("Ошибка открытия первичного документа.", ((ServerQueryResult)result).Data as string);
        }

        /// <summary>
        /// Deletes the documents: their local copies (both cache layouts), then the ones on the
        /// server; the list is read again.
        /// </summary>
        /// <returns>false when the server refused</returns>
        public bool DeleteDocuments(string[] links)
        {
            if (links == null || links.Length == 0 || m_docList == null)
            {
                return false;
            }
            foreach (string link in links)
            {
                // For example, with code ORD and link -5 the path is LocalDocsPath, a separator,
                // then ORD#-5.xml; this is one of the two cache layouts, and DeleteLocalDocuments
                // handles the other.
                string path = string.Format("{0}{1}{2}#{3}.xml", Mapper.LocalDocsPath, Path.DirectorySeparatorChar, m_objCode, link);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            string[] serverLinks;
            bool hasDeleted;
            // The list removes its local entries and returns, in serverLinks, the links that still
            // have to be deleted on the server.
            m_docList.DeleteLocalDocuments(links, out serverLinks, out hasDeleted);
            bool ok = true;
            // The server is called only if at least one link remains, and ok stays true otherwise.
            if (serverLinks.Length > 0)
            {
                ok = !Utils.ShowErrMsg(m_docList.DeleteDocumentsFromServer(serverLinks), "Ошибка удаления документов. ");
            }
            // The list is read again whether the server delete succeeded or not.
            RefreshList();
            return ok;
        }

        /// <summary>
        /// Sends the documents saved locally among links (negative links: not yet on the server)
        /// to the server and takes them out of the cache. The cached list takes them under their
        /// server links (DocumentList.UpdateCachedList) and is read again; the server's list when
        /// that fails.
        /// </summary>
        /// <returns>the number of documents sent</returns>
        public int UploadDocuments(string[] links)
        {
            // Returns 0 without sending anything when links is null, the list is missing, the code
            // is a dictionary, or the newer schema does not load.
            if (links == null || m_docList == null || m_docList.IsDictionary || GetDocSchema() == null)
            {
                return 0;
            }
            List<string[]> sentLinks = new List<string[]>();
            SortedList documents = new SortedList();
            string errors = "";
            foreach (string link in links)
            {
                Document doc = new Document(m_docSchema, link, m_docList);
                // Only links whose documents are cached locally are sent; any other link is
                // skipped silently.
                DataSet values = doc.IsCached ? NewObjectManager.LoadCached(doc) as DataSet : null;
                if (values == null)
                {
                    continue;
                }
                doc.FillDocument();
                SaveDocumentResult result = doc.SaveToServer();
                // A server error, or a missing server link, counts as a failure: the document
                // stays in the cache and its error goes into the combined message.
                if (!Misc.IsStringEmpty(result.ER) || Misc.IsStringEmpty(result.LN))
                {
                    errors += string.Format("{0}: {1}\r\n", link, result.ER);
                    continue;
                }
                // The cache entry is removed only after the server has returned a link.
                NewObjectManager.DeleteFromCache(doc);
                // Each pair is {local link, server link}; for example {"-3", "120"} when the
                // server gives link 120.
                sentLinks.Add(new[] { link, result.LN });
                // The list row of the sent document, as the older list builds it from its values.
                Classes.Document listDoc = new Classes.Document(m_listSchema, result.LN, m_docList);
                listDoc.Data.Values = values;
                // The SortedList is keyed by the local link, and SortedList.Add throws on a key it
                // already holds, so each link may appear only once in links.
                documents.Add(link, listDoc);
            }
            if (errors.Length > 0)
            {
                MessageBox.Show("Не удалось сохранить документы на сервере.\r\n" + errors, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // For example, if 2 of 3 documents are sent and the cached list takes them, cached is
            // true and the reload below reads the cache; otherwise it reads the server unless
            // offline.
            bool cached = sentLinks.Count > 0 && DocumentList.UpdateCachedList(m_docList, sentLinks.ToArray(), documents);
            LoadList(!cached && !ObjectManager.IsOffline, true);
            return sentLinks.Count;
        }

        private void grid_DoubleClickRow(object sender, DoubleClickRowEventArgs e)
        {
            // The link is read from the schema's CloseCode column; rows without that column, or a
            // double-click outside any row, do nothing.
            if (e.Row == null || m_docList == null || e.Row.Cells == null || e.Row.Cells.IndexOf(m_listSchema.CloseCode) < 0)
            {
                return;
            }
            OpenDocument(e.Row.Cells[m_listSchema.CloseCode].Text);
        }

        #endregion

        #region Панель инструментов

        private void utm_ToolClick(object sender, ToolClickEventArgs e)
        {
            // The key of the clicked tool selects the plugin; its arguments come from ArgResolver.
            Utils.ExecutePlugin((UltraToolbarsManager)sender, e.Tool.Key, ArgResolver);
        }

        /// <summary>
        /// Runs a plugin call string ("SmartBudget.X(args)") with this list's arguments.
        /// </summary>
        public object ExecutePlugin(string callString)
        {
            // The pressed tool key is empty here because the call does not come from a toolbar
            // click.
            return Utils.ExecutePlugin(callString, "", ArgResolver);
        }

        private static string[] SplitLinks(object links)
        {
            // A comma-separated string such as "12,15" gives {"12", "15"}; a null, empty or
            // non-string value gives an empty array.
            string str = links as string;
            return Misc.IsStringEmpty(str) ? new string[0] : str.Split(',');
        }

        /// <summary>
        /// Values of the names a plugin asks for in its [CallParameters].
        /// </summary>
        private object ArgResolver(string arg, string pressedToolKey, string[] args)
        {
            // Names are matched after trimming and upper-casing, so " doc_list" matches DOC_LIST;
            // any unknown name gives null.
            switch (arg.Trim().ToUpper())
            {
                case "CONN_PARAMS":
                    return SmartClientSettings.ConnectionString;
                case "FORM":
                    return this;
                case "ARGS":
                    return args;
                case "DOC_LIST":
                    return m_docList;
                case "SCHEMA":
                    return m_listSchema;
                case "NAV_LINK":
                    return m_navLink;
                case "GRID":
                    return grid;
                case "ACTIVE_LINK":
                    return m_docList == null ? null : GridUtilities.GetActiveLink(m_docList, grid);
                case "ALL_LINKS":
                    return m_docList == null ? null : SplitLinks(GridUtilities.GetAllLinks(m_docList, grid));
                case "SELECTED_LINKS":
                    // The marked rows, or else the active one.
                    return m_docList == null ? null : Utils.EvalLinks(SplitLinks(GridUtilities.GetSelectedLinks(m_docList, grid)),
                                                                       GridUtilities.GetActiveLink(m_docList, grid) as string);
                case "DOCUMENT":
                    // Only a Document object is created here; it is not loaded, and null is
                    // returned without an active row, for a dictionary, or when the newer schema
                    // fails to load.
                    string link = m_docList == null ? null : GridUtilities.GetActiveLink(m_docList, grid) as string;
                    if (Misc.IsStringEmpty(link) || m_docList.IsDictionary || GetDocSchema() == null)
                    {
                        return null;
                    }
                    return new Document(m_docSchema, link, m_docList);
            }
            return null;
        }

        #endregion
    }
}
