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

        /// <summary>
        /// Имя поля
        /// </summary>
        string Field { get; set; }

        /// <summary>
        /// Пустые ли координаты (не задан код выборки)
        /// </summary>
        bool IsEmpty();

        /// <summary>
        /// Номер строки таблицы
        /// </summary>
        int GetRowNum();

        /// <summary>
        /// Копия координат для другого поля: в той же таблице строка сохраняется
        /// </summary>
        /// <param name="alias">Код выборки</param>
        /// <param name="field">Имя поля</param>
        IDataCoordinates SmartCopy(string alias, string field);
    }
}
