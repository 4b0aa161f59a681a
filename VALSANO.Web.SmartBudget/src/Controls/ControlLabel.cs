/*
 * A label-only control: it takes the shared template's definition parsing, drawing and events, and
 * supplies a ControlLabelView as its view with no controller.
 */
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Controls
{
    class ControlLabel : ControlTemplate
    {
        readonly ControlLabelView m_labelView;

        public ControlLabel(ColumnDescription control, IControlsCollection controls) :
            base(control, controls)
        {
            m_labelView = new ControlLabelView(this);
            CtrlView = m_labelView;
            Controller = null;
        }
    }
}
