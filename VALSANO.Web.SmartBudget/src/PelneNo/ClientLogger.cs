/*
 * Wraps one log4net logger named SmartBudget.Logging behind static methods, so callers never hold
 * the instance. The first call to any of them goes through Current, which builds the instance and
 * configures log4net from log.config, watching that file for changes. Each message is tagged with
 * the calling file and method, found by walking the stack. LogLevel reads the effective level from
 * the logger and sets a new level by editing the same config file.
 */
using System;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    public class ClientLogger
    {
        private log4net.ILog log;

        private static volatile ClientLogger m_current = null;
        private static object syncRoot = new Object();

        /// <summary>
        /// Built from Application.StartupPath, so log.config is looked up next to the executable
        /// rather than in the working directory.
        /// </summary>
        private static string configFileName = string.Format("{0}\\{1}", Application.StartupPath, "log.config");

        /// <summary>
        /// Private so instances come only from Current. ConfigureAndWatch reloads the settings when
        /// the file changes, which is how edits made by SetLogLevel take effect.
        /// </summary>
        private ClientLogger() 
        {
            log4net.Config.XmlConfigurator.ConfigureAndWatch(new FileInfo(configFileName));
            log = log4net.LogManager.GetLogger("SmartBudget.Logging"); 
        }

        public static string LogLevel
        {
            set
            {
                SetLogLevel(value);
            }
            get
            {
                return GetLogLevel();
            }
        }

        #region Методы для работы с конфигом логгирования

        /// <summary>
        /// Rewrites the value attribute of the level element under the SmartBudget.Logging logger,
        /// then saves the file even when that logger or its level element is absent. Any failure
        /// while loading, editing or saving is logged as an error instead of thrown.
        /// </summary>
        private static void SetLogLevel(string logLevel)
        {
            XmlDocument xmlConfigDoc = new XmlDocument();
            try
            {
                xmlConfigDoc.Load(configFileName);
                XmlNode node = xmlConfigDoc.SelectSingleNode("//logger[@name = 'SmartBudget.Logging']");
                if (node != null)
                {
                    XmlNode levelNode = node.SelectSingleNode("level");
                    if (levelNode != null)
                    {
                        levelNode.Attributes["value"].Value = logLevel;
                    }
                }
                xmlConfigDoc.Save(configFileName);
            }
            catch (Exception ex)
            {
                Error("Произошла ошибка при смене уровня логгирования", ex);
            }

        }


        /// <summary>
        /// Only three answers exist. For example, a logger set to WARN has error enabled but not
        /// debug, so it reports ERROR.
        /// </summary>
        private static string GetLogLevel()
        {
            if (ClientLogger.Current.log.IsDebugEnabled)
                return "DEBUG";

            if (ClientLogger.Current.log.IsErrorEnabled)
                return "ERROR";

            return "OFF";
        }

        #endregion

        public static ClientLogger Current
        {
            get {
                // Double-checked locking: the volatile field lets later calls skip the lock. The
                // second check inside the lock stops two threads that both saw null from building
                // two instances.
                if (m_current == null) 
                {
                    lock (syncRoot) 
                    {
                        if (m_current == null)
                            m_current = new ClientLogger();
                    }
                }
                return m_current;
            }
        }

        public static void Debug(string message)
        {
            // The enabled check comes first, so the stack walk in ExtractInfo is paid only for
            // messages that will be written.
            if (ClientLogger.Current.log.IsDebugEnabled)
                ClientLogger.Current.log.Debug(ExtractInfo(message));
        }

        public static void Info(string message)
        {
            if (ClientLogger.Current.log.IsInfoEnabled)
                ClientLogger.Current.log.Info(ExtractInfo(message));
        }

        public static void Warn(string message)
        {
            if (ClientLogger.Current.log.IsWarnEnabled)
                ClientLogger.Current.log.Warn(ExtractInfo(message));
        }

        public static void Error(string message, Exception e)
        {
            if (ClientLogger.Current.log.IsErrorEnabled)
                ClientLogger.Current.log.Error(ExtractInfo(message), e);
        }

        public static void Error(string message)
        {
            if (ClientLogger.Current.log.IsErrorEnabled)
                ClientLogger.Current.log.Error(ExtractInfo(message));
        }

        public static void Error(Exception ex)
        {
            // Logs only the exception message, without the caller tag or the exception object, so
            // no stack trace is recorded.
            if (ClientLogger.Current.log.IsErrorEnabled)
                ClientLogger.Current.log.Error(ex.Message);
        }

        public static void Fatal(string message)
        {
            if (ClientLogger.Current.log.IsFatalEnabled)
                ClientLogger.Current.log.Fatal(ExtractInfo(message));
        }

        /// <summary>
        /// Frame 0 is this method and frame 1 the public logging method, so frame 2 is the caller.
        /// Frame 3 is tried when frame 2 has no source file name. If neither has one, the tag
        /// carries an empty file name and the method of the last frame that exists.
        /// </summary>
        private static string ExtractInfo(string message)
        {
            string methodName = null, fileName = null;
            for (int i = 2; i < 4; i++)
            {
                StackFrame stackFrame = new StackFrame(i, true);
                if (stackFrame.GetMethod() == null)
                    break;

                methodName = stackFrame.GetMethod().ToString();
                fileName = Path.GetFileName(stackFrame.GetFileName());

                if (!Misc.IsStringEmpty(fileName))
                    break;
            }
            return string.Format("[{0} - {1}] {2}", fileName, methodName, message);
        }
    }
}
