namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Операция макропроцессора над ячейкой документа
    /// </summary>
    public interface IMacroOperation
    {
        /// <summary>
        /// Выполняет операцию
        /// </summary>
        /// <param name="coord">Координаты ячейки документа</param>
        /// <param name="validate">Режим проверки значения</param>
        /// <param name="value">Значение</param>
        bool Execute(IDataCoordinates coord, bool validate, object value);
    }
}
