/*
 * View for a label control that wraps an Infragistics UltraLabel and implements IControlView for
 * the ControlLabel model. Most members that touch the label first check InvokeRequired. Called
 * from another thread, they return a neutral result instead of acting: empty bounds, empty text,
 * false, or nothing. Drawing, anchoring and attribute copying are delegated to the shared
 * ControlView helpers, and the label's Paint is re-raised through this view's own Paint event.
 */
using System.Collections.Specialized;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Controls
{
    internal class ControlLabelView : IControlView
    {
        private readonly ControlLabel m_model;
        private readonly Infragistics.Win.Misc.UltraLabel m_label;

        /// <summary>
        /// Returns Rectangle.Empty when read from another thread.
        /// </summary>
        public System.Drawing.Rectangle Bounds
        {
            get
            {
                if (m_label.InvokeRequired)
                {
                    return System.Drawing.Rectangle.Empty;
                }
                return m_label.Bounds;
            }
        }

        public ControlLabelView(ControlLabel model)
        {
            m_model = model;
            m_label = new Infragistics.Win.Misc.UltraLabel();
            m_label.Paint += label_OnPaint;
        }
        /// <summary>
        /// Forwards the label's paint to subscribers of this view's Paint event, passing the label
        /// as sender.
        /// </summary>
        private void label_OnPaint(object sender, PaintEventArgs e)
        {
            if (Paint != null)
            {
                Paint(sender, e);
            }
        }

        #region IControlView
        public int Left { get { return m_label.Left; } set { m_label.Left = value; } }
        public int Top { get { return m_label.Top; } set { m_label.Top = value; } }
        public bool Visible { get { return m_label.Visible; } set { m_label.Visible = value; } }
        public bool Enabled { get { return m_label.Enabled; } set { m_label.Enabled = value; } }
        /// <summary>
        /// True while the label or any child of it has focus.
        /// </summary>
        public bool IsActive { get { return m_label.Focused || m_label.ContainsFocus; } }
        public event PaintEventHandler Paint;

        public event ColumnHandler CallDictionary;
        public event ColumnHandler Validate;
        public event ColumnHandler Changed;

        public string GetText()
        {
            if (m_label.InvokeRequired)
            {
                return "";
            }
            return m_label.Text;
        }

        /// <summary>
        /// Shows value as text, with null or empty values shown as an empty string. The thread
        /// check comes before the null check, so an off-thread call with a null coord returns false
        /// rather than throwing.
        /// </summary>
        public bool SetValue(IDataCoordinates coord, object value)
        {
            if (m_label.InvokeRequired)
            {
                return false;
            }
            if (coord == null)
            {
                throw new System.ArgumentNullException("coord", "Не инициализирована координата.");
            }
            m_label.Text = Misc.IsStringEmpty(value) ? "" : value.ToString();
            return true;
        }


        /// <summary>
        /// Always reports success.
        /// </summary>
        public bool Update()
        {
            return true;
        }

        public void SetReflectedControlAttribs(StringDictionary attributesDictionary)
        {
            if (m_label.InvokeRequired)
            {
                return;
            }
            ControlView.SetReflectedControlAttribs(attributesDictionary, m_label);
        }

        public void BindAnchors(bool withExtend)
        {
            if (m_label.InvokeRequired)
            {
                return;
            }
            m_label.Anchor = ControlView.GetControlAnchors(m_model, withExtend);
        }

        public void Draw(Control container)
        {
            if (m_label.InvokeRequired)
            {
                return;
            }
            ControlView.BasicDraw(m_model, container, m_label, null);
        }

        /// <summary>
        /// Same as Draw(container) but passes the tooltip manager on to BasicDraw.
        /// </summary>
        public void Draw(Control container, UltraToolTipManager uttm)
        {
            if (m_label.InvokeRequired)
            {
                return;
            }
            ControlView.BasicDraw(m_model, container, m_label, uttm);
        } 
        #endregion IControlView

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases the label only on the disposing path; a call with disp false does nothing.
        /// </summary>
        protected virtual void Dispose(bool disp)
        {
            if (!disp) return;
            if (m_label != null) m_label.Dispose();
        }
        #endregion IDisposable
    }
}
