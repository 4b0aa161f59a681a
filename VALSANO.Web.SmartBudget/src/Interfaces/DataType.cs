namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Тип данных поля (имя, на которое ссылаются контролы через using-псевдоним)
    /// </summary>
    public enum DataType
    {
    }
}
