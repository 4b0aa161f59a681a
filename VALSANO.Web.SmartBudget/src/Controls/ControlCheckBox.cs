/*
 * Checkbox control built from a column description: the constructor creates its own view and
 * passes that view to a ChangedControlController, storing both in the inherited CtrlView and
 * Controller.
 */
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// Контрол флажка
    /// </summary>
    internal class ControlCheckBox : ControlTemplate
    {
        private readonly ControlCheckBoxView m_checkBoxView;

        #region Конструкторы
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="control">Описание контрола</param>
        /// <param name="controls">Коллекция контролов</param>
        public ControlCheckBox(ColumnDescription control, IControlsCollection controls)
            : base(control, controls)
        {
            m_checkBoxView = new ControlCheckBoxView(this);
            CtrlView  = m_checkBoxView;
            // The view is created first because the controller takes it as an argument.
            Controller = new ChangedControlController(this, m_checkBoxView);
        }
        #endregion

    }
}
