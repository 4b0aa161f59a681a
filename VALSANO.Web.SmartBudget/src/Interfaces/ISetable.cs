using PelneNo;
using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Описывает методы для загрузки данных в сервис
    /// </summary>
    public interface ISetable
    {
        /// <summary>
        /// Сохраняет данные в сервис
        /// </summary>
        ServerResult SaveToWebService();
    }
}
