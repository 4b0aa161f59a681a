/*
 * Wraps connection handling for the application web service. Static helpers build a SyroNix proxy
 * and test it, turn WebException statuses into user messages, package query results and dial a
 * modem connection before going online. GetService checks offline mode, tests the connection and
 * moves ObjectManager between online and disconnected states, while ConfirmServiceConnect asks the
 * user and dials when the manager is disconnected. GetServiceAsync runs ConfirmServiceConnect
 * first, then runs GetService as background work and raises ServiceReceived with the result from
 * the completion handler. ObjectManager.SwitchOnline and ObjectManager.State are shared by these
 * methods.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSDial;
using VALSANO.Web.SmartBudget.KSDial.Ras;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Service;
using PelneNo.Properties;
using ObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;


namespace PelneNo.Services
{
    /// <summary>
    /// Работа с web-сервисом приложения
    /// </summary>
    public class ServiceWrapper
    {
        /// <summary>
        /// Возникает при получении результата от сервиса
        /// </summary>
        public event ServiceResivedHandler ServiceReceived;

        #region работа с информацией о web-сервисе
        /// <summary>
        /// Возвращает сообщение о текущем состоянии сервера при ошибке подключения
        /// </summary>
        /// <param name="ex">ошибка</param>
        /// <returns>сообщение</returns>
        /// <remarks>http://www.microsoft.com/technet/scriptcenter/resources/
        /// pitfalls/default.mspx?mfr=true
        /// WebException parsing
        /// </remarks>
        public static string GetWebExceptionMessage(WebException ex)
        {
            // Returns an empty string for statuses not listed below, and for a ProtocolError whose
            // message lacks "404". GetService substitutes a generic message for it, while
            // GetResultObject and RecievingService pass the empty text on as the user message.
            string result = "";
            switch (ex.Status)
            {
                case WebExceptionStatus.ConnectFailure:
                    result = "Не удалось установить соединение с web-сервисом.";
                    break;
                case WebExceptionStatus.Timeout:
                    result = "Превышен таймаут подключения к web-сервису.";
                    break;
                case WebExceptionStatus.ConnectionClosed:
                    result = "Соединение с web-сервисом преждевременно закрыто.";
                    break;
                case WebExceptionStatus.MessageLengthLimitExceeded:
                    result = "Превышена длина сообщения.";
                    break;
                case WebExceptionStatus.NameResolutionFailure:
                    result = "Не удалось определить адрес хоста web-сервиса.";
                    break;
                case WebExceptionStatus.SendFailure:
                    result = "Ошибка передачи данных к web-сервису.";
                    break;
                case WebExceptionStatus.ReceiveFailure:
                    result = "Ошибка приема данных от web-сервиса.";
                    break;
                case WebExceptionStatus.ProtocolError:
                    // Only a 404 in the exception text gets a specific message; other protocol
                    // errors fall through with the empty result.
                    if (ex.Message.Contains("404"))
                    {
                        result = "Web-сервис не найден.";
                    }
					break;
                default:
                    result = "";
                    break;
            }

            return result;
        }


        /// <summary>
        /// Инициализация и проверка доступности сервера
        /// </summary>
        /// <param name="connectionString">Строка подключения</param>
        /// <returns></returns>
        public static ServerGetResult GetService(string connectionString)
        {
            // Tests the database connection as well by default.
            return GetService(connectionString, true);
        }
        /// <summary>
        /// Инициализация и проверка доступности сервера
        /// </summary>
        /// <param name="connectionString">Строка подключения</param>
        /// <param name="testDBConnection">Тестировать подключение к БД</param>
        /// <returns></returns>
        public static ServerGetResult GetService(string connectionString, bool testDBConnection)
        {
            // In offline mode no proxy is created and a failed result is returned at once; the
            // user text starts with a line break, the log text does not.
            if (ObjectManager.IsOffline)
            {
                return new ServerGetResult(null, false,
                    "\r\nНевозможно подключение к сервису в автономном режиме",
                    "Невозможно подключение к сервису в автономном режиме");
            }
            ServerGetResult result;
            string test;
            try
            {
                // The SwitchOnline value is captured before it is cleared, so a successful test
                // can move the manager to Online. The flag stays cleared whatever the outcome
                // below.
                bool wasOffline = ObjectManager.SwitchOnline;
                ObjectManager.SwitchOnline = false;
                SyroNix service = new SyroNix
                {
                	Url = SmartClientSettings.AppServer, 
					Timeout = SmartClientSettings.ServiceTimeout,
					Credentials = CredentialCache.DefaultCredentials,
					PreAuthenticate = true,
					UseDefaultCredentials = true
                };
                
                // TestConnection returns a status string, and only "KSS::OK", compared without
                // regard to case, counts as success.
                test = service.TestConnection(connectionString, testDBConnection);
				// Each returned proxy gets its own new connection group name.
				service.ConnectionGroupName = Guid.NewGuid().ToString();
                //требуется ли смена типа подключения?
                if ("KSS::OK".Equals(test, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (wasOffline)
                    {
                        ObjectManager.State = ManagerState.Online;
                    }
                    result = new ServerGetResult(service, true, "Успешное подключение",
                                                 "Успешное подключение");
                }
                else
                {
                    // Any other reply is passed back as both user and log text. When it contains
                    // "::", splitting on ':' turns "KSS::text" into "KSS", an empty part and
                    // "text", so index 2, which "::" guarantees exists, holds the text after the
                    // prefix.
                    if (!Misc.IsStringEmpty(test))
                    {
                        if (test.IndexOf("::") >= 0)
                        {
                            string[] separated = test.Split(new[]{':'});
                            test = separated[2];
                        }
                    }
                    result = new ServerGetResult(null, false, test, test);
                }
            }
            catch (WebException ex)
			{
                // WebExceptions with no specific message get a generic one.
                string error = GetWebExceptionMessage(ex);
                if (Misc.IsStringEmpty(error))
                {
                    error = "Ошибка инициализации сервиса.";
                }
                // A failure while authorized and not already disconnected switches the manager to
                // Disconnected and tells the user so; otherwise the state is left alone.
                if (!ObjectManager.IsDisconnected)
                {
                    if (SmartClientSettings.Authorized)
                    {
                        error += "\r\nПереходим в отсоединенный режим.";
                        ObjectManager.State = ManagerState.Disconnected;
                    }
                }

                ClientLogger.Error(string.Format("WebException при инициализации сервиса. {0}", error), ex);
                // The user sees the composed text, and the log field carries the raw exception
                // message.
                result = new ServerGetResult(null, false, error, ex.Message);
            }
            catch (Exception ex)
            {
                // Any other exception leaves ObjectManager.State unchanged and yields a fixed user
                // message.
                ClientLogger.Error("Ошибка инициализации сервиса.", ex);
                result = new ServerGetResult(null, false, "Ошибка инициализации сервиса.", ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Получение объекта результата запроса
        /// </summary>
        /// <param name="data">данные</param>
        /// <param name="success">признак успеха</param>
        /// <param name="usermessage">текст сообщения о результате для пользователя</param>
        /// <param name="logmessage">текст сообщения о результате для лога</param>
        /// <returns>заполненный объект</returns>
        public static ServerQueryResult GetResultObject(object data, bool success, string usermessage, string logmessage)
        {
            // The user text is the third argument and the log text the fourth, while the
            // initializer assigns by property name, so callers must keep that argument order.
            return new ServerQueryResult { S = success, L = logmessage, U = usermessage, D = data };
        }

        /// <summary>
        /// Получение объекта результата запроса
        /// </summary>
        /// <param name="data">данные</param>
        /// <param name="success">признак успеха</param>
        /// <returns>заполненный объект</returns>
        public static ServerQueryResult GetResultObject(object data, bool success)
        {
            return GetResultObject(data, success, "", ""); ;
        }

        /// <summary>
        /// Получение объекта результата запроса
        /// </summary>
        /// <param name="data">данные</param>
        /// <param name="ex">ошибка</param>
        /// <returns>заполненный объект</returns>
        public static ServerQueryResult GetResultObject(object data, Exception ex)
        {
            // A null exception throws instead of producing a failed result.
            if (ex == null)
            {
                throw new ArgumentNullException("ex", "Параметр ex не может быть равен null.");
            }
            // Non-web exceptions give an empty user message; for a WebException the user text
            // comes from GetWebExceptionMessage and may also be empty.
            WebException webException = ex as WebException;

			if(webException == null)
			{
				return GetResultObject(data, false, "", ex.Message);
			}
			else
			{
				return GetResultObject(data, false, GetWebExceptionMessage(webException), ex.Message);
			}
        }
        #endregion

        #region методы dialing
        /// <summary>
        /// Проверка наличия подключения к серверу
        /// </summary>
        public static bool ConfirmServiceConnect()
        {
            // Returns true without any prompt unless SwitchOnline is cleared and the manager is
            // disconnected.
            if (!ObjectManager.SwitchOnline && ObjectManager.IsDisconnected)
            {
                FormSwitchOnline form = new FormSwitchOnline();
			    // When InvokeRequired reports true, the dialog is not shown: the form is disposed,
			    // the modem is dialed without an error box, and the result of dialing is returned.
			    if (form.InvokeRequired)
			    {
			        ClientLogger.Warn("Попытка вызова FormSwitchOnline из не GUI потока. Возвращаем true");
                    form.Dispose();
            	    
					if (!ConnectNetwork(false))
			        {
				        ObjectManager.SwitchOnline = false;
				        return false;
			        }
					return true;
			    }
				//открыть окошко
				DialogResult dr = form.ShowDialog();
                form.Dispose();
                // Any answer other than Yes cancels going online without dialing.
                if (dr != DialogResult.Yes)
                {
                    ClientLogger.Debug("Пользователь отказался от перехода в он-лайн режим");
                    return false;
                }

                // After the user agrees, dialing shows an error box on failure, and SwitchOnline
                // is cleared again so the next check still meets the prompt condition.
                if (!ConnectNetwork(true))
                {
                    ObjectManager.SwitchOnline = false;
                    return false;
                }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Производит подключение по модему, используя заданные параметры
        /// </summary>
        /// <param name="showErrorMessage">Выдает ли ошибку</param>
        /// <returns>удачно ли завершилось подключение</returns>
        private static bool ConnectNetwork(bool showErrorMessage)
        {
            // A ConnectionId of "0" skips dialing and counts as connected.
            if ("0".Equals(SmartClientSettings.ConnectionId, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            string errorMessage = "Ошибка подключения";
            try
            {
                // The second argument to DialClass.Connect is true only when both Utils.IsNtFamily
                // and ShowConnectDialog are true.
                ClientLogger.Debug("Пытаемся дозвониться по модему. ");
                //если для Win2000 установлен IE#5 или выше, то NETAPI32.DLL автоматически устанавливается в папку Windows\System32
                //для всех остальных нужна ручная установка
                if (DialClass.Connect(SmartClientSettings.ConnectionId, Utils.IsNtFamily && SmartClientSettings.ShowConnectDialog))
                {
                    ClientLogger.Debug("Соединение удалось");
                    return true;
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка подключения по модему", ex);
                // Only a RasException adds its message to the user text; other exceptions keep the
                // generic text, and all of them are logged.
                if (ex is RasException)
                {
                    errorMessage += "\r\n" + ex.Message;
                }
            }
            // Reached when Connect returns false or throws; the message box appears only if the
            // caller asked for it.
            if (showErrorMessage)
            {
                MessageBox.Show(errorMessage, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return false;
        }
        #endregion методы dialing

        #region аснихронные запросы к сервису
        /// <summary>
        /// Получение информации о наличии web-сервиса асинхронным способом
        /// </summary>
        /// <param name="connectionString">строка подключения</param>
        /// <returns>признак старта процесса подключения</returns>
        public bool GetServiceAsync(string connectionString)
        {
			// Background work starts only after the connection check passes; false means nothing
			// was started, and ServiceReceived will not be raised for this call.
			if (ConfirmServiceConnect())
			{
				// RecievingService produces the result, and ReceivingServiceCompleted forwards it
				// to ServiceReceived subscribers.
				Utils.StartToWork(RecievingService, ReceivingServiceCompleted, connectionString);
			    return true;
			}
			return false;
        }

        private static void RecievingService(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The argument is read with as, so a non-string argument reaches GetService as
                // null.
                e.Result = GetService(e.Argument as string);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка подключения к web-сервису ", ex);
                string error = "";
				// Unlike GetService, this path switches to Disconnected on any WebException
				// without checking authorization; other exceptions give an empty user message.
				if (ex is WebException)
				{
					error = GetWebExceptionMessage(ex as WebException);
					error += "\r\nПереходим в отсоединенный режим";
				    ObjectManager.State = ManagerState.Disconnected;
				}
                e.Result = new ServerGetResult(null, false, error, ex.Message);
            }
        }

        private void ReceivingServiceCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A result that is not a ServerGetResult reaches subscribers as null.
            OnServiceReceived(e.Result as ServerGetResult);
        }

        private void OnServiceReceived(ServerGetResult result)
        {
            // Handlers run only when someone has subscribed; with none, the result is dropped.
            if (ServiceReceived != null)
            {
                ServiceReceived(result);
            }
        }
        #endregion

        #region адрес web-сервиса

        /// <summary>
        /// Получение URI web-сервиса для подключения
        /// </summary>
        /// <returns>адрес</returns>
        public static string GetDefaultServiceAdress()
        {
            // Reads the default service address from application settings, not from
            // SmartClientSettings.AppServer, which GetService uses.
            return Settings.Default.PelneNo_Services_SyroNix;
        }

        #endregion
    }
}
