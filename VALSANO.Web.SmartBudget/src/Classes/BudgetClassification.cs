/*
 * Edits the detail rows that hang off one parent row of a larger document. The constructor finds
 * the first relation with TableType 11, reads the parent row's link value, and builds a private
 * DataSet from the document's table 1 and a copy of the detail table named "bkTable". A DataView
 * over that copy shows only the rows linked to the parent. Rows are added and edited in the copy.
 * Save then writes them back into m_document, removes rows that are gone, and mirrors the first
 * row's shared columns onto the parent coordinate.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Classes
{
	public class BudgetClassification : DocumentClasses.Document, IDisposable
	{
		private readonly BudgetClassificationSchema m_budgetSchema;
		private readonly BudgetClassificationView m_view;
		private readonly Interfaces.IDocument m_document;
		/// <summary>
		/// Source coordinate. Its row number picks the parent row, and it is the template for the
		/// SmartCopy calls that read parent-side values.
		/// </summary>
		private readonly IDataCoordinates m_bkCoords;
		private readonly string m_parentTableAlias;
		private readonly string m_bcTableAlias;
		private readonly Relation m_relation;
		/// <summary>
		/// Parent link value as text. It is the RowFilter value and is written into the child field
		/// of every new detail row.
		/// </summary>
		private readonly string m_parentFieldValue;

		/// <summary>
		/// Выборка по заданному критерию из всех системных классификаторов по применяемости
		/// </summary>
		private readonly DataView m_filteredBidnableView;

		public DataView FilteredBindableView
		{
			get { return m_filteredBidnableView; }
		}

		public BudgetClassification(BudgetClassificationSchema schema, Interfaces.IDocument document, IDataCoordinates srcCoord) :
			base(schema, new DocumentClasses.DocumentController(), new BudgetClassificationView(), "-1", null)
		{
			m_budgetSchema = schema;
			m_view = (BudgetClassificationView)m_docViewBase;

			m_document = document;
			m_bkCoords = srcCoord;

			// Reads through m_document and m_bkCoords, so it must run after both are assigned.
			PreparseDictionaryAddParamters();

			//находим таблицу детализации бк и родительскую таблицу
			if (m_document.Schema.Relations != null)
			{
				foreach (Relation _relation in m_document.Schema.Relations)
				{
					// Only the first relation with TableType 11 is used.
					if (_relation.TableType == 11)
					{
						m_bcTableAlias = _relation.ChildTable;
						m_parentTableAlias = _relation.ParentTable;
						m_relation = _relation;
						break;
					}
				}
			}

			if (Misc.IsStringEmpty(m_bcTableAlias))
			{
				ClientLogger.Error("Не найдена таблица с TableType == 11");
			}

			DataTable parentDataTable = m_document.GetDataTableCopy(m_parentTableAlias);
			// If the parent row has no link value yet, GetRelationFieldValue writes a new negative
			// one into parentDataTable's row before returning it.
			m_parentFieldValue = GetRelationFieldValue(m_relation.ParentField,
				parentDataTable.Rows[CommonUtils.GetRowNum(srcCoord)]);

			//предварительно получим значения полей birk и crit
			DataTable fullBDetTable = m_document.GetDataTableCopy(m_bcTableAlias).Copy();

			//урезаем m_document до главной и детализации бк
			m_documentValues = new DataSet();
			m_documentValues.Tables.Add(m_document.GetDataTableCopy(1));
			schema.HdrTableName = m_documentValues.Tables[0].TableName;
			fullBDetTable.TableName = "bkTable";
			m_documentValues.Tables.Add(fullBDetTable);

			m_budgetSchema.SetSchemaTable(m_document.Schema.GetSchemaTable(m_bcTableAlias));
			Schema.InitRelations(new DataTable());
			// The working schema gets a single relation, for "bkTable", keyed on the source
			// relation's KeyField.
			Schema.Relations.Add(new Relation("bkTable", 0, m_relation.KeyField, "1"));

			m_filteredBidnableView = fullBDetTable.DefaultView;
			// The value goes in unquoted. For example, ChildField "ParentId" and value "-3" give
			// the filter "ParentId = -3", which suits numeric links.
			m_filteredBidnableView.RowFilter =
				string.Format("{0} = {1}", m_relation.ChildField, m_parentFieldValue);
			LoadValues();

			AfterAddRow += AfterAddRow_budget;
		}

		private void LoadValues()
		{
			// With no linked rows there is no row 0 to fill.
			if (m_filteredBidnableView.Count == 0)
			{
				return;
			}
			IDataCoordinates coord = m_bkCoords.SmartCopy(m_bkCoords.Alias, "");
			object value;
			foreach (DataColumn column in m_filteredBidnableView.Table.Columns)
			{
				// Link and key columns keep their own values. Only the other columns are taken
				// from the parent side.
				if (column.ColumnName.Equals(m_relation.ParentField, StringComparison.InvariantCultureIgnoreCase)
					|| column.ColumnName.Equals(m_relation.ChildField, StringComparison.InvariantCultureIgnoreCase)
					|| column.ColumnName.Equals(m_relation.KeyField, StringComparison.InvariantCultureIgnoreCase))
				{
					continue;
				}
				coord.Field = column.ColumnName;

				//проверим, есть ли такое поле в таблице документа. Если нет - горизонтального классификатора

				if (!m_document.HasColumn(coord))
				{
					continue;
				}

				value = m_document.GetValue(coord);
				if (Misc.IsStringEmpty(value))
				{
					// Empty values are stored as DBNull, so the row holds null rather than an
					// empty string.
					value = DBNull.Value;
				}
				m_filteredBidnableView[0][column.ColumnName] = value;
			}
		}

		/// <summary>
		/// Преобразует значения поля DictionaryAddParameter под вид SysName = значение
		/// </summary>
		private void PreparseDictionaryAddParamters()
		{
			// Example: "Code = tbl.fld" splits into table "tbl" and field "fld". If that value is
			// 5, the parameter becomes "Code  = 5", with tokens[0] left untrimmed. An empty value
			// gives "Code  IS NULL". Entries without both '=' and '.' are left unchanged.
			foreach (ColumnDescription column in m_budgetSchema.ControlsList)
			{
				if (Misc.IsStringEmpty(column.DictionaryAddParameter)
				    || !column.DictionaryAddParameter.Contains("=")
				    || !column.DictionaryAddParameter.Contains("."))
				{
					continue;
				}

				//добавление - вытаскиваем координаты смежных данных из текущих полей
				string[] tokens = column.DictionaryAddParameter.Split('=');
				string befortable = tokens[1].Split('.')[0].Trim();
				string beforfield = tokens[1].Split('.')[1].Trim();

				IDataCoordinates coord = m_bkCoords.SmartCopy(befortable, beforfield);
				string val = m_document.GetText(coord);
				if (Misc.IsStringEmpty(val))
				{
					column.DictionaryAddParameter = string.Format("{0} IS NULL", tokens[0]);
				}
				else
				{
					column.DictionaryAddParameter = string.Format("{0} = {1}", tokens[0], val);
				}
			}
		}


		private bool AfterAddRow_budget(IDataCoordinates coord, object value)
		{
			// Writes into m_document, not the local copy. The result of SetValue becomes the
			// handler's result.
			coord = coord.SmartCopy(coord.Alias, m_relation.ChildField);
			return m_document.SetValue(coord, m_parentFieldValue);
		}

		public void Draw(int tabVisibility, bool allowAddNewRow, UltraTabStripControl ultraTabStripControl,
			UltraGrid ultraGrid)
		{
			m_view.Draw(tabVisibility, allowAddNewRow, ultraTabStripControl, ultraGrid);
			OnAfterDraw();
		}

		public static string GetRelationFieldValue(string fieldName, DataRow calledRow)
		{
			if (calledRow == null)
			{
				throw new ArgumentNullException("calledRow", "Не инициализиров источник данных.");
			}
			// A generated value is stored back in the row, so later calls for the same row return
			// the same value.
			if (Misc.IsStringEmpty(calledRow[fieldName]))
			{
				string ret = GetNextNegativeLinkValue(fieldName, calledRow.Table);
				calledRow[fieldName] = ret;
				return ret;
			}
			else
			{
				return calledRow[fieldName].ToString();
			}
		}

		internal static string GetNextNegativeLinkValue(string fieldName, DataTable dataTable)
		{
			// Starts at 0, so positive values never lower the result. Example: values 5, -2 and -7
			// give -8; with no negative values the result is -1. Non-null values must convert to
			// Int32.
			int ret = 0;
			int fieldValue;
			foreach (DataRow row in dataTable.Rows)
			{
				if ((row.RowState == DataRowState.Deleted) || (row[fieldName] == null) ||
				    (row[fieldName] == DBNull.Value))
				{
					continue;
				}
				fieldValue = Convert.ToInt32(row[fieldName]);
				if (ret > fieldValue)
				{
					ret = fieldValue;
				}
			}
			ret--;
			return ret.ToString();
		}


		public int GetRowIndex(DataRowView rowView)
		{
			if (rowView == null)
			{
				return -1;
			}
			// Returns the index in the underlying table, not the position in the filtered view. A
			// row outside the table gives -1.
			return FilteredBindableView.Table.Rows.IndexOf(rowView.Row);
		}

		protected override void FillNewRow(DataRow row)
		{
			base.FillNewRow(row);
			//у нас нет связи с нулевой строкой в доке, так что установим ключ
			if (row.Table.Columns.IndexOf(m_relation.ChildField) < 0)
			{
				return;
			}
			// Setting the child field makes the new row pass the RowFilter and appear in the view.
			row[m_relation.ChildField] = m_parentFieldValue;
			// Commits every pending change in the table, not only this row's.
			row.Table.AcceptChanges();
		}

		public override bool AddRow(IDataCoordinates coord)
		{
			if (!base.AddRow(coord))
			{
				return false;
			}
			// The new row is taken to be the last row of the alias.
			IDataCoordinates newBcCoord = new MultiRowCoord(coord.Alias, m_relation.ChildField, GetRowCount(coord.Alias) - 1);
			SetValue(newBcCoord, m_parentFieldValue);

			//выставляем первичность. если первой добавленной бк нет,запись станет первичной
			newBcCoord.Field = FIRST_REC_FIELD;
			// The new row is already counted in the view. The first added row sees Count 1 and
			// gets 1; later rows get 0.
			return SetValue(newBcCoord, m_filteredBidnableView.Count > 1 ? 0 : 1);
		}

		public void Save(IDataCoordinates parentCoord)
		{
			if (parentCoord == null)
			{
				throw new ArgumentNullException("parentCoord", "Не указаны координаты родителя.");
			}
			IMultiRow budget = m_document;
			MultiRowCoord budgetCoord = new MultiRowCoord(m_bcTableAlias, "");
			string relValue;
			string relKey;

			//чистим таблицу, если больше нет записей
			if (m_filteredBidnableView.Count == 0)
			{
				// Only rows linked to this parent row are deleted. The index is not advanced after a
				// delete, because the next row moves into its place.
				int i0 = 0;
				budgetCoord.Field = m_relation.ChildField;
				while (i0 < m_document.GetRowCount(budgetCoord.Alias))
				{
					budgetCoord.RowNum = i0;
					if (!m_parentFieldValue.Equals(m_document.GetText(budgetCoord)))
					{
						i0++;
						continue;
					}
					budget.DeleteRow(budgetCoord);
				}
			}
			else
			{
				// Matches each view row to a source row by comparing child-field text and
				// key-field text.
				foreach (DataRowView rowView in m_filteredBidnableView)
				{
					int entryNum = -1;
					int rowCount = m_document.GetRowCount(budgetCoord.Alias);
					for (int i = 0; i < rowCount; i++)
					{
						budgetCoord.RowNum = i;
						relValue = rowView[m_relation.ChildField].ToString();
						budgetCoord.Field = m_relation.ChildField;
						if (!relValue.Equals(m_document.GetText(budgetCoord)))
						{
							continue;
						}
						budgetCoord.Field = m_relation.KeyField;
						relKey = rowView[m_relation.KeyField].ToString();
						if (relKey.Equals(m_document.GetText(budgetCoord)))
						{
							entryNum = i;
							break;
						}
					}
					//элемент новый
					if (entryNum < 0)
					{
						// No source row matched, so a row is appended and its index is taken as
						// the last row.
						budget.AddRow(budgetCoord);
						//ставим строку в конец и запоминаем координату строки
						entryNum = m_document.GetRowCount(budgetCoord.Alias) - 1;
					}
					budgetCoord.RowNum = entryNum;
					// Every column is copied, including the link and key columns.
					foreach (DataColumn dataColumn in m_filteredBidnableView.Table.Columns)
					{
						budgetCoord.Field = dataColumn.ColumnName;
						m_document.SetValue(budgetCoord, rowView[dataColumn.ColumnName]);
					}
				}

				//при сохранении нужно проверить, если есть записи, которых нет в фильтрованной коллекции - удаляем 
				int i1 = 0;
				string val1;
				bool found;
				// Deletes source rows that carry this parent's link value but whose key is no
				// longer in the view. The index stays put after a delete because the next row
				// shifts into place.
				while (i1 < m_document.GetRowCount(budgetCoord.Alias))
				{
					budgetCoord.RowNum = i1;
					// Row 0 is read because the filter gives every view row the same child value.
					val1 = m_filteredBidnableView[0][m_relation.ChildField].ToString();
					budgetCoord.Field = m_relation.ChildField;

					//совпадает ли первая запись?
					if (!val1.Equals(m_document.GetText(budgetCoord)))
					{
						i1++;
						continue;
					}
					budgetCoord.Field = m_relation.KeyField;
					val1 = m_document.GetText(budgetCoord);
					found = false;
					foreach (DataRowView rowView in m_filteredBidnableView)
					{
						// Keys are compared case-insensitively here, while the matching loop above
						// compares ordinally.
						if (val1.Equals(rowView[m_relation.KeyField].ToString(), StringComparison.InvariantCultureIgnoreCase))
						{
							found = true;
							break;
						}
					}
					if (found)
					{
						i1++;
						continue;
					}
					budget.DeleteRow(budgetCoord);
				}
			}

			// Copies the first row's non-link columns onto the parent coordinate. When the view is
			// empty, those columns are set to null instead.
			foreach (DataColumn column in m_filteredBidnableView.Table.Columns)
			{
				if (column.ColumnName.Equals(m_relation.ParentField, StringComparison.InvariantCultureIgnoreCase)
					|| column.ColumnName.Equals(m_relation.ChildField, StringComparison.InvariantCultureIgnoreCase)
					|| column.ColumnName.Equals(m_relation.KeyField, StringComparison.InvariantCultureIgnoreCase))
				{
					continue;
				}
				parentCoord.Field = column.ColumnName;

				//проверим, есть ли такое поле в таблице документа. Если нет - горизонтального классификатора
				if (!m_document.HasColumn(parentCoord))
				{
					continue;
				}
				if (m_filteredBidnableView.Count > 0)
				{
					m_document.SetValue(parentCoord, m_filteredBidnableView[0][column.ColumnName]);
				}
				else
				{
					m_document.SetValue(parentCoord, null);
				}
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only the filtered view is released, and only when disposing is true.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposing)
			{
				return;
			}
			if (m_filteredBidnableView != null)
			{
				m_filteredBidnableView.Dispose();
			}
		}
		#endregion
	}
}
