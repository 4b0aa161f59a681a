namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Объект с многострочными таблицами
    /// </summary>
    public interface IMultiRow
    {
        /// <summary>
        /// Добавляет строку в таблицу, заданную координатами
        /// </summary>
        bool AddRow(IDataCoordinates coord);

        /// <summary>
        /// Удаляет строку таблицы по координатам
        /// </summary>
        bool DeleteRow(IDataCoordinates coord);
    }
}
