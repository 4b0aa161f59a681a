using System.Collections.Generic;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Справочник по данным макроса (getdictarray), а не по справочнику сервера. Своих записей
    /// у него нет: макрос getdictarray не реализован (см. MacroCommand), поэтому справочник пуст,
    /// и выбрать из него ничего нельзя.
    /// </summary>
    public class MacroDictionary : IParamDictionary
    {
        private readonly DictionaryCallParametres m_callParams;

        public MacroDictionary(DictionaryCallParametres callParams)
        {
            m_callParams = callParams;
            Values = new string[0];
            MultiValues = new string[0][];
        }

        public DictionaryCallParametres CallParams
        {
            get { return m_callParams; }
        }

        public int Count
        {
            get { return 0; }
        }

        public string[] Values { get; private set; }

        public string[][] MultiValues { get; private set; }

        public string[] SelectedLinks { get; set; }

        public bool Filtered { get; set; }

        /// <summary>
        /// Значения берутся только из одной записи; записей нет
        /// </summary>
        public bool Prepare()
        {
            return false;
        }

        public bool Show()
        {
            ClientLogger.Error(string.Format("Справочник по данным макроса [{0}] не содержит записей", m_callParams.DictionaryCode));
            return false;
        }

        public bool GetDictionaryWithProgress()
        {
            return true;
        }

        /// <summary>
        /// Только строка с именами колонок
        /// </summary>
        public object[][] GetAllValues()
        {
            var result = new List<object[]>();
            if (!string.IsNullOrEmpty(m_callParams.ColumnsFields))
                result.Add(m_callParams.ColumnsFields.Split(','));
            return result.ToArray();
        }

        /// <summary>
        /// Длина полей не ограничена (-1)
        /// </summary>
        public int GetMaxLength(string field)
        {
            return -1;
        }
    }
}
