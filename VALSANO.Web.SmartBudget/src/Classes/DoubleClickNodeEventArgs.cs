/*
 * Event data that carries the tree node that was double-clicked. The node is set once in the
 * constructor and exposed read-only.
 */
using System;

using Infragistics.Win.UltraWinTree;

namespace VALSANO.Web.SmartBudget.Classes
{
    public class DoubleClickNodeEventArgs : EventArgs
    {
        private UltraTreeNode m_node;

        public DoubleClickNodeEventArgs(UltraTreeNode node)
        {
            m_node = node;
        }

        public UltraTreeNode Node
        {
            get { return m_node; }
        }
    }
}
