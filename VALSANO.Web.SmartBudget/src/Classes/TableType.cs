namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Типы таблиц документа: значения Relation.TableType (table_type в SUNRALIAS)
    /// </summary>
    public static class TableType
    {
        /// <summary>
        /// Таблица выборки (table_type не задан); очищается при копировании документа
        /// </summary>
        public const int Zero = 0;

        /// <summary>
        /// Зависимая таблица бюджетной классификации (дерево БК)
        /// </summary>
        public const int TreeChild = 11;
    }
}
