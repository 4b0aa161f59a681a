/*
 * Keeps message boxes from blocking a test. A 50 ms WinForms timer, started in the constructor,
 * polls the open forms on the UI thread whenever a message loop runs, including the modal loop of
 * a box itself. Each visible form whose type is named MessageBoxForm has its text appended to
 * Asked and its DialogResult set to Answer, which ends the modal box. Answer may be changed
 * between boxes, and Dispose stops the polling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace SmartBudget.Tests
{
    /// <summary>Answers every message box the program shows (Cancel, or Answer) and keeps its text, so none blocks a test.</summary>
    public sealed class Boxes : IDisposable
    {
        private readonly Timer m_timer = new Timer { Interval = 50 };

        public List<string> Asked { get; private set; }

        public DialogResult Answer { get; set; } = DialogResult.Cancel;

        public Boxes()
        {
            Asked = new List<string>();
            m_timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                {
                    // The message is read from the form's private msgbox_text field; a form
                    // without that field has its caption recorded instead.
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Asked.Add(text == null ? box.Text : (string)text.GetValue(box));
                    box.DialogResult = Answer;
                }
            };
            m_timer.Start();
        }

        public void Dispose()
        {
            m_timer.Dispose();
        }
    }
}
