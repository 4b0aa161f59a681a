namespace VALSANO.Web.SmartBudget.Service
{
    /// <summary>
    /// <c>ManagerState</c> состояние менеджера
    /// </summary>
    public enum ManagerState
    {
        /// <summary>
        /// Initial state before any connection choice. It counts as neither online nor offline.
        /// </summary>
        None,

        Online,

        Offline,

        /// <summary>
        /// Behaves like Online in PrepareManager and Load, because only Offline skips the service.
        /// </summary>
        Disconnected
    }

    /// <summary>
    /// Делегат события измения состояния сетевого взаимодействия
    /// </summary>
    public delegate void StateChangedHandler();
}
