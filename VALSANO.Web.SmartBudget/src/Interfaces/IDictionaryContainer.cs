namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Объект, который держит справочник для ячейки документа
    /// </summary>
    public interface IDictionaryContainer
    {
        /// <summary>
        /// Возвращает справочник для ячейки
        /// </summary>
        /// <param name="coord">Координаты ячейки документа</param>
        IDictionary GetDictionary(IDataCoordinates coord);
    }
}
