namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    using VALSANO.Web.SmartBudget.Interfaces;

    /// <summary>
    /// Класс управления документом ( связывает между собой модель и представление )
    /// </summary>
    public class DocumentController : IDocControllerBase
    {
        /// <summary>
        /// ПРОИЗВОДНЫЙ ОТ КЛАССА DocBase ДОКУМЕНТ
        /// </summary>
        protected IDocument m_model;

        /// <summary>
        /// ПРОИЗВОДНЫЙ ОТ КЛАССА USERCONTROL ОБЩИЙ ВИД ДОКУМЕНТА
        /// </summary>
        protected IDocView m_view;

        #region Interface IDocControllerBase Members

        /// <summary>
        /// Привязка контроллера к модели и представлению документа.
        /// </summary>
        public void Bind(IDocBase document, IDocViewBase view)
        {
            // Bind only stores references; the casts throw InvalidCastException here if the
            // document or view do not implement the full IDocument or IDocView, so a mismatch
            // fails at binding rather than in a handler.
            m_model = (IDocument)document;
            m_view = (IDocView)view;
        }

        /// <summary>
        /// Инициализация контроллера и привязка событий для модели и представления
        /// </summary>
        public virtual void Init()
        {
            ((IDocBase)m_model).ColumnChangedHandler.ColumnChanged += this.model_OnColumnChanged;
            ((IBaseEvents)m_view).CallDictionary += this.view_OnCallDictionary;
            ((IBaseEvents)m_view).Validate += this.view_OnValidate;
            ((IBaseEvents)m_view).Changed += this.view_OnChanged;
            ((IDocBase)m_model).AfterAddRow += this.model_OnAfterAddRow;
            ((IDocBase)m_model).AfterDeleteRow += this.model_OnAfterDeleteRow;
            // Init must run after Bind, since every subscription dereferences m_model or m_view.
            // Calling Init twice attaches each handler twice, so every event is then forwarded
            // twice.
            m_model.GUIMessage += this.model_OnGUIMessage;
        }
        #endregion

        /// <summary>
        /// Обработчик события для Модели. Изменяет значение в элементе управления View.
        /// </summary>
        private bool model_OnColumnChanged(IDataCoordinates coord, object value)
        {
            // Model-to-view direction: a column change in the model is pushed into the view
            // control, and the view's result is returned to the model's event.
            return m_view.SetValue(coord, value);
        }
        private bool view_OnCallDictionary(IDataCoordinates coord, object value)
        {
            // View-to-model direction: lookup, validation and change requests from the view are
            // answered by the model, and its bool result goes back to the view.
            return ((IBaseEventsProvider)m_model).OnCallDictionary(coord, value);
        }
        private bool view_OnValidate(IDataCoordinates coord, object value)
        {
            return ((IBaseEventsProvider)m_model).OnValidate(coord, value);
        }
        private bool view_OnChanged(IDataCoordinates coord, object value)
        {
            return ((IBaseEventsProvider)m_model).OnChanged(coord, value);
        }
        private bool model_OnAfterAddRow(IDataCoordinates coord, object value)
        {
            return m_view.OnAfterAddRow(coord);
        }
        private bool model_OnAfterDeleteRow(IDataCoordinates coord, object value)
        {
            return m_view.OnAfterDeleteRow(coord);
        }
        private bool model_OnGUIMessage(GUISubMessage message, GUISubMessageArg arg)
        {
            return m_view.OnGUIMessage(message, arg);
        }
    }
}
