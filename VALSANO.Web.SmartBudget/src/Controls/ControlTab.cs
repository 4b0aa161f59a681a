/*
 * A tab page of the document form, handled as a control. Its view is attached to an UltraTab
 * through Bind. Its button title comes from the TabButtonTitle attribute when one is given,
 * otherwise from the definition's title. Looking up the active cell is handed to the grids among
 * its child controls.
 */
using Infragistics.Win.UltraWinTabControl;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Controls
{
    internal class ControlTab : ControlTemplate
    {
        private readonly ControlTabView m_tabView;
        private string m_tabButtonTitle;
        public ControlTab(ColumnDescription control, IControlsCollection controls)
            : base(control, controls)
        {
            m_tabView = new ControlTabView(this);
            CtrlView = m_tabView;
        }

        /// <summary>
        /// Заголовочный текст таба, вкладки
        /// </summary>
        public string TabButtonTitle { get { return m_tabButtonTitle; } }

        /// <summary>
        /// Данные параметры таба
        /// </summary>
        public ControlTabManager TabManager { get; set; }

        /// <summary>
        /// Является ли таб активным (видимым)
        /// </summary>
        public bool IsActiveTab
        {
            get
            {
                return m_tabView.IsActiveTab;
            }
        }

        protected override void BeforeInitControl()
        {
            // The attribute takes priority over Definition.Title, and the early return keeps it
            // from being overwritten.
            if (AttributesDictionary.ContainsKey("TabButtonTitle"))
            {
                m_tabButtonTitle = AttributesDictionary["TabButtonTitle"];
                return;
            }
            m_tabButtonTitle = Definition.Title;
        }

        public void Bind(UltraTab tabControl)
        {
            m_tabView.Bind(tabControl);
        }

        /// <summary>
        /// Возвращает координаты активной ячейки единственной или активной таблицы вкладки
        /// </summary>
        public IDataCoordinates GetActiveGridCoord()
        {
            // A single grid is used whether or not it is active. With several grids, the first one
            // reporting IsActive wins. With none active, or no grids at all, DataCoordinates.Empty
            // is returned.
            if (ChildControls.Grids.Length == 1)
            {
                return ChildControls.Grids[0].GetActiveCellCoord();
            }
            foreach (ControlGrid grid in ChildControls.Grids)
            {
                if (grid.IsActive)
                {
                    return grid.GetActiveCellCoord();
                }
            }
            return DataCoordinates.Empty;
        }

    }
}
