/*
 * Extends the base controller for InitialDocument so that, once the model has been filled, the
 * view's active-change events are forwarded to the model. Init needs Bind to have run first,
 * because it casts the fields that Bind set.
 */
namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    using System;
    using VALSANO.Web.SmartBudget.Interfaces;

    /// <summary>
    /// Контроллер документа InitialDocument.
    /// </summary>
    internal class InitialDocumentController : DocumentController
    {
        private InitialDocument m_initialModel;
        private InitialDocumentView m_initialView;
        /// <summary>
        /// Инициализация контроллера и привязка событий для модели и представления
        /// </summary>
        public override void Init()
        {
            // These casts throw InvalidCastException if Bind received a model or view of another
            // type.
            m_initialModel = (InitialDocument)m_model;
            m_initialView = (InitialDocumentView)m_view;
            base.Init();
            // Subscribed after the common wiring in base.Init; the active-change handlers are
            // attached only when this event fires.
            m_initialModel.AfterFillDocument += model_OnAfterFillDocument;
        }

        /// <summary>
        /// Обработчик события BeforeActiveChanged представления
        /// </summary>
        private bool initialView_OnBeforeActiveChanged(IDataCoordinates coord, Object value)
        {
            // The value argument is ignored; only the coordinates go to the model, and its result
            // is returned to the view.
            return m_initialModel.OnBeforeActiveChanged(coord);
        }
        private bool initialView_OnAfterActiveChanged(IDataCoordinates coord, Object value)
        {
            return m_initialModel.OnAfterActiveChanged(coord);
        }
        /// <summary>
        /// Обработчик события AfterFillDocument. Привязка событий BeforeActiveChanged и AfterActiveChanged.
        /// </summary>
        private void model_OnAfterFillDocument(object sender, EventArgs e)
        {
                // Removing the handlers before adding them keeps exactly one subscription each,
                // however many times the document is filled.
                m_initialView.BeforeActiveChanged -= initialView_OnBeforeActiveChanged;
                m_initialView.AfterActiveChanged -= initialView_OnAfterActiveChanged;
                m_initialView.BeforeActiveChanged += initialView_OnBeforeActiveChanged;
                m_initialView.AfterActiveChanged += initialView_OnAfterActiveChanged;
        }
    }
}
