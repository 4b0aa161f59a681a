namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Часть формулы автосчета: оператор, константа или функция
    /// </summary>
    interface ICalcPart
    {
    }
}
