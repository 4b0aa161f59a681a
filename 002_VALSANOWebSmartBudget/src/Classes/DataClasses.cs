using System;
using System.Data;
using Infragistics.Win.UltraWinGrid;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.Interfaces;
using PelneNo;
using VALSANO.Web.SmartBudget.Service;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Класс для сохранения документа в локальный кэш
    /// </summary>
    [Serializable]
    public class DocumentData
    {
        public DataSet Values { set; get; }
    }

    /// <summary>
    /// Координаты активной строки таблицы документа
    /// </summary>
    public class CurrentRowCoord : MultiRowCoord
    {
        private readonly Interfaces.IDocument m_document;

        public CurrentRowCoord(Interfaces.IDocument doc, string alias, string fieldData)
            : base(alias, fieldData)
        {
            m_document = doc;
        }

        /// <summary>
        /// Есть ли в таблице активная строка
        /// </summary>
        public bool HasActive
        {
            get { return m_document != null && ((IDocBase) m_document).GetActiveNum(Alias) >= 0; }
        }

        /// <summary>
        /// Номер активной строки или 0, если активной строки нет
        /// </summary>
        public override int RowNum
        {
            get
            {
                if (!HasActive) return 0;
                return ((IDocBase) m_document).GetActiveNum(Alias);
            }
        }
    }
}
