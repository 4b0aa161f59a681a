using System.Data;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Режим отображения справочника
    /// </summary>
    public enum DictionaryDisplayMode
    {
        /// <summary>
        /// Ordering of members is not referenced here; values are implicit from 0.
        /// </summary>
        Basic,

        Both,

        AdditionalOnly
    }

    /// <summary>
    /// Делегат предварительной обработки данных справочника
    /// </summary>
    /// <param name="p">Параметры вызова справочника</param>
    /// <param name="dictData">Данные справочника</param>
    public delegate DataSet DictionaryPreProcessHandler(ExtendedDictCallParams p, DataSet dictData);

    /// <summary>
    /// Режимы редактирования контрола
    /// </summary>
    public enum EditableModes
    {
        DISABLED,

        ENABLED,

        FULLREADONLY,

        LISTONLY
    }
}
