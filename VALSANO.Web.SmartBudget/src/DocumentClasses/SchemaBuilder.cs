/*
 * Maps a document's object code to the schema class that handles it, falling back to the generic
 * DocumentSchema for any other code.
 */
using System;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Построитель объектов схемы документа на основе объектного класса
    /// </summary>
    public static class SchemaBuilder
    {
        /// <summary>
        /// Создание конретного класса схемы документа
        /// </summary>
        /// <param name="objCode">Объектный код документа</param>
        /// <returns>Схема документа</returns>
        public static DocumentSchema CreateSchema(string objCode)
        {
            // Codes are matched after upper-casing, so "form_budget_mode" also yields
            // BudgetModeSchema; objCode must not be null. An unknown code gets a plain
            // DocumentSchema built from the code as given, not the upper-cased form.
            switch (objCode.ToUpper())
            {
                case "DOCUMENTS_EXTRA_ATTR_EDIT":
                    return new AddtitionalEntriesShema();
                case "FORM_BUDGET_MODE":
                    return new BudgetModeSchema();
                case PrimaryDocumentSchema.PRIMARY_SCHEMA_CODE:
                    return new PrimaryDocumentSchema();
                case "LOCAL_BO_OBJECT":
                    return new BoSchema();
                case "LOCAL_STATE_OBJECT":
                    return new StateSchema();
                default:
                    return new DocumentSchema(objCode);
            }
        }
    }
}
