/*
 * Turns an XML macro description into a list of commands and runs them for one alias field. The
 * constructor parses the string through ParseCommand and resolves each function first as a
 * built-in MacroCommand, then as a PluginCommand. It subscribes to each command's StatusCalculated
 * so the event can be re-raised to this object's listeners. Execute runs the commands in order and
 * stops at the first failure. The static helpers reuse the same parser: PrepareCommands builds
 * commands for other callers, and GetCallParams extracts dictionary call arguments without a
 * document.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Service;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Макрооперация
    /// </summary>
    internal class MacroOperation : IMacroOperation, IDictionaryContainer
    {
        #region Fields

        private readonly MacroProcessor m_parent;
        private readonly IDocument m_document;
        private readonly string m_alias = "";
        private readonly string m_field = "";
        private readonly string m_operation = "";
        /// <summary>
        /// Becomes null when preparation fails, which is why Execute and GetDictionary check for
        /// null.
        /// </summary>
        private IMacroCommand[] m_commands = new IMacroCommand[0];

        #endregion

        #region .ctor

        public MacroOperation(MacroProcessor parent, IDocument document,string alias, string field, string operation)
        {
            m_parent = parent;
            m_document = document;
            m_alias = alias;
            m_field = field;
            m_operation = operation;
            InitCommandList();
        }

        #endregion

        #region  method
        
        /// <summary>
        /// подготовка массива опреаций
        /// </summary>
        public static IMacroCommand[] PrepareCommands(MacroProcessor parent, IDocument doc, string oper)
        {
            // An empty or malformed string, or one with no functions element, yields null, and so
            // does the whole result.
            List<FunctionRecord> funcs = ParseCommand(oper);
            if (funcs == null) return null;
            List<IMacroCommand> commands = new List<IMacroCommand>();

           
            foreach (FunctionRecord fr in funcs)
            {
                IMacroCommand command = MacroCommand.PrepareCommand(parent, doc, fr);
                // Built-in commands take priority. A name is tried as a plugin only when
                // MacroCommand returns null for it.
                if (command == null)
                {
                  //ищем плагин
                        command = PluginCommand.PrepareCommand(doc, fr);
                        if (command == null)
                        {
                            // One unknown function discards the whole list, so a partly valid
                            // macro produces no commands at all.
                            ClientLogger.Error(String.Format("Ошибка создания макрооперации. Вызов неизвестной функции [{0}].", fr.FunctionName));
                            return null;
                        }
                }
                commands.Add(command);
            }
            return commands.ToArray();
        }

        /// <summary>
        /// подготовка массива опреаций
        /// </summary>
        private void InitCommandList()
        {
            m_commands = PrepareCommands(m_parent, m_document,  m_operation);
            // On failure m_commands stays null, the error is logged with the alias and field, and
            // no handlers are attached.
            if (m_commands == null)
            {
                ClientLogger.Error(String.Format("Ошибка создания макрооперации. Вызов неизвестной функции в [{0},{1}]", m_alias, m_field));
                return;
            }
            foreach (IMacroCommand ics in m_commands)
            {
                // Forwarding each command's status event lets listeners of this operation see
                // results from any command in the chain.
                ics.StatusCalculated += OnStatusCalculated;
            }
        }
        /// <summary>
        /// Разбор строки с XML
        /// </summary>
        private static List<FunctionRecord> ParseCommand(string xmlCommandString)
        {
            try
            {
                if (Misc.IsStringEmpty(xmlCommandString))
                {
                    ClientLogger.Error("Пустая строка макросов. Возвращаемся");
                    return null;
                }
                // Entity-encoded angle brackets, in upper or lower case, are turned back into
                // markup before parsing, so a string stored escaped still loads. For example,
                // '&lt;functions&gt;' becomes '<functions>'.
                xmlCommandString = xmlCommandString.Replace("&GT;", ">");
                xmlCommandString = xmlCommandString.Replace("&LT;", "<");
                xmlCommandString = xmlCommandString.Replace("&gt;", ">");
                xmlCommandString = xmlCommandString.Replace("&lt;", "<");

                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the string are not
                // fetched while loading.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(xmlCommandString.Trim());

                XmlNode funcs = null;
                // Only top-level nodes are searched, and the first one named functions, in any
                // case, is used.
                foreach (XmlNode el in xmlDoc.ChildNodes)
                {
                    if (el.Name.Equals("functions", StringComparison.InvariantCultureIgnoreCase))
                    {
                        funcs = el;
                        break;
                    }
                }
                if (funcs == null)
                {
                    ClientLogger.Error("Не найдено описание функций. Возвращаемся");
                    return null;
                }

                List<FunctionRecord> ret = new List<FunctionRecord>();
                // The expected shape is function elements with a Name attribute, each holding
                // param elements with Name and Type attributes and optional value and rel
                // children. Entries that do not fit are logged and skipped rather than failing the
                // parse.
                foreach (XmlNode function in funcs.ChildNodes)
                {
                    if (!function.Name.Equals("function", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ClientLogger.Error(
                            String.Format("Неверная запись вызываемой функции [{0}]", function.OuterXml));
                        continue;
                    }
                    if (function.Attributes["Name"] == null)
                    {
                        ClientLogger.Error(String.Format("Не найден атрибут Name для функции [{0}]", function.OuterXml));
                        continue;
                    }
                    if (Misc.IsStringEmpty(function.Attributes["Name"].Value))
                    {
                        ClientLogger.Error(String.Format("Не задано имя макро функции [{0}]", function.OuterXml));
                        continue;
                    }
                    // Function names are stored lower-cased, however they were written in the XML.
                    FunctionRecord fr = new FunctionRecord(function.Attributes["Name"].Value.ToLower());
                    foreach (XmlNode parameter in function.ChildNodes)
                    {
                        if (!parameter.Name.Equals("param", StringComparison.InvariantCultureIgnoreCase))
                        {
                            ClientLogger.Error(
                                String.Format("Неверная запись параметра функции [{0}]", parameter.OuterXml));
                            continue;
                        }
                        if (parameter.Attributes["Name"] == null)
                        {
                            ClientLogger.Error(
                                String.Format("Не найден атрибут Name для параметра функции [{0}]", parameter.OuterXml));
                            continue;
                        }
                        if (parameter.Attributes["Type"] == null)
                        {
                            ClientLogger.Error(
                                String.Format("Не найден атрибут Type для параметра функции [{0}]", parameter.OuterXml));
                            continue;
                        }
                        ParamRecord pr = new ParamRecord(parameter.Attributes["Type"].Value);
                        // If value or rel appears more than once, the last one wins; other child
                        // nodes are ignored.
                        foreach (XmlNode n in parameter.ChildNodes)
                        {
                            if (n.Name.Equals("value", StringComparison.InvariantCultureIgnoreCase))
                                pr.Value = n.InnerText;
                            else if (n.Name.Equals("rel", StringComparison.InvariantCultureIgnoreCase))
                                pr.Rel = n.InnerText;
                        }
                        fr.Arguments.Add(parameter.Attributes["Name"].Value, pr);
                    }
                    ret.Add(fr);
                }
                return ret;
            }
            catch (Exception ex)
            {
                // Any exception raised while parsing is logged together with the string and turns
                // into a null result.
                ClientLogger.Error(String.Format("Неверный формат XML команды для [{0}]", xmlCommandString), ex);
            }
            return null;
        }
        private bool OnStatusCalculated(IDataCoordinates coord, object value)
        {
            // With no subscriber the status counts as accepted (true); otherwise the subscriber's
            // answer goes back to the command.
            return StatusCalculated == null || StatusCalculated(coord, value);
        }
        #endregion
       
        #region Implementation of IMacroOperation

        public event ColumnHandler StatusCalculated;

        public static DictionaryCallParametres[] GetCallParams(string refDocCode, string callStr)
        {
            List<FunctionRecord> funcs = ParseCommand(callStr);
            if (funcs == null) return null;
            List<DictionaryCallParametres> res = new List<DictionaryCallParametres>();
            foreach (FunctionRecord fr in funcs)
            {
                // Commands are built without a processor or document. Names that are not built-in
                // commands are skipped silently instead of failing the call.
                MacroCommand command = MacroCommand.PrepareCommand(null, null, fr);
                if (command != null)
                {
                    DictionaryCallParametres dcp = command.PrepareGetDictArgs(null);
                    // Each result is tagged with the referencing document code given by the
                    // caller.
                    dcp.ReferenceDocCode = refDocCode;
                    res.Add(dcp);
                }
            }
            return res.ToArray();
        }

        public bool Execute(IDataCoordinates coord, bool validate, object value)
        {
            if (m_commands == null)
            {
                ClientLogger.Error("Не задана ни одна команда. m_commands == null");
                return false;
            }
            bool  res = true;
            for (int i = 0; i < m_commands.Length; i++)
            {
                // Because of &&, once a command returns false the remaining commands are not run
                // and the result stays false. An empty command array returns true.
                res = res && m_commands[i].Execute(coord, validate, value);
            }
            return res;
        }

        #endregion

        #region IDictionaryContainer Members

        public IDictionary GetDictionary(IDataCoordinates coord)
        {
            // Only the first command can supply a dictionary. A failed parse leaves m_commands
            // null, and then no dictionary is returned.
            if (m_commands != null && m_commands.Length > 0 && m_commands[0] is IDictionaryContainer)
            {
                return ((IDictionaryContainer)m_commands[0]).GetDictionary(coord);
            }
            return null;
        }
        #endregion

    }
}
