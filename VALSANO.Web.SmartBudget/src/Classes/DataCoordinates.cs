using System;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Координаты ячейки документа: таблица (код выборки) и поле. Строка всегда первая (0),
    /// для многострочных таблиц служит MultiRowCoord.
    /// </summary>
    public class DataCoordinates : IDataCoordinates
    {
        private readonly string m_alias;

        public DataCoordinates(string alias, string field)
        {
            m_alias = alias ?? "";
            Field = field ?? "";
        }

        /// <summary>
        /// Пустые координаты (каждый раз новый объект, так как поле координат можно менять)
        /// </summary>
        public static DataCoordinates Empty
        {
            get { return new DataCoordinates("", ""); }
        }

        /// <summary>
        /// Код выборки
        /// </summary>
        public string Alias
        {
            get { return m_alias; }
        }

        /// <summary>
        /// Имя поля
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// Путь (код выборки и номер строки)
        /// </summary>
        public string FieldKey
        {
            get { return Alias + "." + GetRowNum(); }
        }

        /// <summary>
        /// Путь к полю (код выборки и имя поля)
        /// </summary>
        public string FieldData
        {
            get { return Alias + "." + Field; }
        }

        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(m_alias);
        }

        public virtual int GetRowNum()
        {
            return 0;
        }

        public virtual IDataCoordinates SmartCopy(string alias, string field)
        {
            return new DataCoordinates(alias, field);
        }

        /// <summary>
        /// Та же ли таблица: совпадает код выборки (без учета регистра) или у этих координат
        /// таблица не задана
        /// </summary>
        protected bool IsSameTable(string alias)
        {
            return IsEmpty() || m_alias.Equals(alias ?? "", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Координаты для сообщений журнала: [таблица, поле, строка]
        /// </summary>
        public override string ToString()
        {
            return string.Format("[{0}, {1}, {2}]", Alias, Field, GetRowNum());
        }
    }
}
