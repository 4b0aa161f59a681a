/*
 * IManagableObject exposes manager parameters and two ways to obtain the object: from a file cache
 * or from a SyroNix web service. ISelfCacheable reports the cache state and saves the object to
 * the cache.
 */
using VALSANO.Web.SmartBudget.KSPrimary;

using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.PelneNo
{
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
