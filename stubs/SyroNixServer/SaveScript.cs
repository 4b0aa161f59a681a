// Stand-in for the program's application server (SyroNix): reads the save script the client
// generates (DocBase.GetSQLScriptCreate/Insert) without running T-SQL:
//   CREATE TABLE #<alias> (row_id UNIQUEIDENTIFIER,  [col] <Type>,…)
//   INSERT INTO #<alias> ([c1],[c2]) values ('text', 12, 3.00, CONVERT(DATETIME, '31.12.2024', 104), null)
// plus the object's own SAVE_OBJECT_METHOD_SQL; any other statement is refused. Rows of #tables
// that are not aliases of the object are dropped.
using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SyroNixServer
{
    public static class SaveScript
    {
        private static readonly Regex Create = new Regex(@"\G\s*CREATE\s+TABLE\s+#(\w+)\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex Insert = new Regex(@"\G\s*INSERT\s+INTO\s+#(\w+)\s*\(([^)]*)\)\s*values\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex Convert104 = new Regex(@"\GCONVERT\s*\(\s*DATETIME\s*,\s*'([^']*)'\s*,\s*104\s*\)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Only plain decimals such as -12 or 3.00 are read. Literals that T-SQL also accepts, such
        /// as .5, +1 or 1E3, reach the final throw in ReadValue and are refused.
        /// </summary>
        private static readonly Regex Number = new Regex(@"\G-?\d+(\.\d+)?");
        private static readonly string[] DateFormats = { "dd.MM.yyyy", "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy H:mm:ss", "yyyyMMdd" };

        /// <summary>The rows the script inserts, in a copy of the template (one table per alias).</summary>
        public static DataSet Parse(string script, DataSet template, string saveMethodSql)
        {
            if (!string.IsNullOrWhiteSpace(saveMethodSql))
                script = script.Replace(saveMethodSql, " ");
            int pos = 0;
            while (pos < script.Length && script.Substring(pos).Trim().Length > 0)
            {
                Match m = Create.Match(script, pos);
                if (m.Success)
                {
                    // The column list and its types are skipped, not used to build a table.
                    // Inserted values take the types of the template's columns, whereas T-SQL
                    // would create the #table with the declared types.
                    pos = SkipParens(script, m.Index + m.Length);
                    continue;
                }
                m = Insert.Match(script, pos);
                if (!m.Success)
                    throw new Refusal(string.Format("Заменитель сервера приложений не выполняет SQL: {0}", Head(script.Substring(pos))));
                // Rows of a #table that is not an alias of the object are read and dropped, as the
                // save procedure reads only the tables it knows.
                DataTable table = template.Tables[m.Groups[1].Value] ?? new DataTable();
                string[] columns = m.Groups[2].Value.Split(',');
                pos = m.Index + m.Length;
                DataRow row = table.NewRow();
                for (int i = 0; i < columns.Length; i++)
                {
                    object value = ReadValue(script, ref pos);
                    string column = columns[i].Trim().Trim('[', ']');
                    if (table.Columns.Contains(column))
                        row[column] = Convert(value, table.Columns[column].DataType);
                    SkipSpace(script, ref pos);
                    Expect(script, ref pos, i == columns.Length - 1 ? ')' : ',');
                }
                if (table.DataSet != null)
                    table.Rows.Add(row);
            }
            return template;
        }

        private static object ReadValue(string s, ref int pos)
        {
            SkipSpace(s, ref pos);
            if (pos < s.Length && s[pos] == '\'')
                return ReadString(s, ref pos);
            if (string.Compare(s, pos, "null", 0, 4, StringComparison.OrdinalIgnoreCase) == 0)
            {
                pos += 4;
                return DBNull.Value;
            }
            Match m = Convert104.Match(s, pos);
            if (m.Success)
            {
                pos += m.Length;
                return DateTime.ParseExact(m.Groups[1].Value.Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
            }
            m = Number.Match(s, pos);
            if (m.Success)
            {
                pos += m.Length;
                return decimal.Parse(m.Value, CultureInfo.InvariantCulture);
            }
            throw new Refusal(string.Format("Не разобрано значение в сценарии сохранения: {0}", Head(s.Substring(pos))));
        }

        private static string ReadString(string s, ref int pos)
        {
            var sb = new StringBuilder();
            for (pos++; pos < s.Length; pos++)
            {
                if (s[pos] == '\'')
                {
                    if (pos + 1 < s.Length && s[pos + 1] == '\'')
                        pos++;
                    else
                    {
                        pos++;
                        return sb.ToString();
                    }
                }
                sb.Append(s[pos]);
            }
            throw new Refusal("Незакрытая строка в сценарии сохранения.");
        }

        private static object Convert(object value, Type type)
        {
            if (value is DBNull)
                return value;
            if (type == typeof(string))
                return value is DateTime ? ((DateTime)value).ToString("dd.MM.yyyy") : System.Convert.ToString(value, CultureInfo.InvariantCulture);
            if (type == typeof(Guid))
                return value.ToString().Trim().Length == 0 ? (object)DBNull.Value : new Guid(value.ToString());
            if (type == typeof(DateTime) && value is string)
                return ((string)value).Trim().Length == 0 ? (object)DBNull.Value
                    : DateTime.ParseExact(((string)value).Trim(), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None);
            if (type == typeof(bool))
                return System.Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0;
            if (value is string && ((string)value).Trim().Length == 0)
                return DBNull.Value;
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static int SkipParens(string s, int pos)
        {
            for (int depth = 1; pos < s.Length; pos++)
            {
                if (s[pos] == '(') depth++;
                else if (s[pos] == ')' && --depth == 0) return pos + 1;
            }
            throw new Refusal("Незакрытая скобка в сценарии сохранения.");
        }

        private static void SkipSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
        }

        private static void Expect(string s, ref int pos, char c)
        {
            if (pos >= s.Length || s[pos] != c)
                throw new Refusal(string.Format("Ожидался символ '{0}' в сценарии сохранения: {1}", c, Head(s.Substring(Math.Min(pos, s.Length)))));
            pos++;
        }

        private static string Head(string s)
        {
            s = s.Trim();
            return s.Length > 80 ? s.Substring(0, 80) + "…" : s;
        }
    }
}
