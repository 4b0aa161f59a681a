/*
 * Container control that groups tab controls and exposes the active tab through its view.
 * GetActiveGridCoord asks the first active tab among its children for its grid coordinate and
 * returns DataCoordinates.Empty when no child tab is active.
 */
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.PelneNo;

namespace VALSANO.Web.SmartBudget.Controls
{
    internal class ControlTabManager : ControlTemplate
    {
        private readonly ControlTabManagerView m_tabMangerView;
        private readonly ControlTabManagerController m_tabManagerController;
        public ControlTab ActiveTab
        {
            get { return m_tabMangerView.ActiveTab; }
        }

        public ControlTabManager(ColumnDescription control, IControlsCollection controls) : base(control, controls)
        {            
            m_tabMangerView = new ControlTabManagerView(this);
            CtrlView = m_tabMangerView;
            m_tabManagerController=new ControlTabManagerController();
            Controller = m_tabManagerController;
        }

        public IDataCoordinates GetActiveGridCoord()
        {
            // Tabs are checked in child order, so the first active one wins.
            var allTabs = CommonUtils.GetControls<ControlTab>(ChildControls);
            foreach (var item in allTabs)
            {
                if(item.IsActive)
                {
                    return item.GetActiveGridCoord();
                }
            }
            return DataCoordinates.Empty;
        }
    }
}
