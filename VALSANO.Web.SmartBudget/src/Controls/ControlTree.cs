/*
 * Tree control built on the shared template from a column description and the owning collection.
 * Its constructor fits it with a tree-specific view and controller through the CtrlView and
 * Controller properties.
 */
using Infragistics.Win.UltraWinTree;
using VALSANO.Web.SmartBudget.Classes;


namespace VALSANO.Web.SmartBudget.Controls
{
    internal class ControlTree : ControlTemplate
    {
        private readonly ControlTreeView m_treeView;
        private readonly ControlTreeController m_treeController;

        public ControlTree(ColumnDescription control, Interfaces.IControlsCollection controls)
            : base(control, controls)
        {
            m_treeView = new ControlTreeView();
            CtrlView = m_treeView;

            m_treeController = new ControlTreeController();
            Controller = m_treeController;
        }
    }
}
