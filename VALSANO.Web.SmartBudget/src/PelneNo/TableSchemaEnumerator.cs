using System.Collections.Generic;
using System.Collections;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// энумератор для TableSchema, переопределяющий Current
    /// </summary>
    public class TableSchemaEnumerator : IEnumerator
    {
        private IEnumerator m_enumerator;
        /// <summary>
        /// The dictionary is enumerated directly, so changing it during iteration makes MoveNext
        /// throw.
        /// </summary>
        Dictionary<string, TableSchema> m_tableSchemas;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        /// <param name="tableSchemas">коллекция со схемами</param>
        public TableSchemaEnumerator(Dictionary<string, TableSchema> tableSchemas)
        {
            m_tableSchemas = tableSchemas;
            m_enumerator = m_tableSchemas.GetEnumerator();
        }

        /// <summary>
        /// Перемещение
        /// </summary>
        /// <returns></returns>
        public bool MoveNext()
        {
            return m_enumerator.MoveNext();
        }

        /// <summary>
        /// Сброс
        /// </summary>
        public void Reset()
        {
            m_enumerator.Reset();
        }

        /// <summary>
        /// Текущая схема
        /// </summary>
        public object Current
        {
            get
            {
                // Returns only the schema and drops the key; reading Current before MoveNext
                // throws.
                return ((KeyValuePair<string, TableSchema>)m_enumerator.Current).Value;
            }
        }
    }
}
