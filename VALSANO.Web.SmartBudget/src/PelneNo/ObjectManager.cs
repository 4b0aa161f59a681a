/*
 * Loads a managed object either from a local file cache or from a web service, and reports the
 * loaded data (or null on failure) through the ObjectRecieved event. Instances come only from
 * PrepareManager, which first confirms the service connection whenever the object will need
 * downloading and the state is not Offline. GetManagedAsync picks the cache or the service and
 * hands the load to Utils.StartToWork, optionally showing a modal progress form that the
 * completion handlers close; GetManagedObject runs the same steps synchronously and returns the
 * object. Data loaded from the service is written back to the cache, or the stale cache file is
 * deleted when the object is not cacheable. The Online/Offline state is static and shared by every
 * manager, and errors are logged and stored in ManagerParams.Result.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Forms;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// Менеджер для работы с кэшем и получением данных с сервера
    /// </summary>
    public sealed class ObjectManager
    {
        #region События
        /// <summary>
        /// Событие привязки объекта к данному менеджеру.
        /// </summary>
        public event ObjectLoadedHandler ObjectRecieved;
        /// <summary>
        /// Событие изменения состояния онлайн/оффлайн.
        /// </summary>
        public static event StateChangedHandler StateChanged;

        /// <summary>
        /// The managed object goes in as the first argument. On the service path, null data means
        /// the load failed and the reason is in ManagerParams.Result.
        /// </summary>
        private void OnObjectRecieved(object data)
        {
            if (ObjectRecieved != null)
                ObjectRecieved(this.ManagedObject, data);
        }
        private static void OnStateChanged()
        {
            if (StateChanged != null)
                StateChanged();
        }

        #endregion
        #region Union приватные

        /// <summary>
        /// Менеджер. Закрытый конструктор
        /// </summary>
        /// <param name="managableObject"></param>
        private ObjectManager(IManagableObject managableObject)
        {
            // The field is readonly, so a manager stays bound to the single object it was prepared
            // for.
            m_managedObject = managableObject;
        }

        /// <summary>
        /// Закэширован ли указанный IManagableObject объект
        /// </summary>
        /// <param name="managableObject"></param>
        /// <returns></returns>
        private static bool IsCached(IManagableObject managableObject)
        {
            // A self-cacheable object decides for itself whether it is cached. Any other object
            // counts as cached only when the file named by ManagerParams.fileName exists, so an
            // empty fileName gives false.
            if (managableObject is ISelfCacheable)
            {
                ISelfCacheable selfCacheable = managableObject as ISelfCacheable;
                return selfCacheable.IsCached();
            }
            else
                return File.Exists(managableObject.ManagerParams.fileName);
        }

        /// <summary>
        /// This uses the same dispatch as IsCached: a self-cacheable object answers itself, and any
        /// other object uses the isDownloadForced field.
        /// </summary>
        private static bool IsForceDownload(IManagableObject managableObject)
        {
            if (managableObject is ISelfCacheable)
            {
                ISelfCacheable selfCacheable = managableObject as ISelfCacheable;
                return selfCacheable.IsForceDownload();
            }
            else
                return managableObject.ManagerParams.isDownloadForced;
        }
        #endregion
        #region Свойства

        /// <summary>
        /// Управлемый объект.
        /// </summary>
        public IManagableObject ManagedObject
        {
            get { return m_managedObject; }
        }

        /// <summary>
        /// Состояние регламентируемое менеджером.
        /// </summary>
        static public ObjectManagerState State
        {
            // Every assignment raises StateChanged, even when the new value equals the old one.
            set { m_state = value; OnStateChanged();}
            get { return m_state; }
        }
        /// <summary>
        /// Флаг того что состояние менеджера - Online.
        /// </summary>
        static public bool IsOnline
        {
            get
            {
                // State starts as None, so IsOnline, IsOffline and IsDisconnected all stay false
                // until State is assigned.
                return State == ObjectManagerState.Online;
            }
        }
        /// <summary>
        /// Флаг того что состояние менеджера - Offline.
        /// </summary>
        static public bool IsOffline
        {
            get
            {
                return State == ObjectManagerState.Offline;
            }
        }
        /// <summary>
        /// Флаг того что состояние менеджера - Disconnected.
        /// </summary>
        static public bool IsDisconnected
        {
            get
            {
                return State == ObjectManagerState.Disconnected;
            }
        }
        /// <summary>
        /// Свойство не обновлять данные в кэше.
        /// </summary>
        static public bool SwitchOnline
        {
            get { return m_switchOnline; }
            set { m_switchOnline = value; }
        }

        /// <summary>
        /// Флаг-свойство показа сообщения о прогрессе.
        /// </summary>
        public bool ShowProgress
        {
            get { return m_showProgress; }
            set { m_showProgress = value; }
        }

        #endregion
        #region Открытые методы

        /// <summary>
        /// Фабричный метод.
        /// </summary>
        /// <param name="managableObject"></param>
        /// <returns></returns>
        public static ObjectManager PrepareManager(IManagableObject managableObject)
        {
            if (managableObject == null)
            {
                ClientLogger.Error("Не указан объект для инициализации ObjectManager.");
                throw new ArgumentNullException("managableObject", "Не указан объект для инициализации");
            }
            
            // В случае если Manager Онлайн и объект для загрузки не закэширован или должен обновиться - проверить сервис
            if (!IsOffline && (!IsCached(managableObject) || IsForceDownload(managableObject)))
            {
                    // A failed confirmation returns null instead of a manager, so callers must
                    // check the result. Because only Offline skips this check, the None and
                    // Disconnected states still contact the service.
                    if (!ServiceWrapper.ConfirmServiceConnect())
                        return null;
            }

            return new ObjectManager(managableObject);
        }
        /// <summary>
        /// Получение объекта из веб-службы или из кэша.
        /// </summary>
        public void GetManagedAsync()
        {
            // The cache is used only when a copy exists and isCacheable is set. Offline overrides
            // a forced download: a cached, forced object loads from the cache when offline but
            // from the service when online.
            if (IsCached(m_managedObject) && m_managedObject.ManagerParams.isCacheable)
            {
                if (!IsForceDownload(m_managedObject) || IsOffline)//из кэша
                {
                    // The work is started before the modal dialog opens, so that LoadingCompleted
                    // has a form to close.
                    Utils.StartToWork(LoadingFromCache, LoadingCompleted, null);
                    if (m_showProgress)
                    {
                        m_formMessage = new FormMessage("Пожалуйста подождите", "Загрузка данных из кэша...");
                        m_formMessage.ShowDialog();
                    }
                    // Returning here keeps the service path below from also running.
                    return;
                }
            }

            // Each call creates a new wrapper and subscribes ServiceRecieved to it. The progress
            // dialog opens only when GetServiceAsync reports that the request started.
            ServiceWrapper serviceLoader = new ServiceWrapper();
            serviceLoader.ServiceReceived += ServiceRecieved;
            if (serviceLoader.GetServiceAsync(SmartClientSettings.ConnectionString)
                && m_showProgress)
            {
                m_formMessage = new FormMessage("Пожалуйста подождите", "Подключение к Web-сервису...");
                m_formMessage.ShowDialog();
            }
        }
        /// <summary>
        /// Достать управляемый объект асинхронно.
        /// </summary>
        /// <param name="showProg">Флаг-свойство показа сообщения о прогрессе.</param>
        public void GetManagedAsync(bool showProg)
        {
            ShowProgress = showProg;
            GetManagedAsync();
        }

        #region Асинхронная загрузка через сервис
        /// <summary>
        /// On a failed or empty connection, the result is stored, the progress form is closed, and
        /// ObjectRecieved fires with null without starting any work. On success, the service object
        /// becomes the worker argument that LoadingFromService reads.
        /// </summary>
        private void ServiceRecieved(ServerGetResult result)
        {
            if (!result.Success || result.Service == null)
            {
                m_managedObject.ManagerParams.Result = result;
                if (m_formMessage != null && !m_formMessage.IsDisposed)
                {
                    m_formMessage.Close();
                    m_formMessage = null;
                }

                OnObjectRecieved(null);
                return;
            }

            if (m_formMessage != null && !m_formMessage.IsDisposed)
            {
                // An empty ProgressMessage falls back to the default text.
                if (Misc.IsStringEmpty(m_managedObject.ManagerParams.ProgressMessage))
                    m_formMessage.Message = "Получение данных...";
                else
                    m_formMessage.Message = m_managedObject.ManagerParams.ProgressMessage;
            }

            Utils.StartToWork(LoadingFromService, LoadingCompleted, result.Service);
        }

        #endregion
        #region Асинхронный вид работы с кэшом
        /// <summary>
        /// A failure to read the cache is logged and turned into a null result, so LoadingCompleted
        /// still raises ObjectRecieved.
        /// </summary>
        void LoadingFromCache(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = m_managedObject.GetFromFileCache();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка загрузки объекта из кэша", ex);
                e.Result = null;
            }
        }
        /// <summary>
        /// This completion handler is shared by the cache and service paths. It closes the form and
        /// clears the field before notifying subscribers.
        /// </summary>
        void LoadingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (m_formMessage != null && !m_formMessage.IsDisposed)
            {
                m_formMessage.Close();
                m_formMessage = null;
            }
            OnObjectRecieved(e.Result);
        }
        #endregion

        #region Через службу
        /// <summary>
        /// This uses the cache conditions without the offline override. A forced download returns
        /// null here even when offline, and GetManagedObject then reports that the object cannot be
        /// obtained offline.
        /// </summary>
        private object GetObjectFromCache()
        {
            if (IsCached(m_managedObject)
                && m_managedObject.ManagerParams.isCacheable
                && !IsForceDownload(m_managedObject))
            {
                // из кэша
                return m_managedObject.GetFromFileCache();
            }
            return null;
        }
        private object GetObjectFromService(SyroNix service)
        {
            // с сервера
            object obj = m_managedObject.GetFromWebService(service);
            // A null from the service skips both the caching and the deletion of the cache file.
            if (obj == null)
                return null;

            if (!m_managedObject.ManagerParams.isCacheable)
            {
                // For a non-cacheable object, any old cache file is removed so that a later
                // IsCached check on the file does not find outdated data.
                if (!Misc.IsStringEmpty(m_managedObject.ManagerParams.fileName)
                    && File.Exists(m_managedObject.ManagerParams.fileName))
                    File.Delete(m_managedObject.ManagerParams.fileName);

                return obj;
            }

            // Сохранение в кэше
            ISelfCacheable selfCacheable = m_managedObject as ISelfCacheable;
            if (selfCacheable != null)
            {
                // SaveToCache receives no argument, so a self-cacheable object saves from its own
                // state rather than from obj.
                selfCacheable.SaveToCache();
            }
            else
            {
                string dir = Path.GetDirectoryName(m_managedObject.ManagerParams.fileName);
                // The target directory is created first so that serialization can write the file.
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);

                ObjectSerializer.Serialize(m_managedObject.ManagerParams.fileName, obj);
            }
            return obj;
        }
        private void LoadingFromService(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The "as" cast yields null when the worker argument is not a SyroNix.
                e.Result = GetObjectFromService(e.Argument as SyroNix);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка асинхронной загрузки объекта через сервис", ex);
                // The exception is recorded in Result when possible. The null result makes
                // LoadingCompleted raise ObjectRecieved(null).
                if (ManagedObject != null && ManagedObject.ManagerParams != null)
                    ManagedObject.ManagerParams.Result = ServiceWrapper.GetResultObject(null, ex);
                
                e.Result = null;
            }
        }
        /// <summary>
        /// Отличие синхронной и асинхронной загрузки состоит в том что синхронная не показывает прогрессбар.
        /// </summary>
        /// <returns></returns>
        public object GetManagedObject()
        {
            // The steps run in order: a usable cache, then an offline refusal, then a service
            // connection, then a download that also refreshes the cache.
            try
            {
                object obj = GetObjectFromCache();
                if (obj != null)
                    return obj;

                if (IsOffline)
                {
                    m_managedObject.ManagerParams.Result
                        = ServiceWrapper.GetResultObject(null, false, "Невозможно получение объекта в автономном режиме", "Невозможно получение объекта в автономном режиме");
                    return null;
                }

                ServerGetResult service = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

                // The connection result is stored even on success, so Result reflects the latest
                // attempt. It is overwritten later only if an exception occurs.
                if (ManagedObject != null && ManagedObject.ManagerParams != null)
                    ManagedObject.ManagerParams.Result = service;

                if (service == null || !service.Success)
                    return null;

                return GetObjectFromService(service.Service);
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка загрузки объекта через сервис", e);
                if (ManagedObject != null && ManagedObject.ManagerParams != null)
                    ManagedObject.ManagerParams.Result = ServiceWrapper.GetResultObject(null, e);

                return null;
            }
        }
        #endregion

        /// <summary>
        /// The start methods set this field, and the completion handlers close it and reset it to
        /// null.
        /// </summary>
        private FormMessage m_formMessage;
        private readonly IManagableObject m_managedObject;
        /// <summary>
        /// This is shared by all managers. Its initial value None is treated as not offline.
        /// </summary>
        private static ObjectManagerState m_state = ObjectManagerState.None;
        private static bool m_switchOnline;
        private bool m_showProgress;

        /// <summary>
        /// Получить объект с прогрессом.
        /// </summary>
        public void GetManagedWithProgress()
        {
            // The form is created here rather than in GetManagedAsync. m_showProgress is cleared
            // for the call so that no second dialog opens, and it is restored in finally even if
            // the call throws.
            m_formMessage = new FormMessage("Пожалуйста подождите", "Получение данных...");
            ObjectRecieved += CloseProgress;
            bool showProg = m_showProgress;
            m_showProgress = false;
            try { GetManagedAsync(); }
            finally { m_showProgress = showProg; }
            // The dialog opens after the load has started, and it is closed by the completion
            // handlers or by CloseProgress.
            m_formMessage.ShowDialog();
        }
        private void CloseProgress(IManagableObject managable, object data)
        {
            // The IsDisposed check avoids closing a form that is already closed.
            if (m_formMessage != null && !m_formMessage.IsDisposed)
                m_formMessage.Close();
        }
        #endregion
    }
}
