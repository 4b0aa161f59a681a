using System;
using System.Collections;
using System.Collections.Generic;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Коллекция описаний списка колонок в гриде
    /// </summary>
    internal class ListSchemaEntryCollection : IEnumerable
    {
        /// <summary>
        /// Entries are keyed by ObjectCode, ignoring case.
        /// </summary>
        private Dictionary<string, ListSchemaEntry> m_listSchemaEntriesByObjectCode = new Dictionary<string, ListSchemaEntry>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Добавление нового описателя
        /// </summary>
        /// <param name="listSchemaEntry"></param>
        public void Add(ListSchemaEntry listSchemaEntry)
        {
            if (listSchemaEntry == null)
            {
                throw new ArgumentNullException("listSchemaEntry", "Параметр не инициализирован");
            }
            // Add throws if an entry with the same ObjectCode, ignoring case, is already present.
            m_listSchemaEntriesByObjectCode.Add(listSchemaEntry.ObjectCode, listSchemaEntry);
        }

        /// <summary>
        /// Удаление описателя
        /// </summary>
        /// <param name="listSchemaEntry"></param>
        public void Remove(ListSchemaEntry listSchemaEntry)
        {
            // Removing an absent entry does nothing; a null entry throws on the ObjectCode access.
            if (m_listSchemaEntriesByObjectCode.ContainsKey(listSchemaEntry.ObjectCode))
                m_listSchemaEntriesByObjectCode.Remove(listSchemaEntry.ObjectCode);
        }

        /// <summary>
        /// Содержит ли в себе коллекция Элемент с заданным objectCode
        /// </summary>
        /// <param name="objectCode"></param>
        /// <returns></returns>
        public bool ContainsEntryWithObjectCode(string objectCode)
        {
            return m_listSchemaEntriesByObjectCode.ContainsKey(objectCode);
        }

        /// <summary>
        /// Содержит ли в себе коллекция Элемент с заданным controlSourceEdit
        /// </summary>
        public bool ContainsEntryWithControlSourceEdit(string controlSourceEdit)
        {
            // A null or empty key never matches, so entries are not scanned.
            if (string.IsNullOrEmpty(controlSourceEdit))
            {
                return false;
            }

            foreach (ListSchemaEntry value in this)
            {
                // Linear scan, ignoring case; an entry with a null ControlSourceEdit throws here.
                if (value.ControlSourceEdit.Equals(controlSourceEdit, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Отдает элемент коллекции по его objectCode
        /// </summary>
        /// <param name="objectCode"></param>
        /// <returns></returns>
        public ListSchemaEntry GetEntryByObjectCode(string objectCode)
        {
            return m_listSchemaEntriesByObjectCode[objectCode];
        }

        /// <summary>
        /// Отдает элемент коллекции по его controlSourceEdit
        /// </summary>
        /// <param name="controlSourceEdit"></param>
        /// <returns></returns>
        public ListSchemaEntry GetEntryByControlSourceEdit(string controlSourceEdit)
        {
            // Returns the first match in enumeration order; unlike the Contains check, null is not
            // filtered here first.
            foreach (ListSchemaEntry value in this)
            {
                if (value.ControlSourceEdit.Equals(controlSourceEdit, StringComparison.InvariantCultureIgnoreCase))
                {
                    return value;
                }
            }
            // Throws rather than returning null, so call ContainsEntryWithControlSourceEdit first.
            throw new KeyNotFoundException(string.Format("Отсутсвует элемент с ControlSourceEdit = {0}", controlSourceEdit));
        }

        /// <summary>
        /// Энумератор
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return new ListSchemaEntryEnumerator(m_listSchemaEntriesByObjectCode);
        }

    }
}
