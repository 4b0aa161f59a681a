/*
 * Starts the client. Main sets up Windows Forms and a handler for UI-thread exceptions, asks Start
 * for the main window, runs it, and saves the settings once it closes. Start loads the settings,
 * keeps the PelneNo manager state in step with the service one, and runs the login loop. When
 * online, it also checks the cache and updates the period count before building the window. LogIn
 * keeps retrying until a connection succeeds, the user chooses offline work, or login or a
 * question is cancelled.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.Service;

namespace VALSANO.Web.SmartBudget
{
    using ObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;
    using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;

    public static class Program
    {
        /// <summary>
        /// Вопрос или сообщение пользователю при старте (MessageBox; тест подставляет свой ответ).
        /// </summary>
        public delegate DialogResult AskHandler(string text, MessageBoxButtons buttons, MessageBoxIcon icon);

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Registered before Start, so exceptions raised in the message loop of the login
            // window or the main form are logged and shown in a message box.
            Application.ThreadException += Application_ThreadException;

            FormMain form = Start(ShowMessage, FormLogin.Login);
            // A null window means login did not happen, so the message loop never starts and
            // settings are not saved here.
            if (form == null)
                return;
            Application.Run(form);
            // пишет только первый вызов: обычно настройки уже сохранило главное окно
            SmartClientSettings.Save(true);
        }

        /// <summary>
        /// Запуск: настройки, вход (в сети или автономно), стартовые проверки, главное окно.
        /// </summary>
        /// <param name="ask">Вопросы и сообщения пользователю</param>
        /// <param name="login">Окно входа; null - входить только с данными из настроек</param>
        /// <returns>Главное окно (еще не показано) или null, если вход не состоялся</returns>
        public static FormMain Start(AskHandler ask, Func<bool> login)
        {
            ClientLogger.Info(string.Format("Запуск клиента, версия {0}", Application.ProductVersion));
            SmartClientSettings.Load();

            // старое поколение кода смотрит на свое состояние менеджера
            ObjectManager.StateChanged -= SyncObjectManagerState;
            // Removing before adding keeps a single subscription when Start runs more than once.
            // Removing a handler that was never added does nothing.
            ObjectManager.StateChanged += SyncObjectManagerState;

            if (!LogIn(ask, login))
            {
                ClientLogger.Info("Вход в систему не выполнен");
                return null;
            }
            // Set for both online and offline login.
            SmartClientSettings.Authorized = true;

            // These steps talk to the server, so they are skipped in offline mode.
            if (ObjectManager.IsOnline)
            {
                CommonUtils.CheckCacheActual();
                DateManager.UpdateCountPeriod();
            }
            Mapper.ClearProtocolsDirectory();
            return new FormMain();
        }

        /// <summary>
        /// Проверяет вход через web-сервис с пользователем и паролем из настроек. Окно входа
        /// показывается, когда в настройках нет пользователя, и после неудачной попытки.
        /// </summary>
        private static bool LogIn(AskHandler ask, Func<bool> login)
        {
            // With a saved user name, the first attempt uses the stored credentials without
            // showing the login window.
            bool showLogin = string.IsNullOrEmpty(SmartClientSettings.UserName);
            while (true)
            {
                // A null login callback, or a login window that returns false, ends the whole
                // start with false.
                if (showLogin && (login == null || !login()))
                    return false;
                // Every retry after the first attempt goes through the login window.
                showLogin = true;

                LoginResult result = LoginManager.TestConnection();
                if (result.WebServiceAccessible && result.SqlConnectResult == SqlConnectResult.Success)
                {
                    ObjectManager.State = ManagerState.Online;
                    return true;
                }
                // Wrong credentials never offer offline work; the user only gets the login window
                // again.
                if (result.SqlConnectResult == SqlConnectResult.LoginFailed)
                {
                    ask(string.Format("Неверное имя пользователя или пароль.\r\n{0}", result.SqlConnectErrorMessage),
                        MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    continue;
                }

                string message = result.WebServiceAccessible
                                     ? string.Format("Не удалось установить соединение с SQL-сервером.\r\n{0}", result.SqlConnectErrorMessage)
                                     : string.Format("Web-сервис недоступен.\r\n{0}", result.WebServiceAccessErrorMessage);
                if (!result.AllowOffline)
                {
                    ask(message, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    continue;
                }
                DialogResult answer = ask(message + "\r\n\r\nРаботать автономно с данными кэша?",
                                          MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (answer == DialogResult.Yes)
                {
                    ObjectManager.State = ManagerState.Offline;
                    return true;
                }
                // Answering No falls through to the next pass, which shows the login window again.
                if (answer == DialogResult.Cancel)
                    return false;
            }
        }

        private static void SyncObjectManagerState()
        {
            // The cast goes through int, so the two state enums must keep matching numeric values.
            PelneNo.ObjectManager.State = (ObjectManagerState)(int)ObjectManager.State;
        }

        private static DialogResult ShowMessage(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, "Вход в систему", buttons, icon);
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ClientLogger.Error("Необработанная ошибка", e.Exception);
            MessageBox.Show(e.Exception.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
