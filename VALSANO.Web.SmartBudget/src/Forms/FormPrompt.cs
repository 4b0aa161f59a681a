/*
 * Modal OK/Cancel question whose title, text and OK caption come from the constructor; the caller
 * reads the answer from the dialog result, and Enter and Esc map to the two buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VALSANO.Web.SmartBudget.Forms
{
    /// <summary>
    /// Вопрос пользователю с ответом OK / Отмена (макрос validuserprompt: PromptMsg = "заголовок,текст,кнопка").
    /// </summary>
    public class FormPrompt : Form
    {
        private Label lblMessage;
        private Button ubOK;
        private Button ubCancel;

        /// <param name="caption">Заголовок окна</param>
        /// <param name="message">Текст вопроса</param>
        /// <param name="okText">Надпись кнопки подтверждения (пусто - "OK")</param>
        public FormPrompt(string caption, string message, string okText)
        {
            InitializeComponent();
            // A null caption or message becomes empty; a blank or whitespace-only okText keeps the
            // default "OK".
            Text = caption == null ? "" : caption.Trim();
            lblMessage.Text = message == null ? "" : message.Trim();
            if (!string.IsNullOrEmpty(okText) && okText.Trim().Length > 0)
                ubOK.Text = okText.Trim();
        }

        /// <summary>
        /// The label is anchored on all sides and grows with the form, while the buttons stay at
        /// the bottom-right.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.ubOK = new Button();
            this.ubCancel = new Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(336, 64);
            this.lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // ubOK
            // 
            this.ubOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.ubOK.DialogResult = DialogResult.OK;
            this.ubOK.Location = new Point(180, 84);
            this.ubOK.Name = "ubOK";
            this.ubOK.Size = new Size(80, 24);
            this.ubOK.TabIndex = 0;
            this.ubOK.Text = "OK";
            // 
            // ubCancel
            // 
            this.ubCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.ubCancel.DialogResult = DialogResult.Cancel;
            this.ubCancel.Location = new Point(268, 84);
            this.ubCancel.Name = "ubCancel";
            this.ubCancel.Size = new Size(80, 24);
            this.ubCancel.TabIndex = 1;
            this.ubCancel.Text = "Отмена";
            // 
            // FormPrompt
            // 
            this.AcceptButton = this.ubOK;
            this.CancelButton = this.ubCancel;
            this.ClientSize = new Size(360, 116);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.ubOK);
            this.Controls.Add(this.ubCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPrompt";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
