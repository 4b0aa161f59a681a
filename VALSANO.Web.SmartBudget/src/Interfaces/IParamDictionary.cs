using VALSANO.Web.SmartBudget.Classes;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Справочник с параметрами вызова
    /// </summary>
    public interface IParamDictionary : IDictionary
    {
        /// <summary>
        /// Параметры вызова справочника
        /// </summary>
        DictionaryCallParametres CallParams { get; }
    }
}
