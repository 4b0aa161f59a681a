/*
 * Wires a button view to its model: the constructor subscribes to the view's ButtonClicked event,
 * and each click calls the model's OnAction.
 */
namespace VALSANO.Web.SmartBudget.Controls
{
	using System;
	using Interfaces;

	internal class ControlButtonController : IControlController
	{
		private readonly ControlButton m_model;

		private readonly ControlButtonView m_view;

		public ControlButtonController(ControlButton model, ControlButtonView view)
		{
			m_model = model;
			m_view = view;

			m_view.ButtonClicked += view_OnButtonClicked;
		}

		private void view_OnButtonClicked(object sender, EventArgs e)
		{
			m_model.OnAction();
		}
	}
}
