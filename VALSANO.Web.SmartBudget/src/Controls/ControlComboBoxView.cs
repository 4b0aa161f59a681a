/*
 * Shows a ControlComboBox model as a combo editor. The model's AfterInit fills the list from
 * GetItems, using each key as the item value and each value as its display text. SyncData records
 * which row the model is showing and pushes the value; SetValue then selects by key or, failing
 * that, by display text. m_processChange is cleared around every programmatic fill or selection,
 * so SelectionChanged raises Changed only for user picks, carrying the remembered row coordinate
 * and the selected item. Most members return early off the UI thread (InvokeRequired), reporting
 * false, empty text or an empty rectangle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// Представление выпадающего списка: UltraComboEditor с элементами модели (код - наименование).
    /// Выбор пользователя уходит в модель через Changed выбранным элементом ValueListItem.
    /// </summary>
    internal class ControlComboBoxView : IControlView, IBaseEvents, IDrawable
    {
        #region Fields

        private readonly UltraComboEditor m_combo;
        private readonly ControlComboBox m_model;

        /// <summary>
        /// Строка, значение которой показано (для строковых контролов rc_)
        /// </summary>
        private readonly MultiRowCoord m_rowCoord = new MultiRowCoord("", "", 0);

        /// <summary>
        /// Изменение пришло из модели, а не от пользователя
        /// </summary>
        private bool m_processChange = true;

        #endregion

        #region .ctor

        public ControlComboBoxView(ControlComboBox model)
        {
            m_model = model;
            m_combo = new UltraComboEditor();
            m_combo.AutoSize = false;
            m_combo.BackColor = Color.WhiteSmoke;
            m_combo.DisplayStyle = EmbeddableElementDisplayStyle.Office2007;
            m_combo.SelectionChanged += combo_OnSelectionChanged;
            m_combo.Paint += combo_OnPaint;
            m_combo.KeyPress += combo_OnKeyPress;
            // Элементы модели загружаются в её AfterInit, подписка модели сделана раньше
            m_model.AfterInit += model_OnAfterInit;
        }

        #endregion

        #region Event handlers

        private void model_OnAfterInit(object sender, EventArgs e)
        {
            // Off the UI thread the fill is skipped entirely, not marshalled to the UI thread.
            if (m_combo.InvokeRequired) return;
            // Clearing and refilling the items changes the selection, which must not be reported
            // as a user choice.
            m_processChange = false;
            m_combo.Items.Clear();
            foreach (var item in m_model.GetItems())
            {
                m_combo.Items.Add(item.Key, item.Value);
            }
            m_processChange = true;
        }

        private void combo_OnSelectionChanged(object sender, EventArgs e)
        {
            if (!m_processChange) return;
            if (Changed != null)
            {
                // Passes the ValueListItem itself, or null when the selection was cleared, not
                // just its key.
                Changed(m_rowCoord, m_combo.SelectedItem);
            }
        }

        private void combo_OnPaint(object sender, PaintEventArgs e)
        {
            if (Paint != null)
                Paint(sender, e);
        }

        private void combo_OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter moves focus to the next control; all other keys go to the editor unchanged.
            if (e.KeyChar == '\r')
                ControlView.FocusNextControl(m_combo);
        }

        #endregion

        #region Implementation of IControlView

        public Rectangle Bounds
        {
            get
            {
                if (m_combo.InvokeRequired) return Rectangle.Empty;
                return m_combo.Bounds;
            }
        }
        public int Left { get { return m_combo.Left; } set { m_combo.Left = value; } }
        public int Top { get { return m_combo.Top; } set { m_combo.Top = value; } }
        public bool Visible { get { return m_combo.Visible; } set { m_combo.Visible = value; } }
        public bool Enabled { get { return m_combo.Enabled; } set { m_combo.Enabled = value; } }
        /// <summary>
        /// True when the editor or any of its child parts has focus.
        /// </summary>
        public bool IsActive { get { return m_combo.Focused || m_combo.ContainsFocus; } }

        public event PaintEventHandler Paint;
        public event ColumnHandler CallDictionary;
        public event ColumnHandler Validate;
        public event ColumnHandler Changed;

        public string GetText()
        {
            if (m_combo.InvokeRequired) return "";
            return m_combo.SelectedItem == null ? "" : m_combo.SelectedItem.DisplayText;
        }

        /// <summary>
        /// Выбирает элемент по коду, а если такого кода нет, то по наименованию
        /// </summary>
        public bool SetValue(IDataCoordinates coord, object value)
        {
            if (m_combo.InvokeRequired) return false;
            // A value for a different row is ignored but reported as handled; e.g. after SyncData
            // for row 2, SetValue with a row-5 coordinate returns true and leaves the selection
            // alone.
            if (m_rowCoord.RowNum != CommonUtils.GetRowNum(coord)) return true;
            m_processChange = false;
            try
            {
                // Empty value clears the selection; the finally block still restores the flag.
                if (Misc.IsStringEmpty(value))
                {
                    m_combo.SelectedIndex = -1;
                    return true;
                }
                string str = value.ToString();
                // Model keys are the item values loaded in AfterInit, so a key hit selects through
                // Value.
                if (m_model.GetItems().ContainsKey(str))
                {
                    m_combo.Value = str;
                }
                else
                {
                    int index = -1;
                    for (int i = 0; i < m_combo.Items.Count; i++)
                    {
                        // Case-insensitive display-text match where the first match wins; with no
                        // match the index stays -1 and the selection is cleared.
                        if (str.Equals(m_combo.Items[i].DisplayText, StringComparison.InvariantCultureIgnoreCase))
                        {
                            index = i;
                            break;
                        }
                    }
                    m_combo.SelectedIndex = index;
                }
                return true;
            }
            finally
            {
                m_processChange = true;
            }
        }

        /// <summary>
        /// There is nothing to refresh, so this always succeeds.
        /// </summary>
        public bool Update()
        {
            return true;
        }

        public void SetReflectedControlAttribs(System.Collections.Specialized.StringDictionary attributesDictionary)
        {
            if (m_combo.InvokeRequired) return;
            ControlView.SetReflectedControlAttribs(attributesDictionary, m_combo);
        }

        public void BindAnchors(bool withExtend)
        {
            if (m_combo.InvokeRequired) return;
            m_combo.Anchor = ControlView.GetControlAnchors(m_model, withExtend);
        }

        public void Draw(Control container)
        {
            if (m_combo.InvokeRequired) return;
            ControlView.BasicDraw(m_model, container, m_combo, null);
            SetEditable(m_model.Editable);
        }

        public void Draw(Control container, UltraToolTipManager uttm)
        {
            if (m_combo.InvokeRequired) return;
            ControlView.BasicDraw(m_model, container, m_combo, uttm);
            SetEditable(m_model.Editable);
        }

        #endregion

        #region Model calls

        /// <summary>
        /// Выбор из списка разрешён в режимах ENABLED и LISTONLY
        /// </summary>
        public bool SetEditable(EditableModes value)
        {
            if (m_combo.InvokeRequired) return false;
            // Every other mode disables the editor and paints it with the read-only color.
            bool editable = value == EditableModes.ENABLED || value == EditableModes.LISTONLY;
            m_combo.Enabled = editable;
            if (editable)
            {
                m_combo.ResetBackColor();
            }
            else
            {
                m_combo.BackColor = ControlTemplate.ReadonlyColor;
            }
            return true;
        }

        /// <summary>
        /// The row is stored before SetValue, so the row check inside SetValue always passes on
        /// this path.
        /// </summary>
        public bool SyncData(IDataCoordinates coord, object value)
        {
            m_rowCoord.RowNum = CommonUtils.GetRowNum(coord);
            return SetValue(m_rowCoord, value);
        }

        #endregion
    }
}
