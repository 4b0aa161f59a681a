namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Источник основных событий: вызывает обработчики событий IBaseEvents
    /// </summary>
    public interface IBaseEventsProvider
    {
        /// <summary>
        /// Вызов справочника по указанным координатам
        /// </summary>
        bool OnCallDictionary(IDataCoordinates coord, object value);

        /// <summary>
        /// Проверка значения по указанным координатам
        /// </summary>
        bool OnValidate(IDataCoordinates coord, object value);

        /// <summary>
        /// Изменение значения по указанным координатам
        /// </summary>
        bool OnChanged(IDataCoordinates coord, object value);
    }
}
