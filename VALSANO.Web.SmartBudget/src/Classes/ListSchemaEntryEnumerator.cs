/*
 * Walks a dictionary of list schema entries and yields each entry's value rather than the
 * key-value pair. Reset is not supported.
 */
using System;
using System.Collections;
using System.Collections.Generic;


namespace VALSANO.Web.SmartBudget.Classes
{
    internal class ListSchemaEntryEnumerator : IEnumerator
    {
        private Dictionary<string, ListSchemaEntry> m_listSchemaEntriesByObjectCode = new Dictionary<string, ListSchemaEntry>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// This struct enumerator is kept in a non-readonly field, so MoveNext advances the stored
        /// enumerator itself. It is taken once, in the constructor.
        /// </summary>
        private Dictionary<string, ListSchemaEntry>.Enumerator m_enumerator;

        public ListSchemaEntryEnumerator(Dictionary<string, ListSchemaEntry> listSchemaEntries) 
        {
            m_listSchemaEntriesByObjectCode = listSchemaEntries;
            m_enumerator = m_listSchemaEntriesByObjectCode.GetEnumerator();
        }

        public bool MoveNext()
        {
            return m_enumerator.MoveNext();
        }

        public void Reset()
        {
            throw new NotImplementedException("Reset not implemented");
        }

        public object Current
        {
            get { return m_enumerator.Current.Value; }
        }
    }
}
