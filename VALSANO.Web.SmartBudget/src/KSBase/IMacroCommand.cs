using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.KSBase
{
    /// <summary>
    /// One command of a document macro (a macro function or a plugin call).
    /// </summary>
    public interface IMacroCommand
    {
        bool Execute(IDataCoordinates coord, bool validate, object value);

        event ColumnHandler StatusCalculated;
    }
}
