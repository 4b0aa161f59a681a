/*
 * Connects the calculation and macro descriptions stored on document controls to events raised at
 * run time. Bind makes a string or numeric calculation object for each control that has an
 * expression and re-evaluates these from the data's ColumnChanging event. It also parses each
 * control's XML dictionary and lost-focus descriptions into FunctionRecord lists, stored under the
 * key ObjCode.HandlerName. When a control raises CallDictionary or LostFocus, ExecuteMacros runs
 * that control's list in order through EvaluateFunction. For getdict, GetDict fills
 * DictionaryCallParametres and CallDict opens the dictionary and writes the chosen values into
 * controls; for valid, Valid builds a filter value and runs the dictionary list again with
 * m_prepareDictionary set.
 */
using System;
using System.Collections.Generic;
using System.Data;

using System.Windows.Forms;
using System.Xml;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.KSBase;


namespace VALSANO.Web.SmartBudget.Classes
           {
/// <summary>
/// Класс - бработчик макросов, вызываемых из таблицы TBTypeDocData
/// </summary>
internal class MacroProcessor
             {
             #region Структуры данных

             /// <summary>
             /// True only while a valid function is running; CallDict then tries Dictionary.Prepare
             /// before falling back to showing the dictionary.
             /// </summary>
             private bool m_prepareDictionary = false;

             #endregion

             #region Данные класса


             /// <summary>
             /// Список выражений для автовычислений, создаётся через Bind
             /// </summary>
             private List<AutoCalculationBase> m_calcExpressions;

             /// <summary>
             /// Список обработчиков макросов, по одному на контрол. Для каждого обработчика – заполняется при его 1м вызове через ParseCommand
             /// </summary>
             private Dictionary<string, List<FunctionRecord>> m_functionList;
             #endregion
             public MacroProcessor()
                 {
                 m_calcExpressions = new List<AutoCalculationBase>();
                 m_functionList = new Dictionary<string, List<FunctionRecord>>();
                 }

             #region Настроечная часть


             /// <summary>
             /// m_functionList.Add throws for a key that already exists, which happens on a second
             /// Bind of the same document or when two controls share an ObjCode.
             /// </summary>
             public void Bind(Document document)
                 {
                 //Теперь и для полей с вычислениями, и для полей с функциями – я распарсю выражение, распарсеное выражение запихну в ControlTemplate.CalculationObject, а оттуда уже и достану.
                 foreach (ControlTemplate temp in document.Controls)
                     {
                     // When a control has both a string and a numeric expression, both are
                     // evaluated on column changes, but CalculationObject ends up holding the
                     // numeric one set second.
                     if (!Misc.IsStringEmpty(temp.AutoStrClaculation))
                         {
                         AutoStrCalculation auto = new AutoStrCalculation(document, temp, temp.AutoStrClaculation);
                         temp.CalculationObject = auto;
                         m_calcExpressions.Add(auto);
                         }

                     if (!Misc.IsStringEmpty(temp.AutoNumCalculation))
                         {
                         AutoNumCalculation auto = new AutoNumCalculation(document, temp, temp.AutoNumCalculation);
                         temp.CalculationObject = auto;
                         m_calcExpressions.Add(auto);
                         }

                     if (!Misc.IsStringEmpty(temp.ControlDictMethod))
                         {
                         ClientLogger.Debug(String.Format("Разбираем ControlDictMethod для {0}", temp.ObjCode));
                         List<FunctionRecord> functions = ParseCommand(temp.ControlDictMethod);
                         m_functionList.Add(GetMacroKey(temp, "ControlDictMethod"), functions);
                         // The handler finds this list again by rebuilding the same key with
                         // GetMacroKey.
                         temp.CallDictionary += new ControlHandler(this.CallDictionaryHandler);
                         }

                     if (!Misc.IsStringEmpty(temp.ControlLostFocusMethod))
                         {
                         ClientLogger.Debug(String.Format("Разбираем ControlLostFocusMethod для {0}", temp.ObjCode));
                         List<FunctionRecord> functions = ParseCommand(temp.ControlLostFocusMethod);
                         m_functionList.Add(GetMacroKey(temp, "ControlLostFocusMethod"), functions);
                         temp.LostFocus += new ControlHandler(this.LostFocusHandler);
                         }
                     }

                 // Every Bind adds one more ColumnChanging subscription to the document's data.
                 document.Data.ColumnChanging += new DataColumnChangeEventHandler(ColumnChangingHandler);
                 }

             /// <summary>
             /// Example: ObjCode SUM1 with ControlDictMethod gives SUM1.ControlDictMethod. Bind,
             /// both event handlers and Valid build their keys here, so stored and looked-up keys
             /// agree.
             /// </summary>
             private static string GetMacroKey(ControlTemplate control, string handlerName)
                 {
                 return String.Format("{0}.{1}", control.ObjCode, handlerName);
                 }


             /// <summary>
             /// Evaluates each calculation that refers to the changing column, in the order Bind
             /// added them; a failing calculation is logged and the remaining ones still run.
             /// </summary>
             private void ColumnChangingHandler(object sender, DataColumnChangeEventArgs args)
                 {
                 foreach (AutoCalculationBase calc in m_calcExpressions)
                     {
                     try
                         {
                         if (calc.Contains(args.Column))
                             {
                             calc.Evaluate();
                             }
                         }
                     catch (Exception e)
                         {
                         ClientLogger.Error("Ошибка автовычисления параметров", e);
                         }
                     }
                 }
             #region Эти функции вызываются для препроцессинга макросов, сохранённых в описателе таблицы

             /// <summary>
             /// Разбор xml-описания действий выполняемых после вызова контрола
             /// </summary>
             /// <param name="xmlCommandString">xml - описание действий выполняемых после вызова контрола</param>
             /// <returns>Массив структур с информацией о функциях</returns>
             private static List<FunctionRecord> ParseCommand(String xmlCommandString)
                 {
                 //Разбор xml - описания вызова
                 try
                     {
                     // Expected shape: a root functions element holding function elements with a
                     // Name attribute. Each function holds param elements with Name and Type
                     // attributes and optional value and rel children. Element names match in any
                     // case, while attribute names must be exactly Name and Type. Null is returned
                     // for empty text, a missing root or any exception.
                     if (Misc.IsStringEmpty(xmlCommandString))
                         {
                         ClientLogger.Error("Пустая строка макросов. Возвращаемся");
                         return null;
                         }
                     XmlDocument doc = new XmlDocument();
                     // With no resolver, external resources referenced from the text, such as a
                     // DTD, are not fetched.
                     doc.XmlResolver = null;
                     doc.LoadXml(xmlCommandString);

                     XmlNode fnNode = null;
                     foreach (XmlNode node in doc.ChildNodes)
                         {
                         if (node.Name.Equals("functions", StringComparison.InvariantCultureIgnoreCase))
                             {
                             fnNode = node;
                             break;
                             }
                         }
                     if (fnNode == null)
                         {
                         ClientLogger.Error("Не найдено описание функций. Возвращаемся");
                         return null;
                         }

                     List<FunctionRecord> functions = new List<FunctionRecord>();

                     // Wrong function or param entries are logged and skipped, so one bad entry
                     // does not drop the others. Non-element nodes such as comments also fall into
                     // this branch and are logged.
                     foreach (XmlNode fn in fnNode.ChildNodes)
                         {
                         //Разбор описателя функции
                         if (!fn.Name.Equals("function", StringComparison.InvariantCultureIgnoreCase))
                             {
                             ClientLogger.Error(String.Format("Неверная запись вызываемой функции [{0}]", fn.OuterXml));
                             continue;
                             }
                         if (fn.Attributes["Name"] == null)
                             {
                             ClientLogger.Error(String.Format("Не найден атрибут Name для функции [{0}]", fn.OuterXml));
                             continue;
                             }
                         if (Misc.IsStringEmpty(fn.Attributes["Name"].Value))
                             {
                             ClientLogger.Error(String.Format("Не задано имя макро функции [{0}]", fn.OuterXml));
                             continue;
                             }
                         // The function name is lower-cased so the switch in EvaluateFunction on
                         // getdict and valid matches any spelling. Parameter names keep their
                         // case, and GetDict looks them up case-sensitively.
                         FunctionRecord macro = new FunctionRecord(fn.Attributes["Name"].Value.ToLower());

                         foreach (XmlNode param in fn.ChildNodes)
                             {
                             //Разбор описателя параметра
                             if (!param.Name.Equals("param", StringComparison.InvariantCultureIgnoreCase))
                                 {
                                 ClientLogger.Error(String.Format("Неверная запись параметра функции [{0}]", param.OuterXml));
                                 continue;
                                 }
                             if (param.Attributes["Name"] == null)
                                 {
                                 ClientLogger.Error(String.Format("Не найден атрибут Name для параметра функции [{0}]", param.OuterXml));
                                 continue;
                                 }
                             if (param.Attributes["Type"] == null)
                                 {
                                 ClientLogger.Error(String.Format("Не найден атрибут Type для параметра функции [{0}]", param.OuterXml));
                                 continue;
                                 }
                             ParamRecord parRecord = new ParamRecord(param.Attributes["Type"].Value);

                             // Only value and rel children are read; when one appears twice the
                             // last wins, and a missing one keeps its empty default.
                             foreach (XmlNode node in param.ChildNodes)
                                 {
                                 //Разбор описателя параметра
                                 if (node.Name.Equals("value", StringComparison.InvariantCultureIgnoreCase))
                                     {
                                     parRecord.Value = node.InnerText;
                                     }
                                 else if (node.Name.Equals("rel", StringComparison.InvariantCultureIgnoreCase))
                                     {
                                     parRecord.Rel = node.InnerText;
                                     }
                                 }

                             // A repeated parameter name makes Add throw; the catch below then
                             // logs the whole text, and the method returns null instead of any of
                             // its functions.
                             macro.Arguments.Add(param.Attributes["Name"].Value.ToString(), parRecord);
                             }
                         functions.Add(macro);
                         }
                     return functions;
                     }
                 catch (Exception e)
                     {
                     ClientLogger.Error(String.Format("Неверный формат XML команды для [{0}]", xmlCommandString), e);
                     }
                 return null;
                 }

             #endregion

             #endregion

             #region Обработчики событий

             /// <summary>
             /// Обработчик события необходимости вызвать справочник, для контрола
             /// </summary>
             /// <param name="control">контрол</param>
             /// <param name="arg">Аргументы в контексте которых был вызван макрос</param>
             private void CallDictionaryHandler(ControlTemplate control, ControlHandlerArgs arg)
                 {
                 try
                     {
                     // The result is not used here. Failures are logged and reported in a message
                     // box.
                     ExecuteMacros(control, GetMacroKey(control, "ControlDictMethod"), null);
                     }
                 catch (Exception e)
                     {
                     ClientLogger.Error("Ошибка вызова справочника", e);
                     MessageBox.Show("Ошибка вызова справочника", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                     }
                 }

             /// <summary>
             /// Обработчик события обработки потери контролом фокуса. Выполняет функции хранимые в структуре контроля
             /// </summary>
             /// <param name="control">контрол</param>
             /// <param name="arg">Аргументы в контексте которых был вызван макрос</param>
             private void LostFocusHandler(ControlTemplate control, ControlHandlerArgs arg)
                 {
                 try
                     {
                     // Proceed carries the macro result back to the control. When an exception is
                     // thrown it is not assigned and keeps its earlier value, and an argument that
                     // is not a string is passed on as null.
                     arg.Proceed = ExecuteMacros(control, GetMacroKey(control, "ControlLostFocusMethod"), arg.Argument as String);
                     }
                 catch (Exception e)
                     {
                     ClientLogger.Error("Ошибка потери фокуса контрола", e);
                     MessageBox.Show("Ошибка проверки данных", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                     }
                 }
             #endregion

             #region Методы экземпляров классов


             /// <summary>
             /// Выполняет макросы хранимые в структуре для контрола
             /// </summary>
             /// <param name="control">Опросное окно</param>
             /// <returns>Истина/Ложь - в зависимости от результата одной из функций. Если все выполнились успешно - истину, иначе ложь</returns>
             private bool ExecuteMacros(ControlTemplate control, string macrosKey, string value)
                 {
                 // An unknown key is logged and gives false.
                 if (!m_functionList.ContainsKey(macrosKey))
                     {
                     ClientLogger.Error(String.Format("Не найден обработчик {0}", macrosKey));
                     return false;
                     }
                 bool result = true;
                 List<FunctionRecord> macros = m_functionList[macrosKey];
                 foreach (FunctionRecord func in macros)
                     {
                     // && short-circuits, so once a function returns false the later ones in the
                     // list are not run. Example: for [valid, getdict], a false valid returns
                     // false and getdict is skipped. An empty list returns true.
                     result = result && EvaluateFunction(control, func, value);
                     }
                 return result;
                 }

             /// <summary>
             /// Вызов одной из требуемых функций (getdict, valid...)
             /// </summary>
             /// <param name="control"></param>
             /// <param name="macro"></param>
             /// <returns></returns>
             private bool EvaluateFunction(ControlTemplate control, FunctionRecord macro, string value)
                 {
                 // This matters for valid, which calls ExecuteMacros on the ControlDictMethod list
                 // again. If that list holds the same valid record, it returns true here instead
                 // of recursing, while the getdict after it still runs.
                 if (macro.Handled)
                     {
                     //Защита от повторного выполнения этой же функции
                     return true;
                     }
                 switch (macro.FunctionName)
                     {
                     case "getdict":
                         {
                         // The flag is reset in finally, so an exception from GetDict does not
                         // leave the function skipped on later calls.
                         macro.Handled = true;
                         try
                             {
                             return GetDict(control, macro.Arguments, value);
                             }
                         finally
                             {
                             macro.Handled = false;
                             }
                         }
                     case "valid":
                         {
                         // Set only around Valid, so the nested getdict's CallDict tries Prepare
                         // first.
                         m_prepareDictionary = true;

                         macro.Handled = true;
                         bool result;
                         try
                             {
                             result = Valid(control, macro.Arguments);
                             }
                         finally
                             {
                             macro.Handled = false;
                             }

                         m_prepareDictionary = false;
                         return result;
                         }
                     }
                 // Any other function name is logged and returns false, which stops the rest of
                 // the list in ExecuteMacros.
                 ClientLogger.Error(String.Format("Вызов неизвестной функции {0}", macro.FunctionName));
                 return false;
                 }


             /// <summary>
             /// Выполнение функции getdict
             /// </summary>
             /// <param name="control">контрол</param>
             /// <param name="arguments">массив параметров функции</param>
             /// <returns></returns>
             private bool GetDict(ControlTemplate control, Dictionary<string, ParamRecord> arguments, string value)
                 {
                 // Defaults come from the control first; the macro parameters cDict, cDictFields,
                 // cColFields, cConditionCl and bUseRefNastr then replace them when present.
                 DictionaryCallParametres arg = new DictionaryCallParametres();

                 arg.Doc = control.DocumentControls.Document as Interfaces.IDocument;
                 //Параметры по умолчанию
                 arg.DictionaryFields = control.DictionaryFieldsList;
                 arg.ColumnsFields = control.DictionaryColumnList;

                 arg.ReferenceDocCode = control.ObjCode;
                 // value is the typed text or the filter from Valid; an empty one leaves arg.Value
                 // unset.
                 if (!Misc.IsStringEmpty(value))
                     {
                     arg.Value = value;
                     }

                 // Перезаписываем, если есть в таблице и макросе
                 if (arguments.ContainsKey("cDict"))
                     {
                     // Only the Value of each ParamRecord is read here; Type and Rel are not used.
                     arg.DictionaryCode = arguments["cDict"].Value;
                     }

                 if (arguments.ContainsKey("cDictFields"))
                     {
                     arg.DictionaryFields = arguments["cDictFields"].Value;
                     }

                 if (arguments.ContainsKey("cColFields"))
                     {
                     arg.ColumnsFields = arguments["cColFields"].Value;
                     }

                 if (arguments.ContainsKey("cConditionCl"))
                     {
                     arg.ConditionClient = arguments["cConditionCl"].Value;
                     }

                 if (arguments.ContainsKey("bUseRefNastr"))
                     {
                     int mask;
                     // bUseRefNastr must parse as Int32: 5 gives mask 5, while text such as abc is
                     // logged and gives 0.
                     if (Int32.TryParse(arguments["bUseRefNastr"].Value, out mask))
                         {
                         arg.RefNastrMask = mask;
                         }
                     else
                         {
                         ClientLogger.Error(String.Format("Не удалось получить значение маски bUseRefNastr == {0}", arguments["bUseRefNastr"].Value));
                         arg.RefNastrMask = 0;
                         }
                     }

                 return CallDict(control, arg);
                 }

             /// <summary>
             /// Вызов словаря для заполнения контроля
             /// </summary>
             /// <param name="control">контрол</param>
             /// <param name="arg">параметры вызова</param>
             /// <returns>Истина/Ложь - в зависимости от того, был ли выбран элемент</returns>
             public bool CallDict(ControlTemplate control, DictionaryCallParametres arg)
                 {
                 Dictionary dict = new Dictionary(control, arg);
                 if (!dict.GetDictionaryWithProgress())
                     {
                     return false; //пользователь отказался заполнять контроль
                     }

                 dict.Filtered = true;

                 bool hasResults = false;
                 //Если выбисление идёт за 1 шаг
                 if (m_prepareDictionary)
                     hasResults = dict.Prepare();

                 // When Prepare supplies values on the valid path, Show is skipped. Otherwise Show
                 // runs, and the call stops only when Show returns false and no Values were set;
                 // when Show returns false but Values exist, they are still written.
                 if (!hasResults)
                     {
                     //Иначе показываем все локальные заначения
                     if (!dict.Show() && dict.Values == null)
                         {
                         return false; //пользователь отказался заполнять контроль
                         }
                     }

                 // Есть значения полей?
                 if (dict.Values.Length == 0)
                     {
                     ClientLogger.Error(String.Format("Невозможно заполнить контролы. Не заданы Values [{0}, {1}]", arg.DictionaryCode, arg.ReferenceDocCode));
                     return false;
                     }

                 // Есть заполняемые поля?
                 string[] ctrls = Misc.IsStringEmpty(arg.ColumnsFields) ? null : arg.ColumnsFields.Split(',');
                 // ColumnsFields is a comma-separated list of target columns; with no list there
                 // is nothing to fill and the call fails.
                 if (ctrls == null || ctrls.Length == 0)
                     {
                     ClientLogger.Error(String.Format("Невозможно заполнить контролы. Не заданы cColFields [{0}, {1}]", arg.DictionaryCode, arg.ReferenceDocCode));
                     return false;
                     }

                 //Пробегаем по всем полям, получаем соответствующие контролы и записываем данные
                 for (int ii = 0; ii < ctrls.Length; ii++)
                     {
                     // Values are matched to the listed columns by position, so Values[ii] goes to
                     // the ii-th name and Values needs at least one entry per listed column.
                     String colName = ctrls[ii].Trim();

                     // Собираемся ли заполнять значения поля?
                     bool fillValue = colName.EndsWith("_h", StringComparison.InvariantCultureIgnoreCase);

                     // A trailing _h, in any case, sends the value to the control's Value instead
                     // of its Text and is stripped before lookup. Example: NAME, CODE_h writes
                     // Values[0] to NAME's Text and Values[1] to CODE's Value.
                     if (fillValue)
                         {
                         colName = colName.Substring(0, colName.Length - 2);
                         }

                     // Получаем контрол с данным кодом
                     ControlTemplate col = control.DocumentControls[colName];
                     // Lookup order: control by code, then control bound to that field, then a
                     // direct write into the column of the control's Alias table; when all three
                     // miss, the column is logged and skipped.
                     if (col == null)
                         {
                         col = control.DocumentControls.GetControlByFieldData(colName);
                         if (col == null)
                             {
                             if (control.DocumentControls.SetValueToTable(control.Alias, colName, dict.Values[ii]))
                                 {
                                 continue;
                                 }

                             ClientLogger.Error(String.Format("Не найден контрол {0}. В таблице {1} не найдено поле {0}", ctrls[ii], control.Alias));
                             //Для случаев с отчётами, которые рисуются не на контрол, а просто в грид, возможно появление ошибки
                             continue;
                             }
                         }
                     // Записываем в требуемое поле значение
                     if (fillValue)
                         col.Value = dict.Values[ii];
                     else
                         col.Text = dict.Values[ii];
                     }
                 // Returns true even when some columns were skipped.
                 return true;
                 }

             /// <summary>
             /// Подготовка словаря для заполнения контроля
             /// </summary>
             /// <param name="arguments">параметры</param>
             /// <returns>Истина/Ложь - в зависимости от того, что неизвестно</returns>
             private bool Valid(ControlTemplate control, Dictionary<string, ParamRecord> arguments)
                 {
                 // filter stays null when cControl names a control that does not exist; the
                 // dictionary list still runs, and GetDict then sets no Value.
                 string filter = null;

                 // With cControl the filter is that control's value; without it the control's own
                 // value is used.
                 if (arguments.ContainsKey("cControl"))
                     {
                     string controlCode = arguments["cControl"].Value;
                     if (control.DocumentControls[controlCode] == null)
                         {
                         ClientLogger.Error(String.Format("Невозможно получить значение фильтрации. Не найден контрол {0}", controlCode));
                         }
                     else
                         {
                         filter = control.DocumentControls.GetControlValueByObjCode(controlCode);
                         }
                     }
                 else
                     {
                     //Если parameter не содержит параметров, фильтруем по значению контрола – предки которого выбраны в словаре
                     filter = control.DocumentControls.GetControlValueByObjCode(control.ObjCode);
                     }
                 //Выполняем вызов справочника
                 return ExecuteMacros(control, GetMacroKey(control, "ControlDictMethod"), filter);
                 }
             #endregion
             }
           }
