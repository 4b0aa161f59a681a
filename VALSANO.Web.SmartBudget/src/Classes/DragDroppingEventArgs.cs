/*
 * Event data for a drag-and-drop between tree nodes. It holds the node being dropped onto, the
 * node being dragged, and a writable Cancel flag.
 */
using System;

using Infragistics.Win.UltraWinTree;

namespace VALSANO.Web.SmartBudget.Classes
{
    public class DragDroppingEventArgs : EventArgs
    {
        private UltraTreeNode m_targetNode;
        private UltraTreeNode m_draggedNode;

        private bool m_cancel;

        public DragDroppingEventArgs(UltraTreeNode targetNode, UltraTreeNode draggedNode)
        {
            m_targetNode = targetNode;
            m_draggedNode = draggedNode;
        }

        public UltraTreeNode TargetNode
        {
            get { return m_targetNode; }
        }

        public UltraTreeNode DraggedNode
        {
            get { return m_draggedNode; }
        }

        /// <summary>
        /// Defaults to false and is the only settable member, so a handler can pass a result back
        /// to the code that raised the event through it.
        /// </summary>
        public bool Cancel
        {
            get { return m_cancel; }
            set { m_cancel = value; }
        }
    }
}
