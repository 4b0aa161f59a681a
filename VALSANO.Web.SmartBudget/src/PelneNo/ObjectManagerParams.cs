/*
 * Holds the settings fields for one managed object (cache file path, cacheability, forced
 * download, connection string, operation arguments and progress text) together with a slot for the
 * last ServerResult.
 */
using System.Text;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// Параметры(поля) менеджера.
    /// </summary>
    public class ObjectManagerParams
    {
        public bool isDownloadForced = false;
        public string[] operationArguments = null;
        public string ProgressMessage = "";
        public string connectionString = "";
        public string fileName = "";
        public bool isCacheable = true;

        private ServerResult m_result;
        /// <summary>
        /// Результат объекта запрошенного менеджером.
        /// </summary>
        public ServerResult Result
        {
            get { return m_result; }
            set { m_result = value; }
        }

        /// <summary>
        /// Получить строку параметров.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The operation arguments are numbered from zero and appended after the fixed fields.
            // For example, {"a","b"} adds ", OpArg 0 : [a], OpArg 1 : [b]", and a null array adds
            // nothing.
            StringBuilder buff = new StringBuilder();
            buff.AppendFormat("IManagableObject filename: [{0}]", fileName);
            buff.AppendFormat("connectionString : [{0}]", connectionString);
            buff.AppendFormat("isDownloadForced : [{0}]", isDownloadForced);
            buff.AppendFormat("isCachable : [{0}]", this.isCacheable);

            int num = 0;
            if (operationArguments != null)
                foreach (string s in operationArguments)
                    buff.AppendFormat(", OpArg {0} : [{1}]", num++, s);

            return buff.ToString();
        }
    }
}
