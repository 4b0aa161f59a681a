/*
 * Keeps a list of LocalDictionaryRecord items that XML-serializes under a "Records" element, with
 * index, count and enumeration passed straight through to that list. Records come in either built
 * from a DataRow or cast from an object. HasRecord looks for a stored record with the same column
 * names and the same values, compared as text.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Xml.Serialization;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Classes
{
	/// <summary>
	/// Класс коллекции записей локального справочника
	/// </summary>
	[XmlInclude(typeof(LocalDictionaryRecord))]
	public class LocalDictionaryRecords : IEnumerable
	{
		[XmlArray("Records")]
		public List<LocalDictionaryRecord> Records { get; set; }

		public LocalDictionaryRecord this[int index]
		{
			get { return Records[index]; }
		}

		public int Count
		{
			get { return Records.Count; }
		}

		/// <summary>
		/// Конструктор для разборки внеш. схемы
		/// </summary>
		public LocalDictionaryRecords()
		{
			Records = new List<LocalDictionaryRecord>();
		}

		/// <summary>
		/// Добавляет строку DataRow в коллекцию
		/// </summary>
		/// <param name="dataRow">строка DataRow для добавления</param>
		public void AddRow(DataRow dataRow)
		{
			Records.Add(new LocalDictionaryRecord(dataRow));
		}

		/// <summary>
		/// Добавляет запись в коллекцию
		/// </summary>
		public void Add(object record)
		{
			// The cast throws InvalidCastException for any non-null object that is not a
			// LocalDictionaryRecord, and a null argument is added as a null entry.
			Records.Add((LocalDictionaryRecord)record);
		}

		public IEnumerator GetEnumerator()
		{
			return Records.GetEnumerator();
		}
		
		
		/// <summary>
		/// Проверяет на наличие записи
		/// </summary>
		/// <param name="rec">запись локального справочника</param>
		/// <returns>bool</returns>
		public bool HasRecord(LocalDictionaryRecord rec)
		{
			if (rec == null)
				throw new ArgumentNullException("rec", "Не инициализирована локальная запись");
			// A record without columns never matches, even if the collection holds one with no
			// columns.
			if (rec.Columns == null || rec.Columns.Count == 0)
				return false;
			for (int i = 0; i < Records.Count; i++)
			{
				LocalDictionaryRecord templLocRec = Records[i];
				// A differing column count rules a candidate out at once; otherwise every column
				// of rec must also exist in the candidate.
				if (templLocRec.Columns == null || templLocRec.Columns.Count != rec.Columns.Count)
					continue;
				bool needContinue = true;
				foreach (string columnName in rec.Columns)
				{
					if (templLocRec.Columns.IndexOf(columnName) < 0)
					{
						needContinue = false;
						break;
					}
					object templateValue = rec.GetValue(columnName);
					object templateTemplLocValue = templLocRec.GetValue(columnName);
					// Values Misc.IsStringEmpty treats as empty become "", so null against ""
					// matches; the text comparison ignores case, so "Abc" against "ABC" also
					// matches.
					string value = Misc.IsStringEmpty(templateValue) ? "" : templateValue.ToString();
					string templValue = Misc.IsStringEmpty(templateTemplLocValue) ? "" : templateTemplLocValue.ToString();
					if (value.Equals(templValue, StringComparison.InvariantCultureIgnoreCase))
						continue;
					needContinue = false;
					break;
				}
				// The first candidate whose every column matched ends the search.
				if (needContinue)
					return true;
			}
			return false;
		}
	}
}
