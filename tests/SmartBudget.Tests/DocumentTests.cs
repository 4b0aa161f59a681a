/*
 * Drives a payment order's window and its dialogs end to end against the shared session's server.
 * Every step that opens a modal window is prepared beforehand by a polling timer (WhenOpen,
 * AnswerMessage) that acts in the window once it is visible, because the call that shows it does
 * not return until it closes. Exceptions raised inside those callbacks, and windows left open by
 * the one-minute watchdog, are collected in m_errors, and the tests assert that list is empty.
 * Each test opens a document and closes it in finally, and removes any local dictionary files or
 * stored rows it created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Forms;
using Xunit;
using DocDictionary = VALSANO.Web.SmartBudget.DocumentClasses.Dictionary;
using Document = VALSANO.Web.SmartBudget.DocumentClasses.Document;
using ObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;

namespace SmartBudget.Tests
{
    /// <summary>Inside a payment order: the macros of its fields (getdict, valid, auto-sum, getdocfilter)
    /// as the server's sample schema gives them, local correspondents and the date dialog of the search.</summary>
    [Collection("session")]
    public class DocumentTests : IDisposable
    {
        /// <summary>
        /// Object code of the payment order schema, used both to build the document schema and to
        /// find its stored rows on the server.
        /// </summary>
        private const string CODE = "DOCUMENTS_T0401002";
        /// <summary>
        /// Every timer started for this test instance, so that Dispose can stop them all.
        /// </summary>
        private readonly List<Timer> m_timers = new List<Timer>();
        /// <summary>
        /// Failures raised in timer callbacks, which cannot fail the test themselves; the tests
        /// assert this list is empty.
        /// </summary>
        private readonly List<string> m_errors = new List<string>();
        private readonly Session m_session;

        public DocumentTests(Session session)
        {
            m_session = session;
            // The user configuration is written and the manager set online before any document is
            // built, since ShowDocument loads its schema through ObjectManager.
            session.WriteUserConfig();
            ObjectManager.State = VALSANO.Web.SmartBudget.Service.ManagerState.Online;
            // a window nobody answers within a minute is closed, so a failure cannot block the run
            DateTime until = DateTime.Now.AddMinutes(1);
            // The deadline is fixed when the test starts, so once a minute has passed every tick
            // cancels whatever modal window is open.
            var watchdog = new Timer { Interval = 1000 };
            m_timers.Add(watchdog);
            watchdog.Tick += (sender, e) =>
            {
                if (DateTime.Now < until)
                    return;
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    m_errors.Add("left open: " + form.GetType().Name + " " + form.Text);
                    // Setting DialogResult on a modal form ends its modal loop, which returns
                    // control to the call that opened it.
                    form.DialogResult = DialogResult.Cancel;
                }
            };
            watchdog.Start();
        }

        public void Dispose()
        {
            m_timers.ForEach(t => t.Dispose());
        }

        /// <summary>Runs act on the next visible window of type T that matches, from a timer, so a
        /// modal loop that shows it is answered; a failure is kept for the test and closes the window.</summary>
        private Timer WhenOpen<T>(Func<T, bool> match, Action<T> act) where T : Form
        {
            // Checked every 100 ms; only visible forms of type T count, so a window that is still
            // being built is skipped.
            var timer = new Timer { Interval = 100 };
            m_timers.Add(timer);
            timer.Tick += (sender, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null)
                    return;
                // Stopped before act runs, so act runs once and a window act itself opens is left
                // to other timers.
                timer.Stop();
                try { act(form); }
                catch (Exception ex)
                {
                    m_errors.Add(ex.ToString());
                    // Closing the window ends its modal loop, so the call that opened it returns
                    // and the test can report the recorded error.
                    form.Close();
                }
            };
            timer.Start();
            // Returned so the caller can stop it if the window never appears; otherwise it would
            // answer an unrelated window later in the test.
            return timer;
        }

        private void WhenOpen<T>(Action<T> act) where T : Form
        {
            WhenOpen(f => true, act);
        }

        /// <summary>A MessageBox (under Mono a MessageBoxForm): its text is kept, then it is answered.</summary>
        private Timer AnswerMessage(DialogResult answer, Action<string> text = null)
        {
            // Matched by type name rather than type, because the message box form's class is not
            // public.
            return WhenOpen<Form>(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                if (text != null)
                    text(string.Join("\n", f.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                                          .Where(x => x.FieldType == typeof(string)).Select(x => (string)x.GetValue(f))));
                f.DialogResult = answer;
            });
        }

        private static T Find<T>(Control root, string name) where T : Control
        {
            // Searches the whole control tree below root; Single throws if no control or more than
            // one control has that name.
            return (T)root.Controls.Find(name, true).Single();
        }

        private static string Text(Document doc, string field)
        {
            // Reads the field from the order's PP header table.
            return doc.GetText(new DataCoordinates("PP", field));
        }

        private static ToolStripItem Tool(Form window, string caption)
        {
            // First throws if no tool strip item in the window has that caption.
            return StartTests.AllControls(window).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).First(i => i.Text == caption);
        }

        /// <summary>Calls the dictionary of the order's field; in its window act runs, then OK takes the active row.</summary>
        private bool PickInDictionary(Document doc, string field, Action<FormDictionaryContent, UltraGrid> act)
        {
            // Registered before OnCallDictionary, which opens the dictionary window modally and
            // returns only after OK has closed it.
            WhenOpen<FormDictionaryContent>(window =>
            {
                UltraGrid grid = Find<UltraGrid>(window, "ultraGrid");
                act(window, grid);
                Find<UltraButton>(window, "ubOK").PerformClick();
            });
            // The result of OnCallDictionary is what the test asserts as picked.
            return doc.OnCallDictionary(new DataCoordinates("PP", field), null);
        }

        /// <summary>Payment order 1001 in its window, loaded from the server for editing.</summary>
        private FormDocument OpenDocument(out Document doc)
        {
            // Opening an existing order can ask a question, which is answered Yes.
            Timer question = AnswerMessage(DialogResult.Yes);
            FormDocument form = ShowDocument("1001", out doc);
            // An out parameter cannot be captured in a lambda, so a local copy is used by the wait
            // condition.
            Document loaded = doc;
            // The load is finished once the correspondent name read from the server appears in the
            // header.
            StartTests.WaitFor(() => Text(loaded, "CORR_NAME") == "ООО \"Ромашка\"");
            // Stopped once the document is loaded, so a later message box in the test is not
            // answered Yes by mistake.
            question.Stop();
            return form;
        }

        /// <summary>The payment order of that link ("0": a new one) in its window.</summary>
        private static FormDocument ShowDocument(string link, out Document doc)
        {
            var schema = VALSANO.Web.SmartBudget.DocumentClasses.SchemaBuilder.CreateSchema(CODE);
            // The manager of the schema must load its data, or no document can be built from it.
            Assert.NotNull(ObjectManager.PrepareManager(schema).Load());
            doc = new Document(schema, link, null);
            var form = new FormDocument(doc);
            form.Show();
            return form;
        }

        private void Close(FormDocument form, Document doc)
        {
            // The question asked on closing an edited order is answered No, so nothing the test
            // changed is saved.
            AnswerMessage(DialogResult.No);
            form.Close();
            form.Dispose();
            // A document still held in the manager's cache is removed from it, so its copy does
            // not outlive the test.
            if (doc.IsCached)
                ObjectManager.DeleteFromCache(doc);
        }

        [Fact]
        public void DictionaryPickAndValidFillTheCorrespondentAndTheRequiredCheckHolds()
        {
            Document doc;
            FormDocument form = OpenDocument(out doc);
            try
            {
                // getdict: the correspondent picked in the dictionary window fills the linked fields; opened again,
                // the window reads the dictionary from its cache and still shows its records as no local (tinted) ones
                int shown = 0;
                bool picked = false;
                string display = null;
                // The second pass reopens the dictionary, this time from its cache, and must show
                // the same three untinted rows.
                for (int call = 0; call < 2; call++)
                {
                    WhenOpen<FormDictionaryContent>(dict =>
                    {
                        UltraGrid grid = Find<UltraGrid>(dict, "ultraGrid");
                        // Rows with an empty back colour are the untinted ones, that is, records
                        // that are not local.
                        shown = grid.Rows.Count(r => r.Appearance.BackColor.IsEmpty);
                        grid.ActiveRow = grid.Rows.First(r => r.Cells["CCORR"].Text == "7812345678");
                        Find<UltraButton>(dict, "ubOK").PerformClick();
                        // DisplayString is read after OK, when the window has taken the picked
                        // row.
                        display = dict.DisplayString;
                    });
                    picked = doc.OnCallDictionary(new DataCoordinates("PP", "CORR_NAME"), null);
                    // Checked inside the loop, because shown is overwritten on each pass.
                    Assert.Equal(3, shown);
                }
                Assert.Empty(m_errors);
                Assert.True(picked);
                Assert.Equal("Получатель АО \"Северный поставщик\"", display);
                Assert.Equal("АО \"Северный поставщик\"", Text(doc, "CORR_NAME"));
                Assert.Equal("7812345678", Text(doc, "CCORR"));
                Assert.Equal("40702810900000000077", Text(doc, "CACCOUNT"));

                // valid: an emptied correspondent clears its fields and the required check refuses the save
                doc.OnValidate(new DataCoordinates("PP", "CORR_NAME"), "");
                Assert.Equal("", Text(doc, "CCORR"));
                string said = null;
                AnswerMessage(DialogResult.OK, text => said = text);
                // The message is answered OK and its text kept; the required-field check must
                // refuse the local save.
                Assert.False(doc.SaveToLocal());
                Assert.Contains("Не заполнены следующие обязательные реквизиты:\r\n1. Получатель", said);

                // typed into the field and saved at once: the save runs the check too, which fills the linked fields
                Find<UltraTextEditor>(form, "pp_corr").Text = "Ромашка";
                Assert.True(doc.SaveToLocal());
                Assert.Equal("7701234567", Text(doc, "CCORR"));

                // valid: typed text that names one correspondent fills its fields without a window; then it saves
                Assert.True(doc.OnValidate(new DataCoordinates("PP", "CORR_NAME"), "Ромашка"));
                Assert.Equal("7701234567", Text(doc, "CCORR"));
                Assert.Equal("044525225", Text(doc, "CBANK"));
                Assert.True(doc.SaveToLocal());
                Assert.Empty(m_errors);
            }
            finally
            {
                Close(form, doc);
            }
        }

        [Fact]
        public void PaymentOrderFieldsStandApartEachBesideItsTitle()
        {
            Document doc;
            FormDocument form = OpenDocument(out doc);
            try
            {
                // Every control named pp_ counts as a field of the order's form.
                Control[] fields = StartTests.AllControls(form).Where(c => c.Name.StartsWith("pp_")).ToArray();
                Assert.True(fields.Length >= 10, fields.Length + " fields");
                Control page = fields[0].Parent;
                // All fields must share one parent, since only that parent's labels are compared
                // with them.
                Assert.All(fields, f => Assert.Same(page, f.Parent));
                UltraLabel[] labels = page.Controls.OfType<UltraLabel>().ToArray();
                Control[] all = fields.Concat(labels).ToArray();
                foreach (Control c in all)
                    Assert.DoesNotContain(all, o => o != c && o.Bounds.IntersectsWith(c.Bounds));
                // each field's title stands to its left, on its line
                foreach (Control f in fields)
                    Assert.Contains(labels, l => l.Right <= f.Left && l.Top < f.Bottom && l.Bottom > f.Top);
            }
            finally
            {
                Close(form, doc);
            }
        }

        [Fact]
        public void AutoSumFollowsTheKbkRows()
        {
            Document doc;
            FormDocument form = OpenDocument(out doc);
            try
            {
                // The header sum follows the КБК rows. It starts at 15000; setting row 0 to 12000
                // gives 17000, so row 1 holds 5000 and row 0 held 10000; setting row 1 to 0.5
                // gives 12000 + 0.5 = 12000.5.
                Assert.Equal(15000m, Convert.ToDecimal(doc.GetValue(new DataCoordinates("PP", "SUMMA"))));
                doc.SetValue(new MultiRowCoord("PP_KBK", "SUMMA", 0), 12000m);
                Assert.Equal(17000m, Convert.ToDecimal(doc.GetValue(new DataCoordinates("PP", "SUMMA"))));
                doc.SetValue(new MultiRowCoord("PP_KBK", "SUMMA", 1), 0.5m);
                Assert.Equal(12000.5m, Convert.ToDecimal(doc.GetValue(new DataCoordinates("PP", "SUMMA"))));
            }
            finally
            {
                Close(form, doc);
            }
        }

        [Fact]
        public void KbkRowsAndTheCorrespondentKeyAreShownAndARowIsAddedInTheGrid()
        {
            Document doc;
            FormDocument form = OpenDocument(out doc);
            try
            {
                // pp_inn shows the correspondent's key loaded with the order.
                Assert.Equal("7701234567", Find<UltraTextEditor>(form, "pp_inn").Text);
                // pp_grid wraps the UltraGrid, which hosts a DataGridView shown further on.
                UltraGrid grid = StartTests.AllControls(Find<Control>(form, "pp_grid")).OfType<UltraGrid>().Single();
                Assert.Equal(new[] { "90507020000000000244", "90507090000000000244" }, StartTests.Column(grid, "KBK"));
                // Enter in the last cell of the last row adds a row
                grid.ActiveCell = grid.Rows[1].Cells["SUMMA"];
                // Raising OnKeyPress with a carriage return stands in for the Enter key in the
                // last cell of the last row.
                AccountTests.Raise(grid, "OnKeyPress", new KeyPressEventArgs('\r'));
                Assert.Equal(3, grid.Rows.Count);
                // a sum typed in it and Добавить строку pressed with the cell still in edit: the sum is kept, the new row shown
                Control kbk = Find<Control>(form, "pp_grid");
                DataGridView view = StartTests.AllControls(kbk).OfType<DataGridView>().Single();
                // The hosted view is given time to show the row that was added through the
                // UltraGrid.
                StartTests.WaitFor(() => view.Rows.Count == 3);
                view.CurrentCell = view.Rows[2].Cells["SUMMA"];
                TypeInCell(view, "700");
                ClickOnStrip(AddRowTool(kbk));
                StartTests.WaitFor(() => view.Rows.Count == 4, 5);
                // The 700 typed into the third row, still in edit, must be committed before the
                // fourth row is added: 15000 from the two loaded rows plus 700 gives 15700.
                Assert.Equal(15700m, Convert.ToDecimal(doc.GetValue(new DataCoordinates("PP", "SUMMA"))));
                // Delete on a selected row removes nothing: the document's rows are removed through the document
                string asked = null;
                // No question may be asked, and no row removed, when Delete is pressed on a
                // selected row of the view.
                Timer box = AnswerMessage(DialogResult.Yes, text => asked = text);
                view.Rows[3].Selected = true;
                AccountTests.Raise(view, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                box.Stop();
                Assert.True(asked == null, asked);
                Assert.Equal(4, grid.Rows.Count);
            }
            finally
            {
                Close(form, doc);
            }
        }

        /// <summary>The grid menu's Добавить строку of that grid control, once it is enabled.</summary>
        internal static ToolStripItem AddRowTool(Control grid)
        {
            // An item only counts when it is enabled and its strip is enabled too, so AddRowTool
            // waits until the grid menu can actually add a row.
            Func<ToolStripItem> add = () => StartTests.AllControls(grid).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>())
                                                      .FirstOrDefault(i => i.ToolTipText == "Добавить строку" && i.Enabled && i.Owner.Enabled);
            StartTests.WaitFor(() => add() != null);
            return add();
        }

        /// <summary>A click on the tool, as the menu's strip reports it.</summary>
        internal static void ClickOnStrip(ToolStripItem tool)
        {
            // ToolStrip.OnItemClicked is protected, so it is invoked through reflection; it raises
            // the strip's ItemClicked event, as a real click reported by the strip would, rather
            // than the item's Click event that PerformClick raises.
            typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tool.Owner, new object[] { new ToolStripItemClickedEventArgs(tool) });
        }

        /// <summary>Text typed over the view's current cell: each key pressed in its editor, then the editor's text.</summary>
        internal static void TypeInCell(DataGridView view, string text)
        {
            // The test fails unless the current cell is, or can be put, in edit mode, since only
            // then does EditingControl exist.
            Assert.True(view.IsCurrentCellInEditMode || view.BeginEdit(true));
            foreach (char key in text)
                AccountTests.Raise(view.EditingControl, "OnKeyPress", new KeyPressEventArgs(key));
            // Raising the key events alone changes no text, so after them the editor's text is set
            // to the whole string.
            view.EditingControl.Text = text;
        }

        [Fact]
        public void NewOrdersFirstKbkRowIsAddedFromTheGridMenu()
        {
            Document doc;
            FormDocument form = ShowDocument("0", out doc);
            try
            {
                Control kbk = Find<Control>(form, "pp_grid");
                UltraGrid grid = StartTests.AllControls(kbk).OfType<UltraGrid>().Single();
                ToolStripItem add = AddRowTool(kbk);
                // A new order starts with no КБК rows, and one click on Добавить строку must add
                // exactly one.
                Assert.Equal(0, grid.Rows.Count);
                ClickOnStrip(add);
                Assert.Equal(1, grid.Rows.Count);
                Assert.Empty(m_errors);
            }
            finally
            {
                Close(form, doc);
            }
        }

        [Fact]
        public void NewDocumentSavedFromItsWindowShowsTheServerLink()
        {
            Document doc;
            FormDocument form = ShowDocument("0", out doc);
            string link = null;
            try
            {
                // Looked up again on each use, because the save tool appears only once the window
                // has built its tool strip.
                Func<ToolStripItem> save = () => StartTests.AllControls(form).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).FirstOrDefault(i => i.Text == "Сохранить");
                StartTests.WaitFor(() => save() != null);
                foreach (var field in new[] { new[] { "NUMBER", "78" }, new[] { "CORR_NAME", "ООО \"Ромашка\"" }, new[] { "CCORR", "7701234567" },
                                              new[] { "CACCOUNT", "40702810000000000001" }, new[] { "CBANK", "044525225" }, new[] { "BANK_NAME", "ПАО Сбербанк" },
                                              new[] { "PURPOSE", "Оплата по счету 2" }, new[] { "SUMMA", "100" } })
                    doc.SetValue(new DataCoordinates("PP", field[0]), field[1]);
                // a КБК row's sum typed, and Сохранить pressed with the cell still in edit: a sum that is no number is refused
                Control kbk = Find<Control>(form, "pp_grid");
                ClickOnStrip(AddRowTool(kbk));
                DataGridView view = StartTests.AllControls(kbk).OfType<DataGridView>().Single();
                StartTests.WaitFor(() => view.Rows.Count == 1);
                view.CurrentCell = view.Rows[0].Cells["SUMMA"];
                TypeInCell(view, "abc");
                string said = null;
                AnswerMessage(DialogResult.OK, text => said = text);
                // The cell still holds "abc" in edit; the save commits it first, the conversion
                // fails and a message is shown.
                save().PerformClick();
                Assert.Contains("Не удалось изменить значение ячейки", said);
                said = null;
                TypeInCell(view, "100");
                // After 100 is typed, the save must succeed without showing any message.
                Timer box = AnswerMessage(DialogResult.OK, text => said = text);
                save().PerformClick();
                box.Stop();
                Assert.True(said == null, said);
                link = doc.Link;
                Assert.Empty(m_errors);
                // The link must not start with a minus sign, which would not be a link assigned by
                // the server.
                Assert.False(link.StartsWith("-"));
                // stored under the user's default personal account, in the initial state
                DataRow stored, kbkRow;
                // The server's store is read under its lock, since it is shared with the server
                // serving this session.
                lock (m_session.Server.Store.Lock)
                {
                    DataSet docs = m_session.Server.Store.Docs(m_session.Server.Store.Object(CODE));
                    stored = docs.Tables["PP"].Select("LINK = " + link).Single();
                    kbkRow = docs.Tables["PP_KBK"].Select("LINK_UP = " + link).Single();
                }
                // Compared as boxed values, so ACCOUNT and STATE must be stored as Int32 for
                // Equals to hold.
                Assert.Equal(new object[] { 101, 0 }, new[] { stored["ACCOUNT"], stored["STATE"] });
                Assert.Equal(100m, Convert.ToDecimal(kbkRow["SUMMA"]));
                // The status bar shows the link the save brought back.
                Assert.Equal("ID: " + link, StartTests.AllControls(form).OfType<UltraStatusBar>().Single().Panels["status"].Text);
                // the link the save brought is no change of the user's: closing asks nothing
                string asked = null;
                Timer question = AnswerMessage(DialogResult.No, text => asked = text);
                form.Close();
                question.Stop();
                Assert.True(asked == null, asked);
            }
            finally
            {
                // Closed here only if the test failed before its own Close.
                if (!form.IsDisposed) Close(form, doc);
                SyroNixServer.Store store = m_session.Server.Store;
                lock (store.Lock)
                {
                    DataSet obj = store.Object(CODE);
                    foreach (DataTable table in store.Docs(obj).Tables)
                        foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => r[table.Columns.Contains("LINK") ? "LINK" : "LINK_UP"].ToString() == link).ToList())
                            table.Rows.Remove(row);
                    // The store is saved, so the removed rows are gone from the server's documents
                    // as well.
                    store.SaveDocs(obj);
                }
            }
        }

        private static DocDictionary Accounts(string typed = null)
        {
            // Without typed text the dictionary is prepared for no field; with it, the coordinates
            // point at CORR_NAME and Value carries the text to match.
            DocDictionary dict = DocDictionary.PrepareDictionary(typed == null ? DataCoordinates.Empty : new DataCoordinates("PP", "CORR_NAME"), new DictionaryCallParametres
            {
                DictionaryCode = "DICTIONARY_ACCOUNT", ReferenceDocCode = CODE,
                DictionaryFields = "CORR_NAME,CCORR,LINK", ColumnsFields = "CORR_NAME,CCORR,ACCOUNT", Value = typed
            });
            // Filtered is set only when there is text to filter by.
            dict.Filtered = typed != null;
            // The dictionary must load its records, or the test fails here.
            Assert.True(dict.GetDictionaryWithProgress());
            return dict;
        }

        [Fact]
        public void LocalCorrespondentIsFoundAgainInANewDictionary()
        {
            // The local records of the account dictionary are kept in this file, which the finally
            // block deletes.
            string file = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "SBD", "local", "DICTIONARIES", "DICTIONARY_ACCOUNT_local.xml");
            try
            {
                DocDictionary dict = Accounts();
                WhenOpen<FormDictionaryContent>(window =>
                {
                    // Registered before Добавить is pressed, since that opens the add dialog
                    // modally inside the dictionary window.
                    WhenOpen<FormAddCorrespondent>(add =>
                    {
                        Find<UltraTextEditor>(add, "ute_corr_name").Text = "ИП Петров";
                        Find<UltraTextEditor>(add, "ute_ccorr").Text = "500100732259";
                        Find<UltraTextEditor>(add, "ute_ks").Text = "30101810400000000225";
                        Find<UltraButton>(add, "ubOK").PerformClick();
                    });
                    Tool(window, "Добавить").PerformClick();
                    UltraGrid grid = Find<UltraGrid>(window, "ultraGrid");
                    // The new record must be in the grid once the add dialog closes, so it can be
                    // made active and taken with OK.
                    grid.ActiveRow = grid.Rows.First(r => r.Cells["CCORR"].Text == "500100732259");
                    Find<UltraButton>(window, "ubOK").PerformClick();
                });
                bool shown = dict.Show();
                Assert.Empty(m_errors);
                Assert.True(shown);
                // Values follows the order of DictionaryFields, so the first two are the name and
                // the key.
                Assert.Equal(new[] { "ИП Петров", "500100732259" }, dict.Values.Take(2));
                Assert.True(File.Exists(file));

                // a record picked while typed text hides the local one keeps the local one in the file
                DocDictionary typed = Accounts("Ромашка");
                WhenOpen<FormDictionaryContent>(window =>
                {
                    UltraGrid grid = Find<UltraGrid>(window, "ultraGrid");
                    // The typed filter must leave exactly one record, and Single fails otherwise.
                    grid.ActiveRow = grid.Rows.Single();
                    Find<UltraButton>(window, "ubOK").PerformClick();
                });
                Assert.True(typed.Show());

                DocDictionary again = Accounts();
                // A new dictionary must read the local record back from the file, flagged as local
                // in LOCAL_COLUMN and with its correspondent account in the VALSANO column.
                Assert.Contains(again.CurrentView.Cast<System.Data.DataRowView>(),
                                r => r["CCORR"].ToString() == "500100732259" && r[DocDictionary.LOCAL_COLUMN].ToString() == "1"
                                     && r["VALSANO"].ToString() == "30101810400000000225");
                // Four records: the three server records counted in the first test plus the local
                // one.
                Assert.Equal(4, again.Count);

                // the tinted local record is picked by a double click on it
                WhenOpen<FormDictionaryContent>(window =>
                {
                    UltraGrid grid = Find<UltraGrid>(window, "ultraGrid");
                    DataGridView view = grid.Controls.OfType<DataGridView>().Single();
                    // The view fills its rows later than the grid, so the local record's cell is
                    // waited for.
                    StartTests.WaitFor(() => view.Rows.Cast<DataGridViewRow>().Any(x => x.Cells.Cast<DataGridViewCell>().Any(c => "500100732259".Equals(c.Value))));
                    DataGridViewCell cell = view.Rows.Cast<DataGridViewRow>().SelectMany(x => x.Cells.Cast<DataGridViewCell>()).First(c => "500100732259".Equals(c.Value));
                    // with a server record active, a press on the local record's row selector makes it the record Редактировать opens
                    grid.ActiveRow = grid.Rows.First(r => r.Cells["CCORR"].Text != "500100732259");
                    Rectangle header = view.GetRowDisplayRectangle(cell.RowIndex, false);
                    // The press lands in the middle of the row header, half the header width from
                    // the left edge, on the local record's row.
                    AccountTests.Raise(view, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, view.RowHeadersWidth / 2, header.Y + header.Height / 2, 0));
                    string edited = null;
                    WhenOpen<FormAddCorrespondent>(edit =>
                    {
                        edited = Find<UltraTextEditor>(edit, "ute_corr_name").Text;
                        edit.Close();
                    });
                    Tool(window, "Редактировать").PerformClick();
                    // Редактировать must open the record selected through the row header, not the
                    // server record that was active before.
                    Assert.Equal("ИП Петров", edited);
                    Rectangle at = view.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
                    // the view finds the double-clicked cell where the pointer is
                    Cursor.Position = view.PointToScreen(new Point(at.X + at.Width / 2, at.Y + at.Height / 2));
                    // a click on the record made current by the first selects it and opens no editor, so the double click reaches the grid
                    foreach (int clicks in new[] { 1, 1, 2 })
                    {
                        // No pass may leave the cell in edit mode, since an open editor would take
                        // the double click away from the grid.
                        Assert.False(view.IsCurrentCellInEditMode);
                        var e = new MouseEventArgs(MouseButtons.Left, clicks, at.X + at.Width / 2, at.Y + at.Height / 2, 0);
                        // A single click is raised as down, up and click; the double click as
                        // down, double click (both kinds) and up, with a click count of two.
                        foreach (string name in clicks == 1 ? new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" } : new[] { "OnMouseDown", "OnMouseDoubleClick", "OnDoubleClick", "OnMouseUp" })
                            AccountTests.Raise(view, name, e);
                    }
                    if (window.DialogResult != DialogResult.OK)
                        window.Close();
                });
                Assert.True(again.Show());
                Assert.Empty(m_errors);
                Assert.Equal("ИП Петров", again.Values.First());
            }
            finally
            {
                // File.Delete does nothing when the file is absent, so the cleanup is safe to run
                // however the test ended.
                File.Delete(file);
            }
        }

        [Fact]
        public void LocalBankAndNoteAreAddedFromThePaymentOrderFoundAgainAndUsed()
        {
            string folder = Path.Combine(Environment.GetEnvironmentVariable("APPDATA"), "SBD", "local", "DICTIONARIES");
            Document doc;
            FormDocument form = OpenDocument(out doc);
            try
            {
                // a bank entered in FormAddBank from the bank field's dictionary is taken into the order
                Assert.True(PickInDictionary(doc, "BANK_NAME", (window, grid) =>
                {
                    WhenOpen<FormAddBank>(add =>
                    {
                        Find<UltraTextEditor>(add, "bicText").Text = "044525999";
                        Find<UltraTextEditor>(add, "bankText").Text = "АО Тестбанк";
                        Find<UltraButton>(add, "ubOK").PerformClick();
                    });
                    Tool(window, "Добавить").PerformClick();
                    grid.ActiveRow = grid.Rows.First(r => r.Cells["CBANK"].Text == "044525999");
                }));
                // a note entered in FormAddNote from the note field's dictionary
                Assert.True(PickInDictionary(doc, "NOTE", (window, grid) =>
                {
                    WhenOpen<FormAddNote>(add =>
                    {
                        // only the dictionary's shown field, under its title
                        List<Control> fields = Find<TableLayoutPanel>(add, "tableFields").Controls.Cast<Control>().ToList();
                        Assert.Equal(new[] { "Примечание" }, fields.OfType<Label>().Select(c => c.Text));
                        // The field's editor is taken as the control that follows its label in the
                        // panel's control order.
                        fields[fields.FindIndex(c => c.Text == "Примечание") + 1].Text = "Без НДС";
                        Find<Button>(add, "ubOK").PerformClick();
                    });
                    Tool(window, "Добавить").PerformClick();
                    grid.ActiveRow = grid.Rows.First(r => r.Cells["NOTE"].Text == "Без НДС");
                }));
                Assert.Equal(new[] { "АО Тестбанк", "044525999", "Без НДС" }, new[] { Text(doc, "BANK_NAME"), Text(doc, "CBANK"), Text(doc, "NOTE") });

                // the next calls of both dictionaries find them again among their records, as local ones, and use them
                foreach (string field in new[] { "BANK_NAME", "CBANK", "NOTE" })
                    doc.SetValue(new DataCoordinates("PP", field), "");
                foreach (string field in new[] { "BANK_NAME", "NOTE" })
                    Assert.True(PickInDictionary(doc, field, (window, grid) =>
                        grid.ActiveRow = grid.Rows.Single(r => r.Cells[DocDictionary.LOCAL_COLUMN].Text == "1")));
                Assert.Equal(new[] { "АО Тестбанк", "044525999", "Без НДС" }, new[] { Text(doc, "BANK_NAME"), Text(doc, "CBANK"), Text(doc, "NOTE") });
                Assert.Empty(m_errors);
            }
            finally
            {
                Close(form, doc);
                foreach (string code in new[] { "DICTIONARY_BANK", "DICTIONARY_NOTE" })
                    File.Delete(Path.Combine(folder, code + "_local.xml"));
            }
        }

        [Fact]
        public void SearchByDateRangeFindsTheMatchingDocuments()
        {
            Document doc;
            FormDocument form = OpenDocument(out doc);
            try
            {
                string dateText = null;
                var found = new List<string>();
                // The whole search runs inside OnCallDictionary on PURPOSE: the search form, its
                // date dialog, then the list of found documents, each answered by its own timer.
                WhenOpen<FormSearch>(search =>
                {
                    UltraGrid grid = Find<UltraGrid>(search, "ultraGrid");
                    UltraGridRow date = grid.Rows.First(r => r.Cells["VAR_CODE"].Text == "DATE");
                    WhenOpen<FormSearchDate>(dates =>
                    {
                        Find<RadioButton>(dates, "beetweenRadio").Checked = true;
                        Find<UltraDateTimeEditor>(dates, "lowDate").Value = new DateTime(2025, 1, 12);
                        Find<UltraDateTimeEditor>(dates, "highDate").Value = new DateTime(2025, 1, 31);
                        Find<UltraButton>(dates, "okButton").PerformClick();
                    });
                    // a double click on the value of the date row opens the date dialog
                    grid.ActiveCell = date.Cells["text"];
                    DataGridView view = grid.Controls.OfType<DataGridView>().Single();
                    // The hosted view tags its rows with the grid rows and its columns with the
                    // grid columns, which is how the date row's cell is found.
                    DataGridViewRow viewRow = view.Rows.Cast<DataGridViewRow>().Single(r => r.Tag == date);
                    int column = view.Columns.Cast<DataGridViewColumn>().Single(c => c.Tag == date.Cells["text"].Column).Index;
                    // OnCellDoubleClick is protected, so it is invoked through reflection and
                    // returns only after the date dialog has closed.
                    typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                                        .Invoke(view, new object[] { new DataGridViewCellEventArgs(column, viewRow.Index) });
                    // The date row's text is read back once the dialog has written the range into
                    // it.
                    dateText = date.Cells["text"].Text;
                    WhenOpen<FormDictionaryContent>(list =>
                    {
                        UltraGrid rows = Find<UltraGrid>(list, "ultraGrid");
                        found.AddRange(rows.Rows.Select(r => r.Cells["NUMBER"].Text));
                        rows.ActiveRow = rows.Rows[0];
                        Find<UltraButton>(list, "ubOK").PerformClick();
                    });
                    // Registered before OK, because OK runs the search and opens the result list
                    // modally.
                    Find<Button>(search, "ubOK").PerformClick();
                });
                bool picked = doc.OnCallDictionary(new DataCoordinates("PP", "PURPOSE"), null);
                Assert.Empty(m_errors);
                Assert.True(picked);
                // The expected text uses the current culture's short date format, as the dialog
                // does.
                Assert.Equal("Между " + new DateTime(2025, 1, 12).ToShortDateString() + " и " + new DateTime(2025, 1, 31).ToShortDateString(), dateText);
                // only payment order 2 (14.01.2025) lies in the range; its purpose is taken over
                Assert.Equal(new[] { "2" }, found);
                Assert.Equal("Возмещение расходов по счету 7", Text(doc, "PURPOSE"));
            }
            finally
            {
                Close(form, doc);
            }
        }

        [Fact]
        public void DateDialogWritesTheRangeAndReadsItBack()
        {
            string[] result;
            // Two empty strings stand for no range, which is why the empty option is checked on
            // opening.
            using (var dates = new FormSearchDate(new[] { "", "" }))
            {
                dates.Show();
                Assert.True(Find<RadioButton>(dates, "emptyRadio").Checked);
                Find<RadioButton>(dates, "beetweenRadio").Checked = true;
                Find<UltraDateTimeEditor>(dates, "lowDate").Value = new DateTime(2025, 1, 1);
                Find<UltraDateTimeEditor>(dates, "highDate").Value = new DateTime(2025, 1, 31);
                Find<UltraButton>(dates, "okButton").PerformClick();
                result = dates.Result;
            }
            Assert.StartsWith("Между ", result[0]);
            // Each bound is written as yyyyMMdd between four single quotes, joined with and.
            Assert.Equal("''''20250101'''' and ''''20250131''''", result[1]);

            // The first dialog's result is passed back in, so the dialog must restore the between
            // option and both dates from it.
            using (var again = new FormSearchDate(result))
            {
                again.Show();
                Assert.True(Find<RadioButton>(again, "beetweenRadio").Checked);
                Assert.Equal(new DateTime(2025, 1, 31), Find<UltraDateTimeEditor>(again, "highDate").DateTime);
                // one day: from its midnight to the end of that day
                Find<RadioButton>(again, "forRadio").Checked = true;
                Find<UltraDateTimeEditor>(again, "forDate").Value = new DateTime(2025, 1, 14);
                Find<UltraButton>(again, "okButton").PerformClick();
                Assert.StartsWith("За ", again.Result[0]);
                // One day runs from its midnight up to one day later less two milliseconds, worked
                // out in the SQL itself with dateadd.
                Assert.Equal("''''20250114'''' and dateadd( millisecond, -2, dateadd(day, 1,''''20250114''''))", again.Result[1]);
            }
        }
    }
}
