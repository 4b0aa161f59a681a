// Stand-in for the program's application server (SyroNix): reports, the register and service modes.
// A report (reports/<CODE>.xml: report, c_nastr, rekv, variant) answers its settings, variants and
// data (the stored documents of its object); the register and a service mode answer packed HTML
// made from the stored documents; a service mode (objects/<CODE>.xml,
// table modes: MODE_CODE, NAME, FIELD, VALUE) sets FIELD to VALUE in each document it is run on;
// the executable (initial) document (SaveExecDoc) writes its rows into the documents of its
// SOURCE_OBJECT and answers the protocol the same way.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PelneNo.Services;

namespace SyroNixServer
{
    public sealed class ReportOps : Ops
    {
        public ReportOps(Store store) : base(store) { }

        /// <summary>The register (реестр) of the given documents: their list fields and the totals.</summary>
        public ServerQueryResult CreateReestrReport(string cS, string[] docLinks)
        {
            Store.Login(cS);
            var html = new StringBuilder(Head);
            foreach (string file in Directory.GetFiles(Path.Combine(Store.Folder, "objects"), "*.xml").OrderBy(f => f))
            {
                DataSet obj = Store.Object(Path.GetFileNameWithoutExtension(file));
                DataTable main = Store.Docs(obj).Tables[DocumentOps.MainAlias(obj)];
                string key = Store.Property(obj, "CLOSE_CODE");
                DataRow[] rows = main.Rows.Cast<DataRow>().Where(r => (docLinks ?? new string[0]).Contains(r[key].ToString())).ToArray();
                if (rows.Length == 0)
                    continue;
                DataRow[] fields = obj.Tables["list"].Rows.Cast<DataRow>().Where(f => main.Columns.Contains(f["FIELD_DATA"].ToString())).ToArray();
                html.AppendFormat("<h3>Реестр: {0}</h3><table border=\"1\" cellspacing=\"0\"><tr><th>№</th>", Enc(obj.Tables["object"].Rows[0]["NAME"]));
                foreach (DataRow f in fields)
                    html.AppendFormat("<th>{0}</th>", Enc(f["TITLE"]));
                html.Append("</tr>");
                for (int i = 0; i < rows.Length; i++)
                {
                    html.AppendFormat("<tr><td>{0}</td>", i + 1);
                    foreach (DataRow f in fields)
                        html.AppendFormat("<td>{0}</td>", Text(rows[i][f["FIELD_DATA"].ToString()]));
                    html.Append("</tr>");
                }
                html.AppendFormat("<tr><td>Итого: {0}</td>", rows.Length);
                foreach (DataRow f in fields)
                {
                    DataColumn c = main.Columns[f["FIELD_DATA"].ToString()];
                    html.AppendFormat("<td>{0}</td>", c.DataType == typeof(decimal)
                        ? Text(rows.Where(r => r[c] != DBNull.Value).Sum(r => (decimal)r[c])) : "");
                }
                html.Append("</tr></table>");
            }
            if (html.ToString().IndexOf("<table", StringComparison.Ordinal) < 0)
                throw new Refusal("Не найдено ни одного документа для реестра.");
            return Packed(html.Append("</body></html>").ToString());
        }

        /// <summary>Runs a service mode of the object on the documents and answers its protocol.</summary>
        public ServerQueryResult ExecuteServiceMode(string cS, string d, string m, string[] l)
        {
            Store.Login(cS);
            int done;
            return Packed(RunMode(d, m, l, out done));
        }

        /// <summary>Saves an executable (initial) document: the rows of its main alias, read from the save
        /// script as SaveDocument reads it, go into the documents of its SOURCE_OBJECT that they name by
        /// key, in the columns both have (a row without a key names none); answers the packed protocol.</summary>
        public ServerQueryResult SaveExecDoc(string cS, string oC, string q)
        {
            Store.Login(cS);
            DataSet obj = Store.Object(oC);
            string source = Store.Property(obj, "SOURCE_OBJECT");
            if (source.Length == 0)
                throw new Refusal(string.Format("Объект {0} не исполняемый документ: не задан SOURCE_OBJECT.", oC));
            DataSet src = Store.Object(source), docs = Store.Docs(src);
            DataTable rows = SaveScript.Parse(q ?? "", Store.Template(obj), Store.Property(obj, "SAVE_OBJECT_METHOD_SQL")).Tables[DocumentOps.MainAlias(obj)];
            DataTable main = docs.Tables[DocumentOps.MainAlias(src)];
            string key = Store.Property(obj, "CLOSE_CODE"), srcKey = Store.Property(src, "CLOSE_CODE");
            StringBuilder html = Protocol(obj.Tables["object"].Rows[0]["NAME"]);
            foreach (DataRow row in rows.Rows)
            {
                string link = row[key].ToString();
                if (link.Length == 0)
                    continue;
                DataRow doc = main.Rows.Cast<DataRow>().FirstOrDefault(r => r[srcKey].ToString() == link);
                var changes = new List<string>();
                if (doc != null)
                    foreach (DataColumn c in rows.Columns)
                        if (c.ColumnName != key && main.Columns.Contains(c.ColumnName) && !Equals(doc[c.ColumnName], row[c]))
                        {
                            doc[c.ColumnName] = row[c];
                            changes.Add(string.Format("{0} = {1}", Enc(c.ColumnName), Text(row[c])));
                        }
                html.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>", Enc(link),
                                  doc == null ? "не найден" : changes.Count == 0 ? "без изменений" : string.Join("; ", changes));
            }
            docs.AcceptChanges();
            Store.SaveDocs(src);
            return Packed(html.Append("</table></body></html>").ToString());
        }

        /// <summary>The older service-mode call (Utils.ExecServiceModule) as SQL: the links in a temp
        /// table and exec EXECUTE_SERVICE_MODES; answers Tables[0] (result, htmlcode). Other SQL is refused.</summary>
        public ServerQueryResult ExecutePackedDataSet(string cS, string q)
        {
            Store.Login(cS);
            DataSet state = StateOps.Answer(Store, q) ?? SearchOps.Answer(Store, q);
            if (state != null)
                return Packed(state);
            Match m = ServiceModesSql.Match(q ?? "");
            if (!m.Success)
                throw new Refusal(string.Format("Заменитель сервера приложений не выполняет SQL: {0}", (q ?? "").Trim()));
            string[] links = m.Groups["rec"].Captures.Cast<Capture>().Select(c => c.Value).ToArray();
            int done;
            string html = RunMode(m.Groups["doc"].Value.Replace("''", "'"), m.Groups["mode"].Value.Replace("''", "'"), links, out done);
            var table = new DataTable("Table");
            table.Columns.Add("result", typeof(int));
            table.Columns.Add("htmlcode", typeof(string));
            table.Rows.Add(done, done > 0 ? html : "Ни один документ не обработан.");
            var ds = new DataSet("result");
            ds.Tables.Add(table);
            return Packed(ds);
        }

        /// <summary>The same SQL sent packed (CommonUtils.GetDataSet).</summary>
        public ServerQueryResult ExecutePackedDS(string cS, byte[] q)
        {
            return ExecutePackedDataSet(cS, VALSANO.Web.SmartBudget.KSPrimary.Misc.UnPackData<string>(q));
        }

        private static readonly Regex ServiceModesSql = new Regex(
            @"^\s*(if\s+object_id\('tempdb\.\.(?<t>#\w+)'\)\s+is\s+not\s+null\s+drop\s+table\s+\k<t>\s+)?create\s+table\s+(?<t2>#\w+)\s*\(\s*record\s+int\s*\)" +
            @"(\s*insert\s+into\s+\k<t2>\s*\(\s*record\s*\)\s*values\s*\(\s*(?<rec>-?\d+)\s*\))*" +
            @"\s*exec\s+(dbo\.)?EXECUTE_SERVICE_MODES\s+@cDocCode\s*=\s*'(?<doc>(''|[^'])*)'\s*,\s*@cModeCode\s*=\s*'(?<mode>(''|[^'])*)'\s*,\s*@cTable\s*=\s*\k<t2>\s*$",
            RegexOptions.IgnoreCase);

        private string RunMode(string d, string m, string[] l, out int done)
        {
            DataSet obj = Store.Object(d);
            DataRow mode = obj.Tables.Contains("modes")
                ? obj.Tables["modes"].Rows.Cast<DataRow>().FirstOrDefault(r => string.Equals(r["MODE_CODE"].ToString(), m, StringComparison.OrdinalIgnoreCase))
                : null;
            if (mode == null)
                throw new Refusal(string.Format("Сервисный режим {0} объекта {1} не описан в данных сервера.", m, d));
            DataSet docs = Store.Docs(obj);
            DataTable main = docs.Tables[DocumentOps.MainAlias(obj)];
            string key = Store.Property(obj, "CLOSE_CODE"), field = mode["FIELD"].ToString();
            StringBuilder html = Protocol(mode["NAME"]);
            done = 0;
            foreach (string link in l ?? new string[0])
            {
                DataRow row = main.Rows.Cast<DataRow>().FirstOrDefault(r => r[key].ToString() == link);
                string outcome = "не найден";
                if (row != null)
                {
                    row[field] = Convert.ChangeType(mode["VALUE"], main.Columns[field].DataType, CultureInfo.InvariantCulture);
                    outcome = string.Format("{0} = {1}", field, mode["VALUE"]);
                    done++;
                }
                html.AppendFormat("<tr><td>{0}</td><td>{1}</td></tr>", Enc(link), Enc(outcome));
            }
            docs.AcceptChanges();
            Store.SaveDocs(obj);
            return html.Append("</table></body></html>").ToString();
        }

        /// <summary>Settings of a report (reports/&lt;p0&gt;.xml): its row, the settings table c_nastr and
        /// the requisites (rekv) of the user logged in. p1..p3 are not used by the stand-in.</summary>
        public ServerQueryResult GetNewReportSettings(string cS, string p0, string p1, string p2, string p3)
        {
            DataRow user = Store.Login(cS);
            DataSet rep = Report(p0);
            var ds = new DataSet("settings");
            ds.Tables.Add(rep.Tables["report"].Copy());
            ds.Tables.Add(rep.Tables["c_nastr"].Copy());
            DataTable rekv = rep.Tables["rekv"].Clone();
            foreach (DataRow r in rep.Tables["rekv"].Rows)
                if (string.Equals(r["USER_NAME"].ToString(), user["NAME"].ToString(), StringComparison.OrdinalIgnoreCase))
                    rekv.ImportRow(r);
            ds.Tables.Add(rekv);
            return Packed(ds);
        }

        /// <summary>The saved variants of a report (all of them when p1 is empty): texts, checks, options
        /// and otVals as ExportDBF takes them. p2 is not used by the stand-in.</summary>
        public ServerQueryResult GetNewReportVariant(string cS, string p0, string p1, string p2)
        {
            Store.Login(cS);
            DataTable all = Report(p0).Tables["variant"];
            DataTable variant = all.Clone();
            foreach (DataRow r in all.Rows)
                if (string.IsNullOrEmpty(p1) || r["VARIANT"].ToString() == p1)
                    variant.ImportRow(r);
            var ds = new DataSet("variant");
            ds.Tables.Add(variant);
            return Packed(ds);
        }

        /// <summary>The data of a report: p0 the connection string, p1 the report code, p2/p3 the period
        /// (dd.MM.yyyy, either may be empty), p4 an account (empty: all). Table "data" holds the report's
        /// FIELDS of the stored documents of its object within the period. p5..p14 are not used.</summary>
        public ServerQueryResult GetReportData(string p0, string p1, string p2, string p3, string p4, string p5, string p6, string p7,
            string p8, string p9, string p10, string p11, string p12, string p13, string p14)
        {
            Store.Login(p0);
            DataRow rep = Report(p1).Tables["report"].Rows[0];
            DataSet obj = Store.Object(rep["OBJ_CODE"].ToString());
            DataTable main = Store.Docs(obj).Tables[DocumentOps.MainAlias(obj)];
            string dateField = rep["DATE_FIELD"].ToString(), accField = rep["ACCOUNT_FIELD"].ToString();
            DateTime from = Day(p2, DateTime.MinValue), to = Day(p3, DateTime.MaxValue);
            DataTable data = new DataView(main).ToTable("data", false, rep["FIELDS"].ToString().Split(','));
            data.Rows.Clear();
            foreach (DataRow r in main.Rows)
            {
                DateTime date = r[dateField] is DateTime ? (DateTime)r[dateField] : DateTime.MinValue;
                if (date >= from && date <= to && (string.IsNullOrEmpty(p4) || r[accField].ToString() == p4))
                    data.Rows.Add(data.Columns.Cast<DataColumn>().Select(c => r[c.ColumnName]).ToArray());
            }
            var ds = new DataSet("report");
            ds.Tables.Add(data);
            return Packed(ds);
        }

        private DataSet Report(string code)
        {
            string path = Path.Combine(Store.Folder, "reports", (code ?? "") + ".xml");
            if (!Regex.IsMatch(code ?? "", @"^\w+$") || !File.Exists(path))
                throw new Refusal(string.Format("Отчет {0} не описан в данных сервера.", code));
            var ds = new DataSet();
            ds.ReadXml(path, XmlReadMode.ReadSchema);
            return ds;
        }

        /// <summary>The page's start: windows-1251, the encoding FormPrint saves it in.</summary>
        private const string Head = "<html><head><meta charset=\"windows-1251\"/></head><body>";

        /// <summary>A protocol page under its title, up to its table's header row (Документ, Результат).</summary>
        private static StringBuilder Protocol(object title)
        {
            return new StringBuilder(Head).AppendFormat("<h3>{0}</h3><table border=\"1\" cellspacing=\"0\"><tr><th>Документ</th><th>Результат</th></tr>", Enc(title));
        }

        private static DateTime Day(string text, DateTime empty)
        {
            DateTime day;
            if (string.IsNullOrEmpty(text))
                return empty;
            if (!DateTime.TryParseExact(text, "dd.MM.yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out day))
                throw new Refusal(string.Format("Неверная дата отчета: {0}", text));
            return day;
        }

        private static string Text(object value)
        {
            if (value is DateTime)
                return ((DateTime)value).ToString("dd.MM.yyyy");
            if (value is decimal)
                return ((decimal)value).ToString("N2", CultureInfo.GetCultureInfo("ru-RU"));
            return Enc(value);
        }

        private static string Enc(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }
    }
}
