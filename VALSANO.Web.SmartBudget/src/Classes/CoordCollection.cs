using System;
using System.Collections.Generic;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Значения, привязанные к полям таблиц документа: код выборки -> имя поля -> значение.
    /// Коды и имена сравниваются без учета регистра; повторная запись по тем же координатам
    /// заменяет прежнее значение.
    /// </summary>
    public class CoordCollection<T> : Dictionary<string, Dictionary<string, T>>
    {
        public CoordCollection()
            : base(StringComparer.InvariantCultureIgnoreCase)
        {
        }

        /// <summary>
        /// Записывает значение для поля таблицы
        /// </summary>
        public void SetValue(string alias, string field, T value)
        {
            Dictionary<string, T> fields;
            if (!TryGetValue(alias ?? "", out fields))
            {
                fields = new Dictionary<string, T>(StringComparer.InvariantCultureIgnoreCase);
                this[alias ?? ""] = fields;
            }
            fields[field ?? ""] = value;
        }

        /// <summary>
        /// Возвращает значение для поля таблицы или значение по умолчанию, если его нет
        /// </summary>
        public T GetValue(string alias, string field)
        {
            Dictionary<string, T> fields;
            T value;
            if (TryGetValue(alias ?? "", out fields) && fields.TryGetValue(field ?? "", out value))
                return value;
            return default(T);
        }
    }
}
