/*
 * Shows the search criteria of a SearchDocument in an UltraGrid and reports the user's edits back
 * through the base class events. Bind stores the model, and Draw must follow it: Draw hooks the
 * grid events, loads the table from the model, binds it and sets up the columns. Each row is one
 * search variable identified by its VAR_CODE cell. Cell edits go out through OnChanged with the
 * table name as alias and either the variable code or its column_oper_ form as field. Rows of type
 * "stat" are hidden and replaced by check boxes beside the grid, whose single choice is reported
 * the same way. SetValue writes outside values into the grid, and the m_settingValue flag keeps
 * those writes from being echoed back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    public class SearchDocumentView : BaseEventsProvider, IDocView
    {
        #region Fields

        private const string OPER_KEY = "oper";
        private const string TITLE_KEY = "title";
        private const string TYPE_KEY = "type";
        private const string TEXT_KEY = "text";
        private const string CHAR_VALUE_KEY = "value_c";
		private const string VAR_CODE_KEY = "VAR_CODE";
        /// <summary>
        /// An alpha of 20 out of 255 gives a faint green tint, used for rows whose func cell is not
        /// empty.
        /// </summary>
        private readonly Color m_highlightColor = Color.FromArgb(20, 0, 200, 0);

        private DataTable m_table;
        private SearchDocument m_model;
        private UltraGrid m_grid;
        /// <summary>
        /// True only while SetValue writes a cell, so grid_AfterCellUpdate does not report that
        /// write back as a user change.
        /// </summary>
        private bool m_settingValue;
		/// <summary>
		/// Counts every check box created for all stat rows, so each new box is placed 20 pixels
		/// below the previous one.
		/// </summary>
		private int m_checksCount;
        /// <summary>
        /// Maps a stat row's variable code to its check boxes in creation order; keys are compared
        /// without regard to case.
        /// </summary>
        private readonly Dictionary<string, List<CheckBox>> m_checkBoxes =
            new Dictionary<string, List<CheckBox>>(StringComparer.InvariantCultureIgnoreCase);

        #endregion Fields
        #region IViewBase Members
        /// <summary>
        /// This view has no automatic numeric or string calculations, so both methods return empty
        /// collections.
        /// </summary>
        public CoordCollection<string> GetAutoNumCalculations()
        {
            return new CoordCollection<string>();
        }

        public CoordCollection<string> GetAutoStrCalculations()
        {
            return new CoordCollection<string>();
        }

        #endregion
        public void Bind(IDocBase document)
        {
            var m = document as SearchDocument;
            if (m == null)
                throw new ArgumentException("Объект должен быть SearchDocument", "document");
            m_model = m;
        }

        public void Init()
        {
        }




        /// <summary>
        /// Needs Draw to have run, since it uses m_table and m_grid. Coordinates for another alias
        /// are ignored but still return true. Only the first row whose code matches is written, and
        /// a string array is reduced to its first element.
        /// </summary>
        public bool SetValue(IDataCoordinates coord, object value)
        {
            if (coord == null)
                throw new ArgumentNullException("coord", "Не инициализирована координата.");
			if (!(m_table.TableName.Equals(coord.Alias, StringComparison.InvariantCultureIgnoreCase)))
				return true;

            foreach (UltraGridRow row in m_grid.Rows)
                if (coord.Field.Equals(row.Cells[VAR_CODE_KEY].Text, StringComparison.InvariantCultureIgnoreCase))
                {
                    m_settingValue = true;
                    var values = value as string[];
                    if (values != null)
                        value = values[0];
                    row.Cells[TEXT_KEY].Value = value;
                    m_settingValue = false;
                    break;
                }
            return true;
        }

        public bool OnAfterAddRow(IDataCoordinates coords)
        {
            return true;
        }

        public bool OnAfterDeleteRow(IDataCoordinates coords)
        {
            return true;
        }

        public bool OnGUIMessage(GUISubMessage message, GUISubMessageArg arg)
        {
            return true;
        }

        /// <summary>
        /// A field is shown when the search table has a row for it.
        /// </summary>
        public bool IsVisibleData(IDataCoordinates coord)
        {
            // Searches the data table rather than the grid rows, so the hidden stat rows also
            // count as visible data.
            if (m_table == null || coord == null)
                return false;
            foreach (DataRow row in m_table.Rows)
                if (coord.Field.Equals(Convert.ToString(row[VAR_CODE_KEY]), StringComparison.InvariantCultureIgnoreCase))
                    return true;
            return false;
        }

        /// <summary>
        /// The grid is sized by the search form, so the container keeps its size.
        /// </summary>
        public void ResizeContainer(Control container)
        {
        }

        public int GetActiveNum(string alias)
        {
            return 0;
        }

        public IDataCoordinates GetActiveCoord()
        {
            if (m_grid == null || m_grid.ActiveRow == null)
                return DataCoordinates.Empty;
            return new DataCoordinates(m_table.TableName, m_grid.ActiveRow.Cells[VAR_CODE_KEY].Text);
        }

        public bool CheckData()
        {
            return UpdateData();
        }

        /// <summary>
        /// Commits the cell being edited, which reports its value through grid_AfterCellUpdate.
        /// </summary>
        public bool UpdateData()
        {
            if (m_grid != null)
                m_grid.UpdateData();
            return true;
        }

        /// <summary>
        /// Only the name "grid", in any letter case, resolves, and only after Draw has set the
        /// grid.
        /// </summary>
        public bool ResolveArg(string arg, out object argValue)
        {
            argValue = null;
            if (arg == null || !arg.Equals("grid", StringComparison.InvariantCultureIgnoreCase) || m_grid == null)
                return false;
            argValue = m_grid;
            return true;
        }

        public void SaveDocSettings()
        {
        }

        /// <summary>
        /// The handlers are attached before binding so that InitializeRow sees the rows as they are
        /// created. InitGrid runs last because the columns it configures come from the bound table.
        /// </summary>
        public void Draw(Control container)
        {
            var grid = container as UltraGrid;
            if (grid == null)
                throw new ArgumentException("Котейнер должен быть типа UltraGrid.", "container");
            m_grid = grid;
            m_grid.InitializeRow += grid_OnInitializeRow;
            m_grid.AfterCellUpdate += grid_AfterCellUpdate;
            m_table = m_model.GetSearchData();
            m_grid.DataSource = m_table;
            m_grid.DataBind();
            InitGrid(m_grid);
        }

        public void Draw(Control container, UltraToolTipManager uttm)
        {
            Draw(container);
        }

        private void grid_OnInitializeRow(object sender, InitializeRowEventArgs e)
        {
            // Skipping reinitialisation means styling and check box creation happen once per row;
            // otherwise each reinitialisation would add another set of boxes.
            if (e.ReInitialize)
                return;

            if (!Misc.IsStringEmpty(e.Row.Cells["func"].Text))
                e.Row.Appearance.BackColor = m_highlightColor;

            // The type is trimmed and lower-cased. "n" gets a numeric editor. "d" cannot be edited
            // in place and is changed through the double-click dialog. "stat" hides the row and
            // shows check boxes instead.
            switch (e.Row.Cells[TYPE_KEY].Text.ToLower().Trim())
            {
                case "n":
                    e.Row.Cells[TEXT_KEY].Style = ColumnStyle.Double;
                    break;
                case "d":
                    e.Row.Activation = Activation.NoEdit;
                    break;
                case "stat":
                    e.Row.Hidden = true;
                    AddChecks(e.Row.Cells[VAR_CODE_KEY].Text, e.Row.Cells[TITLE_KEY].Text);
                	break;
            }
        }
		/// <summary>
		/// Splits the title at '/' and makes one box per part, placed to the right of the grid. The
		/// first box is tagged 1, the second 0, and any later one its index, so "Yes/No/Other"
		/// gives tags 1, 0 and 2. If two boxes already exist, the next stat row starts at Top 40.
		/// </summary>
		private void AddChecks(string key, string text)
		{
			var texts = text.Split(new[] {'/'});
			foreach(var txt in texts)
			{
				var box = new CheckBox {Text = txt.Trim(), AutoSize = true, Left = m_grid.Right + 5, Top = m_checksCount * 20};
				box.CheckedChanged += Box_OnCheckedChanged;
				m_grid.Parent.Controls.Add(box);
				box.Anchor = AnchorStyles.Top | AnchorStyles.Right;

				if (!m_checkBoxes.ContainsKey(key))
					m_checkBoxes.Add(key, new List<CheckBox>());
				m_checkBoxes[key].Add(box);

				if (m_checkBoxes[key].Count == 1)
					box.Tag = new object[] {key, 1};
				if (m_checkBoxes[key].Count == 2)
					box.Tag = new object[] { key, 0 };
				if (m_checkBoxes[key].Count > 2)
					box.Tag = new object[] { key, m_checkBoxes[key].Count-1 };	// возможность добавить дополнительные варианты
				m_checksCount++;
			}
		}

    	/// <summary>
    	/// Returns the tag value of the one checked box for this key. It returns null when the key
    	/// is unknown, when no box is checked, or when more than one is checked; with "Yes" checked
    	/// alone the result is 1.
    	/// </summary>
    	private object GetCheckValue(string key)
    	{
			if (!m_checkBoxes.ContainsKey(key))
				return null;

    		object value = null;
			foreach(var box in m_checkBoxes[key])
				if (box.Checked)
				{
					if (value != null)
					{
						value = null;
						break;	// ветвь "выбраны оба варианта"
					}
					var tag = (object[]) box.Tag;
					value = tag[1];
				}
				return value;
		}

    	/// <summary>
    	/// For the key "A" this gives "column_oper_A", the same field name grid_AfterCellUpdate
    	/// uses for edits in the oper column.
    	/// </summary>
    	private static string GetOperKey(string key)
        {
            return string.Format("column_oper_{0}", key);
        }

        /// <summary>
        /// When there is no single choice, a null is first sent for the oper coordinate and then
        /// for the value coordinate; otherwise only the value coordinate is reported.
        /// </summary>
        private void Box_OnCheckedChanged(object sender, EventArgs e)
        {
        	var box = (CheckBox) sender;
        	var tag = (object[]) box.Tag;
        	string key = (string) tag[0];
		    object value = GetCheckValue(key);
			if (value == null)
			{
				OnChanged(new DataCoordinates(m_table.TableName, GetOperKey(key)), value);
			}
            OnChanged(new DataCoordinates(m_table.TableName, key), value);
        }

		/// <summary>
		/// Hides every bound column and then shows only title, oper and text with their captions.
		/// The title cannot be edited, and the oper cell is limited to a drop-down of five fixed
		/// choices, the first one empty.
		/// </summary>
		private void InitGrid(UltraGrid grid)
        {
            foreach (var col in grid.DisplayLayout.Bands[0].Columns)
                col.Hidden = true;

            string[][] cols =
                {
                    new[] { TITLE_KEY, "поле" }, 
                    new[] { OPER_KEY, "операция" },
                    new[] {TEXT_KEY, "значение"}
                };
            foreach (var col in cols)
            {
                grid.DisplayLayout.Bands[0].Columns[col[0]].Hidden = false;
                grid.DisplayLayout.Bands[0].Columns[col[0]].Header.Caption = col[1];
            }
            grid.DisplayLayout.Bands[0].Columns[TITLE_KEY].CellActivation = Activation.NoEdit;

            grid.DisplayLayout.Bands[0].Columns[OPER_KEY].Style = ColumnStyle.DropDownList;
            var opervl = new ValueList();
            {
                string[] opers = { "", "=", "<>", "Пусто", "Шаблон" };
                foreach (var oper in opers)
                    opervl.ValueListItems.Add(oper, oper);
                grid.DisplayLayout.Bands[0].Columns[OPER_KEY].ValueList = opervl;
                grid.DoubleClickCell += Grid_OnDoubleClickCell;
                grid.DisplayLayout.AutoFitStyle = AutoFitStyle.ResizeAllColumns;
            }
        }

    	/// <summary>
    	/// Acts only on the text column. For a "d" row it opens the date dialog with the text and
    	/// value_c cells; after OK it writes both back and sets oper to "Пусто" when the second
    	/// value is empty, or clears it otherwise. Any other row asks for a dictionary call with an
    	/// empty alias and the row's variable code.
    	/// </summary>
    	private void Grid_OnDoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            if ((m_grid == null) || (m_grid.ActiveCell == null) ||
                (!m_grid.ActiveCell.Column.Key.Equals(TEXT_KEY, StringComparison.InvariantCultureIgnoreCase)))
                return;
            if (m_grid.ActiveCell.Row.Cells[TYPE_KEY].Text.Trim().Equals("d",
                                                                         StringComparison.InvariantCultureIgnoreCase))
            {
                var data = new[]
                               {
                                   m_grid.ActiveCell.Row.Cells[TEXT_KEY].Text,
                                   m_grid.ActiveCell.Row.Cells[CHAR_VALUE_KEY].Text
                               };
                data = ProcessDates(data);
                if (data != null)
                {
                    m_grid.ActiveCell.Row.Cells[TEXT_KEY].Value = data[0];
                    m_grid.ActiveCell.Row.Cells[CHAR_VALUE_KEY].Value = data[1];
                    m_grid.ActiveCell.Row.Cells[OPER_KEY].Value = Misc.IsStringEmpty(data[1]) ? "Пусто" : "";
                }
                return;
            }

            OnCallDictionary(new DataCoordinates("", m_grid.ActiveRow.Cells[VAR_CODE_KEY].Text), "");
        }

        /// <summary>
        /// Trims pad, prompt and no-break space characters from both ends. A numeric cell in edit
        /// mode also loses those characters and spaces everywhere, so "1 234" becomes "1234". A
        /// lone decimal separator becomes "" so that an empty numeric entry reads as empty.
        /// </summary>
        private static string GetText(UltraGridRow row, UltraGridColumn col)
        {
            string text = row.Cells[col].Text;
            if (text == null)
                return "";
            var symbols = new[] {col.PadChar, col.PromptChar, '\xA0'};
            text = text.Trim(symbols);
            if ((row.Cells[col].IsInEditMode) && (row.Cells[col].Style == ColumnStyle.Double))
            {
                text = text.Replace(col.PadChar.ToString(), "");
                text = text.Replace(" ", "");
                text = text.Replace('\xA0'.ToString(), "");
                if (text.Equals(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                                StringComparison.InvariantCultureIgnoreCase))
                    text = "";
            }
            return text;
        }

        /// <summary>
        /// Returns null, after logging, when fewer than two values are given, and also when the
        /// dialog is not closed with OK; otherwise it returns the dialog's result.
        /// </summary>
        private static string[] ProcessDates(string[] data)
        {
            if (data.Length < 2)
            {
                ClientLogger.Error("Недостаточное число параметров редактирование дат");
                return null;
            }
            var fsd = new FormSearchDate(data);
            if (fsd.ShowDialog() != DialogResult.OK)
                return null;

            return fsd.Result;
        }

        /// <summary>
        /// Skipped while SetValue is writing. An edit to the text or value_c cell of a "D" row is
        /// sent as a two-item array of both cleaned texts; any other edit is sent as the edited
        /// cell's cleaned text.
        /// </summary>
        private void grid_AfterCellUpdate(object sender, CellEventArgs e)
        {
            if (m_settingValue)
                return;

            string alias = e.Cell.Row.Cells[VAR_CODE_KEY].Text;
            if (e.Cell.Column.Key.Equals(OPER_KEY, StringComparison.InvariantCultureIgnoreCase))
                alias = GetOperKey(alias);

            object val;
            string type = e.Cell.Row.Cells[TYPE_KEY].Text.Trim();
            if ("D".Equals(type, StringComparison.InvariantCultureIgnoreCase) &&
                (e.Cell.Column.Key.Equals(TEXT_KEY, StringComparison.InvariantCultureIgnoreCase) ||
                 e.Cell.Column.Key.Equals(CHAR_VALUE_KEY,
                                          StringComparison.
                                              InvariantCultureIgnoreCase)))
            {
                val = new[]
                          {
                              GetText(e.Cell.Row, e.Cell.Row.Cells[TEXT_KEY].Column),
                              GetText(e.Cell.Row, e.Cell.Row.Cells[CHAR_VALUE_KEY].Column)
                          };
            }
            else
            {
                val = GetText(e.Cell.Row, e.Cell.Column);
            }
            OnChanged(new DataCoordinates(m_table.TableName, alias), val);
            // After a text edit the operator follows the value: clearing the text clears oper, and
            // entering "5" where oper was empty sets it to "=".
            if (!e.Cell.Column.Key.Equals(TEXT_KEY, StringComparison.InvariantCultureIgnoreCase))
                return;

            string textValue = GetText(e.Cell.Row, e.Cell.Column);
            if (Misc.IsStringEmpty(textValue))
                e.Cell.Row.Cells[OPER_KEY].Value = "";
            else if (Misc.IsStringEmpty(e.Cell.Row.Cells[OPER_KEY].Text))
                e.Cell.Row.Cells[OPER_KEY].Value = "=";
        }
    }
}
