using System;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Обработчики изменения полей документа. Событие ColumnChanged получает изменения всех полей,
    /// обработчики, добавленные через AddColumnHandler, - только своего поля.
    /// </summary>
    public class ColumnHandlersCollection
    {
        private readonly CoordCollection<ColumnHandler> m_handlers = new CoordCollection<ColumnHandler>();

        /// <summary>
        /// Изменение любого поля документа
        /// </summary>
        public event ColumnHandler ColumnChanged;

        /// <summary>
        /// Добавляет обработчик изменения поля таблицы
        /// </summary>
        /// <param name="alias">Код выборки</param>
        /// <param name="field">Имя поля</param>
        /// <param name="handler">Обработчик</param>
        public void AddColumnHandler(string alias, string field, ColumnHandler handler)
        {
            m_handlers.SetValue(alias, field, (ColumnHandler)Delegate.Combine(m_handlers.GetValue(alias, field), handler));
        }

        /// <summary>
        /// Вызывает ColumnChanged и обработчики поля по координатам. Вызываются все обработчики;
        /// результат - true, если ни один не вернул false.
        /// </summary>
        public bool ExecuteHandlers(IDataCoordinates coord, object value)
        {
            bool result = Execute(ColumnChanged, coord, value);
            return Execute(m_handlers.GetValue(coord.Alias, coord.Field), coord, value) && result;
        }

        private static bool Execute(ColumnHandler handlers, IDataCoordinates coord, object value)
        {
            if (handlers == null) return true;
            bool result = true;
            foreach (ColumnHandler handler in handlers.GetInvocationList())
                result &= handler(coord, value);
            return result;
        }
    }
}
