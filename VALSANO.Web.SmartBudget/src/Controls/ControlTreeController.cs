/*
 * Declares the controller type for the tree control against IControlController; its body defines
 * no members of its own.
 */
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.DocumentClasses;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.KSPrimary;
using Tree_UltraTree = Infragistics.Win.UltraWinTree.UltraTree;

namespace VALSANO.Web.SmartBudget.Controls
{
    #region Controller

    class ControlTreeController : IControlController
    {

    }


    #endregion
}
