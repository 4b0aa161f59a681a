/*
 * Editing schema for a user's extra attributes. It behaves like the base document schema except in
 * one case: when the schema was fetched from the web service rather than restored, InitModel
 * reorders the tables of ObjectFields before building the model. GetSchemaFormWebService must run
 * before InitModel for that reordering to happen.
 */
using System.Data;
using PelneNo.Services;
using VALSANO.Web.SmartBudget.DocumentClasses;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Classes
{
	/// <summary>
	/// класс для сохранения-восстановления
	/// списка "дополнительных атрибутов" пользователя
	/// </summary>
	public class AddtitionalEntriesShema : DocumentClasses.DocumentSchema
	{
		/// <summary>
		/// Код схемы редактирования "доп.атрибуты"
		/// </summary>
		public const string ADD_SCHEMA_CODE = "DOCUMENTS_EXTRA_ATTR_EDIT";
        private const string SAVE_CODE = "schema_additional_entries";

		/// <summary>
		/// Stays true until GetSchemaFormWebService runs, so InitModel leaves the tables untouched
		/// for a schema that was not loaded from the service.
		/// </summary>
		private bool m_fromCache = true;

		/// <summary>
		/// конструктор класса
		/// </summary>
		public AddtitionalEntriesShema() :
			base(ADD_SCHEMA_CODE) {}

		/// <summary>
		/// получить значение кода ObjectTag
		/// для сохранения в CMS
		/// </summary>
		public override string GetSaveId()
		{
			return SAVE_CODE;
		}

	    protected override ServerResult GetSchemaFormWebService(SyroNix service)
		{
			m_fromCache = false;
			return base.GetSchemaFormWebService(service);
		}

	    protected override object InitModel(ObjectSchema schemaObject)
		{
			if (m_fromCache)
			{
				return base.InitModel(schemaObject);
			}

			DataSet dsExtraFields = new DataSet();

			// Table contents rotate while names stay with their position: slots 0, 1 and 2 receive
			// copies of tables 1, 2 and 0, and slot 3 keeps table 3, so at least four tables are
			// required. Copies are added because a DataTable can belong to only one DataSet.
			DataTable dtPrpExternalCode = schemaObject.ObjectFields.Tables[1].Copy();
			dtPrpExternalCode.TableName = schemaObject.ObjectFields.Tables[0].TableName;
			dsExtraFields.Tables.Add(dtPrpExternalCode);

			DataTable dtAttribute = schemaObject.ObjectFields.Tables[2].Copy();
			dtAttribute.TableName = schemaObject.ObjectFields.Tables[1].TableName;
			dsExtraFields.Tables.Add(dtAttribute);

			DataTable dtTypeAttribute = schemaObject.ObjectFields.Tables[0].Copy();
			dtTypeAttribute.TableName = schemaObject.ObjectFields.Tables[2].TableName;
			dsExtraFields.Tables.Add(dtTypeAttribute);

			DataTable dtDoctypeAttribute = schemaObject.ObjectFields.Tables[3].Copy();
			dtDoctypeAttribute.TableName = schemaObject.ObjectFields.Tables[3].TableName;
			dsExtraFields.Tables.Add(dtDoctypeAttribute);
			
			schemaObject.ObjectFields = dsExtraFields;
			return base.InitModel(schemaObject);
		}
	}
}
