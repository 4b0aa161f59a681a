/*
 * A text field control. The constructor pairs a text view with a text-box controller bound to that
 * view, and syncing data is routed to the view.
 */
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// Текствое поле любой длинны
    /// </summary>
    class ControlTextBox : ControlTemplate
    {
        private readonly ControlTextBoxView m_textView;
        private readonly ControlTemplateController m_textController;

        public ControlTextBox(ColumnDescription control, IControlsCollection controls)
            : base(control, controls)
        {
            m_textView = new ControlTextBoxView(this);
            CtrlView = m_textView;

            m_textController = new ControlTextBoxController(this, m_textView);
            Controller = m_textController;
        }

        /// <summary>
        /// Overrides the template's sync so the text view applies the value for the given
        /// coordinates; the view's boolean result is returned unchanged.
        /// </summary>
        protected override bool SyncData(IDataCoordinates coord, object value)
        {
            return m_textView.SyncData(coord, value);
        }
    }
}
