/*
 * A dialog for editing one bank record, passed in as a dictionary of field name to value. On load,
 * each of the five known fields found in that dictionary fills its text box and gets a length
 * limit from the optional info object. A missing field disables its box and logs an error. On OK,
 * Result is rebuilt from the text boxes for the same fields, so its keys match the input's keys.
 * Result stays null if the dialog closes without OK. Window bounds are restored at construction
 * and saved on every close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.KSBase;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;

namespace VALSANO.Web.SmartBudget.Forms
{

    /// <summary>
    /// Добавление банка в список банков, которые видны для формирования заявки, плат.пор-в.
    /// </summary>
    public partial class FormAddBank : BoundsStorableForm
    {
        #region Private Constants

        /// <summary>
        /// These names serve both as keys in the row dictionary and as field names passed to m_info
        /// for length limits. Each one maps to a single text box.
        /// </summary>
        private const string BANK_FIELD = "CBANK";
        private const string BANK_NAME_FIELD = "BANK_NAME";
        private const string BANK_SNAME_FIELD = "BANK_SNAME";
        private const string CITY_FIELD = "CITY";
        private const string KS_FIELD = "VALSANO";

        #endregion

        #region Private Fields

        private readonly Dictionary<string, object> m_rowData;
        private readonly Interfaces.IDictionary m_info;

        #endregion

        /// <summary>
        /// Null until OK is clicked. Its values are the text box strings, not the original value
        /// types.
        /// </summary>
        public Dictionary<string, object> Result { get; private set; }

        public FormAddBank(Dictionary<string, object> rowData, Interfaces.IDictionary info)
        {
            // Checked before InitializeComponent, so a bad call fails before any controls are
            // created.
            if (rowData == null) throw new ArgumentNullException("rowData", "Не указан ряд для редактирования");
            InitializeComponent();
            m_rowData = rowData;
            m_info = info;
            // Pairs with SaveBounds in FormAddBank_FormClosing.
            LoadPosition();
        }

        #region Private Methods

        /// <summary>
        /// Получить максимальную длину поля
        /// </summary>
        private int GetMaxLength(string field, int defaultVal)
        {
            // Without an info object every field uses its fallback; for example, the BIC box gets
            // 9.
            if (m_info == null)
            {
                return defaultVal;
            }

            var ml = m_info.GetMaxLength(field);
            // A negative result is treated as unknown. For example, if CITY returns -1, the limit
            // becomes 100.
            if (ml < 0)
            {
                ml = defaultVal;
            }
            return ml;
        }

        /// <summary>
        /// Инициализация формы
        /// </summary>		
        private void FormAddBank_Load(object sender, EventArgs e)
        {
            ClientLogger.Debug("Открываем форму добавления локальной записи банка");

            if (m_rowData.ContainsKey(BANK_FIELD))
            {
                // The limit is set before the text is filled in, with 9 as the fallback for this
                // field.
                bicText.MaxLength = GetMaxLength(BANK_FIELD, 9);
                bicText.Text = m_rowData[BANK_FIELD].ToString();
            }
            else
            {
                ClientLogger.Error(String.Format("Не найден столбец {0}.", BANK_FIELD));
                // The disabled box stays empty, and ubOK_Click leaves this field out of Result.
                bicText.Enabled = false;
            }

            if (m_rowData.ContainsKey(BANK_NAME_FIELD))
            {
                bankText.MaxLength = GetMaxLength(BANK_NAME_FIELD, 20);
                bankText.Text = m_rowData[BANK_NAME_FIELD].ToString();
            }
            else
            {
                ClientLogger.Error(String.Format("Не найден столбец {0}.", BANK_NAME_FIELD));
                bankText.Enabled = false;
            }

            if (m_rowData.ContainsKey(BANK_SNAME_FIELD))
            {
                sbankText.MaxLength = GetMaxLength(BANK_SNAME_FIELD, 20);
                sbankText.Text = m_rowData[BANK_SNAME_FIELD].ToString();
            }
            else
            {
                ClientLogger.Error(String.Format("Не найден столбец {0}.", BANK_SNAME_FIELD));
                sbankText.Enabled = false;
            }

            if (m_rowData.ContainsKey(CITY_FIELD))
            {
                cityText.MaxLength = GetMaxLength(CITY_FIELD, 100);
                cityText.Text = m_rowData[CITY_FIELD].ToString();
            }
            else
            {
                ClientLogger.Error(String.Format("Не найден столбец {0}.", CITY_FIELD));
                cityText.Enabled = false;
            }

            if (m_rowData.ContainsKey(KS_FIELD))
            {
                corrText.MaxLength = GetMaxLength(KS_FIELD, 20);
                corrText.Text = m_rowData[KS_FIELD].ToString();
            }
            else
            {
                ClientLogger.Error(String.Format("Не найден столбец {0}.", KS_FIELD));
                corrText.Enabled = false;
            }
        }

        /// <summary>
        /// Формируем результат
        /// </summary>		
        private void ubOK_Click(object sender, EventArgs e)
        {
            // A new dictionary is built on each click, so values from an earlier click are not
            // merged in.
            Result = new Dictionary<string, object>();
            // Uses the same ContainsKey checks as the load handler, so disabled fields never
            // appear in Result.
            if (m_rowData.ContainsKey(BANK_FIELD))
            {
                Result[BANK_FIELD] = bicText.Text;
            }

            if (m_rowData.ContainsKey(BANK_NAME_FIELD))
            {
                Result[BANK_NAME_FIELD] = bankText.Text;
            }

            if (m_rowData.ContainsKey(BANK_SNAME_FIELD))
            {
                Result[BANK_SNAME_FIELD] = sbankText.Text;
            }

            if (m_rowData.ContainsKey(CITY_FIELD))
            {
                Result[CITY_FIELD] = cityText.Text;
            }

            if (m_rowData.ContainsKey(KS_FIELD))
            {
                Result[KS_FIELD] = corrText.Text;
            }
        }

        private void FormAddBank_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, whether the dialog ends with OK or Cancel.
            SaveBounds();
        }
        #endregion
    }
}
