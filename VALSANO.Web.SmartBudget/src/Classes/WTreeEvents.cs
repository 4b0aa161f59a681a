/*
 * Declares the kinds of tree edit action and the delegates for drag-drop and node double-click
 * events.
 */
using System.Windows.Forms;


using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;

namespace VALSANO.Web.SmartBudget.Classes
{
    internal enum EventType
    { Copy, Delete, DragDrop, Edit, New }

    public delegate void DragDroppingEventHandler(object sender, DragDroppingEventArgs e);
    public delegate void DoubleClickNodeEventHandler(object sender, DoubleClickNodeEventArgs e);

}
