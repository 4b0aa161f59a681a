using System.Data;

namespace VALSANO.Web.SmartBudget.Controls.Grid
{
    /// <summary>
    /// Тип колонки таблицы SQL Server: тип и размер. ToString дает тип для скрипта CREATE TABLE,
    /// например VarChar(50), Decimal(18,2), Int.
    /// </summary>
    public class TypeContainer
    {
        private readonly SqlDbType m_type;
        private readonly int m_columnSize;

        public TypeContainer(SqlDbType type, int columnSize)
        {
            m_type = type;
            m_columnSize = columnSize;
        }

        public SqlDbType Type
        {
            get { return m_type; }
        }

        public int ColumnSize
        {
            get { return m_columnSize; }
        }

        public override string ToString()
        {
            if (m_type == SqlDbType.VarChar || m_type == SqlDbType.Char || m_type == SqlDbType.NVarChar
                || m_type == SqlDbType.NChar || m_type == SqlDbType.VarBinary || m_type == SqlDbType.Binary)
                return string.Format("{0}({1})", m_type, m_columnSize);
            // Scale is always fixed at 2, whatever the real scale.
            if (m_type == SqlDbType.Decimal)
                return string.Format("{0}({1},2)", m_type, m_columnSize);
            return m_type.ToString();
        }

        /// <summary>
        /// Текст типа (для кода, который читает тип колонки как строку)
        /// </summary>
        public static implicit operator string(TypeContainer container)
        {
            return container == null ? null : container.ToString();
        }
    }
}
