namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Количество записей, найденных в справочнике
    /// </summary>
    public enum DictionaryState
    {
        NO_RECORDS,

        ONE_RECORD,

        MULTI_RECORDS
    }

    /// <summary>
    /// Состояние инициализации справочника
    /// </summary>
    public enum DictionaryStatus
    {
        NotInitialized,

        Initializing,

        Complete
    }

    /// <summary>
    /// Режим копирования ссылки
    /// </summary>
    public enum LinkCopyMode
    {
        None,

        PBNLink,

        RoLink
    }

    /// <summary>
    /// Тип данных локального справочника
    /// </summary>
    public enum LocalDictionaryDataType
    {
        None,

        Correspondent,

        Bank,

        Note,

        KBK
    }
}
