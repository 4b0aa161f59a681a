using System.Collections.Specialized;
using System.Data;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.PelneNo;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Справочник, который показывает форма выбора FormDictionaryContent
    /// (Classes.Dictionary и DocumentClasses.Dictionary)
    /// </summary>
    public interface IDictionaryContent
    {
        DictionaryStatus Status { get; }
        string DictionaryCode { get; }
        string SaveCode { get; }

        /// <summary>
        /// Схема справочника старого вида (ручной ввод БК на вкладке), null - нет
        /// </summary>
        DocumentSchema Schema { get; }
        ObjectProperties ObjectProperties { get; }
        string CloseCode { get; }

        /// <summary>
        /// Поля списка справочника: FIELD_DATA и заголовок TITLE
        /// </summary>
        DataTable ViewFields { get; }
        ControlTemplate Control { get; }

        /// <summary>
        /// Поля, значения которых возвращаются при выборе
        /// </summary>
        string[] FieldList { get; }
        DataSet DictionaryViewData { get; }

        /// <summary>
        /// Записи для показа в форме
        /// </summary>
        DataView BindableView { get; }
        bool MarkerEnabled { get; }
        string PreselectedValue { get; }
        string[] SelectedLinks { get; set; }
        string[] SelectFormat { get; }
        StringDictionary CachedValue { get; set; }
        bool LocalDictionarySupported { get; }
        LocalDictionaryDataType LocalDictionaryType { get; }
        void SaveLocalDictionary();
        void UpdateFromServerAsync();
        event AsyncCompletedHandler Updated;
    }
}
