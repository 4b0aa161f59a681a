using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{ 
    /// <summary>
    /// ПОДКЛЮЧАЕТСЯ К SCHEMA И ТЕКУЩЕЙ ВЕРСИИ
    /// Синоним: это документ, который при получении списка документов сам
    /// выбирает правильную схему - ДЛЯ ТЕКУЩЕГО ШАБЛОНА
    /// ИСП-СЯ ДЛЯ DOC_DICTVIEW, ПОДКЛЮЧАЕТСЯ К Schema и ТЕКУЩЕЙ ВЕРСИИ (понятно, какой)
    /// ВЕРСИЙ ЭТОЙ СХЕМЫ НЕ МОЖЕТ БЫТЬ
    /// ЭТО ТАКОЙ УБОГИЙ ДОКУМЕНТ-СИНОНИМ - схема выбирается в зависимости от шаблона
    /// Зачем это нужно, не понятно, так как есть presenter со своими колонками. Используется очень часто
    /// в справочниках
    /// </summary>
    internal class AliasDocument : Document
    {
        /// <summary>
        /// Создается ТИПОВОЙ документ
        /// </summary>
        public AliasDocument(IDocumentSchema schema) : base(schema, "0", null) 
        {
        }

        /// <summary>
        /// Repeated calls after the first initialization do nothing.
        /// </summary>
        public override void Init()
        {
            if (Initialized)
            {
                return;
            }
            base.Init();
        }

        /// <summary>
        /// Each step can stop the save by returning false: first the document view's data check,
        /// then the BeforeSave handlers. Only after both succeed does OnAfterSave run.
        /// </summary>
        public override bool SaveToLocal()
        {
            if (!((IDocViewBase)m_docView).CheckData())
            {
                return false;
            }
            
            //Вызываем событие BeforeSave у документ-видов
            //В этом событии выполняются дополнительные проверки
            
            if (!OnBeforeSave())
            {
                return false;
            }

                //OnAfterSave сохраняет документ, вызывает обработчики события OnAfterSave
            return OnAfterSave();

        }
    }
}
