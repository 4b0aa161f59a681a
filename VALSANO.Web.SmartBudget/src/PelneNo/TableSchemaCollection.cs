using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// Предоставляет методы работы с коллекцией TableShema.
    /// Является простой оберткой, чтобы позже при необходимости
    /// сделать
    /// </summary>
    public class TableSchemaCollection : IEnumerable
    {
        /// <summary>
        /// Schemas are keyed by table name without regard to case.
        /// </summary>
        private Dictionary<string, TableSchema> m_tableSchemas = new Dictionary<string, TableSchema>(StringComparer.InvariantCultureIgnoreCase);

        public TableSchemaCollection(DataSet schemaDataSet)
        {
            if (schemaDataSet == null)
            {
                ClientLogger.Error("Датасет с таблицами схемами schemaDataSet == null");
                // A missing data set is logged and then raised as an exception, so a collection
                // never exists without schemas.
                throw new NullReferenceException();
            }
            foreach (DataTable schemaDataTable in schemaDataSet.Tables)
            {
                TableSchema ts = new TableSchema(schemaDataTable);
                // Two tables whose names differ only in case throw here because the keys collide.
                m_tableSchemas.Add(schemaDataTable.TableName, ts);
            }
        }

        public int Count
        {
            get { return m_tableSchemas.Count; }
        }

        /// <summary>
        /// Определяет, содержится ли схема таблицы с определенным идентификатором в коллекции
        /// </summary>
        /// <param name="tableName">Идентификатор схемы таблицы</param>
        /// <returns>Есть ли схема таблицы в коллекции</returns>
        public bool Contains(string tableName)
        {
            return m_tableSchemas.ContainsKey(tableName);
        }

        /// <summary>
        /// Получение схемы таблицы по указанному идентификатору
        /// </summary>
        public TableSchema this[string tableName]
        {
            get { return m_tableSchemas[tableName]; }
        }

        /// <summary>
        /// Получение SQL-скрипта, созтающего все TableSchema коллекции
        /// </summary>
        /// <returns>Скрипт</returns>
        public string SqlScriptCreate
        {
            // One script holding each schema's create script on its own line, in enumeration
            // order.
            get
            {
                StringBuilder strBldr = new StringBuilder();

                foreach (TableSchema tableSchema in this)
                    strBldr.AppendLine(tableSchema.SqlScriptCreate);

                return strBldr.ToString();
            }
        }

        /// <summary>
        /// Возвращает набор из n-го количество объектов TableSchema, где n - количество элементов в коллекции.
        /// </summary>
        /// <returns>Перечислитель объектов TableSchema</returns>
        public IEnumerator GetEnumerator()
        {
            return new TableSchemaEnumerator(m_tableSchemas);
        }
    }
}
