// Stand-in for the Excel application (Microsoft.Office.Interop.Excel, the COM automation of Excel),
// with only the members ExcelWrapper calls. It keeps a record of what it was asked to do (the
// workbooks opened, the cells written, the macros run) and reads and writes the workbook through
// NPOI's .xls (BIFF8) reader and writer; a workbook's macros are kept, but not executed.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        bool Visible { get; set; }
        Workbooks Workbooks { get; }
        Workbook ActiveWorkbook { get; }
        object Run(object Macro, params object[] Args);
    }

    /// <summary>One Excel instance; Started lists every instance made in this process.</summary>
    public class ApplicationClass : Application
    {
        public static readonly List<ApplicationClass> Started = new List<ApplicationClass>();

        public ApplicationClass()
        {
            Workbooks = new Workbooks(this);
            MacrosRun = new List<string>();
            lock (Started)
                Started.Add(this);
        }

        public bool Visible { get; set; }
        public Workbooks Workbooks { get; private set; }
        public Workbook ActiveWorkbook { get; internal set; }

        /// <summary>Names of the macros run, in order.</summary>
        public List<string> MacrosRun { get; private set; }

        /// <summary>
        /// Records the macro (its code is not run here) and saves the active workbook, with the
        /// cells written so far, to its file.
        /// </summary>
        public object Run(object Macro, params object[] Args)
        {
            if (ActiveWorkbook == null)
                throw new InvalidOperationException("Нет открытой книги для запуска макроса " + Macro);
            MacrosRun.Add(Convert.ToString(Macro));
            ActiveWorkbook.Save();
            return null;
        }
    }

    public class Workbooks : List<Workbook>
    {
        private readonly ApplicationClass m_app;

        internal Workbooks(ApplicationClass app)
        {
            m_app = app;
        }

        /// <summary>Opens an .xls file; the other arguments of Excel's Open are taken and not used.</summary>
        public Workbook Open(string Filename, params object[] rest)
        {
            Workbook wb = new Workbook(Filename);
            Add(wb);
            m_app.ActiveWorkbook = wb;
            return wb;
        }
    }

    public class Workbook
    {
        private readonly HSSFWorkbook m_book;

        internal Workbook(string fileName)
        {
            FullName = Path.GetFullPath(fileName);
            using (FileStream fs = File.OpenRead(FullName))
                m_book = new HSSFWorkbook(new POIFSFileSystem(fs), true);
            if (m_book.NumberOfSheets == 0)
                m_book.CreateSheet("Лист1");
            Worksheets = new Sheets(this);
            CellsWritten = new List<KeyValuePair<string, object>>();
        }

        public string FullName { get; private set; }
        public Sheets Worksheets { get; private set; }

        /// <summary>(address, value) of every cell written, in order.</summary>
        public List<KeyValuePair<string, object>> CellsWritten { get; private set; }

        internal HSSFWorkbook Book { get { return m_book; } }

        public void Save()
        {
            using (FileStream fs = File.Create(FullName))
                m_book.Write(fs);
        }
    }

    public class Sheets
    {
        private readonly Workbook m_wb;

        internal Sheets(Workbook wb)
        {
            m_wb = wb;
        }

        public int Count { get { return m_wb.Book.NumberOfSheets; } }

        /// <summary>A worksheet by its 1-based number or by name.</summary>
        public object get_Item(object Index)
        {
            ISheet sheet = Index is string ? m_wb.Book.GetSheet((string)Index) : m_wb.Book.GetSheetAt(Convert.ToInt32(Index) - 1);
            return sheet == null ? null : new Worksheet(m_wb, sheet);
        }
    }

    public class Worksheet
    {
        internal Worksheet(Workbook wb, ISheet sheet)
        {
            Range = new RangeIndexer(wb, sheet);
        }

        /// <summary>Range[cell1, cell2]: the range of an A1 address (cell2 is not used).</summary>
        public RangeIndexer Range { get; private set; }
    }

    public class RangeIndexer
    {
        private readonly Workbook m_wb;
        private readonly ISheet m_sheet;

        internal RangeIndexer(Workbook wb, ISheet sheet)
        {
            m_wb = wb;
            m_sheet = sheet;
        }

        public Range this[object Cell1, object Cell2]
        {
            get { return new Range(m_wb, m_sheet, Convert.ToString(Cell1)); }
        }
    }

    /// <summary>One cell, addressed in A1 notation.</summary>
    public class Range
    {
        private readonly Workbook m_wb;
        private readonly ISheet m_sheet;
        private readonly CellReference m_ref;

        internal Range(Workbook wb, ISheet sheet, string address)
        {
            m_wb = wb;
            m_sheet = sheet;
            m_ref = new CellReference(address.Trim());
        }

        public object Value2
        {
            get
            {
                IRow row = m_sheet.GetRow(m_ref.Row);
                ICell cell = row == null ? null : row.GetCell(m_ref.Col);
                if (cell == null || cell.CellType == CellType.Blank)
                    return null;
                return cell.CellType == CellType.Numeric ? (object)cell.NumericCellValue : cell.ToString();
            }
            set
            {
                IRow row = m_sheet.GetRow(m_ref.Row) ?? m_sheet.CreateRow(m_ref.Row);
                ICell cell = row.GetCell(m_ref.Col) ?? row.CreateCell(m_ref.Col);
                if (value is double || value is int || value is decimal)
                    cell.SetCellValue(Convert.ToDouble(value));
                else if (value is DateTime)
                    cell.SetCellValue((DateTime)value);
                else
                    cell.SetCellValue(Convert.ToString(value));
                m_wb.CellsWritten.Add(new KeyValuePair<string, object>(m_ref.FormatAsString(), value));
            }
        }
    }
}
