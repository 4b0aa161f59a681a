namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Описание полей: максимальная длина значения поля
    /// </summary>
    public interface IFieldsSchema
    {
        /// <summary>
        /// Возвращает максимальную длину значения поля
        /// </summary>
        /// <param name="field">Имя поля</param>
        int GetMaxLength(string field);
    }
}
