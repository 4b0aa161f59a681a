using System;

namespace VALSANO.Web.SmartBudget.Plugin
{
    /// <summary>
    /// Аттрибут для добавления к методам,
    /// в которым необходима дополнительная информация
    /// </summary>
    public class CallParametersAttribute : Attribute
    {
        /// <summary>
        /// Строка с параметрами
        /// </summary>
        public string methodParams;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="methodParameters"></param>
        public CallParametersAttribute(string methodParameters)
        {
            // The string is stored as given, without parsing.
            methodParams = methodParameters;
        }
    }
}
