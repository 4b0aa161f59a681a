using VALSANO.Web.SmartBudget.Classes;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// A list of documents with row-marking operations.
    /// </summary>
    public interface IDocumentList
    {
        /// <summary>
        /// Ссылка на текущий список
        /// </summary>
        string Link { get; }

        /// <summary>
        /// Устанавливает отметки всем строкам
        /// </summary>
        /// <param name="state">Состояние отметки</param>
        void SetAllChecks(bool state);

        /// <summary>
        /// Инверсия отметок
        /// </summary>
        void InverseSelection();

        /// <summary>
        /// Отметить промежуток
        /// </summary>
        void CheckFromStartTillCurrent();

        /// <summary>
        /// Отметить промежуток
        /// </summary>
        void CheckFromCurrenttTillEnd();

        /// <summary>
        /// Отметить выделенное
        /// </summary>
        void CheckBeetweenSelected();

        /// <summary>
        /// Добавляет документ в список
        /// </summary>
        /// 
        void AddLocalDocument(IDocument doc);
    }
}
