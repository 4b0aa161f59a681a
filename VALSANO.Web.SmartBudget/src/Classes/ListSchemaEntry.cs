namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Одна запись о колонке, для построения запроса, описание колонки
    /// </summary>
    class ListSchemaEntry
    {
        /// <summary>
        /// Код объекта
        /// </summary>
        private readonly string m_objectCode;
        /// <summary>
        /// Синоним поля
        /// </summary>
        private readonly string m_fieldAlias;
        /// <summary>
        /// Запрос при добавлении в список
        /// </summary>
        private readonly string m_fieldData;
        /// <summary>
        /// Данные по запросу в комбобоксе при редактировании
        /// </summary>
        private readonly string m_controlSourceEdit;
        /// <summary>
        /// Код объекта
        /// </summary>
        public string ObjectCode
        {
            get { return m_objectCode; }
        }
        /// <summary>
        /// Синоним поля
        /// </summary>
        public string FieldAlias
        {
            get { return m_fieldAlias; }
        }
        /// <summary>
        /// Запрос при добавлении в список
        /// </summary>
        public string FieldData
        {
            get { return m_fieldData; }
        }
        /// <summary>
        /// Данные по запросу в комбобоксе при редактировании
        /// </summary>
        public string ControlSourceEdit
        {
            get { return m_controlSourceEdit; }
        }
        /// <summary>
        /// Конструктор инициализирует все поля
        /// </summary>
        /// <param name="objectCode">Код объекта</param>
        /// <param name="fieldAlias">Синоним поля</param>
        /// <param name="fieldData">Запрос при добавлении в список</param>
        /// <param name="controlSourceEdit">Данные по запросу в комбобоксе при редактировании</param>
        public ListSchemaEntry(string objectCode, string fieldAlias, string fieldData, string controlSourceEdit)
        {
            // All values are stored as given, including null, and cannot change after
            // construction.
            m_objectCode = objectCode;
            m_fieldAlias = fieldAlias;
            m_fieldData = fieldData;
            m_controlSourceEdit = controlSourceEdit;
        }
    }
}
