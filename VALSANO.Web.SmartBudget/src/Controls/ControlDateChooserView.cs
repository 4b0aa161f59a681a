/*
 * Adapts an Infragistics date editor to the control view interfaces used by the date chooser
 * model. It forwards position, visibility and drawing to the editor. It mirrors the model's
 * editable flag into read-only state and background colour, and raises Changed with the current
 * row coordinate when the user edits the date. Values pushed from data go through SyncData or
 * SetValue, which suppress Changed so that these updates are not reported back as edits. Most
 * members return early, or return a neutral value, when called from a thread other than the
 * editor's.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Controls
{
    #region Represent

    internal class ControlDateChooserView :
        IControlView, IBaseEvents, IDrawable
    {

        #region Fields

        private readonly UltraDateTimeEditor m_dateChooser;
        private readonly ControlDateChooser m_model;

        #endregion

        #region .ctor

        public ControlDateChooserView(ControlDateChooser model)
        {
            m_model = model;
            // The editor starts with DBNull, so no date is shown until a value is pushed in.
            m_dateChooser = new UltraDateTimeEditor {Value = DBNull.Value};
            m_dateChooser.ValueChanged += dateChooser_OnValueChanged;
            m_dateChooser.AutoSize = false;
            m_dateChooser.BackColor = Color.WhiteSmoke;
            m_dateChooser.DisplayStyle = EmbeddableElementDisplayStyle.Office2007;
            m_dateChooser.Paint += dateChooser_OnPaint;
            m_dateChooser.KeyPress += dateChooser_OnKeyPress;
            m_model.EditableChanged += model_OnEditableChanged;
        }

        
        //Изменен флаг редактируемости со стороны модели
        private bool model_OnEditableChanged(object sender)
        {
            // Returns false without touching the editor when called off its UI thread. Otherwise,
            // any mode other than ENABLED makes the editor read-only, and the read-only colour is
            // applied or reset to match.
            if (m_dateChooser.InvokeRequired) return false;
            m_dateChooser.ReadOnly = (m_model.Editable != EditableModes.ENABLED);
            if (m_dateChooser.ReadOnly)
            {
                m_dateChooser.BackColor = ControlTemplate.ReadonlyColor;
            }
            else
            {
                m_dateChooser.ResetBackColor();
            }
            return true;

        }
        private void dateChooser_OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter moves focus to the next control.
            if (e.KeyChar == '\r') 
                ControlView.FocusNextControl(m_dateChooser);
        }
        #endregion

        #region Implementation of IControlView

        public Rectangle Bounds
        {
            get
            {
                if (m_dateChooser.InvokeRequired) return Rectangle.Empty;
                return m_dateChooser.Bounds;
            }
        }
        public int Left { get { return m_dateChooser.Left; } set { m_dateChooser.Left = value; } }
        public int Top { get { return m_dateChooser.Top; } set { m_dateChooser.Top = value; } }
        public bool Visible { get { return m_dateChooser.Visible; } set { m_dateChooser.Visible = value; } }
        public bool Enabled { get { return m_dateChooser.Enabled; } set { m_dateChooser.Enabled = value; } }
        public bool IsActive {get { return m_dateChooser.Focused || m_dateChooser.ContainsFocus;}}
        
        public event PaintEventHandler Paint;
        public event ColumnHandler CallDictionary;
        public event ColumnHandler Validate;
        public event ColumnHandler Changed;

        public string GetText()
        {
            if (m_dateChooser.InvokeRequired) return "";
            return m_dateChooser.Text;
        }
        
        public bool SetValue(IDataCoordinates coord, object value)
        {
            if (m_dateChooser.InvokeRequired) return false;
            // Values addressed to another row are ignored but still reported as handled, because
            // this view shows the single row held in m_rowCoord.
            if (m_rowCoord.RowNum != CommonUtils.GetRowNum(coord)) return true;
            // null is stored as DBNull so the editor shows an empty date.
            if (value == null) value = DBNull.Value;
            // The flag is cleared around the assignment so that the ValueChanged handler does not
            // raise Changed for a value that came from data.
            m_processChange = false;
            m_dateChooser.Value = value;
            m_processChange = true;
            return true;
        }

        private void OnChanged()
        {
            if (Changed != null)
                Changed(m_rowCoord, m_dateChooser.Value);
        }

        public bool Update()
        {
            return true;
        }

        public void SetReflectedControlAttribs(
            System.Collections.Specialized.StringDictionary attributesDictionary)
        {
            if (m_dateChooser.InvokeRequired) return;
            ControlView.SetReflectedControlAttribs(attributesDictionary, m_dateChooser);
        }

        public void BindAnchors(bool withExtend)
        {
            if (m_dateChooser.InvokeRequired) return;
            m_dateChooser.Anchor = ControlView.GetControlAnchors(m_model, withExtend);
        }
        
        public void Draw(Control container)
        {
            if (m_dateChooser.InvokeRequired) return;
            ControlView.BasicDraw(m_model, container, m_dateChooser, null);
        }

        public void Draw(Control container, UltraToolTipManager uttm)
        {
            if (m_dateChooser.InvokeRequired) return;
            ControlView.BasicDraw(m_model, container, m_dateChooser, uttm);
        }

        public bool SyncData(IDataCoordinates coord, object value)
        {
            // Moves the view to the incoming row first, so the row check in SetValue always passes
            // and the value is shown.
            m_rowCoord.RowNum = CommonUtils.GetRowNum(coord);
            return SetValue(m_rowCoord, value);
        }

        #endregion

        #region Event handlers

        private void dateChooser_OnPaint(object sender, PaintEventArgs e)
        {
            if (Paint != null) 
                Paint(sender, e);
        }
        private void dateChooser_OnValueChanged(object sender, EventArgs e)
        {
            // Only user edits reach OnChanged, because the flag is false while SetValue assigns.
            if (!m_processChange) return;
            OnChanged();
        }
        #endregion

        /// <summary>
        /// One row coordinate is reused for every Changed event. It starts at row 0 and is moved by
        /// SyncData.
        /// </summary>
        private readonly MultiRowCoord m_rowCoord =
            new MultiRowCoord("", "", 0);

        private bool m_processChange = true;
    }

    #endregion

}
