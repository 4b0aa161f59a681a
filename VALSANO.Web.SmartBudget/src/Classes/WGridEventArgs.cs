using System;
using Infragistics.Win.UltraWinGrid;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Параметры для событий грида
    /// </summary>
    public class WGridEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and never changed, so handlers see the row that raised the
        /// event.
        /// </summary>
        private readonly UltraGridRow m_row;
        /// <summary>
        /// строка в гриде
        /// </summary>
        public UltraGridRow Row 
        {
            get
            {
                return m_row;
            }
        }

        /// <summary>
        /// Конструктор - строка грида
        /// </summary>
        public WGridEventArgs(UltraGridRow row)
        {
            m_row = row;
        }
    }


}
