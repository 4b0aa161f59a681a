/*
 * Types for settings access: a completion delegate carrying an OperationResult, SQL connection
 * outcomes, parameters holding a connection string and a direct-access flag, and interfaces that
 * load or save either directly or through the web service. Each OperationResult alias has the same
 * value as its base member, so Ok == Success holds, and one switch cannot list both as separate
 * cases.
 */
using System.Windows.Forms;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    public delegate void AsyncCompletedHandler(object sender, OperationResult result);

    public enum OperationResult
    {
        None,
        Canceled,
        Error,
        Success,

        // The same results under the names other parts of the code use.
        Cancelled = Canceled,
        Failure = Error,
        WithError = Error,
        rsFail = Error,
        Ok = Success,
        Completed = Success,
        SuccessfulyDone = Success,
        rsSuccess = Success
    }

    public enum SqlConnectResult
    {
        Success,
        LoginFailed,
        Failed
    }

    public class SettingsManagerParams
    {
        public string connectionString;
        public bool isDirectAccess;
    }

    public interface IGetAbleObject
    {
        SettingsManagerParams ManagerParams { get; }
        ServerResult LoadDirect();
        ServerResult LoadFromWebService();
    }

    public interface ISetAbleObject
    {
        SettingsManagerParams ManagerParams { get; }
        ServerResult SaveDirect();
        ServerResult SaveToWebService();
    }
}
