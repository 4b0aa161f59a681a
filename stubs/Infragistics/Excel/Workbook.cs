// Stand-in for the Infragistics control library (Infragistics.Excel: Workbook, Worksheet, BIFF8Writer),
// written from how this project calls it. BIFF8Writer writes a real Excel 97-2003 (.xls) file: a BIFF8
// workbook stream inside an OLE2 compound file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Infragistics.Excel
{
    public enum ExcelDefaultableBoolean { Default, True, False }

    public interface IWorkbookFont
    {
        ExcelDefaultableBoolean Bold { get; set; }
    }

    public interface IWorksheetCellFormat
    {
        IWorkbookFont Font { get; }
    }

    public class Workbook
    {
        private readonly WorksheetCollection worksheets = new WorksheetCollection();

        public WorksheetCollection Worksheets { get { return worksheets; } }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> list = new List<Worksheet>();

        public int Count { get { return list.Count; } }
        public Worksheet this[int index] { get { return list[index]; } }

        public Worksheet Add(string name)
        {
            Worksheet ws = new Worksheet(name);
            list.Add(ws);
            return ws;
        }

        public IEnumerator<Worksheet> GetEnumerator() { return list.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public class Worksheet
    {
        internal Worksheet(string name)
        {
            Name = name;
            Rows = new WorksheetRowCollection();
            Columns = new WorksheetColumnCollection();
        }

        public string Name { get; private set; }
        public WorksheetRowCollection Rows { get; private set; }
        public WorksheetColumnCollection Columns { get; private set; }
    }

    /// <summary>Rows by zero-based index; a row is made when first asked for.</summary>
    public class WorksheetRowCollection
    {
        internal readonly SortedDictionary<int, WorksheetRow> Items = new SortedDictionary<int, WorksheetRow>();

        public WorksheetRow this[int index]
        {
            get
            {
                WorksheetRow r;
                if (!Items.TryGetValue(index, out r))
                    Items[index] = r = new WorksheetRow(index);
                return r;
            }
        }
    }

    public class WorksheetRow
    {
        private readonly CellFormat format = new CellFormat();

        internal WorksheetRow(int index)
        {
            Index = index;
            Cells = new WorksheetCellCollection();
        }

        public int Index { get; private set; }
        public WorksheetCellCollection Cells { get; private set; }
        public IWorksheetCellFormat CellFormat { get { return format; } }
        internal bool Bold { get { return format.Font.Bold == ExcelDefaultableBoolean.True; } }
    }

    internal class CellFormat : IWorksheetCellFormat, IWorkbookFont
    {
        public IWorkbookFont Font { get { return this; } }
        public ExcelDefaultableBoolean Bold { get; set; }
    }

    public class WorksheetCellCollection
    {
        internal readonly SortedDictionary<int, WorksheetCell> Items = new SortedDictionary<int, WorksheetCell>();

        public WorksheetCell this[int index]
        {
            get
            {
                WorksheetCell c;
                if (!Items.TryGetValue(index, out c))
                    Items[index] = c = new WorksheetCell();
                return c;
            }
        }
    }

    public class WorksheetCell
    {
        /// <summary>A string, number, bool or DateTime; null leaves the cell empty.</summary>
        public object Value { get; set; }
        internal bool Bold { get; set; }
    }

    public class WorksheetColumnCollection
    {
        internal readonly SortedDictionary<int, WorksheetColumn> Items = new SortedDictionary<int, WorksheetColumn>();

        public WorksheetColumn this[int index]
        {
            get
            {
                WorksheetColumn c;
                if (!Items.TryGetValue(index, out c))
                    Items[index] = c = new WorksheetColumn();
                return c;
            }
        }
    }

    public class WorksheetColumn
    {
        /// <summary>Width in 1/256 of a character.</summary>
        public int Width { get; set; }
    }

    /// <summary>Writes a workbook as an Excel 97-2003 (.xls, BIFF8) file.</summary>
    public static class BIFF8Writer
    {
        private const int XfDefault = 15, XfBold = 16, XfDate = 17, XfBoldDate = 18;
        private const int MaxRecordData = 8224;

        public static void WriteWorkbookToFile(Workbook workbook, string fileName)
        {
            using (FileStream fs = File.Create(fileName))
                WriteCompoundFile(fs, BuildWorkbookStream(workbook));
        }

        #region BIFF8 stream

        private static byte[] BuildWorkbookStream(Workbook wb)
        {
            if (wb.Worksheets.Count == 0)
                wb.Worksheets.Add("Sheet1");
            List<string> sst = new List<string>();
            Dictionary<string, int> sstIndex = new Dictionary<string, int>(StringComparer.Ordinal);
            int sstTotal = 0;
            List<byte[]> sheets = new List<byte[]>();
            for (int i = 0; i < wb.Worksheets.Count; i++)
                sheets.Add(BuildSheet(wb.Worksheets[i], i == 0, sst, sstIndex, ref sstTotal));

            MemoryStream g = new MemoryStream();
            BinaryWriter w = new BinaryWriter(g);
            Bof(w, 0x0005);
            Record(w, 0x0042, U16(1200));                   // CODEPAGE: UTF-16
            Record(w, 0x003D, Join(U16(0), U16(0), U16(0x3000), U16(0x1E00), U16(0x38), U16(0), U16(0), U16(1), U16(0x258))); // WINDOW1
            for (int i = 0; i < 5; i++)                     // FONT 0-3 and 5 (there is no font 4); 5 is bold
                Record(w, 0x0031, Font(i == 4));
            for (int i = 0; i < 15; i++)                    // style XFs
                Record(w, 0x00E0, Xf(0, 0, true));
            Record(w, 0x00E0, Xf(0, 0, false));             // 15: cells
            Record(w, 0x00E0, Xf(5, 0, false));             // 16: bold cells
            Record(w, 0x00E0, Xf(0, 14, false));            // 17: dates
            Record(w, 0x00E0, Xf(5, 14, false));            // 18: bold dates
            Record(w, 0x0293, Join(U16(0x8000), new byte[] { 0, 0xFF })); // STYLE Normal
            List<long> offsetPos = new List<long>();
            foreach (Worksheet ws in wb.Worksheets)
            {
                string name = ws.Name ?? "Sheet";
                if (name.Length > 31) name = name.Substring(0, 31);
                byte[] data = Join(U32(0), new byte[] { 0, 0, (byte)name.Length, 1 }, Encoding.Unicode.GetBytes(name));
                offsetPos.Add(g.Position + 4);
                Record(w, 0x0085, data);                   // BOUNDSHEET8, offset patched below
            }
            WriteSst(w, sst, sstTotal);
            Record(w, 0x000A, new byte[0]);                 // EOF
            w.Flush();
            byte[] globals = g.ToArray();
            long offset = globals.Length;
            for (int i = 0; i < sheets.Count; i++)
            {
                BitConverter.GetBytes((uint)offset).CopyTo(globals, (int)offsetPos[i]);
                offset += sheets[i].Length;
            }
            MemoryStream all = new MemoryStream();
            all.Write(globals, 0, globals.Length);
            foreach (byte[] s in sheets)
                all.Write(s, 0, s.Length);
            return all.ToArray();
        }

        private static byte[] BuildSheet(Worksheet ws, bool first, List<string> sst, Dictionary<string, int> sstIndex, ref int sstTotal)
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            Bof(w, 0x0010);
            int lastRow = -1, firstCol = int.MaxValue, lastCol = -1;
            foreach (WorksheetRow row in ws.Rows.Items.Values)
                foreach (KeyValuePair<int, WorksheetCell> c in row.Cells.Items)
                    if (c.Value.Value != null && c.Value.Value != DBNull.Value)
                    {
                        lastRow = Math.Max(lastRow, row.Index);
                        firstCol = Math.Min(firstCol, c.Key);
                        lastCol = Math.Max(lastCol, c.Key);
                    }
            foreach (KeyValuePair<int, WorksheetColumn> c in ws.Columns.Items)
                if (c.Value.Width > 0)                      // COLINFO
                    Record(w, 0x007D, Join(U16(c.Key), U16(c.Key), U16(Math.Min(c.Value.Width, 0xFF00)), U16(XfDefault), U16(0), U16(0)));
            Record(w, 0x0200, Join(U32(0), U32(lastRow + 1), U16(lastCol < 0 ? 0 : firstCol), U16(lastCol + 1), U16(0))); // DIMENSIONS
            foreach (WorksheetRow row in ws.Rows.Items.Values)
            {
                foreach (KeyValuePair<int, WorksheetCell> c in row.Cells.Items)
                {
                    object v = c.Value.Value;
                    if (v == null || v == DBNull.Value || row.Index > 65535 || c.Key > 255)
                        continue;
                    bool bold = row.Bold || c.Value.Bold;
                    byte[] pos = Join(U16(row.Index), U16(c.Key));
                    if (v is DateTime)
                    {
                        double serial = ((DateTime)v - new DateTime(1899, 12, 30)).TotalDays;
                        Record(w, 0x0203, Join(pos, U16(bold ? XfBoldDate : XfDate), BitConverter.GetBytes(serial)));
                    }
                    else if (IsNumber(v))
                        Record(w, 0x0203, Join(pos, U16(bold ? XfBold : XfDefault), BitConverter.GetBytes(Convert.ToDouble(v, CultureInfo.InvariantCulture))));
                    else
                    {
                        string s = Convert.ToString(v, CultureInfo.CurrentCulture);
                        if (s.Length > 32767) s = s.Substring(0, 32767);
                        int idx;
                        if (!sstIndex.TryGetValue(s, out idx))
                        {
                            idx = sst.Count;
                            sst.Add(s);
                            sstIndex[s] = idx;
                        }
                        sstTotal++;
                        Record(w, 0x00FD, Join(pos, U16(bold ? XfBold : XfDefault), U32(idx))); // LABELSST
                    }
                }
            }
            // WINDOW2: the first sheet is the selected one.
            Record(w, 0x023E, Join(U16(first ? 0x06B6 : 0x04B6), U16(0), U16(0), U16(64), U16(0), U16(0), U16(0), U32(0)));
            Record(w, 0x000A, new byte[0]);
            w.Flush();
            return m.ToArray();
        }

        private static bool IsNumber(object v)
        {
            switch (Type.GetTypeCode(v.GetType()))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32:
                case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
            }
            return false;
        }

        /// <summary>SST with its CONTINUE records; every string is stored as UTF-16.</summary>
        private static void WriteSst(BinaryWriter w, List<string> sst, int total)
        {
            List<byte[]> records = new List<byte[]>();
            MemoryStream cur = new MemoryStream();
            cur.Write(U32(total), 0, 4);
            cur.Write(U32(sst.Count), 0, 4);
            foreach (string s in sst)
            {
                if (cur.Length + 3 + 2 > MaxRecordData)    // the string header plus one character must fit
                {
                    records.Add(cur.ToArray());
                    cur = new MemoryStream();
                }
                cur.Write(U16(s.Length), 0, 2);
                cur.WriteByte(1);
                int i = 0;
                while (i < s.Length)
                {
                    int room = (int)(MaxRecordData - cur.Length) / 2;
                    if (room == 0)
                    {
                        records.Add(cur.ToArray());
                        cur = new MemoryStream();
                        cur.WriteByte(1);                   // a continued string starts with its flags again
                        continue;
                    }
                    int n = Math.Min(room, s.Length - i);
                    byte[] chars = Encoding.Unicode.GetBytes(s.Substring(i, n));
                    cur.Write(chars, 0, chars.Length);
                    i += n;
                }
            }
            records.Add(cur.ToArray());
            Record(w, 0x00FC, records[0]);
            for (int i = 1; i < records.Count; i++)
                Record(w, 0x003C, records[i]);
        }

        private static void Bof(BinaryWriter w, int type)
        {
            Record(w, 0x0809, Join(U16(0x0600), U16(type), U16(0x0DBB), U16(0x07CC), U32(0x41), U32(0x06)));
        }

        private static byte[] Font(bool bold)
        {
            byte[] name = Encoding.Unicode.GetBytes("Arial");
            return Join(U16(200), U16(0), U16(0x7FFF), U16(bold ? 700 : 400), U16(0),
                new byte[] { 0, 0, 1, 0, 5, 1 }, name);
        }

        private static byte[] Xf(int font, int format, bool style)
        {
            return Join(U16(font), U16(format), U16(style ? 0xFFF5 : 0x0001),
                new byte[] { 0x20, 0, 0, (byte)(style ? 0 : 0xF8) }, U32(0), U32(0), U16(0x20C0));
        }

        private static void Record(BinaryWriter w, int type, byte[] data)
        {
            w.Write((ushort)type);
            w.Write((ushort)data.Length);
            w.Write(data);
        }

        private static byte[] U16(int v) { return BitConverter.GetBytes((ushort)v); }
        private static byte[] U32(long v) { return BitConverter.GetBytes((uint)v); }

        private static byte[] Join(params byte[][] parts)
        {
            MemoryStream m = new MemoryStream();
            foreach (byte[] p in parts)
                m.Write(p, 0, p.Length);
            return m.ToArray();
        }

        #endregion

        #region Compound file

        private const uint EndOfChain = 0xFFFFFFFE, FreeSect = 0xFFFFFFFF, FatSect = 0xFFFFFFFD, NoStream = 0xFFFFFFFF;

        /// <summary>
        /// An OLE2 compound file (version 3, 512-byte sectors) holding one stream, "Workbook". The stream is
        /// padded to 4096 bytes so it lives in regular sectors and no mini stream is needed.
        /// </summary>
        private static void WriteCompoundFile(Stream output, byte[] stream)
        {
            int size = Math.Max(stream.Length, 4096);
            int dataSectors = (size + 511) / 512;
            int fatSectors = 1;
            while (dataSectors + 1 + fatSectors > fatSectors * 128)
                fatSectors++;
            if (fatSectors > 109)
                throw new InvalidOperationException("The workbook is too large for this writer.");
            int dirSector = dataSectors;
            int firstFat = dataSectors + 1;

            BinaryWriter w = new BinaryWriter(output);
            // Header
            w.Write(new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 });
            w.Write(new byte[16]);                  // CLSID
            w.Write((ushort)0x003E);
            w.Write((ushort)0x0003);
            w.Write((ushort)0xFFFE);
            w.Write((ushort)9);
            w.Write((ushort)6);
            w.Write(new byte[6]);
            w.Write((uint)0);                       // directory sectors (0 in version 3)
            w.Write((uint)fatSectors);
            w.Write((uint)dirSector);
            w.Write((uint)0);                       // transaction signature
            w.Write((uint)4096);                    // mini stream cutoff
            w.Write(EndOfChain);                    // mini FAT
            w.Write((uint)0);
            w.Write(EndOfChain);                    // DIFAT
            w.Write((uint)0);
            for (int i = 0; i < 109; i++)
                w.Write(i < fatSectors ? (uint)(firstFat + i) : FreeSect);
            // Workbook stream
            w.Write(stream);
            w.Write(new byte[dataSectors * 512 - stream.Length]);
            // Directory: root, Workbook, two empty entries
            DirEntry(w, "Root Entry", 5, NoStream, 1, EndOfChain, 0);
            DirEntry(w, "Workbook", 2, NoStream, NoStream, 0, (uint)size);
            DirEntry(w, null, 0, NoStream, NoStream, 0, 0);
            DirEntry(w, null, 0, NoStream, NoStream, 0, 0);
            // FAT
            int written = 0;
            for (int i = 0; i < dataSectors; i++, written++)
                w.Write(i + 1 < dataSectors ? (uint)(i + 1) : EndOfChain);
            w.Write(EndOfChain);
            written++;
            for (int i = 0; i < fatSectors; i++, written++)
                w.Write(FatSect);
            for (; written < fatSectors * 128; written++)
                w.Write(FreeSect);
            w.Flush();
        }

        private static void DirEntry(BinaryWriter w, string name, byte type, uint sibling, uint child, uint start, uint size)
        {
            byte[] n = new byte[64];
            int len = 0;
            if (name != null)
            {
                byte[] b = Encoding.Unicode.GetBytes(name);
                Array.Copy(b, n, b.Length);
                len = b.Length + 2;
            }
            w.Write(n);
            w.Write((ushort)len);
            w.Write(type);
            w.Write((byte)(type == 0 ? 0 : 1));     // black
            w.Write(sibling);                       // left
            w.Write(sibling);                       // right
            w.Write(child);
            w.Write(new byte[16]);                  // CLSID
            w.Write((uint)0);                       // state
            w.Write(new byte[16]);                  // times
            w.Write(start);
            w.Write(size);
            w.Write((uint)0);
        }

        #endregion
    }
}
