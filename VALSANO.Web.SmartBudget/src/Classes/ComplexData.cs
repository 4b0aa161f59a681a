/*
 * Loads the complex's settings table, either from a cached DataSet or from the web service, and
 * keeps the result in static fields that every instance shares, so the last load wins for the
 * whole process. Both paths end in InitData. InitData takes the first table and reads the VALUE of
 * the row whose PROP_CODE is TITLE. It copies that value into the title and into
 * SmartClientSettings.ComplexName, then sets the loaded flag. Instances hold only per-call state:
 * the forced-download flag read at construction, the cacheable flag and LoadResult.
 */
using System;
using System.Data;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Данные о комплексе
    /// </summary>
    public class ComplexData : Interfaces.IManagableObject, ICacheable, IGetable, ILoadResult
    {
        /// <summary>
        /// Название комплекса
        /// </summary>
        private static string m_title = "";

        /// <summary>
        /// Код сценария загрузки
        /// </summary>
        public const string DATA_ID = "complexdata";

        /// <summary>
        /// Название комплекса
        /// </summary>
        public static string Title
        {
            // Empty until InitData succeeds. A later failed load does not reset it, so the
            // previous title stays.
            get { return m_title; }
        }

        /// <summary>
        /// Таблица настроек комплекса
        /// </summary>
        private static DataTable m_settingsTable;

        /// <summary>
        /// Таблица настроек комплекса
        /// </summary>
        public static DataTable SettingsTable
        {
            // Null until the first InitData call. It is assigned before the title lookup, so a set
            // without a TITLE row still replaces it.
            get { return m_settingsTable; }
        }

        /// <summary>
        /// Загружены ли данные?
        /// </summary>
        private static bool m_loaded;

        /// <summary>
        /// Загружены ли данные?
        /// </summary>
        public static bool Loaded
        {
            get
            {
                // True only after InitData finishes without an exception. GetFromWebService clears
                // it when it starts.
                return m_loaded;
            }
        }

        public ComplexData()
        {
            // Read once here, so changing the setting later does not affect an existing instance.
            m_isDownloadForced = SmartClientSettings.ForceComplexSettings;
        }

        /// <summary>
        /// Настраиваем данные
        /// </summary>
        private static void InitData(DataSet data)
        {
            try
            {
                m_settingsTable = data.Tables[0];
                // The filter keeps rows with PROP_CODE equal to TITLE and the first one is used.
                // If there are none, rows[0] throws and the catch below handles it.
                var rows = data.Tables[0].Select("PROP_CODE='TITLE'");
                m_title = rows[0]["VALUE"].ToString();

                // Publishes the title to the client settings so code outside this class can see
                // it.
                SmartClientSettings.ComplexName = m_title;

                // Set last, so an exception at any earlier step leaves the flag false.
                m_loaded = true;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка инициализации данных о комплексе", e);
                // The exception is not rethrown; callers learn of the failure only through Loaded.
                m_loaded = false;
            }
        }

        /// <summary>
        /// Загружать данные независимо от настроек
        /// </summary>
        private readonly bool m_isDownloadForced;

        /// <summary>
        /// Загружать данные независимо от настроек
        /// </summary>
        public bool IsDownloadForced
        {
            get
            {
                return m_isDownloadForced;
            }
        }


        #region ICacheable Members

        /// <summary>
        /// Можно ли кешировать объект?
        /// </summary>
        private bool m_isCacheable = true;

        /// <summary>
        /// Можно ли кешировать объект?
        /// </summary>
        public bool IsCacheable
        {
            get { return m_isCacheable; }
            set { m_isCacheable = value; }
        }

        #endregion

        #region IGetable Members

        /// <summary>
        /// Получение типов для десериализации
        /// </summary>
        public Type[] GetSerializeTypes()
        {
            // The cache deserializes the stored object as a DataSet, which LoadCached then casts
            // back.
            return new[] { typeof(DataSet) };
        }

        /// <summary>
        /// Имя объекта при сохранении
        /// </summary>
        public string GetSaveId()
        {
            // Key under which the cache stores this object; it is the same as DATA_ID.
            return DATA_ID;
        }

        /// <summary>
        /// Загрузка из кеша
        /// </summary>
        public object LoadCached(object data)
        {
            ClientLogger.Debug("Пытаемся загрузить данные о комплексе из кэша.");
            try
            {
                // A non-DataSet object makes the cast throw, which is caught below and gives null.
                // A null passes the cast and is handled on the next line.
                var d = (DataSet)data;
                if (d == null)
                {
                    ClientLogger.Error("Ошибка загрузки данных о комплексе из кэша");
                    m_loaded = false;
                    return null;
                }

                // InitData overwrites this: the flag stays true only if parsing succeeds. The
                // DataSet is returned either way.
                m_loaded = true;
                InitData(d);
                ClientLogger.Debug("Данные комплекса загружены из кэша.");

                return d;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка при загрузке данных комплекса из кэша, возвращаем null.", e);
            }
            // Reached only through the catch; m_loaded keeps whatever value it had before the
            // exception.
            return null;
        }

        /// <summary>
        /// Результат загрузки данных
        /// </summary>
        public ServerResult LoadResult { get; set; }

        /// <summary>
        /// Получение данных из веб-сервиса
        /// </summary>
        public ServerResult GetFromWebService(SyroNix service)
        {
            ClientLogger.Debug("Получение данных о комплексе через Web-сервис");
            try
            {
                // Cleared first, so failing at any later step leaves Loaded false.
                m_loaded = false;
                var sR = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                // A failed service lookup is returned as it is, and LoadResult is not touched.
                if (!sR.S)
                    return sR;

                // вызов метода на сервисе
                var res = sR.Service.GetComplexData(SmartClientSettings.ConnectionString);
                // S is used as the success flag and L as the message text to log.
                if (!res.S)
                {
                    ClientLogger.Error(String.Format(
                            "Ошибка на сервисе, при загрузке данных о комплексе. {0}",
                            res.L));
                    // On a service-side error the caller gets null and must read the details from
                    // LoadResult.
                    LoadResult = res;
                    return null;
                }

                // распаковка данных
                var tmd = Misc.UnPackData<DataSet>(res.D as byte[]);
                if (tmd == null)
                {
                    ClientLogger.Error("Ошибка загрузки данных о комплексе. Пустой dataset.");
                    // Marks the result as failed. The method still returns null, and LoadResult is
                    // not assigned on this path.
                    res.S = false;
                    return null;
                }

                // Replaces the packed bytes with the unpacked DataSet, so the caller receives
                // ready data.
                res.D = tmd;
                // A parse failure inside InitData does not change the return value: res is still
                // returned with its success flag unchanged.
                InitData(tmd);

                return res;
            }
            catch (Exception e)
            {
                ClientLogger.Error("Ошибка получения данных о комплексе", e);
                // Unlike the other failures this one is rethrown, and m_loaded stays false.
                throw;
            }
        }

        #endregion
    }
}
