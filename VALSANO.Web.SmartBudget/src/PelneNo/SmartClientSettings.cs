/*
 * Holds the smart client's settings in static state, read from and written back to the application
 * configuration through ComplexConfiguration. Load reads the typed settings section and the
 * "default" connection string entry into fields, then builds ConnectionString once; afterwards
 * each setter of a SQL-related value rebuilds ConnectionString from all current fields. Save
 * copies the properties back into the settings section. When fullSave is set it also records the
 * current connection profile. It then encrypts the connection strings section with the custom
 * provider and writes the file. Save does its work at most once per process, guarded by a lock and
 * a flag.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// Настроечные свойства Smart-клиента. Сохраняются в app.config.
    /// </summary>
    public static class SmartClientSettings
    {
        private const string SMART_SECT_NAME = "SmartBudgetSettings";
        private const string CRYPT_PARAMS_SECTION_NAME = "configProtectedData";
        private const string CUSTOM_PROTECTION_PROVIDER = "MyProtectionProvider";
        private static string m_complexName;
        /// <summary>
        /// Set after the first Save attempt, even when that attempt failed. Nothing shown resets
        /// it, so every later Save call returns at once.
        /// </summary>
        private static bool m_configSaved;
        /// <summary>
        /// Assigned in the static constructor, which is why it cannot be initialised inline and
        /// still be readonly here; Save locks on it.
        /// </summary>
        private static readonly object m_saveLocker;
        private static string m_userName;
        private static ComplexConfiguration m_config;
        private static string m_password;
        private static string m_appServer;
        private static string m_sqlServer;
        private static string m_dataBase;
        private static bool m_isPoolingEnabled;
        private static int m_connectionTimeout;

        public static bool Authorized { get; set; }

        public static string ComplexName
        {
            get { return m_complexName; }
            set
            {
                m_complexName = value;
                BuildConnectionString();
            }
        }

        public static ComplexConfiguration Configuration
        {
            get { return m_config; }
        }

        public static string UserName
        {
            get { return m_userName; }
            set
            {
                m_userName = value;
                BuildConnectionString();
            }
        }

        public static string Password
        {
            get { return m_password; }
            set
            {
                m_password = value;
                BuildConnectionString();
            }
        }

        /// <summary>
        /// AppServer is not part of the SQL connection string, so unlike the neighbouring setters
        /// it does not rebuild ConnectionString.
        /// </summary>
        public static string AppServer
        {
            get { return m_appServer; }
            set { m_appServer = value; }
        }

        public static string SqlServer
        {
            get { return m_sqlServer; }
            set
            {
                m_sqlServer = value;
                BuildConnectionString();
            }
        }

        public static string DataBase
        {
            get { return m_dataBase; }
            set
            {
                m_dataBase = value;
                BuildConnectionString();
            }
        }

        public static bool IsPoolingEnabled
        {
            get { return m_isPoolingEnabled; }
            set
            {
                m_isPoolingEnabled = value;
                BuildConnectionString();
            }
        }

        public static int ConnectionTimeout
        {
            get { return m_connectionTimeout; }
            set
            {
                m_connectionTimeout = value;
                BuildConnectionString();
            }
        }

        public static int ServiceTimeout { get; set; }
        public static bool ForceDocumentSchema { get; set; }
        public static bool ForceNavigator { get; set; }
        public static bool ForceToolbar { get; set; }
        public static bool ForceDates { get; set; }
        public static bool ForceComplexSettings { get; set; }
        public static bool PassSoftControl { get; set; }
        public static bool SignPrimarySave { get; set; }
        public static bool SaveServerDocs { get; set; }
        public static bool RefreshDocumentList { get; set; }
        public static bool TabbedMdiView { get; set; }
        /// <summary>
        /// Public setter, but any later change to user, password, server, database, timeout,
        /// pooling or complex name replaces the value with a freshly built string.
        /// </summary>
        public static String ConnectionString { get; set; }
        public static string ReaderDllPath { get; set; }
        public static string ConnectionId { get; set; }
        public static bool KeepAlive { get; set; }
        public static bool ShowConnectDialog { get; set; }
        /// <summary>
        /// Set only by Load from the settings section; Save does not assign it.
        /// </summary>
        public static bool ShowHiddenTab { get; private set; }
        public static string PrimaryScannedPath { get; set; }
        public static int CacheVersion { get; set; }
        public static bool SaveWindowPosition { get; set; }
        public static bool Lan { get; set; }
        public static bool CompressPrimary { get; set; }


        /// <summary>
        /// Gives the two string properties non-null starting values, so they are usable even when
        /// Load returns early or is never called.
        /// </summary>
        static SmartClientSettings()
        {
            m_saveLocker = new object();
            PrimaryScannedPath = "";
            ConnectionString = "";
        }

        /// <summary>
        /// Rebuilds the whole string from the current field values on every call, with the
        /// application name fixed to "smart". If the builder throws on any value, the exception is
        /// logged and ConnectionString keeps its previous value.
        /// </summary>
        private static void BuildConnectionString()
        {
            try
            {
                var scsb = new SqlConnectionStringBuilder
                    {
                        UserID = UserName,
                        Password = Password,
                        ApplicationName = "smart",
                        DataSource = SqlServer,
                        InitialCatalog = DataBase,
                        ConnectTimeout = ConnectionTimeout,
                        Pooling = IsPoolingEnabled
                    };
                ConnectionString = scsb.ConnectionString;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка построения ConnectionString. ", ex);
            }
        }

        /// <summary>
        /// Fields are written directly instead of through the property setters, so no rebuild
        /// happens per field; Load rebuilds once afterwards. When there is no "default" entry the
        /// indexer yields null, the resulting exception is logged, and the builder is reset to
        /// empty. The fields then take the builder's defaults: empty strings, timeout 15 and
        /// pooling on.
        /// </summary>
        private static void InitConnectionData(ConnectionStringsSection connSection)
        {
            var scsb = new SqlConnectionStringBuilder();
            try
            {
                scsb.ConnectionString = connSection.ConnectionStrings["default"].ConnectionString;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка разбора ConnectionString. ", ex);
                scsb.ConnectionString = "";
            }
            m_userName = scsb.UserID;
            m_password = scsb.Password;
            m_sqlServer = scsb.DataSource;
            m_dataBase = scsb.InitialCatalog;
            m_connectionTimeout = scsb.ConnectTimeout;
            m_isPoolingEnabled = scsb.Pooling;
        }

        /// <summary>
        /// Adds a numbered entry only when no "default" entry already matches the current profile;
        /// for example, with three entries the new one is named "connString3". The "default" entry
        /// is then overwritten with the current connection string, or created when no entry is
        /// named "default".
        /// </summary>
        private static void FillConnectionSect(ConnectionStringsSection connSection)
        {
            try
            {
                // The check is made against the file as it stands, before "default" is
                // overwritten. So a new numbered entry appears only when the current profile
                // differs from the saved default.
                if (HasConnectionString(m_userName, m_password, m_sqlServer, m_dataBase) == false)
                {
                    var conn = new ConnectionStringSettings(
                        string.Format("connString{0}", connSection.ConnectionStrings.Count), ConnectionString);
                    connSection.ConnectionStrings.Add(conn);
                }
                var defaultConn = connSection.ConnectionStrings["default"];
                if (defaultConn == null)
                    connSection.ConnectionStrings.Add(new ConnectionStringSettings("default", ConnectionString));
                else
                    defaultConn.ConnectionString = ConnectionString;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка сборки ConnectionString. ", ex);
            }
        }

        /// <summary>
        /// Creates a fresh ComplexConfiguration on every call, replacing any previous one, so
        /// settings changed in memory but not saved are overwritten by the file values.
        /// </summary>
        public static void Load()
        {
            m_config = new ComplexConfiguration();
            m_config.LoadConfig();
            //
            try
            {
                // Returning here leaves every property at its static default, with
                // ConnectionString empty, though m_config is already set.
                if (m_config.Config == null)
                    return;
                //
                var smartSection = m_config.Config.GetSection(SMART_SECT_NAME) as SmartConfigSection;
                var connSection = m_config.Config.ConnectionStrings;
                //
                if (smartSection == null)
                    smartSection = new SmartConfigSection();
                else
                    smartSection.LoadData();
                //
                if (connSection == null)
                    connSection = new ConnectionStringsSection();
                // Save encrypts this section, so it must be decrypted before the connection values
                // can be read from it.
                if (connSection.SectionInformation.IsProtected)
                {
                    connSection.SectionInformation.UnprotectSection();
                }
                // Complex name and application server are also assigned to their fields rather
                // than through the setters, keeping the rebuild to the single call at the end.
                InitConnectionData(connSection);
                //
                m_appServer = smartSection.AppServer;
                m_complexName = smartSection.ComplexName;
                ServiceTimeout = smartSection.ServiceTimeout;
                PassSoftControl = smartSection.PassSoftControl;
                ForceComplexSettings = smartSection.ForceComplexSettings;
                TabbedMdiView = smartSection.TabbedMdiView;
                ForceDates = smartSection.ForceDates;
                ForceDocumentSchema = smartSection.ForceDocumentSchema;
                ForceNavigator = smartSection.ForceNavigator;
                ForceToolbar = smartSection.ForceToolbar;
                SignPrimarySave = smartSection.SignPrimarySave;
                SaveServerDocs = smartSection.SaveServerDocs;
                RefreshDocumentList = smartSection.RefreshDocumentList;
                ReaderDllPath = smartSection.ReaderDllPath;
                ConnectionId = smartSection.ConnectionId;
                KeepAlive = smartSection.KeepAlive;
                ShowConnectDialog = smartSection.ShowConnectDialog;
                ShowHiddenTab = smartSection.ShowHiddenTab;
                PrimaryScannedPath = smartSection.PrimaryScannedPath;
                CacheVersion = smartSection.CacheVersion;
                SaveWindowPosition = smartSection.SaveWindowPosition;
                Lan = smartSection.Lan;
                CompressPrimary = smartSection.CompressPrimary;
                //
                BuildConnectionString();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка чтения секции настроек. ", ex);
            }
        }

        /**
         *  Обновление файла конфигурации: 
         *      - обновляет секции structure параметров
         *        защиты секций: устанавливает MyProtectionProvider вместо 
         *        штатного провайдера.
         */
        private static bool ConfigNeedToUpdate()
        {
            // True when the protected configuration section is absent, or present without the
            // custom provider; in both cases UpdateConfig must run before the connection section
            // can be protected with that provider.
            if (m_config == null) return false;
            var section = m_config.Config.Sections[CRYPT_PARAMS_SECTION_NAME] as ProtectedConfigurationSection;
            return section == null || section.Providers[CUSTOM_PROTECTION_PROVIDER] == null;
        }

        /// <summary>
        /// Two cases. If the whole section is missing it is copied from the executable's
        /// configuration and added. If only the provider is missing, that provider entry alone is
        /// copied into the existing section. ForceSave makes the added data get written even though
        /// it did not come from the edited file.
        /// </summary>
        private static void UpdateConfig()
        {
            var section = m_config.Config.Sections[CRYPT_PARAMS_SECTION_NAME] as ProtectedConfigurationSection;
            if (section == null)
            {
                // добавляем новую, целиком
                var newSection = ComplexConfiguration.GetExeConfigSection(CRYPT_PARAMS_SECTION_NAME);
                m_config.Config.Sections.Add(CRYPT_PARAMS_SECTION_NAME, newSection);
                newSection.SectionInformation.ForceSave = true;

                return;
            }
            if (section.Providers[CUSTOM_PROTECTION_PROVIDER] != null)
                return;
            // добавляем новый провайдер защиты
            var srcSection = (ProtectedConfigurationSection)ComplexConfiguration.GetExeConfigSection(CRYPT_PARAMS_SECTION_NAME);
            section.Providers.Add(srcSection.Providers[CUSTOM_PROTECTION_PROVIDER]);
            section.SectionInformation.ForceSave = true;
        }

        /// <summary>
        /// Сохранение настроек
        /// </summary>
        /// <param name="fullSave">Сохранять строку подключения к комплексу.</param>
        public static void Save(bool fullSave)
        {
            // The lock makes concurrent calls wait, and the flag then turns every call after the
            // first into a no-op.
            lock (m_saveLocker)
            {
                if (m_configSaved)
                {
                    // защита от многоразовых вызовов, которые раздаются из-за
                    // обработки событий от стороннего ПО
                    return;
                }
                try
                {
                    // Save works even if Load was never called; it then loads the configuration
                    // itself, but the properties keep whatever values were set in code.
                    if (m_config == null)
                    {
                        m_config = new ComplexConfiguration();
                        m_config.LoadConfig();
                    }
                    // Must precede ProtectSection below, which names the custom provider and needs
                    // it registered in the configuration.
                    if (ConfigNeedToUpdate())
                    {
                        ClientLogger.Debug("Обновляем структуру конфигурации файла.");
                        UpdateConfig();
                    }
                    ClientLogger.Debug("Сохраняем конфигурацию комплекса.");
                    var connSection = m_config.Config.ConnectionStrings ?? new ConnectionStringsSection();
                    var smartSection = m_config.Config.Sections[SMART_SECT_NAME] as SmartConfigSection;
                    if (smartSection == null)
                    {
                        // A section under this name exists but is not a SmartConfigSection. It is
                        // removed first because the same name cannot be added twice.
                        if (m_config.Config.Sections[SMART_SECT_NAME] != null)
                        {
                            // сбрасываем некорректно типизированную секцию
                            m_config.Config.Sections.Remove(SMART_SECT_NAME);
                        }
                        smartSection = new SmartConfigSection();
                        // Lets the section be defined in the per-user local configuration as well
                        // as at machine and application level.
                        smartSection.SectionInformation.AllowExeDefinition = ConfigurationAllowExeDefinition.MachineToLocalUser;
                        m_config.Config.Sections.Add(SMART_SECT_NAME, smartSection);
                    }
                    // Without fullSave the connection strings are left as they are and only
                    // re-protected and saved; the numbered and default entries change only on a
                    // full save.
                    if (fullSave)
                    {
                        FillConnectionSect(connSection);
                    }
                    smartSection.ComplexName = m_complexName;
                    smartSection.AppServer = m_appServer;
                    smartSection.ServiceTimeout = ServiceTimeout;
                    smartSection.PassSoftControl = PassSoftControl;
                    smartSection.ForceComplexSettings = ForceComplexSettings;
                    smartSection.ForceDates = ForceDates;
                    smartSection.ForceDocumentSchema = ForceDocumentSchema;
                    smartSection.ForceNavigator = ForceNavigator;
                    smartSection.ForceToolbar = ForceToolbar;
                    smartSection.SignPrimarySave = SignPrimarySave;
                    smartSection.SaveServerDocs = SaveServerDocs;
                    smartSection.RefreshDocumentList = RefreshDocumentList;
                    smartSection.TabbedMdiView = TabbedMdiView;
                    smartSection.ReaderDllPath = ReaderDllPath;
                    smartSection.ConnectionId = ConnectionId;
                    smartSection.KeepAlive = KeepAlive;
                    smartSection.ShowConnectDialog = ShowConnectDialog;
                    smartSection.PrimaryScannedPath = PrimaryScannedPath;
                    smartSection.CacheVersion = CacheVersion;
                    smartSection.SaveWindowPosition = SaveWindowPosition;
                    smartSection.Lan = Lan;
                    smartSection.CompressPrimary = CompressPrimary;

                    // Moves the assigned values into the section's configuration data before it is
                    // marked for saving.
                    smartSection.AcceptData();
                    smartSection.SectionInformation.ForceSave = true;
                    connSection.SectionInformation.ForceSave = true;
                    // Encrypts the connection strings, including the password, with the custom
                    // provider. Load reverses this with UnprotectSection.
                    connSection.SectionInformation.ProtectSection(CUSTOM_PROTECTION_PROVIDER);
                    m_config.SaveConfig(); // сохранение настроек
                }
                catch (Exception ex)
                {
                    ClientLogger.Error("Ошибка при сохранении настроек комплекса. ", ex);
                }
                // Placed after the catch so a failed save still counts as done and is not retried.
                m_configSaved = true;
            }
        }

        /// <summary>
        /// Проверяет, была ли сохранена информация о подключении текущего клиента в конфигурационный файл
        /// </summary>
        /// <returns>True - была сохранена, false - нет.</returns>
        public static bool HasConnectionString(string userName, string password, string server, string database)
        {
            // Password is not checked for emptiness, so a profile with an empty password can still
            // match.
            if ((m_config == null) ||
                Misc.IsStringEmpty(userName) ||
                Misc.IsStringEmpty(server) ||
                Misc.IsStringEmpty(database))
                return false;
            var connSection = m_config.Config.ConnectionStrings;
            if (connSection == null)
                return false;
            // Only the entry named "default" can produce a match; numbered entries are parsed but
            // never match. User, server and database are compared trimmed and case-insensitively,
            // the password exactly. For example, a saved " Admin " on "SRV" matches the arguments
            // "admin" and "srv" if the password and database agree.
            foreach (ConnectionStringSettings cs in connSection.ConnectionStrings)
            {
                try
                {
                    var sb = new SqlConnectionStringBuilder { ConnectionString = cs.ConnectionString };
                    if (cs.Name.Equals("default", StringComparison.InvariantCultureIgnoreCase) &&
                        sb.UserID.Trim().Equals(userName.Trim(), StringComparison.InvariantCultureIgnoreCase) &&
                        sb.Password == password &&
                        sb.DataSource.Trim().Equals(server.Trim(), StringComparison.InvariantCultureIgnoreCase) &&
                        sb.InitialCatalog.Trim().Equals(database.Trim(), StringComparison.InvariantCultureIgnoreCase))
                        return true; // копия профиля найдена, ничего добавлять не надо
                }
                catch (Exception ex)
                {
                    // A malformed entry is logged and skipped so the remaining entries are still
                    // examined.
                    ClientLogger.Error("Ошибка при поиске в ConnectionStrings. Продолжаем поиск. ", ex);
                }
            }
            return false;
        }
    }
}
