// Stand-in for the program's application server (SyroNix): dictionaries (справочники).
// A dictionary is an object (objects/DICTIONARY_*.xml) whose rows are in docs/DICTIONARY_*.xml.
// The view: Tables[0] the rows, "schemaTable" (ColumnName, ColumnSize), last "selects" (4 display formats).
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using PelneNo.Services;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace SyroNixServer
{
    public sealed class DictionaryOps : Ops
    {
        private const string Prefix = "DICTIONARY_";

        public DictionaryOps(Store store) : base(store) { }

        /// <summary>The dictionary rows; sWhere is applied as a row filter, sField picks the columns.
        /// A FROM clause (a query over other tables) is not run by the stand-in.</summary>
        public ServerQueryResult GetDictionaryView(string cS, string objCode, string sField, string sFrom, string sWhere, string refDocCode)
        {
            Store.Login(cS);
            if (!string.IsNullOrWhiteSpace(sFrom))
                throw new Refusal(string.Format("Заменитель сервера приложений не выполняет выборку FROM {0}.", sFrom));
            DataSet obj = Store.Object(objCode);
            DataTable table = Store.Docs(obj).Tables[DocumentOps.MainAlias(obj)];
            DataRow[] rows;
            // The condition is evaluated by DataTable.Select in DataColumn expression syntax
            // rather than run as T-SQL, so a condition that this syntax cannot parse or evaluate
            // comes back as a Refusal instead of rows.
            try { rows = string.IsNullOrWhiteSpace(sWhere) ? table.Select() : table.Select(sWhere); }
            catch (Exception ex) when (ex is EvaluateException || ex is SyntaxErrorException)
            {
                throw new Refusal(string.Format("Заменитель сервера приложений не выполняет условие {0}: {1}", sWhere, ex.Message));
            }
            string[] columns = string.IsNullOrWhiteSpace(sField) ? null
                : sField.Split(',').Select(c => c.Trim().Trim('[', ']')).Where(c => c.Length > 0).ToArray();
            if (columns != null && columns.Any(c => !table.Columns.Contains(c)))
                throw new Refusal(string.Format("Заменитель сервера приложений не вычисляет поля {0}.", sField));
            return Packed(View(obj, table, rows, columns));
        }

        /// <summary>The dictionaries of the server: CODE, NAME and CRC of the view file PrepareDictionary writes.</summary>
        public ServerQueryResult GetDictionaryList(string cS)
        {
            Store.Login(cS);
            var list = new DataTable("dictionaries");
            list.Columns.Add("CODE", typeof(string));
            list.Columns.Add("NAME", typeof(string));
            list.Columns.Add("CRC", typeof(string));
            string tmp = Path.Combine(Store.Folder, "temp", Guid.NewGuid().ToString("N") + ".xml");
            Directory.CreateDirectory(Path.GetDirectoryName(tmp));
            foreach (string file in Directory.GetFiles(Path.Combine(Store.Folder, "objects"), Prefix + "*.xml").OrderBy(f => f))
            {
                DataSet obj = Store.Object(Path.GetFileNameWithoutExtension(file));
                ObjectSerializer.Serialize(tmp, FullView(obj));
                list.Rows.Add(Store.Code(obj), obj.Tables["object"].Rows[0]["NAME"], KSZipHandler.GetUnZippedCRC32(tmp).ToString());
            }
            File.Delete(tmp);
            return Packed(list);
        }

        /// <summary>Writes temp/dicts/&lt;user&gt;/&lt;code&gt;_view.zip (one entry, the view DataSet as
        /// ObjectSerializer writes it); the client fetches it by HTTP GET.</summary>
        public ServerQueryResult PrepareDictionary(string cS, string code)
        {
            DataRow user = Store.Login(cS);
            DataSet obj = Store.Object(code);
            string folder = Store.TempDictFolder(user["NAME"].ToString());
            Directory.CreateDirectory(folder);
            string xml = Path.Combine(folder, code + "_view.xml"), zip = Path.Combine(folder, code + "_view.zip");
            ObjectSerializer.Serialize(xml, FullView(obj));
            File.Delete(zip);
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create))
                archive.CreateEntryFromFile(xml, Path.GetFileName(xml));
            File.Delete(xml);
            return Ok(null);
        }

        private DataSet FullView(DataSet obj)
        {
            DataTable table = Store.Docs(obj).Tables[DocumentOps.MainAlias(obj)];
            return View(obj, table, table.Select(), null);
        }

        internal static DataSet View(DataSet obj, DataTable table, DataRow[] rows, string[] columns)
        {
            var ds = new DataSet("dictionary");
            DataTable view = table.Clone();
            foreach (DataRow row in rows)
                view.ImportRow(row);
            if (columns != null)
                view = new DataView(view).ToTable(table.TableName, false, columns);
            ds.Tables.Add(view);
            DataTable schema = ds.Tables.Add("schemaTable");
            schema.Columns.Add("ColumnName", typeof(string));
            schema.Columns.Add("ColumnSize", typeof(int));
            foreach (DataRow c in obj.Tables["columns"].Select(string.Format("ALIAS = '{0}'", table.TableName)))
                if (view.Columns.Contains(c["ColumnName"].ToString()))
                    schema.Rows.Add(c["ColumnName"], c["ColumnSize"]);
            if (obj.Tables.Contains("selects"))
                ds.Tables.Add(obj.Tables["selects"].Copy());
            return ds;
        }
    }
}
