using PelneNo.Services;
using PelneNo;
using VALSANO.Web.SmartBudget.Service;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Реализует методы для получения данных с сервиса
    /// </summary>
    public interface IGetable : ILoadResult
    {
        /// <summary>
        /// Получает данные с сервиса
        /// </summary>
        /// <param name="service">Указатель на сервис</param>
        ServerResult GetFromWebService(SyroNix service);
    }

    /// <summary>
    /// Содержит получнный после выполнения операции результат
    /// </summary>
    public interface ILoadResult
    {
        /// <summary>
        /// Содержит объект результата выполнения посдледнего запроса.
        /// </summary>
        /// <value>The load result.</value>
        ServerResult LoadResult { get; set; }
    }
}
