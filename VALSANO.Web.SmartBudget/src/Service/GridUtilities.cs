/*
 * Helpers for Infragistics UltraGrid that mark rows through a "checked" column, set up columns
 * from a document schema, translate the grid's built-in UI strings, and sort text by its leading
 * number. SetColumnSettings first makes every first-band column row-selecting and disabled,
 * applies schema widths, numeric sorting and checkbox styles, then loads a saved XML layout if one
 * exists, and last re-enables the "checked" column so it stays editable. SetAllChecks and
 * InverseSelection commit any pending edit, then write that column in each data row and commit
 * each row. LocalizeUltraGridStrings runs its body only once, guarded by a static flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;
using VALSANO.Web.SmartBudget.KSBase;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.Classes;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;

namespace VALSANO.Web.SmartBudget.Service
{
    /// <summary>
    /// Функционал таблиц
    /// </summary>
    public static class GridUtilities
    {
        /// <summary>
        /// Key of the marking column shared by all the methods here; each looks it up by key before
        /// touching it.
        /// </summary>
        const string CHECKED_FIELD = "checked";
        /// <summary>
        /// Static, so it is shared by all callers in the process; it is set only after every string
        /// has been applied.
        /// </summary>
        static bool m_ultraGridLocalized = false;

        /// <summary>
        /// Установить состояние галочек у всех записей таблицы
        /// </summary>
        public static void SetAllChecks(UltraGridBase grid, bool state)
        {
            if (grid == null)
            {
                throw new ArgumentNullException("grid", "Передан не инициализированный параметр grid");
            }

            // A grid whose first band lacks the column is left unchanged, with no exception.
            if (grid.DisplayLayout.Bands[0].Columns.IndexOf(CHECKED_FIELD) < 0)
            {
                return;
            }

            UltraGridColumn columnCheck = grid.DisplayLayout.Bands[0].Columns[CHECKED_FIELD];

            // A pending cell edit is committed first, so the mark just clicked is set as well
            // instead of being written back when its cell is left.
            grid.UpdateData();
            foreach (UltraGridRow row in grid.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                row.Cells[columnCheck].Value = state;
                // Each row is committed as soon as its cell is set, not batched at the end.
                row.Update();
            }
        }

        /// <summary>
        /// Установить параметры колонок таблицы (ширину, выравнивание, доступность для редактирования и проч.)
        /// </summary>
        public static void SetColumnSettings(
            IDocumentSchema schema,
            UltraGridBase grid
            )
        {
            if (grid == null)
            {
                throw new ArgumentNullException("grid", "Передан не инициализированный параметр grid");
            }
            if (schema == null)
            {
                throw new ArgumentNullException("schema", "Передан не инициализированный параметр schema");
            }

            foreach (UltraGridColumn column in grid.DisplayLayout.Bands[0].Columns)
            {
                // These defaults apply to every first-band column, the "checked" column included;
                // the block at the end of the method turns that column back into an editable cell.
                column.CellClickAction = CellClickAction.RowSelect;
                column.CellActivation = Activation.Disabled;

                // Only keys listed in GridSettings get a width; other columns keep their current
                // width.
                if (schema.GridSettings.Contains(column.Key))
                {
                    column.Width = schema.GridSettings.GetColumnWidth(column.Key);
                }

                // The key is lowered first, so "NumDoc", "doc.NUM" and "order_num" all match,
                // while "amount" does not.
                string columnKey = column.Key.ToLower();
                if (columnKey.StartsWith("num") || columnKey.Contains(".num") || columnKey.Contains("_num"))
                {
                    column.SortComparer = new NumSortComparer();
                }
                if (column.DataType == typeof(string))
                {
                    column.CellAppearance.TextHAlign = HAlign.Left;
                }
            }

            // задаем столбцы с чекбоксами
            foreach (ColumnDescription cd in schema.DocListColumns)
            {
                // дополнительные действия для столбца с чекбоксов
                if (cd.AspType.Equals("checkbox", StringComparison.InvariantCultureIgnoreCase))
                {
                    // A checkbox description whose FieldData is not a first-band column is
                    // skipped.
                    if(grid.DisplayLayout.Bands[0].Columns.IndexOf(cd.FieldData) >= 0)
                        grid.DisplayLayout.Bands[0].Columns[cd.FieldData].Style = ColumnStyle.CheckBox;
                }
            }

            // The saved layout is loaded after the settings above, so it can override them; the
            // "checked" block below runs after it, so its settings win over the file.
            string layoutPath = Mapper.GetGridLayoutPath(schema.ObjectCode);

            if (File.Exists(layoutPath))
            {
                grid.DisplayLayout.LoadFromXml(layoutPath);
            }

            #region Проставляем атрибуты для колонки checked

            // If the first band lacks the column, the method stops here, even when other bands
            // have it.
            if (grid.DisplayLayout.Bands[0].Columns.IndexOf(CHECKED_FIELD) < 0)
            {
                ClientLogger.Debug("Колонка checked отсутствует в гриде");
                return;
            }

            // The column is looked up by key in every band; bands without it are skipped.
            for (int i = 0; i < grid.DisplayLayout.Bands.Count; i++)
            {
                if (grid.DisplayLayout.Bands[i].Columns.IndexOf(CHECKED_FIELD) < 0)
                    continue;
                UltraGridColumn ugColumn = grid.DisplayLayout.Bands[i].Columns[CHECKED_FIELD];
                ugColumn.Style = ColumnStyle.CheckBox;
                ugColumn.Width = 20;
                // These two lines undo the Disabled and RowSelect defaults, so a click edits the
                // mark instead of selecting the row.
                ugColumn.CellClickAction = CellClickAction.Edit;
                ugColumn.CellActivation = Activation.AllowEdit;
                ugColumn.Header.Caption = "M";
            }
            #endregion
        }

        /// <summary>
        /// Обратить состояние галочек у всех записей таблицы
        /// записи со значением 0 или false становятся 1, записи со значениями 1 или true - 0
        /// </summary>
        public static void InverseSelection(UltraGridBase ultraGrid)
        {
            // Unlike SetAllChecks, a null grid is ignored rather than rejected.
            if (ultraGrid == null)
            {
                return;
            }

            if (ultraGrid.DisplayLayout.Bands[0].Columns.IndexOf(CHECKED_FIELD) == -1)
            {
                return;
            }

            UltraGridColumn columnCheck = ultraGrid.DisplayLayout.Bands[0].Columns[CHECKED_FIELD];
            if (columnCheck == null)
            {
                return;
            }

            // Commits the cell being edited, so its new value is the one that gets inverted.
            ultraGrid.UpdateData();
            foreach (UltraGridRow row in ultraGrid.Rows.GetRowEnumerator(GridRowType.DataRow, null, null))
            {
                // Null, DBNull, "0" and "false" in any case count as unchecked and become true; any
                // other value counts as checked and becomes false.
                if (row.Cells[columnCheck].Value == null || row.Cells[columnCheck].Value == DBNull.Value
                    || row.Cells[columnCheck].Value.ToString().Equals("0", StringComparison.InvariantCultureIgnoreCase)
                    || row.Cells[columnCheck].Value.ToString().Equals("false", StringComparison.InvariantCultureIgnoreCase)
                    )
                {
					row.Cells[columnCheck].Value = true;
                }
				else
				{
					// Any other value, such as 1, true, "True" or "yes", is treated as checked and
					// cleared.
					row.Cells[columnCheck].Value = false;
				}
                row.Update();
            }
        }

        /// <summary>
        /// Локализовать строки ultragrid'a
        /// </summary>
        public static void LocalizeUltraGridStrings()
        {
            if (m_ultraGridLocalized)
            {
                return;
            }

            // The customizer comes from a static property, not from a grid instance, so the
            // strings set here are not tied to any one grid.
            ResourceCustomizer localization = Infragistics.Win.UltraWinGrid.Resources.Customizer;

            localization.SetCustomizedString("SummaryDialogCount", "Количество");
            localization.SetCustomizedString("SummaryTypeCount", "Количество");

            localization.SetCustomizedString("SummaryDialogMaximum", "Максимум");
            localization.SetCustomizedString("SummaryTypeMaximum", "Максимум");

            localization.SetCustomizedString("SummaryDialogMinimum", "Минимум");
            localization.SetCustomizedString("SummaryTypeMinimum", "Минимум");

            localization.SetCustomizedString("SummaryDialogSum", "Сумма");
            localization.SetCustomizedString("SummaryTypeSum", "Сумма");

            localization.SetCustomizedString("SummaryDialogNone", "Ничего");
            localization.SetCustomizedString("SummaryTypeNone", "Ничего");

            localization.SetCustomizedString("SummaryDialogAverage", "Среднее");
            localization.SetCustomizedString("SummaryTypeAverage", "Среднее");

            localization.SetCustomizedString("GroupByBoxDefaultPrompt", "Перетащите сюда заголовок колонки, для группировки.");
            localization.SetCustomizedString("GroupByButtonToolTip", "Нажмите, для изменения порядка сортировки.");

            localization.SetCustomizedString("SummaryFooterCaption_RootRows", "Общие итоги.");
            localization.SetCustomizedString("SummaryFooterCaption_GroupByChildRows", "Промежуточные итоги.");

            localization.SetCustomizedString("RowFilterDropDownAllItem", "Все.");
            localization.SetCustomizedString("RowFilterDropDownBlanksItem", "Пустые.");
            localization.SetCustomizedString("RowFilterDropDownCustomItem", "Пользовательский фильтр.");
            localization.SetCustomizedString("RowFilterDropDownNonBlanksItem", "Непустые.");
            localization.SetCustomizedString("RowFilterDialogTitlePrefix", "Введите критерии фильтрации для: ");


            localization.SetCustomizedString("LDR_SelectSummaries", "Выберите итоги");

            localization.SetCustomizedString("ColumnChooserButtonToolTip", "Нажмите, для выбора отображаемых полей");
            localization.SetCustomizedString("ColumnChooserDialogCaption", "Отображаемые поля");

            localization.SetCustomizedString("FilterClearButtonToolTip_RowSelector", "Нажмите сюда что бы очистить все условия фильтрации.");
            localization.SetCustomizedString("RowFilterDialogOperandHeaderCaption", "Операнд");
            localization.SetCustomizedString("RowFilterDialogOperatorHeaderCaption", "Оператор");
            localization.SetCustomizedString("FilterDialogAndRadioText", "И для условий");
            localization.SetCustomizedString("FilterDialogOrRadioText", "ИЛИ для условий");
            localization.SetCustomizedString("FilterDialogAddConditionButtonText", "&Добавить условие");
            localization.SetCustomizedString("FilterDialogDeleteButtonText", "&Удалить условие");
            localization.SetCustomizedString("FilterDialogCancelButtonText", "&Отмена");
            localization.SetCustomizedString("RowFilterDropDownEquals", "Равно");
            localization.SetCustomizedString("RowFilterDropDownNotEquals", "Не равно");
            localization.SetCustomizedString("RowFilterDropDownLessThan", "Меньше");
            localization.SetCustomizedString("RowFilterDropDownLessThanOrEqualTo", "Меньше или равно");
            localization.SetCustomizedString("RowFilterDropDownGreaterThan", "Больше");
            localization.SetCustomizedString("RowFilterDropDownGreaterThanOrEqualTo", "Больше или равно");
            localization.SetCustomizedString("RowFilterDropDownLike", "Как");
            localization.SetCustomizedString("RowFilterDropDownMatch", "Соответствует регулярному выражению");
            localization.SetCustomizedString("RowFilterDropDown_Operator_StartsWith", "Начинается с");
            localization.SetCustomizedString("RowFilterDropDown_Operator_Contains", "Содержит");
            localization.SetCustomizedString("RowFilterDropDown_Operator_EndsWith", "Заканчивается на");
            localization.SetCustomizedString("RowFilterDropDown_Operator_DoesNotContain", "Не содержит");
            localization.SetCustomizedString("RowFilterDropDown_Operator_DoesNotEndWith", "Не заканчивается на");
            localization.SetCustomizedString("RowFilterDropDown_Operator_DoesNotMatch", "Не соответствует");
            localization.SetCustomizedString("RowFilterDropDown_Operator_DoesNotStartWith", "Не начинается с");
            localization.SetCustomizedString("RowFilterDropDown_Operator_NotLike", "Не такой как");

            // Set last, so if any call above throws, the flag stays false and the next call starts
            // over from the first string.
            m_ultraGridLocalized = true;
        }

    }

    /// <summary>
    /// Sort comparer that orders cells by the integer at the start of their text, so "2" sorts
    /// before "10".
    /// </summary>
    class NumSortComparer : IComparer
    {
        #region IComparer Members

        /// <summary>
        /// Сравнивает две ячейки, с учетом того, что в них могут содержаться числа.
        /// </summary>
        public int Compare(object x, object y)
        {
            // Both arguments must be UltraGridCell; any other object throws InvalidCastException.
            UltraGridCell c1 = (UltraGridCell)x;
            UltraGridCell c2 = (UltraGridCell)y;

            // A null value counts as "0". Other values are trimmed of surrounding spaces before
            // parsing.
            string v1 = null == c1.Value ? "0" : c1.Value.ToString().Trim();
            string v2 = null == c2.Value ? "0" : c2.Value.ToString().Trim();

            int i1;
            // When the whole text is not an int, TryParse sets i1 to 0, and that value stays
            // unless a leading run of digits parses below.
            if (!int.TryParse(v1, out i1))
            {
                // Trimming the leading digits leaves the suffix. For "12a", the suffix is "a", the
                // lengths differ, and "12" parses to 12. For "a12", nothing is trimmed, so i1
                // stays 0. If the digit run overflows int, for example "99999999999x", the second
                // TryParse fails and i1 is 0.
                string suffix1 = v1.TrimStart("0123456789".ToCharArray());
                if (suffix1.Length != v1.Length)
                    int.TryParse(v1.Substring(0, v1.Length - suffix1.Length), out i1);
            }

            int i2;
            if (!int.TryParse(v2, out i2))
            {
                // Same steps as for the first cell: "007b" gives the suffix "b" and the prefix
                // "007", which parses to 7.
                string suffix2 = v2.TrimStart("0123456789".ToCharArray());
                if (suffix2.Length != v2.Length)
                    int.TryParse(v2.Substring(0, v2.Length - suffix2.Length), out i2);
            }

            // Only the parsed integers are compared, so "12a" and "12b" are equal here, and text
            // without leading digits ties with 0.
            if (i1 < i2)
            {
                return -1;
            }
            else if (i1 > i2)
            {
                return 1;
            }
            return 0;
        }

        #endregion
    }
}
