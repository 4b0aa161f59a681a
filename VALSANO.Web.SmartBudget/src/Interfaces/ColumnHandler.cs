namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Делегат события ячейки документа: координаты ячейки и значение
    /// </summary>
    /// <param name="coord">Координаты ячейки документа</param>
    /// <param name="value">Значение</param>
    public delegate bool ColumnHandler(IDataCoordinates coord, object value);
}
