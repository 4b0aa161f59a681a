/*
 * Defines the document schema for object code FORM_BUDGET_MODE, whose values all live in one
 * single-row table called valueTable. After the base model initializes, InitModel replaces the
 * document's DataSet with three tables: alias, hdr and valueTable. It adds a valueTable column for
 * each distinct data or key field named by the controls, and points every control at that table.
 * ResolveAlias maps any alias number to valueTable.
 */
using System.Data;

using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Форма Проект бюджета
    /// </summary>
    public class BudgetModeSchema : DocumentSchema
    {
        /// <summary>
        /// Код объекта
        /// </summary>
        public const string OBJ_CODE = "FORM_BUDGET_MODE";
        private const string ValueTableAlias = "valueTable";
        /// <summary>
        /// Конструктор
        /// </summary>
        public BudgetModeSchema() : base(OBJ_CODE)
        {
        }

        /// <summary>
        /// ResolveAlias
        /// </summary>
        /// <param name="aliasNumber"></param>
        /// <returns></returns>
        public override string ResolveAlias(string aliasNumber)
        {
            return ValueTableAlias;
        }

        /// <summary>
        /// Создание datamodel
        /// </summary>
        /// <param name="schemaObject"></param>
        /// <returns></returns>
        protected override object InitModel(ObjectSchema schemaObject)
        {
            object retVal = base.InitModel(schemaObject);
            // The data set is rebuilt only when the base initialization returns a model.
            if (retVal != null)
            {
                m_documentValues = new DataSet();
                m_documentValues.Tables.Add("alias");
                m_documentValues.Tables.Add("hdr");
                DataTable vTable = m_documentValues.Tables.Add(ValueTableAlias);
                // The one row holds every value, and the columns added below extend that same row.
                vTable.Rows.Add(vTable.NewRow());

                foreach (ColumnDescription ctrl in ControlsList)
                {
                    // The IndexOf check keeps a field shared by several controls from being added
                    // twice, which DataColumnCollection.Add would reject.
                    if (!Misc.IsStringEmpty(ctrl.FieldData) && vTable.Columns.IndexOf(ctrl.FieldData) < 0) vTable.Columns.Add(ctrl.FieldData);
                    if (!Misc.IsStringEmpty(ctrl.FieldKey) && vTable.Columns.IndexOf(ctrl.FieldKey) < 0) vTable.Columns.Add(ctrl.FieldKey);
                    ctrl.Alias = ValueTableAlias;
                }
            }
            return retVal;
        }
    }
}
