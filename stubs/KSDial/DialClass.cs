// Stand-in for the client's dial-up library KSDial (not in the repository): it wrapped the Windows
// Remote Access Service API (rasapi32.dll, RasDial with a phone-book entry) that
// ServiceWrapper.ConnectNetwork calls before talking to the server over a modem line.
// There is no RAS on this machine: a connection counts as made when the machine has a working
// network interface; otherwise RasException tells why, as the real library did.
using System;
using System.Net.NetworkInformation;

namespace VALSANO.Web.SmartBudget.KSDial
{
    using Ras;

    /// <summary>
    /// Установка коммутируемого соединения по коду соединения из настроек (ConnectionId).
    /// </summary>
    public static class DialClass
    {
        /// <summary>
        /// Устанавливает соединение.
        /// </summary>
        /// <param name="connectionId">Код соединения ("0" - без дозвона, ServiceWrapper сюда его не передает)</param>
        /// <param name="showDialog">Показывать окно дозвона (здесь окна нет)</param>
        /// <returns>true, если соединение установлено</returns>
        public static bool Connect(string connectionId, bool showDialog)
        {
            if (string.IsNullOrEmpty(connectionId))
                throw new RasException("Не найдена запись телефонной книги удаленного доступа.");
            if (!NetworkInterface.GetIsNetworkAvailable())
                throw new RasException(string.Format("Не удалось установить соединение [{0}]: сеть недоступна.", connectionId));
            return true;
        }
    }
}

namespace VALSANO.Web.SmartBudget.KSDial.Ras
{
    /// <summary>
    /// Ошибка удаленного доступа.
    /// </summary>
    public class RasException : Exception
    {
        public RasException(string message) : base(message)
        {
        }
    }
}
