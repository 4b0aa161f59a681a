using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// Контроллер грида: связывает модель грида с его отображением
    /// </summary>
    internal class ControlGridController : ControlTemplateController
    {
        /// <summary>
        /// Модель грида
        /// </summary>
        private readonly ControlGrid m_gridModel;

        /// <summary>
        /// Отображение грида
        /// </summary>
        private readonly ControlGridView m_gridView;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="model">модель грида</param>
        /// <param name="view">отображение грида</param>
        public ControlGridController(ControlGrid model, ControlGridView view) : base(model, view)
        {
            // Handlers are attached before the fields are assigned. They use the fields only when
            // events fire later, by which time the fields are set.
            model.AfterAddRow += model_AfterAddRow;
            model.AfterDelRow += model_AfterDeleteRow;
            model.EditableChanged += model_OnEditableChanged;
            m_gridView = view;
            m_gridModel = model;
            m_gridView.BeforeActiveRowChanged += view_BeforeActiveRowChanged;
            m_gridView.AfterActiveRowChanged += view_AfterActiveRowChanged;
            m_gridView.ToolClicked += view_GridToolClicked;
        }

        /// <summary>
        /// Обработчик изменения режима редактирования модели
        /// </summary>
        private bool model_OnEditableChanged(object sender)
        {
            return m_gridView.SetEditable(m_gridModel.Editable);
        }

        /// <summary>
        /// Обработчик добавления строки в модель
        /// </summary>
        private bool model_AfterAddRow(object sender)
        {
            return m_gridView.AddRow();
        }

        /// <summary>
        /// Обработчик удаления строки из модели
        /// </summary>
        private bool model_AfterDeleteRow(IDataCoordinates coord, object value)
        {
            return m_gridView.DeleteRow(coord);
        }

        /// <summary>
        /// Обработчик перед сменой активной строки
        /// </summary>
        private bool view_BeforeActiveRowChanged(IDataCoordinates coord, object value)
        {
            // The model's answer is returned to the view, which can use it to decide whether the
            // active row may change.
            return m_gridModel.OnBeforeActiveRowChanged(coord, value);
        }

        /// <summary>
        /// Обработчик после смены активной строки
        /// </summary>
        private bool view_AfterActiveRowChanged(IDataCoordinates coord, object value)
        {
            return m_gridModel.OnAfterActiveRowChanged(coord, value);
        }

        /// <summary>
        /// Обработчик нажатия на инструмент панели грида
        /// </summary>
        private void view_GridToolClicked(ToolProps props, object[][] args)
        {
            // Tool properties and arguments are passed to the model unchanged.
            m_gridModel.OnGridToolClicked(props, args);
        }
    }
}
