namespace VALSANO.Web.SmartBudget.Controls
{
	using Interfaces;

	/// <summary>
	/// Базовый класс для контроллеров
	/// </summary>
	internal class ControlTemplateController : IControlController
	{
		/// <summary>
		/// Ссылка на модель (общий класс)
		/// </summary>
		private readonly IControl m_model;

		/// <summary>
		/// Ссылка на интерфейс (класс с интерфейсом)
		/// </summary>
		private readonly IControlView m_view;

		/// <summary>
		/// Set while a view edit is pushed to the model, so the model's echoing Changed event is
		/// not written back to the view.
		/// </summary>
		private bool m_changing;

		public ControlTemplateController(IControl model, IControlView view)
		{
			m_model	= model;
			m_view	= view;

			// Шаг 1 - подключение событий.
			view.CallDictionary		+= view_OnCallDictionary;
			view.Validate			+= view_OnValidate;
			view.Changed            += view_OnChanged;

			model.Changed			+= model_OnChanged;
            model.Update += model_OnUpdate;
		}

        protected virtual bool view_OnChanged(IDataCoordinates coord, object value)
        {
            // The flag is reset even when OnChanged throws, so echoes are suppressed only during
            // the call.
            m_changing = true;
            try
            {
                return m_model.OnChanged(coord, value);
            }
            finally
            {
                m_changing = false;
            }
        }

        protected virtual bool model_OnChanged(IDataCoordinates coord, object value)
        {
            if (m_changing)
            {
                return true;
            }

            return m_view.SetValue(coord, value);
        }

        protected virtual bool view_OnValidate(IDataCoordinates coord, object value)
        {
            return m_model.OnValidate(coord, value);
        }

		protected virtual bool view_OnCallDictionary(IDataCoordinates coord, object value)
		{
			return m_model.OnCallDictionary(coord, value);
		}

        private bool model_OnUpdate(object sender)
        {
            return m_view.Update();
        }
	}
}
