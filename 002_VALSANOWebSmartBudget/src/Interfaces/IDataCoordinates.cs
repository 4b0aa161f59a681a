namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Интерфейс объекта данных которые подключаются к элементам управления
    /// </summary>
    public interface IDataCoordinates
    {
        /// <summary>
        /// Код выборки
        /// </summary>
        string Alias { get; }

        /// <summary>
        /// Путь (код выборки и код записи)
        /// </summary>
        string FieldKey { get; }

        /// <summary>
        /// Путь к полю (код выборки и имя поля)
        /// </summary>
        string FieldData { get; }
    }
}
