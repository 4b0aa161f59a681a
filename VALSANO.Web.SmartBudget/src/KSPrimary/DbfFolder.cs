/*
 * Turns one create-table command and a DataTable into a Visual FoxPro table file and, when it has
 * memo fields, a memo file. Write parses the command with CreateSql and FieldSql into a Table of
 * Field entries. It puts each DataTable value into the slot of the field with the same name, cut
 * to ten characters. The private Write then lays out the header, field descriptors and records,
 * adding a hidden null-flags field when any field accepts null. Memo text is gathered in a
 * MemoryStream while records are written, because each memo field must hold the block number its
 * text received. The memo file is written last, with its next-free-block header filled in.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace VALSANO.Web.SmartBudget.KSPrimary
{
    /// <summary>
    /// Writes the dBase tables of ExportDBF where neither the Visual FoxPro OLE DB provider nor the
    /// dBase ODBC driver is installed (Mono). It takes the create table command ExportDBF gives the
    /// driver and writes the table as the provider does: a Visual FoxPro table &lt;name&gt;.dbf (code
    /// page mark 201, windows-1251 text) with its memo file &lt;name&gt;.fpt.
    /// </summary>
    internal sealed class DbfFolder
    {
        /// <summary>
        /// One column as written to the file. Type is the type letter and Length the bytes it takes
        /// in every record. Decimals is set only for currency, and Nullable gives the field a bit
        /// in the null flags.
        /// </summary>
        private sealed class Field
        {
            public string Name;
            public char Type;
            public int Length;
            public int Decimals;
            public bool Nullable;
        }

        /// <summary>
        /// Each row holds its values in Fields order, one slot per field. A slot with no matching
        /// DataTable column stays null.
        /// </summary>
        private sealed class Table
        {
            public string Name;
            public readonly List<Field> Fields = new List<Field>();
            public readonly List<object[]> Rows = new List<object[]>();
        }

        /// <summary>
        /// Singleline lets the field list span lines. The greedy f group runs to the last closing
        /// parenthesis before the end, so t is the table name and f is everything inside the outer
        /// parentheses.
        /// </summary>
        private static readonly Regex CreateSql = new Regex(@"^\s*create\s+table\s+(?<t>\w+)\s*\((?<f>.*)\)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        /// <summary>
        /// "[NAME] C(50)" gives n NAME, t C and l 50. "[SUM] Y null" gives t Y plus the null group.
        /// "[X] null" gives t "null" with no null group, because t takes the letters first;
        /// ParseField treats that case as untyped.
        /// </summary>
        private static readonly Regex FieldSql = new Regex(@"^\s*\[?(?<n>\w+)\]?\s*(?<t>[A-Za-z]*)\s*(\(\s*(?<l>\d+)\s*\))?\s*(?<null>null)?\s*$", RegexOptions.IgnoreCase);
        /// <summary>
        /// windows-1251 has one byte per character, so a text of Length characters takes exactly
        /// Length bytes in the record.
        /// </summary>
        private static readonly Encoding Text = Encoding.GetEncoding(1251);
        /// <summary>
        /// Memo file block size in bytes. A memo field's block number is the entry's byte offset
        /// divided by 64, and every entry is padded to whole blocks.
        /// </summary>
        private const int MemoBlock = 64;

        private readonly string m_path;

        /// <param name="path">Folder of the tables, as ExportDBF.pathDbf (ends with a separator)</param>
        public DbfFolder(string path)
        {
            // File names are built by plain concatenation (m_path + name + ".dbf"), so the path
            // needs its trailing separator.
            m_path = path;
        }

        /// <summary>
        /// Creates the table by its create command ("create table name([f] Type null, ...)", as the
        /// driver takes it) and writes all rows of data into it.
        /// </summary>
        public void Write(string createSql, DataTable data)
        {
            Match m = CreateSql.Match(createSql);
            // Any command that is not a single create table is refused rather than guessed at.
            if (!m.Success)
                throw new NotSupportedException("Команда не поддерживается без драйвера dBase: " + createSql);
            Table t = new Table { Name = m.Groups["t"].Value };
            // Splits on every comma, so each piece must be one complete field definition for
            // ParseField.
            foreach (string f in m.Groups["f"].Value.Split(','))
                t.Fields.Add(ParseField(f));
            foreach (DataRow dr in data.Rows)
            {
                // One slot per field. A field that no column maps to keeps null and is written
                // blank, or flagged null if nullable.
                object[] row = new object[t.Fields.Count];
                foreach (DataColumn dc in data.Columns)
                    row[IndexOf(t, dc.ColumnName)] = dr[dc];
                t.Rows.Add(row);
            }
            // All rows are collected first, because the header needs the row count before any
            // record is written.
            Write(t);
        }

        private static int IndexOf(Table t, string column)
        {
            // Brackets and surrounding spaces are removed, and the name is cut as field names are.
            // So "[DOCUMENT_DATE]" finds the field DOCUMENT_D, case ignored.
            string name = Name(column.Trim().Trim('[', ']'));
            int i = t.Fields.FindIndex(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
                throw new ArgumentException(string.Format("Нет поля {0} в таблице {1}", column, t.Name));
            return i;
        }

        /// <summary>
        /// Names are kept to at most ten characters, so the 11-byte name area in each descriptor
        /// always ends with a zero byte.
        /// </summary>
        private static string Name(string column)
        {
            return column.Length > 10 ? column.Substring(0, 10) : column;
        }

        /// <summary>Type of the create command to the table's field (type letter and width).</summary>
        private static Field ParseField(string sql)
        {
            Match m = FieldSql.Match(sql);
            if (!m.Success)
                throw new NotSupportedException("Поле не поддерживается без драйвера dBase: " + sql);
            // A field written with only null, such as "[X] null", is taken as untyped and
            // nullable.
            bool untyped = m.Groups["t"].Value.ToLowerInvariant() == "null";
            Field f = new Field { Name = Name(m.Groups["n"].Value), Nullable = m.Groups["null"].Success || untyped };
            // The length in parentheses, or 0 when there is none. Only the text type uses it.
            int length = m.Groups["l"].Success ? int.Parse(m.Groups["l"].Value) : 0;
            switch (untyped ? "" : m.Groups["t"].Value.ToUpperInvariant())
            {
                case "INT": f.Type = 'I'; f.Length = 4; break;
                // Currency is 8 bytes with 4 decimals; Encode scales the value by 10000.
                case "Y": f.Type = 'Y'; f.Length = 8; f.Decimals = 4; break;
                case "LOGICAL": f.Type = 'L'; f.Length = 1; break;
                case "DATETIME": f.Type = 'T'; f.Length = 8; break;
                // Memo fields hold a 4-byte block number into the memo file.
                case "MEMO": case "M": f.Type = 'M'; f.Length = 4; break;
                // Every other type, including untyped fields, becomes text with its length kept
                // within 1 to 254, since the descriptor stores the length in one byte. No length
                // gives 254, C(300) gives 254, and C(20) gives 20.
                default: f.Type = 'C'; f.Length = Math.Max(1, Math.Min(254, length == 0 ? 254 : length)); break;
            }
            return f;
        }

        /// <summary>The value as the table keeps it: text cut to the field's width.</summary>
        private static object Stored(Field f, object value)
        {
            // Null and DBNull both become null, so Encode and the null-flag bit treat them alike.
            if (value == null || value is DBNull)
                return null;
            if (f.Type == 'C')
            {
                // Non-string values are converted with the invariant culture, so 1.5 becomes "1.5"
                // in any current culture. The text is then cut to the field width: for width 5,
                // "Привет" is stored as "Приве".
                string s = Convert.ToString(value, CultureInfo.InvariantCulture);
                return s.Length > f.Length ? s.Substring(0, f.Length) : s;
            }
            return value;
        }

        private void Write(Table t)
        {
            // A copy, so the hidden null-flags field appears in the header without joining
            // t.Fields, whose order must keep matching the row slots.
            List<Field> fields = new List<Field>(t.Fields);
            int nullable = fields.FindAll(f => f.Nullable).Count;
            // One bit per nullable field, rounded up to whole bytes: 9 nullable fields take (9 +
            // 7) / 8 = 2 bytes. As the last field, its bytes follow the data of each record.
            if (nullable > 0)
                fields.Add(new Field { Name = "_NullFlags", Type = '0', Length = (nullable + 7) / 8 });
            // The header is the 32-byte table header, 32 bytes per descriptor, the 0x0D terminator
            // and 263 bytes after it. With 3 fields plus null flags that is 32 + 128 + 1 + 263 =
            // 424. The record length starts at 1 for the deletion mark.
            int recordLength = 1, headerLength = 32 + 32 * fields.Count + 1 + 263;
            foreach (Field f in fields)
                recordLength += f.Length;
            bool hasMemo = fields.Exists(f => f.Type == 'M');

            // The memo buffer starts with 512 bytes reserved for its header, so the first memo
            // text goes to block 512 / 64 = 8.
            MemoryStream memo = new MemoryStream();
            memo.Write(new byte[512], 0, 512);
            using (BinaryWriter w = new BinaryWriter(File.Create(m_path + t.Name + ".dbf")))
            {
                DateTime now = DateTime.Now;
                // The table header is 32 bytes in all. It holds the type byte, then the date as
                // year minus 1900, month and day, then row count, header and record lengths and
                // reserved bytes. After those come the memo flag, code page mark 201 and two
                // reserved bytes.
                w.Write((byte)0x30);
                w.Write((byte)(now.Year - 1900)); w.Write((byte)now.Month); w.Write((byte)now.Day);
                // BinaryWriter writes integers little-endian, as the table file's numbers are laid
                // out.
                w.Write(t.Rows.Count);
                w.Write((short)headerLength);
                w.Write((short)recordLength);
                w.Write(new byte[16]);
                w.Write((byte)(hasMemo ? 0x02 : 0x00));
                w.Write((byte)201);
                w.Write((short)0);
                // Byte offset of each field inside a record, counted after the one-byte deletion
                // mark.
                int offset = 1;
                foreach (Field f in fields)
                {
                    byte[] name = new byte[11];
                    // The name is written in ASCII; the bytes after it stay zero.
                    Encoding.ASCII.GetBytes(f.Name, 0, f.Name.Length, name, 0);
                    w.Write(name);
                    w.Write((byte)f.Type);
                    w.Write(offset);
                    w.Write((byte)f.Length);
                    w.Write((byte)f.Decimals);
                    // The null-flags field has its own flag value, nullable fields get 0x02, and
                    // all others 0.
                    w.Write((byte)(f.Type == '0' ? 0x05 : f.Nullable ? 0x02 : 0x00));
                    w.Write(new byte[13]);
                    offset += f.Length;
                }
                w.Write((byte)0x0D);
                w.Write(new byte[263]);
                foreach (object[] row in t.Rows)
                {
                    // A space marks the record as not deleted.
                    w.Write((byte)' ');
                    byte[] nulls = new byte[(nullable + 7) / 8];
                    int n = 0;
                    // Runs over t.Fields only, so the null-flags field never goes through Encode;
                    // its bytes are written after this loop.
                    for (int i = 0; i < t.Fields.Count; i++)
                    {
                        Field f = t.Fields[i];
                        object v = Stored(f, row[i]);
                        // n counts only nullable fields, so the k-th nullable field owns bit k.
                        // With nullable A, B and C and only B null, the first byte becomes 0x02.
                        if (f.Nullable && v == null)
                            nulls[n / 8] |= (byte)(1 << (n % 8));
                        if (f.Nullable)
                            n++;
                        // A null value still takes the field's full width in the record.
                        w.Write(Encode(f, v, memo));
                    }
                    if (nullable > 0)
                        w.Write(nulls);
                }
                // End-of-file mark after the last record.
                w.Write((byte)0x1A);
            }
            if (!hasMemo)
                return;
            byte[] bytes = memo.ToArray();
            // Every entry is padded to whole blocks and the reserved header is 512 bytes, so the
            // length divides evenly. For example, one 100-byte text gives 512 + 8 + 100 = 620
            // bytes, padded to 640, so the next free block is 10.
            int next = bytes.Length / MemoBlock;
            // The next free block is stored big-endian in the first four bytes, unlike the
            // little-endian numbers of the table file.
            bytes[0] = (byte)(next >> 24); bytes[1] = (byte)(next >> 16); bytes[2] = (byte)(next >> 8); bytes[3] = (byte)next;
            // Block size goes in bytes 6 and 7, big-endian, and 64 fits in the low byte.
            bytes[6] = 0; bytes[7] = MemoBlock;
            // Runs only when a memo field exists, after the table file has been closed.
            File.WriteAllBytes(m_path + t.Name + ".fpt", bytes);
        }

        /// <summary>One field of a record; a memo's text goes to the memo file and the field holds its block.</summary>
        private static byte[] Encode(Field f, object v, MemoryStream memo)
        {
            // The buffer is exactly the field's width. The numeric and date types leave it all
            // zero for null.
            byte[] b = new byte[f.Length];
            switch (f.Type)
            {
                case 'I':
                    // BitConverter uses the machine's byte order, which is little-endian on the
                    // usual platforms.
                    if (v != null) BitConverter.GetBytes(Convert.ToInt32(v)).CopyTo(b, 0);
                    return b;
                case 'Y':
                    // Stored as a whole number of ten-thousandths: 12.34567 becomes 123456.7, then
                    // 123457. decimal.Round sends exact halves to the even neighbour.
                    if (v != null) BitConverter.GetBytes(decimal.ToInt64(decimal.Round(Convert.ToDecimal(v, CultureInfo.InvariantCulture) * 10000m))).CopyTo(b, 0);
                    return b;
                case 'T':
                    if (v != null)
                    {
                        DateTime d = Convert.ToDateTime(v, CultureInfo.InvariantCulture);
                        // The first four bytes hold the days since DateTime.MinValue plus 1721426,
                        // and the last four the milliseconds since midnight; 12:30 gives 45000000.
                        BitConverter.GetBytes((d.Date - DateTime.MinValue).Days + 1721426).CopyTo(b, 0);
                        BitConverter.GetBytes((int)d.TimeOfDay.TotalMilliseconds).CopyTo(b, 4);
                    }
                    return b;
                case 'L':
                    // T or F, or a space for null.
                    b[0] = (byte)(v == null ? ' ' : Convert.ToBoolean(v) ? 'T' : 'F');
                    return b;
                case 'M':
                    string s = v == null ? "" : Convert.ToString(v, CultureInfo.InvariantCulture);
                    // Empty text writes no memo entry, and the field keeps block 0.
                    if (s.Length == 0)
                        return b;
                    // The buffer length is always a multiple of 64 here, so this is the block
                    // where the new entry starts.
                    int block = (int)(memo.Length / MemoBlock);
                    byte[] text = Text.GetBytes(s);
                    // The entry header is type 1 in four bytes, then the text length in four
                    // bytes, both big-endian.
                    byte[] head = { 0, 0, 0, 1, (byte)(text.Length >> 24), (byte)(text.Length >> 16), (byte)(text.Length >> 8), (byte)text.Length };
                    memo.Write(head, 0, 8);
                    memo.Write(text, 0, text.Length);
                    // Pads to the next block boundary: an entry of 8 + 100 = 108 bytes gets 20
                    // bytes of padding, and an entry already on a boundary gets 0.
                    int pad = (int)((MemoBlock - memo.Length % MemoBlock) % MemoBlock);
                    memo.Write(new byte[pad], 0, pad);
                    BitConverter.GetBytes(block).CopyTo(b, 0);
                    return b;
                default:
                    // Stored has already turned text values into strings, so this cast holds for
                    // text fields.
                    string c = v == null ? "" : (string)v;
                    // Padded with spaces to the full width. windows-1251 keeps it at exactly
                    // f.Length bytes and replaces characters it lacks.
                    return Text.GetBytes(c.PadRight(f.Length));
            }
        }
    }
}
