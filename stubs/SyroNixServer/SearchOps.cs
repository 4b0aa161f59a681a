// Stand-in for the program's application server (SyroNix): the document search (SearchDocument).
//   GetSearchSettings: the search fields of a search code, from search/<OBJ_CODE>.xml (fields,
//     selects): Tables[0] the fields (OBJ_CODE, title, type C/N/D/stat, VAR_CODE, func, oper, text,
//     value_c, …), Tables[1] the records of the indicators (RECORD, OBJ_CODE).
//   The SQL that SearchDocument sends through ExecutePackedDS (ReportOps hands it here):
//     - #SEARCH_SETTINGS rows + SEARCH_SETTINGS_SAVE / SEARCH_SETTINGS_GET_CONDITION: Tables[0] one
//       cell, the condition over the object's fields; its values are parameters (@sN) that this
//       server keeps, never text in the condition;
//     - SYS_VALUES rows + exec dbo.LIST @RID, @cObjCode: the rows of the object's main table that
//       equal the SYS_VALUES fields it has and satisfy the WHERE condition (the view of DictionaryOps).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PelneNo.Services;

namespace SyroNixServer
{
    public sealed class SearchOps : Ops
    {
        private const string Lit = @"'(?<{0}>(?:''|[^'])*)'";

        private static readonly Regex SettingsSql = new Regex(
            @"^\s*if\s+object_id\s*\('tempdb\.\.#SEARCH_SETTINGS','U'\)\s+is\s+not\s+null\s+drop\s+table\s+#SEARCH_SETTINGS\s+" +
            @"CREATE\s+TABLE\s+#SEARCH_SETTINGS\s*\((?:[^()]|\([^()]*\))*\)\s*" +
            @"(INSERT\s+#SEARCH_SETTINGS\s*\(oper,value_c,\[text\],type,obj_code,var_code,var_code_m,var_code_n\)\s*" +
            @"(select\s+" + L("v") + @"(\s*,\s*" + L("v") + @"){7}\s*(union\s+all\s*)?)+)?" +
            @"if\s+object_id\s*\('tempdb\.\.#SEARCH_SETTINGS1','U'\)\s+is\s+not\s+null\s+drop\s+table\s+#SEARCH_SETTINGS1\s+" +
            @"CREATE\s+TABLE\s+#SEARCH_SETTINGS1\s*\((?:[^()]|\([^()]*\))*\)\s*" +
            @"(INSERT\s+#SEARCH_SETTINGS1\s*\(RECORD,OBJ_CODE\)\s*(select\s+" + L("r") + @"\s*,\s*" + L("r") + @"\s*(union\s+all\s*)?)+)?" +
            @"exec\s+dbo\.SEARCH_SETTINGS_SAVE\s+@DocCode\s*=\s*" + L("doc") + @"\s*,\s*@AutoCode\s*=\s*default\s*,\s*@AutoFieldObjCode\s*=\s*default\s+" +
            @"exec\s+dbo\.SEARCH_SETTINGS_GET_CONDITION\s+@DocCode\s*=\s*" + L("doc2") + @"\s*,\s*@AutoCode\s*=\s*default\s*$",
            RegexOptions.IgnoreCase);

        private static readonly Regex ListSql = new Regex(
            @"^\s*(INSERT\s+dbo\.SYS_VALUES\s*\(\[RID\],\[CODE\],\[\w+\]\)\s*values\s*\(\s*" + L("rid") + @"\s*,\s*" + L("code") +
            @"\s*,\s*(?<value>'(?:''|[^'])*'|-?\d+(?:\.\d+)?|NULL)\s*\)\s*)*" +
            @"insert\s+dbo\.SYS_VALUES\s*\(\[RID\],\[CODE\],\[VARCHAR\]\)\s*values\s*\(\s*" + L("rid") + @"\s*,\s*'WHERE'\s*,\s*" + L("where") + @"\s*\)\s*" +
            @"exec\s+dbo\.LIST\s+@RID\s*=\s*" + L("rid") + @"\s*,\s*@cObjCode\s*=\s*" + L("obj") + @"\s+" +
            @"exec\s+dbo\.SYS_VALUES_DELETE\s+@RID\s*=\s*" + L("rid") + @"\s*$",
            RegexOptions.IgnoreCase);

        private static readonly Regex Predicate = new Regex(
            @"^\[(?<f>\w+)\]\s+(?:between\s+(?<p>@s\d+)\s+and\s+(?<p>@s\d+)|(?<op>=|<>|>=|<|like)\s+(?<p>@s\d+)|(?<op>is\s+null))$", RegexOptions.IgnoreCase);

        /// <summary>The values of the conditions this server composed, by parameter name.</summary>
        private static readonly Dictionary<string, object> Parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private static int s_lastParameter;

        public SearchOps(Store store) : base(store) { }

        private static string L(string group) { return string.Format(Lit, group); }

        private static string Unquote(Capture c) { return c.Value.Replace("''", "'"); }

        /// <summary>The search fields of the search code sC of the object oC.</summary>
        public ServerQueryResult GetSearchSettings(string cS, string sC, string oC)
        {
            Store.Login(cS);
            Store.Object(oC);
            string path = Path.Combine(Store.Folder, "search", oC + ".xml");
            if (!File.Exists(path))
                throw new Refusal(string.Format("Настройки поиска объекта {0} не описаны в данных сервера.", oC));
            var data = new DataSet();
            data.ReadXml(path, XmlReadMode.ReadSchema);
            var result = new DataSet("search");
            foreach (string name in new[] { "fields", "selects" })
            {
                DataTable table = data.Tables[name].Clone();
                foreach (DataRow row in data.Tables[name].Rows)
                    if (string.Equals(row["SEARCH_CODE"].ToString(), sC, StringComparison.OrdinalIgnoreCase))
                        table.ImportRow(row);
                table.Columns.Remove("SEARCH_CODE");
                result.Tables.Add(table);
            }
            if (result.Tables[0].Rows.Count == 0)
                throw new Refusal(string.Format("Поиск {0} объекта {1} не описан в данных сервера.", sC, oC));
            return Packed(result);
        }

        /// <summary>The answer to SearchDocument's SQL, or null when the SQL is not one of its own.</summary>
        public static DataSet Answer(Store store, string sql)
        {
            Match m = SettingsSql.Match(sql ?? "");
            if (m.Success)
                return Condition(store, m);
            m = ListSql.Match(sql ?? "");
            if (m.Success)
                return List(store, m);
            return null;
        }

        /// <summary>One condition per filled search row, joined by "and"; the values become parameters.</summary>
        private static DataSet Condition(Store store, Match m)
        {
            DataSet obj = store.Object(Unquote(m.Groups["doc"]));
            DataTable main = store.Docs(obj).Tables[DocumentOps.MainAlias(obj)];
            string[] v = m.Groups["v"].Captures.Cast<Capture>().Select(Unquote).ToArray();
            var parts = new List<string>();
            for (int i = 0; i + 7 < v.Length; i += 8)
            {
                string oper = v[i].Trim(), valueC = v[i + 1], text = v[i + 2].Trim(), type = v[i + 3].Trim(), field = v[i + 5].Trim();
                if (type.Equals("stat", StringComparison.OrdinalIgnoreCase) || (oper.Length == 0 && valueC.Trim().Length == 0))
                    continue;
                if (!main.Columns.Contains(field))
                    throw new Refusal(string.Format("Поле поиска {0} не найдено в объекте {1}.", field, Store.Code(obj)));
                Type columnType = main.Columns[field].DataType;
                if (oper.Equals("Пусто", StringComparison.OrdinalIgnoreCase))
                    parts.Add(string.Format("[{0}] is null", field));
                else if (type.Equals("D", StringComparison.OrdinalIgnoreCase))
                {
                    DateTime[] dates = Regex.Matches(valueC, @"\d{8}").Cast<Match>()
                        .Select(d => DateTime.ParseExact(d.Value, "yyyyMMdd", CultureInfo.InvariantCulture)).ToArray();
                    if (dates.Length == 2)
                        parts.Add(string.Format("[{0}] between {1} and {2}", field, Parameter(dates[0]), Parameter(dates[1])));
                    else if (dates.Length == 1)
                        parts.Add(string.Format("[{0}] >= {1} and [{0}] < {2}", field, Parameter(dates[0]), Parameter(dates[0].AddDays(1))));
                    else
                        throw new Refusal(string.Format("Неверный период поиска {0}: {1}", field, text));
                }
                else
                {
                    string op = oper == "=" || oper == "<>" ? oper : oper.Equals("Шаблон", StringComparison.OrdinalIgnoreCase) ? "like" : null;
                    if (op == null)
                        throw new Refusal(string.Format("Операция поиска {0} не выполняется заменителем сервера.", oper));
                    object value;
                    try
                    {
                        value = op == "like" ? text.Replace('*', '%').Replace('?', '_')
                            : Convert.ChangeType(columnType == typeof(string) ? text : text.Replace(',', '.'), columnType, CultureInfo.InvariantCulture);
                    }
                    catch (FormatException)
                    {
                        throw new Refusal(string.Format("Неверное значение поиска {0}: {1}", field, text));
                    }
                    parts.Add(string.Format("[{0}] {1} {2}", field, op, Parameter(value)));
                }
            }
            var ds = new DataSet("result");
            DataTable t = ds.Tables.Add("Table");
            t.Columns.Add("condition", typeof(string));
            t.Rows.Add(string.Join(" and ", parts));
            return ds;
        }

        private static string Parameter(object value)
        {
            lock (Parameters)
            {
                string name = "@s" + (++s_lastParameter).ToString(CultureInfo.InvariantCulture);
                Parameters[name] = value;
                return name;
            }
        }

        /// <summary>The rows of the object's main table for the SYS_VALUES fields and the WHERE condition.</summary>
        private static DataSet List(Store store, Match m)
        {
            if (m.Groups["rid"].Captures.Cast<Capture>().Select(Unquote).Distinct().Count() != 1)
                throw new Refusal("Значения SYS_VALUES относятся к разным вызовам LIST.");
            DataSet obj = store.Object(Unquote(m.Groups["obj"]));
            DataTable main = store.Docs(obj).Tables[DocumentOps.MainAlias(obj)];
            var tests = new List<Func<DataRow, bool>>();
            for (int i = 0; i < m.Groups["code"].Captures.Count; i++)
            {
                string field = Unquote(m.Groups["code"].Captures[i]), value = m.Groups["value"].Captures[i].Value;
                bool isNull = value.Equals("NULL", StringComparison.OrdinalIgnoreCase);
                if (value.StartsWith("'"))
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                if (main.Columns.Contains(field))
                    tests.Add(r => isNull ? r[field] == DBNull.Value : string.Equals(Text(r[field]), value, StringComparison.OrdinalIgnoreCase));
            }
            string where = Unquote(m.Groups["where"]).Trim();
            if (where.Length > 0)
                foreach (string part in Regex.Split(where, @"\s+and\s+(?=\[)", RegexOptions.IgnoreCase))
                    tests.Add(Test(main, part.Trim()));
            DataRow[] rows = main.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && tests.All(t => t(r))).ToArray();
            return DictionaryOps.View(obj, main, rows, null);
        }

        private static Func<DataRow, bool> Test(DataTable main, string part)
        {
            Match p = Predicate.Match(part);
            if (!p.Success || !main.Columns.Contains(p.Groups["f"].Value))
                throw new Refusal(string.Format("Заменитель сервера приложений не выполняет условие {0}.", part));
            string field = p.Groups["f"].Value, op = Regex.Replace(p.Groups["op"].Value.ToLowerInvariant(), @"\s+", " ");
            object[] values;
            lock (Parameters)
            {
                if (p.Groups["p"].Captures.Cast<Capture>().Any(c => !Parameters.ContainsKey(c.Value)))
                    throw new Refusal(string.Format("Параметр условия {0} не задан.", part));
                values = p.Groups["p"].Captures.Cast<Capture>().Select(c => Parameters[c.Value]).ToArray();
            }
            if (op == "is null")
                return r => r[field] == DBNull.Value;
            if (op == "like")
            {
                // T-SQL LIKE also treats [ and ] as character-set brackets. Here they are escaped
                // and matched literally, so a pattern such as [AB]% finds only text that begins
                // with those bracket characters.
                var like = new Regex("^" + Regex.Escape((string)values[0]).Replace("%", ".*").Replace("_", ".") + "$", RegexOptions.IgnoreCase);
                return r => like.IsMatch(Text(r[field]));
            }
            Func<DataRow, int?> compare = r => r[field] == DBNull.Value ? (int?)null : Comparer<object>.Default.Compare(r[field], values[0]);
            switch (op)
            {
                case "=": return r => compare(r) == 0;
                case "<>": return r => compare(r) != 0;
                case ">=": return r => compare(r) >= 0;
                case "<": return r => compare(r) < 0;
                default:
                    return r => r[field] != DBNull.Value && Comparer<object>.Default.Compare(r[field], values[0]) >= 0
                                                        && Comparer<object>.Default.Compare(r[field], values[1]) <= 0;
            }
        }

        private static string Text(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
