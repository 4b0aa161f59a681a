using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Classes;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Handler for control events: the sender control and its arguments.
    /// </summary>
    public delegate void ControlHandler(IControl sender, ControlHandlerArgs args);

    /// <summary>
    /// Получаемый объект.
    /// </summary>
    public interface IGetAbleObject
    {
        /// <summary>
        /// Менеджерские данные объекта.
        /// </summary>
        SettingsManagerParams ManagerParams { get; }

        /// <summary>
        /// Both load methods return a ServerResult so callers can inspect success or failure the
        /// same way for direct loads and web-service loads.
        /// </summary>
        ServerResult LoadDirect();
        ServerResult LoadFromWebService();
    }
    /// <summary>
    /// Отправляемый объект.
    /// </summary>
    public interface ISetAbleObject
    {
        /// <summary>
        /// Менеджерские данные объекта.
        /// </summary>
        SettingsManagerParams ManagerParams { get; }

        /// <summary>
        /// Both save methods return a ServerResult, in the same way the load methods do.
        /// </summary>
        ServerResult SaveDirect();
        ServerResult SaveToWebService();
    }
}
