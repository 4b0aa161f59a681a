/*
 * Sets up a button control: the constructor creates its view, registers it as the control's view
 * and builds a controller around both, and OnAction raises ButtonAction for subscribers.
 */
using System;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// Контрол кнопка.
    /// </summary>
    public class ControlButton : ControlTemplate
    {
        private readonly ControlButtonView m_buttonView;

        /// <summary>
        /// Событие вызывается при нажатии кнопки.
        /// </summary>
        public new event EventHandler ButtonAction;

        #region Ctor summary

        public ControlButton(ColumnDescription def, IControlsCollection controls) : base(def, controls)
		{
			m_buttonView = new ControlButtonView(this);
            CtrlView = m_buttonView;
            Controller = new ControlButtonController(this, m_buttonView);
		}

        #endregion

        /// <summary>
        /// Вызывается при нажатии на кнопку.
        /// </summary>
        public void OnAction()
        {
            // When nothing has subscribed, raising is skipped, so calling OnAction without
            // handlers does nothing.
            if (ButtonAction != null)    
                ButtonAction(this, EventArgs.Empty);
        }
    }
}
