using System;
using System.Drawing;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Представление документа лицевого счета (LsDocument)
    /// </summary>
    public class LsDocumentView : DocumentView
    {
        /// <summary>
        /// Нажатие любой кнопки документа (контролы "button").
        /// </summary>
        public event EventHandler ButtonAction;

        public override void Init()
        {
            base.Init();
            InitButtons(Controls);
        }

        private void InitButtons(IControlsCollection controls)
        {
            foreach (IControl control in controls)
            {
                ControlButton button = control as ControlButton;
                if (button != null)
                {
                    button.ButtonAction -= button_OnButtonAction;
                    button.ButtonAction += button_OnButtonAction;
                }
                if (control.ChildControls != null)
                {
                    InitButtons(control.ChildControls);
                }
            }
        }

        private void button_OnButtonAction(object sender, EventArgs e)
        {
            if (ButtonAction != null)
            {
                ButtonAction(sender, e);
            }
        }

        /// <summary>
        /// Точка привязки для того, что показывается под документом: левый край, сразу ниже
        /// нижней границы контролов документа (0, 0 - пока контролов нет)
        /// </summary>
        public Point GetAnchorPoint()
        {
            int bottom = 0;
            if (Controls != null)
            {
                foreach (IControl control in Controls)
                {
                    if (control.Bounds.Bottom > bottom)
                        bottom = control.Bounds.Bottom;
                }
            }
            return new Point(0, bottom);
        }
    }
}
