/*
 * Keeps the user's default personal account: the value passed as a parameter, the text shown in
 * the client, and a filter that limits the account dictionary to the accounts the service allowed.
 * The data comes as a string array from either the web service (GetFromWebService) or the cache
 * (LoadCached), and both paths go through InitAccount. SelectAccount and SetAccount change the
 * current account through the filtered dictionary. SaveToServer requests the service
 * asynchronously and blocks on a modal progress form while a background worker sends the old and
 * new values. The worker then drops the cache entry on success and raises Saved with the outcome.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.DocumentClasses;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Service;
using ObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;
using System.Collections.Generic;
using PelneNo.Services;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.PelneNo;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Класс предназначен для управления (доступа и модификации) данных о лицевом счете
    /// </summary>
    public class PersonalAccount : Interfaces.IManagableObject, ICacheable
    {
        /// <summary>
        /// Идентификатор для сохранения в кэше
        /// </summary>
        public const string ID = "defaultPA";
        /// <summary>
        /// Имя поля справочника с лицевыми счетами
        /// </summary>
        private const string m_accountField = "ACCOUNT";
        /// <summary>
        /// Имя поля справочника с лицевыми счетами (выводимая версия)
        /// </summary>
        private const string m_textField = "CACCOUNT";
        /// <summary>
        /// Значение лицевого счета, загруженное при старте
        /// </summary>
        private string m_loadedAccountValue = "";
        /// <summary>
        /// Значение лицевого счета, отображаемое в клиенте
        /// </summary>
        private string m_accountText = "";
        /// <summary>
        /// Значение лицевого счета, то, что было в списке
        /// </summary>
        private string m_accountValue = "";

        /// <summary>
        /// Строка фильтрации справочника лицевых счетов по доступным лицевым счетам
        /// </summary>
        private string m_accountsFilter = "";

        /// <summary>
        /// Modal progress window for saving; closed by Recieved on a service failure or by
        /// SavingAccountCompleted, and released in Dispose.
        /// </summary>
        private FormMessage m_progressForm;

        #region Свойства

        #region Поля

        /// <summary>
        /// Лицевой счет
        /// </summary>
        public string Account
        {
            // Display text, taken from the CACCOUNT column or from element 1 of the loaded data.
            get { return m_accountText; }
        }

        /// <summary>
        /// Значение для лицевого счета (тот код который будем передавать в параметр)
        /// </summary>
        public string AccountValue
        {
            get { return m_accountValue; }
        }

        #endregion

        #endregion

        /// <summary>
        /// Raised only from SavingAccountCompleted, with SuccessfulyDone or WithError; never raised
        /// when the service request itself fails.
        /// </summary>
        public event AsyncCompletedHandler Saved;

        private readonly bool m_forceDownload;
        private bool m_isCacheable = true;

        public PersonalAccount()
        {
            // Read once at construction; IsDownloadForced returns this value unchanged.
            m_forceDownload = SmartClientSettings.ForceComplexSettings;
        }


        /// <summary>
        /// Инициализация лицевого счета значениями полученными при старте приложения
        /// </summary>
        /// <param name="data"></param>
        private void InitAccount(string[] data)
        {
            if(data == null)
            {
                throw new ArgumentNullException("data", "Для инициализации счета по умолчанию передано значение data == null");
            }
            // Array layout: element 0 is the value, element 1 is the display text, and elements
            // from 2 onward are the allowed account values; an array shorter than 2 throws here.
            m_accountValue = data[0];
            m_accountText = data[1];
            // The value as loaded is kept apart so SavingAccount can send both the old and the new
            // value.
            m_loadedAccountValue = m_accountValue;
            m_accountsFilter = "";
            for (var i = 2; i < data.Length; i++)
            {
                // Example: data {"5","Acc","5","7"} builds "ACCOUNT = 5 OR ACCOUNT = 7 OR "; the
                // values are inserted without quotes.
                m_accountsFilter += String.Format("{0} = {1} OR ", m_accountField, data[i]);
            }
            if(!String.IsNullOrEmpty(m_accountsFilter))
            {
                // Cuts the trailing " OR " (4 characters), leaving "ACCOUNT = 5 OR ACCOUNT = 7".
                m_accountsFilter = m_accountsFilter.Substring(0, m_accountsFilter.Length - 4);
            }
            else
            {
                ClientLogger.Error(String.Format("Сервис не вернул ни одного значения {0} для фильтрации справочника лицевых счетов.", m_accountField));
                // With no allowed values, this condition cannot hold for any row, so the
                // dictionary shows no accounts instead of all of them.
                m_accountsFilter = String.Format("{0} = NULL AND {1} <> NULL", m_accountField, m_accountField);
            }
        }

        /// <summary>
        /// Возвращает заполненный и инициализированный справочник лицевых счетов
        /// </summary>
        private DocumentClasses.Dictionary GetAccountsDictionary(string additionalFilter)
        {
            // Declared outside the try so the catch can log the filter in use.
            var filter = "";
            try
            {
                // The display column comes first and the value column second; callers read
                // Values[0] as text and Values[1] as value.
                var dictionary = DocumentClasses.Dictionary.PrepareDictionary("DICTIONARY_PERSONAL_ACCOUNT", new[]{ m_textField, m_accountField});
                // A failed load returns null, just like an exception does; every caller treats
                // null as failure.
                if (dictionary.GetDictionaryWithProgress())
                {
                    filter = m_accountsFilter;

                    // соединим базовый фильтр и дополнительный 
                    if(!Misc.IsStringEmpty(additionalFilter))
                    {
                        // Example: the base filter plus "CACCOUNT = 'X'" gives "(ACCOUNT = 5 OR
                        // ACCOUNT = 7) AND (CACCOUNT = 'X')"; the parentheses keep the OR from
                        // absorbing the extra condition.
                        filter = String.Format("({0}) AND ({1})", filter, additionalFilter);
                    }

                    dictionary.CustomFilter = filter;
                    dictionary.Filtered = true;

                    return dictionary;
                }
                return null;
            }
            catch (Exception ex)
            {
                ClientLogger.Error(String.Format("Ошибка загрузки справочника лицевых счетов фильтр {0}. ", filter), ex);
            }
            return null;
        }

        /// <summary>
        /// Показывает список доступных лицевых счетов
        /// </summary>
        public bool SelectAccount()
        {
            var dictionary = GetAccountsDictionary("");
            if(dictionary == null)
            {
                MessageBox.Show("Ошибка открытия справочника лицевых счетов.", "Ошибка", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                return false;
            }

            dictionary.MarkerEnabled = false;

            dictionary.Show();
            // Null Values means nothing was chosen, so the current account stays as it was and
            // false is returned.
            if (dictionary.Values == null)
            {
                return false;
            }
            // The same index order as the dictionary's columns: text, then value.
            m_accountText = dictionary.Values[0];
            m_accountValue = dictionary.Values[1];
            return true;
        }

        /// <summary>
        /// Устанавливает новый лицевой счет, если операция прошла успешно, возвращает строку основного счета,
        /// если операция не удалась, возвращается пустая строка
        /// </summary>
        public string SetAccount(string newAccount)
        {
            // Empty input clears both the text and the value and reports "".
            if (Misc.IsStringEmpty(newAccount))
            {
                m_accountText = "";
                m_accountValue = "";
                return "";
            }

            // изменим базовый фильтр
            var dictionary = GetAccountsDictionary(String.Format("{0} = '{1}'", m_textField, newAccount.Trim().Replace("'", "''")));
            if (dictionary == null)
            {
                ClientLogger.Debug(
                    "Получен не инициализированный справочник. Невозможно задать новое значение лицевого счета. Возвращаем пустую строку");
                return "";
            }
            // When Prepare returns false, the user picks an account by hand; cancelling that
            // dialog yields "" and leaves the account unchanged.
            if (!dictionary.Prepare())
            {
                if (!SelectAccount()) return "";

                return Account;
            }
            // Prepare succeeded, so Values holds text then value, as in SelectAccount.
            m_accountText = dictionary.Values[0];
            m_accountValue = dictionary.Values[1];

            return Account;
        }

        /// <summary>
        /// Сохраняет значение изменения лицевого счета по умолчанию на сервере (запускает сервис).
        /// </summary>
        public void SaveToServer()
        {
            var serviceWrapper = new ServiceWrapper();
            serviceWrapper.ServiceReceived += Recieved;
            // If the request cannot start, no progress form appears and Saved is not raised.
            if (!serviceWrapper.GetServiceAsync(SmartClientSettings.ConnectionString)) return;

            m_progressForm = new FormMessage("Сохранение", "Сохранение лицевого счета по умолчанию");
            // ShowDialog blocks here until Recieved or SavingAccountCompleted closes the form.
            m_progressForm.ShowDialog();
        }

        private void Recieved(ServerGetResult result)
        {
            // On failure the form is closed so the ShowDialog call in SaveToServer returns; no
            // save happens and Saved is not raised.
            if (!result.S || result.Service == null)
            {
                if (m_progressForm != null && !m_progressForm.IsDisposed)
                {
                    m_progressForm.Close();
                    m_progressForm = null;
                }
                return;
            }
            // Runs SavingAccount in the background with the service as its argument, then
            // SavingAccountCompleted.
            Utils.StartToWork(SavingAccount, SavingAccountCompleted, result.Service);
        }

        private void SavingAccount(object sender, DoWorkEventArgs e)
        {
            try
            {
                var service = (SyroNix)e.Argument;
                // Passes the value loaded at start and the current value.
                var result = service.SetDefaultAccount(SmartClientSettings.ConnectionString, m_loadedAccountValue, m_accountValue);
                if (!result.S)
                {
                    ClientLogger.Error(String.Format("Ошибка на сервисе при сохранении лицевого счета по умолчанию. {0}", result.L));
                    // Keeps the failing service result in LoadResult.
                    LoadResult = result;
                    e.Result = false;
                    return;
                }
                // The saved value becomes the loaded one, so a repeated save sends it as the old
                // value.
                m_loadedAccountValue = m_accountValue;
                //Чистим кэш, чтобы при следующей загрузке приложения
                //объект заново скачивался с сервиса
                ObjectManager.DeleteFromCache(this);
                e.Result = true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при сохранении лицевого счета по умолчанию", ex);
                e.Result = false;
            }
        }

        private void SavingAccountCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (m_progressForm != null && !m_progressForm.IsDisposed)
            {
                m_progressForm.Close();
            }
            // SavingAccount sets a bool result on every path.
            var result = (bool)e.Result;
            if (result)
            {
                OnSaved(OperationResult.SuccessfulyDone);
                return;
            }
            OnSaved(OperationResult.WithError);
        }

        private void OnSaved(OperationResult result)
        {
            if (Saved != null)
            {
                Saved(this, result);
            }
        }
        #region I required realization

        #region Члены IManagableObject

        /// <summary>
        /// Cached data is a string array, the same shape that GetFromWebService places in D.
        /// </summary>
        public Type[] GetSerializeTypes()
        {
            return new[] { typeof(string[]) };
        }

        public string GetSaveId()
        {
            return ID;
        }

        public object LoadCached(object data)
        {
            ClientLogger.Debug("Пытаемся загрузить лицевой счет по умолчанию из кэша.");
            try
            {
                // Data that is not a string array becomes null; InitAccount then throws
                // ArgumentNullException, which is logged here, and null is returned.
                var result = data as string[];
                InitAccount(result);
                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при загрузке лицевого счета по умолчанию из кэша, возвращаем null.", ex);
            }
            return null;
        }

        #endregion

        #region Члены ILoadResult

        /// <summary>
        /// Результат запроса к сервису загрузки данных
        /// </summary>
        public ServerResult LoadResult { get; set; }

        #endregion
        #region Члены ICacheable
        /// <summary>
        /// Принудительно ли необходимо выполнять загрузку.
        /// </summary>
        public bool IsDownloadForced
        {
            get { return m_forceDownload; }
        }

        /// <summary>
        /// Необходимо ли осуществлять кэширование
        /// </summary>
        public bool IsCacheable
        {
            get { return m_isCacheable; }
            set { m_isCacheable = value; }
        }

        /// <summary>
        /// Загружает данные для класса управляемого объекта
        /// </summary>
        public ServerResult GetFromWebService(SyroNix service)
        {
            ClientLogger.Debug("Получаем значение лицевого счета по умолчанию через Web-сервис");
            try
            {
                var result = service.GetDefaultAccount(SmartClientSettings.ConnectionString);
                // A failed service result returns null, without touching the current account.
                if (!result.S)
                {
                    ClientLogger.Error(String.Format("Ошибка на сервисе при получении лицевого счета по умолчанию. {0}", result.L));
                    return null;
                }
                var baseResult = (ServerQueryResult) result;

                // D holds the array in the layout InitAccount expects; the returned result is what
                // goes into the cache.
                var data = baseResult.D as string[];
                InitAccount(data);

                baseResult.D = data;
                return baseResult;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка загрузки лицевого счета по умолчанию через Web-сервис", ex);
                // Unlike LoadCached, this path rethrows the error after logging it.
                throw;
            }
        }

        #endregion

        #endregion

        #region Члены IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disp)
        {
            // Only the progress form is released; there are no other resources.
            if (disp && m_progressForm != null && !m_progressForm.IsDisposed)
            {
                m_progressForm.Dispose();
            }
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
