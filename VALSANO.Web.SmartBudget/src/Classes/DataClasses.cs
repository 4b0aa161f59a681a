using System;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.Interfaces;
using PelneNo;
using VALSANO.Web.SmartBudget.Service;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Класс для сохранения документа в локальный кэш
    /// </summary>
    [Serializable]
    public class DocumentData
    {
        private DataSet m_values;
        [NonSerialized]
        private Document m_document;
        [NonSerialized]
        private RelationsCollection m_relations;

        /// <summary>
        /// Only Values are stored in the cache (the older Document reads them back into its own
        /// DocumentData).
        /// </summary>
        public DataSet Values
        {
            get { return m_values; }
            set
            {
                m_values = value;
                m_relations = null;
                Subscribe();
            }
        }

        public DocumentData()
        {
        }

        public DocumentData(Document document, DataSet values)
        {
            m_document = document;
            Values = values;
        }

        /// <summary>
        /// Relations of the document tables, from its "alias" table (empty without one).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RelationsCollection Relations
        {
            get
            {
                if (m_relations == null)
                {
                    m_relations = m_values != null && m_values.Tables.Contains("alias")
                        ? new RelationsCollection(m_values.Tables["alias"])
                        : new RelationsCollection(new DataTable("alias"));
                }
                return m_relations;
            }
        }

        /// <summary>
        /// A row of any table changed (sender is the DataRow).
        /// </summary>
        public event EventHandler RowChanged;

        /// <summary>
        /// A value of any table is about to change.
        /// </summary>
        public event DataColumnChangeEventHandler ColumnChanging;

        private void Subscribe()
        {
            if (m_values == null)
            {
                return;
            }
            foreach (DataTable table in m_values.Tables)
            {
                table.RowChanged -= OnRowChanged;
                table.RowChanged += OnRowChanged;
                table.ColumnChanging -= OnColumnChanging;
                table.ColumnChanging += OnColumnChanging;
            }
        }

        private void OnRowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (RowChanged != null)
            {
                RowChanged(e.Row, e);
            }
        }

        private void OnColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            if (ColumnChanging != null)
            {
                ColumnChanging(sender, e);
            }
        }

        /// <summary>
        /// A change of a parent key is carried into the child rows that held the old value.
        /// </summary>
        public void SetRelationHandlers()
        {
            if (m_values == null)
            {
                return;
            }
            foreach (DataTable table in m_values.Tables)
            {
                table.ColumnChanging -= OnParentColumnChanging;
                table.ColumnChanging += OnParentColumnChanging;
            }
        }

        private void OnParentColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            foreach (Relation rel in Relations)
            {
                if (KSPrimary.Misc.IsStringEmpty(rel.ParentTable) || !m_values.Tables.Contains(rel.ChildTable)
                    || !rel.ParentTable.Equals(e.Row.Table.TableName, StringComparison.InvariantCultureIgnoreCase)
                    || !rel.ParentField.Equals(e.Column.ColumnName, StringComparison.InvariantCultureIgnoreCase))
                {
                    continue;
                }
                DataTable child = m_values.Tables[rel.ChildTable];
                if (!child.Columns.Contains(rel.ChildField))
                {
                    continue;
                }
                object oldValue = e.Row[e.Column];
                foreach (DataRow row in child.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && Equals(row[rel.ChildField], oldValue))
                    {
                        row[rel.ChildField] = e.ProposedValue ?? DBNull.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Value of a field in the first row of the table (alias); null when there is none.
        /// </summary>
        public object GetValueAsObject(string field, string alias)
        {
            if (m_values == null || !m_values.Tables.Contains(alias) || !m_values.Tables[alias].Columns.Contains(field)
                || m_values.Tables[alias].Rows.Count == 0)
            {
                return null;
            }
            object value = m_values.Tables[alias].Rows[0][field];
            return value == DBNull.Value ? null : value;
        }

        /// <summary>
        /// Sets a field in the first row of the table (alias), adding the row if there is none.
        /// </summary>
        public void SetValueAsObject(string field, string alias, object value)
        {
            if (m_values == null || !m_values.Tables.Contains(alias) || !m_values.Tables[alias].Columns.Contains(field))
            {
                return;
            }
            DataTable table = m_values.Tables[alias];
            if (table.Rows.Count == 0)
            {
                table.Rows.Add(table.NewRow());
            }
            table.Rows[0][field] = value ?? DBNull.Value;
        }

        /// <summary>
        /// The content of a form control: its field (FieldData) in its table (Alias).
        /// </summary>
        public ControlContent GetContent(ControlTemplate control)
        {
            if (m_values == null || !m_values.Tables.Contains(control.Alias) || !m_values.Tables[control.Alias].Columns.Contains(control.FieldData))
            {
                return null;
            }
            object value = GetValueAsObject(control.FieldData, control.Alias);
            return new ControlContent(value == null ? "" : value.ToString(), value);
        }

        public void SetContent(ControlContent content, ControlTemplate control)
        {
            if (content != null)
            {
                SetValueAsObject(control.FieldData, control.Alias, content.Value);
            }
        }

        /// <summary>
        /// CREATE TABLE #table scripts for the tables the schema describes.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string[] SQLScriptsCreate
        {
            get
            {
                System.Collections.Generic.List<string> scripts = new System.Collections.Generic.List<string>();
                foreach (DataTable table in SaveTables())
                {
                    scripts.Add(m_document.Schema.TableSchemas[table.TableName].SqlScriptCreate);
                }
                return scripts.ToArray();
            }
        }

        /// <summary>
        /// INSERT INTO #table scripts, one per row, with the columns the schema describes.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string[] SQLScriptsInsert
        {
            get
            {
                System.Collections.Generic.List<string> scripts = new System.Collections.Generic.List<string>();
                foreach (DataTable table in SaveTables())
                {
                    PelneNo.TableSchema tableSchema = m_document.Schema.TableSchemas[table.TableName];
                    foreach (DataRow row in table.Rows)
                    {
                        if (row.RowState == DataRowState.Deleted)
                        {
                            continue;
                        }
                        System.Text.StringBuilder columns = new System.Text.StringBuilder();
                        System.Text.StringBuilder values = new System.Text.StringBuilder();
                        foreach (DataColumn column in table.Columns)
                        {
                            if (!tableSchema.Contains(column.ColumnName.ToLower()))
                            {
                                continue;
                            }
                            columns.AppendFormat("[{0}],", column.ColumnName);
                            values.AppendFormat("{0},", SqlValue(row[column], column.DataType));
                        }
                        scripts.Add(string.Format("INSERT INTO #{0} ({1}) values ({2})", table.TableName, columns.ToString().TrimEnd(','), values.ToString().TrimEnd(',')));
                    }
                }
                return scripts.ToArray();
            }
        }

        private System.Collections.Generic.List<DataTable> SaveTables()
        {
            System.Collections.Generic.List<DataTable> tables = new System.Collections.Generic.List<DataTable>();
            if (m_values == null || m_document == null || m_document.Schema == null || m_document.Schema.TableSchemas == null)
            {
                return tables;
            }
            foreach (DataTable table in m_values.Tables)
            {
                if (!table.TableName.Equals("alias", StringComparison.InvariantCultureIgnoreCase) && m_document.Schema.TableSchemas.Contains(table.TableName))
                {
                    tables.Add(table);
                }
            }
            return tables;
        }

        /// <summary>
        /// A value as T-SQL text, as the newer documents write it: quoted strings with doubled
        /// quotes, decimals with a point, dates through CONVERT(..., 104), null.
        /// </summary>
        private static string SqlValue(object value, Type type)
        {
            if (value == null || value == DBNull.Value)
            {
                return "null";
            }
            if (value is DateTime)
            {
                return string.Format("CONVERT(DATETIME, '{0}', 104)", KSPrimary.DateTimeConverter.ConvertDBDate((DateTime)value));
            }
            if (value is decimal || value is double || value is float)
            {
                return Convert.ToDecimal(value).ToString("0.00##########", System.Globalization.CultureInfo.InvariantCulture);
            }
            if (value is bool)
            {
                return (bool)value ? "1" : "0";
            }
            if (type.IsPrimitive)
            {
                return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            return string.Format("'{0}'", value.ToString().Trim().Replace("'", "''"));
        }
    }

    /// <summary>
    /// Координаты активной строки таблицы документа
    /// </summary>
    public class CurrentRowCoord : MultiRowCoord
    {
        private readonly Interfaces.IDocument m_document;

        public CurrentRowCoord(Interfaces.IDocument doc, string alias, string fieldData)
            : base(alias, fieldData)
        {
            m_document = doc;
        }

        /// <summary>
        /// Есть ли в таблице активная строка
        /// </summary>
        public bool HasActive
        {
            get { return m_document != null && ((IDocBase) m_document).GetActiveNum(Alias) >= 0; }
        }

        /// <summary>
        /// Номер активной строки или 0, если активной строки нет
        /// </summary>
        public override int RowNum
        {
            get
            {
                if (!HasActive) return 0;
                return ((IDocBase) m_document).GetActiveNum(Alias);
            }
        }
    }
}
