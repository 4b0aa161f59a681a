/*
 * Wraps one argument object together with a Proceed flag that starts out false.
 */
namespace VALSANO.Web.SmartBudget.Classes
{
    public class ControlHandlerArgs
    {
        public object Argument;
        public bool Proceed;

        public ControlHandlerArgs(object arg)
        {
            Argument = arg;
        }

    }
}
