using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using PelneNo;
using PelneNo.Services;
using VALSANO.Web.SmartBudget.Service;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Описывает объект, который можно управлять с помощью мендежера
    /// </summary>
    public interface IManagableObject : ICacheable, IGetable
    {
        /// <summary>
        /// Пропускается проверка закэширован ли объект перед загрузкой
        /// </summary>
        /// <value><c>true</c> if this instance is download forced; otherwise, <c>false</c>.</value>
        bool IsDownloadForced
        {
            // When true, the cache check is skipped and the service is used.
            get;
        }

        /// <summary>
        /// Определяет должен ли объект участвовать в кэшировании. На этом основании манагер будет кэшировать
        /// или не кэшировать объекты.  Менять сойство можно либо до загрузки объект, либо после через событие
        /// </summary>
        /// <returns><c>true</c> if this instanse is cacheable; otherwise, <c>false</c>.</returns>
        bool IsCacheable
        {
            // ObjectManager reads this on each load and when saving to the cache, so changes take
            // effect at those points.
            get; set;
        }
    }
}
