// Stand-in for the program's application server (SyroNix): the state of a personal account
// (LsDocument), primary documents (attached files) and the signing settings.
//   State: the SQL that LsDocument sends through ExecutePackedDS (ReportOps hands it here):
//     - its save script plus LOCAL_STATE_OBJECT's SAVE_OBJECT_METHOD_SQL: Tables[0] (objCode of
//       the grid schema, STATE_GRID_CODE), Tables[1] the payment orders of the account (CACCOUNT
//       of the personal account) up to DATE, summed per KBK;
//     - EXECUTE [dbo].[AccStateShow] @nLink = N: the columns of the new state (state_columns of
//       objects/LOCAL_STATE_OBJECT.xml);
//     - #tTableAcc rows + EXECUTE [dbo].[AccStateShow] @nMode = 1, …, @cEndDate: one row per
//       account (ACCOUNT of the personal account) with its payment orders up to the end date.
//   Primary documents: primary.xml (files: PATH, FILENAME, HASH, DATA base64) holds the files;
//     the rows of DOCUMENT_MODE_PRIMARY_IMAGE (docs/, saved through SaveDocument) list them, and
//     their alias docsdocs ties each to the link it is attached to (the #docsdocs of the save).
//   Crypto: server setting CRYPTO_SETTINGS ("cert$provider").
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PelneNo.Services;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace SyroNixServer
{
    public sealed class StateOps : Ops
    {
        public const string STATE_CODE = "LOCAL_STATE_OBJECT";
        public const string STATE_GRID_CODE = "LOCAL_STATE_GRID";
        public const string PRIMARY_CODE = "DOCUMENT_MODE_PRIMARY_IMAGE";
        private const string PRIMARY_FILES = "primary.xml";

        public StateOps(Store store) : base(store) { }

        #region Состояние лицевого счета

        private static readonly Regex GridSchemaSql = new Regex(@"^\s*EXECUTE\s+\[dbo\]\.\[AccStateShow\]\s+@nLink\s*=\s*-?\d+\s*$", RegexOptions.IgnoreCase);

        private static readonly Regex NewStateSql = new Regex(
            @"^\s*if\s+object_id\s*\('tempdb\.\.#tTableAcc','U'\)\s+is\s+not\s+null\s+drop\s+table\s+#tTableAcc\s+" +
            @"CREATE\s+TABLE\s+#tTableAcc\s*\(\[BACCOUNT\]\s+int\s+NULL,\[ACCOUNT\]\s+int\s+NULL,\[CORR\]\s+int\s+NULL\)\s+" +
            @"(INSERT\s+#tTableAcc\(baccount,account,corr\)\s+(select\s+(?<b>-?\d+|NULL),\s*(?<a>-?\d+|NULL),\s*(?<c>-?\d+|NULL)(\s+union\s+all)?\s+)+)?" +
            @"EXECUTE\s+\[dbo\]\.\[AccStateShow\]\s+@nMode\s*=\s*1,\s*@nLink\s*=\s*-?\d+,\s*@cEndDate\s*=\s*'(?<date>(''|[^'])*)'\s*$",
            RegexOptions.IgnoreCase);

        /// <summary>The answer to LsDocument's SQL, or null when the SQL is not one of its own.</summary>
        public static DataSet Answer(Store store, string sql)
        {
            sql = sql ?? "";
            if (GridSchemaSql.IsMatch(sql))
            {
                var ds = new DataSet("result");
                ds.Tables.Add(store.Object(STATE_CODE).Tables["state_columns"].Copy());
                return ds;
            }
            Match m = NewStateSql.Match(sql);
            if (m.Success)
                return NewState(store, m);
            DataSet obj = store.Object(STATE_CODE);
            string method = Store.Property(obj, "SAVE_OBJECT_METHOD_SQL");
            if (method.Length > 0 && sql.TrimEnd().EndsWith(method.Trim(), StringComparison.OrdinalIgnoreCase))
                return State(store, obj, sql, method);
            return null;
        }

        private static DataSet State(Store store, DataSet obj, string sql, string method)
        {
            DataTable header = SaveScript.Parse(sql, Store.Template(obj), method).Tables[DocumentOps.MainAlias(obj)];
            if (header.Rows.Count == 0)
                throw new Refusal("Не заполнен документ состояния лицевого счета.");
            DataRow account = PersonalAccount(store, "CACCOUNT", header.Rows[0]["CACCOUNT"]);
            DateTime? end = header.Rows[0]["DATE"] is DateTime ? (DateTime?)header.Rows[0]["DATE"] : null;

            var result = new DataSet("result");
            DataTable code = result.Tables.Add("Table");
            code.Columns.Add("objCode", typeof(string));
            code.Rows.Add(STATE_GRID_CODE);
            DataTable state = result.Tables.Add("Table1");
            state.Columns.Add("KBK", typeof(string));
            state.Columns.Add("NAME", typeof(string));
            state.Columns.Add("DOC_COUNT", typeof(int));
            state.Columns.Add("SUMMA", typeof(decimal));
            DataTable bk = store.Docs(store.Object("DICTIONARY_BK_WEB")).Tables[0];
            foreach (var g in Payments(store, account["ACCOUNT"], end).SelectMany(p => p.Value).Where(r => !r.IsNull("SUMMA")).GroupBy(r => r["KBK"].ToString()).OrderBy(g => g.Key))
            {
                DataRow name = bk.Rows.Cast<DataRow>().FirstOrDefault(r => r["CODE"].ToString() == g.Key);
                state.Rows.Add(g.Key, name == null ? "" : name["NAME"], g.Select(r => r["LINK_UP"].ToString()).Distinct().Count(), g.Sum(r => Convert.ToDecimal(r["SUMMA"], CultureInfo.InvariantCulture)));
            }
            return result;
        }

        private static DataSet NewState(Store store, Match m)
        {
            string date = m.Groups["date"].Value.Replace("''", "'");
            DateTime parsed;
            DateTime? end = date.Length == 0 ? (DateTime?)null
                : DateTime.TryParseExact(date, new[] { "yyyyMMdd", "dd.MM.yyyy", "dd.MM.yyyy H:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed)
                    ? parsed : throw new Refusal(string.Format("Неверная дата состояния: {0}", date));
            var result = new DataSet("result");
            DataTable t = result.Tables.Add("Table");
            t.Columns.Add("ACCOUNT", typeof(int));
            t.Columns.Add("CACCOUNT", typeof(string));
            t.Columns.Add("NAME", typeof(string));
            t.Columns.Add("DOC_COUNT", typeof(int));
            t.Columns.Add("SUMMA", typeof(decimal));
            t.Columns.Add("SENT_SUMMA", typeof(decimal));
            foreach (Capture a in m.Groups["a"].Captures)
            {
                if (a.Value.Equals("NULL", StringComparison.OrdinalIgnoreCase))
                    continue;
                DataRow account = PersonalAccount(store, "ACCOUNT", a.Value);
                List<DataRow> orders = Payments(store, account["ACCOUNT"], end).Select(p => p.Key).ToList();
                t.Rows.Add(Convert.ToInt32(account["ACCOUNT"]), account["CACCOUNT"], account["NAME"], orders.Count,
                           orders.Sum(r => Convert.ToDecimal(r["SUMMA"], CultureInfo.InvariantCulture)),
                           orders.Where(r => r["STATE"].ToString() == "1").Sum(r => Convert.ToDecimal(r["SUMMA"], CultureInfo.InvariantCulture)));
            }
            return result;
        }

        private static DataRow PersonalAccount(Store store, string field, object value)
        {
            DataRow row = store.Docs(store.Object("DICTIONARY_PERSONAL_ACCOUNT")).Tables[0].Rows.Cast<DataRow>()
                .FirstOrDefault(r => r[field].ToString() == Convert.ToString(value, CultureInfo.InvariantCulture).Trim());
            if (row == null)
                throw new Refusal(string.Format("Лицевой счет {0} не найден.", value));
            return row;
        }

        /// <summary>Payment orders of the account dated up to end (all when null), each with its KBK rows.</summary>
        private static IEnumerable<KeyValuePair<DataRow, List<DataRow>>> Payments(Store store, object account, DateTime? end)
        {
            DataSet obj = store.Object("DOCUMENTS_T0401002"), docs = store.Docs(obj);
            string main = DocumentOps.MainAlias(obj);
            foreach (DataRow pp in docs.Tables[main].Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList())
            {
                if (pp["ACCOUNT"].ToString() != account.ToString() || (end.HasValue && pp["DATE"] is DateTime && (DateTime)pp["DATE"] > end.Value))
                    continue;
                List<DataRow> rows = DocumentOps.DocumentRows(obj, docs, pp[Store.Property(obj, "CLOSE_CODE")].ToString());
                yield return new KeyValuePair<DataRow, List<DataRow>>(pp, rows.Where(r => r.Table.TableName != main).ToList());
            }
        }

        #endregion

        #region Первичные документы

        private DataTable Files
        {
            get
            {
                string path = Path.Combine(Store.Folder, PRIMARY_FILES);
                DataSet ds = new DataSet("primary");
                if (File.Exists(path))
                    ds.ReadXml(path, XmlReadMode.ReadSchema);
                if (ds.Tables.Count == 0)
                {
                    DataTable t = ds.Tables.Add("files");
                    t.Columns.Add("PATH", typeof(string));
                    t.Columns.Add("FILENAME", typeof(string));
                    t.Columns.Add("HASH", typeof(string));
                    t.Columns.Add("DATA", typeof(byte[]));
                }
                return ds.Tables[0];
            }
        }

        private static void SaveFiles(Store store, DataTable files)
        {
            files.DataSet.WriteXml(Path.Combine(store.Folder, PRIMARY_FILES), XmlWriteMode.WriteSchema);
        }

        /// <summary>The primary documents attached to link nL: their rows with "path" and "filename".</summary>
        public ServerQueryResult GetPrimaryDocumentsList(string cS, string aS, string nL)
        {
            Store.Login(cS);
            DataSet obj = Store.Object(PRIMARY_CODE), docs = Store.Docs(obj);
            string main = DocumentOps.MainAlias(obj), key = Store.Property(obj, "CLOSE_CODE");
            var attached = new HashSet<string>(docs.Tables["docsdocs"].Rows.Cast<DataRow>().Where(r => r["LINK"].ToString() == nL).Select(r => r["PRIM"].ToString()));
            DataTable list = docs.Tables[main].Clone();
            foreach (DataRow row in docs.Tables[main].Rows)
                if (attached.Contains(row[key].ToString()))
                    list.ImportRow(row);
            return Packed(list);
        }

        /// <summary>The file stored under path p, compressed (Zipper) when c.</summary>
        public ServerQueryResult GetPrimaryDocument(string cS, string p, bool c)
        {
            Store.Login(cS);
            DataRow file = Files.Rows.Cast<DataRow>().FirstOrDefault(r => r["PATH"].ToString() == p);
            if (file == null)
                throw new Refusal(string.Format("Файл первичного документа {0} не найден.", p));
            byte[] data = (byte[])file["DATA"];
            return Ok(c ? Zipper.Compress(data) : data);
        }

        /// <summary>Stores a whole file; answers its path on the server.</summary>
        public ServerQueryResult AddPrimaryDocument(string cS, byte[] f, string fN, string h)
        {
            Store.Login(cS);
            return Ok(AddFile(f, fN, h, true, true, null));
        }

        /// <summary>The older call: the file compressed (Zipper) when c.</summary>
        public ServerQueryResult AddPrimaryDocument(string cS, byte[] f, string fN, bool c)
        {
            Store.Login(cS);
            return Ok(AddFile(c ? Zipper.Decompress(f) : f, fN, "", true, true, null));
        }

        /// <summary>A part of a file: b on the first part (fN is the file name), then fN is the path the
        /// first answered; e on the last, when the hash h is checked.</summary>
        public ServerQueryResult AddPrimaryDocumentByPart(string cS, byte[] f, string fN, bool b, bool e, string h)
        {
            Store.Login(cS);
            return Ok(AddFile(f, fN, h, b, e, b ? null : fN));
        }

        public ServerQueryResult CanAddPrimaryByPart()
        {
            return Ok(Store.Setting("PRIMARY_BY_PART")["VALUE"].ToString() == "1");
        }

        private string AddFile(byte[] data, string name, string hash, bool first, bool last, string path)
        {
            DataTable files = Files;
            DataRow row;
            if (first)
            {
                path = string.Format("primary/{0}/{1}", Store.NextLink(), Path.GetFileName(name));
                row = files.Rows.Add(path, Path.GetFileName(name), hash, data ?? new byte[0]);
            }
            else
            {
                row = files.Rows.Cast<DataRow>().FirstOrDefault(r => r["PATH"].ToString() == path);
                if (row == null)
                    throw new Refusal(string.Format("Файл первичного документа {0} не начат.", path));
                row["DATA"] = ((byte[])row["DATA"]).Concat(data ?? new byte[0]).ToArray();
            }
            if (last && !string.IsNullOrEmpty(hash) && hash != Convert.ToBase64String(System.Security.Cryptography.MD5.Create().ComputeHash((byte[])row["DATA"])))
            {
                row.Delete();
                SaveFiles(Store, files);
                throw new Refusal(string.Format("Файл первичного документа {0} получен с ошибкой (контрольная сумма).", name));
            }
            SaveFiles(Store, files);
            return path;
        }

        /// <summary>Removes the primary documents ls (comma-separated links) and their files.</summary>
        public ServerQueryResult RemovePrimaryDocuments(string cS, string aS, string oL, string ls)
        {
            Store.Login(cS);
            DataSet obj = Store.ObjectByLink(oL), docs = Store.Docs(obj);
            DataTable files = Files;
            string main = DocumentOps.MainAlias(obj);
            int count = 0;
            foreach (string link in (ls ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()))
            {
                List<DataRow> rows = DocumentOps.DocumentRows(obj, docs, link);
                foreach (DataRow r in rows.Where(r => r.Table.TableName == main))
                    foreach (DataRow file in files.Rows.Cast<DataRow>().Where(x => x.RowState != DataRowState.Deleted && x["PATH"].ToString() == r["path"].ToString()).ToList())
                        file.Delete();
                foreach (DataRow d in docs.Tables["docsdocs"].Rows.Cast<DataRow>().Where(x => x.RowState != DataRowState.Deleted && x["PRIM"].ToString() == link).ToList())
                    d.Delete();
                rows.ForEach(r => r.Delete());
                count += rows.Count > 0 ? 1 : 0;
            }
            docs.AcceptChanges();
            files.AcceptChanges();
            Store.SaveDocs(obj);
            SaveFiles(Store, files);
            return Ok(count);
        }

        #endregion

        /// <summary>Signing settings: certificate id and provider type, "cert$provider".</summary>
        public ServerQueryResult GetCryptoSettings(string cS)
        {
            Store.Login(cS);
            return Ok(Store.Setting("CRYPTO_SETTINGS")["VALUE"].ToString());
        }
    }
}
