/*
 * Shows the smart client's settings in a dialog built entirely in code and, on OK, writes the
 * edited values back to SmartClientSettings and ClientLogger. The constructor reads every current
 * value into its control, stacks six labelled rows with AddRow, then lays thirteen check boxes out
 * in two columns and puts the buttons below them, sizing the form from the final running top.
 * Check box i is tied to setting i only through the parallel getter and setter arrays, so the
 * three arrays must keep the same order and length. Cancel leaves every setting untouched, because
 * btOk_Click is the only place that writes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.PelneNo;

namespace VALSANO.Web.SmartBudget.Forms
{
    /// <summary>
    /// Настройки Smart-клиента (SmartClientSettings) и уровень логгирования (ClientLogger.LogLevel).
    /// Настройки записываются в файл конфигурации при выходе (SmartClientSettings.Save).
    /// </summary>
    public class FormSettings : Form
    {
        /// <summary>
        /// Items of the level list. The current ClientLogger.LogLevel is selected only if it equals
        /// one of these strings exactly, case included.
        /// </summary>
        private static readonly string[] m_logLevels = { "DEBUG", "ERROR", "OFF" };

        private readonly TextBox tbAppServer;
        private readonly NumericUpDown nuServiceTimeout;
        private readonly TextBox tbConnectionId;
        private readonly TextBox tbReaderDllPath;
        private readonly TextBox tbPrimaryScannedPath;
        private readonly ComboBox cbLogLevel;
        /// <summary>
        /// m_flags[i] shows what m_flagGetters[i] reads and, on OK, is written through
        /// m_flagSetters[i]. The index is the only link between the three arrays.
        /// </summary>
        private readonly CheckBox[] m_flags;
        private readonly Func<bool>[] m_flagGetters;
        private readonly Action<bool>[] m_flagSetters;

        public FormSettings()
        {
            tbAppServer = new TextBox { Name = "tbAppServer", Width = 330, Text = SmartClientSettings.AppServer };
            // Maximum is raised in the initializer, before Value is set, because NumericUpDown
            // rejects a Value above its Maximum, which is 100 by default. It also keeps the cast
            // back to int in btOk_Click from overflowing.
            nuServiceTimeout = new NumericUpDown { Name = "nuServiceTimeout", Width = 100, Maximum = int.MaxValue, Increment = 1000 };
            // A negative stored timeout is shown as 0, because a Value below Minimum (0 by
            // default) throws.
            nuServiceTimeout.Value = Math.Max(0, SmartClientSettings.ServiceTimeout);
            tbConnectionId = new TextBox { Name = "tbConnectionId", Width = 100, Text = SmartClientSettings.ConnectionId };
            tbReaderDllPath = new TextBox { Name = "tbReaderDllPath", Width = 330, Text = SmartClientSettings.ReaderDllPath };
            tbPrimaryScannedPath = new TextBox { Name = "tbPrimaryScannedPath", Width = 330, Text = SmartClientSettings.PrimaryScannedPath };
            cbLogLevel = new ComboBox { Name = "cbLogLevel", Width = 100, DropDownStyle = ComboBoxStyle.DropDownList };
            cbLogLevel.Items.AddRange(m_logLevels);
            // If the stored level is not in the list, no item is selected, and btOk_Click then
            // leaves the level as it was.
            cbLogLevel.SelectedItem = ClientLogger.LogLevel;

            // Running vertical position shared by the AddRow calls and the check box grid. It
            // starts at 12 and is 180 after the six rows (12 + 6 × 28).
            int top = 12;
            AddRow("Сервер приложений", tbAppServer, ref top);
            AddRow("Таймаут сервиса, мс", nuServiceTimeout, ref top);
            AddRow("Соединение (0 - без дозвона)", tbConnectionId, ref top);
            AddRow("Библиотека сканера", tbReaderDllPath, ref top);
            AddRow("Папка сканов", tbPrimaryScannedPath, ref top);
            AddRow("Уровень логгирования", cbLogLevel, ref top);

            // Captions in the same order as the getters and setters below. The loop runs to
            // captions.Length, so a shorter getter or setter array would throw an index error.
            string[] captions =
                {
                    "Показывать окно дозвона", "Поддерживать соединение", "Сохранять положение окон",
                    "Окна документов вкладками", "Обновлять список документов", "Сохранять документы с сервера",
                    "Подписывать первичные документы", "Обновлять навигатор с сервера", "Обновлять панели инструментов с сервера",
                    "Обновлять схемы документов с сервера", "Обновлять расчетный период с сервера", "Обновлять настройки комплекса с сервера",
                    "Пропускать программный контроль"
                };
            m_flagGetters = new Func<bool>[]
                {
                    () => SmartClientSettings.ShowConnectDialog, () => SmartClientSettings.KeepAlive, () => SmartClientSettings.SaveWindowPosition,
                    () => SmartClientSettings.TabbedMdiView, () => SmartClientSettings.RefreshDocumentList, () => SmartClientSettings.SaveServerDocs,
                    () => SmartClientSettings.SignPrimarySave, () => SmartClientSettings.ForceNavigator, () => SmartClientSettings.ForceToolbar,
                    () => SmartClientSettings.ForceDocumentSchema, () => SmartClientSettings.ForceDates, () => SmartClientSettings.ForceComplexSettings,
                    () => SmartClientSettings.PassSoftControl
                };
            m_flagSetters = new Action<bool>[]
                {
                    v => SmartClientSettings.ShowConnectDialog = v, v => SmartClientSettings.KeepAlive = v, v => SmartClientSettings.SaveWindowPosition = v,
                    v => SmartClientSettings.TabbedMdiView = v, v => SmartClientSettings.RefreshDocumentList = v, v => SmartClientSettings.SaveServerDocs = v,
                    v => SmartClientSettings.SignPrimarySave = v, v => SmartClientSettings.ForceNavigator = v, v => SmartClientSettings.ForceToolbar = v,
                    v => SmartClientSettings.ForceDocumentSchema = v, v => SmartClientSettings.ForceDates = v, v => SmartClientSettings.ForceComplexSettings = v,
                    v => SmartClientSettings.PassSoftControl = v
                };
            m_flags = new CheckBox[captions.Length];
            for (int i = 0; i < captions.Length; i++)
            {
                // Flag i goes to column i % 2 (x 12 or 312) and row i / 2, with rows 24 px apart.
                // With top at 180, flag 12 lands at (12, 324).
                m_flags[i] = new CheckBox
                    {
                        Text = captions[i],
                        Checked = m_flagGetters[i](),
                        AutoSize = true,
                        Location = new Point(12 + (i % 2) * 300, top + (i / 2) * 24)
                    };
                Controls.Add(m_flags[i]);
            }
            // The row count rounds up for an odd number of flags. 13 flags give (13 + 1) / 2 = 7
            // rows, so top grows by 7 × 24 + 12 = 180, from 180 to 360.
            top += (captions.Length + 1) / 2 * 24 + 12;

            // Both buttons close the dialog through their DialogResult. Only OK has a Click
            // handler, and it runs before the modal dialog returns.
            var btOk = new Button { Name = "btOk", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(350, top), Size = new Size(80, 25) };
            var btCancel = new Button { Name = "btCancel", Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(440, top), Size = new Size(80, 25) };
            btOk.Click += btOk_Click;
            Controls.Add(btOk);
            Controls.Add(btCancel);
            AcceptButton = btOk;
            CancelButton = btCancel;

            // Leaves 37 px below top for the 25 px buttons and a margin: 360 + 37 = 397.
            ClientSize = new Size(610, top + 37);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FormSettings";
            Text = "Настройки";
        }

        /// <summary>
        /// Puts the caption label at x 12, 3 px lower so it lines up with the control's text. The
        /// control goes at x 190, and top moves down 28 for the next row.
        /// </summary>
        private void AddRow(string caption, Control control, ref int top)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, top + 3), AutoSize = true });
            control.Location = new Point(190, top);
            Controls.Add(control);
            top += 28;
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // Text values are trimmed before storing, so spaces typed around them are not kept.
            SmartClientSettings.AppServer = tbAppServer.Text.Trim();
            // The spinner's Maximum is int.MaxValue, so this cast cannot overflow.
            SmartClientSettings.ServiceTimeout = (int)nuServiceTimeout.Value;
            SmartClientSettings.ConnectionId = tbConnectionId.Text.Trim();
            SmartClientSettings.ReaderDllPath = tbReaderDllPath.Text.Trim();
            SmartClientSettings.PrimaryScannedPath = tbPrimaryScannedPath.Text.Trim();
            // Every check box is written back through the setter with the same index, whether or
            // not it changed.
            for (int i = 0; i < m_flags.Length; i++)
                m_flagSetters[i](m_flags[i].Checked);
            // The level is assigned only when an item is selected and it differs from the current
            // level. An unchanged level never reaches the ClientLogger.LogLevel setter.
            if (cbLogLevel.SelectedItem != null && (string)cbLogLevel.SelectedItem != ClientLogger.LogLevel)
                ClientLogger.LogLevel = (string)cbLogLevel.SelectedItem;
        }
    }
}
