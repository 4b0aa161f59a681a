/*
 * Holds the settlement period (current, begin and end dates, a daily-update flag and a period mode
 * with its labels) and moves it between one '$'-separated string, the local store and the web
 * service. LoadCached and GetFromWebService, the IManagableObject entry points, store the string
 * and call ProcessData to parse it. When parsing shows the stored current date is stale under
 * daily update, or was in the old layout, ProcessData writes the corrected period to the server
 * and then locally. Save writes locally, then saves to the server on a worker while a modal form
 * is shown, and reports through Saved.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Service;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// The constructor is private, so instances come from GetDateManager.
    /// </summary>
    public sealed class DateManager : Interfaces.IManagableObject
    {
        #region Constants

        /// <summary>
        /// Identifier returned by GetSaveId.
        /// </summary>
        public const string DATEM_ID    = "dates";

        #endregion // Constants

        #region Methods

        /// <summary>
        /// Builds the string that ParseDateString reads back: five '$'-joined name_value sections,
        /// the last being the mode digit followed by '#' and four fixed labels.
        /// </summary>
        private string PrepareDateString()
        {
            string current  = KSPrimary.DateTimeConverter.ConvertDBDate(m_current);
            string begin    = KSPrimary.DateTimeConverter.ConvertDBDate(m_begin);
            string end      = KSPrimary.DateTimeConverter.ConvertDBDate(m_end);
            // Encoded as "1" or "0"; the cded case below turns the flag on only for "1".
            string cde      = m_changeDateEveryDay ? "1" : "0";
            string showFor  = m_showFor.ToString();

            string ret = string.Format("current_{0}$begin_{1}$end_{2}$cded_{3}$list_{4}#За месяц#За неделю#За день#За период",
                current, begin, end, cde, showFor);

            return ret;
        }

        private void ParseDateString()
        {
            // Reset first; only the old-format fallback and the daily-update check below set it
            // again.
            m_updateAtServer = false;

            if (Misc.IsStringEmpty(m_dateString))
            {
                m_current   = DateTime.Now;
                m_end       = DateTime.Now;
                m_begin     = DateTime.Now;
                return;
            }

            string[] sections = m_dateString.Split('$');

            // Anything but exactly five sections is treated like an empty string, with all three
            // dates set to now.
            if (sections.Length != 5)
            {
                m_current   = DateTime.Now;
                m_end       = DateTime.Now;
                m_begin     = DateTime.Now;
                return;
            }

            foreach (string section in sections)
            {
                // Each section is lower-cased before the split, so keys match in any case and the
                // labels come back lower-case; tmp[1] is the text between the first and second
                // '_'.
                string[] tmp = section.ToLower().Split('_');

                switch (tmp[0])
                {
                    case "current":
                        try
                        {
                            // When the standard converter throws, the date is read as yyyyddMM and
                            // flagged for resaving in the standard form; a second failure is not
                            // caught here.
                            m_current = KSPrimary.DateTimeConverter.ConvertDT(tmp[1]);
                        }
                        catch
                        {
                            m_current = DateTime.ParseExact(tmp[1], "yyyyddMM", CultureInfo.CurrentCulture);
                            m_updateAtServer = true;
                        }
                        break;
                    case "begin":
                        // Begin and end have no fallback; an exception from the conversion is not
                        // caught here.
                        m_begin     = KSPrimary.DateTimeConverter.ConvertDT(tmp[1]);
                        break;
                    case "end":
                        m_end       = KSPrimary.DateTimeConverter.ConvertDT(tmp[1]);
                        break;
                    case "cded":
                        m_changeDateEveryDay = "1".Equals(tmp[1], StringComparison.InvariantCultureIgnoreCase);
                        break;
                    case "list":
                        // The value is one mode digit, one separator, then '#'-joined labels:
                        // "1#a#b" gives mode 1 and labels ["a", "b"].
                        m_showFor       = Convert.ToInt32(tmp[1][0].ToString());
                        tmp[1]          = tmp[1].Remove(0, 2);
                        m_showForList   = tmp[1].Split('#');
                        break;
                }
            }

            if (m_changeDateEveryDay)
            {
                // The ddMMyyyy strings compare only the calendar day; this overwrites a true set
                // by the yyyyddMM fallback, so an old-format date that is today is not resaved.
                m_updateAtServer    = m_current.ToString("ddMMyyyy") != DateTime.Now.ToString("ddMMyyyy");
                m_current           = DateTime.Now;
                UpdatePeriodParams(BaseDate.bdCurrent);
            }
        }

        /// <summary>
        /// Passes a null string to the constructor, which parses it at once; the forced-download
        /// flag comes from SmartClientSettings.ForceDates, and GetData must be called to fill it.
        /// </summary>
        public static DateManager GetDateManager()
        {
            return new DateManager(null)
            {
                m_downloadForced = SmartClientSettings.ForceDates
            };
        }

        /// <summary>
        /// Parses the string, then, if parsing asked for it and ObjectManager reports online, saves
        /// to the server synchronously and writes the local copy only when the save's S is set.
        /// </summary>
        private void ProcessData()
        {
            if (Misc.IsStringEmpty(m_dateString))
            {
                return;
            }

            ParseDateString();

            if (m_updateAtServer && ObjectManager.IsOnline)
            {
                try
                {
                    ServerResult result = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

                    if (result.S)
                    {
                        result = SaveToServer(((ServerGetResult)result).Service);

                        if (result.S)
                        {
                            SetLocalUserDate();
                        }
                    }

                    // Keeps the outcome of the last step that ran: the service lookup when its S
                    // is not set, otherwise the save.
                    LoadResult = result;
                }
                catch (System.Net.WebException ex)
                {
                    // Only WebException is caught here; other exceptions leave ProcessData.
                    ClientLogger.Error("WebException при обновлении расчетного периода.", ex);
                    LoadResult = ServiceWrapper.GetResultObject(null, ex);
                }

                // The prefix is added to U on both the success and the failure path.
                LoadResult.U = $"Обновление расчетного периода. {LoadResult.U}";
            }
        }
        #endregion // Methods

        #region Private fields

        /// <summary>
        /// Modal form shown by Save and closed by whichever callback ends the save.
        /// </summary>
        private FormMessage     m_form;
        private AsyncCompletedHandler m_savedHandler;

        private string  m_dateString;
        private bool    m_updateAtServer;

        /// <summary>
        /// Shared by UpdateCountPeriod and its async callback, so a second call before that
        /// callback replaces the instance the callback saves.
        /// </summary>
        private static  DateManager m_updateManager;

        private DateTime m_current;
        private DateTime m_begin;
        private DateTime m_end;
        private bool     m_changeDateEveryDay;
        private int      m_showFor;
        private string[] m_showForList;

        #endregion // Private fields

        /// <summary>
        /// The setters do not recompute the period; UpdatePeriodParams does that.
        /// </summary>
        public DateTime Current
        {
            get { return m_current; }
            set { m_current = value; }
        }

        public DateTime Begin
        {
            get { return m_begin; }
            set { m_begin = value; }
        }

        public DateTime End
        {
            get { return m_end; }
            set { m_end = value; }
        }

        public bool ChangeDateEveryDay
        {
            get { return m_changeDateEveryDay; }
            set { m_changeDateEveryDay = value; }
        }

        /// <summary>
        /// Mode read by UpdatePeriodParams: 1 steps by a month, 2 by seven days, 3 by a day, and 4
        /// leaves begin and end unchanged.
        /// </summary>
        public int ShowFor
        {
            get { return m_showFor; }
            set { m_showFor = value; }
        }

        public string[] ShowForList
        {
            get { return m_showForList; }
            set { m_showForList = value; }
        }

        /// <summary>
        /// Set only by GetDateManager and exposed through IsDownloadForced.
        /// </summary>
        private bool m_downloadForced;

        #region Events

        /// <summary>
        /// Both accessors lock this instance while combining delegates; OnSaved reads the field
        /// without that lock.
        /// </summary>
        public event AsyncCompletedHandler Saved
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_savedHandler += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_savedHandler -= value;
            }
        }

        #endregion Events
        #region Constructors

        /// <summary>
        /// Parses at once, so even an unloaded manager has its dates set.
        /// </summary>
        private DateManager(string dateString)
        {
            m_dateString = dateString;
            ParseDateString();
        }

        #endregion // Constructors

        #region Public methods

        // Получаем даты 
        public bool GetData()
        {
            return GetData(false);
        }

        /// <summary>
        /// Returns false when PrepareManager gives null; otherwise the result of Load is cast with
        /// as, so a result that is not a string becomes null.
        /// </summary>
        public bool GetData(bool force)
        {
            ClientLogger.Debug("Получаем расчетный период");
            Service.ObjectManager manager = Service.ObjectManager.PrepareManager(this);
            if (manager == null)
            {
                return false;
            }

            manager.ForceDownload = force;

            m_dateString = manager.Load() as string;
            return !Misc.IsStringEmpty(m_dateString);
        }

        /// <summary>
        /// Writes PrepareDateString's output to the path Mapper gives for this object.
        /// </summary>
        private void SetLocalUserDate()
        {
            ClientLogger.Debug($"Сохраняем даты на локале [{this}]");

            string dateString = PrepareDateString();
            ObjectSerializer.Serialize(Mapper.GetObjectPath(this), dateString);

            ClientLogger.Debug("Даты сохранены");
        }


        // Сохраняем в другой поток
        public void Save()
        {
            // The local copy is written first, so it stays even when the server step fails or
            // never starts.
            SetLocalUserDate();
            
            ServiceWrapper wrapper  = new ServiceWrapper();
            wrapper.ServiceReceived += Recieved;
            // If the request does not start, the method returns without showing the form;
            // otherwise ShowDialog blocks until Recieved or SavingPeriodCompleted closes it.
            if (!wrapper.GetServiceAsync(SmartClientSettings.ConnectionString))
            {
                return;
            }

            m_form = new FormMessage("Сохранение", "Сохранение расчетного периода");
            m_form.ShowDialog();
        }

        private void Recieved(ServerGetResult result)
        {
            // On this path the form is closed and LoadResult is set, but Saved is not raised.
            if (!result.S || result.Service == null)
            {
                LoadResult = result;
                if (m_form != null && !m_form.IsDisposed)
                {
                    m_form.Close();
                    m_form = null;
                }
                return;
            }

            // The save runs through Utils.StartToWork with the service as argument, and
            // SavingPeriodCompleted receives its result.
            Utils.StartToWork(SavingPeriod, SavingPeriodCompleted, result.Service);
        }

        private void SavingPeriod(object sender, DoWorkEventArgs e)
        {
            // The as cast turns any other argument into null, which SaveToServer answers with a
            // result built from false.
            e.Result = SaveToServer(e.Argument as SyroNix);
        }

        /// <summary>
        /// Sends the current period string; the service's answer is returned as is, and exceptions
        /// are logged and turned into a result object instead of being thrown.
        /// </summary>
        private ServerResult SaveToServer(SyroNix service)
        {
            if (service == null)
            {
                return ServiceWrapper.GetResultObject(null, false);
            }

            try
            {
                ServerResult result = service.SetDateTime(SmartClientSettings.ConnectionString, 
                    PrepareDateString());

                if (result.S)
                {
                    ClientLogger.Debug("Даты сохранены");
                }
                else
                {
                    ClientLogger.Error($"Ошибка на сервисе при сохранении расчетного периода. {result.L}");
                }

                return result;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при сохранении лицевого счета по умолчанию. ", ex);
                return ServiceWrapper.GetResultObject(null, ex);
            }
        }

        private void SavingPeriodCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (m_form != null && !m_form.IsDisposed)
            {
                m_form.Close();
            }

            ServerResult res = e.Result as ServerResult;

            // A true return from CommonUtils.ShowErrMsg is reported to Saved subscribers as
            // rsFail, false as rsSuccess.
            if (CommonUtils.ShowErrMsg(res, "Ошибка сохранение лицевого счета по умолчанию. "))
            {
                OnSaved(OperationResult.rsFail);
            }
            else
            {
                OnSaved(OperationResult.rsSuccess);
            }
        }

        private void OnSaved(OperationResult result)
        {
            if (m_savedHandler != null)
            {
                m_savedHandler(this, result);
            }
        }




        /// <summary>
        /// Says which date changed, so UpdatePeriodParams keeps that one fixed and derives the
        /// other bound.
        /// </summary>
        public enum BaseDate { bdCurrent, bdBegin, bdEnd};

        /// <summary>
        /// Example with ShowFor 2: changing end to day D gives begin D−7 and end D; changing begin
        /// to day D gives end D+7; changing current to D gives begin D−7 and end D.
        /// </summary>
        public void UpdatePeriodParams(BaseDate changedDate)
        {
            if (ShowFor == 4)
            {
                return;
            }

            // -1 steps back from current or end; begin sets 1 to step forward.
            int mul = -1;
            DateTime gen, fix;

            switch (changedDate)
            {
                case BaseDate.bdCurrent:
                    fix = m_current;
                    break;
                case BaseDate.bdEnd: 
                    fix = m_end;
                    break;
                case BaseDate.bdBegin:
                    fix = m_begin;
                    mul = 1;
                    break;
                default:
                    fix = m_end;
                    break;
            }

            switch (ShowFor)
            {
                case 1:
                    gen = fix.AddMonths(mul);
                    break;
                case 2:
                    gen = fix.AddDays(mul * 7);
                    break;
                case 3:
                    gen = fix.AddDays(mul);
                    break;
                // For any other mode gen is the existing begin, so the pair is only reordered
                // around fix.
                default:
                    gen = m_begin;
                    break;
            }

            // The later of the two becomes end; when they are equal the else branch runs, with the
            // same result.
            if (gen.CompareTo(fix) > 0)
            {
                m_begin    = fix;
                m_end      = gen;
            }
            else
            {
                m_begin    = gen;
                m_end      = fix;
            }
        }

        /// <summary>
        /// The same string that is stored locally and sent to the server, and the one
        /// SetLocalUserDate writes to its debug log.
        /// </summary>
        public override string ToString()
        {
            return PrepareDateString();
        }

        /// <summary>
        /// Loads the period with a forced download; if daily update is on and current is not today,
        /// it sets current to today, saves locally and starts an async server save, without
        /// recomputing begin and end.
        /// </summary>
        public static void UpdateCountPeriod()
        {
            // приходится сделать синхронно
            m_updateManager = GetDateManager();

            // Если не смогли получить даты или нет необходимости в обновлении - то все
            if (!m_updateManager.GetData(true))
            {
                return;
            }

            // Compared as ddMMyyyy text, so only the calendar day matters.
            if (!m_updateManager.ChangeDateEveryDay || 
                m_updateManager.Current.ToString("ddMMyyyy").Equals(
                    DateTime.Now.ToString("ddMMyyyy"), StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            m_updateManager.Current = DateTime.Now;
            m_updateManager.SetLocalUserDate();

            ServiceWrapper wrapper  = new ServiceWrapper();
            wrapper.ServiceReceived += UpdateServiceRecieved;
            // Unlike Save, the return value of GetServiceAsync is not checked here.
            wrapper.GetServiceAsync(SmartClientSettings.ConnectionString);
        }

        /// <summary>
        /// Saves the period held in the shared static instance; the SaveToServer result is
        /// discarded.
        /// </summary>
        public static void UpdateServiceRecieved(ServerGetResult res)
        {
            if (res == null || !res.S)
            {
                return;
            }

            m_updateManager.SaveToServer(res.Service);
        }

        #endregion // Public methods

        #region Implementation of IManagableObject

        /// <summary>
        /// The stored payload is a single string.
        /// </summary>
        public Type[] GetSerializeTypes()
        {
            return new Type[] {typeof(String)};
        }

        public string GetSaveId()
        {
            return DATEM_ID;
        }

        /// <summary>
        /// Turns the stored data into text and runs ProcessData, which may resave to the server;
        /// any exception is logged and an empty string is returned.
        /// </summary>
        public object LoadCached(object data)
        {
            try
            {
                m_dateString = Misc.IsStringEmpty(data)
                    ? ""
                    : data.ToString();

                ProcessData();

                return m_dateString;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка загружки расчетного периода из кэша.", ex);
            }

            return "";
        }

        /// <summary>
        /// Set by ProcessData, by GetFromWebService and by Recieved when the lookup fails.
        /// </summary>
        public ServerResult LoadResult { get; set; }

        public bool IsDownloadForced
        {
            get
            {
                return m_downloadForced;
            }
        }

        #endregion // Implementation of IManagableObject

        private bool m_isCacheable = true;
        public bool IsCacheable
        {
            get { return m_isCacheable; }
            set { m_isCacheable = value; }
        }

        /// <summary>
        /// Reads the period from the service: res.D is read as bytes, decompressed with
        /// KSZipHandler, decoded as UTF-16 with trailing NULs removed, then replaced by the decoded
        /// string.
        /// </summary>
        public ServerResult GetFromWebService(SyroNix service)
        {
            ClientLogger.Debug("Пытаемся получить даты через сервис");
            try
            {
                ServerQueryResult res = service.GetDateTime(SmartClientSettings.ConnectionString) as ServerQueryResult;
                LoadResult = res;

                if (!res.S)
                {
                    ClientLogger.Error($"Ошибка на сервисе при получении расчетного периода.{res.L}");
                    return res;
                }

                // Получили данные - надо распаковать
                Byte[] buffer = res.D as Byte[];

                // An empty payload is reported through res, with S cleared and a message set in L,
                // rather than by an exception.
                if (buffer == null || buffer.Length == 0)
                {
                    res.S = false;
                    res.L = "Не возвращено никаких данных.";
                    return res;
                }

                buffer = KSZipHandler.Decompress(buffer);

                if (buffer == null || buffer.Length == 0)
                {
                    res.S = false;
                    res.L = "Буфер пуст.";
                    return res;
                }

                m_dateString = System.Text.Encoding.Unicode.GetString(buffer).TrimEnd('\0');

                ClientLogger.Debug($"Даты получены {m_dateString}");
                res.D = m_dateString;

                // ProcessData may call the service again to resave, which overwrites LoadResult
                // set above.
                ProcessData();

                return res;
            }
            catch (Exception ex)
            {
                // Unlike LoadCached, failures here are logged and rethrown.
                ClientLogger.Error("Exception при получении расчетного периода", ex);
                throw;
            }
        }

        #region Implementation of IDisposable

        /// <summary>
        /// Disposes the message form only if it exists and is not already disposed.
        /// </summary>
        public void Dispose()
        {
            if (m_form != null && !m_form.IsDisposed)
            {
                m_form.Dispose();
            }

            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
