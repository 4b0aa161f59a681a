using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Координаты ячейки многострочной таблицы документа: таблица, поле и номер строки
    /// </summary>
    public class MultiRowCoord : DataCoordinates
    {
        private int m_rowNum;

        public MultiRowCoord(string alias, string field)
            : this(alias, field, 0)
        {
        }

        public MultiRowCoord(string alias, string field, int rowNum)
            : base(alias, field)
        {
            m_rowNum = rowNum;
        }

        /// <summary>
        /// Номер строки
        /// </summary>
        public virtual int RowNum
        {
            get { return m_rowNum; }
            set { m_rowNum = value; }
        }

        public override int GetRowNum()
        {
            return RowNum;
        }

        /// <summary>
        /// Копия для поля той же таблицы (или для координат без таблицы) сохраняет номер строки;
        /// координаты другой таблицы указывают на ее первую строку.
        /// </summary>
        public override IDataCoordinates SmartCopy(string alias, string field)
        {
            if (IsSameTable(alias))
                return new MultiRowCoord(alias, field, RowNum);
            return new DataCoordinates(alias, field);
        }
    }
}
