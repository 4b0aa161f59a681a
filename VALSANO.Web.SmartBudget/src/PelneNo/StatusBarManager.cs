using System;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinStatusBar;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.PelneNo
{
	/// <summary>
	/// Менеджер статусной панели с индикатором прогресса
	/// </summary>
	public sealed class StatusBarManager : IDisposable
	{
		#region delegration

	    /// <summary>
	    /// Продолжать ли отображение прогресса
	    /// </summary>
	    /// <returns>Признак продолжения</returns>
	    public delegate bool checkDelegate();

		#endregion

		#region public members
        /// <summary>
        /// —татусна€ панель
        /// </summary>
		public const string STATUS_KEY = "status";
        /// <summary>
        /// ѕанель с прогрессом
        /// </summary>
		public const string PROGRESS_KEY = "progress";
        /// <summary>
        /// ѕанель с периодом
        /// </summary>
		public const string PERIOD_KEY = "period";
        /// <summary>
        /// ѕанель с иконкой
        /// </summary>
        public const string IMAGE_KEY = "image";

		/// <summary>
		/// Read without the lock the setter takes; the timer reads it on the UI thread.
		/// </summary>
		private bool m_showProgress;
		/// <summary>
		/// ƒействительно ли отображать прогресс
		/// </summary>
		public bool ShowProgress
		{
			get { return m_showProgress; }
			set
			{
				lock (this)
				{
					m_showProgress = value;
				}
			}
		}

		#endregion

		#region private members

		readonly checkDelegate isContinueDelegate;
		readonly System.Windows.Forms.Timer m_timer = new Timer();
		readonly UltraStatusBar m_statusBar;
        /// <summary>
        /// ¬рем€ темика
        /// </summary>
        public const int TIMER_TICK = 50;

		#endregion

		#region constructor-destructor

		/// <summary>
		/// конструктор
		/// </summary>
		public StatusBarManager(UltraStatusBar statusBar, checkDelegate isStatusbarVisible)
		{
            if (statusBar == null)
            {
                throw new ArgumentNullException("statusBar", "Укажите статусбар для отображения прогресса");
            }
            // The progress, status and period panels must already exist, and the progress panel
            // must have the Progress style; every later method indexes them by key without
            // checking.
            if (statusBar.Panels.IndexOf(STATUS_KEY) < 0
                || statusBar.Panels.IndexOf(PROGRESS_KEY) < 0
                || statusBar.Panels.IndexOf(PERIOD_KEY) < 0
                || statusBar.Panels[PROGRESS_KEY].Style != PanelStyle.Progress)
				throw new ArgumentException("Неверный формат statusBar", "statusBar");
			m_statusBar = statusBar;
            // The progress panel stays hidden until StartProgress is called.
            m_statusBar.Panels[PROGRESS_KEY].Visible = false;
			isContinueDelegate = isStatusbarVisible;
		}

        private void OnTickHandler(object sender, EventArgs e)
        {
            if (m_statusBar == null || m_statusBar.IsDisposed)
            {
                // The window closed while the progress ran: nothing else stops the timer now.
                m_timer.Stop();
                return;
            }
            // Progress keeps running while either the flag is set or the delegate reports true;
            // only when both are false does the timer stop itself.
            if (m_showProgress || (isContinueDelegate != null && isContinueDelegate()))
            {
                IncProgressBar(m_statusBar);
            }
            else
            {
                StopProgress();
            }
        }

		#endregion
		
		#region methods

		///<summary>
        /// Ќачать отображать прогресс
		///</summary>
		///<param name="text">“екст надписи под полоской прогресса</param>
		///<param name="periodPanelVisible">¬идимость панели с датами</param>
		public void StartProgress(string text, bool periodPanelVisible)
        {
			StartProgress(text, false, periodPanelVisible);
        }

		///<summary>
		/// Ќачать отображать прогресс
		///</summary>
		///<param name="text">“екст надписи под полоской прогресса</param>
		///<param name="firstPanelVisible">¬идимость панели со статусом</param>
		///<param name="periodPanelVisible">¬идимость панели с датами</param>
		public void StartProgress(string text, bool firstPanelVisible, bool periodPanelVisible)
		{
			if (m_statusBar.IsDisposed)
			{
				return;
			}
			// The label is updated even while progress is already running, so a repeat call only
			// changes the text.
			m_statusBar.Panels[PROGRESS_KEY].ProgressBarInfo.Label = text;
			// A running timer means Tick is already subscribed; subscribing again would make each
			// tick advance the bar more than once.
			if (m_timer.Enabled)
			{
				return;
			}
            m_statusBar.Panels[PROGRESS_KEY].ProgressBarInfo.Value = 1;
            SetStatusBarInfo(m_statusBar, firstPanelVisible, periodPanelVisible);
			
			m_statusBar.Panels[PROGRESS_KEY].Visible = true;
			// A tick every 50 ms moves the bar one segment at a time.
			m_timer.Interval = TIMER_TICK;
			m_timer.Tick += OnTickHandler;
            m_timer.Start();
		}
		///<summary>
		/// ѕрекратить отображение прогресса
		///</summary>
		public void StopProgress()
		{
			if (m_statusBar.IsDisposed)
			{
				return;
			}
			m_statusBar.Panels[PROGRESS_KEY].Visible = false;
            // Unsubscribing here pairs with the subscription in StartProgress, so a later start
            // attaches exactly one handler.
            m_timer.Tick -= OnTickHandler;
            m_timer.Stop();
		}

		/// <summary>
		/// »нициализаци€ свойств статусбара
		/// </summary>
		/// <param name="statusBar">—тастус-бар, полученный в конструкторе</param>
		/// <param name="statusPanelVisible">¬идимость панели со статусом</param>
		/// <param name="periodPanelVisible">¬идимость панели с датами</param>
		public static void SetStatusBarInfo(UltraStatusBar statusBar, bool statusPanelVisible, bool periodPanelVisible)
		{
			if (statusBar == null)
			{
				throw new ArgumentNullException("statusBar", "Не инициализирован статусбар.");
			}
			if ( statusBar.IsDisposed )
			{
				return;
			}
			statusBar.Text = "";
			statusBar.Panels[STATUS_KEY].Visible = statusPanelVisible;
			// The period text shows the current date, then the range, for example "15.03.2024
			// [01.01.2024-31.12.2024]", using the short date format of the current culture.
			DateManager dateManager = DateManager.GetDateManager();
			dateManager.GetData();
						string sPeriod = string.Format("{0}  [{1}-{2}]", 
				dateManager.Current.ToShortDateString(),
				dateManager.Begin.ToShortDateString(),
				dateManager.End.ToShortDateString());
            statusBar.Panels[PERIOD_KEY].Text = sPeriod; 
            statusBar.Panels[PERIOD_KEY].Visible = periodPanelVisible;
			// Turning off OS themes lets the segmented progress style set below take effect.
			statusBar.UseOsThemes = DefaultableBoolean.False;

            statusBar.Panels[PROGRESS_KEY].ProgressBarInfo.Style = Infragistics.Win.UltraWinProgressBar.ProgressBarStyle.Segmented;
		}

        /// <summary>
        /// »нкримент прогрессбара
        /// </summary>
        /// <param name="statusBar">—тастус-бар</param>
        private void IncProgressBar(UltraStatusBar statusBar)
        {
			if (m_statusBar.IsDisposed)
			{
				return;
			}
			// When the bar reaches Maximum it wraps back to 1, so the bar cycles instead of
			// showing real completion.
			if (statusBar.Panels[PROGRESS_KEY].ProgressBarInfo.Maximum == statusBar.Panels[PROGRESS_KEY].ProgressBarInfo.Value )
            {
                statusBar.Panels[PROGRESS_KEY].ProgressBarInfo.Value = 1;
            }
            else
            {
                statusBar.Panels[PROGRESS_KEY].ProgressBarInfo.Value += 1;
            }
        }

		/// <summary>
		/// ”становить видимость панельки с иконкой
		/// </summary>
		/// <param name="visible">ѕризнак видимости панели (показывать или нет)</param>
		public void SetImagePanelVisible(bool visible)
		{
			if (m_statusBar.IsDisposed)
			{
				return;
			}
			// The image panel is optional, unlike the three panels checked in the constructor.
			if (m_statusBar.Panels.IndexOf(IMAGE_KEY) < 0)
			{
				return;
			}
			m_statusBar.Panels[IMAGE_KEY].Visible = visible;
		}
		#endregion

		#region public methods

        /// <summary>
        /// Освободить таймер
        /// </summary>
		public void Dispose()
		{
			// The status bar itself is not disposed; it belongs to whoever passed it in.
			if (m_timer != null)
			{
                m_timer.Dispose();
			}
			GC.SuppressFinalize(this);
		}

		#endregion


	}
}
