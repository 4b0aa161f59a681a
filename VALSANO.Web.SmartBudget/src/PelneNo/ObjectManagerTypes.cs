using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// Обработчик получения объекта менеджером.
    /// </summary>
    public delegate void ObjectLoadedHandler(IManagableObject managedObject, object data);

    /// <summary>
    /// Состояние менеджера.
    /// </summary>
    public enum ObjectManagerState
    {
        /// <summary>
        /// None is the starting state and counts as neither Online, Offline nor Disconnected.
        /// </summary>
        None = 0,
        Online = 1,
        Offline = 2,
        Disconnected = 3,
    }

    /// <summary>
    /// Обработчик изменения состояния менеджера.
    /// </summary>
    public delegate void StateChangedHandler();
}
