/*
 * Adds one link to the shared model–view wiring: when the text box model raises EditableChanged,
 * the view gets the model's current Editable value, and SetEditable's result is returned to the
 * raiser.
 */
namespace VALSANO.Web.SmartBudget.Controls
{
	using VALSANO.Web.SmartBudget.Interfaces;

	/// <summary>
	/// Внутренний контроллер
	/// </summary>
	internal class ControlTextBoxController : ControlTemplateController
	{
		/// <summary>
        /// Модель
        /// </summary>
		private readonly ControlTextBox m_boxModel;

		/// <summary>
        /// Вид (представление)
        /// </summary>
		private readonly ControlTextBoxView m_boxView;

		public ControlTextBoxController(ControlTextBox model, ControlTextBoxView view) : base(model, view)
		{
			m_boxModel = model;
			m_boxView = view;

			m_boxModel.EditableChanged += boxModel_OnEditableChanged;
		}

		private bool boxModel_OnEditableChanged(object sender)
		{
			return m_boxView.SetEditable(m_boxModel.Editable);
		}
	}
}
