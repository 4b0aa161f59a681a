/*
 * Builds a file-chooser control on the ControlTemplate base by creating its own view and a
 * template controller, then installing them as the base's CtrlView and Controller.
 */
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Controls 
{
    /// <summary>
    /// Класс формирует контрол, содержащий справочник и кнопку для вызова файлового менеджера.
    /// </summary>
    internal class ControlWebFileChooser : ControlTemplate
    {
        private readonly ControlWebFileChooserView m_chooserView;
        private readonly ControlTemplateController m_chooserController;

        public ControlWebFileChooser(ColumnDescription control, IControlsCollection controls) : base(control, controls)
        {
            m_chooserView = new ControlWebFileChooserView(this);
            CtrlView = m_chooserView;
            
            // The controller is given the view built just above, so the view must exist first.
            m_chooserController = new ControlTemplateController(this, m_chooserView);
            Controller = m_chooserController;
        }
        
    }
}
