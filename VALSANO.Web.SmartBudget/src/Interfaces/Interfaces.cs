using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.KSPrimary;
using PelneNo;
using PelneNo.Services;
using VALSANO.Web.SmartBudget.Service;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Делегат события, возвращающего логический результат
    /// </summary>
    public delegate bool BoolHandler(object sender);

    /// <summary>
    /// Делегат сообщения интерфейса документа
    /// </summary>
    /// <param name="message">Идентификатор сообщения</param>
    /// <param name="arg">Аргументы сообщения</param>
    public delegate bool GUIMessageHandler(GUISubMessage message, GUISubMessageArg arg);

    /// <summary>
    /// Типы сообщений интерфейса документа
    /// </summary>
    public enum GUISubMessage
    {
        SetReadonly,

        SetAllowEmpty,

        SetVisible,

        SetEnabled,

        SetRowEditable,

        SetTitle
    }

    /// <summary>
    /// Интерфейс описывает работу с документом.
    /// Предполагается, что загрузка данных осуществляется
    /// в классах реализующих IDocView или IDocController
    /// </summary>
    public interface IDocument : IDocBase, IBaseEventsProvider, IBaseEvents, IMultiRow
    {
        /// <summary>
        /// Указывает на то является ли документ серверным
        /// </summary>
        bool IsServerDocument { get; }
        /// <summary>
        /// Является ли документ новым (еще не был сохранен)
        /// </summary>
        bool IsNewDocument { get; }

        /// <summary>
        /// Есть ли документ в локальном кэше
        /// </summary>
        bool IsCached { get; }

        /// <summary>
        /// Вызывается перед сохранением документа, если результат false, то сохранение прерывается
        /// </summary>
        event BoolHandler BeforeSave;

        /// <summary>
        /// Событие посылает сообщения по взаимодействию с элементами интерфейса документа
        /// </summary>
        event GUIMessageHandler GUIMessage;

        /// <summary>
        /// Выполняет "умную" замену в таблице, заполняя ее данными из переданного параметра data
        /// </summary>
        /// <param name="data">данные для замены</param>
        /// <param name="condition">Условие выполнения замены</param>
        /// <param name="repAlias">таблица документа, данные которой необходимо заменить</param>
        /// <returns><c>true</c> если зама успешлна, <c>false</c> - в случае ошибки</returns>
        bool SmartReplace(string repAlias, DataSet data, string condition);

        /// <summary>
        /// Возвращает коллекцию автосчетов числовых полей
        /// </summary>
        CoordCollection<string> GetAutoNumCalculations();
        /// <summary>
        /// Возвращает коллекцию автосчетов строковых полей
        /// </summary>
        CoordCollection<string> GetAutoStrCalculations();

        /// <summary>
        /// Сохраняет документ в локальный кэш
        /// </summary>
        bool SaveToLocal();

        /// <summary>
        /// Добавляет документ в общий список новых документов
        /// </summary>
        void AddToList();

        /// <summary>
        /// Отправка сообщения об изменении состояния интерфейса документа всем подстветсвующим контролам
        /// </summary>
        /// <param name="message">Тип сообщения</param>
        /// <param name="arg">Дополнительные аргументы</param>
        void SendMessage(GUISubMessage message, GUISubMessageArg arg);
    }

    /// <summary>
    /// Описывает основные атрибуты документа
    /// </summary>
    public interface IDocBase
    {
        /// <summary>
        /// Ссылка документа
        /// </summary>
        string Link { get; }

        /// <summary>
        /// Номер(код) документа
        /// </summary>
        string Number { get; }

        /// <summary>
        /// Описание полей документа
        /// </summary>
        IDocumentSchema Schema { get; }

        /// <summary>
        /// Коллекция хендлеров по событию вызова триггера изменения для определенного алиаса и колонки
        /// </summary>
        ColumnHandlersCollection ColumnChangedHandler { get; }

        /// <summary>
        /// Событие срабатывающее после отрисовки
        /// </summary>
        event EventHandler AfterDraw;

        /// <summary>
        /// Событие срабатывает после добавления новой строки
        /// </summary>
        event ColumnHandler AfterAddRow;

        /// <summary>
        /// Событие срабатывает после удаления строки
        /// </summary>
        event ColumnHandler AfterDeleteRow;

        /// <summary>
        /// Возвращает колонки для таблицы, построенные по таблице схемы
        /// </summary>
        /// <param name="alias">Латинское название таблицы</param>
        string[] GetColumnsNames(string alias);

        /// <summary>
        /// Возвращает копию таблицы по ее порядковому номеру
        /// </summary>
        /// <param name="aliasNum">порядковый номер таблицы</param>
        DataTable GetDataTableCopy(int aliasNum);

        /// <summary>
        /// Возвращает копию таблицы по ее названию
        /// </summary>
        /// <param name="alias">название таблицы</param>
        DataTable GetDataTableCopy(string alias);

        /// <summary>
        /// Возвращает значение ячейки документа по указанным координатам
        /// </summary>
        /// <param name="coord">Координаты ячейки документа</param>
        object GetValue(IDataCoordinates coord);

        /// <summary>
        /// Устанавливает значение ячейки документа по указанным координатам
        /// </summary>
        /// <param name="coord">Координаты ячейки документа</param>
        /// <param name="value">Значение для установки</param>
        bool SetValue(IDataCoordinates coord, object value);

        /// <summary>
        /// Устанавливает значение ячейки документа по указанным координатам
        /// </summary>
        /// <param name="coord">Координаты ячейки документа</param>
        /// <param name="delta">Смещение относительно текущей строки</param>
        /// <param name="value">Значение для установки</param>
        bool SetValue(IDataCoordinates coord, int delta, object value);

        /// <summary>
        /// Возвращает значение ячейки документа по указанным координатам
        /// как строку
        /// </summary>
        /// <param name="coords">Координаты ячейки документа</param>
        string GetText(IDataCoordinates coords);

        /// <summary>
        /// Проверка заявлены ли указанные в вызове псевдонимы в документе
        /// </summary>
        /// <param name="callStr">Часть вызова с $, например E[0][0])</param>
        /// <returns>Подсписок
        /// массив массивов каждый из которых содержат следющие переменные:
        /// массив [0] - псевдоним
        /// массив [1] - строка или колонка, либо номер строки
        /// массив [2] - колонка или информационный язык, коему соответсвует заявленный
        /// </returns>
        string[][] GetCallAliases(string callStr);

        /// <summary>
        /// Проверка существует ли заданный псевдоним
        /// </summary>
        /// <param name="alias">Псевдоним таблицы</param>
        bool HasAlias(string alias);

        /// <summary>
        /// Проверка существует ли заданная колонка в таблице
        /// </summary>
        /// <param name="coord">Координаты ячейки документа</param>
        bool HasColumn(IDataCoordinates coord);

        /// <summary>
        /// Проверка существует ли строка для заданной таблицы и строки
        /// </summary>
        /// <param name="coord">Координаты ячейки документа</param>
        /// <param name="delta">Смещение строки (+-)</param>
        bool HasRow(IDataCoordinates coord, int delta);

        /// <summary>
        /// Возвращает количество строк таблицы, с заданным псевдонимом
        /// </summary>
        /// <param name="alias">Строка содержащая имя псевдонима таблицы</param>
        int GetRowCount(string alias);

        /// <summary>
        /// Очищает строки таблицы с заданным псевдонимом
        /// </summary>
        /// <param name="alias">Строка содержащая имя псевдонима таблицы</param>
        /// <returns>true, если очистка завершена успешно; false, если введенный псевдоним недопустим или связан с таблицей\таблицами в коллекции НЕ строкового типа</returns>
        bool ClearRows(string alias);

        /// <summary>
        /// Возвращает номер строки активной в данный момент строки
        /// </summary>
        /// <param name="alias">Альяс таблицы</param>
        int GetActiveNum(string alias);

        /// <summary>
        /// Проверка, можно ли работать с данными в таблице по указанным координатам
        /// </summary>
        /// <param name="coord">Координаты ячейки документа</param>
        bool IsVisibleData(IDataCoordinates coord);

    }

}
