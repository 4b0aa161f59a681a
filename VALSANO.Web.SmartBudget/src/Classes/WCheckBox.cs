/*
 * Wraps an UltraCheckEditor as a form control whose text and value are "1" when checked and "0"
 * when not. The constructor creates the editor and hands it to the base as m_control. The change
 * handler is attached only when the base raises Initialized, so setting content before that point
 * sends no change notification to OnChanged.
 */
using System;
using System.Data;
using Infragistics.Win.UltraWinEditors;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Чекбокс на форме
    /// </summary>
    public class WCheckBox : ControlTemplate
    {
        private UltraCheckEditor m_thisEditor;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="dataRow">Строка с описанием контрола</param>
        public WCheckBox(DataRow dataRow)
            : base(dataRow)
        {
            m_thisEditor = new UltraCheckEditor();
            Initialized += new EventHandler(AfterInit);
            m_control = m_thisEditor;
        }

        /// <summary>
        /// Runs once the base reports initialization, so every check or uncheck after that reaches
        /// OnChanged.
        /// </summary>
        private void AfterInit(object sender, EventArgs args)
        {
            SetHandlers(true);
        }

        /// <summary>
        /// Подписка/отписка на события контрола
        /// </summary>
        /// <param name="state"></param>
        protected override void SetHandlers(bool state)
        {
            if (state)
            {
                m_thisEditor.CheckedChanged += new EventHandler(OnChanged);
                return;
            }
            // Removing a newly created delegate still detaches the earlier one, because delegates
            // compare equal by target and method.
            m_thisEditor.CheckedChanged -= new EventHandler(OnChanged);
        }

        /// <summary>
        /// Установка содержимого контрола
        /// </summary>
        /// <param name="content"></param>
        public override void SetControlContent(ControlContent content)
        {
            base.SetControlContent(content);
            // Any text other than exactly "1", such as "true" or "0", leaves the box unchecked.
            m_thisEditor.Checked = content.Text.ToString() == "1";
        }

        /// <summary>
        /// Получение содержимого контрола
        /// </summary>
        /// <returns></returns>
        public override ControlContent GetContent()
        {
            ControlContent content = new ControlContent();
            content.Text = m_thisEditor.Checked ? "1" : "0";
            content.Value = m_thisEditor.Checked ? "1" : "0";
            return content;
        }

        protected override object GetValue()
        {
            return Text;
        }

        protected override void SetValue(object value)
        {
            // A null value becomes null text, which SetText treats like "0" and so unchecks the
            // box.
            string text = value != null ? value.ToString() : null;
            SetText(text);
        }

        protected override string GetText()
        {
            return m_thisEditor.Checked ? "1" : "0";
        }

        protected override void SetText(string text)
        {
            m_thisEditor.Checked = text == "1";
        }
    }
}
