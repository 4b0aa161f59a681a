/*
 * Text box view for a ControlTextBox model, built on an UltraTextEditor and the shared ControlView
 * base. The view follows one row number in m_rowCoord: SyncData sets it and writes the value,
 * while SetValue and OnValidate ignore coordinates for other rows. Typing sets a dirty flag, and
 * the text is pushed back through OnValidate and OnChanged when the editor validates or Update is
 * called; Enter only validates and then moves focus. Draw applies the model's maximum length, adds
 * a "..." dictionary button when the definition names a dictionary method, and reattaches the key,
 * validating and text handlers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using Control = System.Windows.Forms.Control;
using DataType = VALSANO.Web.SmartBudget.Interfaces.DataType;

namespace VALSANO.Web.SmartBudget.Controls
{
    internal class ControlTextBoxView : ControlView, IControlView, IBaseEvents, IDrawable
    {
        #region Fields

        /// <summary>
        /// Set by every text change; cleared after a successful validate-and-change, after SetValue
        /// and after the model draws, so only user edits reach OnValidate and OnChanged.
        /// </summary>
        private bool m_needValidation;
        private readonly ControlTextBox m_model;
        private readonly UltraTextEditor m_editor;
        /// <summary>
        /// Row coordinate passed to every callback; only its RowNum changes later, in SyncData.
        /// </summary>
        private readonly MultiRowCoord m_rowCoord = new MultiRowCoord("", "", 0);

        #endregion

        #region Public inherited fields

        public Rectangle Bounds
        {
            get
            {
                if (m_editor.InvokeRequired) return Rectangle.Empty;
                return m_editor.Bounds;
            }
        }

        #endregion

        #region Ctor

        public ControlTextBoxView(ControlTextBox model)
            : base(model)
        {
            m_model = model;
            m_editor = new UltraTextEditor();
            // Draw later adds WWebTextBox_TextChanged as well; both handlers just raise the dirty
            // flag.
            m_editor.TextChanged += editor_OnTextChanged;
            m_model.AfterDraw += AfterModelDraw;

            m_editor.AutoSize = false;
            m_editor.BackColor = Color.WhiteSmoke;
            m_editor.DisplayStyle = EmbeddableElementDisplayStyle.Office2007;

            SetControl(m_editor);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Идентифицируем, что нужна проверка значения в поле
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void editor_OnTextChanged(object sender, EventArgs e)
        {
            m_needValidation = true;
        }

        /// <summary>
        /// При изменении модели
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AfterModelDraw(object sender, EventArgs e)
        {
            SetEditable(m_model.Editable);
            // Text present when the model finishes drawing is not treated as a user edit.
            m_needValidation = false;
        }

        #endregion

        #region IControlView abstract members

        /// <summary>
        /// Установка режима редактирования
        /// </summary>
        /// <param name="value">режим редактирования</param>
        /// <returns>если удачно</returns>
        public bool SetEditable(EditableModes value)
        {
            if (m_editor.InvokeRequired) return false;

            // Only ENABLED is writable; read-only modes get ReadonlyColor and a writable editor
            // goes back to its default background.
            m_editor.ReadOnly = !(value == EditableModes.ENABLED);
            if (m_editor.ReadOnly)
            {
                m_editor.BackColor = ControlTemplate.ReadonlyColor;
            }
            else
            {
                m_editor.ResetBackColor();
            }
            // The first right-hand button, where Draw puts the dictionary button, stays clickable
            // in ENABLED and LISTONLY, so LISTONLY allows picking from the dictionary while typing
            // is blocked.
            if (m_editor.ButtonsRight.Count > 0)
            {
                m_editor.ButtonsRight[0].Enabled = value == EditableModes.ENABLED ||
                                                   value == EditableModes.LISTONLY;
            }

            return true;
        }

        public bool SetValue(IDataCoordinates coord, object value)
        {
            if (m_editor.InvokeRequired) return false;
            // A value for another row is ignored but still reported as success.
            if (m_rowCoord.RowNum != coord.GetRowNum()) return true;
            // The assignment fires TextChanged and sets the flag, so it is cleared afterwards to
            // keep this programmatic value from being validated as an edit.
            m_editor.Text = Misc.IsStringEmpty(value) ? "" : value.ToString();
            m_needValidation = false;
            return true;
        }

        #endregion

        #region UI Events

        private void EditorValidating(object sender, CancelEventArgs e)
        {
            // Unchanged text needs no callbacks; if validation or change fails, e.Cancel keeps
            // focus in the editor and the flag stays set.
            if (!m_needValidation) return;
            if (OnValidate(m_rowCoord, m_editor.Text) && OnChanged(m_rowCoord, m_editor.Text))
            {
                m_needValidation = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void button_Click(object sender, EditorButtonEventArgs e)
        {
            try
            {
                // No dictionary call for the enum's default mode or FULLREADONLY; errors are
                // logged with the ObjCode and shown in a message box, not rethrown.
                if (m_model.Editable == default(EditableModes) ||
                    m_model.Editable == EditableModes.FULLREADONLY)
                {
                    return;
                }
                OnCallDictionary(m_rowCoord, null);
            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка вызова справочника [{0}]. ", m_model.Definition.ObjCode), ex);
                MessageBox.Show("Ошибка вызова справочника.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void WWebTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter runs only OnValidate, not OnChanged, before moving focus; failed validation
            // leaves focus here.
            if (e.KeyChar != (char)Keys.Return) return;
            if (!OnValidate(m_rowCoord, m_editor.Text)) return;
            FocusNextControl();
        }

        private void WWebTextBox_TextChanged(object sender, EventArgs e)
        {
            m_needValidation = true;
        }

        #endregion

        #region IControlView members

        public bool Update()
        {
            // Same check as EditorValidating but returns the outcome; a clean editor reports true.
            if (!m_needValidation) return true;
            if (OnValidate(m_rowCoord, m_editor.Text) && OnChanged(m_rowCoord, m_editor.Text)) { m_needValidation = false; return true; }
            return false;
        }

        public string GetText()
        {
            if (m_editor.InvokeRequired) return "";
            return m_editor.Text;
        }

        public override bool OnValidate(IDataCoordinates coord, object value)
        {
            // Other rows pass; base validation runs only in ENABLED or LISTONLY, and any other
            // mode accepts the value.
            if (m_rowCoord.RowNum != coord.GetRowNum()) return true;

            try
            {
                if (m_model.Editable == EditableModes.ENABLED || m_model.Editable == EditableModes.LISTONLY)
                {
                    return base.OnValidate(coord, value);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Exceptions from validation are logged, shown to the user and reported as
                // failure.
                ClientLogger.Error(string.Format("Ошибка вызова справочника [{0}]. ", m_model.Definition.ObjCode), ex);
                MessageBox.Show("Ошибка вызова справочника.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        public bool SyncData(IDataCoordinates coord, object value)
        {
            // Moves the view to the caller's row first, so the row check in SetValue passes for
            // this call.
            m_rowCoord.RowNum = coord.GetRowNum();
            return SetValue(m_rowCoord, value);
        }

        #endregion

        #region IDrawable members

        public override void Draw(Control container)
        {
            Draw(container, null);
        }

        public override void Draw(Control container, Infragistics.Win.UltraWinToolTip.UltraToolTipManager uttm)
        {
            if (m_editor.InvokeRequired) return;
            BasicDraw(m_model, container, m_editor, uttm);
            // A MaxLength of 0 or less leaves the editor's own limit unchanged.
            if (m_model.MaxLength > 0)
            {
                m_editor.MaxLength = m_model.MaxLength;
            }

            if (!Misc.IsStringEmpty(m_model.Definition.ControlDictMethod))
            {
                // Button key is ObjCode plus "b"; the IndexOf check stops repeated Draw calls from
                // adding a second button.
                string s = string.Format("{0}b", m_model.Definition.ObjCode);
                if (m_editor.ButtonsRight.IndexOf(s) < 0)
                {
                    var bt = new EditorButton(s) { Text = "...", };
                    bt.Click += button_Click;
                    m_editor.ButtonsRight.Add(bt);
                }
            }
            // Removing before adding keeps a single KeyPress subscription however often Draw runs;
            // SetHandlers(false) then SetHandlers(true) does the same for Validating and
            // TextChanged.
            m_editor.KeyPress -= WWebTextBox_KeyPress;
            m_editor.KeyPress += WWebTextBox_KeyPress;
            SetHandlers(false);
            SetHandlers(true);
        }

        #endregion

        #region Protected methods

        protected void SetHandlers(bool state)
        {
            // Off the UI thread no handlers are added or removed.
            if (m_editor.InvokeRequired) return;
            if (state)
            {
                m_editor.Validating += EditorValidating;
                m_editor.TextChanged += WWebTextBox_TextChanged;
            }
            else
            {
                m_editor.Validating -= EditorValidating;
                m_editor.TextChanged -= WWebTextBox_TextChanged;
            }
        }

        #endregion
    }
}
