using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.KSPrimary.Managers;
using VALSANO.Web.SmartBudget.KSPrimary.Managers.Messages;

using PelneNo.Services;
using VALSANO.Web.SmartBudget.KSPrimary.Metadata.DatabaseSchema;

namespace VALSANO.Web.SmartBudget.PelneNo
{
    /// <summary>
    /// Objects that load either from the file cache or from an already obtained service.
    /// </summary>
    public interface IManagableObject
    {
        ObjectManagerParams ManagerParams { get; }
        object GetFromFileCache();
        object GetFromWebService(SyroNix service);
    }

    internal interface ISelfCacheable
    {
        bool IsCached();
        bool IsForceDownload();
        void SaveToCache();
    }
}
