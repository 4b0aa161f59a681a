/*
 * Holds one System.Configuration object, preferring smartbudget.config in Mapper.BasePath and
 * falling back to the executable's own config when that file is missing or fails to open; Config
 * stays null if both fail. SaveConfig writes to the user file whenever the loaded config came from
 * somewhere else, then reloads so that later saves go straight to it, and saves in place if that
 * copy fails. GetExeConfigSection always reads the executable's config and ignores the user file.
 */
using System;
using System.IO;
using VALSANO.Web.SmartBudget.Service;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.KSBase;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;
using System.Configuration;

namespace VALSANO.Web.SmartBudget.Classes{
    /// <summary>
    /// Application settings. A per-user file under Mapper.BasePath is preferred, falling back to
    /// the executable's own config.
    /// </summary>
    public class ComplexConfiguration{
        /// <summary>
        /// Null until LoadConfig succeeds and after both loads fail; SaveConfig refuses to run
        /// while it is null.
        /// </summary>
        private Configuration m_config;
        public Configuration Config{
            get { return m_config; }
        }

        private static string UserConfigPath
        {
            get
            {
                // Recomputed on every access, so load and save always target the current
                // Mapper.BasePath.
                return string.Format("{0}\\smartbudget.config", Mapper.BasePath);
            }
        }

        /// <summary>
        /// Загружает конфигурацию комплекса
        /// </summary>
        /// 
        public void LoadConfig()
        {
            try
            {
                ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap { ExeConfigFilename = UserConfigPath };

                // A missing user file is not an error, but it leaves m_config as it was, which may
                // be a value from an earlier LoadConfig call.
                if (File.Exists(fileMap.ExeConfigFilename))
                    m_config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);

            }
            catch (Exception ex)
            {
                ClientLogger.Error(string.Format("Ошибка при загрузке настроек комплекса [{0}]. ", UserConfigPath), ex);
            }

            // Returns whenever m_config is non-null, including a value left over from a previous
            // call, so the exe config is opened only when nothing is loaded.
            if (m_config != null) return;

            try
            {
                m_config =
                    ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при загрузке настроек комплекса. ", ex);
                m_config = null;
            }
        }

        /// <summary>
        /// Сохраняет конфигурацию комплекса
        /// </summary>
        /// 
        public void SaveConfig()
        {
            if (m_config == null){
                ClientLogger.Error("Ошибка сохранения настроек комплекса config == null");
                return;
            }

            try
            {
                // Compared as an exact string; any difference in case or separators also counts as
                // "not the user file" and triggers the copy.
                if (m_config.FilePath != UserConfigPath)
                {
                    try
                    {
                        m_config.SaveAs(UserConfigPath);
                        // Reloading makes FilePath point at the user file, so the next save skips
                        // the copy.
                        LoadConfig();
                        return;
                    }
                    catch (Exception ex)
                    {
                        ClientLogger.Error("Ошибка при сохранении настроек комплекса в локальный каталог. ", ex);
                        ClientLogger.Debug("Сохраняем настройки в каталог программы");
                    }
                }

                // Reached when the config already is the user file or the copy failed; it writes
                // back to whichever file it was loaded from.
                m_config.Save();
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при сохранении настроек комплекса. ", ex);
            }
        }

        /// <summary>
        /// Загружает секцию из основоного конфигурационного файла
        /// </summary>
        public static ConfigurationSection GetExeConfigSection(string sectionName)
        {
            // Empty names throw; other errors are logged and return null.
            if (Misc.IsStringEmpty(sectionName))
                throw new ArgumentNullException("sectionName", "Указано неверное название экспортируемой секции");
            try
            {
                // Opened anew on every call with no caching.
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                return config.Sections[sectionName];
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка экспорта секции конфигурации. ", ex);
            }
            // Also the result when opening fails; a missing section name gives the indexer's own
            // null.
            return null;
        }

    }
}
