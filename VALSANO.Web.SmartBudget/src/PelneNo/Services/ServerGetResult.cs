namespace PelneNo.Services
{
    /// <summary>
    /// Ответ на вызов постоянного сервиса GetService().
    /// </summary>
    public class ServerGetResult : ServerResult
    {
        private readonly SyroNix m_service;

        /// <summary>
        /// Постоянный серсис
        /// </summary>
        public SyroNix Service
        {
            get { return m_service; }
        }

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="service">Сервис</param>
        /// <param name="success">Был ли вызов успешным</param>
        /// <param name="usermessage">Данные для пользователя</param>
        /// <param name="logmessage">Данные для логирования</param>
        public ServerGetResult(SyroNix service, bool success, string usermessage, string logmessage)
        {
            // S, U and L are set on the base ServerResult; their meaning follows from the matching
            // constructor parameters.
            S = success;
            U = usermessage;
            L = logmessage;
            // Service may be null; the constructor does not check it.
            m_service = service;
        }
    }
}
