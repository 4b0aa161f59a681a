namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Базовый класс с основными событиями: каждый метод On... передает вызов подписчикам
    /// соответствующего события. Без подписчиков результат - true.
    /// </summary>
    public abstract class BaseEventsProvider : IBaseEvents, IBaseEventsProvider
    {
        public event ColumnHandler CallDictionary;

        public event ColumnHandler Validate;

        public event ColumnHandler Changed;

        public virtual bool OnCallDictionary(IDataCoordinates coord, object value)
        {
            return CallDictionary == null || CallDictionary(coord, value);
        }

        public virtual bool OnValidate(IDataCoordinates coord, object value)
        {
            return Validate == null || Validate(coord, value);
        }

        public virtual bool OnChanged(IDataCoordinates coord, object value)
        {
            return Changed == null || Changed(coord, value);
        }
    }
}
