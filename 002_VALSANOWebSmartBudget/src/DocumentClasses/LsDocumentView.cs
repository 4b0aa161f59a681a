using System.Drawing;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Представление документа лицевого счета (LsDocument)
    /// </summary>
    public class LsDocumentView : DocumentView
    {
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
