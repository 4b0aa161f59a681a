/*
 * Holds the three standard string values of an object record (link, code and name) as plain
 * get/set properties over private fields, with no validation or conversion.
 */
namespace VALSANO.Web.SmartBudget.Classes
{
	/// <summary>
	/// Стандартные свойства объектоов хранимых в таблице OBJ_TABL
	/// </summary>
	public class ObjectProperties
	{
		#region Private Fields

		private string m_link;
		private string m_code;
		private string m_name;

		#endregion
		#region Public Properties

		public string Link
		{
			get
			{
				return m_link;
			}
			set
			{
				m_link = value;
			}
		}

		public string Code
		{
			get
			{
				return m_code;
			}
			set
			{
				m_code = value;
			}
		}

		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}
		#endregion
	}
}
