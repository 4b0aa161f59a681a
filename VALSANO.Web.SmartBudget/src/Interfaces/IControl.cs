using System;
using System.Collections;
using System.Drawing;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Controls;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Описывает контрол документа
    /// </summary>
    public interface IControl : IBaseEventsProvider, IBaseEvents, IDrawable
    {
        /// <summary>
        /// Границы контрола
        /// </summary>
        Rectangle Bounds { get; }

        /// <summary>
        /// Описание контрола
        /// </summary>
        ColumnDescription Definition { get; }

        /// <summary>
        /// Код родительского контрола
        /// </summary>
        string ParentCode { get; }

        /// <summary>
        /// Допускается ли пустое значение
        /// </summary>
        bool AllowEmpty { get; set; }

        /// <summary>
        /// Является ли значение контрола пустым
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// Синхронизируется ли контрол с данными документа
        /// </summary>
        bool IsSyncControl { get; }

        /// <summary>
        /// Its relation to Editable is left to implementations.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Режим редактирования контрола
        /// </summary>
        EditableModes Editable { get; set; }

        /// <summary>
        /// Visibility of the control itself.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Заголовок контрола
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// Автосчет строкового поля
        /// </summary>
        string AutoStrClaculation { get; }

        /// <summary>
        /// Автосчет числового поля
        /// </summary>
        string AutoNumCalculation { get; }

        /// <summary>
        /// Дочерние контролы
        /// </summary>
        IControlsCollection ChildControls { get; }

        /// <summary>
        /// Событие обновления данных контрола
        /// </summary>
        event BoolHandler Update;

        /// <summary>
        /// Инициализация контрола
        /// </summary>
        void Init();

        /// <summary>
        /// Устанавливает значение по указанным координатам
        /// </summary>
        /// <param name="coord">Координаты ячейки документа</param>
        /// <param name="value">Значение для установки</param>
        bool SetValue(IDataCoordinates coord, object value);

        /// <summary>
        /// Сохраняет данные контрола в документ
        /// </summary>
        bool UpdateData();

        /// <summary>
        /// Синхронизирует строку с данными документа
        /// </summary>
        /// <param name="coord">Координаты ячейки документа</param>
        /// <param name="value">Значение для установки</param>
        bool SyncRow(IDataCoordinates coord, object value);
    }

    /// <summary>
    /// Коллекция контролов документа
    /// </summary>
    public interface IControlsCollection : IEnumerable, IEnumerator, IDisposable
    {
        /// <summary>
        /// Документ, которому принадлежат контролы
        /// </summary>
        IDocument Document { get; }

        /// <summary>
        /// Таблицы коллекции
        /// </summary>
        ControlGrid[] Grids { get; }

        /// <summary>
        /// Инициализация коллекции
        /// </summary>
        void Init();

        /// <summary>
        /// Возвращает контролы таблицы
        /// </summary>
        /// <param name="alias">Альяс таблицы</param>
        IControl[] GetControls(string alias);

        /// <summary>
        /// Возвращает контролы поля таблицы
        /// </summary>
        /// <param name="alias">Альяс таблицы</param>
        /// <param name="field">Имя поля</param>
        IControl[] GetControl(string alias, string field);

        /// <summary>
        /// Возвращает любой контрол поля таблицы
        /// </summary>
        /// <param name="alias">Альяс таблицы</param>
        /// <param name="field">Имя поля</param>
        IControl GetAnyControl(string alias, string field);

        /// <summary>
        /// Возвращает контрол по коду объекта
        /// </summary>
        /// <param name="objCode">Код объекта</param>
        IControl GetByObjCode(string objCode);
    }
}
