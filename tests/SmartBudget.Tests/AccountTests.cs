using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using NPOI.HSSF.UserModel;
using PelneNo.Services;
using VALSANO.Web.SmartBudget;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.DocumentClasses;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.Service;
using Xunit;
using Document = VALSANO.Web.SmartBudget.DocumentClasses.Document;
using DocumentList = VALSANO.Web.SmartBudget.Classes.DocumentList;

namespace SmartBudget.Tests
{
    /// <summary>A personal account's state, primary documents, the payment-order reader and the signing settings.</summary>
    [Collection("session")]
    public class AccountTests : IDisposable
    {
        private readonly Session m_session;
        private readonly Boxes m_boxes = new Boxes();

        public AccountTests(Session session)
        {
            m_session = session;
            Session.UseWindowsFormsContext();
        }

        public void Dispose()
        {
            m_boxes.Dispose();
            Assert.Empty(m_boxes.Asked);
        }

        private FormMain StartMain()
        {
            m_session.WriteUserConfig();
            FormMain main = Program.Start((text, buttons, icon) => DialogResult.Cancel, () => false);
            main.Show();
            return main;
        }

        /// <summary>The form's fields of that prefix and the titles beside them overlap none of each other.</summary>
        private static void Apart(Form form, string prefix)
        {
            Control[] fields = StartTests.AllControls(form).Where(c => c.Name.StartsWith(prefix)).ToArray();
            Control[] all = fields.Concat(fields.SelectMany(f => f.Parent.Controls.OfType<UltraLabel>())).Distinct().ToArray();
            Assert.True(fields.Length > 1, fields.Length + " fields");
            Assert.All(all, c => Assert.DoesNotContain(all, o => o != c && o.Bounds.IntersectsWith(c.Bounds)));
        }

        [Fact]
        public void AccountStateIsEvaluatedFromTheServersData()
        {
            FormMain main = StartMain();
            FormLsDocument form = null;
            FormDocumentList orders = main.OpenList("DOCUMENTS_T0401002", "2");
            string order = null;
            try
            {
                // an order of the account with a КБК row left empty, as the grid's Добавить строку adds it, adds to no sum
                order = SaveOrderWithAnEmptyKbkRow(orders);
                FormDocumentList list = main.OpenList("LOCAL_STATE_OBJECT", "8");
                form = (FormLsDocument)list.OpenDocument("");
                LsDocument doc = form.Document;
                string alias = doc.Schema.ResolveAlias("0");
                StartTests.WaitFor(() => doc.GetRowCount(alias) > 0);
                Apart(form, "ls_");
                Assert.Equal("Вычислить", form.Controls.Find("ls_evaluate", true).Single().Text);
                // a save with no account is refused, the field named
                StartTests.WaitFor(() => ListTests.MainTools(main).Contains("Сохранить"));
                Assert.False(form.ExecuteSave());
                Assert.Contains("Не заполнены следующие обязательные реквизиты:\r\n1. Лицевой счет", Assert.Single(m_boxes.Asked));
                m_boxes.Asked.Clear();
                doc.SetValue(new DataCoordinates(alias, "CACCOUNT"), "03123000101");
                doc.SetValue(new DataCoordinates(alias, "ACCOUNT"), 101);
                doc.SetValue(new DataCoordinates(alias, "DATE"), new DateTime(2025, 1, 31));
                // the date's box clicked off, the field left, and the box clicked on again: the ticked date is the document's
                DateTimePicker date = StartTests.AllControls(form).OfType<DateTimePicker>().Single();
                ClickBox(date);
                Raise(date, "OnLeave", EventArgs.Empty);
                ClickBox(date);
                Assert.Equal(new DateTime(2025, 1, 31), doc.GetValue(new DataCoordinates(alias, "DATE")));

                // the document's button: the payment orders of the account up to the date, per KBK
                bool evaluated = false;
                doc.AfterEvaluateState += (s, e) => evaluated = true;
                doc.OnButtonAction();
                StartTests.WaitFor(() => evaluated);
                Assert.Equal(new[] { "10000.00", "5000.00", "4200.50" }, StartTests.Column(form.StateGrid, "SUMMA"));

                // the sum total, under its column after the rows in the sheet of "В Excel"
                doc.ExportExcel(form.StateGrid);
                FileInfo file = new DirectoryInfo(Mapper.ProtocolsPath).GetFiles("*.xls").OrderByDescending(f => f.LastWriteTimeUtc).First();
                using (FileStream fs = file.OpenRead())
                {
                    var sheet = new HSSFWorkbook(fs).GetSheetAt(0);
                    int col = sheet.GetRow(5).Cells.First(c => c.StringCellValue == form.StateGrid.DisplayLayout.Bands[0].Columns["SUMMA"].Header.Caption).ColumnIndex;
                    Assert.Equal(19200.50, sheet.GetRow(6 + 3).GetCell(col).NumericCellValue);
                }

                // the new recount: one row per account, the new order in it
                evaluated = false;
                doc.AfterEvaluateNewState += (s, e) => evaluated = true;
                doc.EvaluateNewState();
                StartTests.WaitFor(() => evaluated);
                Assert.Equal(new[] { "19201.50" }, StartTests.Column(form.StateGrid, "SUMMA"));
            }
            finally
            {
                // closing would ask to save the entered values
                if (form != null)
                {
                    form.Hide();
                    form.Dispose();
                }
                if (order != null)
                    orders.DeleteDocuments(new[] { order });
                main.Close();
            }
        }

        /// <summary>A new payment order dated within the state's range, saved from its window with one empty КБК row; its link.</summary>
        private static string SaveOrderWithAnEmptyKbkRow(FormDocumentList orders)
        {
            var window = (FormDocument)orders.OpenDocument("");
            try
            {
                var doc = (Document)typeof(FormDocument).GetField("m_doc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
                DocumentTests.ClickOnStrip(DocumentTests.AddRowTool(window.Controls.Find("pp_grid", true).Single()));
                foreach (var field in new[] { new[] { "NUMBER", "79" }, new[] { "CORR_NAME", "ООО \"Ромашка\"" }, new[] { "PURPOSE", "Оплата по счету 3" }, new[] { "SUMMA", "1" } })
                    doc.SetValue(new DataCoordinates("PP", field[0]), field[1]);
                doc.SetValue(new DataCoordinates("PP", "DATE"), new DateTime(2025, 1, 20));
                SaveDocumentResult saved = doc.SaveToServer();
                Assert.True(string.IsNullOrEmpty(saved.ER), saved.ER);
                return saved.LN;
            }
            finally
            {
                // closing would ask to save
                window.Dispose();
            }
        }

        /// <summary>A click on the check box of a date picker, as the window gets it.</summary>
        private static void ClickBox(DateTimePicker picker)
        {
            var at = new MouseEventArgs(MouseButtons.Left, 1, 8, picker.Height / 2, 0);
            Raise(picker, "OnMouseDown", at);
            Raise(picker, "OnMouseUp", at);
        }

        internal static void Raise(Control control, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>Файл → Лицевой счет по умолчанию…: that account entered and OK.</summary>
        internal static void EnterDefaultAccount(FormMain main, string account)
        {
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    FormAccount form = Application.OpenForms.OfType<FormAccount>().FirstOrDefault(f => f.Visible);
                    if (form == null)
                        return;
                    timer.Stop();
                    form.Controls.Find("tbAccount", true).Single().Text = account;
                    ((Button)form.Controls.Find("btOk", true).Single()).PerformClick();
                };
                timer.Start();
                main.EditAccount();
            }
        }

        [Fact]
        public void RefusedDefaultAccountIsShownAndTheServersOneKept()
        {
            FormMain main = StartMain();
            try
            {
                UltraStatusBar bar = main.Controls.OfType<UltraStatusBar>().Single();
                StartTests.WaitFor(() => bar.Panels["status"].Text.Contains("Лицевой счет: "));
                string shown = bar.Panels["status"].Text;
                // the field emptied and OK, which the server refuses
                EnterDefaultAccount(main, "");
                Assert.Contains("Лицевой счет  не доступен пользователю.", Assert.Single(m_boxes.Asked));
                m_boxes.Asked.Clear();
                StartTests.WaitFor(() => bar.Panels["status"].Text == shown);
            }
            finally
            {
                main.Close();
            }
        }

        [Fact]
        public void AttachedPrimaryFileIsReadBack()
        {
            FormMain main = StartMain();
            string source = Path.Combine(m_session.AppData, "scan.txt");
            File.WriteAllText(source, "Счет-фактура 5 от 20.01.2025");
            string link = null;
            FormDocumentList list = null;
            FormDocument form = null;
            try
            {
                list = main.OpenList("DOCUMENT_MODE_PRIMARY_IMAGE", "9");
                StartTests.WaitFor(() => list.Grid.Rows.Count > 0);
                ServerResult got = DocumentList.LoadPrimaryDocument(list.DocumentList.GetPrimaryPaths(new[] { "1501" })[0]);
                Assert.True(got.S, got.L);
                Assert.StartsWith("Акт сверки", File.ReadAllText((string)((ServerQueryResult)got).Data));

                // a window closed while it still loads closes
                Form early = list.OpenDocument("");
                early.Close();
                Assert.True(early.IsDisposed);

                // a new primary document with a file, saved to the server, comes back in the list
                form = (FormDocument)list.OpenDocument("");
                var doc = (Document)typeof(FormDocument).GetField("m_doc", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                bool filled = false;
                doc.AfterFillDocument += (s, e) => filled = true;
                StartTests.WaitFor(() => filled);
                Apart(form, "pi_");
                // the file chooser's button is tall enough for Mono to draw its text (it draws none below about 22 px)
                Assert.True(StartTests.AllControls(form.Controls.Find("pi_file", true).Single()).OfType<UltraButton>().Single().Height >= 22);
                string alias = doc.Schema.ResolveAlias("1");
                doc.SetValue(new DataCoordinates(alias, "filename"), source);
                SaveDocumentResult saved = doc.SaveToServer();
                link = saved.LN;
                Assert.True(string.IsNullOrEmpty(saved.ER), saved.ER);
                list.LoadList(true, false);

                ServerResult back = DocumentList.LoadPrimaryDocument(list.DocumentList.GetPrimaryPaths(new[] { link })[0]);
                Assert.True(back.S, back.L);
                Assert.Equal(File.ReadAllText(source), File.ReadAllText((string)((ServerQueryResult)back).Data));
            }
            finally
            {
                // closing would ask to save a document left changed
                if (form != null)
                    form.Dispose();
                if (link != null)
                    list.DeleteDocuments(new[] { link });
                main.Close();
            }
        }

        [Fact]
        public void PaymentOrderIsReadThroughTheReaderLibrary()
        {
            string saved = SmartClientSettings.ReaderDllPath;
            // the shipped setting (none: the bare name, found in the program's folder) and a full path
            foreach (string dll in new[] { "", Path.Combine(Session.Bin, "BPKnlApi.dll") })
            {
                SmartClientSettings.ReaderDllPath = dll;
                try
                {
                    Assert.Equal(0, PaymentScanner.LoadLibrary());
                    string xml;
                    Assert.Equal(0, PaymentScanner.GetPaymentXMLData(out xml));
                    Assert.Equal(File.ReadAllText(Path.Combine(Session.Bin, "payment.xml")), xml);
                }
                finally
                {
                    Assert.True(PaymentScanner.CloseLibrary());
                    SmartClientSettings.ReaderDllPath = saved;
                }
            }
        }

        [Fact]
        public void CryptoSettingsComeFromTheServer()
        {
            m_session.WriteUserConfig();
            ServerResult result = CryptoSettings.GetCryptoSettings();
            Assert.True(result.S, result.L);
            var settings = (CryptoSettings)((ServerQueryResult)result).Data;
            Assert.Equal("4A7F0C21D95E3B8866A1F0E2C47D19B3A5E6F708", settings.CertID);
            Assert.Equal(75, settings.Provider);

            // a setting without the provider part is a failed result, not an exception
            DataRow row = m_session.Server.Store.Setting("CRYPTO_SETTINGS");
            object value = row["VALUE"];
            try
            {
                row["VALUE"] = "4A7F0C21D95E3B8866A1F0E2C47D19B3A5E6F708";
                Assert.False(CryptoSettings.GetCryptoSettings().S);
            }
            finally
            {
                row["VALUE"] = value;
            }
        }
    }
}
