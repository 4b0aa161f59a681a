/*
 * Edits one correspondent row in a modal dialog. The constructor keeps the row dictionary and an
 * optional field-info source. Load copies each known column into its editor, sets its length limit
 * and disables editors whose column is absent. OK builds Result from only the columns the row has,
 * so Result stays null if the dialog closes any other way. The bank button fills the bank fields
 * from a bank lookup, and closing saves the window bounds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.DocumentClasses;

namespace VALSANO.Web.SmartBudget.Forms
{
	public partial class FormAddCorrespondent : BoundsStorableForm
	{
		private const string CACCOUNT_FIELD = "CACCOUNT";
		private const string CCORR_FIELD = "CCORR";
		private const string CORR_NAME_FIELD = "CORR_NAME";
		private const string CORR_SNAME_FIELD = "CORR_SNAME";
		private const string CBANK_FIELD = "CBANK";
		private const string CPPU_FIELD = "CPPU";
		private const string BANK_NAME_FIELD = "BANK_NAME";
		private const string BANK_SNAME_FIELD = "BANK_SNAME";
		private const string KS_FIELD = "VALSANO";

		/// <summary>
		/// Source row; its keys decide which editors are enabled at load and which keys appear in
		/// Result. It is read without a null check, so it must not be null.
		/// </summary>
		private readonly Dictionary<string, Object> m_rowData;
		/// <summary>
		/// Optional; when null, every editor gets the default length passed to GetMaxLength.
		/// </summary>
		private readonly IDictionary m_info;

		/// <summary>
		/// Null until OK is clicked; each click replaces it with a new dictionary.
		/// </summary>
		private Dictionary<string, Object> m_result;
		private Infragistics.Win.Misc.UltraButton ubOK;
		private Infragistics.Win.UltraWinEditors.UltraTextEditor ute_caccount;

		public Dictionary<string, Object> Result
		{
			get 
			{
				return m_result;
			}
		}

		public FormAddCorrespondent(Dictionary<string, Object> rowData, IDictionary info)
		{
			InitializeComponent();

			m_rowData = rowData;
			m_info = info;

			LoadPosition();
		}

		/// <summary>
		/// Falls back to the default when there is no info source or the reported length is
		/// negative. For example, GetMaxLength(CCORR_FIELD, 10) gives 10 if the info reports -1 and
		/// 12 if it reports 12; zero is passed through unchanged.
		/// </summary>
		private int GetMaxLength(string field, int defaultVal)
		{
			if (m_info == null)
			{
				return defaultVal;
			}

			int result = m_info.GetMaxLength(field);

			if (result < 0)
			{
				result = defaultVal;
			}

			return result;
		}

		private void FormAddCorresponrent_Load(object sender, EventArgs e)
		{
			ClientLogger.Debug("Открываем форму добавления локального корреспондента");

			// Each column follows the same pattern. If present, the limit is set before the text,
			// replacing the designer's limit, and the value must be non-null because ToString is
			// called on it. If absent, an error is logged and the editor is disabled.
			if (m_rowData.ContainsKey(CACCOUNT_FIELD))
			{
				ute_caccount.MaxLength = GetMaxLength(CACCOUNT_FIELD, 20);
				ute_caccount.Text = m_rowData[CACCOUNT_FIELD].ToString();
			}
			else
			{
				ClientLogger.Error(String.Format("Не найден столбец {0}.", CACCOUNT_FIELD));
				ute_caccount.Enabled = false;
			}

			if (m_rowData.ContainsKey(CCORR_FIELD))
			{
				ute_ccorr.MaxLength = GetMaxLength(CCORR_FIELD, 10);
				ute_ccorr.Text = m_rowData[CCORR_FIELD].ToString();
			}
			else
			{
				ClientLogger.Error(String.Format("Не найден столбец {0}.", CCORR_FIELD));
				ute_ccorr.Enabled = false;
			}

			if (m_rowData.ContainsKey(CORR_NAME_FIELD))
			{
				ute_corr_name.MaxLength = GetMaxLength(CORR_NAME_FIELD, 250);
				ute_corr_name.Text = m_rowData[CORR_NAME_FIELD].ToString();
			}
			else
			{
				ClientLogger.Error(String.Format("Не найден столбец {0}.", CORR_NAME_FIELD));
				ute_corr_name.Enabled = false;
			}

			if (m_rowData.ContainsKey(CORR_SNAME_FIELD))
			{
				ute_corr_sname.MaxLength = GetMaxLength(CORR_SNAME_FIELD, 45);
				ute_corr_sname.Text = m_rowData[CORR_SNAME_FIELD].ToString();
			}
			else
			{
				ClientLogger.Error(String.Format("Не найден столбец {0}.", CORR_SNAME_FIELD));
				ute_corr_sname.Enabled = false;
			}

			if (m_rowData.ContainsKey(CBANK_FIELD))
			{
				ute_cbank.MaxLength = GetMaxLength(CBANK_FIELD, 9);
				ute_cbank.Text = m_rowData[CBANK_FIELD].ToString();
			}
			else
			{
				ClientLogger.Error(String.Format("Не найден столбец {0}.", CBANK_FIELD));
				ute_cbank.Enabled = false;
			}

			if (m_rowData.ContainsKey(CPPU_FIELD))
			{
				ute_cppu.MaxLength = GetMaxLength(CPPU_FIELD, 9);
				ute_cppu.Text = m_rowData[CPPU_FIELD].ToString();
			}
			else
			{
				ClientLogger.Error(String.Format("Не найден столбец {0}.", CPPU_FIELD));
				ute_cppu.Enabled = false;
			}

			if (m_rowData.ContainsKey(BANK_NAME_FIELD))
			{
				ute_bank_name.MaxLength = GetMaxLength(BANK_NAME_FIELD, 250);
				ute_bank_name.Text = m_rowData[BANK_NAME_FIELD].ToString();
			}
			else
			{
				ClientLogger.Error(String.Format("Не найден столбец {0}.", BANK_NAME_FIELD));
				ute_bank_name.Enabled = false;
				// The bank button is disabled as well, because the lookup writes its result into
				// the bank name editor.
				bankButton.Enabled = false;
			}

			if (m_rowData.ContainsKey(BANK_SNAME_FIELD))
			{
				ute_bank_sname.MaxLength = GetMaxLength(BANK_SNAME_FIELD, 45);
				ute_bank_sname.Text = m_rowData[BANK_SNAME_FIELD].ToString();
			}
			else
			{
				ClientLogger.Error(String.Format("Не найден столбец {0}.", BANK_SNAME_FIELD));
				ute_bank_sname.Enabled = false;
			}

			if (m_rowData.ContainsKey(KS_FIELD))
			{
				ute_ks.MaxLength = GetMaxLength(KS_FIELD, 20);
				ute_ks.Text = m_rowData[KS_FIELD].ToString();
			}
			else
			{
				ClientLogger.Error(String.Format("Не найден столбец {0}.", KS_FIELD));
				ute_ks.Enabled = false;
			}
			
		}


		private void ubOK_Click(object sender, EventArgs e)
		{
			SaveCorrData();
		}

		/// <summary>
		/// Keys are added only for columns the row contains, so the caller gets back the same set
		/// of keys it passed in. The account is the exception: it is also stored under "caccext".
		/// For example, a row with only CACCOUNT and CBANK yields CACCOUNT, caccext and CBANK.
		/// </summary>
		private void SaveCorrData()
		{
			m_result = new Dictionary<string, object>();

			if (m_rowData.ContainsKey(CACCOUNT_FIELD))
			{
				m_result.Add(CACCOUNT_FIELD, ute_caccount.Text);
				m_result.Add("caccext", ute_caccount.Text);
			}

			if (m_rowData.ContainsKey(CCORR_FIELD))
			{
				m_result.Add(CCORR_FIELD, ute_ccorr.Text);
			}

			if (m_rowData.ContainsKey(CORR_NAME_FIELD))
			{
				m_result.Add(CORR_NAME_FIELD, ute_corr_name.Text);
			}

			if (m_rowData.ContainsKey(CORR_SNAME_FIELD))
			{
				m_result.Add(CORR_SNAME_FIELD, ute_corr_sname.Text);
			}

			if (m_rowData.ContainsKey(CBANK_FIELD))
			{
				m_result.Add(CBANK_FIELD, ute_cbank.Text);
			}

			if (m_rowData.ContainsKey(CPPU_FIELD))
			{
				m_result.Add(CPPU_FIELD, ute_cppu.Text);
			}

			if (m_rowData.ContainsKey(BANK_NAME_FIELD))
			{
				m_result.Add(BANK_NAME_FIELD, ute_bank_name.Text);
			}

			if (m_rowData.ContainsKey(BANK_SNAME_FIELD))
			{
				m_result.Add(BANK_SNAME_FIELD, ute_bank_sname.Text);
			}

			if (m_rowData.ContainsKey(KS_FIELD))
			{
				m_result.Add(KS_FIELD, ute_ks.Text);
			}
		}

		/// <summary>
		/// Runs on every close, Cancel included.
		/// </summary>
		private void FormAddCorrespondent_FormClosing(object sender, FormClosingEventArgs e)
		{
			SaveBounds();
		}

		private void bankButton_Click(object sender, EventArgs e)
		{
			// The order of the column list fixes the Values indices used below: 0 bank name, 1
			// CBANK, 2 KS_FIELD, 3 short name, 4 CITY.
			DocumentClasses.Dictionary bankDic = DocumentClasses.Dictionary.PrepareDictionary("DICTIONARY_BANK", new string[] { BANK_NAME_FIELD, CBANK_FIELD, KS_FIELD, BANK_SNAME_FIELD, "CITY"});
			if (bankDic.GetDictionaryWithProgress() == false)
			{
				return;
			}

			bankDic.MarkerEnabled = false;
			bankDic.Show();
			// Values is null when nothing was picked, and the editors are then left unchanged.
			if (bankDic.Values == null)
			{
				return;
			}

			ute_bank_name.Text = bankDic.Values[0].Trim();
			// The city is trimmed in place so that the EndsWith check compares trimmed text.
			bankDic.Values[4] = bankDic.Values[4].Trim();
			// The city is appended unless the name is empty or already ends with it. For example,
			// "Bank X" with city "Moscow" becomes "Bank X Moscow", and "Bank X Moscow" stays as it
			// is.
			if (!Misc.IsStringEmpty(ute_bank_name.Text) && !ute_bank_name.Text.EndsWith(bankDic.Values[4]))
			{
				ute_bank_name.Text = String.Format("{0} {1}", ute_bank_name.Text, bankDic.Values[4]).Trim();
			}

			ute_cbank.Text = bankDic.Values[1].Trim();
			ute_ks.Text = bankDic.Values[2].Trim();
			ute_bank_sname.Text = bankDic.Values[3].Trim();
		}
	}
}
