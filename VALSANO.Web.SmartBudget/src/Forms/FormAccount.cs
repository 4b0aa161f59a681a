/*
 * Dialog for picking the default personal account: a text box starts with the current account,
 * "..." opens the account selection from PersonalAccount, and OK checks a typed number through
 * PersonalAccount.SetAccount. OK closes the dialog only when the text is unchanged, when
 * SetAccount resolved it, or when the field was left blank; Cancel closes with
 * DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Classes;

namespace VALSANO.Web.SmartBudget.Forms
{
    /// <summary>
    /// Выбор лицевого счета по умолчанию: ввод номера (PersonalAccount.SetAccount) или выбор из
    /// справочника (PersonalAccount.SelectAccount). Сохраняет на сервере вызывающий.
    /// </summary>
    public class FormAccount : Form
    {
        private readonly PersonalAccount m_account;
        private readonly TextBox tbAccount;

        public FormAccount(PersonalAccount account)
        {
            m_account = account;

            Controls.Add(new Label { Text = "Лицевой счет", Location = new Point(12, 15), AutoSize = true });
            tbAccount = new TextBox { Name = "tbAccount", Location = new Point(100, 12), Width = 200, Text = account.Account };
            var btSelect = new Button { Name = "btSelect", Text = "...", Location = new Point(305, 11), Size = new Size(27, 22) };
            var btOk = new Button { Name = "btOk", Text = "OK", Location = new Point(160, 48), Size = new Size(80, 25) };
            var btCancel = new Button { Name = "btCancel", Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(250, 48), Size = new Size(80, 25) };
            btSelect.Click += btSelect_Click;
            btOk.Click += btOk_Click;
            Controls.Add(tbAccount);
            Controls.Add(btSelect);
            Controls.Add(btOk);
            Controls.Add(btCancel);
            AcceptButton = btOk;
            CancelButton = btCancel;

            ClientSize = new Size(344, 85);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FormAccount";
            Text = "Лицевой счет по умолчанию";
        }

        private void btSelect_Click(object sender, EventArgs e)
        {
            // The text box is updated only when SelectAccount reports a choice.
            if (m_account.SelectAccount())
                tbAccount.Text = m_account.Account;
        }

        /// <summary>
        /// Введенный номер ищется в справочнике; не найденный - выбирается из списка.
        /// </summary>
        private void btOk_Click(object sender, EventArgs e)
        {
            // Unchanged text skips the lookup, so OK right after a "..." pick closes at once.
            if (tbAccount.Text != m_account.Account)
            {
                string account = m_account.SetAccount(tbAccount.Text);
                // An empty result for non-blank input keeps the dialog open. Blank input with an
                // empty result goes on, so a cleared field closes with OK and empty text.
                if (account.Length == 0 && tbAccount.Text.Trim().Length != 0)
                    return;
                // The box shows whatever SetAccount returned, which may differ from the typed
                // text.
                tbAccount.Text = account;
            }
            // Setting DialogResult on a modal dialog closes it.
            DialogResult = DialogResult.OK;
        }
    }
}
