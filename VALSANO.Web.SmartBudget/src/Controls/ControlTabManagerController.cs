using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// Контроллер управления закладками
    /// </summary>
    internal class ControlTabManagerController : IControlController
    { }
}
