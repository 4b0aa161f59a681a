/*
 * A numeric edit control built on ControlTemplate. The constructor creates its view, installs it
 * as the control's view and binds a plain ControlTemplateController to that same view.
 */
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;

namespace VALSANO.Web.SmartBudget.Controls
{
    class ControlNumericEdit : ControlTemplate
    {
        private readonly ControlNumericEditView m_numericView;

        public ControlNumericEdit(ColumnDescription control, IControlsCollection controls)
            : base(control, controls)
        {
            m_numericView = new ControlNumericEditView(this);
            CtrlView = m_numericView;
            Controller = new ControlTemplateController(this, m_numericView);
        }
    }
}
