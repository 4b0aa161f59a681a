/*
 * Holds a read-only description of one table loaded into the module and, optionally, the parent
 * table and field it links to. It also carries the table type, key field, orders and row number.
 * The short constructor describes a table with no parent, which leaves IsEmpty true. The full
 * constructor chains to the short one and then requires all four table and field names to be
 * non-empty.
 */
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Отношения между загружаемыми в модуль таблицами
    /// </summary>
    public class Relation
    {
        /// <summary>
        /// Таблица загружаемого в модуль документа
        /// </summary>
        private readonly string m_parentTable;
        private readonly string m_childTable;
        /// <summary>
        /// Like m_parentTable, this field, m_childField and m_rowNumber are set only by the full
        /// constructor and stay null when the short one is used.
        /// </summary>
        private readonly string m_parentField;
        private readonly string m_childField;
        /// <summary>
        /// Neither constructor checks this value against the TableTypes constants.
        /// </summary>
        private readonly int m_tableType;
        private readonly string m_keyField;
        private readonly string m_orders;
        private readonly string m_rowNumber;

        /// <summary>
        /// Таблица загружаемого в модуль документа
        /// </summary>
        public string ParentTable
        {
            get { return m_parentTable; }
        }
        public string ChildTable
        {
            get { return m_childTable; }
        }
        public string ParentField
        {
            get { return m_parentField; }
        }
        public string ChildField
        {
            get { return m_childField; }
        }
        public int TableType
        {
            get { return m_tableType; }
        }
        public string KeyField
        {
            get { return m_keyField; }
        }
        public string Orders
        {
            get { return m_orders; }
        }
        public string RowNumber
        {
            get { return m_rowNumber; }
        }

        /// <summary>
        /// The chained constructor runs first, so the child table, type, key field and orders are
        /// stored before the checks run. A failed check throws, so no object is created. rowNumber
        /// is not checked and may be empty.
        /// </summary>
        public Relation(string parentTable, string parentField, string childTable, string childField, int tableType, string keyField, string rowNumber, string orders)
            : this(childTable, tableType, keyField, orders)
        {
            if (Misc.IsStringEmpty(parentTable))
            {
                throw new System.ArgumentNullException("parentTable", "Не инициализировано имя родительской таблицы отношения");
            }
            if (Misc.IsStringEmpty(parentField))
            {
                throw new System.ArgumentNullException("parentField", "Не инициализировано имя поля родительской таблицы отношения");
            }
            if (Misc.IsStringEmpty(childTable))
            {
                throw new System.ArgumentNullException("childTable", "Не инициализировано имя дочерней таблицы отношения");
            }
            if (Misc.IsStringEmpty(childField))
            {
                throw new System.ArgumentNullException("childField", "Не инициализировано имя поля дочерней таблицы отношения");
            }

            m_parentTable = parentTable;
            m_parentField = parentField;
            m_childField = childField;
            m_rowNumber = rowNumber;
         }

        public Relation(string childTable, int tableType, string keyField, string orders)
        {
            m_childTable = childTable;
            m_tableType = tableType;
            m_keyField = keyField;
            m_orders = orders;
        }

        /// <summary>
        /// True when a key field name was given and it is non-empty according to
        /// Misc.IsStringEmpty.
        /// </summary>
        public bool KeyFieldDefined
        {
            get { return !Misc.IsStringEmpty(m_keyField); }
        }

        /// <summary>
        /// True for relations built with the short constructor, because only the full constructor
        /// sets, and requires, a parent table.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return Misc.IsStringEmpty(m_parentTable);
            }
        }

        /// <summary>
        /// Kinds of relation (table_type of the alias table): 1 is the header's one-to-one table,
        /// 2 a table of rows under the header; the rows of a filtered one-to-one table follow a
        /// selected parent row.
        /// </summary>
        public static class TableTypes
        {
            public const int OneToOne = 1;
            public const int OneToMany = 2;
            public const int FilteredOneToOne = 3;
        }
    }
}
