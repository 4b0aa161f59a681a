using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using VALSANO.Web.SmartBudget;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.PelneNo;
using Xunit;
using Document = VALSANO.Web.SmartBudget.DocumentClasses.Document;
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
            doc.SetValue(new DataCoordinates(pp, "NUM"), "77");
            doc.SetValue(new DataCoordinates(pp, "PURPOSE"), "Оплата по счету 1");
            doc.SetValue(new DataCoordinates(pp, "CORR_NAME"), corr);
            doc.SetValue(new DataCoordinates(pp, "CCORR"), "7700000002");
            doc.SetValue(new DataCoordinates(pp, "CACCOUNT"), "40702810000000000001");
            doc.SetValue(new DataCoordinates(pp, "CBANK"), "044525225");
            doc.SetValue(new DataCoordinates(pp, "BANK_NAME"), "ПАО Сбербанк");
            doc.SetValue(new DataCoordinates(pp, "SUMMA"), 321.50m);
            return doc;
        }

        /// <summary>Clicks the list toolbar's tool of that caption (the toolbar loads in the background).</summary>
        private void ClickTool(FormDocumentList list, string caption)
        {
            Func<ToolStripItem> find = () => new Control[] { list, m_main }.SelectMany(StartTests.AllControls).OfType<ToolStrip>()
                                                 .SelectMany(s => s.Items.Cast<ToolStripItem>()).FirstOrDefault(i => i.Text == caption);
            StartTests.WaitFor(() => find() != null);
            find().PerformClick();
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
                Assert.Equal(row["NUM"].ToString(), shown.Cells["NUM"].Text);
            }
            // the same leaf again brings the open window forward
            Assert.Same(list, m_main.OpenList(list.ObjectCode, list.NavigatorLink));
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
        public void OfflineDocumentIsListedAsLocalAndUploadedOnceOnline()
        {
            FormDocumentList list = OpenList();
            m_main.SwitchOffline();
            Assert.True(NewObjectManager.IsOffline && ObjectManager.IsOffline);
            Document doc = NewDocument(list, "ИП Автономный");
            string local = doc.Link;

            object shown = list.Grid.DataSource;
            Assert.Equal(true, new VALSANO.Web.SmartBudget.Plugins.SaveDocumentLocal().Execute(new object[] { null, doc }));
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
            Assert.Equal(1, list.UploadDocuments(new[] { local }));
            Assert.False(File.Exists(file));
            string link = ServerRows().Select("CORR_NAME = 'ИП Автономный'").Single()["LINK"].ToString();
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
                typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance)
                               .Invoke(edit, new object[] { new KeyPressEventArgs((char)4) });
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
