// Stand-in for the program's application server (SyroNix): the data store.
// DataSet XML files (written with schema) copied from data/ to a work folder at start:
//   system.xml           users, databases, server settings, complex data, navigator, toolbar
//   objects/<CODE>.xml   one object (document type or dictionary): object, property, list, form,
//                        relations, columns, selects, modes
//   docs/<CODE>.xml      the rows of that object, one table per alias (what the client saves lands here)
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SyroNixServer
{
    public sealed class Store
    {
        private readonly Dictionary<string, DataSet> m_cache = new Dictionary<string, DataSet>(StringComparer.OrdinalIgnoreCase);
        public readonly object Lock = new object();
        public string Folder { get; private set; }

        public static Store Create(string dataDir, string workFolder)
        {
            Directory.CreateDirectory(workFolder);
            foreach (string src in Directory.GetFiles(dataDir, "*.xml", SearchOption.AllDirectories))
            {
                string dst = Path.Combine(workFolder, src.Substring(dataDir.Length).TrimStart(Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(dst));
                if (!File.Exists(dst))
                    File.Copy(src, dst);
            }
            return new Store { Folder = workFolder };
        }

        public DataSet System { get { return Load("system.xml", true); } }

        public DataTable Table(string name) { return System.Tables[name]; }

        /// <summary>The object (document type, dictionary) definition, or a refusal when there is none.</summary>
        public DataSet Object(string code)
        {
            DataSet ds = IsName(code) ? Load(Path.Combine("objects", code + ".xml"), false) : null;
            if (ds == null)
                throw new Refusal(string.Format("Объект {0} не описан в данных сервера.", code));
            return ds;
        }

        public DataSet ObjectByLink(string link)
        {
            foreach (string file in Directory.GetFiles(Path.Combine(Folder, "objects"), "*.xml"))
            {
                DataSet ds = Object(Path.GetFileNameWithoutExtension(file));
                if (ds.Tables["object"].Rows[0]["LINK"].ToString() == link)
                    return ds;
            }
            throw new Refusal(string.Format("Объект с линком {0} не описан в данных сервера.", link));
        }

        public static string Code(DataSet obj) { return obj.Tables["object"].Rows[0]["CODE"].ToString(); }

        public static string Property(DataSet obj, string code)
        {
            DataRow row = obj.Tables["property"].Rows.Cast<DataRow>().FirstOrDefault(r => string.Equals(r["PROP_CODE"].ToString(), code, StringComparison.OrdinalIgnoreCase));
            return row == null ? "" : row["VALUE"].ToString();
        }

        /// <summary>The rows of an object: one table per alias, typed from the object's columns.</summary>
        public DataSet Docs(DataSet obj)
        {
            string file = Path.Combine("docs", Code(obj) + ".xml");
            DataSet ds = Load(file, false);
            if (ds == null)
            {
                ds = Template(obj);
                m_cache[file] = ds;
            }
            return ds;
        }

        public void SaveDocs(DataSet obj)
        {
            string path = Path.Combine(Folder, "docs", Code(obj) + ".xml");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Docs(obj).WriteXml(path, XmlWriteMode.WriteSchema);
        }

        public void SaveSystem()
        {
            System.WriteXml(Path.Combine(Folder, "system.xml"), XmlWriteMode.WriteSchema);
        }

        /// <summary>Empty tables, one per alias, in the order of the columns table.</summary>
        public static DataSet Template(DataSet obj)
        {
            var ds = new DataSet("DocumentValues");
            foreach (DataRow c in obj.Tables["columns"].Rows)
            {
                string alias = c["ALIAS"].ToString();
                DataTable t = ds.Tables.Contains(alias) ? ds.Tables[alias] : ds.Tables.Add(alias);
                DataColumn column = t.Columns.Add(c["ColumnName"].ToString(), ClrType(Convert.ToInt32(c["ProviderType"])));
                if (column.DataType == typeof(DateTime))
                    column.DateTimeMode = DataSetDateTime.Unspecified;
            }
            return ds;
        }

        /// <summary>SqlDbType number (as SqlDataReader.GetSchemaTable gives it) to the column's CLR type.</summary>
        public static Type ClrType(int providerType)
        {
            switch ((SqlDbType)providerType)
            {
                case SqlDbType.Int: return typeof(int);
                case SqlDbType.SmallInt: return typeof(short);
                case SqlDbType.BigInt: return typeof(long);
                case SqlDbType.Decimal: case SqlDbType.Money: return typeof(decimal);
                case SqlDbType.DateTime: case SqlDbType.SmallDateTime: case SqlDbType.Date: return typeof(DateTime);
                case SqlDbType.UniqueIdentifier: return typeof(Guid);
                case SqlDbType.Bit: return typeof(bool);
                default: return typeof(string);
            }
        }

        /// <summary>The next link of the server (one counter for all objects, like an identity column).</summary>
        public int NextLink()
        {
            DataRow row = Setting("NEXT_LINK");
            int link = int.Parse(row["VALUE"].ToString(), CultureInfo.InvariantCulture);
            row["VALUE"] = (link + 1).ToString(CultureInfo.InvariantCulture);
            SaveSystem();
            return link;
        }

        public DataRow Setting(string name)
        {
            DataRow row = Table("server").Rows.Cast<DataRow>().FirstOrDefault(r => r["NAME"].ToString() == name);
            if (row == null)
                throw new Refusal(string.Format("Параметр сервера {0} не задан в данных.", name));
            return row;
        }

        /// <summary>The user row of the connection string, or a refusal (wrong user, password, database).</summary>
        public DataRow Login(string cS)
        {
            string error;
            DataRow user = TryLogin(cS, out error);
            if (user == null)
                throw new Refusal(error);
            return user;
        }

        /// <summary>Checks the connection string against databases and users; error is the text of the
        /// failure and result "FAILED" (server or database unknown) or "LOGIN FAILED".</summary>
        public DataRow TryLogin(string cS, out string error, out string result)
        {
            result = "FAILED";
            SqlConnectionStringBuilder b;
            try { b = new SqlConnectionStringBuilder(cS ?? ""); }
            catch (ArgumentException ex)
            {
                error = "Неверная строка подключения: " + ex.Message;
                return null;
            }
            if (!Table("databases").Rows.Cast<DataRow>().Any(r => Same(r["SERVER"], b.DataSource)))
            {
                error = string.Format("Сервер базы данных {0} не найден.", b.DataSource);
                return null;
            }
            if (!Table("databases").Rows.Cast<DataRow>().Any(r => Same(r["SERVER"], b.DataSource) && Same(r["DATABASE"], b.InitialCatalog)))
            {
                error = string.Format("База данных {0} на сервере {1} не найдена.", b.InitialCatalog, b.DataSource);
                return null;
            }
            result = "LOGIN FAILED";
            DataRow user = Table("users").Rows.Cast<DataRow>().FirstOrDefault(r =>
                Same(r["NAME"], b.UserID) && r["PASSWORD"].ToString() == b.Password && Same(r["DATABASE"], b.InitialCatalog));
            error = user == null ? string.Format("Ошибка входа пользователя {0}.", b.UserID) : null;
            if (user != null)
                result = "SUCCESS";
            return user;
        }

        public DataRow TryLogin(string cS, out string error)
        {
            string result;
            return TryLogin(cS, out error, out result);
        }

        /// <summary>Folder of the files PrepareDictionary writes for a user (served by GET).</summary>
        public string TempDictFolder(string user)
        {
            if (!IsName(user))
                throw new Refusal("Недопустимое имя пользователя.");
            return Path.Combine(Folder, "temp", "dicts", user);
        }

        private static bool Same(object a, string b) { return string.Equals(a.ToString(), b, StringComparison.OrdinalIgnoreCase); }

        private static bool IsName(string s)
        {
            return !string.IsNullOrEmpty(s) && s.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && !s.Contains("..");
        }

        private DataSet Load(string file, bool required)
        {
            DataSet ds;
            if (m_cache.TryGetValue(file, out ds))
                return ds;
            string path = Path.Combine(Folder, file);
            if (!File.Exists(path))
            {
                if (required)
                    throw new FileNotFoundException("Нет файла данных сервера", path);
                return null;
            }
            ds = new DataSet();
            ds.ReadXml(path, XmlReadMode.ReadSchema);
            m_cache[file] = ds;
            return ds;
        }
    }
}
