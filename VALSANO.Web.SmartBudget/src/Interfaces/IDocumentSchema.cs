using System.Data;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.KSBase;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Описание метаданных объекта
    /// </summary>
    public interface IDocumentSchema
    {
        /// <summary>
        /// Возвращает путь объекта
        /// </summary>
        string ObjectLink { get; }

        /// <summary>
        /// Определяет использовать ли полную ссылку для объекта или только ObjectLink
        /// </summary>
        bool UseLongLink { get; }

        /// <summary>
        /// Возвращает код группы или документа
        /// </summary>
        string ObjectCode { get; }

        /// <summary>
        /// Возвращает имя объекта
        /// </summary>
        string ObjectName { get; }

        /// <summary>
        /// Возвращает уровень доступа к объекту
        /// </summary>
        short ObjectAccess { get; }

        /// <summary>
        /// Возвращает код закрытого объекта
        /// </summary>
        string CloseCode { get; set; }

        /// <summary>
        /// Возвращает код открытого объекта
        /// </summary>
        string OpenCode { get; }

        /// <summary>
        /// Является ли документ черновиком
        /// </summary>
        bool IsDraft { get; }

        /// <summary>
        /// Возвращает имя хранимой процедуры вызываемой после загрузки объекта или null
        /// </summary>
        string ObjectLoadCompleteEvent { get; }

        /// <summary>
        /// Возвращает имя хранимой процедуры вызываемой перед изменением документа или null
        /// </summary>
        string ObjectInitEditMethod { get; }

        /// <summary>
        /// Возвращает имя хранимой процедуры вызываемой перед удалением документа или null. Входными параметрами
        /// являются DOC_ID int и RESULT bit. RESULT - переменная в которую пользователь возвращает результат
        /// true - удалить документ, false - прервать удаление документа
        /// </summary>
        string RemoveObjectMethodSQL { get; }

        /// <summary>
        /// Указывает на необходимость обработки контролов схемы для объект
        /// </summary>
        bool SkipControl { get; }

        /// <summary>
        /// Возвращает описание колонок списка документов
        /// </summary>
        ColumnDescription[] DocListColumns { get; }

        /// <summary>
        /// Вщзвращает описание контролов
        /// </summary>
        ColumnDescription[] ControlsList { get; }

        /// <summary>
        /// Возвращает данные таблиц документа
        /// </summary>
        DataSet DocumentValues { get; set; }

        /// <summary>
        /// Возвращает схемы таблиц документа
        /// </summary>
        TableSchemaCollection TableSchemas { get; set; }

        /// <summary>
        /// Зависимости между таблицами схемы
        /// </summary>
        RelationsCollection Relations { get; }

        /// <summary>
        /// Настройки параметров
        /// </summary>
        SettingsCollection SettingsCollection { get; }

        /// <summary>
        /// Настройки грида для таблицы, по которой построен грид
        /// </summary>
        GridSettings GridSettings { get; }

        /// <summary>
        /// Описание свойств формы, на которой разворачивается документ
        /// </summary>
        PropertiesOfForm Properties { get; }

        /// <summary>
        /// Возвращает системное имя таблицы схемы по ее порядковому номеру (начиная с 0)
        /// </summary>
        /// <param name="aliasNumber">порядковый номер таблицы</param>
        string ResolveAlias(string aliasNumber);

        /// <summary>
        /// Проверка наличия таблицы в схеме
        /// </summary>
        /// <param name="tableName">системное имя таблицы</param>
        bool HasTable(string tableName);

        /// <summary>
        /// Инициализация коллекции зависимостей между таблицами по данным из схемы
        /// </summary>
        /// <param name="relTable">Таблица данных зависимостей</param>
        void InitRelations(DataTable relTable);

        /// <summary>
        /// Возвращает таблицу схемы по ее системному имени
        /// </summary>
        /// <param name="tableName">системное имя таблицы</param>
        DataTable GetSchemaTable(string tableName);

        /// <summary>
        /// Возвращает максимальную длину поля, указанного в колонке tableColumn таблицы со схемой tableName
        /// </summary>
        /// <param name="tableName">имя таблицы</param>
        /// <param name="tableColumn">имя столбца с информацией о длине поля</param>
        int GetFieldMaxLength(string tableName, string tableColumn);
    }
}
