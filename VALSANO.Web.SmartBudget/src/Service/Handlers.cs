using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Service
{
    /// <summary>
    ///     Делегат события получения данных из файла или с сервиса
    /// </summary>
    /// <param name="managedObject">Управляемый начальный объект</param>
    /// <param name="data">
    ///     Полученный результирующий объект
    /// </param>
    public delegate void LoadedHandler(ILoadResult managedObject, object data);
}
