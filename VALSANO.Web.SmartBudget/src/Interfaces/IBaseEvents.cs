namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Основные события элемента: вызов справочника, проверка и изменение значения
    /// </summary>
    public interface IBaseEvents
    {
        /// <summary>
        /// Запрос вызова справочника
        /// </summary>
        event ColumnHandler CallDictionary;

        /// <summary>
        /// Проверка корректности значения
        /// </summary>
        event ColumnHandler Validate;

        /// <summary>
        /// Сообщение об изменении значения
        /// </summary>
        event ColumnHandler Changed;
    }
}
