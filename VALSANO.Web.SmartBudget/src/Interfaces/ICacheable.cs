using System;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Описывает объект, данные которого можно сохранять в локальный кэш и загружать из него
    /// </summary>
    public interface ICacheable : ILoadResult
    {
        /// <summary>
        /// Возвращает типы, в которые могут быть десериализованы кэшированные данные
        /// </summary>
        Type[] GetSerializeTypes();

        /// <summary>
        /// Возвращает идентификатор для сохранения объекта в кэше
        /// </summary>
        string GetSaveId();

        /// <summary>
        /// Загружает объект из десериализованных данных кэша
        /// </summary>
        /// <param name="data">Десериализованные данные кэша</param>
        object LoadCached(object data);
    }
}
