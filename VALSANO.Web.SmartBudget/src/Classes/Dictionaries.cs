/*
 * Holds the settings for one dictionary call as a mutable object: a dictionary code, field and
 * column lists, select, from and where text, a condition record, the current value or values, and
 * several flags. ExtendedDictCallParams is built from an existing DictionaryCallParametres. It
 * copies every base setting through the protected CopyParams, then adds a fill query, a preprocess
 * handler, sum lists and two more flags. Nothing checks the values; callers read and write them
 * freely through the properties.
 */
using System.Collections.Specialized;

namespace VALSANO.Web.SmartBudget.Classes
{
    public class DictionaryCallParametres
    {
        #region Fields

        /// <summary>
        /// All nine string fields start as "", so their getters return an empty string rather than
        /// null until a caller assigns null.
        /// </summary>
        private string
            m_dictionaryCode = "",
            m_dictionaryFields = "",
            m_columnsFields = "",
            m_sField = "",
            m_sFrom = "",
            m_sWhere = "",
            m_noReplaceFields = "",
            m_referenceDocCode = "",
            m_value = "";
        private KSBase.ParamRecord m_conditionClient;
        private int m_refNastrMask;
        /// <summary>
        /// Stays null until a caller sets it; the class never creates a dictionary of its own.
        /// </summary>
        private StringDictionary m_valueDictionary;

        #endregion

        public Interfaces.IDocument Doc { get; set; }

        public string DictionaryCode
        {
            get { return m_dictionaryCode; }
            set { m_dictionaryCode = value; }
        }

        public string DictionaryFields
        {
            get { return m_dictionaryFields; }
            set { m_dictionaryFields = value; }
        }

        public string ColumnsFields
        {
            get { return m_columnsFields; }
            set { m_columnsFields = value; }
        }

        public KSBase.ParamRecord ConditionClient
        {
            get { return m_conditionClient; }
            set { m_conditionClient = value; }
        }

        public string SField
        {
            get { return m_sField; }
            set { m_sField = value; }
        }

        public string SFrom
        {
            get { return m_sFrom; }
            set { m_sFrom = value; }
        }

        public string SWhere
        {
            get { return m_sWhere; }
            set { m_sWhere = value; }
        }

        public string NoReplaceFields
        {
            get { return m_noReplaceFields; }
            set { m_noReplaceFields = value; }
        }

        public string ReferenceDocCode
        {
            get { return m_referenceDocCode; }
            set { m_referenceDocCode = value; }
        }

        public int RefNastrMask
        {
            get { return m_refNastrMask; }
            set { m_refNastrMask = value; }
        }

        public string Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public bool MultiSelect { get; set; }

        public StringDictionary ValueDictionary
        {
            get { return m_valueDictionary; }
            set { m_valueDictionary = value; }
        }

        public bool ForceServer { get; set; }
        public DictionaryDisplayMode ShowAdditionalTab { get; set; }
        public System.Collections.Generic.IDictionary<string, KSBase.ParamRecord> CallArguments { get; set; }

        public bool FilterBK { get; set; }
        public bool AllowLocalDict { get; set; }
        public bool MacrosDataDictionary { get; set; }

        /// <summary>
        /// Copies each base setting from src one by one, reading src's members directly, so src
        /// must not be null. It is a shallow copy: Doc, ValueDictionary and CallArguments end up
        /// referring to the same objects as in src, so changes made to them through either object
        /// show in both. Members declared in a derived class are not touched.
        /// </summary>
        protected void CopyParams(DictionaryCallParametres src)
        {
            Doc = src.Doc;
            m_dictionaryCode = src.m_dictionaryCode;
            m_dictionaryFields = src.m_dictionaryFields;
            m_columnsFields = src.m_columnsFields;
            m_conditionClient = src.m_conditionClient;
            m_sField = src.m_sField;
            m_sFrom = src.m_sFrom;
            SWhere = src.SWhere;
            NoReplaceFields = src.NoReplaceFields;
            m_referenceDocCode = src.m_referenceDocCode;
            m_refNastrMask = src.m_refNastrMask;
            Value = src.Value;
            MultiSelect = src.MultiSelect;
            m_valueDictionary = src.m_valueDictionary;
            ForceServer = src.ForceServer;
            ShowAdditionalTab = src.ShowAdditionalTab;
            CallArguments = src.CallArguments;
            FilterBK = src.FilterBK;
            AllowLocalDict = src.AllowLocalDict;
            MacrosDataDictionary = src.MacrosDataDictionary;
        }

        public DictionaryCallParametres() { }
    }

    public class ExtendedDictCallParams : DictionaryCallParametres
    {
        public string DictionaryFillQuery { get; set; }
        public DictionaryPreProcessHandler PreProcessHandler;
        public bool AdditionalTable { get; set; }
        public bool IsCacheable { get; set; }
        public string DictSums { get; set; }
        public string ColSums { get; set; }
        /// <summary>
        /// The three extra strings are set to "" before CopyParams runs, and CopyParams only
        /// touches base members, so they stay empty. PreProcessHandler stays null, and
        /// AdditionalTable and IsCacheable stay false.
        /// </summary>
        public ExtendedDictCallParams(DictionaryCallParametres p)
        {
            DictionaryFillQuery = "";
            ColSums = "";
            DictSums = "";
            CopyParams(p);
        } 
        /// <summary>
        /// Runs the one-argument constructor first, so the query passed here replaces the "" it
        /// assigned; a query "Q" gives DictionaryFillQuery "Q" while ColSums and DictSums stay "".
        /// </summary>
        public ExtendedDictCallParams(DictionaryCallParametres p, string query) : this(p) 
        {
            DictionaryFillQuery = query;
        } 
    }
}
