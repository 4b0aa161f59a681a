/*
 * Describes a table from a schema table with ColumnName, ProviderType and ColumnSize columns, and
 * can emit a script that creates a matching temporary table. The constructor reads each schema row
 * into a case-insensitive dictionary of TypeContainer values keyed by the lower-cased column name.
 * Contains, the indexer and SqlScriptCreate all work from that one dictionary, which ColumnTypes
 * also exposes for outside changes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using VALSANO.Web.SmartBudget.Controls.Grid;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// класс для описания структуры таблицы
    /// </summary>
    public class TableSchema
    {
        private string m_tableName;
        /// <summary>
        /// The comparer makes lookups ignore case, so "Amount" and "amount" find the same column.
        /// </summary>
        private Dictionary<string, TypeContainer> m_columnTypes = new Dictionary<string, TypeContainer>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// словарь, хранящий пары 
        /// [Имя колонки, Тип колонки]
        /// </summary>
        public Dictionary<string, TypeContainer> ColumnTypes
        {
            get { return m_columnTypes; }
        }

        /// <summary>
        /// Имя таблицы
        /// </summary>
        public string TableName
        {
            get { return m_tableName; }
        }

        /// <summary>
        /// Конструктор - таблица схемы
        /// </summary>
        /// <param name="schemaTable">Таблица схемы, полученная скриптом</param>
        public TableSchema(System.Data.DataTable schemaTable)
        {
            if (schemaTable == null)
            {
                ClientLogger.Error("Не инициализирована таблица схема schemaTable = null");
                throw new NullReferenceException("Не инициализирована таблица схема schemaTable");
            }

            m_tableName = schemaTable.TableName;

            foreach (System.Data.DataRow row in schemaTable.Rows)
            {
                // Names are lower-cased before insertion, so two schema rows whose names differ
                // only in case make Add throw ArgumentException.
                string column = row["ColumnName"].ToString().ToLower();
                // These are unboxing casts, so ProviderType must hold a boxed int or SqlDbType and
                // ColumnSize a boxed int; the ProviderType number is read as a SqlDbType.
                System.Data.SqlDbType type = (System.Data.SqlDbType)row["ProviderType"];
                int size = (int)row["ColumnSize"];

                if ( type == System.Data.SqlDbType.VarChar
                    || type == System.Data.SqlDbType.Char
                    || type == System.Data.SqlDbType.NVarChar
                    || type == System.Data.SqlDbType.NChar
                    || type == System.Data.SqlDbType.VarBinary
                    || type == System.Data.SqlDbType.Binary)
                {
                    m_columnTypes.Add(column, new TypeContainer(type, size));
                }

                else if (type == System.Data.SqlDbType.Decimal)
                {
                    m_columnTypes.Add(column, new TypeContainer(type, size));
                }

                else
                {
                    m_columnTypes.Add(column, new TypeContainer(type, size));
                }
            }
        }

        /// <summary>
        /// Определяет, принадлежит ли переданное имя полю текущей схемы
        /// </summary>
        /// <param name="columnName">имя поля</param>
        /// <returns></returns>
        public bool Contains(string columnName)
        {
            return m_columnTypes.ContainsKey(columnName);
        }

        /// <summary>
        /// Индексатор
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public TypeContainer this[string columnName]
        {
            get
            {
                return m_columnTypes[columnName];
            }
        }


        /// <summary>
        /// Скрипт создания временной таблицы по схеме
        /// </summary>
        public string SqlScriptCreate
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // The '#' prefix makes this a local SQL Server temporary table. For example, table
                // "T" with columns id and name yields "CREATE TABLE #T ([id] <type>,[name]
                // <type>)".
                sb.AppendFormat("CREATE TABLE #{0} (", TableName);
                string stype;
                foreach (string columnName in m_columnTypes.Keys)
                {
                    // The TypeContainer is turned into a string through its implicit conversion,
                    // and that text is written as the column's type.
                    stype = m_columnTypes[columnName];

                    sb.AppendFormat("[{0}] {1},", columnName, stype);
                }

                // TrimEnd removes the comma left after the last column. With no columns the result
                // is "CREATE TABLE #T ()".
                return string.Format("{0})", sb.ToString().TrimEnd(','));
            }
        }

    }
}
