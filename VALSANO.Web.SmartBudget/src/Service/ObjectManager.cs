using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.Interfaces;
using IManagableObject = VALSANO.Web.SmartBudget.Interfaces.IManagableObject;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.PelneNo;
using PelneNo.Services;
using PelneNo;

namespace VALSANO.Web.SmartBudget.Service
{
    /// <summary>
    /// Chooses between cache, web service and in-memory data for one object, based on the
    /// interfaces that object implements and the shared online/offline state.
    /// </summary>
    public sealed class ObjectManager : IDisposable
    {
        private readonly ICacheable m_cacheable;
        private readonly IGetable m_getable;
        private readonly IMemoryData m_memData;
        private FormMessage m_formMessage;
        private readonly ILoadResult m_managed;

        private bool m_forceDownload;

        public ILoadResult Managed
        {
            get { return m_managed; }
        }

        /// <summary>
        /// Принудительная загрузка объекта с сервиса без использования кэша.
        /// Устанавливается только для объектов, которые можно получить с сервиса
        /// </summary>
        /// <value><c>true</c> if [force download]; otherwise, <c>false</c>.</value>
        /// 
        public bool ForceDownload
        {
            get { return IsDownloadForced(); }
            // Forcing a download only sticks when the object can be fetched from the service;
            // without IGetable the flag stays false.
            set { m_forceDownload = value && m_getable != null; }
        }

        private bool m_allowCache = true;
        /// <summary>
        ///     Можно ли использовать при загрузке кэшеированые данные
        /// </summary>
        /// <value><c>true</c> if [allow cache]; otherwise, <c>false</c>.</value>
        /// 
        public bool AllowCache
        {
            get { return m_allowCache; }
            set { m_allowCache = value; }
        }

        /// <summary>
        /// Static, so every manager in the process shares a single network state.
        /// </summary>
        private static ManagerState m_state = ManagerState.None;
        /// <summary>
        ///     Состояние сетевого взаимодействия
        /// </summary>
        public static ManagerState State
        {
            get { return m_state; }
            // Setting the state raises StateChanged even when the value has not changed.
            set
            {
                m_state = value;
                OnStateChanged();
            }
        }

        /// <summary>
        /// Работаем онлайн
        /// </summary>
        /// <value><c>true</c> if this instance is in online; otherwise, <c>false</c>.</value>
        /// 
        public static bool IsOnline
        {
            get { return m_state == ManagerState.Online; }
        }

        /// <summary>
        /// Работаем оффлайн
        /// </summary>
        /// <value><c>true</c> if this instance is in offline; otherwise, <c>false</c>.</value>
        /// 
        public static bool IsOffline
        {
            get { return m_state == ManagerState.Offline; }
        }

        /// <summary>
        /// Состояние когда нет соединения по каким либо причинам
        /// </summary>
        /// <value><c>true</c> if this is in disconnected state; otherwise, <c>false</c>.</value>
        /// 
        public static bool IsDisconnected
        {
            get { return m_state == ManagerState.Disconnected; }
        }

        /// <summary>
        /// Указывает выполняется ли переключение online/offline в данный момент
        /// </summary>
        /// <value><c>true</c> if switch online; otherwise, <c>false</c>.</value>
        /// 
        public static bool SwitchOnline { get; set; }

        /// <summary>
        /// Показывать ли процесс загрузки данных
        /// </summary>
        /// <value><c>true</c> if [show progress]; otherwise, <c>false</c>.</value>
        /// 
        public bool ShowProgress { get; set; }

        /// <summary>
        /// Событие смены состояния online/offline
        /// </summary>
        public static event StateChangedHandler StateChanged;

        /// <summary>
        /// Событие срабатывающее после загрузки данных
        /// </summary>
        public event LoadedHandler Loaded;

        /// <summary>
        /// The object must implement at least one of ICacheable, IGetable, IParted or IMemoryData,
        /// otherwise no loading path exists and construction fails.
        /// </summary>
        private ObjectManager(ILoadResult obj)
        {
            if (obj == null) throw new ArgumentNullException("obj", "Невозможно получить неинициализированный объект.");

            m_cacheable = obj as ICacheable;
            m_getable = obj as IGetable;
            m_memData = obj as IMemoryData;
            if (m_cacheable == null && m_getable == null && !(obj is IParted) && m_memData == null)
                throw new ArgumentException("Объект не поддерживает ни один из требуемых интерфейсов", "obj");

            m_managed = obj;
        }

        /// <summary>
        /// Either the object's own IsDownloadForced or the manager's flag is enough to bypass the
        /// cache.
        /// </summary>
        private bool IsDownloadForced()
        {
            bool forced = false;
            if (Managed is IManagableObject)
                forced = ((IManagableObject) Managed).IsDownloadForced;
            return forced || m_forceDownload;
        }

        /// <summary>
        ///     Создает менеджер для заданного объекта и, если данные нужно загружать с сервиса, запрашивает подключение к нему.
        /// </summary>
        /// <param name="obj">Объект, который хотим загрузить</param>
        /// <returns>Менеджер, готовый к загрузке, или null если подключение к сервису не подтверждено</returns>
        public static ObjectManager PrepareManager(ILoadResult obj)
        {
            ObjectManager manager = new ObjectManager(obj);

            // A connection is only requested when the data is not already in memory, the client is
            // not offline, and the cache cannot be used. Disconnected and None still count as "not
            // offline" here.
            bool needConnect = (manager.m_memData == null) && !IsOffline && (manager.IsDownloadForced() || !IsCached(obj));
            if (needConnect && !ServiceWrapper.ConfirmServiceConnect())
                return null;

            return manager;
        }

        /// <summary>
        /// Определяет закэширован ли объект. Объект не обязан поддерживать ICacheable. Для IParted требуется
        /// чтобы все объекты поддерживали ICacheable и были закэшированы
        /// </summary>
        public static bool IsCached(object obj)
        {
            bool isCached = false;
            IParted parted = obj as IParted;
            if (parted != null)
            {
                foreach (ILoadResult part in parted.Parts)
                    if (!IsCached(part)) return false;

                isCached = true;
            }

            ICacheable cacheableObject = obj as ICacheable;
            if (cacheableObject == null) return isCached;

            string path = Mapper.GetObjectPath(cacheableObject);
            if (!Misc.IsStringEmpty(path))
                return File.Exists(path);
            return false;
        }

        /// <summary>
        ///     Загружает кэшеированые данные для объекта
        /// </summary>
        /// <param name="cacheable">Объект для которого нужно загрузить кэшеированные данные</param>
        /// <param name="path">Путь к файлу с кэшеированными данными</param>
        /// <returns>Загруженные из кэша данные объекта, или (null), если объект не задан или данные не удалось загрузить.</returns>
        /// 
        public static object LoadCached(ICacheable cacheable, string path)
        {
            if (cacheable == null) return null;
            ClientLogger.Debug(string.Format("Загружаем объект [{0}] из кэша", path));

            if (Misc.IsStringEmpty(path))
                return ServiceWrapper.GetResultObject(null, false, "Объект не найден в кэше",
                                                      "Объект не найден в кэше");

            Type[] types = cacheable.GetSerializeTypes();
            foreach (Type type in types)
            {
                object cachedObject;
                try
                {
                    cachedObject = ObjectSerializer.Deserialize(path, type);
                }
                catch
                {
                    continue;
                }

                try
                {
                    return cacheable.LoadCached(cachedObject);
                }
                catch (Exception ex)
                {
                    ClientLogger.Error("Ошибка загрузки объекта. ", ex);
                    return null;
                }
            }

            // Reached when no type deserialized, including when GetSerializeTypes returns an empty
            // array.
            throw new SerializationException("Ни один из возможных типов десериализации не подошел");
        }

        /// <summary>
        /// Для обратной совместимости.
        /// </summary>
        public static object LoadCached(ICacheable cacheable)
        {
            if (cacheable == null) return null;
            return LoadCached(cacheable, Mapper.GetObjectPath(cacheable));
        }

        private ServerResult LoadCached()
        {
            object obj = LoadCached(m_cacheable);
            return ServiceWrapper.GetResultObject(obj, obj != null);
        }

        private ServerResult LoadFromService()
        {
            ServerGetResult getRes = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
            if (getRes.S == false) return getRes;

            return m_getable.GetFromWebService(getRes.Service);
        }

        /// <summary>
        /// Loads the parts in order and returns the LoadResult of the last part attempted. The loop
        /// stops after the first part that yields null data, and returns null if any part's
        /// connection is declined.
        /// </summary>
        private static ServerResult LoadParted(IParted parted)
        {
            ServerResult result = null;
            foreach (ILoadResult physicalObj in parted.Parts)
            {
                ObjectManager manager = PrepareManager(physicalObj);
                if (manager == null)
                    return null;

                object obj = manager.Load();
                result = physicalObj.LoadResult;

                if (obj == null) break;
            }
            return result;
        }

        private bool IsCacheable()
        {
            return AllowCache && IsCacheable(m_cacheable);
        }

        /// <summary>
        /// Objects that are not ICacheable are never cacheable. An IManagableObject can
        /// additionally opt out through IsCacheable.
        /// </summary>
        private static bool IsCacheable(object obj)
        {
            IManagableObject managable = obj as IManagableObject;
            bool stat = obj is ICacheable;
            if (stat && managable != null) stat = managable.IsCacheable;
            return stat;
        }

        /// <summary>
        ///     Загружает данные либо с локального ресурса, либо с сервиса, в зависимости от состояния сетевого соединения
        /// </summary>
        /// <returns>
        ///     Загружанные данные. Тип данных зависит от загружанного объекта. Смотрите события <c>Loaded</c> и
        ///     <c>LoadResult</c>
        /// </returns>
        /// 
        public object Load()
        {
            try
            {
                object retValue = null;

                IParted parted = m_managed as IParted;

                if (parted != null)
                {
                    parted.LoadResult = LoadParted(parted);
                    if (parted.LoadResult == null || parted.LoadResult.S == false) return null;
                    retValue = ((ServerQueryResult) parted.LoadResult).D;
                }

                // This return overrides any value already produced by the parted branch.
                if (m_memData != null)  // если объект уже загружен в память, то не загружаем его в кэш или с сервиса
                    return m_memData.Load();

                // если нам не hаставлено "обновлять всегда" и можно пользоваться кэшем и объект закэширован то используем кэш
                if (!IsDownloadForced() && IsCacheable() && IsCached(m_managed))
                {
                    ClientLogger.Debug("Загружаем объект из кэша");
                    m_cacheable.LoadResult = LoadCached();

                    if (m_cacheable.LoadResult.S)
                        return ((ServerQueryResult) m_cacheable.LoadResult).D;
                    return null;
                }

                // если объект можно загружать с сервиса и мы не в оффлайне
                if (m_getable != null && !IsOffline)
                {
                    ClientLogger.Debug("Загружаем объект с сервиса");
                    m_getable.LoadResult = LoadFromService();
                    if (m_getable.LoadResult.S == false)
                    {
                        ClientLogger.Error(string.Format("Ошибка загрузки данных с сервиса. {0}",
                            m_getable.LoadResult.L));
                        return null;
                    }

                    if (m_getable.LoadResult.S == false) return null;

                    ServerQueryResult result = m_getable.LoadResult as ServerQueryResult;
                    if (result == null) return null;

                    // Only non-null results are written to the cache, so an empty response does
                    // not replace an existing cache file.
                    if (IsCacheable() && result.D != null)
                    {
                        string path = Mapper.GetObjectPath(m_cacheable);
                        ObjectSerializer.Serialize(path, result.D);
                    }

                    return result.D;
                }
                else
                    return retValue;
            }
            catch (Exception ex)
            {
                // Stores the error in LoadResult for the caller before rethrowing, so the failure
                // is visible both ways.
                if (m_managed != null)
                    m_managed.LoadResult = ServiceWrapper.GetResultObject(null, ex);

                throw;
            }
        }

        /// <summary>
        /// Runs on the background thread. Exceptions are logged and turned into a null result, so
        /// Loaded still fires with null.
        /// </summary>
        private void LoadDoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = Load();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка загрузки объекта в фоне.", ex);
                e.Result = null;
            }
        }

        private void LoadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A cancelled load never raises Loaded.
            if (e.Cancelled) return;

            OnLoaded(e.Result);
        }

        /// <summary>
        /// Запускает загрузку данных в фоне. По завершении срабатывает событие <c>Loaded</c>
        /// </summary>
        /// <returns>Фоновый обработчик, выполняющий загрузку</returns>
        /// 
        public BackgroundWorker LoadAsync()
        {
            return Utils.StartToWork(LoadDoWork, LoadCompleted, null);
        }

        /// <summary>
        ///     Загружает данные объекта с показом сообщения процесса загрузки
        /// </summary>
        public void LoadWithProgress()
        {
            LoadWithProgress("Получение данных...");
        }

        /// <summary>
        ///     Загружает данные объекта с показом сообщения процесса загрузки
        /// </summary>
        /// <param name="message">Сообщение, показываемое во время загрузки данных</param>
        public void LoadWithProgress(string message)
        {
            m_formMessage = new FormMessage("Пожалуйста подождите", message);

            // The handler is never unsubscribed, so each call adds another CloseProgress to
            // Loaded.
            Loaded += CloseProgress;
            LoadAsync();
            m_formMessage.ShowDialog();
        }

        private void CloseProgress(ILoadResult managable, object data)
        {
            if (m_formMessage == null || m_formMessage.IsDisposed) return;

            m_formMessage.Hide();
            m_formMessage.Close();
            m_formMessage.Dispose();
        }

        private void OnLoaded(object data)
        {
            if (Loaded != null)
                Loaded(m_managed, data);
        }

        private static void OnStateChanged()
        {
            if (StateChanged != null)
                StateChanged();
        }

        /// <summary>
        /// Удаление объекта из кэша
        /// </summary>
        /// <param name="obj">Объект, который нужно удалить</param>
        /// <returns><c>true</c> если объект удален из кэша, иначе <c>false</c></returns>
        /// 
        public static bool DeleteFromCache(ICacheable obj)
        {
            string path = Mapper.GetObjectPath(obj);
            if (!File.Exists(path))
            {
                ClientLogger.Error(string.Format("Невозможно удалить объект из кэша. [{0}]", path));
                return false;
            }

            try
            {
                File.Delete(path);
                return true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка удаления объекта из кэша", ex);
            }
            return false;

        }

        /// <summary>
        ///     Сохраняет данные для заданного объекта соместо кэша для последующей загрузки.
        /// </summary>
        /// <param name="obj">Объект ICacheable для которого сохраняется кэш.</param>
        /// <param name="data">Данные, которые нужно сохранить в кэше.</param>
        /// <returns>
        ///     <c>true</c> если данные сохранены в кэш, иначе <c>false</c> .
        /// </returns>
        public static bool SaveAsObjectCache(ICacheable obj, object data)
        {
            if (!IsCacheable(obj))
                return false;

            string path = Mapper.GetObjectPath(obj);
            if (Misc.IsStringEmpty(path))
            {
                ClientLogger.Error("Невозможно сохранить объект в кэш с пустым путем сохранения");
                return false;
            }

            try
            {
                ObjectSerializer.Serialize(path, data);
                return true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка сохранения объекта в кэш", ex);
            }
            return false;
        }

        #region Члены IDisposable

        public void Dispose()
        {
            if (m_formMessage != null && !m_formMessage.IsDisposed)
                m_formMessage.Dispose();

            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
