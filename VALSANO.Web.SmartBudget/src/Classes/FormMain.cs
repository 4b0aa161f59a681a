/*
 * Declares the parameterless delegate used to signal that the document list changed.
 */
using VALSANO.Web.SmartBudget.PelneNo;

namespace VALSANO.Web.SmartBudget.Classes
{
    #region Delegates

    public delegate void DocumentListChanged();

    #endregion
}
