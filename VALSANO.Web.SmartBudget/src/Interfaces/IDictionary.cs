namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Справочник: выбор значений пользователем
    /// </summary>
    public interface IDictionary : IFieldsSchema
    {
        /// <summary>
        /// Число записей справочника (-1, если справочник не подготовлен)
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Выбранные значения
        /// </summary>
        string[] Values { get; }

        /// <summary>
        /// Выбранные значения при множественном выборе
        /// </summary>
        string[][] MultiValues { get; }

        /// <summary>
        /// Ссылки выбранных записей
        /// </summary>
        string[] SelectedLinks { get; set; }

        /// <summary>
        /// Фильтровать записи по набранному тексту
        /// </summary>
        bool Filtered { get; set; }

        /// <summary>
        /// Подготовка справочника
        /// </summary>
        bool Prepare();

        /// <summary>
        /// Показывает справочник пользователю
        /// </summary>
        bool Show();

        /// <summary>
        /// Получает данные справочника с индикацией хода загрузки
        /// </summary>
        bool GetDictionaryWithProgress();

        /// <summary>
        /// Все значения справочника: первая строка - имена колонок, далее записи
        /// </summary>
        object[][] GetAllValues();
    }
}
