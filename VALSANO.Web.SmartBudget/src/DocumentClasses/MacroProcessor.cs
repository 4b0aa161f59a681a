using System;
using System.Collections.Generic;
using System.Data;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;
using Infragistics.Win.UltraWinStatusBar;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Процессор макросов для документа. Общий для всех типов
    /// документов, использующих макропроцессор.
    /// </summary>
    public class MacroProcessor : IDictionaryContainer
    {
        /// <summary>
        /// Operations are stored by table alias and field. They are filled only after the document
        /// is drawn, so until then every lookup finds nothing.
        /// </summary>
        private readonly IDocument m_doc;
        private readonly CoordCollection<IMacroOperation> m_controlDictOperations = new CoordCollection<IMacroOperation>();
        private readonly CoordCollection<IMacroOperation> m_controlLostOperations = new CoordCollection<IMacroOperation>();
        private readonly CoordCollection<IMacroOperation> m_autoOperations = new CoordCollection<IMacroOperation>();
        private UltraStatusPanel m_statusPanel;

        /// <summary>
        /// Кэш макропроцессора
        /// </summary>
        public Dictionary<string, object> Cache { get; private set; }

        public MacroProcessor(IDocument doc)
        {
            // Cache is set before the null check, but an exception on a null doc leaves no
            // instance, so that order has no effect.
            Cache = new Dictionary<string, object>();
            if (doc == null)
            {
                throw new ArgumentNullException("doc", "Не указан документ");
            }
            m_doc = doc;
            // Init runs on every AfterDraw. SetValue at the same coordinates replaces the earlier
            // operation rather than adding another.
            m_doc.AfterDraw += AfterDrawHandler;
        }

        private void AfterDrawHandler(object sender, EventArgs e)
        {
            Init();
        }

        private void Init()
        {
            // A control can register both a dictionary operation and a lost-focus operation. Two
            // controls with the same Alias and FieldData keep only the later one.
            foreach (ColumnDescription desc in m_doc.Schema.ControlsList)
            {
                if (!Misc.IsStringEmpty(desc.ControlDictMethod))
                {
                    m_controlDictOperations.SetValue(desc.Alias, desc.FieldData, new MacroOperation(this, m_doc, desc.Alias, desc.FieldData, desc.ControlDictMethod));
                }
                if (!Misc.IsStringEmpty(desc.ControlLostFocus))
                {
                    m_controlLostOperations.SetValue(desc.Alias, desc.FieldData, new MacroOperation(this, m_doc, desc.Alias, desc.FieldData, desc.ControlLostFocus));
                }
            }

            CoordCollection<string> autoNums = m_doc.GetAutoNumCalculations();
            foreach(KeyValuePair<string, Dictionary<string, string>> ACalc in autoNums)
            {
                string tableName = ACalc.Key;
                foreach(KeyValuePair<string, string> Calc in ACalc.Value)
                {
                    string fieldName = Calc.Key;
                    // Numeric auto-calculations are registered before string ones, so a string
                    // calculation on the same table and field overwrites the numeric one.
                    m_autoOperations.SetValue(tableName, fieldName, new AutoNumCalculation(m_doc, tableName, fieldName, Calc.Value));
                }
            }

            CoordCollection<string> autoStrs = m_doc.GetAutoStrCalculations();
            foreach(KeyValuePair<string, Dictionary<string, string>> ACalc in autoStrs)
            {
                string tableName = ACalc.Key;
                foreach(KeyValuePair<string, string> Calc in ACalc.Value)
                {
                    string fieldName = Calc.Key;
                    m_autoOperations.SetValue(tableName, fieldName, new AutoStrCalculation(m_doc, tableName, fieldName, Calc.Value));
                }
            }
        }

        /// <summary>
        /// Вызов справочника для тех контролов, у которых свойство ControlDictMethod установлено.
        /// В документе-приемнике (Doc_MTD) Coord должен быть всегда Empty, потому что процессор макросов
        /// уже существует даже если документа не существует (Lock документа не обеспечен!!!) (перед
        /// временной схемой), надо в doc-приемнике условие if задать
        /// </summary>
        /// <param name="coord">Координаты контрола</param>
        /// <param name="value">Значение, отображаемое на контроле</param>
        /// <returns>True, если справочник не был запущен или по завершении был нажат Ок</returns>
        public bool CallDictionary(IDataCoordinates coord, object value)
        {
            return CallDictionary(coord, false, value);
        }

        /// <summary>
        /// Вызов справочника для тех контролов, у которых свойство ControlDictMethod установлено.
        /// В документе-приемнике (Doc_MTD) Coord должен быть всегда Empty, потому что процессор макросов
        /// уже существует даже если документа не существует (Lock документа не обеспечен!!!) (перед
        /// временной схемой), надо в doc-приемнике условие if задать
        /// </summary>
        /// <param name="coord">Координаты контрола</param>
        /// <param name="validate">Проверка на заполнение свойства ControlDictMethod</param>
        /// <param name="value">Значение, отображаемое на контроле</param>
        /// <returns>True, если справочник не был запущен или по завершении был нажат Ок</returns>
        public bool CallDictionary(IDataCoordinates coord, bool validate, object value)
        {
            // A field with no dictionary macro counts as success, so callers go on as if the user
            // had pressed OK.
            object oper = m_controlDictOperations.GetValue(coord.Alias, coord.Field);
            if (oper == null)
            {
                //ничего не делаем, SelectDictItem должен вернуть в соблюдением других условий=true
                return true;
            }
            //SelectDictItem должен проверить вызов справочника
            return ((IMacroOperation) oper).Execute(coord, validate, value);
        }

        /// <summary>
        /// Runs the lost-focus macro, always with validation on. Fields without one always pass.
        /// </summary>
        public bool Validate(IDataCoordinates coord, object value)
        {
            object oper = m_controlLostOperations.GetValue(coord.Alias, coord.Field);
            if (oper == null)
            {
                //правильно вернет true
                return true;
            }
            return ((IMacroOperation) oper).Execute(coord, true, value);
        }

        /// <summary>
        /// Returns null when the field has no dictionary operation, or when its operation is not an
        /// IDictionaryContainer.
        /// </summary>
        public IDictionary GetDictionary(IDataCoordinates coord)
        {
            IDictionaryContainer container = m_controlDictOperations.GetValue(coord.Alias, coord.Field) as IDictionaryContainer;
            if (container == null)
            {
                return null;
            }
            return container.GetDictionary(coord);
        }

        /// <summary>
        /// Runs the load macro with no coordinates. Status values it reports are written to the
        /// panel that is kept here.
        /// </summary>
        public void LoadComplete(string eventStr, UltraStatusPanel panel)
        {
            m_statusPanel = panel;
            MacroOperation oper = new MacroOperation(this, m_doc, "", "", eventStr);
            oper.StatusCalculated += Macro_OnStatusCalculated;
            oper.Execute(DataCoordinates.Empty, false, panel);
        }

        /// <summary>
        /// Expects m_statusPanel to be set, which LoadComplete does before it runs the macro.
        /// </summary>
        private bool Macro_OnStatusCalculated(IDataCoordinates coord, object value)
        {
            m_statusPanel.Text = value.ToString();
            return true;
        }

        /// <summary>
        /// Список параметров для вызова справочников из контролов с READONLY = False (первое приближение)
        /// </summary>
        /// <returns>Массив параметров для вызова справочников</returns>
        public static DictionaryCallParametres[] GetCallParams(IDocumentSchema schema)
        {
            List<DictionaryCallParametres> result = new List<DictionaryCallParametres>();
            foreach(ColumnDescription desc in schema.ControlsList)
            {
                if (!Misc.IsStringEmpty(desc.ControlDictMethod))
                {
                    DictionaryCallParametres[] parametres = MacroOperation.GetCallParams(schema.ObjectCode, desc.ControlDictMethod);
                    if(parametres != null && parametres.Length > 0)
                    {
                        result.AddRange(parametres);
                    }
                }
            }
            return result.ToArray();
        }

    }
}
