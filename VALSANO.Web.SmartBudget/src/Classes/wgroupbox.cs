/*
 * Wraps an Infragistics group box as a form control; Draw lets the base class place it and then
 * moves it 20 pixels lower, and content is applied through the base Value and Text properties.
 */
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Classes
{
    class WGroupBox : ControlTemplate
    {
        UltraGroupBox m_thisGroupBox = null;

        public WGroupBox(DataRow dataRow)
            : base(dataRow)
        {
            m_thisGroupBox = new UltraGroupBox();
            m_control = m_thisGroupBox;
        }

        public override void Draw(Control placeHolder, Infragistics.Win.UltraWinToolTip.UltraToolTipManager uttmFormEdit)
        {
            base.Draw(placeHolder, uttmFormEdit);
            ThisControl.Top += 20;
        }

        public override void SetControlContent(ControlContent controlContent)
        {
            Value = controlContent.Value;
            Text = controlContent.Text;
        }
    }
}
