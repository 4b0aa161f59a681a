// Stand-in for the Infragistics control library (Infragistics.Excel: Workbook, Worksheet, BIFF8Writer),
// written from how this project calls it. BIFF8Writer hands the workbook on to NPOI's HSSF writer, which
// writes a real Excel 97-2003 (.xls) file.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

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

    /// <summary>Writes a workbook as an Excel 97-2003 (.xls, BIFF8) file through NPOI.</summary>
    public static class BIFF8Writer
    {
        public static void WriteWorkbookToFile(Workbook workbook, string fileName)
        {
            HSSFWorkbook book = new HSSFWorkbook();
            IFont boldFont = book.CreateFont();
            boldFont.Boldweight = (short)FontBoldWeight.Bold;
            short dateFormat = HSSFDataFormat.GetBuiltinFormat("m/d/yy");
            ICellStyle[] styles = new ICellStyle[4];                    // [bold + 2 * date]
            for (int i = 0; i < 4; i++)
            {
                styles[i] = book.CreateCellStyle();
                if ((i & 1) != 0) styles[i].SetFont(boldFont);
                if ((i & 2) != 0) styles[i].DataFormat = dateFormat;
            }
            if (workbook.Worksheets.Count == 0)
                workbook.Worksheets.Add("Sheet1");
            foreach (Worksheet ws in workbook.Worksheets)
            {
                string name = ws.Name ?? "Sheet";
                ISheet sheet = book.CreateSheet(name.Length > 31 ? name.Substring(0, 31) : name);
                foreach (KeyValuePair<int, WorksheetColumn> col in ws.Columns.Items)
                    sheet.SetColumnWidth(col.Key, Math.Min(col.Value.Width, 255 * 256));
                foreach (WorksheetRow r in ws.Rows.Items.Values)
                {
                    IRow row = sheet.CreateRow(r.Index);
                    foreach (KeyValuePair<int, WorksheetCell> c in r.Cells.Items)
                    {
                        object v = c.Value.Value;
                        if (v == null || v is DBNull)
                            continue;
                        ICell cell = row.CreateCell(c.Key);
                        bool date = v is DateTime;
                        // Infragistics saves a bool Value as an Excel boolean cell, but this stub
                        // writes bool and char values as text. A true value therefore lands in the
                        // sheet as the string True.
                        if (date) cell.SetCellValue((DateTime)v);
                        else if (v is string || v is bool || v is char) cell.SetCellValue(Convert.ToString(v));
                        else if (v is IConvertible) cell.SetCellValue(Convert.ToDouble(v));
                        else cell.SetCellValue(v.ToString());
                        cell.CellStyle = styles[(r.Bold || c.Value.Bold ? 1 : 0) + (date ? 2 : 0)];
                    }
                }
            }
            using (FileStream fs = File.Create(fileName))
                book.Write(fs);
        }
    }
}
