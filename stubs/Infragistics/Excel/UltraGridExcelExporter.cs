// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinGrid.ExcelExport), written from
// how this project calls it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Excel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    /// <summary>Copies a grid's visible columns and rows into a worksheet.</summary>
    public class UltraGridExcelExporter : Component
    {
        public UltraGridExcelExporter()
        {
        }

        public UltraGridExcelExporter(IContainer container)
        {
            container.Add(this);
        }

        /// <summary>
        /// Writes the captions of the top band's visible columns (bold) at the start row and column, then one
        /// sheet row per grid row in display order (child rows below their parent row, values matched by
        /// column key), leaving out hidden and filtered-out rows. Numbers and dates stay numbers and dates;
        /// value-list columns give their display text. The top band's summaries follow in a bold totals row,
        /// each under its column.
        /// </summary>
        public Worksheet Export(UltraGrid grid, Worksheet worksheet, int startRow, int startColumn)
        {
            List<UltraGridColumn> columns = new List<UltraGridColumn>();
            foreach (UltraGridColumn col in grid.DisplayLayout.Bands.Count > 0 ? (IEnumerable<UltraGridColumn>)grid.Rows.Band.Columns : new UltraGridColumn[0])
                if (!col.Hidden)
                    columns.Add(col);
            WorksheetRow header = worksheet.Rows[startRow];
            header.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
            for (int i = 0; i < columns.Count; i++)
            {
                header.Cells[startColumn + i].Value = columns[i].Header.Caption ?? columns[i].Key;
                // Pixels to 1/256 of a character (about 7 pixels a character); a width the caller set stays.
                if (worksheet.Columns[startColumn + i].Width <= 0)
                    worksheet.Columns[startColumn + i].Width = Math.Max(columns[i].Width, 20) * 256 / 7;
            }
            int r = startRow + 1;
            ExportRows(grid.Rows, columns, worksheet, ref r, startColumn);
            if (columns.Count > 0 && grid.Rows.Band.Summaries.List.Count > 0)
            {
                WorksheetRow totals = worksheet.Rows[r];
                totals.CellFormat.Font.Bold = ExcelDefaultableBoolean.True;
                foreach (SummarySettings s in grid.Rows.Band.Summaries.List)
                    if (columns.Contains(s.SourceColumn))
                        totals.Cells[startColumn + columns.IndexOf(s.SourceColumn)].Value = s.Evaluate(grid.Rows);
            }
            return worksheet;
        }

        private static void ExportRows(RowsCollection rows, List<UltraGridColumn> columns, Worksheet worksheet, ref int r, int startColumn)
        {
            foreach (UltraGridRow row in rows)
            {
                if (row.Hidden || row.IsFilteredOut)
                    continue;
                WorksheetRow target = worksheet.Rows[r++];
                for (int i = 0; i < columns.Count; i++)
                {
                    UltraGridCell cell = row.Cells[columns[i]];
                    if (cell == null)
                        continue;
                    object v = cell.Value;
                    if (v == null || v == DBNull.Value)
                        continue;
                    if (cell.Column.ValueList != null || !(v is DateTime || v is bool || UltraGridColumn.IsNumeric(v.GetType())))
                        v = cell.Text;
                    target.Cells[startColumn + i].Value = v;
                }
                foreach (UltraGridChildBand cb in row.ChildBands)
                    if (!cb.Band.Hidden)
                        ExportRows(cb.Rows, columns, worksheet, ref r, startColumn);
            }
        }
    }
}
