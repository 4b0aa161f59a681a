/*
 * Dialog over a DateManager that the caller has already filled; the constructor builds the
 * controls in code, shows the manager's values and only then attaches change events. Each edit
 * copies every field back into the manager, lets UpdatePeriodParams recompute the period from the
 * date that changed, and redisplays the result under m_updating so those writes don't retrigger
 * Recount. OK copies the values once more together with the every-day flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.PelneNo;

namespace VALSANO.Web.SmartBudget.Forms
{
    /// <summary>
    /// Правка расчетного периода (DateManager): рабочая дата, начало и конец, вид периода,
    /// смена даты каждый день. Границы пересчитывает DateManager.UpdatePeriodParams; сохраняет
    /// вызывающий (DateManager.Save).
    /// </summary>
    public class FormPeriod : Form
    {
        /// <summary>
        /// Подписи видов периода (ShowFor 1..4), если сервер их не прислал
        /// </summary>
        private static readonly string[] m_defaultShowFor = { "За месяц", "За неделю", "За день", "За период" };

        /// <summary>
        /// The dialog writes into this instance directly while editing, not only on OK.
        /// </summary>
        private readonly DateManager m_dateManager;
        private readonly ComboBox cbShowFor;
        private readonly DateTimePicker dtCurrent;
        private readonly DateTimePicker dtBegin;
        private readonly DateTimePicker dtEnd;
        private readonly CheckBox chChangeEveryDay;
        /// <summary>
        /// Значения пишутся в пикеры кодом: их события в это время не пересчитывают период
        /// </summary>
        private bool m_updating;

        public FormPeriod(DateManager dateManager)
        {
            m_dateManager = dateManager;

            cbShowFor = new ComboBox { Name = "cbShowFor", DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            // Server captions are used only when there are exactly four; list index i corresponds
            // to ShowFor i + 1.
            string[] captions = dateManager.ShowForList != null && dateManager.ShowForList.Length == m_defaultShowFor.Length
                                    ? dateManager.ShowForList
                                    : m_defaultShowFor;
            cbShowFor.Items.AddRange(captions);
            dtCurrent = new DateTimePicker { Name = "dtCurrent", Format = DateTimePickerFormat.Short, Width = 200 };
            dtBegin = new DateTimePicker { Name = "dtBegin", Format = DateTimePickerFormat.Short, Width = 200 };
            dtEnd = new DateTimePicker { Name = "dtEnd", Format = DateTimePickerFormat.Short, Width = 200 };
            chChangeEveryDay = new CheckBox { Name = "chChangeEveryDay", Text = "Менять рабочую дату каждый день", AutoSize = true };

            // Each row advances top by 30: after four rows top is 132, the checkbox sits at 132,
            // the buttons at 162, and the client height is 162 + 37 = 199.
            int top = 12;
            AddRow("Вид периода", cbShowFor, ref top);
            AddRow("Рабочая дата", dtCurrent, ref top);
            AddRow("Начало периода", dtBegin, ref top);
            AddRow("Конец периода", dtEnd, ref top);
            chChangeEveryDay.Location = new Point(130, top);
            Controls.Add(chChangeEveryDay);
            top += 30;

            var btOk = new Button { Name = "btOk", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(160, top), Size = new Size(80, 25) };
            var btCancel = new Button { Name = "btCancel", Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(250, top), Size = new Size(80, 25) };
            btOk.Click += btOk_Click;
            Controls.Add(btOk);
            Controls.Add(btCancel);
            AcceptButton = btOk;
            CancelButton = btCancel;

            ClientSize = new Size(390, top + 37);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "FormPeriod";
            Text = "Расчетный период";

            // Values are shown before the handlers are attached, so these initial assignments
            // never call Recount.
            ShowValues();
            chChangeEveryDay.Checked = dateManager.ChangeDateEveryDay;
            // A change of period type is recounted from the working date, the same as editing
            // dtCurrent.
            cbShowFor.SelectedIndexChanged += (s, e) => Recount(DateManager.BaseDate.bdCurrent);
            dtCurrent.ValueChanged += (s, e) => Recount(DateManager.BaseDate.bdCurrent);
            dtBegin.ValueChanged += (s, e) => Recount(DateManager.BaseDate.bdBegin);
            dtEnd.ValueChanged += (s, e) => Recount(DateManager.BaseDate.bdEnd);
        }

        private void AddRow(string caption, Control control, ref int top)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(12, top + 3), AutoSize = true });
            control.Location = new Point(130, top);
            Controls.Add(control);
            top += 30;
        }

        private void ShowValues()
        {
            m_updating = true;
            // A ShowFor outside 1..count leaves the selection as it is; if nothing is ever
            // selected, AcceptValues writes ShowFor 0.
            if (m_dateManager.ShowFor >= 1 && m_dateManager.ShowFor <= cbShowFor.Items.Count)
                cbShowFor.SelectedIndex = m_dateManager.ShowFor - 1;
            dtCurrent.Value = m_dateManager.Current;
            dtBegin.Value = m_dateManager.Begin;
            dtEnd.Value = m_dateManager.End;
            m_updating = false;
        }

        /// <summary>
        /// Пересчитывает период от измененной даты и показывает новые границы.
        /// </summary>
        private void Recount(DateManager.BaseDate changed)
        {
            // Skips the ValueChanged events raised by ShowValues' own writes.
            if (m_updating)
                return;
            AcceptValues();
            // The manager recomputes from the changed date, and ShowValues then displays whatever
            // bounds it produced.
            m_dateManager.UpdatePeriodParams(changed);
            ShowValues();
        }

        private void AcceptValues()
        {
            m_dateManager.ShowFor = cbShowFor.SelectedIndex + 1;
            // Date drops the time part, so only calendar days reach the manager.
            m_dateManager.Current = dtCurrent.Value.Date;
            m_dateManager.Begin = dtBegin.Value.Date;
            m_dateManager.End = dtEnd.Value.Date;
        }

        private void btOk_Click(object sender, EventArgs e)
        {
            // The OK button's DialogResult closes the form after this handler; ChangeDateEveryDay
            // is written only here, so Cancel leaves it unchanged.
            AcceptValues();
            m_dateManager.ChangeDateEveryDay = chChangeEveryDay.Checked;
        }
    }
}
