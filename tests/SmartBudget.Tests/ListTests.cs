using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinStatusBar;
using VALSANO.Web.SmartBudget;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.PelneNo;
using Xunit;
using Document = VALSANO.Web.SmartBudget.DocumentClasses.Document;
using InitialDocument = VALSANO.Web.SmartBudget.DocumentClasses.InitialDocument;
using DocumentSchema = VALSANO.Web.SmartBudget.DocumentClasses.DocumentSchema;
using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;
using NewObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;

namespace SmartBudget.Tests
{
    /// <summary>
    /// The list window of a navigator leaf (payment orders) and the life of a document in it: saved
    /// to the server, deleted from the list's toolbar, saved offline to the cache and uploaded.
    /// </summary>
    [Collection("session")]
    public class ListTests : IDisposable
    {
        private const string Code = "DOCUMENTS_T0401002";
        private readonly Session m_session;
        private readonly FormMain m_main;
        private readonly Boxes m_boxes = new Boxes();

        public ListTests(Session session)
        {
            m_session = session;
            m_session.WriteUserConfig();
            m_main = Program.Start((text, buttons, icon) => { throw new InvalidOperationException(text); }, () => false);
            m_main.Show();
        }

        public void Dispose()
        {
            NewObjectManager.State = VALSANO.Web.SmartBudget.Service.ManagerState.Online;
            ObjectManager.State = ObjectManagerState.Online;
            m_main.Close();
            m_main.Dispose();
            m_boxes.Dispose();
            foreach (string file in Directory.GetFiles(Mapper.LocalDocsPath, Code + "#*.xml"))
                File.Delete(file);
        }

        /// <summary>The list of a navigator leaf (the payment orders), opened as a double click opens it.</summary>
        private FormDocumentList OpenList(string code = Code)
        {
            UltraTree navigator = m_main.Controls.OfType<UltraTree>().Single();
            StartTests.WaitFor(() => StartTests.AllNodes(navigator.Nodes).Any(n => n.Tag is TreeLeaf && n.Tag.ToString() == code));
            TreeLeaf leaf = (TreeLeaf)StartTests.AllNodes(navigator.Nodes).First(n => n.Tag is TreeLeaf && n.Tag.ToString() == code).Tag;
            FormDocumentList list = m_main.OpenList(leaf.ToString(), leaf.Key);
            StartTests.WaitFor(() => list.DocumentList != null && list.DocumentList.ServerDocList != null && list.Grid.Rows.Count > 0);
            return list;
        }

        private DataTable ServerRows(string code = Code)
        {
            SyroNixServer.Store store = m_session.Server.Store;
            lock (store.Lock)
            {
                DataSet obj = store.Object(code);
                return store.Docs(obj).Tables[SyroNixServer.DocumentOps.MainAlias(obj)].Copy();
            }
        }

        /// <summary>A new payment order of the list, drawn and filled as its window does, with the required fields set.</summary>
        private static Document NewDocument(FormDocumentList list, string corr)
        {
            DocumentSchema schema = list.GetDocSchema();
            var doc = new Document(schema, "0", list.DocumentList);
            doc.Init();
            doc.Draw(new Panel(), false);
            doc.FillDocument();
            string pp = schema.ResolveAlias("1");
            doc.SetValue(new DataCoordinates(pp, "NUMBER"), "77");
            doc.SetValue(new DataCoordinates(pp, "PURPOSE"), "Оплата по счету 1");
            doc.SetValue(new DataCoordinates(pp, "CORR_NAME"), corr);
            doc.SetValue(new DataCoordinates(pp, "CCORR"), "7700000002");
            doc.SetValue(new DataCoordinates(pp, "CACCOUNT"), "40702810000000000001");
            doc.SetValue(new DataCoordinates(pp, "CBANK"), "044525225");
            doc.SetValue(new DataCoordinates(pp, "BANK_NAME"), "ПАО Сбербанк");
            doc.SetValue(new DataCoordinates(pp, "SUMMA"), 321.50m);
            return doc;
        }

        /// <summary>The list toolbar's tool of that caption, once shown (the toolbar loads in the background).</summary>
        private ToolStripItem Tool(FormDocumentList list, string caption)
        {
            Func<ToolStripItem> find = () => new Control[] { list, m_main }.SelectMany(StartTests.AllControls).OfType<ToolStrip>()
                                                 .SelectMany(s => s.Items.Cast<ToolStripItem>())
                                                 .SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem ? ((ToolStripDropDownItem)i).DropDownItems.Cast<ToolStripItem>() : new ToolStripItem[0]))
                                                 .FirstOrDefault(i => i.Text == caption);
            StartTests.WaitFor(() => find() != null);
            return find();
        }

        private void ClickTool(FormDocumentList list, string caption)
        {
            Tool(list, caption).PerformClick();
        }

        /// <summary>Обновить, until the list read again is bound.</summary>
        private void Reload(FormDocumentList list)
        {
            object shown = list.Grid.DataSource;
            ClickTool(list, "Обновить");
            StartTests.WaitFor(() => list.Grid.DataSource != shown);
        }

        /// <summary>The DataGridView the list grid shows its rows in.</summary>
        private static DataGridView View(FormDocumentList list)
        {
            return list.Grid.Controls.OfType<DataGridView>().Single();
        }

        private static void Activate(FormDocumentList list, string link)
        {
            list.Grid.ActiveRow = list.Grid.Rows.Cast<UltraGridRow>().Single(r => r.Cells["LINK"].Text == link);
        }

        /// <summary>The document window that opens next, and its document, once the document is filled.</summary>
        private static FormDocument OpenedDocument(Func<Document, bool> filled, out Document doc)
        {
            Func<FormDocument> find = () => Application.OpenForms.OfType<FormDocument>().FirstOrDefault(f => f.Visible && filled(DocumentOf(f)));
            StartTests.WaitFor(() => find() != null);
            FormDocument form = find();
            doc = DocumentOf(form);
            return form;
        }

        private static Document DocumentOf(FormDocument form)
        {
            return (Document)typeof(FormDocument).GetField("m_doc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>The captions of the tools the main window's toolbar shows (a merged MDI child's among them).</summary>
        internal static string[] MainTools(Form main)
        {
            return main.Controls.OfType<Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea>().SelectMany(a => a.Controls.OfType<ToolStrip>())
                         .SelectMany(s => s.Items.Cast<ToolStripItem>()).Select(i => i.Text).ToArray();
        }

        /// <summary>The MDI child activated as a click on it activates it under Mono, then the program idle.</summary>
        private void ActivateByClick(Form child)
        {
            MdiClient client = m_main.Controls.OfType<MdiClient>().Single();
            typeof(MdiClient).GetMethod("ActivateChild", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client, new object[] { child });
            typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("RaiseIdle", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { EventArgs.Empty });
        }

        private static string Mark(FormDocumentList list, string link)
        {
            return list.Grid.Rows.Cast<UltraGridRow>().Single(r => r.Cells["LINK"].Text == link).Cells["checked"].Text;
        }

        [Fact]
        public void NavigatorLeafOpensTheListOfTheServersDocuments()
        {
            FormDocumentList list = OpenList();
            DataTable server = ServerRows();
            Assert.Equal("Платежное поручение", list.Text);
            Assert.Equal(server.Rows.Count, list.Grid.Rows.Count);
            foreach (DataRow row in server.Rows)
            {
                UltraGridRow shown = list.Grid.Rows.Cast<UltraGridRow>().Single(r => r.Cells["LINK"].Text == row["LINK"].ToString());
                Assert.Equal(row["CORR_NAME"].ToString(), shown.Cells["CORR_NAME"].Text);
                Assert.Equal(row["NUMBER"].ToString(), shown.Cells["NUMBER"].Text);
            }
            // the same leaf again brings the open window forward
            Assert.Same(list, m_main.OpenList(list.ObjectCode, list.NavigatorLink));
        }

        [Fact]
        public void OpenListLeavesTheNavigatorAndTheMdiAreaInView()
        {
            FormDocumentList list = OpenList();
            Tool(list, "Удалить");
            for (int i = 0; i < 20; i++)
                Application.DoEvents();
            MdiClient mdi = m_main.Controls.OfType<MdiClient>().Single();
            UltraTree navigator = m_main.Controls.OfType<UltraTree>().Single();
            Assert.True(mdi.Height > m_main.ClientSize.Height / 2, "MDI area " + mdi.Bounds + " in " + m_main.ClientSize);
            Assert.True(navigator.Height > m_main.ClientSize.Height / 2, "navigator " + navigator.Bounds + " in " + m_main.ClientSize);
        }

        [Fact]
        public void ListHeadersShowTheTitlesOfTheSchemasViewFields()
        {
            FormDocumentList list = OpenList();
            Func<string[]> headers = () => View(list).Columns.Cast<DataGridViewColumn>().Where(c => c.Visible)
                                               .OrderBy(c => c.DisplayIndex).Select(c => c.HeaderText).ToArray();
            StartTests.WaitFor(() => headers().Contains("Номер"));
            Assert.Equal(new[] { "M", "Номер", "Дата", "Сумма", "Получатель", "Назначение платежа", "Состояние" }, headers());
        }

        [Fact]
        public void ClickInTheMarksColumnMarksTheRowForTheListCommands()
        {
            FormDocumentList list = OpenList();
            DataGridView view = View(list);
            UltraGridRow row = null;
            // the first row's mark clicked: the view's cell is left in edit
            Action click = () =>
            {
                row = list.Grid.Rows[0];
                StartTests.WaitFor(() => view.Columns.Contains("checked") && view.Columns["checked"].Visible
                                         && view.Rows.Cast<DataGridViewRow>().Any(r => r.Tag == row));
                int r = view.Rows.Cast<DataGridViewRow>().Single(x => x.Tag == row).Index;
                Rectangle cell = view.GetCellDisplayRectangle(view.Columns["checked"].Index, r, false);
                var e = new MouseEventArgs(MouseButtons.Left, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
                foreach (string name in new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                    AccountTests.Raise(view, name, e);
            };
            // the clicked cell left for another row's mark
            Action leave = () => view.CurrentCell = view.Rows.Cast<DataGridViewRow>().First(r => r.Tag is UltraGridRow && r.Tag != row).Cells["checked"];
            click();
            Assert.Equal(row.Cells["LINK"].Text, GridUtilities.GetSelectedLinks(list.DocumentList, list.Grid));
            click();
            Assert.Equal("", GridUtilities.GetSelectedLinks(list.DocumentList, list.Grid));
            // Снять все отметки right after a click clears that mark too, also once its cell is left
            click();
            ClickTool(list, "Снять все отметки");
            leave();
            Assert.Equal("", GridUtilities.GetSelectedLinks(list.DocumentList, list.Grid));

            // Обновить after a click binds the new rows, and Отметить все shows on all of them at once
            click();
            Reload(list);
            ClickTool(list, "Отметить все");
            StartTests.WaitFor(() => view.Rows.Cast<DataGridViewRow>().Where(r => r.Tag is UltraGridRow).All(r => true.Equals(r.Cells["checked"].Value)));
            // Отметить от начала до текущей right after unticking the active row's mark sets it again, also once its cell is left
            click();
            ClickTool(list, "Отметить от начала до текущей");
            leave();
            Assert.Equal("True", row.Cells["checked"].Text);
            // Отметить между отмеченными takes the mark just clicked, the only one: every later row is marked
            ClickTool(list, "Снять все отметки");
            click();
            ClickTool(list, "Отметить между отмеченными");
            Assert.All(StartTests.Column(list.Grid, "checked"), m => Assert.Equal("True", m));
        }

        [Fact]
        public void SavedDocumentIsListedReadBackAndDeletedFromTheListToolbar()
        {
            FormDocumentList list = OpenList();
            Document doc = NewDocument(list, "ООО \"Тест сохранения\"");
            string local = doc.Link;
            Assert.StartsWith("-", local);

            object shown = list.Grid.DataSource;
            object saved = new VALSANO.Web.SmartBudget.Plugins.SaveDocument().Execute(new object[] { null, doc });
            Assert.Empty(m_boxes.Asked);
            Assert.Equal(true, saved);
            string link = doc.Link;
            Assert.False(link.StartsWith("-"));
            // the list is read again from the server
            StartTests.WaitFor(() => list.Grid.DataSource != shown && StartTests.Column(list.Grid, "LINK").Contains(link) && !StartTests.Column(list.Grid, "LINK").Contains(local));
            DataRow stored = ServerRows().Select("LINK = " + link).Single();
            Assert.Equal("ООО \"Тест сохранения\"", stored["CORR_NAME"]);
            Assert.Equal(321.50m, stored["SUMMA"]);

            var back = new Document(list.GetDocSchema(), link, null) { IsCacheable = false };
            NewObjectManager.PrepareManager(back).Load();
            back.FillDocument();
            Assert.Equal("7700000002", back.GetText(new DataCoordinates("PP", "CCORR")));

            // the list's own Delete tool deletes the active row, once the user agrees
            list.Grid.ActiveRow = list.Grid.Rows.Cast<UltraGridRow>().Single(r => r.Cells["LINK"].Text == link);
            m_boxes.Answer = DialogResult.Yes;
            ClickTool(list, "Удалить");
            StartTests.WaitFor(() => !StartTests.Column(list.Grid, "LINK").Contains(link));
            Assert.Contains("Удалить документы (1)?", Assert.Single(m_boxes.Asked));
            Assert.Empty(ServerRows().Select("LINK = " + link));
        }

        [Fact]
        public void CopyFromTheListToolbarIsSavedAsANewOrder()
        {
            FormDocumentList list = OpenList();
            UltraStatusBar bar = m_main.Controls.OfType<UltraStatusBar>().Single();
            AccountTests.EnterDefaultAccount(m_main, "03123000102");
            StartTests.WaitFor(() => bar.Panels["status"].Text.Contains("03123000102"));
            try
            {
                // order 1002 is sent (STATE 1), under account 101
                Activate(list, "1002");
                ClickTool(list, "Копировать");
                Document copy;
                FormDocument form = OpenedDocument(d => d.IsNewDocument && d.GetText(new DataCoordinates("PP", "CORR_NAME")) == "ГБУ \"Городская больница №1\"", out copy);
                StartTests.WaitFor(() => MainTools(m_main).Contains("Сохранить"));
                // a click on the list makes it active with no MdiChildActivate: the main toolbar holds its tools, then the order's again
                ActivateByClick(list);
                Assert.True(MainTools(m_main).Contains("Создать") && !MainTools(m_main).Contains("Сохранить"));
                ActivateByClick(form);
                Assert.Contains("Сохранить", MainTools(m_main));
                // the copy's number is cleared for a new one
                Assert.Equal("", copy.GetText(new DataCoordinates("PP", "NUMBER")));
                copy.SetValue(new DataCoordinates("PP", "NUMBER"), "5");
                Assert.True(form.ExecuteSave());
                Assert.Empty(m_boxes.Asked);
                string link = copy.Link;
                Assert.NotEqual("1002", link);
                DataRow stored = ServerRows().Select("LINK = " + link).Single();
                Assert.Equal("Возмещение расходов по счету 7", stored["PURPOSE"]);
                Assert.Equal(4200.50m, stored["SUMMA"]);
                // a new order is under the user's current account and not sent, and a save of it again keeps both
                Assert.Equal(new object[] { 102, 0 }, new[] { stored["ACCOUNT"], stored["STATE"] });
                Assert.True(form.ExecuteSave());
                stored = ServerRows().Select("LINK = " + link).Single();
                Assert.Equal(new object[] { 102, 0 }, new[] { stored["ACCOUNT"], stored["STATE"] });

                // the closed window (its question on closing answered No) gives the main window's toolbar back to the list
                m_boxes.Answer = DialogResult.No;
                form.Close();
                StartTests.WaitFor(() => MainTools(m_main).Contains("Создать") && !MainTools(m_main).Contains("Сохранить"));
                Assert.True(list.DeleteDocuments(new[] { link }));
            }
            finally
            {
                AccountTests.EnterDefaultAccount(m_main, "03123000101");
                StartTests.WaitFor(() => bar.Panels["status"].Text.Contains("03123000101"));
            }
        }

        [Fact]
        public void MarksAreSetAndClearedFromTheListToolbar()
        {
            FormDocumentList list = OpenList();
            // rows freshly read from the server hold no mark (DBNull) until one is set
            list.Grid.Rows.Cast<UltraGridRow>().Single(r => r.Cells["LINK"].Text == "1001").Cells["checked"].Value = true;
            ClickTool(list, "Инвертировать отметки");
            Assert.Equal(new[] { "False", "True" }, new[] { Mark(list, "1001"), Mark(list, "1002") });
            ClickTool(list, "Отметить все");
            Assert.All(StartTests.Column(list.Grid, "checked"), m => Assert.Equal("True", m));
            ClickTool(list, "Снять все отметки");
            Assert.All(StartTests.Column(list.Grid, "checked"), m => Assert.Equal("False", m));
            Activate(list, "1002");
            ClickTool(list, "Отметить от текущей до конца");
            Assert.Equal(new[] { "False", "True" }, new[] { Mark(list, "1001"), Mark(list, "1002") });
            ClickTool(list, "Инвертировать отметки");
            Assert.Equal(new[] { "True", "False" }, new[] { Mark(list, "1001"), Mark(list, "1002") });
        }

        [Fact]
        public void InitialDocumentShowsTheMarkedOrdersAndSavesItsNoteIntoThem()
        {
            FormDocumentList list = OpenList();
            ClickTool(list, "Снять все отметки");
            foreach (string link in new[] { "1001", "1002" })
                list.Grid.Rows.Cast<UltraGridRow>().Single(r => r.Cells["LINK"].Text == link).Cells["checked"].Value = true;
            ClickTool(list, "Первоначальный документ");
            Document doc;
            FormDocument form = OpenedDocument(d => d is InitialDocument && d.GetRowCount("PP") == 2, out doc);
            DataTable rows = doc.GetDataTableCopy("PP");
            Assert.Equal(new[] { "1001", "1002" }, rows.Rows.Cast<DataRow>().Select(r => r["LINK"].ToString()).OrderBy(l => l));
            Assert.Equal(4200.50m, rows.Select("LINK = 1002").Single()["SUMMA"]);
            UltraGrid grid = StartTests.AllControls(form).OfType<UltraGrid>().Single();
            Assert.Equal(new[] { "1", "2" }, StartTests.Column(grid, "NUMBER").OrderBy(n => n));

            // a note typed as the user types it: the click makes the cell current (the document is
            // filled again for the row), and Сохранить is pressed with the cell still in edit
            DataGridView view = grid.Controls.OfType<DataGridView>().Single();
            StartTests.WaitFor(() => view.Columns.Contains("NOTE1") && view.Rows.Count == 2);
            view.CurrentCell = view.Rows.Cast<DataGridViewRow>().Single(r => ((UltraGridRow)r.Tag).Cells["LINK"].Text == "1002").Cells["NOTE1"];
            DocumentTests.TypeInCell(view, "Проверено");

            // Сохранить: the server writes the note into the order and answers the protocol, shown modal
            string html = null;
            var answer = new Timer { Interval = 20 };
            answer.Tick += (s, e) =>
            {
                FormPrint protocol = Application.OpenForms.OfType<FormPrint>().FirstOrDefault(f => f.Visible);
                if (protocol == null)
                    return;
                answer.Stop();
                html = (string)ReportTests.HtmlCode.GetValue(protocol) ?? "";
                protocol.Close();
            };
            try
            {
                answer.Start();
                ClickTool(list, "Сохранить");
                StartTests.WaitFor(() => html != null && form.IsDisposed);
            }
            finally
            {
                answer.Dispose();
            }
            Assert.Contains("<td>1002</td><td>NOTE1 = Проверено</td>", html);
            Assert.Equal("Проверено", ServerRows().Select("LINK = 1002").Single()["NOTE1"]);
            Assert.Empty(m_boxes.Asked);
        }

        [Fact]
        public void ColumnWidthOfTheListIsKeptWhenItIsOpenedAgain()
        {
            FormDocumentList list = OpenList();
            int width = list.Grid.DisplayLayout.Bands[0].Columns["summa"].Width == 333 ? 277 : 333;
            list.Grid.DisplayLayout.Bands[0].Columns["summa"].Width = width;
            // Обновить reads the list again, and the widened column stays wide
            Reload(list);
            Assert.Equal(width, list.Grid.DisplayLayout.Bands[0].Columns["summa"].Width);
            list.Close();
            FormDocumentList reopened = OpenList();
            Assert.NotSame(list, reopened);
            Assert.Equal(width, reopened.Grid.DisplayLayout.Bands[0].Columns["summa"].Width);
        }

        [Fact]
        public void OfflineDocumentIsListedAsLocalAndUploadedOnceOnline()
        {
            FormDocumentList list = OpenList();
            m_main.SwitchOffline();
            Assert.True(NewObjectManager.IsOffline && ObjectManager.IsOffline);
            Document doc = NewDocument(list, "ИП Автономный");
            string local = doc.Link;

            object shown = list.Grid.DataSource;
            // Сохранить, offline, saves to the local cache
            Assert.Equal(true, new VALSANO.Web.SmartBudget.Plugins.SaveDocument().Execute(new object[] { null, doc }));
            string file = Path.Combine(Mapper.LocalDocsPath, Code + "#" + local + ".xml");
            Assert.True(File.Exists(file));
            // the list is read again from the cache, and the saved document joins it as local
            StartTests.WaitFor(() => list.Grid.DataSource != shown && StartTests.Column(list.Grid, "LINK").Contains(local));
            UltraGridRow row = list.Grid.Rows.Cast<UltraGridRow>().Single(r => r.Cells["LINK"].Text == local);
            Assert.Equal("Локальный", row.Cells["canalitic"].Text);
            Assert.Equal("ИП Автономный", row.Cells["CORR_NAME"].Text);
            Assert.Empty(ServerRows().Select("CORR_NAME = 'ИП Автономный'"));

            NewObjectManager.State = VALSANO.Web.SmartBudget.Service.ManagerState.Online;
            Assert.True(ObjectManager.IsOnline);
            shown = list.Grid.DataSource;
            Activate(list, local);
            ClickTool(list, "Выгрузить на сервер");
            Assert.False(File.Exists(file));
            string link = ServerRows().Select("CORR_NAME = 'ИП Автономный'").Single()["LINK"].ToString();
            // the cached list takes the document under its server link, and the list is read from it
            Assert.Contains(">" + link + "<", File.ReadAllText(DocumentList.GetCachedPath(Code)));
            StartTests.WaitFor(() => list.Grid.DataSource != shown && StartTests.Column(list.Grid, "LINK").Contains(link));
            Assert.DoesNotContain(local, StartTests.Column(list.Grid, "LINK"));

            Assert.True(list.DeleteDocuments(new[] { link }));
            Assert.Empty(ServerRows().Select("LINK = " + link));
            Assert.Empty(m_boxes.Asked);
        }

        /// <summary>The active row of a dictionary list opened with the list's Открыть, in FormEdit, once loaded
        /// from the server (the user agrees); its fields show the record's values.</summary>
        private FormEdit OpenRecord(FormDocumentList list, DataRow record)
        {
            string link = record["LINK"].ToString();
            list.Grid.ActiveRow = list.Grid.Rows.Cast<UltraGridRow>().Single(r => r.Cells["LINK"].Text == link);
            m_boxes.Answer = DialogResult.Yes;
            object shown = list.Grid.DataSource;
            ClickTool(list, "Открыть");
            FormEdit edit = null;
            StartTests.WaitFor(() => (edit = Application.OpenForms.OfType<FormEdit>().FirstOrDefault(f => f.Document.Link == link)) != null
                                     && edit.Document.Data.Values.Tables.Contains("alias"));
            // the record, kept in the cache once loaded, joins the list, which is read again
            StartTests.WaitFor(() => list.Grid.DataSource != shown);
            Assert.Contains("загрузить документ с сервера", Assert.Single(m_boxes.Asked));
            m_boxes.Asked.Clear();
            m_boxes.Answer = DialogResult.No;
            return edit;
        }

        [Fact]
        public void DictionaryLeavesListTheirRecordsAndOpenOneInFormEdit()
        {
            foreach (string code in new[] { "DICTIONARY_BANK", "DICTIONARY_CORR", "DICTIONARY_BK_WEB", "DICTIONARY_PERSONAL_ACCOUNT" })
            {
                FormDocumentList list = OpenList(code);
                DataTable server = ServerRows(code);
                Assert.Equal(server.Rows.Count, list.Grid.Rows.Count);
                FormEdit edit = OpenRecord(list, server.Rows[0]);
                DataRow[] fields = edit.Document.Schema.EditFields.Select("ASPTYPE = 'textbox'");
                Assert.NotEmpty(fields);
                foreach (DataRow field in fields)
                    Assert.Equal(server.Rows[0][field["FIELD_DATA"].ToString()].ToString(),
                                 edit.Controls.Find(field["OBJ_CODE"].ToString(), true).Single().Text);
                // nothing was changed, so closing does not ask to save
                edit.Close();
                Assert.Empty(m_boxes.Asked);
                // after the cache is cleared, the list's first opening adds the record kept locally, shown as local
                m_main.ClearCache();
                list.Close();
                list = OpenList(code);
                Assert.Empty(m_boxes.Asked);
                Assert.Equal(Color.FromArgb(200, 200, 255), list.Grid.Rows.Cast<UltraGridRow>()
                    .Single(r => r.Cells["LINK"].Text == server.Rows[0]["LINK"].ToString()).Appearance.BackColor);
                edit.Document.DeleteFromCache();
                list.Close();
            }
        }

        /// <summary>Opens the first budget classification record in FormEdit; closes it (and its cache copy) after act.</summary>
        private void WithBudgetClassification(Action<FormEdit> act)
        {
            FormDocumentList list = OpenList("DICTIONARY_BK_WEB");
            FormEdit edit = OpenRecord(list, ServerRows("DICTIONARY_BK_WEB").Rows[0]);
            try
            {
                act(edit);
            }
            finally
            {
                edit.Close();
                edit.Document.DeleteFromCache();
                list.Close();
            }
        }

        [Fact]
        public void CtrlDInFormEditShowsTheRecordsDataInFormDebug()
        {
            WithBudgetClassification(edit =>
            {
                AccountTests.Raise(edit, "OnKeyPress", new KeyPressEventArgs((char)4));
                FormDebug debug = Application.OpenForms.OfType<FormDebug>().Single();
                try
                {
                    UltraGridRow bk = debug.dataGrid.Rows.Cast<UltraGridRow>().Single(r => r.Cells["Name"].Text == "BK");
                    Assert.Equal("1", bk.Cells["RowCount"].Text);
                    UltraGridRow record = bk.ChildBands.Cast<UltraGridChildBand>().SelectMany(b => b.Rows.Cast<UltraGridRow>()).Single();
                    Assert.Equal("90507020000000000244", record.Cells["CODE"].Text);
                    Assert.Equal("Общее образование: прочая закупка товаров, работ и услуг", record.Cells["NAME"].Text);
                }
                finally
                {
                    debug.Close();
                }
            });
        }

        [Fact]
        public void TreeControlOfTheRecordShowsItsNodes()
        {
            WithBudgetClassification(edit =>
            {
                UltraTree tree = StartTests.AllControls(edit).OfType<UltraTree>().Single();
                UltraTreeNode root = tree.Nodes.Cast<UltraTreeNode>().Single();
                Assert.Equal("КБК 90507020000000000244", root.Text);
                Assert.Equal(new[] { "Раздел 0700 Образование", "Вид расходов 244 Прочая закупка товаров, работ и услуг" },
                             root.Nodes.Cast<UltraTreeNode>().Select(n => n.Text));
                Assert.Equal("Подраздел 0702 Общее образование", root.Nodes[0].Nodes.Cast<UltraTreeNode>().Single().Text);
            });
        }
    }
}
