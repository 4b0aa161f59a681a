/*
 * Supplies a document schema for BO execution that is built entirely in code instead of being
 * loaded. Both GetFromWebService and LoadCached lead into InitModel, which fills the base schema
 * fields. It sets up a one-table DataSet, four hard-coded control descriptions and a single
 * relation. The table name doubles as every control's Alias, which ties each control to that
 * table's columns.
 */
using System.Collections.Generic;
using System.Data;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.KSPrimary;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Схема документа исполнения БО
    /// </summary>
    public class BoSchema : DocumentSchema
    {
        /// <summary>
        /// Object code passed to the base constructor and written again by InitModel.
        /// </summary>
        public const string BO_OBJECT_CODE = "LOCAL_BO_OBJECT";
        
        /// <summary>
        /// Name of the only table in the document values; every control below also uses it as its
        /// Alias, so both must change together.
        /// </summary>
        private const string FIRST_TABLE = "data";
        
        private const string DOC_LINK_COL = "LINK";
        private const string DOC_BACC_COL = "BACCOUNT";
        private const string DOC_ACC_COL = "ACCOUNT";
        private const string DOC_CACC_COL = "CACCOUNT";
        private const string DOC_CACCHIDD_COL = "CACCOUNT_HIDDEN";
        private const string DOC_CORRN_COL = "CORR_N";
        private const string DOC_CORR_COL = "CORR";
        private const string DOC_DATE_COL = "DATE";
        /// <summary>
        /// Columns of the "data" table, added in this order; LINK is the column named by the
        /// relation in InitModel, and the controls bind CACCOUNT, ACCOUNT, CORR_N, CORR and DATE.
        /// </summary>
        private readonly string[] DOC_ALL_COLUMNS = new string[]
                                                    {
                                                        DOC_LINK_COL, DOC_BACC_COL, DOC_ACC_COL, DOC_CACCHIDD_COL, DOC_CACC_COL,
                                                        DOC_CORRN_COL, DOC_CORR_COL, DOC_DATE_COL
                                                    };

        public BoSchema() : base(BO_OBJECT_CODE)
        {
            IsCacheable = false;
        }

        /// <summary>
        /// Перегрузка получения схемы модели из web-сервиса
        /// </summary>
        public override ServerResult GetFromWebService(SyroNix service)
        {
            // The service argument is not read; the model is built locally by InitModel(null) and
            // a fixed result holding true and a new empty ObjectSchema is returned.
            ServerQueryResult result = new ServerQueryResult
            {
                S = true,
                D = new ObjectSchema()
            };
            InitModel(null);
            return result;
        }

        public override object LoadCached(object data)
        {
            // Cached content plays no part, because the model is rebuilt from constants; the
            // argument is only handed back, as null when it is not an ObjectSchema.
            return InitModel(data as ObjectSchema);
        }

        protected override object InitModel(ObjectSchema schemaObject)
        {
            // Each call reassigns every base field, so repeated calls reset the schema to the same
            // state.
            m_documentValues = GetDocumentValues();
            m_tableSchemas = null; 
            m_objectLink = "";
            m_objectCode = BO_OBJECT_CODE;
            m_objectName = "Исполнение БО";
            m_controlList = GetControls();
            // Relations start from an empty DataTable, and the single relation to the LINK column
            // of "data" is added afterward.
            InitRelations(new DataTable());
            Relations.Add(new Relation(FIRST_TABLE, 0, DOC_LINK_COL, "1"));
            return schemaObject;
        }

        private DataSet GetDocumentValues()
        {
            // All columns are created as strings, the DataColumn default; only DATE is switched to
            // DateTime, which is allowed because the table has no rows yet.
            DataSet ds = new DataSet();
            DataTable dt = new DataTable(FIRST_TABLE);
            ds.Tables.Add(dt);
            foreach (string column in DOC_ALL_COLUMNS)
            {
                dt.Columns.Add(column);
            }
            dt.Columns[DOC_DATE_COL].DataType = typeof (System.DateTime);
            ds.AcceptChanges();
            return ds;
        }

        private static ColumnDescription[] GetControls()
        {
            List<ColumnDescription> result = new List<ColumnDescription>();

            // Button with no FieldData, placed and captioned only through its Attributes XML.
            ColumnDescription desc = new ColumnDescription()
                                         {
                                             AspType = "button",
                                             Alias = FIRST_TABLE,
                                             FieldData = "",
                                             Attributes =
                                                 @"<?xml version=""1.0"" encoding=""windows-1251"" ?><Attr><Ctrl><prop name=""LEFT"">50</prop><prop name=""TOP"">60</prop><prop name=""Width"">110</prop><prop name=""Height"">24</prop><prop name=""Text"">Расчитать</prop></Ctrl></Attr>"
                                         };
            result.Add(desc);

            // List-only account box showing CACCOUNT, keyed by ACCOUNT. Its macro calls
            // SelectBoAccount with two seven-entry field lists in matching order, such as
            // dictionary CORR_NAME beside column 1.CORR_N. It then calls bStringfDS on 1.CORR_N
            // with the {CACCOUNT_HIDDEN} template and a ";" separator.
            desc = new ColumnDescription()
                       {
                           AspType = "textbox",
                           Alias = FIRST_TABLE,
                           FieldData = DOC_CACC_COL,
                           FieldKey = DOC_ACC_COL,
                           Editable = EditableModes.LISTONLY,
                           Attributes =
                               @"<?xml version=""1.0"" encoding=""windows-1251"" ?><Attr><Ctrl><prop name=""LEFT"">50</prop><prop name=""TOP"">10</prop><prop name=""Width"">170</prop><prop name=""Height"">20</prop></Ctrl><Lbl><prop name=""LEFT"">10</prop><prop name=""TOP"">10</prop></Lbl></Attr>",
                           Title = "Счет",
                           ControlDictMethod = @"<?xml version=""1.0"" encoding=""windows-1251""?><Functions><Function Name=""SelectBoAccount""><Param Name=""cDict"" Type=""string""><Value>DICTIONARY_ACCOUNT</Value><Rel></Rel></Param><Param Name=""cDictFields"" Type=""string""><Value>LINK,BACCOUNT,CACCOUNT, CACCOUNT, ACCOUNT,CORR_NAME,CORR</Value><Rel></Rel></Param><Param Name=""cColFields"" Type=""string""><Value>1.LINK, 1.BACCOUNT, 1.CACCOUNT, 1.CACCOUNT_HIDDEN,1.ACCOUNT,1.CORR_N,1.CORR</Value><Rel></Rel></Param></Function><Function Name=""bStringfDS""><Param Name=""cField"" Type=""string""><Value>1.CORR_N</Value><Rel></Rel></Param><Param Name=""nAlias"" Type=""int""><Value>1</Value><Rel></Rel></Param><Param Name=""cString"" Type=""string""><Value>{CACCOUNT_HIDDEN}</Value><Rel></Rel></Param><Param Name=""cSep"" Type=""string""><Value>;</Value><Rel></Rel></Param></Function></Functions>"
                       };
            result.Add(desc);

            // List-only box showing CORR_N keyed by CORR; it has no Title, label block or macro of
            // its own, and both columns are among those listed in the account box's macro.
            desc = new ColumnDescription()
                       {
                           AspType = "textbox",
                           Alias = FIRST_TABLE,
                           FieldData = DOC_CORRN_COL,
                           FieldKey = DOC_CORR_COL,
                           Editable = EditableModes.LISTONLY,
                           Attributes =
                               @"<?xml version=""1.0"" encoding=""windows-1251"" ?><Attr><Ctrl><prop name=""LEFT"">230</prop><prop name=""TOP"">10</prop><prop name=""Width"">400</prop><prop name=""Height"">20</prop></Ctrl></Attr>"
                       };
            result.Add(desc);
            
            // Date chooser bound to DATE, the only DateTime column created in GetDocumentValues.
            desc = new ColumnDescription()
                       {
                           AspType = "webdatechooser",
                           Alias = FIRST_TABLE,
                           FieldData = DOC_DATE_COL,
                           Attributes =
                               @"<?xml version=""1.0"" encoding=""windows-1251"" ?><Attr><Ctrl><prop name=""LEFT"">50</prop><prop name=""TOP"">35</prop><prop name=""Width"">110</prop><prop name=""Height"">20</prop></Ctrl><Lbl><prop name=""LEFT"">10</prop><prop name=""TOP"">35</prop></Lbl></Attr>",
                           Title = "Дата"
                       };
            result.Add(desc);

            return result.ToArray();
        }
        
    }
}
