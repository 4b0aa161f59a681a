/*
 * Wraps an Infragistics numeric editor that AfterInit configures as a nullable double when the
 * base raises Initialized, attaching the change handler at the same point. Text is the editor's
 * current value as a string, while GetContent takes its value part from the stored m_content
 * rather than from the editor.
 */
using System;
using System.Data;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using VALSANO.Web.SmartBudget.KSPrimary;
using System.Windows.Forms;

namespace VALSANO.Web.SmartBudget.Classes
{
    public class WNumericEdit : ControlTemplate
    {
        UltraNumericEditor m_editor;

        public WNumericEdit(DataRow dataRow) : base(dataRow)
        {
            this.m_editor = new UltraNumericEditor();
            this.m_control = this.m_editor;

            Initialized += new EventHandler(AfterInit);
        }

        protected void AfterInit(object obj, EventArgs args)
        {
            this.m_editor.DisplayStyle = EmbeddableElementDisplayStyle.Office2007;
            this.m_editor.NumericType = NumericType.Double;
            // Nullable lets the editor hold null, which SetText uses for empty input and GetText
            // maps back to null.
            this.m_editor.Nullable = true;

            SetHandlers(true);
        }

        protected override void SetHandlers(bool state)
        {
            if (state)
            {
                m_editor.ValueChanged += new System.EventHandler(this.OnChanged);
            }
            else
            {
                m_editor.ValueChanged -= new System.EventHandler(this.OnChanged);
            }
        }

        protected override string GetText()
        {
            return m_editor.Value != null ? m_editor.Value.ToString() : null;            
        }

        protected override void SetText(string text)
        {
            m_editor.Value = Misc.IsStringEmpty(text) ? null : text;            
        }

        public override ControlContent GetContent()
        {
            return new ControlContent(GetText(), m_content.Value);
        }

        public override void SetControlContent(ControlContent content)
        {
            // Only the text is applied and content.Value is ignored, so the editor's number comes
            // entirely from the text.
            SetText(content.Text);
        }
    }
}
