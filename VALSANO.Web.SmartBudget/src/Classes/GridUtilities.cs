/*
 * Static helpers that prepare UltraGrid controls for document lists and act on their rows through
 * a mark column named checked and a link column named by the schema's CloseCode. SetColumnSettings
 * applies schema settings, then a saved XML layout, then turns the mark column into an editable
 * checkbox. The reading helpers return close codes joined by commas. The marking helpers change
 * the checked cell and commit each row. BlockRowsByLinks sets rows to NoEdit, which GetActiveLink
 * and the selection walk then skip. LocalizeUltraGridStrings replaces the grid's built-in UI texts
 * while a static flag is unset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.PelneNo;
using System.IO;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Shared;
using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;

namespace VALSANO.Web.SmartBudget.Classes
{
    public static class GridUtilities
    {
        /// <summary>
        /// Установить атрибуты колонок
        /// </summary>
        /// <param name="documentList"></param>
        /// <param name="grid"></param>
        public static void SetColumnSettings(DocumentList documentList, UltraGrid grid)
        {
            // Every column of the first band is made read-only first. The checked column is
            // re-enabled at the end, after the layout file has been applied.
            foreach(UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns)
            {
                column.CellClickAction = CellClickAction.EditAndSelectText;
                column.CellActivation = Activation.Disabled;
            }
            // Service columns are hidden in every band, not just the first, so child bands that
            // carry the same close code and link columns hide them too.
            foreach (UltraGridBand band in grid.DisplayLayout.Bands)
            {
                if (band.Columns.IndexOf(documentList.Schema.CloseCode) > -1)
                {
                    band.Columns[documentList.Schema.CloseCode].Hidden = true;
                }
                if (band.Columns.IndexOf("link_self") > -1)
                {
                    band.Columns["link_self"].Hidden = true;
                }
                if (band.Columns.IndexOf("link") > -1)
                {
                    band.Columns["link"].Hidden = true;
                }
            }

            // Saved width and visibility from the schema are applied only to columns that
            // GridSettings contains. Other columns keep the grid's defaults.
            foreach (UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns)
            {
                if (documentList.Schema.GridSettings.Contains(column.Key))
                {
                    column.Hidden  = documentList.Schema.GridSettings.IsColumnHidden(column.Key);
                    column.Width = documentList.Schema.GridSettings.GetColumnWidth(column.Key);
                }
                string key = column.Key.ToLower();
                // Keys are matched in lower case, so columns such as NUM_DOC, t.num or doc_num get
                // NumSortComparer. Any key that merely starts with num, such as number, matches as
                // well.
                if (key.StartsWith("num") || key.Contains(".num") || key.Contains("_num"))
                {
                    column.SortComparer = new NumSortComparer();
                }
                // Text columns are left-aligned. Other data types keep the grid's alignment.
                if (column.DataType == typeof(string))
                {
                    column.CellAppearance.TextHAlign = HAlign.Left;
                }
            }
            //Берем грид из файла
            string fileLoad = string.Format("{0}\\grid_view_{1}.xml", Mapper.LayoutPath(documentList.Schema.ObjectProperties.Code), documentList.Schema.ObjectProperties.Code);
            // The layout file is loaded after the schema settings, so widths or visibility stored
            // in it can replace them. When there is no file, the schema settings stand.
            if (File.Exists(fileLoad))
            {
                grid.DisplayLayout.LoadFromXml(fileLoad);
            }
            // Only the first band is checked here; bands without a "checked" column are skipped
            // below.
            if (grid.DisplayLayout.Bands[0].Columns.IndexOf("checked") < 0)
            {
                ClientLogger.Debug("Колонка checked отсутствует в гриде");
                return;
            }
            // The mark column is set up after the layout load, so the file cannot undo this: a
            // 20-pixel editable checkbox captioned M, overriding the Disabled activation given to
            // first-band columns above.
            for (int i = 0; i < grid.DisplayLayout.Bands.Count; i++)
            {
                if (grid.DisplayLayout.Bands[i].Columns.IndexOf("checked") < 0)
                    continue;
                UltraGridColumn column = grid.DisplayLayout.Bands[i].Columns["checked"];
                column.Style = ColumnStyle.CheckBox;
                column.Width = 20;
                column.CellClickAction = CellClickAction.Edit;
                column.CellActivation = Activation.AllowEdit;
                column.Header.Caption = "M";
            }
        }
        /// <summary>
        /// Развернуть строку (саму и все ее родительские)
        /// </summary>
        /// <param name="gridRow"></param>
        public static void ExpandRow(UltraGridRow gridRow)
        {
            // Recurses through ParentRow up to the root, so a nested row ends with every ancestor
            // expanded. The expansion indicator is forced on even for rows without children.
            gridRow.ExpansionIndicator = ShowExpansionIndicator.Always;
            gridRow.Expanded = true;
            if (gridRow.ParentRow != null)
            {
                ExpandRow(gridRow.ParentRow);
            }
        }
        /// <summary>
        /// Разворачивать только тогда когда есть дети
        /// </summary>
        /// <param name="gridRow"></param>
        public static void SetNoExpandRow(UltraGridRow gridRow)
        {
            // Rows without children lose their expander and are collapsed. Rows with children are
            // left as they are, and only their descendants in every child band are visited.
            if (!gridRow.HasChild())
            {
                gridRow.ExpansionIndicator = ShowExpansionIndicator.Never;
                gridRow.Expanded = false;
                return;
            }
            for (int i = 0; i < gridRow.ChildBands.Count; i++)
            {
                foreach (UltraGridRow cl in gridRow.ChildBands[i].Rows)
                {
                    SetNoExpandRow(cl);
                }
            }
        }
        /// <summary>
        /// Получить значения всех линков строкой через запятую.
        /// </summary>
        /// <param name="documentList">Список документа</param>
        /// <param name="grid">Грид</param>
        /// <returns>Строка с линками</returns>
        public static object GetAllLinks(DocumentList documentList, UltraGrid grid)
        {
            // The close-code column is looked up by the upper-cased schema name in the first band
            // only. A null result is reported to the user and returns null.
            UltraGridColumn colClosecode = grid.DisplayLayout.Bands[0].Columns[documentList.Schema.CloseCode.ToUpper()];
            if (colClosecode == null)
            {
                MessageBox.Show("Не найдена колонка CLOSE_CODE.");
                return null;
            }
            // UpdateData commits pending cell edits, so the values read below are current.
            grid.UpdateData();
            string link = "";
            // Only top-level rows are visited, and each is included regardless of marks. Close
            // codes 10 and 20 give "10,20,", which becomes "10,20" after the trailing comma is
            // trimmed. An empty grid gives an empty string.
            foreach (UltraGridRow gridRow in grid.Rows)
            {
                link += string.Format("{0},", gridRow.Cells[colClosecode].Value);
            }
            return link?.TrimEnd(',');
        }
        /// <summary>
        /// Возвращает имя отмеченного линка строки грида
        /// </summary>
        /// <param name="documentList">Список документов</param>
        /// <param name="grid">Грид</param>
        /// <returns>Имя линка</returns>
        public static object GetActiveLink(DocumentList documentList, UltraGrid grid)
        {
            // A missing schema or close code returns null without a message, whereas a close-code
            // column missing from the grid is shown to the user.
            if (documentList.Schema == null || documentList.Schema.CloseCode == null)
            {
                return null;
            }
            UltraGridColumn colClosecode = grid.DisplayLayout.Bands[0].Columns[documentList.Schema.CloseCode.ToUpper()];
            UltraGridRow activeRow = grid.ActiveRow;
            if (colClosecode == null)
            {
                MessageBox.Show("Не найдена колонка CLOSE_CODE.");
                return null;
            }
            // No active row, or one blocked with NoEdit by BlockRowsByLinks, gives null, so a
            // blocked row cannot be picked as the active link.
            if (activeRow == null || activeRow.Activation == Activation.NoEdit)
            {
                return null;
            }
            string link = null;
            if (activeRow.Cells != null && activeRow.Cells[colClosecode] != null)
            {
                link = activeRow.Cells[colClosecode].Value.ToString();
            }
            return link;
        }
        /// <summary>
        /// Получить строкой все линки отмеченных узлов через запятую
        /// </summary>
        /// <param name="documentList"></param>
        /// <param name="grid"></param>
        /// <returns></returns>
        public static object GetSelectedLinks(DocumentList documentList, UltraGrid grid)
        {
            // Находим колонку checked
            UltraGridColumn colChecked = grid.DisplayLayout.Bands[0].Columns["CHECKED"];
            // Both columns are required. Each missing one is reported in a message box and makes
            // the method return null.
            UltraGridColumn colClosecode = grid.DisplayLayout.Bands[0].Columns[documentList.Schema.CloseCode.ToUpper()];

            if (colChecked == null)
            {
                MessageBox.Show("Не найдена колонка отметок.");
                return null;
            }
            if (colClosecode == null)
            {
                MessageBox.Show("Не найдена колонка CLOSE_CODE.");
                return null;
            }            
            string link = null;
            grid.UpdateData();           
            // Concatenating onto null yields just the collected text, so the result is an empty
            // string when nothing is marked, not null.
            link += GetLinksStr(grid.Rows, colChecked, colClosecode);
            return link?.TrimEnd(',');
        }
        /// <summary>
        /// Получить строкой все линки отмеченных узлов через запятую, рекурсивный вызов для потомков
        /// </summary>
        /// <param name="coll">коллекция контрола</param>
        /// <param name="checkedColumn">колонка отметки</param>
        /// <param name="closecodeColumn">колонка кода</param>
        /// <returns></returns>
        private static string GetLinksStr(RowsCollection coll, UltraGridColumn checkedColumn, UltraGridColumn closecodeColumn)
        {
            // Walks the rows depth-first. A row adds its close code and a comma when its mark
            // reads True or 1 and it is not NoEdit. The rows of each of its child bands are then
            // searched, whether or not the row itself was marked.
            string strLink = "";
            foreach (UltraGridRow gridRow in coll)
            {
                if (gridRow.Cells != null && gridRow.Cells[checkedColumn] != null && gridRow.Cells[closecodeColumn] != null)
                {
                    if (gridRow.Cells[checkedColumn].Value.ToString() == "True" || gridRow.Cells[checkedColumn].Value.ToString() == "1")
                    {
                        // Rows blocked by BlockRowsByLinks stay out of the list even when their
                        // mark is still set.
                        if (gridRow.Activation != Activation.NoEdit)
                        {
                            strLink += string.Format("{0},", gridRow.Cells[closecodeColumn].Value);
                        }
                    }
                }
                if (gridRow.HasChild())
                {
                    for (int i = 0; i < gridRow.ChildBands.Count; i++)
                    {
                        strLink += GetLinksStr(gridRow.ChildBands[i].Rows, checkedColumn, closecodeColumn);
                    }
                }
            }
            return strLink;
        }
        /// <summary>
        /// снять все отметки
        /// </summary>
        /// <param name="ultraGrid"></param>
        public static void UnSelectAll(UltraGrid ultraGrid)
        {
            // Grids without a checked column in the first band are left untouched.
            if (ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf("checked") == -1)
            {
                return;
            }
            UltraGridColumn colChecked = ultraGrid.DisplayLayout.Bands[0].Columns["checked"];
            // Each data row gets false and is committed at once with Update, so the cleared marks
            // reach the bound data.
            foreach (UltraGridRow row in ultraGrid.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                row.Cells[colChecked].Value = false;
                row.Update();
            }
        }
        /// <summary>
        /// инвертировать
        /// </summary>
        /// <param name="ultraGrid"></param>
        public static void InverseSelection(UltraGrid ultraGrid)
        {
            if (ultraGrid == null)
            {
                return;
            }
            if (ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf("checked") == -1)
            {
                return;
            }
            UltraGridColumn colChecked = ultraGrid.DisplayLayout.Bands[0].Columns["CHECKED"];
            if (colChecked == null)
            {
                return;
            }
            // Pending edits are committed first, so the inversion reads the values the user last
            // entered.
            ultraGrid.UpdateData();
            foreach (UltraGridRow row in ultraGrid.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                // The mark cell may hold an int, a bool or nothing. 0, false or empty becomes marked;
                // any other value becomes unmarked.
                string mark = Convert.ToString(row.Cells[colChecked].Value);
                if (mark == "" || mark == "0" || mark == "False")
                {
                    row.Cells[colChecked].Value = true;
                }
                else
                {
                    row.Cells[colChecked].Value = false;
                }
                row.Update();
            }
        }
        /// <summary>
        /// Отметить все между отмеченными
        /// </summary>
        /// <param name="ultraGrid"></param>
        public static void CheckBeetweenSelected(UltraGrid ultraGrid)
        {
            // Marks the unmarked rows that lie between the first marked row and the next marked
            // one. Example: marks 0,1,0,0,1,0 in enumeration order leave the third and fourth rows
            // marked and stop at the fifth. With a single mark, every later row gets marked; with
            // none, nothing changes. A missing CHECKED column returns at once.
            UltraGridColumn colChecked = ultraGrid.DisplayLayout.Bands[0].Columns["CHECKED"];
            if (colChecked == null)
            {
                return;
            }
            ultraGrid.UpdateData();
            bool bStart = false;
            foreach (UltraGridRow row in ultraGrid.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                // A mark is "True" or "1" in any of the column's types, as in GetLinksStr.
                if (IsMarked(row.Cells[colChecked].Value) && !bStart)
                {
                    bStart = true;
                }
                else
                {
                    if (IsMarked(row.Cells[colChecked].Value))
                    {
                        // The second marked row closes the range, and rows after it are not
                        // touched even if more marks follow.
                        if (bStart) break;
                    }
                    if (!IsMarked(row.Cells[colChecked].Value))
                    {
                        if (bStart) row.Cells[colChecked].Value = true;
                    }
                }
            }
            // Commits the newly set marks to the data source.
            ultraGrid.UpdateData();
        }
        private static bool IsMarked(object value)
        {
            // Null counts as unmarked. Otherwise the text form of the value is compared, so bool
            // true and int 1 both qualify.
            return value != null && (value.ToString() == "True" || value.ToString() == "1");
        }
        /// <summary>
        /// Получить строки грида, у которых значение колонки линка входит в переданный массив
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="linkColumn"></param>
        /// <param name="links"></param>
        /// <returns></returns>
        public static UltraGridRow[] GetRowsByLinks(UltraGrid grid, string linkColumn, string[] links)
        {
            // A null grid, a null or empty linkColumn, and a null links array each raise
            // ArgumentNullException. An empty array just returns no rows.
            if (grid == null)
            {
                throw new ArgumentNullException("grid", "Передан не инициализированный параметр grid");
            }
            if (Misc.IsStringEmpty(linkColumn))
            {
                throw new ArgumentNullException("linkColumn", "Передан не инициализированный параметр linkColumn");
            }
            if (links == null)
            {
                throw new ArgumentNullException("links", "Передан не инициализированный параметр links");
            }

            List<UltraGridRow> acceptedUltraGridRows = new List<UltraGridRow>();

            if (links.Length == 0)
            {
                return acceptedUltraGridRows.ToArray();
            }

            List<string> linkList = new List<string>();
            linkList.AddRange(links);
           
            // Only top-level rows are searched. Each match removes one copy of its value from
            // linkList, so a value listed once selects at most one row. For links a,b and rows
            // a,c,a,b, the first and fourth rows are returned. The search stops as soon as every
            // link has been found.
            foreach (UltraGridRow row in grid.Rows)
            {
                string linkValue = row.Cells[linkColumn].Value.ToString();
                if (linkList.IndexOf(linkValue) >= 0)
                {
                    acceptedUltraGridRows.Add(row);
                    linkList.Remove(linkValue);
                }
                if (linkList.Count == 0)
                {
                    break;
                }
            }
            return acceptedUltraGridRows.ToArray();
        }
        /// <summary>
        /// заблокировать узлы
        /// </summary>
        /// <param name="grid"></param>
        /// <param name="linkColumn"></param>
        /// <param name="links"></param>
        public static void BlockRowsByLinks(UltraGrid grid, string linkColumn, string[] links)
        {
            // Берем массив Row-ов по подходящим Link
            UltraGridRow[] acceptedUltraGridRows = GetRowsByLinks(grid, linkColumn, links);
            // Nothing is done when no row matched.
            if (acceptedUltraGridRows == null || acceptedUltraGridRows.Length == 0)
            {
                return;
            }
            UltraGridColumn cChecked = null;
            if (grid.DisplayLayout.Bands[0].Columns.IndexOf("checked") >= 0)
            {
                cChecked = grid.DisplayLayout.Bands[0].Columns["checked"];
            }
            // Each matched row becomes NoEdit and, if the grid has a mark column, loses its mark.
            // GetActiveLink and GetSelectedLinks then ignore these rows.
            foreach (UltraGridRow row in acceptedUltraGridRows)
            {
                row.Activation = Activation.NoEdit;
                if (cChecked != null)
                {
                    row.Cells[cChecked].Value = false;
                }
                row.Update();
            }
        }
        /// <summary>
        /// перенос кандидатов в повтор
        /// </summary>
        /// <param name="wGridSource">грид для перенесения</param>
        /// <param name="wGridDestination">куда переносим</param>
        public static void MoveCandidates(WGrid wGridSource, WGrid wGridDestination)
        {
            // Both grids are read as bound directly to a DataTable. Their pending edits are
            // committed before the tables are read.
            UltraGrid dataSourceGrid = wGridSource.ThisControl as UltraGrid;
            UltraGrid dataDestinationGrid = wGridDestination.ThisControl as UltraGrid;
            DataTable sourceTable = dataSourceGrid.DataSource as DataTable;
            DataTable destinationTable = dataDestinationGrid.DataSource as DataTable;

            dataSourceGrid.UpdateData();
            dataDestinationGrid.UpdateData();

            ArrayList removeList = new ArrayList();

            // A row moves only when its CHECKED value reads exactly 1, so a bool True mark is not
            // moved here. Values are copied only for columns that have the same name in the
            // destination; other destination columns keep their defaults.
            foreach (DataRow dr in sourceTable.Rows)
            {
                if (dr["CHECKED"].ToString() == "1")
                {
                    DataRow newRow = destinationTable.NewRow();
                    foreach (DataColumn dc in sourceTable.Columns)
                    {
                        if (destinationTable.Columns.Contains(dc.ColumnName))
                        {
                            newRow[dc.ColumnName] = dr[dc];
                        }
                    }
                    destinationTable.Rows.Add(newRow);
                    removeList.Add(dr);
                }
            }
            // Source rows are removed in a second pass, because removing from a DataTable's Rows
            // while a foreach enumerates it would invalidate the enumerator.
            foreach (DataRow dr in removeList)
            {
                sourceTable.Rows.Remove(dr);
            }
            // Both wrappers are rebound so the grids show the moved rows.
            wGridSource.DataBind();
            wGridDestination.DataBind();
        }
        #region 03.07.2015
        /// <summary>
        /// Static, so the customization below is applied once for all grids in the process. It is
        /// set to true only after every string has been registered.
        /// </summary>
        private static bool m_ultraGridLocalized = false;
        /// <summary>
        /// Локализует ресурсы ultraGrid
        /// </summary>
        public static void LocalizeUltraGridStrings()
        {
            if (m_ultraGridLocalized)
            {
                return;
            }
            // The customizer is shared by all UltraGrid instances, so these Russian texts replace
            // the built-in captions of the summary, group-by, filter and column chooser UI
            // everywhere.
            ResourceCustomizer rc = Infragistics.Win.UltraWinGrid.Resources.Customizer;

            rc.SetCustomizedString("SummaryDialogCount", "Количество");
            rc.SetCustomizedString("SummaryTypeCount", "Количество");

            rc.SetCustomizedString("SummaryDialogMaximum", "Максимум");
            rc.SetCustomizedString("SummaryTypeMaximum", "Максимум");

            rc.SetCustomizedString("SummaryDialogMinimum", "Минимум");
            rc.SetCustomizedString("SummaryTypeMinimum", "Минимум");

            rc.SetCustomizedString("SummaryDialogSum", "Сумма");
            rc.SetCustomizedString("SummaryTypeSum", "Сумма");

            rc.SetCustomizedString("SummaryDialogNone", "Ничего");
            rc.SetCustomizedString("SummaryTypeNone", "Ничего");

            rc.SetCustomizedString("SummaryDialogAverage", "Среднее");
            rc.SetCustomizedString("SummaryTypeAverage", "Среднее");

            rc.SetCustomizedString("GroupByBoxDefaultPrompt", "Перетащите сюда заголовок колонки, для группировки.");
            rc.SetCustomizedString("GroupByButtonToolTip", "Нажмите, для изменения порядка сортировки.");

            rc.SetCustomizedString("SummaryFooterCaption_RootRows", "Общие итоги.");
            rc.SetCustomizedString("SummaryFooterCaption_GroupByChildRows", "Промежуточные итоги.");

            rc.SetCustomizedString("RowFilterDropDownAllItem", "Все.");
            rc.SetCustomizedString("RowFilterDropDownBlanksItem", "Пустые.");
            rc.SetCustomizedString("RowFilterDropDownCustomItem", "Пользовательский фильтр.");
            rc.SetCustomizedString("RowFilterDropDownNonBlanksItem", "Непустые.");
            rc.SetCustomizedString("RowFilterDialogTitlePrefix", "Введите критерии фильтрации для: ");


            rc.SetCustomizedString("LDR_SelectSummaries", "Выберите итоги");

            rc.SetCustomizedString("ColumnChooserButtonToolTip", "Нажмите, для выбора отображаемых полей");
            rc.SetCustomizedString("ColumnChooserDialogCaption", "Отображаемые поля");

            rc.SetCustomizedString("FilterClearButtonToolTip_RowSelector", "Нажмите сюда что бы очистить все условия фильтрации.");

            rc.SetCustomizedString("RowFilterDialogOperandHeaderCaption", "Операнд");
            rc.SetCustomizedString("RowFilterDialogOperatorHeaderCaption", "Оператор");

            rc.SetCustomizedString("FilterDialogAndRadioText", "И для условий");
            rc.SetCustomizedString("FilterDialogOrRadioText", "ИЛИ для условий");
            rc.SetCustomizedString("FilterDialogAddConditionButtonText", "&Добавить условие");
            rc.SetCustomizedString("FilterDialogDeleteButtonText", "&Удалить условие");
            rc.SetCustomizedString("FilterDialogCancelButtonText", "&Отмена");


            rc.SetCustomizedString("RowFilterDropDownEquals", "Равно");
            rc.SetCustomizedString("RowFilterDropDownNotEquals", "Не равно");
            rc.SetCustomizedString("RowFilterDropDownLessThan", "Меньше");
            rc.SetCustomizedString("RowFilterDropDownLessThanOrEqualTo", "Меньше или равно");
            rc.SetCustomizedString("RowFilterDropDownGreaterThan", "Больше");
            rc.SetCustomizedString("RowFilterDropDownGreaterThanOrEqualTo", "Больше или равно");
            rc.SetCustomizedString("RowFilterDropDownLike", "Как");
            rc.SetCustomizedString("RowFilterDropDownMatch", "Соответствует регулярному выражению");
            rc.SetCustomizedString("RowFilterDropDown_Operator_StartsWith", "Начинается с");
            rc.SetCustomizedString("RowFilterDropDown_Operator_Contains", "Содержит");
            rc.SetCustomizedString("RowFilterDropDown_Operator_EndsWith", "Заканчивается на");
            rc.SetCustomizedString("RowFilterDropDown_Operator_DoesNotContain", "Не содержит");
            rc.SetCustomizedString("RowFilterDropDown_Operator_DoesNotEndWith", "Не заканчивается на");
            rc.SetCustomizedString("RowFilterDropDown_Operator_DoesNotMatch", "Не соответствует");
            rc.SetCustomizedString("RowFilterDropDown_Operator_DoesNotStartWith", "Не начинается с");
            rc.SetCustomizedString("RowFilterDropDown_Operator_NotLike", "Не такой как");
            // Set last, so if a call fails partway through, the next call starts over.
            m_ultraGridLocalized = true;
        }
        #endregion
        
    }
}
