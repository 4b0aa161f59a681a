/*
 * Edits a two-string date condition in a dialog: element 0 is display text, element 1 is a quoted
 * "X and Y" date-range fragment. On load, InitData parses the incoming pair to pick a radio option
 * and preset the editors. The OK handler rebuilds both strings from whichever option is checked.
 * Result returns the caller's array until OK replaces it with a new one.
 */
using System;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.KSBase;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;
using Infragistics.Win;
using System.Text.RegularExpressions;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Forms
{
    public partial class FormSearchDate : Form
    {
        /// <summary>
        /// Index 0 holds the human-readable text, and index 1 holds the quoted range expression;
        /// InitData reads both elements.
        /// </summary>
        private string[] m_result;
        public string[] Result { get { return m_result; } }

        #region Form events
        public FormSearchDate(string[] data)
        {
            InitializeComponent();
            m_result = data;
        }

        private void FormSearchDate_Load(object sender, EventArgs e)
        {
            InitData();
        }
        #endregion

        #region Service

        private void InitData()
        {
            try
            {
                // Clearing all date editors first keeps the editors of the options not chosen
                // empty.
                lowDate.Value = DBNull.Value;
                highDate.Value = DBNull.Value;
                forDate.Value = DBNull.Value;
                // An empty range expression selects the empty option without examining the text.
                if (Misc.IsStringEmpty(m_result[1]))
                {
                    emptyRadio.Checked = true;
                    return;
                }
                // The split uses the literal "and", case-sensitive, and each part is trimmed of
                // spaces, quotes and newlines. For example, "'A' and 'B'" gives A and B.
                string[] sa = Regex.Split(m_result[1], "and");
                char[] trimChars = { ' ', '\'', '"', '\n' };
                sa[0] = sa[0].Trim(trimChars);
                if (sa.Length>1)
                sa[1] = sa[1].Trim(trimChars);
                // The option is inferred from the display text. The month and day checks must stay
                // before the "За" check, because "За последние N месяцев" also starts with "За".
                if (m_result[0].Trim().StartsWith("Между"))
                {
                    beetweenRadio.Checked = true;
                    lowDate.Value = DateTimeConverter.ConvertDT(sa[0]);
                    highDate.Value = DateTimeConverter.ConvertDT(sa[1]);
                }
                else if (m_result[0].Contains("месяц") || m_result[0].Contains("мес."))
                {
                    lastMonthesRadio.Checked = true;
                    DateTime endDate = DateTimeConverter.ConvertDT(sa[1]);
                    DateTime beginDate = DateTimeConverter.ConvertDT(sa[0]);
                    // Counts calendar months only. A begin in month 3 and an end in month 1 of the
                    // next year gives 12 + 1 - 3 = 10.
                    monthEditor.Value = (endDate.Year - beginDate.Year) * 12 + endDate.Month - beginDate.Month;
                }
                else if (m_result[0].Contains("дней") || m_result[0].Contains("дн."))
                {
                    lastDaysRadio.Checked = true;
                    TimeSpan ts = DateTimeConverter.ConvertDT(sa[1]) - DateTimeConverter.ConvertDT(sa[0]);
                    // Whole days of the span; any partial day is dropped.
                    daysEditor.Value =(int) ts.Days;
                }
                else if (m_result[0].Trim().StartsWith("За"))
                {
                    forRadio.Checked = true;
                    forDate.Value = DateTimeConverter.ConvertDT(sa[0]);
                }
                else emptyRadio.Checked = true;
            }
            catch (Exception e)
            {
                // Any parse error is logged and shown to the user, and the controls keep whatever
                // was already set.
                ClientLogger.Error(@"Ошибка загрузки даты. ", e);
                MessageBox.Show("Ошибка загрузки данных.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        private void okButton_Click(object sender, EventArgs e)
        {
            // A fresh array is created, so the array passed to the constructor is not modified. If
            // no radio button is checked, both elements stay null.
            m_result = new string[2];
            if (beetweenRadio.Checked)
            {
                m_result[0] = string.Format("Между {0} и {1}", lowDate.DateTime.ToShortDateString(), highDate.DateTime.ToShortDateString());
                m_result[1] = string.Format("''''{0}'''' and ''''{1}''''", DateTimeConverter.ConvertDBDate(lowDate.DateTime), DateTimeConverter.ConvertDBDate(highDate.DateTime));
            }
            else if (forRadio.Checked)
            {
                m_result[0] = string.Format("За {0}", forDate.DateTime.ToShortDateString());
                // Covers one whole day, from the chosen date up to the next day minus 2
                // milliseconds.
                m_result[1] = string.Format("''''{0}'''' and dateadd( millisecond, -2, dateadd(day, 1,''''{0}''''))", DateTimeConverter.ConvertDBDate(forDate.DateTime));
            }
            else if (lastMonthesRadio.Checked)
            {
                DateTime startDate = DateTime.Now;
                int monthValue = (int)monthEditor.Value;
                // Relative ranges are anchored to the current time, which also serves as their end
                // bound.
                startDate = startDate.AddMonths(-monthValue);
                m_result[0] = string.Format("За последние {0} месяцев", monthValue);
                m_result[1] = string.Format("''''{0}'''' and ''''{1}''''", DateTimeConverter.ConvertDBDate(startDate), DateTimeConverter.ConvertDBDate(DateTime.Now));
            }
            else if (lastDaysRadio.Checked)
            {
                DateTime startDate = DateTime.Now;
                int days = (int)daysEditor.Value;         
                startDate = startDate.AddDays(-days);
                m_result[0] = string.Format("За последние {0} дней", days);
                m_result[1] = string.Format("''''{0}'''' and ''''{1}''''", DateTimeConverter.ConvertDBDate(startDate), DateTimeConverter.ConvertDBDate(DateTime.Now));
            }
            else if (emptyRadio.Checked)
            {
                // The empty option yields two empty strings.
                m_result[0] = "";
                m_result[1] = "";
            }
        }
    }
}
