/*
 * Wraps an Infragistics UltraLabel as a ControlTemplate. The label holds the text, the base
 * m_content object holds the value, and GetContent combines the two again. Null content clears
 * both the text and the value.
 */
using VALSANO.Web.SmartBudget.PelneNo;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.Misc;


namespace VALSANO.Web.SmartBudget.Classes
{
    public class WLabel : ControlTemplate
    {
        private UltraLabel m_label;

        public WLabel(DataRow dataRow)
            : base(dataRow)
        {
            m_label = new UltraLabel();
            m_control = m_label;
            // Turning AutoSize off keeps the label at the size it is given instead of fitting it
            // to its text.
            ThisControl.AutoSize = false;
        }

        #region Implementation of IControl

        public override void SetControlContent(ControlContent controlContent)
        {
            if (controlContent == null)
            {
                m_label.Text = null;
                m_content.Value = null;
            }
            else
            {
                m_label.Text = controlContent.Text;
                m_content.Value = controlContent.Value;
            }
        }

        public override ControlContent GetContent()
        {
            return new ControlContent(m_label.Text, m_content.Value);
        }

        #endregion Implementation of IControl

        protected override string GetText()
        {
            return m_label.Text;
        }

        protected override void SetText(string text)
        {
            m_label.Text = text;
        }

    }
}
