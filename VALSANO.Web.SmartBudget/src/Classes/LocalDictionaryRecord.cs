/*
 * Holds one dictionary record as two XML-serializable lists of column names and values, where
 * Columns[i] pairs with Values[i] by position. The DataRow constructor fills both lists together.
 * FillDataRow checks the lists and copies each matching, writable column into a target row,
 * cutting strings to the schema's length. GetValue returns one value by column name.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.KSBase;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;

namespace VALSANO.Web.SmartBudget.Classes
{
    [Serializable]
    [XmlRootAttribute("LocalDictionaryRecord")]
    public class LocalDictionaryRecord
    {
        [XmlArrayAttribute("Columns")]
        public List<string> Columns { get; set; }

        [XmlArrayAttribute("Values")]
        public List<object> Values { get; set; }

        /// <summary>
        /// This constructor leaves both lists null for XmlSerializer to fill; FillDataRow rejects a
        /// record whose lists are still null.
        /// </summary>
        public LocalDictionaryRecord()
        {

        }

        public LocalDictionaryRecord(System.Data.DataRow dataRow)
        {
            Columns = new List<string>();
            Values = new List<object>();

            for (int i = 0; i < dataRow.Table.Columns.Count; i++)
            {
                System.Data.DataColumn column = dataRow.Table.Columns[i];
                // Null and empty-text cells are left out of the record, so restoring it leaves
                // those target columns at their current values.
                if(dataRow[column] != System.DBNull.Value && !string.IsNullOrEmpty(dataRow[column].ToString()))
                {
                    Columns.Add(column.ColumnName);
                    Values.Add(dataRow[column]);
                }
            }
        }

        public bool FillDataRow(IFieldsSchema info, System.Data.DataRow dataRow)
        {
            if (Columns == null)
            {
                ClientLogger.Error("Не инициализированы колонки локальной записи справочника.");
                return false;
            }
            if (Values == null)
            {
                ClientLogger.Error("Не инициализированы значения локальной записи справочника.");
                return false;
            }
            // A count mismatch returns false before any cell is written.
            if (Columns.Count != Values.Count)
            {
                ClientLogger.Error("Число колонок локальной записи справочника не равно числу значений записи.");
                return false;
            }
            if (dataRow == null)
            {
                ClientLogger.Error("Не инициализированы колонки локальной записи справочника.");
                return false;
            }

            // A column missing from the target table is logged and skipped, and the method still
            // returns true.
            for (var i = 0; i < Columns.Count; i++)
            {
                if(dataRow.Table.Columns.IndexOf(Columns[i]) < 0)
                {
                    ClientLogger.Error(string.Format("Поле {0} не надено в справочнике.", Columns[i]));
                    continue;
                }
                if(dataRow.Table.Columns[Columns[i]].ReadOnly)
                {
                    continue;
                }

                int index = dataRow.Table.Columns.IndexOf(Columns[i]);
                // A null value is skipped, so the target cell keeps its current value.
                if(index > -1 && Values[i] != null)
                {
                    int maxLenth = info.GetMaxLength(Columns[i]);

                    if (Values[i] is string && !Misc.IsStringEmpty(Values[i]))
                    {
                        string validValue = Values[i].ToString();
                        // A negative maximum means no limit. Example: with maxLenth 5, "abcdefg"
                        // is cut to "abcde" and "abc" is stored whole. A string of exactly 5
                        // characters also goes through Substring and comes out unchanged.
                        if (validValue.Length < maxLenth || maxLenth < 0)
                        {
                            dataRow[index] = validValue;
                        }
                        else
                        {
                            dataRow[index] = validValue.Substring(0, maxLenth);
                        }
                    }
                    else
                    {
                        // Non-string values, and strings that Misc.IsStringEmpty accepts, are
                        // stored without any length check.
                        dataRow[index] = Values[i];
                    }
                }
            }
            return true;
        }

        public object GetValue(string column)
        {
            // List.IndexOf matches the exact, case-sensitive name and returns the first match if a
            // name repeats.
            int index = Columns.IndexOf(column);
            if(index < 0)
            {
                throw new ArgumentException(string.Format("Колонка {0} отсутствует в данной записи.", column));
            }
            return Values[index];
        }
    }
}
