namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Агрументы события "Элемент изменен" компонента GUI.
    /// </summary>
    public class GUISubMessageArg
    {
        /// <summary>
        /// Значение
        /// </summary>
        public readonly object Value;

        /// <summary>
        /// Defaults to an empty string but becomes whatever the constructor receives, including
        /// null.
        /// </summary>
        public readonly string ObjectCode = "";

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="objCode">Код компонента GUI</param>
        /// <param name="val">Значение</param>
        public GUISubMessageArg(string objCode, object val)
        {
            ObjectCode = objCode;
            Value = val;
        }
    }
}
