namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// Режим автоматического изменения размера
    /// </summary>
    public enum AutoSizeMode
    {
        /// <summary>
        /// NotSet is distinct from None so that an unset mode can be told apart from an explicit
        /// "no autosize".
        /// </summary>
        NotSet,

        None,

        All
    }

    /// <summary>
    /// Тип колонки таблицы
    /// </summary>
    public enum GridColumnType
    {
        None,

        Text,

        Combo,

        Date,

        Money,

        CheckBox
    }
}
