namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Объект, данные которого берутся из памяти, а не с сервиса
    /// </summary>
    public interface IMemoryData
    {
        /// <summary>
        /// Загружает данные объекта
        /// </summary>
        object Load();
    }
}
