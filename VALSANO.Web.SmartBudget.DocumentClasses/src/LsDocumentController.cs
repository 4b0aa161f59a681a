using System;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Контроллер документа лицевого счета (LsDocument): кроме связей DocumentController передает
    /// нажатия кнопок документа (LsDocumentView.ButtonAction) в LsDocument.OnButtonAction.
    /// </summary>
    public class LsDocumentController : DocumentController
    {
        public override void Init()
        {
            base.Init();
            ((LsDocumentView)m_view).ButtonAction += view_OnButtonAction;
        }

        private void view_OnButtonAction(object sender, EventArgs e)
        {
            ((LsDocument)m_model).OnButtonAction();
        }
    }
}
