/*
 * Builds a list of table relations from the rows of an alias table and lets callers look relations
 * up by child table or by position, or find every relation whose parent is a given table. Only the
 * constructor parses rows. Each usable row becomes one Relation: a linked one when its relation
 * column holds an expression of the form child_field = PARENT.key, and a standalone one otherwise.
 * Lookups scan the list in insertion order, so the first matching child table wins when names
 * repeat.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using VALSANO.Web.SmartBudget.KSBase;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Коллекция отношений, построенная по информации из документа
    /// </summary>
    public class RelationsCollection
    {
        #region private fields

        private readonly List<Relation> m_relations = new List<Relation>();

        #endregion

        #region Con(De)structor

        /// <summary>
        /// Создает новую коллекцию отношений таблиц на основе SUNRALIAS
        /// </summary>
        /// <param name="alias">Таблица SUNRALIAS</param>
        public RelationsCollection(DataTable alias)
        {
            if (alias == null)
                throw new ArgumentNullException("alias", "Не иницализирована таблица alias");

            foreach (DataRow aliasRow in alias.Rows)
            {
                string childTable = aliasRow["calias"].ToString();
                // Rows with no table name in calias are logged and skipped, so Count can be lower
                // than the number of alias rows.
                if (Misc.IsStringEmpty(childTable))
                {
                    ClientLogger.Debug("В alias не проставлено имя таблицы в поле calias");
                    continue;
                }

                // A DBNull table_type is turned into null before conversion, and Convert.ToInt32
                // turns null into 0, so a missing type reads as 0.
                int ttype = Convert.ToInt32(aliasRow["table_type"] != DBNull.Value ? aliasRow["table_type"] : null);
                // key_field is optional: when the alias table has no such column, the relation
                // gets a null key field.
                string keyField = aliasRow.Table.Columns.Contains("key_field") ? aliasRow["key_field"].ToString() : null;
                string relation = aliasRow["relation"].ToString();
                string orders = aliasRow["orders"].ToString();
                
                Relation rel;
                if (!Misc.IsStringEmpty(relation))
                {
                    // The expression is split at '=' into the child-side field and a Table.Field
                    // parent reference. For example, 'pid = HEAD.id' gives left 'pid', parent
                    // table 'HEAD' and parent key 'id'.
                    string[] parts = relation.Split('=');
                    string[] right = parts[1].Trim().Split('.');
                    string left = parts[0].Trim();
                    string parentTable = right[0];
                    string parentKey = right[1];
                    // rownumber is optional as well and becomes an empty string when the column is
                    // absent.
                    string rownumber = aliasRow.Table.Columns.Contains("rownumber") ? aliasRow["rownumber"].ToString() : "";
                    rel = new Relation(parentTable, parentKey, childTable, left, ttype, keyField,rownumber,orders);
                }
                else
                {
                    // Without a relation expression the table is stored with no parent link.
                    rel = new Relation(childTable, ttype, keyField, orders);
                }
                
                Add(rel);
            }
        }

        #endregion

        public void Add(Relation item)
        {
            m_relations.Add(item);
        }

        public void Clear()
        {
            m_relations.Clear();
        }

        public bool Contains(Relation item)
        {
            return m_relations.Contains(item);
        }

        public bool Contains(string key)
        {
            foreach (Relation r in m_relations)
            {
                if (Misc.IsStringsEqual(r.ChildTable, key))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first relation whose child table matches. Unlike Contains(string), a missing
        /// table throws KeyNotFoundException, so check Contains first when the table may be absent.
        /// </summary>
        public Relation this[string key]
        {
            get
            {
                foreach (Relation r in m_relations)
                {
                    if (Misc.IsStringsEqual(r.ChildTable, key))
                        return r;
                }
                throw new KeyNotFoundException(string.Format("Отсутствует relation для ключа-таблицы {0}", key));
            }
        }

        public Relation this[int index]
        {
            get { return m_relations[index]; }
        }

        /// <summary>
        /// Collects the relations whose parent is the given table, which are the tables that
        /// reference it. Returns an empty array when none match.
        /// </summary>
        public Relation[] GetLookingUp(string key)
        {
            List<Relation> ret = new List<Relation>();
            foreach (Relation r in m_relations)
            {
                if (Misc.IsStringsEqual(r.ParentTable, key))
                    ret.Add(r);
            }
            return ret.ToArray();
        }

        public int Count
        {
            get { return m_relations.Count; }
        }

        /// <summary>
        /// A public GetEnumerator lets foreach walk the relations directly, even though the class
        /// implements no enumerable interface.
        /// </summary>
        public IEnumerator<Relation> GetEnumerator()
        {
            return m_relations.GetEnumerator();
        }

    }
}
