namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Схема локального документа состояния (объектный код LOCAL_STATE_OBJECT). В отличие от
    /// BoSchema, модель не строится на клиенте: схема загружается, как у любого документа, по коду.
    /// </summary>
    public class StateSchema : DocumentSchema
    {
        public const string STATE_OBJECT_CODE = "LOCAL_STATE_OBJECT";

        public StateSchema() : base(STATE_OBJECT_CODE)
        {
        }
    }
}
