using System;
using System.Data;
using System.Xml.Serialization;

namespace VALSANO.Web.SmartBudget.KSPrimary
{
	/// <summary>
	/// Schema of a document type as the server sends it: the values, fields, properties,
	/// tables and aliases of the object, each a DataSet.
	/// </summary>
	[Serializable]
	public class ObjectSchema
	{
		public DataSet DocumentValues { get; set; }
		public DataSet ObjectFields { get; set; }
		public DataSet ObjectProperties { get; set; }
		public DataSet SchemaTables { get; set; }
		public DataSet ObjectAliases { get; set; }
	}

	/// <summary>
	/// Older name of ObjectSchema (Classes.DocumentSchema); same XML form.
	/// </summary>
	[Serializable, XmlRoot("ObjectSchema")]
	public class SchemaTransferObject : ObjectSchema
	{
	}
}
