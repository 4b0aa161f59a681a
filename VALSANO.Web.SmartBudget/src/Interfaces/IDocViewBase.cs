using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Service;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Базовое представление документа
    /// </summary>
    public interface IDocViewBase : IDrawable
    {
        /// <summary>
        /// Привязка модели
        /// </summary>
        /// <param name="document">Документ</param>
        void Bind(IDocBase document);

        /// <summary>
        /// Инициализация вида
        /// </summary>
        void Init();

        /// <summary>
        /// Устанавливает значение ячейки документа по указанным координатам
        /// </summary>
        /// <param name="coord">Координаты ячейки документа</param>
        /// <param name="value">Значение для установки</param>
        bool SetValue(IDataCoordinates coord, object value);

        /// <summary>
        /// Проверка, можно ли работать с данными в таблице по указанным координатам
        /// </summary>
        /// <param name="coord">Координаты ячейки документа</param>
        bool IsVisibleData(IDataCoordinates coord);

        /// <summary>
        /// Ресайз контейнера в соответствии с настройками контета
        /// </summary>
        /// <param name="container">Контейнер вида</param>
        void ResizeContainer(Control container);

        /// <summary>
        /// Возвращает номер активной строки для таблицы
        /// </summary>
        /// <param name="alias">Альяс таблицы</param>
        int GetActiveNum(string alias);

        /// <summary>
        /// Возвращает координаты активной ячейки
        /// </summary>
        IDataCoordinates GetActiveCoord();

        /// <summary>
        /// Проверяет данные вида
        /// </summary>
        bool CheckData();

        /// <summary>
        /// Сохраняет все данные с визуальных контролов вида в документ
        /// </summary>
        /// <returns><c>true</c> если данные сохранены, иначе <c>false</c></returns>
        bool UpdateData();

        /// <summary>
        /// Вызывается контроллером после добавления новой строки в таблицу вида
        /// </summary>
        /// <param name="coords">Координаты добавленной ячейки</param>
        bool OnAfterAddRow(IDataCoordinates coords);

        /// <summary>
        /// Вызывается контроллером после удаления строки в таблице вида
        /// </summary>
        /// <param name="coords">Координаты удаленной ячейки</param>
        bool OnAfterDeleteRow(IDataCoordinates coords);

        /// <summary>
        /// Событие сообщегния интерфейса документа
        /// </summary>
        /// <param name="message">Идентификатор сообщения</param>
        /// <param name="arg">Аргументы сообщения</param>
        bool OnGUIMessage(GUISubMessage message, GUISubMessageArg arg);
    }
}
