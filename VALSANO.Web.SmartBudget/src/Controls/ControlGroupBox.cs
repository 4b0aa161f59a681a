/*
 * Group-box control built from its definition with its own view and no controller.
 */
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.Classes;

namespace VALSANO.Web.SmartBudget.Controls
{
	internal class ControlGroupBox : ControlTemplate
	{
	    readonly private ControlGroupBoxView m_groupBoxView;

		public ControlGroupBox(ColumnDescription control, IControlsCollection controls) : base(control, controls)
		{
			m_groupBoxView = new ControlGroupBoxView(this);
		    CtrlView = m_groupBoxView;
			Controller = null;
		}
    }
}
