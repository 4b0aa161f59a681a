namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Контрол, показывающий несколько строк таблицы
    /// </summary>
    public interface IMultiRowControl
    {
        /// <summary>
        /// Добавляет строку в контрол
        /// </summary>
        bool AddRow();

        /// <summary>
        /// Координаты активной ячейки
        /// </summary>
        IDataCoordinates GetActiveCellCoord();

        /// <summary>
        /// Разрешает или запрещает редактирование строки
        /// </summary>
        /// <param name="row">Номер строки</param>
        /// <param name="state">Можно ли редактировать</param>
        void SetRowEditable(int row, bool state);
    }
}
