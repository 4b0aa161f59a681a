// Stand-in for the program's application server (SyroNix): log-in, session and user settings.
// Answers from system.xml (users, databases, server, complex) and stores what the client sets there.
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using PelneNo.Services;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace SyroNixServer
{
    public class Ops
    {
        protected readonly Store Store;

        protected Ops(Store store) { Store = store; }

        protected static ServerQueryResult Ok(object d)
        {
            return new ServerQueryResult { S = true, U = "", L = "", D = d };
        }

        /// <summary>DataSets, DataTables, strings, schemas travel packed with the client's own code.</summary>
        protected static ServerQueryResult Packed(object d)
        {
            return Ok(Misc.SerializeAndCompress(d));
        }
    }

    public sealed class SessionOps : Ops
    {
        public SessionOps(Store store) : base(store) { }

        /// <summary>"KSS::OK" when the service runs and (testDB) the connection string logs in.</summary>
        public string TestConnection(string cS, bool testDB)
        {
            if (testDB)
                Store.Login(cS);
            return "KSS::OK";
        }

        public SqCnTrOb TestSqlConnection(string cS)
        {
            string error, result;
            Store.TryLogin(cS, out error, out result);
            return new SqCnTrOb { Rt = result, Er = error ?? "" };
        }

        public string GetVersion()
        {
            return Store.Setting("VERSION")["VALUE"].ToString();
        }

        /// <summary>The version of the budget classification (БКС) the server holds.</summary>
        public ServerQueryResult GetBksVersion(string cS)
        {
            Store.Login(cS);
            return Ok(Store.Setting("BKS_VERSION")["VALUE"].ToString());
        }

        /// <summary>0 when the client's cache version is current, else the server's version (the client clears its cache).</summary>
        public ServerQueryResult CheckCacheVersion(string cS, int vn)
        {
            Store.Login(cS);
            int version = int.Parse(Store.Setting("CACHE_VERSION")["VALUE"].ToString(), CultureInfo.InvariantCulture);
            return Ok(version == vn ? 0 : version);
        }

        /// <summary>The complex settings (PROP_CODE, VALUE; TITLE is the window title).</summary>
        public ServerQueryResult GetComplexData(string cS)
        {
            Store.Login(cS);
            var ds = new DataSet("complex");
            ds.Tables.Add(Store.Table("complex").Copy());
            return Packed(ds);
        }

        /// <summary>The user's period string, compressed UTF-16 as DateManager reads it.</summary>
        public ServerQueryResult GetDateTime(string cS)
        {
            DataRow user = Store.Login(cS);
            return Ok(Zipper.Compress(Encoding.Unicode.GetBytes(user["PERIOD"].ToString())));
        }

        public ServerQueryResult SetDateTime(string cS, string date)
        {
            DataRow user = Store.Login(cS);
            if (string.IsNullOrEmpty(date) || date.Split('$').Length != 5)
                throw new Refusal("Неверный формат расчетного периода.");
            user["PERIOD"] = date;
            Store.SaveSystem();
            return Ok(null);
        }

        /// <summary>{code, text, allowed codes…}: the user's default account and the accounts of
        /// DICTIONARY_PERSONAL_ACCOUNT that belong to the user.</summary>
        public ServerQueryResult GetDefaultAccount(string cS)
        {
            DataRow user = Store.Login(cS);
            DataRow[] own = Accounts().Select(string.Format("USER_NAME = '{0}'", user["NAME"].ToString().Replace("'", "''")));
            string code = user["ACCOUNT"].ToString();
            DataRow current = own.FirstOrDefault(r => r["ACCOUNT"].ToString() == code);
            var data = new[] { code, current == null ? "" : current["CACCOUNT"].ToString() }
                .Concat(own.Select(r => r["ACCOUNT"].ToString())).ToArray();
            return Ok(data);
        }

        public ServerQueryResult SetDefaultAccount(string cS, string oldAccount, string newAccount)
        {
            DataRow user = Store.Login(cS);
            if (!Accounts().Rows.Cast<DataRow>().Any(r => r["ACCOUNT"].ToString() == newAccount && r["USER_NAME"].ToString() == user["NAME"].ToString()))
                throw new Refusal(string.Format("Лицевой счет {0} не доступен пользователю.", newAccount));
            user["ACCOUNT"] = newAccount;
            Store.SaveSystem();
            return Ok(null);
        }

        private DataTable Accounts()
        {
            DataSet obj = Store.Object("DICTIONARY_PERSONAL_ACCOUNT");
            return Store.Docs(obj).Tables[0];
        }
    }
}
