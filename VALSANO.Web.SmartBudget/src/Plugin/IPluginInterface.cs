namespace VALSANO.Web.SmartBudget.Plugin
{
    /// <summary>
    /// Интерфейс плагина
    /// </summary>
    public interface IPluginInterface
    {
        /// <summary>
        /// Метод выполнения плагина
        /// </summary>
        /// <param name="callParameters">параметры передаваемые плагинам</param>
        /// <returns>результат работы плагина</returns>
        object Execute(object[] callParameters);
    }
}
