/*
 * Checks whether the client can log in. It first tests whether the web service can be reached with
 * the configured connection string, then asks that service whether its SQL server accepts the
 * connection. The outcome is gathered into a LoginResult, which also says whether offline work is
 * allowed. The class has only a private constructor, so TestConnection is called through the type.
 */
using System;
using VALSANO.Web.SmartBudget.PelneNo;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    public sealed class LoginManager
    {
        /// <summary>
        /// Запрещаем создавать объекты класса
        /// </summary>
        private LoginManager()
        {
        }

        /// <summary>
        /// Проверяет возможность входа в системы: можно ли удаленно у веб-сервиса
        /// авторизовать пользователя с заданной строкой соединения
        /// </summary>
        public static LoginResult TestConnection()
        {
            ClientLogger.Debug(string.Format("Проверка соединения с веб-сервисом [{0}] и SQL-сервером [{1}]", SmartClientSettings.AppServer, SmartClientSettings.SqlServer));
            LoginResult ret = new LoginResult();
            try
            {
                // A failed service lookup and any exception both mark the service unreachable and
                // SQL as failed, so the offline rule below treats them alike.
                ServerGetResult gr = ServiceWrapper.GetService(SmartClientSettings.ConnectionString,false);
                if (gr.Success)
                {
                    ClientLogger.Debug("Web-сервис, соединение ОК");
                    ret.WebServiceAccessible = true;

                    SqCnTrOb sqlResult = gr.Service.TestSqlConnection(SmartClientSettings.ConnectionString);
                    // The service reports its SQL check as a status string. "LOGIN FAILED", a
                    // wrong name or password, is kept apart from other failures, and only "FAILED"
                    // and "LOGIN FAILED" carry an error message.
                    switch(sqlResult.Rt)
                    {
                        case "SUCCESS":
                            ClientLogger.Debug("SQL, соединение ОК");
                            ret.SqlConnectResult = SqlConnectResult.Success;
                            break;
                        case "LOGIN FAILED":
                            ClientLogger.Debug("SQL, неверная комбинация имя пользователя, пароль");
                            ret.SqlConnectResult = SqlConnectResult.LoginFailed;
                            ret.SqlConnectErrorMessage = sqlResult.Er;
                            break;
                        case "FAILED":
                            ClientLogger.Debug(string.Format("SQL, не удалось установить соединение с SQL-сервером [{0}]",sqlResult.Er));
                            ret.SqlConnectResult = SqlConnectResult.Failed;
                            ret.SqlConnectErrorMessage = sqlResult.Er;
                            break;
                        // Any other status, null included, counts as a failure without a message.
                        default:
                            ClientLogger.Debug("SQL, не удалось установить соединение с SQL-сервером");
                            ret.SqlConnectResult = SqlConnectResult.Failed;
                            break;
                    }
                }
                else
                {
                    ClientLogger.Error(string.Format("Не удалось установить соединение с web-сервисом. {0}", gr.UserMessage));
                    ret.WebServiceAccessErrorMessage = gr.UserMessage;
                    ret.WebServiceAccessible = false;
                    ret.SqlConnectResult = SqlConnectResult.Failed;
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при проверке соединения, веб-сервис недоступен",ex);
                ret.WebServiceAccessible = false;
                ret.WebServiceAccessErrorMessage = string.Format("Ошибка соединения{0}", ex.Message);
                ret.SqlConnectResult = SqlConnectResult.Failed;
            }
            // Offline work is offered only when SQL could not be reached at all, not when the
            // login was rejected. It also requires SmartClientSettings to report a connection
            // string for the configured user, password, server and database. For example, a
            // reachable service answering "LOGIN FAILED" gives AllowOffline false.
            ret.AllowOffline = ret.SqlConnectResult == SqlConnectResult.Failed;
            
            ret.AllowOffline = ret.AllowOffline && SmartClientSettings.HasConnectionString(SmartClientSettings.UserName, SmartClientSettings.Password,
                                                     SmartClientSettings.SqlServer, SmartClientSettings.DataBase);


            return ret;
        }
    }

}
