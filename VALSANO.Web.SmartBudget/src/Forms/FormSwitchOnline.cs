/*
 * Builds in code a fixed-size modal dialog that offers to switch back online after the server
 * connection is lost. Each button closes the form through its DialogResult, Yes or No. Only the
 * Yes button also sets the shared ObjectManager.SwitchOnline flag, which the caller reads after
 * the dialog returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Service;

namespace VALSANO.Web.SmartBudget.Forms
{
    /// <summary>
    /// Вопрос о переходе в режим он-лайн, когда соединение с сервером потеряно.
    /// ServiceWrapper.ConfirmServiceConnect показывает форму и при ответе Yes дозванивается
    /// (KSDial); форма ставит ObjectManager.SwitchOnline, чтобы следующее удачное подключение
    /// к сервису вернуло состояние Online.
    /// </summary>
    public class FormSwitchOnline : Form
    {
        private readonly Label lbMessage;
        private readonly Button btYes;
        private readonly Button btNo;

        public FormSwitchOnline()
        {
            lbMessage = new Label
                {
                    Location = new Point(12, 12),
                    Size = new Size(320, 48),
                    Text = "Нет соединения с сервером.\r\nПерейти в режим он-лайн и подключиться к серверу?"
                };
            btYes = new Button
                {
                    Name = "btYes",
                    Text = "Подключиться",
                    Location = new Point(140, 70),
                    Size = new Size(92, 25),
                    DialogResult = DialogResult.Yes
                };
            btNo = new Button
                {
                    Name = "btNo",
                    Text = "Отмена",
                    Location = new Point(240, 70),
                    Size = new Size(92, 25),
                    DialogResult = DialogResult.No
                };
            // Only Yes has a Click handler, so the flag is raised only by an explicit Yes. The
            // button's DialogResult still closes the form.
            btYes.Click += btYes_Click;

            Controls.Add(lbMessage);
            Controls.Add(btYes);
            Controls.Add(btNo);
            // Enter acts as a Yes press and so also sets the flag, while Esc returns No and leaves
            // the flag untouched.
            AcceptButton = btYes;
            CancelButton = btNo;
            ClientSize = new Size(344, 105);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FormSwitchOnline";
            Text = "Отсоединенный режим";
        }

        /// <summary>
        /// ConfirmServiceConnect сбрасывает флаг, если дозвониться не удалось.
        /// </summary>
        private void btYes_Click(object sender, EventArgs e)
        {
            // This runs before ShowDialog returns Yes, so the caller already sees the flag set.
            ObjectManager.SwitchOnline = true;
        }
    }
}
