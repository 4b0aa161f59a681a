/*
 * Drives the running main window and the report managers against the session's server and checks
 * what they produce end to end. The constructor writes the user config and starts the program with
 * a message callback that always answers Cancel and a log-in callback that declines. Dispose
 * closes the window and requires the Boxes helper to have recorded nothing. The tests cover the
 * report path (settings, variant and data loaded, then DBF and ini written, then the generator
 * workbook filled and its macro run), the list's Excel export, the HTML register for two links,
 * and a service mode driven by timers because its windows are modal. Shared state, such as the DBF
 * path and a document's STATE, is restored in finally blocks.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using VALSANO.Web.SmartBudget;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.Service;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using ObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;

namespace SmartBudget.Tests
{
    /// <summary>Reports, the list's export to Excel, the print register and service modes.</summary>
    [Collection("session")]
    public class ReportTests : IDisposable
    {
        private readonly Session m_session;
        private readonly FormMain m_main;
        /// <summary>
        /// Created for each test; Dispose requires its Asked list to be empty, so the test fails if
        /// anything was recorded there.
        /// </summary>
        private readonly Boxes m_boxes = new Boxes();

        public ReportTests(Session session)
        {
            m_session = session;
            // Installs the Windows Forms context before the program starts, so work it begins
            // reports back to this thread.
            Session.UseWindowsFormsContext();
            m_session.WriteUserConfig();
            // The first callback answers every message with Cancel and the second returns false.
            m_main = Program.Start((text, buttons, icon) => DialogResult.Cancel, () => false);
            m_main.Show();
        }

        public void Dispose()
        {
            m_main.Close();
            m_boxes.Dispose();
            Assert.Empty(m_boxes.Asked);
        }

        /// <summary>
        /// Reads FormPrint's private generated HTML through reflection; the register and protocol
        /// checks below read the rendered output this way.
        /// </summary>
        internal static readonly FieldInfo HtmlCode = typeof(FormPrint).GetField("m_htmlCode", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Passes the named report manager through ObjectManager.PrepareManager, runs Load, and
        /// casts the result to a DataSet.
        /// </summary>
        private static DataSet LoadReport(string code, params string[] args)
        {
            return (DataSet)ObjectManager.PrepareManager(NewReportManager.GetReportManager(code, args)).Load();
        }

        [Fact]
        public void ReportDbfHoldsTheServersRowsAndExcelRunsTheTemplateMacro()
        {
            DataSet settings = LoadReport("rep_settings", "REPORT_PP", "", "", "");
            DataSet variant = LoadReport("rep_variant", "REPORT_PP", "2", "");
            // rep_data takes fourteen positional arguments: the connection string, the report code
            // and the two period bounds, with the rest left empty.
            string[] a = Enumerable.Repeat("", 14).ToArray();
            a[0] = SmartClientSettings.ConnectionString;
            a[1] = "REPORT_PP";
            a[2] = "01.01.2025";
            a[3] = "31.01.2025";
            DataSet data = LoadReport("rep_data", a);
            int count = data.Tables["data"].Rows.Count;
            Assert.True(count >= 2);

            string folder = Path.Combine(m_session.AppData, "report");
            // pathDbf is static and shared by every test, so it is redirected into the session
            // folder and put back in finally.
            string saved = ExportDBF.pathDbf;
            ExportDBF.pathDbf = folder + "/DBF/";
            try
            {
                DataRow v = variant.Tables[0].Rows[0];
                var export = new ExportDBF((string)v["checks"], (string)v["texts"], (string)v["options"], data, settings, (string)v["otVals"])
                                 { templName = (string)settings.Tables["report"].Rows[0]["TEMPLATE"] };
                // createReport returns 0 on success; the DBF and ini read below come from this
                // call, using the variant's options and the template named in settings.
                Assert.Equal(0, export.createReport(ExportDBF.pathTempl, ExportDBF.pathDbf));

                // dBase (Visual FoxPro) table in cp1251 with both documents
                byte[] dbf = File.ReadAllBytes(ExportDBF.pathDbf + "c_data.dbf");
                Assert.Equal(0x30, dbf[0]);
                // Offset 4 of a dBase header holds the 32-bit record count, so it must equal the
                // number of rows rep_data returned.
                Assert.Equal(count, BitConverter.ToInt32(dbf, 4));
                Assert.Equal(201, dbf[29]);
                // The bytes are decoded as code page 1251 so the Cyrillic names in the records can
                // be searched as text.
                string text = Encoding.GetEncoding(1251).GetString(dbf);
                Assert.Contains("Ромашка", text);
                Assert.Contains("Городская больница", text);

                // the report generator workbook gets the ini's cells and its macro is run
                string maker = Path.Combine(folder, "repmaker.xls");
                // A fresh one-sheet workbook is written first, so ExcelWrapper has an existing
                // file to open and fill.
                var book = new HSSFWorkbook();
                book.CreateSheet("Лист1");
                using (FileStream fs = File.Create(maker))
                    book.Write(fs);
                // The constructor does all the work: the ini's values land in the workbook, and
                // the macro it runs is recorded in MacrosRun on the last Excel instance.
                new ExcelWrapper(maker, ExportDBF.pathDbf + "v_report.ini");
                Assert.Equal(new[] { "MakeReport" }, Excel.ApplicationClass.Started.Last().MacrosRun);
                using (FileStream fs = File.OpenRead(maker))
                {
                    ISheet sheet = new HSSFWorkbook(fs).GetSheetAt(0);
                    // Row 1 holds the template name in cell 1 and the query in cell 3, counting
                    // from zero.
                    Assert.Equal("pp_period.xlt", sheet.GetRow(1).GetCell(1).StringCellValue);
                    Assert.Equal("select * from c_data.dbf", sheet.GetRow(1).GetCell(3).StringCellValue);
                }
            }
            finally
            {
                ExportDBF.pathDbf = saved;
            }
        }

        [Fact]
        public void ListExportedToExcelReadsBackWithItsRows()
        {
            FormDocumentList list = m_main.OpenList("DOCUMENTS_T0401002", "2");
            try
            {
                // The list loads in the background, so the rows are counted only after at least
                // one has arrived.
                StartTests.WaitFor(() => list.Grid.Rows.Count > 0);
                int count = list.Grid.Rows.Count;
                // Counts the Excel instances before the export so the test can require exactly one
                // new instance.
                int opened = Excel.ApplicationClass.Started.Count;
                list.ExecutePlugin("SmartBudget.ExportExcel");

                // the new file in the protocols folder, opened in Excel
                FileInfo file = new DirectoryInfo(Mapper.ProtocolsPath).GetFiles("DOCUMENTS_T0401002*.xls")
                                    .OrderByDescending(f => f.LastWriteTimeUtc).First();
                // The export opens one new Excel instance, and its active workbook must be the
                // newest matching file in the protocols folder.
                Assert.Equal(opened + 1, Excel.ApplicationClass.Started.Count);
                Assert.Equal(file.FullName, Excel.ApplicationClass.Started.Last().ActiveWorkbook.FullName);
                using (FileStream fs = file.OpenRead())
                {
                    ISheet sheet = new HSSFWorkbook(fs).GetSheetAt(0);
                    // Row 1, cell 1 holds the title: the list's caption followed by " на: ".
                    Assert.StartsWith(list.Text + " на: ", sheet.GetRow(1).GetCell(1).StringCellValue);
                    // the header row at 5, titled as the list's headers (the marks column left out), then the documents
                    Assert.Equal(new[] { "Номер", "Дата", "Сумма", "Получатель", "Назначение платежа", "Состояние" },
                                 sheet.GetRow(5).Cells.Select(c => c.StringCellValue));
                    // Data rows start at row 6, directly under the header, one for each grid row
                    // counted earlier.
                    string rows = string.Join("\n", Enumerable.Range(6, count).Select(r => string.Join("|", sheet.GetRow(r).Cells.Select(c => c.ToString()))));
                    Assert.Contains("Ромашка", rows);
                    Assert.Contains("Городская больница", rows);
                    // Nothing follows the last document, so no rows beyond the grid's rows were
                    // exported.
                    Assert.Null(sheet.GetRow(6 + count));
                }
            }
            finally
            {
                list.Close();
            }
        }

        [Fact]
        public void RegisterOfTwoLinksHoldsBothDocuments()
        {
            var form = new FormPrint(new[] { "1001", "1002" });
            try
            {
                form.Show();
                // The HTML is produced after showing; waiting until the field is non-empty lets
                // the pumped messages finish the build.
                StartTests.WaitFor(() => ((string)HtmlCode.GetValue(form)).Length > 0);
                string html = (string)HtmlCode.GetValue(form);
                Assert.Contains("Ромашка", html);
                Assert.Contains("Городская больница", html);
                // The total line counts the documents, so two links give 2.
                Assert.Contains("Итого: 2", html);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void ServiceModeShowsItsProtocolAndChangesTheDocument()
        {
            // Reads the server store directly to find document 1001 and remember its STATE, which
            // the finally block writes back.
            DataSet obj = m_session.Server.Store.Object("DOCUMENTS_T0401002");
            DataTable main = m_session.Server.Store.Docs(obj).Tables["PP"];
            DataRow doc = main.Rows.Cast<DataRow>().Single(r => r["LINK"].ToString() == "1001");
            object state = doc["STATE"];

            string html = null;
            // the mode's progress window and its result window are modal: started from a timer,
            // the result is read and closed by another
            var start = new Timer { Interval = 50 };
            // Fires once and stops itself first, so the modal loops inside ExecServiceModule
            // cannot run this handler again.
            start.Tick += (s, e) =>
            {
                start.Stop();
                CommonUtils.ExecServiceModule("DOCUMENTS_T0401002", "SEND", new[] { "1001" });
            };
            // Polls every 20 ms from inside the modal loops for the window titled Результат, reads
            // its HTML and closes it, which lets the mode call return.
            var answer = new Timer { Interval = 20 };
            answer.Tick += (s, e) =>
            {
                FormPrint result = Application.OpenForms.OfType<FormPrint>().FirstOrDefault(f => f.Text == "Результат");
                // Until that window exists the tick does nothing and polling continues.
                if (result == null)
                    return;
                answer.Stop();
                html = (string)HtmlCode.GetValue(result);
                result.Close();
            };
            try
            {
                start.Start();
                answer.Start();
                // Both timers run on this thread only while messages are pumped, and WaitFor does
                // the pumping.
                StartTests.WaitFor(() => html != null);
                Assert.Contains("Отправить в банк", html);
                Assert.Contains("STATE = 1", html);
                // The row object held by the test changed, so the mode wrote into the same store.
                Assert.Equal("1", doc["STATE"].ToString());
            }
            finally
            {
                start.Dispose();
                answer.Dispose();
                // Restores the old state under the store's lock and accepts the change before
                // saving, so later tests see the document as it was.
                lock (m_session.Server.Store.Lock)
                {
                    doc["STATE"] = state;
                    main.AcceptChanges();
                    m_session.Server.Store.SaveDocs(obj);
                }
            }
        }
    }
}
