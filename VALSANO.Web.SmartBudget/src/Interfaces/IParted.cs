using PelneNo;
using VALSANO.Web.SmartBudget.Service;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Описывает составной объект, части которого управляются интерфейсом IManagableObject и используется
    /// для декомпозиции больших объектов.
    /// </summary>
    public interface IParted : ILoadResult
    {
        /// <summary>
        /// Получает управляемые объекты
        /// </summary>
        ILoadResult[] Parts { get; }
    }
}
