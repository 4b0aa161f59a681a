/*
 * Fetches the crypto source settings from the service and returns them wrapped in a ServerResult.
 * First a service is obtained through ServiceWrapper, then it is asked for a settings string made
 * of a certificate id, a '$' and a provider number, which is parsed into a CryptoSettings object.
 * Since the constructor is private, this method is the only way to get such an object. A failure
 * in the service lookup, the service call, an empty string or an exception comes back as a failed
 * result.
 */
using System;
using PelneNo.Services;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// Класс для работы с настройками крипто-источника
    /// </summary>
    public class CryptoSettings
    {
        private string m_certID;

        /// <summary>
        /// Идентификатор сертификата
        /// </summary>
        public string CertID
        {
            get { return m_certID; }
            set { m_certID = value; }
        }
        private int m_provider;

        /// <summary>
        /// Тип крипто-провайдера
        /// </summary>
        public int Provider
        {
            get { return m_provider; }
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        private CryptoSettings()
        {
        }

        /// <summary>
        /// Вытаскиваем крипто-настройки с сервиса
        /// </summary>
        /// <returns></returns>
        public static ServerResult GetCryptoSettings()
        {
            ClientLogger.Debug("Получаем крипто-настройки");
            try
            {
                ServerGetResult res = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (!res.Success)
                    return res;

                ServerResult result = res.Service.GetCryptoSettings(SmartClientSettings.ConnectionString);
                if (!result.Success)
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе при получении крипто-настроек.{0}", result.LogMessage));
                    return result;
                }

                string crypto = (result as ServerQueryResult).Data as string;
                if (Misc.IsStringEmpty(crypto))
                {
                    ClientLogger.Error(string.Format("Получена пустая строка с крипто-настройками [{0}]", crypto));
                    // The failure is reported on the earlier service lookup result, reusing that
                    // object rather than creating a new one.
                    res.Success = false;
                    res.UserMessage = "Получена пустая строка с крипто-настройками.";
                    return res;
                }

                // For example "AB12$75" gives CertID "AB12" and Provider 75. A string with no '$'
                // makes cryptoDatas[1] throw, and the catch below turns that into a failed result.
                // A second part that is not a number leaves Provider at 0.
                string[] cryptoDatas = crypto.Split('$');
                CryptoSettings csettings = new CryptoSettings();
                csettings.m_certID = cryptoDatas[0];
                int.TryParse(cryptoDatas[1], out csettings.m_provider);

                return ServiceWrapper.GetResultObject(csettings, true);
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка при получении крипто настроек.", e);
                return ServiceWrapper.GetResultObject(null, e);
            }
        }
    }
}
