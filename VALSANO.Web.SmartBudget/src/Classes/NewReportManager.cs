/*
 * Fetches a report DataSet from a SyroNix service and picks one of three service calls from how
 * many operation arguments it holds. GetFromWebService dispatches on that count, stores the
 * unpacked DataSet in dsReport, and wraps it in a ServerResult whose success flag is true only
 * when a DataSet came back. Each fetch method logs a service failure and returns null, and also
 * returns null on an empty payload. LoadCached can replace dsReport with a previously stored
 * DataSet, and GetSaveId returns the save code given at construction. Instances come only from the
 * GetReportManager factories, because the constructor is private.
 */
using System;
using System.Data;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.PelneNo;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.Classes
{
    public sealed class NewReportManager : Interfaces.IManagableObject, ICacheable, IGetable, ILoadResult
    {
        private DataSet dsReport;
        private Allabex.Reports.ReportControls rc;
        private bool m_isCacheable;
        private ServerResult m_LoadResult;

        /// <summary>
        /// Only sets the save code; the factories fill the operation arguments (and optionally rc)
        /// through an object initializer after this runs.
        /// </summary>
        private NewReportManager(string saveCode)
        {
            m_saveCode = saveCode;
        }

        public static NewReportManager GetReportManager(string saveCode, string[] operationArguments)
        {
            return new NewReportManager(saveCode) { m_operationArguments = operationArguments };
        }

        public static NewReportManager GetReportManager(string saveCode, string[] operationArguments, Allabex.Reports.ReportControls rc1)
        {
            return new NewReportManager(saveCode) { m_operationArguments = operationArguments,rc=rc1 };
        }


        /// <summary>
        /// With this default empty array, GetFromWebService takes the report-data branch, whose
        /// indexing of element 0 throws IndexOutOfRangeException.
        /// </summary>
        string[] m_operationArguments = new string[0];
        readonly string m_saveCode = "";

        public DataSet GetFromWebServiceReportData(SyroNix service)
        {
            // Report data gets twenty times the base timeout, against five times for settings and
            // variant calls.
            service.Timeout = SmartClientSettings.ServiceTimeout * 20;
            // Passes elements 0 to 13 in order plus a trailing null, so the array needs at least
            // 14 elements; any extra elements are ignored.
            ServerResult res = service.GetReportData(m_operationArguments[0], m_operationArguments[1], m_operationArguments[2],
                m_operationArguments[3], m_operationArguments[4], m_operationArguments[5], m_operationArguments[6], m_operationArguments[7], m_operationArguments[8],
                m_operationArguments[9], m_operationArguments[10], m_operationArguments[11], m_operationArguments[12], m_operationArguments[13],
                null
                );
            // On failure the service message in L is logged and null is returned, which
            // GetFromWebService reports as an unsuccessful result.
            if (!res.S)
            {
                PelneNo.ClientLogger.Error(string.Format("Ошибка на сервисе при получении отчета. {0}", res.L));
                return null;
            }
            // The result is cast to ServerQueryResult, and its D payload is read as a byte array;
            // a non-byte payload, a null payload or a zero-length payload all yield null.
            byte[] arr = ((ServerQueryResult)res).D as byte[];
            if (arr == null || arr.Length == 0)
                return null;
            return KSPrimary.Misc.UnPackData<DataSet>(arr);
        }

        public DataSet GetFromWebServiceReportSettings(SyroNix service)
        {
            service.Timeout = SmartClientSettings.ServiceTimeout * 5;
            // The connection string goes first, followed by arguments 0 to 3.
            ServerResult res = service.GetNewReportSettings(SmartClientSettings.ConnectionString, m_operationArguments[0], m_operationArguments[1],
                m_operationArguments[2], m_operationArguments[3]
                );
            if (!res.S)
            {
                PelneNo.ClientLogger.Error(string.Format("Ошибка на сервисе при получении отчета. {0}", res.L));
                return null;
            }
            byte[] arr = ((ServerQueryResult)res).D as byte[];
            if (arr == null || arr.Length == 0)
                return null;
            return KSPrimary.Misc.UnPackData<DataSet>(arr);
        }

        public DataSet GetFromWebServiceReportVariant(SyroNix service)
        {
            service.Timeout = SmartClientSettings.ServiceTimeout * 5;
            // The connection string goes first, followed by arguments 0 to 2.
            ServerResult res = service.GetNewReportVariant(SmartClientSettings.ConnectionString, m_operationArguments[0], m_operationArguments[1],
                m_operationArguments[2]
                );
            if (!res.S)
            {
                PelneNo.ClientLogger.Error(string.Format("Ошибка на сервисе при получении отчета. {0}", res.L));
                return null;
            }
            byte[] arr = ((ServerQueryResult)res).D as byte[];
            if (arr == null || arr.Length == 0)
                return null;
            return KSPrimary.Misc.UnPackData<DataSet>(arr);
        }

        #region IGetable Members

        /// <summary>
        /// Always true, whatever the cache state.
        /// </summary>
        public bool IsDownloadForced
        {
            get { return true; }
        }
        #endregion

        #region ICacheable Members

        public bool IsCacheable
        {
            get
            {
                return m_isCacheable;
            }
            set
            {
                m_isCacheable = value;
            }
        }

        public Type[] GetSerializeTypes()
        {
            return new Type[] { typeof(DataSet) };
        }

        public string GetSaveId()
        {
            return m_saveCode;
        }

        /// <summary>
        /// The as-cast leaves dsReport null when the cached object is not a DataSet.
        /// </summary>
        public object LoadCached(object data)
        {
            dsReport = data as DataSet;
            return dsReport;
        }

        #endregion

        public ServerResult LoadResult
        {
            get
            {
                return m_LoadResult;
            }
            set
            {
                m_LoadResult = value;
            }
        }

        #region IGetable Members

        public ServerResult GetFromWebService(SyroNix service)
        {
            // A count of 3 gives the variant and a count of 4 gives the settings. Every other
            // count, for example 5 or 14, goes to the report-data call.
            switch (m_operationArguments.Length)
            {
                case 3: dsReport = GetFromWebServiceReportVariant(service); break;
                case 4: dsReport = GetFromWebServiceReportSettings(service); break;
                default: dsReport = GetFromWebServiceReportData(service); break;
            }
            // The success flag is false exactly when the chosen fetch returned null.
            return ServiceWrapper.GetResultObject(dsReport, dsReport == null ? false : true);
        }


        #endregion
    }
}
