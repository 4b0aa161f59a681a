/*
 * Holds the settings of one document control as string, enum and bool properties. They are filled
 * either through the parameterless constructor with an object initializer, or in one pass from a
 * schema DataRow. The row constructor reads a setting only when the row's table has the matching
 * column, so any subset of columns is accepted and absent ones keep their field defaults. Copy
 * produces an independent duplicate of every property, including those whose setters are private.
 */
using System;
using System.Data;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Описание контрола документа
    /// </summary>
    public class ColumnDescription
    {
        /// <summary>
        /// Column names looked up in the schema row. ALLOW_EMPTY maps to a column spelled without
        /// an underscore, and PARENT_OBJECT is the only lowercase name.
        /// </summary>
        public const string OBJ_CODE = "OBJ_CODE";
        public const string CLASS_NAME = "CLASS_NAME";
        public const string PARENT_OBJECT = "parent_object";
        public const string EDITABLE = "EDITABLE";
        public const string ASPTYPE = "ASPTYPE";
        public const string TITLE = "TITLE";
        public const string VISIBLE = "VISIBLE";
        public const string FIELD_DATA = "FIELD_DATA";
        public const string CONTROLSOURCE_EDIT = "CONTROLSOURCE_EDIT";
        public const string ATTRIBUTES = "ATTRIBUTES";
        public const string CONTROL_DICT_METHOD = "CONTROL_DICT_METHOD";
        public const string CONTROL_LOST_FOCUS = "CONTROL_LOST_FOCUS";
        public const string COPY_METHOD = "COPY_METHOD";
        public const string FIELD_ALIAS = "FIELD_ALIAS";
        public const string FIELD_KEY = "FIELD_KEY";
        public const string DICTIONARY_ADD_PARAMETERS = "DICTIONARY_ADD_PARAMETERS";
        public const string ALLOW_EMPTY = "ALLOWEMPTY";
        public const string DICTIONARY = "DICTIONARY";
        public const string DICTIONARY_FIELDS_LIST = "DICTIONARY_FIELDS_LIST";
        public const string NASTR_SHOW_DISABLE = "NASTR_SHOW_DISABLE";
        public const string ORDERS = "ORDERS";
        public const string ORDER_NUMBER = "ORDER_NUMBER";

        /// <summary>
        /// String settings start empty rather than null, so a description built without a row, or
        /// from a row lacking a column, holds empty strings; editing defaults to ENABLED and
        /// AllowEmpty to true.
        /// </summary>
        private string m_objCode = "";
        private string m_className = "";
        private string m_parentObject = "";
        private EditableModes m_editable = EditableModes.ENABLED;
        private string m_aspType = "";
        private string m_title = "";
        private string m_visible = "";
        private string m_fieldData = "";
        private string m_controlSourceEdit = "";
        private string m_attributes = "";
        private string m_controlDictMethod = "";
        private string m_controlLostFocus = "";
        private string m_copyMethod = "";
        private string m_alias = "";
        private string m_fieldKey = "";
        private bool m_allowEmpty = true;
        private string m_dictionary = "";
        private string m_dictionaryAddParameter = "";
        private string m_dictionaryFieldList = "";
        private string m_nastrShowDisable = "";
        private string m_orders = "";
        private string m_orderNumber = "";

        public string ObjCode
        {
            get { return m_objCode; }
            set { m_objCode = value; }
        }

        public string ClassName
        {
            get { return m_className; }
            // Properties with private setters are written only by the row constructor and Copy;
            // the others can also be set by object initializers, as BoSchema does when it builds
            // controls in code.
            private set { m_className = value; }
        }

        public string ParentObject
        {
            get { return m_parentObject; }
            private set { m_parentObject = value; }
        }

        public EditableModes Editable
        {
            get { return m_editable; }
            set { m_editable = value; }
        }

        public string AspType
        {
            get { return m_aspType; }
            set { m_aspType = value; }
        }

        public string Title
        {
            get { return m_title; }
            set { m_title = value; }
        }

        public string Visible
        {
            get { return m_visible; }
            private set { m_visible = value; }
        }

        public string FieldData
        {
            get { return m_fieldData; }
            set { m_fieldData = value; }
        }

        public string ControlSourceEdit
        {
            get { return m_controlSourceEdit; }
            set { m_controlSourceEdit = value; }
        }

        public string Attributes
        {
            get { return m_attributes; }
            set { m_attributes = value; }
        }

        public string ControlDictMethod
        {
            get { return m_controlDictMethod; }
            set { m_controlDictMethod = value; }
        }

        public string ControlLostFocus
        {
            get { return m_controlLostFocus; }
            private set { m_controlLostFocus = value; }
        }

        public string CopyMethod
        {
            get { return m_copyMethod; }
            private set { m_copyMethod = value; }
        }

        public string Alias
        {
            get { return m_alias; }
            set { m_alias = value; }
        }

        public string FieldKey
        {
            get { return m_fieldKey; }
            set { m_fieldKey = value; }
        }

        public bool AllowEmpty
        {
            get { return m_allowEmpty; }
            private set { m_allowEmpty = value; }
        }

        public string Dictionary
        {
            get { return m_dictionary; }
            private set { m_dictionary = value; }
        }

        public string DictionaryAddParameter
        {
            get { return m_dictionaryAddParameter; }
            set { m_dictionaryAddParameter = value; }
        }

        public string DictionaryFieldList
        {
            get { return m_dictionaryFieldList; }
            set { m_dictionaryFieldList = value; }
        }

        public string NastrShowDisable
        {
            get { return m_nastrShowDisable; }
            private set { m_nastrShowDisable = value; }
        }

        public string Orders
        {
            get { return m_orders; }
            private set { m_orders = value; }
        }

        public string OrderNumber
        {
            get { return m_orderNumber; }
            private set { m_orderNumber = value; }
        }

        /// <summary>
        /// Leaves every property at its field default; Copy and code that fills a description
        /// through an object initializer start from here.
        /// </summary>
        public ColumnDescription()
        {
        }

        /// <summary>
        /// Создание описания контрола по строке данных схемы
        /// </summary>
        public ColumnDescription(DataRow dataRow, IDocumentSchema schema)
        {
            // Both arguments are required: the row supplies the values and the schema resolves the
            // field alias.
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow", "Не инициализирован ряд данных.");
            }
            if (schema == null)
            {
                throw new ArgumentNullException("schema", "Не инициализирована схема данных.");
            }
            // Columns are checked on the row's own table, so rows from tables with different
            // column sets go through the same code.
            DataColumnCollection columns = dataRow.Table.Columns;
            // Identifiers and type names are trimmed and lowercased, so a row value " TextBox "
            // becomes "textbox", matching the lowercase literals used for AspType elsewhere.
            ObjCode = columns.Contains(OBJ_CODE) ? dataRow[OBJ_CODE].ToString().Trim().ToLower() : "";
            ClassName = columns.Contains(CLASS_NAME) ? dataRow[CLASS_NAME].ToString().Trim().ToLower() : "";
            ParentObject = columns.Contains(PARENT_OBJECT) ? dataRow[PARENT_OBJECT].ToString().Trim().ToLower() : "";
            InitEditable(dataRow);
            AspType = columns.Contains(ASPTYPE) ? dataRow[ASPTYPE].ToString().Trim().ToLower() : "";
            // Display text and field names are trimmed but keep their case.
            Title = columns.Contains(TITLE) ? dataRow[TITLE].ToString().Trim() : "";
            Visible = columns.Contains(VISIBLE) ? dataRow[VISIBLE].ToString().Trim() : "";
            FieldData = columns.Contains(FIELD_DATA) ? dataRow[FIELD_DATA].ToString().Trim() : "";
            // This and the following macro, attribute and dictionary texts are stored exactly as
            // read, with no trimming or case change; Attributes and ControlDictMethod can hold
            // whole XML documents, as the controls in BoSchema show.
            ControlSourceEdit = columns.Contains(CONTROLSOURCE_EDIT) ? dataRow[CONTROLSOURCE_EDIT].ToString() : "";
            Attributes = columns.Contains(ATTRIBUTES) ? dataRow[ATTRIBUTES].ToString() : "";
            ControlDictMethod = columns.Contains(CONTROL_DICT_METHOD) ? dataRow[CONTROL_DICT_METHOD].ToString() : "";
            ControlLostFocus = columns.Contains(CONTROL_LOST_FOCUS) ? dataRow[CONTROL_LOST_FOCUS].ToString() : "";
            CopyMethod = columns.Contains(COPY_METHOD) ? dataRow[COPY_METHOD].ToString() : "";
            // The alias text is trimmed and then passed through schema.ResolveAlias, so the stored
            // value is what the schema maps the raw name to, not the raw column text.
            Alias = columns.Contains(FIELD_ALIAS) ? schema.ResolveAlias(dataRow[FIELD_ALIAS].ToString().Trim()) : "";
            FieldKey = columns.Contains(FIELD_KEY) ? dataRow[FIELD_KEY].ToString().Trim() : "";
            DictionaryAddParameter = columns.Contains(DICTIONARY_ADD_PARAMETERS) ? dataRow[DICTIONARY_ADD_PARAMETERS].ToString().Trim().ToLower() : "";
            // AllowEmpty is cleared only when the trimmed value begins with "1": "1" or "10" give
            // false, while "0" or a DBNull value (which becomes "") give true. Without the column
            // it stays at its default of true.
            if (columns.Contains(ALLOW_EMPTY))
            {
                AllowEmpty = !dataRow[ALLOW_EMPTY].ToString().Trim().StartsWith("1", StringComparison.InvariantCultureIgnoreCase);
            }
            Dictionary = columns.Contains(DICTIONARY) ? dataRow[DICTIONARY].ToString() : "";
            DictionaryFieldList = columns.Contains(DICTIONARY_FIELDS_LIST) ? dataRow[DICTIONARY_FIELDS_LIST].ToString() : "";
            // Unlike the other settings, a missing NASTR_SHOW_DISABLE column yields "2" instead of
            // an empty string; a column that exists but holds DBNull still gives "".
            NastrShowDisable = columns.Contains(NASTR_SHOW_DISABLE) ? dataRow[NASTR_SHOW_DISABLE].ToString() : "2";
            Orders = columns.Contains(ORDERS) ? dataRow[ORDERS].ToString() : "";
            OrderNumber = columns.Contains(ORDER_NUMBER) ? dataRow[ORDER_NUMBER].ToString() : "";
        }

        /// <summary>
        /// Maps the trimmed EDITABLE text "0" through "3" onto four EditableModes values. Any other
        /// text, such as "5" or an empty value, and a missing column leave Editable at ENABLED, its
        /// field default.
        /// </summary>
        private void InitEditable(DataRow row)
        {
            if (!row.Table.Columns.Contains(EDITABLE))
            {
                return;
            }
            switch (row[EDITABLE].ToString().Trim())
            {
                case "0":
                    Editable = EditableModes.DISABLED;
                    break;
                case "1":
                    Editable = EditableModes.ENABLED;
                    break;
                case "2":
                    Editable = EditableModes.FULLREADONLY;
                    break;
                case "3":
                    Editable = EditableModes.LISTONLY;
                    break;
            }
        }

        /// <summary>
        /// Копия описания контрола
        /// </summary>
        public ColumnDescription Copy()
        {
            // Every property is passed through the initializer, including those with private
            // setters. The values are strings, an enum and a bool, so the copy shares no mutable
            // state with the original. A property added to the class must also be added here, or
            // copies will hold its default.
            ColumnDescription result = new ColumnDescription
                                           {
                                               ObjCode = ObjCode,
                                               ClassName = ClassName,
                                               ParentObject = ParentObject,
                                               Editable = Editable,
                                               AspType = AspType,
                                               Title = Title,
                                               Visible = Visible,
                                               FieldData = FieldData,
                                               ControlSourceEdit = ControlSourceEdit,
                                               Attributes = Attributes,
                                               ControlDictMethod = ControlDictMethod,
                                               ControlLostFocus = ControlLostFocus,
                                               CopyMethod = CopyMethod,
                                               Alias = Alias,
                                               FieldKey = FieldKey,
                                               DictionaryAddParameter = DictionaryAddParameter,
                                               AllowEmpty = AllowEmpty,
                                               Dictionary = Dictionary,
                                               DictionaryFieldList = DictionaryFieldList,
                                               NastrShowDisable = NastrShowDisable,
                                               Orders = Orders,
                                               OrderNumber = OrderNumber
                                           };
            return result;
        }
    }
}
