namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// Контроллер контрола: связывает модель контрола с его представлением
    /// </summary>
    public interface IControlController
    {
    }
}
