/*
 * Runs one macro call attached to a document field. The macros open lookup dictionaries, call
 * remote services, build T-SQL batches, or show, hide and lock controls. PrepareCommand creates a
 * command only for names in the supported table. Execute then switches on the name to one private
 * handler, which reads the call's named arguments and reads or writes document values through the
 * aliases GetCallAliases returns. Dictionary macros share one path: PrepareGetDictArgs builds the
 * call parameters, and CallDict prepares the dictionary and either validates the typed value or
 * shows it. After that, an optional init handler and an optional selected handler shape the setup
 * and the write-back. The Handled flag on the call record blocks re-entry while a macro runs. Some
 * handlers pass data to later calls: GetBrLboTable fills the parent processor's Cache for
 * GetBrLboPlan, and Date_Vd_Change and BR_ChangeTitle register column-change callbacks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.Service;
using ObjectManager = VALSANO.Web.SmartBudget.Service.ObjectManager;
using PelneNo;

using PelneNo.Services;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    public partial class MacroCommand : IMacroCommand, IDictionaryContainer
    {
        /// <summary>
        /// Names PrepareCommand accepts. The table is sorted in place on first use because
        /// Array.BinarySearch needs ascending order. Adding a macro takes three edits: a constant
        /// below, an entry here and a case in Execute. A name listed here but missing from the
        /// switch only reaches the default branch, which logs an unknown-function error.
        /// </summary>
        private static readonly string[] m_supported = {GETDICT_F,VALID_F,GETDICTBK_F,SETRBSACC_F,GETDICTRELBK_F,FIELDSTOEMPTY_F,
            BINDDS_F,GETOTBOR_F,GETDICTC_F,SETCTRLVALUEEX_F,GETBRLBOTABLE_F,GETBRLBOPLAN_F,INITSTATUSBARGRID_F,AUTONUMNASTR_F,
            GETDOCFILTER_F,GETDICTARRAY_F,D_A_V_D_F,COPY_AND_PASTE_CONTROLS_VALUES_F,KBKSELECT_F,BOSELECT_F,SETDSVALUEEX_F,
            DATE_VD_CHANGE_F, GETDICTSV_F, SELECTSTATEACCOUNT_F, SELECTBOACCOUNT_F, BO98N_TABDISABLE_F, DISABLECONTROLSBYVALUES_F, VALIDUSERPROMPT_F, BINDDSSV_F,
        BR_CHANGETITLE_F, SELMULTIGRID_F,ADDROWMG_F,REMOVEROWMG_F};
        #region Имена макросов 
        
        /// <summary>
        /// The constant values are the lower-case macro names as they appear in call records.
        /// PrepareCommand lower-cases the incoming name before its binary search, so every value
        /// here must stay lower-case.
        /// </summary>
        private const string GETDICT_F = "getdict";
        private const string VALID_F = "valid";
        private const string GETDICTBK_F = "getdictbk";
        private const string KBKSELECT_F = "kbkselect";
        private const string SETRBSACC_F = "setrbsaccount";
        private const string GETDICTRELBK_F = "getdictrelbk";
        private const string FIELDSTOEMPTY_F = "setfieldstoempty";
        private const string BINDDS_F = "bindds";
        private const string GETOTBOR_F = "getotbor";
        private const string GETDICTC_F = "getdictc";
        private const string SETCTRLVALUEEX_F = "setctrlvalueex";
        private const string GETBRLBOTABLE_F = "getbrlbotable";
        private const string GETBRLBOPLAN_F = "getbrlboplan";
        private const string INITSTATUSBARGRID_F = "initstatusbargrid";
        private const string AUTONUMNASTR_F = "autonumnastr";
        private const string GETDOCFILTER_F = "getdocfilter";
        private const string GETDICTARRAY_F = "getdictarray";
        /// <summary>
        /// The constant name is shortened, but the macro text callers use is the full value on this
        /// line.
        /// </summary>
        private const string D_A_V_D_F = "dict_account_valid_dict";
        private const string COPY_AND_PASTE_CONTROLS_VALUES_F = "copyandpastecontrolsvalues";
        private const string BOSELECT_F = "boselect";
        private const string SETDSVALUEEX_F = "setdsvalueex";
        private const string DATE_VD_CHANGE_F = "date_vd_change";
        private const string GETDICTSV_F = "getdictsv";
        private const string SELECTSTATEACCOUNT_F = "selectstateaccount";
        private const string SELECTBOACCOUNT_F = "selectboaccount";
        private const string BO98N_TABDISABLE_F = "bo98n_tabdisable";
        private const string DISABLECONTROLSBYVALUES_F = "disablecontrolsbyvalues";
        private const string VALIDUSERPROMPT_F = "validuserprompt";
        private const string BINDDSSV_F = "binddssv";
        private const string BR_CHANGETITLE_F = "br_changetitle";
        /// <summary>
        /// The constant is named SELMULTIGRID_F, but the macro text it matches is "setmultigrid".
        /// </summary>
        private const string SELMULTIGRID_F = "setmultigrid";
        private const string ADDROWMG_F = "addrowmg";
        private const string REMOVEROWMG_F = "removerowmg";
        

        #endregion

        /// <summary>
        /// Shared by all instances. It becomes true after the first sort of m_supported, so later
        /// PrepareCommand calls skip the sort.
        /// </summary>
        private static bool m_sorted;
        /// <summary>
        /// The call record: its FunctionName selects the handler, and its Arguments map names to
        /// ParamRecord entries with Value and Rel text. GetDictRelBK writes new entries into this
        /// map, and those entries stay in the record after the call.
        /// </summary>
        private readonly FunctionRecord m_function;
        /// <summary>
        /// The document the macro reads and writes. Nearly every handler dereferences it; only
        /// PrepareGetDictArgs and the debug text in Execute check it for null.
        /// </summary>
        private readonly IDocument m_document;
        /// <summary>
        /// The owning processor. Valid calls back into it through CallDictionary, and GetBrLboTable
        /// and GetBrLboPlan share data through its Cache.
        /// </summary>
        private readonly MacroProcessor m_parent;

        /// <summary>
        /// Copied from Execute's validate argument on every call. True means a typed value is being
        /// checked: CallDict first tries to resolve the value without showing the dictionary and
        /// clears targets when the value is empty. PrepareKbkQuery also passes the current row's
        /// budget values only in this mode.
        /// </summary>
        private bool m_validate;
        /// <summary>
        /// Number of days Date_Vd_Change_Handler adds to the document date. Date_Vd_Change sets it
        /// from the service, and the value lives as long as this command object.
        /// </summary>
        private int m_dateShift;
        /// <summary>
        /// Selection mode chosen in BoSelect: 3 by default, or the dtct argument. It is kept in a
        /// field because BoSelectedHandler runs only after the dictionary closes and must rebuild
        /// the same account filter with GetBoValues.
        /// </summary>
        private int m_dtct;
        /// <summary>
        /// Set after BR_ChangeTitle registers its column handler, so later runs of the same command
        /// object do not register it again.
        /// </summary>
        private bool m_binded;

        public event ColumnHandler StatusCalculated;

        /// <summary>
        /// Private constructor. Instances come only from PrepareCommand, after the name check has
        /// passed.
        /// </summary>
        private MacroCommand(MacroProcessor parent, IDocument document, FunctionRecord rec)
        {
            m_parent = parent;
            m_document = document;
            m_function = rec;
        }

        /// <summary>
        /// Returns null when the lower-cased function name is not in the supported table; otherwise
        /// returns a new command bound to the processor, document and call record.
        /// </summary>
        public static MacroCommand PrepareCommand(MacroProcessor parent, IDocument document, FunctionRecord rec)
        {
            if (!m_sorted)
            {
                Array.Sort(m_supported);
                m_sorted = true;
            }
            // BinarySearch returns a negative number when the name is absent, so any name outside
            // the table yields null rather than a command.
            if (Array.BinarySearch(m_supported, rec.FunctionName.ToLower()) < 0)
            {
                return null;
            }
            return new MacroCommand(parent, document, rec);
        }

        /// <summary>
        /// True only for the getdictarray macro. The result goes into MacrosDataDictionary of the
        /// call parameters.
        /// </summary>
        private bool IsLocalData()
        {
            return m_function.FunctionName.Equals(GETDICTARRAY_F, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Apply arguments 
        /// </summary>
        public DictionaryCallParametres PrepareGetDictArgs(object value)
        {
            // Builds dictionary call parameters from the standard arguments cDict, cDictFields,
            // cColFields, cConditionCl, bUseRefNastr and UseLocalDict. Absent keys leave the
            // matching property at its default. The whole argument map is also attached as
            // CallArguments, so init and selected handlers can read extra keys such as cFieldView,
            // cCondErr or cMessage from the dictionary later.
            DictionaryCallParametres arg = new DictionaryCallParametres
                                           {
                                               MacrosDataDictionary = IsLocalData(),
                                               Doc = m_document,
                                           };
            // The document can be null here, so the reference code is set only when a document is
            // present.
            if (m_document != null)
                arg.ReferenceDocCode = m_document.Schema.ObjectCode;

            // An empty search value leaves arg.Value unset, so the dictionary is opened without a
            // starting search string.
            if (!Misc.IsStringEmpty(value))
                arg.Value = value.ToString();

            if (m_function.Arguments.ContainsKey("cDict"))
            {
                arg.DictionaryCode = m_function.Arguments["cDict"].Value;
            }
            if (m_function.Arguments.ContainsKey("cDictFields"))
            {
                arg.DictionaryFields = m_function.Arguments["cDictFields"].Value;
            }
            if (m_function.Arguments.ContainsKey("cColFields"))
            {
                arg.ColumnsFields = m_function.Arguments["cColFields"].Value;
                if (m_document != null)
                {
                    // Rewrites cColFields into the form GetCallAliases returns. Each alias array
                    // is joined with dots and the parts are separated by commas, with the trailing
                    // comma trimmed. For example, if the list resolves to {"T","CODE"} and
                    // {"T","NAME"}, ColumnsFields becomes "T.CODE,T.NAME". When no aliases come
                    // back, the raw argument text is kept.
                    var columnAliases = m_document.GetCallAliases(arg.ColumnsFields);
                    if (columnAliases != null && columnAliases.Length > 0)
                    {
                        var sb = new StringBuilder("");
                        foreach (var aliasedField in columnAliases)
                        {
                            sb.AppendFormat("{0},", String.Join(".", aliasedField));
                        }
                        arg.ColumnsFields = sb.ToString().Trim(',');
                    }
                }
            }
            if (m_function.Arguments.ContainsKey("cConditionCl"))
            {
                arg.ConditionClient = m_function.Arguments["cConditionCl"];
                // The client condition may arrive with escaped angle brackets. Only the all-lower
                // and all-upper spellings of the two entities are turned back into the < and >
                // characters; mixed spellings stay as written.
                arg.ConditionClient.Value = arg.ConditionClient.Value.Replace("&lt;", "<");
                arg.ConditionClient.Value = arg.ConditionClient.Value.Replace("&gt;", ">");
                arg.ConditionClient.Value = arg.ConditionClient.Value.Replace("&LT;", "<");
                arg.ConditionClient.Value = arg.ConditionClient.Value.Replace("&GT;", ">");
            }

            int val;

            // A bUseRefNastr value that is not an integer is logged, and the mask is set to 0
            // instead of stopping the call.
            if (m_function.Arguments.ContainsKey("bUseRefNastr"))
            {
                if(int.TryParse(m_function.Arguments["bUseRefNastr"].Value,out val))
                    arg.RefNastrMask = val;
                else
                {
                    ClientLogger.Error(string.Format("Не удалось получить значение маски bUseRefNastr == {0}", 
                        m_function.Arguments["bUseRefNastr"].Value));
                    arg.RefNastrMask = 0;
                }
            }

            if (m_function.Arguments.ContainsKey("UseLocalDict"))
            {
                // Only the exact text "1" turns the local dictionary on; any other value,
                // including "true", leaves it off.
                arg.AllowLocalDict = m_function.Arguments["UseLocalDict"].Value.Equals("1");
            }
            arg.CallArguments = m_function.Arguments;
            return arg;
        }

        private bool GetDict(IDataCoordinates coord, object value)
        {
            // Plain dictionary lookup without the budget-classification filter.
            return GetDict(coord, value, false);
        }

        /// <summary>
        /// Shared by getdict and by GetDictRelBK for income and source codes. It builds the
        /// standard parameters, sets the BK filter flag, and then follows CallDict with default
        /// write-back.
        /// </summary>
        private bool GetDict(IDataCoordinates coord, object value, bool filterBk)
        {
            var arg = PrepareGetDictArgs(value);
            arg.FilterBK = filterBk;
            return CallDict(coord, arg, null, null);
        }

        private IDictionary PrepareDictionary(IDataCoordinates coord, DictionaryCallParametres arg)
        {
            // A dictionary code in braces, such as "{DICT_CODE}", is read from the named field in
            // the caller's alias. An empty field there leaves an empty code, which is logged and
            // yields null.
            if (arg.DictionaryCode.StartsWith("{"))
            {
                IDataCoordinates dictCodeCoord = coord.SmartCopy(coord.Alias,
                                                                 arg.DictionaryCode.Trim('{', '}'));
                var dictCodeVal = m_document.GetValue(dictCodeCoord);
                arg.DictionaryCode = Misc.IsStringEmpty(dictCodeVal) ? "" : dictCodeVal.ToString();
            }

            if (Misc.IsStringEmpty(arg.DictionaryCode))
            {
                ClientLogger.Error("Код справочника не может быть пустым");
                return null;
            }

            // GetDictionaryWithProgress loads the dictionary data. If it reports failure the
            // method returns null, and CallDict treats that as a failed call.
            Dictionary dict = Dictionary.PrepareDictionary(coord, arg);
            if (!dict.GetDictionaryWithProgress())
            {
                return null;
            }
            return dict;
        }

        /// <summary>
        /// Sends one enable or disable message per field name. The target text is built as
        /// "2.&lt;field&gt;", so these messages always address fields under that prefix.
        /// </summary>
        private void SetEnabled(string alias, IEnumerable<string> fields, bool state)
        {
            foreach (var field in fields)
            {
                m_document.SendMessage(GUISubMessage.SetEnabled,
                       new GUISubMessageArg(string.Format("{0}.{1}", 2, field), state));
            }
        }

        /// <summary>
        /// Central path for every dictionary macro. Without validation the dictionary is shown; an
        /// optional init handler runs first and an optional selected handler does the write-back.
        /// In validation mode an empty value clears the target fields. Otherwise Prepare tries to
        /// resolve the typed value silently, and the dictionary is shown only when that fails.
        /// Cancelling the shown dictionary clears the targets in validation mode and returns false
        /// otherwise.
        /// </summary>
        private bool CallDict(IDataCoordinates coord, DictionaryCallParametres arg, DictionaryInitHandler initHandler,
                              SelectedProcessHandler selectedHandler)
        {
            #region Проверяем нужно ли вызывать справочник или можно сбросить данные

            // Validating an empty value opens nothing; the target fields are cleared and the
            // result of that clearing is returned.
            if (m_validate && Misc.IsStringEmpty(arg.Value))
            {
                return ResetFields(coord, arg);
            }

            #endregion

            #region Готовим справочник, передавая ему параметры вызова

            IDictionary dictionary = PrepareDictionary(coord, arg);
            if (dictionary == null)
            {
                ClientLogger.Error("Не удалось получить справочник");
                return false;
            }
            // Marks the dictionary as filtered before the init handler runs. Handlers such as
            // InitOtborHandler then change its call parameters before Prepare or Show reads them.
            dictionary.Filtered = true;

            #endregion

            if (initHandler != null)
            {
                initHandler(coord, dictionary, arg);
            }
            bool valid = false;
            // Prepare matches the typed value without showing the dictionary. A true result here
            // skips Show entirely, and the selected values go straight to write-back.
            if (m_validate)
            {
                valid = dictionary.Prepare();
            }


            //Проверяем выбрать пользователю другого призака счета
            if (m_validate && m_function.FunctionName.Equals(VALIDUSERPROMPT_F, StringComparison.InvariantCultureIgnoreCase))
            {
                // validuserprompt: AllowedFields lists the fields to lock or unlock. With several
                // matches the user is asked through FormPrompt, which takes the first three comma
                // parts of PromptMsg; fewer than three parts throws IndexOutOfRangeException.
                // Cancelling unlocks the fields and returns true without writing anything, while
                // OK locks them and continues. Exactly one match locks them, and no match unlocks
                // them.
                string[] allowed = m_function.Arguments["AllowedFields"].Value.Split(new[] { ',' });
                if (dictionary.Count > 1)
                {
                    string[] parm = m_function.Arguments["PromptMsg"].Value.Split(new[] { ',' });
                    FormPrompt dialog = new FormPrompt(parm[0], parm[1], parm[2]);
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        SetEnabled(coord.Alias, allowed, true);
                        return true;
                    }
                    else
                        SetEnabled(coord.Alias, allowed, false);
                }
                else if(dictionary.Count == 1)
                {
                    SetEnabled(coord.Alias, allowed, false);
                }
                else
                {
                    SetEnabled(coord.Alias, allowed, true);
                }
            }
           
            // Show is called only when silent validation did not succeed. Its false result,
            // meaning nothing was chosen, ends the call here.
            if (!valid && !dictionary.Show())
            {
                if (m_validate)
                {
                    // For validuserprompt the allowed fields are unlocked again before the targets
                    // are cleared, so the user can type them in by hand.
                    if (m_function.FunctionName.Equals(VALIDUSERPROMPT_F, StringComparison.InvariantCultureIgnoreCase))
                    {
                        string[] allowed = m_function.Arguments["AllowedFields"].Value.Split(new[] { ',' });
                        SetEnabled(coord.Alias, allowed, true);
                    }
                    return ResetFields(coord, arg);
                }
                return false;
            }
            // A selected handler fully replaces the default write-back, and its result becomes the
            // macro result.
            if (selectedHandler != null)
            {
                return selectedHandler(coord, dictionary, arg);
            }

            return InsertSelectedValues(coord, dictionary, arg);
        }

        /// <summary>
        /// Default write-back. The dictionary Values are matched by position to the cColFields
        /// entries: Values[0] goes to the first column, and so on. An entry with a dot is resolved
        /// through GetCallAliases and written to that alias; a bare name is written in the caller's
        /// alias. Values must have at least as many items as there are columns. Missing Values or
        /// columns are logged and return false.
        /// </summary>
        private bool InsertSelectedValues(IDataCoordinates dCoord, IDictionary calledDictionary, DictionaryCallParametres arg)
        {
            if (calledDictionary.Values == null || calledDictionary.Values.Length == 0)
            {
                ClientLogger.Error(string.Format("Невозможно заполнить контролы. Не заданы Values [{0}, {1}]", arg.DictionaryCode, arg.ReferenceDocCode));
                return false;
            }
            string[] columns = Misc.IsStringEmpty(arg.ColumnsFields) ? null : arg.ColumnsFields.Split(new[] { ',' });
            if (columns == null || columns.Length == 0)
            {
                ClientLogger.Error(string.Format("Невозможно заполнить контролы. Не заданы cColFields [{0}, {1}]", arg.DictionaryCode, arg.ReferenceDocCode));
                return false;
            }

            for (int i = 0; i < columns.Length; i++)
            {
                string column = columns[i].Trim();
                IDataCoordinates control;
                if (column.Contains("."))
                {
                    var aliases = m_document.GetCallAliases(column);
                    control = dCoord.SmartCopy(aliases[0][0], aliases[0][1]);
                }
                else
                {
                    control = dCoord.SmartCopy(dCoord.Alias, column);
                }
                m_document.SetValue(control, calledDictionary.Values[i]);
            }

            return true;
        }
       
        #region Обработка макроса

        /// <summary>
        /// Public entry point. It records the validate flag, skips the call if this record is
        /// already running, logs a debug trace, and dispatches on the function name. The Handled
        /// flag is cleared on both normal and exceptional exit, so one failure does not block later
        /// calls to the same record.
        /// </summary>
        public bool Execute(IDataCoordinates coord, bool validate, object value)
        {
            bool result = false;
            m_validate = validate;
            try
            {
                // A handler that sets a value can trigger the same macro again through the
                // document. While the flag is set, such nested calls return true at once and do
                // nothing.
                if (m_function.Handled)
                {
                    return true;
                }

                #region Debug

                string debugMsg = "";
                if (m_document != null)
                    debugMsg += string.Format("[{0}]", m_document.Schema.ObjectCode);
                if (coord != null)
                    debugMsg += string.Format("[{0}.{1}]", coord.Alias, coord.Field);

                ClientLogger.Debug(string.Format("Вызов макроса {0}[{1}]", debugMsg, m_function.FunctionName));

                #endregion

                m_function.Handled = true;
                // The switch matches the name exactly against the lower-case constants. It has no
                // ToLower like PrepareCommand, so the name must reach here already in lower case.
                switch (m_function.FunctionName)
                {
                    case GETDICT_F:
                        result = GetDict(coord, value);
                        break;
                    case VALID_F:
                        result = Valid(coord, value);
                        break;
                    case GETDICTBK_F:
                        result = GetDictBk(coord, value);
                        break;
                    case KBKSELECT_F:
                        result = KbkSelect(coord, value, "", "");
                        break;
                    case SETRBSACC_F:
                        result = SetRbsAccount(coord);
                        break;
                    case GETDICTRELBK_F:
                        result = GetDictRelBK(coord, value);
                        break;
                    case FIELDSTOEMPTY_F:
                        result = SetFieldsToEmpty(coord);
                        break;
                    case BINDDS_F:
                        result = BindDs(coord);
                        break;
                    case GETOTBOR_F:
                        result = GetOtbor(coord, value);
                        break;
                    case GETDICTC_F:
                        result = GetDictC(coord, value);
                        break;
                    case SETCTRLVALUEEX_F:
                        result = SetCtrlValueEx();
                        break;
                    case GETBRLBOTABLE_F:
                        result = GetBrLboTable();
                        break;
                    case GETBRLBOPLAN_F:
                        result = GetBrLboPlan();
                        break;
                    case INITSTATUSBARGRID_F:
                        result = InitStatusBarGrid();
                        break;
                    case AUTONUMNASTR_F:
                        result = AutoNumNastr();
                        break;
                    case GETDOCFILTER_F:
                        result = GetDocFilter(coord);
                        break;
                    case GETDICTARRAY_F:
                        result = true;
                        ClientLogger.Error("Вызов макроса GETDICTARRAY не реализован!!!!!!!!!");
                        break;
                    case D_A_V_D_F:
                        result = D_A_V_D_Function();
                        break;
                    case COPY_AND_PASTE_CONTROLS_VALUES_F:
                        result = Copy_And_Paste_Controls_Values(coord, value);
                        break;
                    case BOSELECT_F:
                        result = BoSelect(coord, value);
                        break;
                    case SETDSVALUEEX_F:
                        result = SetDsValueEx(coord);
                        break;
                    case DATE_VD_CHANGE_F:
                        result = Date_Vd_Change();
                        break;
                    case GETDICTSV_F:
                        result = GetDictSV(coord);
                        break;
                    case SELECTSTATEACCOUNT_F:
                        result = SelectStateAccount(coord);
                        break;
                    case SELECTBOACCOUNT_F:
                        result = SelectBoAccount(coord);
                        break;
                    case BO98N_TABDISABLE_F:
                        result = BO98n_TabDisable(coord, value);
                        break;
                    case DISABLECONTROLSBYVALUES_F:
                        result = DisableControlsByValues();
                        break;
                    case VALIDUSERPROMPT_F:
                        result = ValidUserPrompt(coord, value);
                        break;
                    case BINDDSSV_F:
                        result = BindDSSV(coord);
                        break;
                    case BR_CHANGETITLE_F:
                        result = BR_ChangeTitle();
                        break;
                    case SELMULTIGRID_F:
                        result = SelMultiGrid();
                        break;
                    case ADDROWMG_F:
                        result = AddRowMG();
                        break;
                    case REMOVEROWMG_F:
                        result = RemoveRowMG();
                        break;
                    default:
                        ClientLogger.Error(string.Format("Вызов неизвестной функции {0}", m_function.FunctionName));
                        break;
                }
                // Reached only after a normal return from the handler. The catch below clears the
                // flag and rethrows the original exception, so callers still see it.
                m_function.Handled = false;
            }
            catch
            {
                m_function.Handled = false;
                throw;
            }
            return result;
        }

        /// <summary>
        /// On the concrete Document type, fields that IsValidatable rejects are skipped with a true
        /// result. Everything else goes back to the parent processor's CallDictionary in validation
        /// mode.
        /// </summary>
        private bool Valid(IDataCoordinates coord, object value)
        {
            if (m_document is Document)
            {
                Document d = (Document) m_document;
                if (!d.IsValidatable(coord))
                    return true; //Не вычисляем связанное поле в строке обновления
            }

            return m_parent.CallDictionary(coord, true, value);
        }

        /// <summary>
        /// getdictbk: a multi-select budget-classification lookup. cField and cCol take precedence
        /// over cDictFields and cColFields, and cExp takes precedence over cConditionCl. The
        /// document's current values are put into ValueDictionary for the filter tab. When the
        /// client is online and both cDictSums and cColSums are given, the base dictionary is
        /// cached first. The call is then switched to a server query that adds turnover sums
        /// through PrepareGetDictBkQuery. Chosen rows are written by DictBkSelectedHandler.
        /// </summary>
        private bool GetDictBk(IDataCoordinates coord, object value)
        {
            DictionaryCallParametres arg = PrepareGetDictArgs(value);
            arg.FilterBK = true;

            if (m_function.Arguments.ContainsKey("cDict"))
            {
                arg.DictionaryCode = m_function.Arguments["cDict"].Value;
            }
            if (!Misc.IsStringEmpty(value))
                arg.Value = value.ToString();


            if (m_function.Arguments.ContainsKey("cField"))
            {
                arg.DictionaryFields = m_function.Arguments["cField"].Value;
            }
            else if (m_function.Arguments.ContainsKey("cDictFields"))
            {
                arg.DictionaryFields = m_function.Arguments["cDictFields"].Value;
            }

            // FillValueDictionary runs only when column fields are known. The dictionary fields
            // are then expected to hold at least as many comma parts as the column fields.
            if (m_function.Arguments.ContainsKey("cCol") || m_function.Arguments.ContainsKey("cColFields"))
            {
                arg.ColumnsFields = m_function.Arguments.ContainsKey("cCol") ? m_function.Arguments["cCol"].Value : m_function.Arguments["cColFields"].Value;

                //Готовим значения для возможной инициализации данных отбора
                FillValueDictionary(coord, arg, arg.ColumnsFields, arg.DictionaryFields);
            }

            #region Условия вызова

            if (m_function.Arguments.ContainsKey("cExp"))
            {
                arg.ConditionClient = m_function.Arguments["cExp"];
            }
            else if (m_function.Arguments.ContainsKey("cConditionCl"))
            {
                arg.ConditionClient = m_function.Arguments["cConditionCl"];
            }

            #endregion

            arg.ShowAdditionalTab = DictionaryDisplayMode.Both;
            arg.MultiSelect = true;

            #region Дополнительные данные - обороты из РБС

            // The sums branch needs an online service and both sums arguments; any missing
            // condition keeps the plain dictionary call.
            bool additTableNeeded = ObjectManager.IsOnline &&
                                    m_function.Arguments.ContainsKey("cDictSums") &&
                                    m_function.Arguments.ContainsKey("cColSums");
            if (additTableNeeded)
            {
                //Получаем словарь
                Dictionary dict = Dictionary.PrepareDictionary(coord, arg);
                // The base dictionary must be in the local cache before the server query is built.
                // A manager that cannot be created is only logged, and the call goes on.
                if (!ObjectManager.IsCached(dict))
                {
                    ObjectManager om = ObjectManager.PrepareManager(dict);
                    if (om != null)
                        om.LoadWithProgress();
                    else
                        ClientLogger.Error(string.Format("Не удалось закэшировать базовый справочник {0}", arg.DictionaryCode));
                }

                arg.ForceServer = true;

                ExtendedDictCallParams param = new ExtendedDictCallParams(arg);
                string dictSums = m_function.Arguments["cDictSums"].Value;
                string docSums = m_function.Arguments["cColSums"].Value;

                if (!Misc.IsStringEmpty(dictSums) && !Misc.IsStringEmpty(docSums))
                {
                    // Sum fields are appended to both lists together so their positions stay
                    // aligned. For example, "A,B" with dict sums "S1" becomes "A,B,S1", and the
                    // column list gets its sum column at the same third place.
                    param.DictionaryFields += string.Format(",{0}", dictSums);
                    param.ColumnsFields += string.Format(",{0}", docSums);
                }

                param.DictionaryFillQuery = PrepareGetDictBkQuery(param);
                arg = param;
            }

            #endregion

            return CallDict(coord, arg, null, DictBkSelectedHandler);
        }

        /// <summary>
        /// Builds arg.ValueDictionary from the current document values. It pairs the i-th entry of
        /// colFields with the i-th entry of dictFields; each side is split on commas and trimmed.
        /// Empty document values are skipped, and for a repeated dictionary field only the first
        /// value is kept. For example, columns "DEP,DIV" with dictionary fields "dep,div", DEP=5
        /// and DIV empty give {dep:"5"}. dictFields with fewer parts than colFields throws
        /// IndexOutOfRangeException.
        /// </summary>
        private void FillValueDictionary(IDataCoordinates coord, DictionaryCallParametres arg, string colFields, string dictFields)
        {
            string[] columns = colFields.Split(new[] { ',' });
            string[] dictionary = dictFields.Split(new[] { ',' });

            arg.ValueDictionary = new StringDictionary();
            IDataCoordinates calculatingCoord = coord.SmartCopy(coord.Alias, "");
            //Получем текущие занчения контролов
            for (int i = 0; i < columns.Length; i++)
            {
                calculatingCoord.Field = columns[i].Trim();
                object docValue = m_document.GetValue(calculatingCoord);

                string dictField = dictionary[i].Trim();
                if (!Misc.IsStringEmpty(docValue) && !arg.ValueDictionary.ContainsKey(dictField))
                    arg.ValueDictionary.Add(dictField, docValue.ToString());
            }

        }

        /// <summary>
        /// Builds the server batch for getdictbk. The client condition is split on " AND " and " OR
        /// " with surrounding whitespace. The regex is case-sensitive, so lower-case "and" does not
        /// split. The i-th part is paired with the i-th alias from the condition's Rel list: a part
        /// starting with ACCOUNT supplies the account, and one starting with CORR supplies the
        /// correspondent. For example, Value "ACCOUNT = {1} AND CORR = {2}" with Rel
        /// "1.ACCOUNT1,1.CORR1" reads the account from the first alias and the correspondent from
        /// the second.
        /// </summary>
        private string PrepareGetDictBkQuery(DictionaryCallParametres p)
        {
            #region Получаем дополнительные параметры корр. счета и счета из условий вызова

            string acc1 = "";
            string corr1 = "";

            if (p.ConditionClient != null && !Misc.IsStringEmpty(p.ConditionClient.Rel))
            {
                Regex reg = new Regex("\\sAND\\s|\\sOR\\s");
                string[] conditions = reg.Split(p.ConditionClient.Value);

                string[][] aliases = m_document.GetCallAliases(p.ConditionClient.Rel);
                for (int i = 0; i < conditions.Length; i++)
                {
                    if (conditions[i].StartsWith("ACCOUNT", StringComparison.InvariantCultureIgnoreCase))
                    {
                        acc1 = m_document.GetText(new DataCoordinates(aliases[i][0], aliases[i][1]));
                    }
                    else if (conditions[i].StartsWith("CORR", StringComparison.InvariantCultureIgnoreCase))
                    {
                        corr1 = m_document.GetText(new DataCoordinates(aliases[i][0], aliases[i][1]));
                    }
                }
            }

            // The budget account always comes from the alias resolved for "1.baccount", whatever
            // the caller's alias is.
            string[][] ali = m_document.GetCallAliases("1.baccount");
            string bacc = m_document.GetText(new DataCoordinates(ali[0][0], ali[0][1]));

            // Each value goes through SqlNumber before it is placed in the batch, so only plain
            // numbers or the word NULL reach the INSERT below.
            acc1 = SqlNumber(acc1);
            corr1 = SqlNumber(corr1);
            bacc = SqlNumber(bacc);


            // One lookup resolves both names: index 0 is the date alias and index 1 is the period
            // alias.
            ali = m_document.GetCallAliases("1.date, 1.period");
            string date = "";
            DataCoordinates coord = new DataCoordinates(ali[0][0], ali[0][1]);

            // A document without a date column sends an empty @cEndDate. A DateTime is formatted
            // by ConvertDBDate; any other value is sent as its text.
            if (m_document.HasColumn(coord))
            {
                object objDate = m_document.GetValue(coord);
                if (objDate is DateTime)
                    date = DateTimeConverter.ConvertDBDate((DateTime)objDate);
                else
                    date = objDate == null ? "" : objDate.ToString();
            }

            // Period defaults to 0. A period column that exists but is empty is logged and also
            // sent as 0.
            string period = "0";
            coord = new DataCoordinates(ali[1][0], ali[1][1]);
            
            if (m_document.HasColumn(coord))
            {
                period = m_document.GetText(coord);

                if (Misc.IsStringEmpty(period))
                {
                    ClientLogger.Error("Не удалось определить значение периода. Используем 0");
                    period = "0";

                }

            }

            #endregion

            #region Готовим запрос на получение счетов 

            // The temp table name includes the document link. A '-' cannot appear in an unquoted
            // T-SQL identifier, so it is replaced with '_'.
            string tempTable = string.Format("#TEMP_CCC{0}", m_document.Link);
            if (tempTable.Contains("-"))
                tempTable = tempTable.Replace('-', '_');

            // The batch drops the temp table if it exists, recreates it with three numeric
            // columns, and inserts one row with the correspondent, account and budget account. It
            // then runs DocBR_GetAcc with the temp table name. A new document passes 0 as the
            // excluded link.
            StringBuilder sb = new StringBuilder("if exists (select * from tempdb..sysobjects where id=object_id(N'tempdb..");
            sb.AppendFormat("{0}') and type='U') drop table {1} CREATE TABLE {2}", tempTable, tempTable, tempTable);
            sb.Append(" ([CORR2] numeric(20) NULL,[ACCOUNT2] numeric(20) NULL,[BACCOUNT] numeric(20) NULL)\r\n");
            sb.AppendFormat("INSERT {0}([CORR2],[ACCOUNT2],[BACCOUNT]) select {1},{2},{3}\r\n", tempTable, corr1, acc1, bacc);
            string link = "0";
            if (!m_document.IsNewDocument)
                link = m_document.Link;

            //"Уточненная" выборка
            sb.AppendFormat("EXECUTE dbo.DocBR_GetAcc @cObjCode = '{0}', @cCorrAcc = '{1}',  @cEndDate = '{2}'," +
                            " @nExclLink = {3}, @nPeriod = {4}",
                            m_document.Schema.ObjectCode, tempTable, date.Replace("'", "''"), link, SqlNumber(period));

            #endregion

            return sb.ToString();
        }

        /// <summary>
        /// kbkselect, also called from GetDictRelBK with extra field lists. It always uses the
        /// DICTIONARY_BK_WEB dictionary with a fixed list of budget fields mapped to document
        /// fields of the same names. Online, it reads the receiver and sender account and
        /// correspondent from the account and corr arguments, and PrepareKbkQuery builds a
        /// non-cacheable server query. Offline, it filters the local dictionary with a client
        /// condition on both account and correspondent pairs. Chosen rows are written by
        /// DictBkSelectedHandler.
        /// </summary>
        private bool KbkSelect(IDataCoordinates coord, object value, string additDictFields, string additDocFields)
        {
            #region подготавливаем обычные параметры вызова

            DictionaryCallParametres arg = PrepareGetDictArgs(value);
            arg.FilterBK = true;

            #region Передаваемая строка поиска

            if (!Misc.IsStringEmpty(value))
                arg.Value = value.ToString();

            #endregion

            #region Получаем линку объекта для построения выборки
            // The objCode argument can replace the document's own object code. The result is
            // passed to DocBR_GetAcc when the sums part is built.
            string objcode = m_document.Schema.ObjectCode;
            if (m_function.Arguments.ContainsKey("objCode"))
            {
                objcode = m_function.Arguments["objCode"].Value;
            }
            #endregion

            #region Инициализируем процесс получения внутреннего справочника

            // The fixed dictionary is cached before use when online. A load result with S false is
            // logged with its message, and the lookup still goes on.
            arg.DictionaryCode = "DICTIONARY_BK_WEB";
            if (ObjectManager.IsOnline)
            {
                Dictionary dict = Dictionary.PrepareDictionary(coord, arg);
                if (!ObjectManager.IsCached(dict))
                {
                    ObjectManager om = ObjectManager.PrepareManager(dict);

                    if (om != null)
                    {
                        om.LoadWithProgress("Подготовка данных...");
                        if (om.Managed.LoadResult != null && !om.Managed.LoadResult.S)
                            ClientLogger.Error(string.Format("Ошибка кэширования справочника {0}. {1}", arg.DictionaryCode, om.Managed.LoadResult.L));
                    }
                }
            }
            
            #endregion
            //Строки и столбцы не перменные, т.к. они одинаковы при работе и с сервером и с локалью
            arg.DictionaryFields = "dep, div, tgt, exp, item, add_bk, lcl, cdep, cdiv, ctgt, cexp, citem, cadd_bk, clcl, code";
            // Column fields equal the dictionary fields, so each budget value is written to the
            // document field of the same name. The extra lists from GetDictRelBK are appended to
            // both lists in matching order.
            arg.ColumnsFields = arg.DictionaryFields;

            if (!Misc.IsStringEmpty(additDictFields) && !Misc.IsStringEmpty(additDocFields))
            {
                arg.DictionaryFields += string.Format(", {0}", additDictFields);
                arg.ColumnsFields += string.Format(", {0}", additDocFields);
            }

            // mode defaults to 3. Mode 1 shows the basic tab only. Mode 2 shows the additional tab
            // only, and mode 3 shows both; these two also preload the current document values
            // through FillValueDictionary. Any other integer leaves the display mode unchanged and
            // preloads nothing, and non-numeric text makes int.Parse throw.
            int mode = 3;
            if (m_function.Arguments.ContainsKey("mode"))
            {
                mode = int.Parse(m_function.Arguments["mode"].Value);
            }

            switch (mode)
            {
                case 1:
                    arg.ShowAdditionalTab = DictionaryDisplayMode.Basic;
                    break;
                case 2:
                    arg.ShowAdditionalTab = DictionaryDisplayMode.AdditionalOnly;
                    FillValueDictionary(coord, arg, arg.ColumnsFields, arg.DictionaryFields);
                    break;
                case 3:
                    arg.ShowAdditionalTab = DictionaryDisplayMode.Both;
                    FillValueDictionary(coord, arg, arg.ColumnsFields, arg.DictionaryFields);
                    break;
            }

            arg.MultiSelect = true;

            #endregion

            #region Дополнительные данные - обороты из РБС

            // Online: the lookup becomes a server query. When both sums arguments are non-empty,
            // their fields are appended and also kept in DictSums and ColSums for
            // KbkDataPreProcessHandler.
            if (ObjectManager.IsOnline)
            {
                arg.ForceServer = true;
                ExtendedDictCallParams param = new ExtendedDictCallParams(arg);
                string dictSums = "";
                if (m_function.Arguments.ContainsKey("cDictSums"))
                {
                    dictSums = m_function.Arguments["cDictSums"].Value;
                }

                string docSums = "";
                if (m_function.Arguments.ContainsKey("cColSums"))
                {
                    docSums = m_function.Arguments["cColSums"].Value;
                }

                if (!Misc.IsStringEmpty(dictSums) && !Misc.IsStringEmpty(docSums))
                {
                    param.DictionaryFields += string.Format(",{0}", dictSums);
                    param.ColumnsFields += string.Format(",{0}", docSums);

                    param.DictSums = dictSums;
                    param.ColSums = docSums;
                }

                #region Получаем значения счетов

                // The account argument is required and must not be empty. When its Value contains
                // "{", the aliases come from Rel as "receiver,sender". For example, Rel
                // "2.ACCOUNT2,1.ACCOUNT1" gives receiver alias "2.ACCOUNT2" and sender alias
                // "1.ACCOUNT1". Without braces, the Value itself is the receiver alias and the
                // sender alias stays empty.
                string acc1Rel = "";
                string strField = "account";
                string acc1;
                if (m_function.Arguments.ContainsKey(strField))
                {
                    acc1 = m_function.Arguments[strField].Value;
                    if (acc1.Contains("{"))
                    {
                        var str = m_function.Arguments[strField].Rel.Split(new[] { ',' });
                        acc1 = str[0];
                        if (str.Length > 1)
                            acc1Rel = str[1];
                    }

                    if (Misc.IsStringEmpty(acc1))
                    {
                        ClientLogger.Error(string.Format("Не задано значение аргумента {0}", strField));
                        return false;
                    }
                }
                else
                {
                    ClientLogger.Error(string.Format("Не задан аргумент {0}", strField));
                    return false;
                }

                // The corr argument must be present, but unlike the account it may be empty. The
                // same "{...}" rule reads a receiver and an optional sender alias from Rel.
                string cor1Rel = "";
                strField = "corr";
                string corr1;
                if (m_function.Arguments.ContainsKey(strField))
                {
                    corr1 = m_function.Arguments[strField].Value;
                    if (corr1.Contains("{"))
                    {
                        var str = m_function.Arguments[strField].Rel.Split(new[] { ',' });
                        corr1 = str[0];
                        if (str.Length > 1)
                            cor1Rel = str[1];
                    }
                }
                else
                {
                    ClientLogger.Error(string.Format("Не задан аргумент {0}", strField));
                    return false;
                }
                // The alias names are now replaced by the text stored in those fields; an empty
                // sender alias is left empty. The receiver values become accRec and corrRec in
                // PrepareKbkQuery, and the sender values become accSend and corrSend.
                string[][] ali = m_document.GetCallAliases(acc1);
                acc1 = m_document.GetText(coord.SmartCopy(ali[0][0], ali[0][1]));
                if (!Misc.IsStringEmpty(acc1Rel))
                {
                    ali = m_document.GetCallAliases(acc1Rel);
                    acc1Rel = m_document.GetText(coord.SmartCopy(ali[0][0], ali[0][1]));
                }

                ali = m_document.GetCallAliases(corr1);
                corr1 = m_document.GetText(coord.SmartCopy(ali[0][0], ali[0][1]));
                if (!Misc.IsStringEmpty(cor1Rel))
                {
                    ali = m_document.GetCallAliases(cor1Rel);
                    cor1Rel = m_document.GetText(coord.SmartCopy(ali[0][0], ali[0][1]));
                }
                #endregion

                #region Код справочника
                // The code field defaults to the field that triggered the macro. An explicit code
                // argument replaces it; GetDictRelBK sets it to "item".
                string code = coord.Field;
                strField = "code";
                if (m_function.Arguments.ContainsKey(strField))
                {
                    code = m_function.Arguments[strField].Value;
                }
                #endregion
                #region режим кэширования

                // dtct selects which account pair PrepareKbkQuery passes on: 1 sender only, 2
                // receiver only, 7 decided by a lookup, anything else both. Text that is not a
                // number falls back to 0.
                strField = "dtct";
                int dtct = 0;
                if (m_function.Arguments.ContainsKey(strField))
                {
                    if (!Int32.TryParse(m_function.Arguments[strField].Value, out dtct))
                        dtct = 0;
                        
                }
                #endregion

                PrepareKbkQuery(coord, acc1, corr1, acc1Rel, cor1Rel, code, param, dictSums, docSums, objcode, dtct);

                // The query depends on the document's current rows and accounts, so its result
                // must not be reused from the cache.
                param.IsCacheable = false;

                arg = param;

            }
            else
            {
                // Offline there is no server query. The local dictionary is filtered by the client
                // condition on both account and correspondent pairs, taken from the four fields
                // named in the Rel list.
                arg.ConditionClient = new ParamRecord("", "ACCOUNT = {1} and CORR = {2} OR ACCOUNT = {3} AND CORR = {4}",
                    "1.ACCOUNT1, 1.CORR1, 1.ACCOUNT2, 1.CORR2");
            }
            #endregion

            return CallDict(coord, arg, null, DictBkSelectedHandler);
        }

        /// <summary>
        /// Runs on a background thread for dtct 7. It checks whether the receiver account is among
        /// the personal accounts by link. accRec has already passed through SqlNumber, so it is a
        /// number or NULL, and under the default ANSI_NULLS setting "= NULL" matches no rows.
        /// </summary>
        private static global::PelneNo.Services.ServerResult GetAdditData(string accRec)
        {
            string query = string.Format("select * from s_account where object = dbo.obj_id('DICTIONARY_PERSONAL_ACCOUNT') and link = {0}", accRec);

            return CommonUtils.GetDataSet(query);
        }

        /// <summary>
        /// Builds the server batch for kbkselect. The batch first fills a temp table with the
        /// budget fields and account pair of every document row. It then calls DOC_BK_EXP_SELECT
        /// with the account pairs chosen by dtct, the search code and, when validating, the current
        /// row's budget values. When both sums lists are given, it also builds an account temp
        /// table and calls DocBR_GetAcc. In that case it switches on the additional table with its
        /// pre-process handler.
        /// </summary>
        private void PrepareKbkQuery(IDataCoordinates coord, string accRec, string corrRec, string accSend, string corrSend, string code,
            ExtendedDictCallParams p, string dictSums, string colSums, string objectCode, int dtct)
        {
           
            StringBuilder sb = new StringBuilder();
            #region Строим проверочный запрос

            accRec = SqlNumber(accRec);
            corrRec = SqlNumber(corrRec);

            string tempTable = string.Format("#TEMP_CCC{0}", m_document.Link);
            if (tempTable.Contains("-"))
                tempTable = tempTable.Replace('-', '_');

            sb.AppendFormat("if exists (select * from tempdb..sysobjects where id=object_id(N'tempdb..{0}') and type='U') drop table {0} create table {0} (DEP int, DIV int, TGT int, [EXP] int, ITEM int, ADD_BK int, LCL int, CORR2 int, ACCOUNT2 int)\r\n", tempTable);
            int rowCount = m_document.GetRowCount(coord.Alias);
            MultiRowCoord dataCoord = new MultiRowCoord(coord.Alias, "", 0);

            // Nine columns per row. The first seven are the budget coordinates, whose values for
            // the current row become @Dep through @Lcl; CORR2 and ACCOUNT2 only go into the temp
            // table.
            string[] bkCols = new[] { "DEP", "DIV", "TGT", "EXP", "ITEM", "ADD_BK", "LCL", "CORR2", "ACCOUNT2" };
            int BREAKINDEX = CommonUtils.GetRowNum(coord);  //Номер текущей строки, значения которой передаются в процедуру
            string[] deletedRowValues = new string[7];      //Значения текущей строки для передачи в процедуру
                
            //Проходим по всем строкам документа
            for (int row = 0; row < rowCount; row++)
            {
                string hotPixels = "";
                dataCoord.RowNum = row;
                for (int i = 0; i < bkCols.Length; i++)
                {
                    string val;
                    // CORR2 and ACCOUNT2 are read first from the alias resolved for "1.<name>". If
                    // the document has that column, the same single value is used for every row;
                    // otherwise each row's own column is read.
                    if ((bkCols[i].Equals("CORR2", StringComparison.InvariantCultureIgnoreCase) ||
                        bkCols[i].Equals("ACCOUNT2", StringComparison.InvariantCultureIgnoreCase)))
                    {
                        var als = m_document.GetCallAliases(string.Format("1.{0}", bkCols[i]));

                        DataCoordinates strict = new DataCoordinates(als[0][0], als[0][1]);
                        if (m_document.HasColumn(strict))//Если есть в каней-то таблице берем оттуда
                            val = m_document.GetText(strict);
                        else
                        {
                            //Если нет ищем в первой (в крит. разбив.)
                            dataCoord.Field = bkCols[i];
                            val = m_document.GetText(dataCoord);

                        }
                    }
                    else
                    {
                        dataCoord.Field = bkCols[i];
                        val = m_document.GetText(dataCoord);
                    }
                    // Every value goes through SqlNumber before it is added to the VALUES list, so
                    // non-numeric text becomes NULL. For example, DEP=12 with DIV empty starts the
                    // list "12,NULL,".
                    val = SqlNumber(val);
                    //Строим список строковых значений
                    hotPixels += string.Format("{0},", val);

                    //Если определнно окончательное значение строки заменяем
                    if (BREAKINDEX == row && i < deletedRowValues.Length)
                        deletedRowValues[i] = val;
                }


                // One INSERT per document row. With zero rows the temp table is created empty, and
                // the current-row values stay null.
                sb.AppendFormat("INSERT {0}({1})\r\n", tempTable, string.Join(",", bkCols));
                sb.AppendFormat("values ({0})\r\n", hotPixels.Trim(','));
            }

            var dtAls = m_document.GetCallAliases("1.date");
            string date = "";
            dataCoord = new MultiRowCoord(dtAls[0][0], dtAls[0][1]);
            if (m_document.HasColumn(dataCoord))
            {
                object objDate = m_document.GetValue(dataCoord);
                if (objDate is DateTime)
                    date = DateTimeConverter.ConvertDBDate((DateTime)objDate);
                else
                    date = objDate == null ? "" : objDate.ToString();
            }

            // The typed search value becomes a quoted literal with doubled quotes, or NULL when
            // empty.
            string buxCode = p.Value;
            buxCode = Misc.IsStringEmpty(buxCode) ? "NULL" : string.Format("'{0}'", buxCode.Replace("'", "''"));

            accSend = Misc.IsStringEmpty(accSend) ? "0" : SqlNumber(accSend);
            corrSend = Misc.IsStringEmpty(corrSend) ? "0" : SqlNumber(corrSend);
            date = date.Replace("'", "''");
            code = Misc.IsStringEmpty(code) ? code : code.Replace("'", "''");
            //Выполняем манипуляции в процедуре выборки
            string corr1;
            string account1;
            string corr2;
            string account2;
            
            // Chooses which account pair goes to the procedure; NULL blanks the other pair. For
            // example, dtct 1 passes only the sender correspondent and account, and dtct 2 passes
            // only the receiver pair.
            switch (dtct)
            {
                case 1:
                    corr1 = corrSend;
                    account1 = accSend;
                    corr2 = "NULL";
                    account2 = "NULL";
                    break;
                case 2:
                    corr1 = "NULL";
                    account1 = "NULL";
                    corr2 = corrRec;
                    account2 = accRec;
                    break;
                case 7:
                        // dtct 7: the lookup runs through BeginInvoke once the wait form is shown.
                        // Its callback closes the form, through Invoke when it runs off the UI
                        // thread, and does nothing if the form is already disposed. ShowDialog
                        // blocks until the form is closed, and EndInvoke then collects the result.
                        var del = new AsyncGetKbkQueryDataCaller(GetAdditData);
                        
                        FormMessage form = new FormMessage("Подготовка данных", "Инициализация запроса");
                        
                        IAsyncResult ir1 = null;
                        form.Shown += (s, e) => ir1 = del.BeginInvoke(accRec, d =>
                        {
                            if (form.IsDisposed)
                                return;
                            if (form.InvokeRequired)
                            {
                                FormCloseDelegate dl = form.Close;
                                form.Invoke(dl);
                            }
                            else
                            {
                                form.Close();
                            }
                        }, null);
                        form.ShowDialog();
                        var r1 = del.EndInvoke(ir1);
                    

                        // A failed lookup is logged and thrown. The exception leaves Execute,
                        // which clears the Handled flag and rethrows it.
                        if (!r1.S)
                        {
                            ClientLogger.Error(string.Format("Ошибка получения настройки счетов. {0}", r1.L));
                            throw new Exception("Ошибка получения настройки.");
                        }

                        DataSet ds = (DataSet)((ServerQueryResult)r1).D;
                        // No personal-account row for the receiver: only the sender pair is
                        // passed. A match passes only the receiver pair.
                        if (ds.Tables[0].Rows.Count == 0)
                        {
                            corr1 = corrSend;
                            account1 = accSend;
                            corr2 = "NULL";
                            account2 = "NULL";
                        }
                        else
                        {
                            corr1 = "NULL";
                            account1 = "NULL";
                            corr2 = corrRec;
                            account2 = accRec;
                        }
                    break;
                default:
                    corr1 = corrSend;
                    account1 = accSend;
                    corr2 = corrRec;
                    account2 = accRec;
                    break;
            }

            
            // When validating, the current row's seven budget values narrow the procedure to the
            // typed code. An interactive call passes NULL for all of them.
            if (m_validate)
            {
                sb.AppendFormat("EXECUTE dbo.DOC_BK_EXP_SELECT @Corr1={0}, @Account1={1},  @Corr2={2}",
                                                              corr1, account1, corr2);
                sb.AppendFormat(", @Account2={0}, @Code={1}, @Dep={2}, @Div={3}", account2, buxCode, deletedRowValues[0], deletedRowValues[1]);
                sb.AppendFormat(", @Tgt={0}, @Exp={1}, @Item={2}, @AddBk={3}", deletedRowValues[2], deletedRowValues[3], deletedRowValues[4], deletedRowValues[5]);
                sb.AppendFormat(", @Lcl={0}, @CodeField='{1}', @LocalBKTab='{2}', @Date='{3}'\r\n", deletedRowValues[6], code, tempTable, date);
            }
            else
            {
                sb.AppendFormat("EXECUTE dbo.DOC_BK_EXP_SELECT @Corr1={0}, @Account1={1},  @Corr2={2}",
                                                              corr1, account1, corr2);
                sb.AppendFormat(", @Account2={0}, @Code={1}, @Dep=NULL, @Div=NULL, @Tgt=NULL, @Exp=NULL, @Item=NULL, @AddBk=NULL,", account2, buxCode);
                sb.AppendFormat(" @Lcl=NULL, @CodeField='{0}', @LocalBKTab='{1}', @Date='{2}'\r\n", code, tempTable, date);
            }

            //Если нужно заполняем аддитом
            if (!Misc.IsStringEmpty(dictSums) && !Misc.IsStringEmpty(colSums))
            {
                // Sums need the extra data tables, so the additional table is switched on and
                // KbkDataPreProcessHandler is attached to merge them before display.
                p.AdditionalTable = true;
                p.PreProcessHandler = KbkDataPreProcessHandler;

                //Таблица с привязкой счетов
                string accountData = string.Format("#TEMP_SUM_{0}", m_document.Link);
                // The same '-' to '_' replacement as for the first temp table keeps the name a
                // valid identifier.
                if (accountData.Contains("-"))
                    accountData = accountData.Replace('-', '_');

                sb.AppendFormat("if exists (select * from tempdb..sysobjects where id=object_id(N'{0}", accountData);
                sb.AppendFormat("') and type='U') \r\n drop table {0}\r\n CREATE TABLE {1}", accountData, accountData);
                sb.Append(" ([CORR2] numeric(20) NULL, [ACCOUNT2] numeric(20) NULL,[BACCOUNT] numeric(20) NULL)\r\n");
                sb.AppendFormat("INSERT {0}([CORR2], [ACCOUNT2],[BACCOUNT])\r\n", accountData);
                // The receiver correspondent and account are already numeric text or NULL, so they
                // go into the VALUES list as they are.
                sb.AppendFormat("values ({0}, {1}, NULL)\r\n", corrRec, accRec);

                string link = "0";
                if (!m_document.IsNewDocument)
                    link = m_document.Link;

                // Unlike getdictbk, this call always passes period 0. It uses the objCode chosen
                // in KbkSelect rather than the schema's own object code.
                sb.AppendFormat("EXECUTE dbo.DocBR_GetAcc @cObjCode = '{0}', @cCorrAcc = '{1}', @cEndDate = '{2}', @nExclLink = {3}, @nPeriod = 0 \r\n",
                    objectCode, accountData, date, link);
            }       
            #endregion

            p.DictionaryFillQuery = sb.ToString();
        }

        /// <summary>
        /// Merges the server's sum table into the dictionary rows. It runs only when the additional
        /// table is on and at least three tables came back; otherwise the input is returned
        /// unchanged. Tables 0 and 2 are copied into a new set. For each DictSums column present in
        /// table 1, a column of the same type is added to the dictionary copy if missing. Each
        /// dictionary row then takes its values from the first table 1 row with the same code. If
        /// either table lacks a "code" column, the new set is returned without sums.
        /// </summary>
        static DataSet KbkDataPreProcessHandler(ExtendedDictCallParams p, DataSet dictData)
        {
            if (!p.AdditionalTable || dictData.Tables.Count < 3)
                return dictData;

            DataSet ds = new DataSet(dictData.DataSetName);

            DataTable dictionaryData = dictData.Tables[0].Copy(); //Данные словаря(сами корреспонденты и ссылка и ктонекст)
            DataTable additionalData = dictData.Tables[1];//Дополнительные данные (справочник) - по коду

            ds.Tables.Add(dictionaryData);
            ds.Tables.Add(dictData.Tables[2].Copy());

            if (dictionaryData.Columns.IndexOf("code") < 0 || additionalData.Columns.IndexOf("code") < 0)
                return ds;
            //Готовим к добавлению 
            List<string> columns = new List<string>();

            // Only sum columns that actually exist in the sums table are copied. For example,
            // DictSums "S1, S2" with only S1 in table 1 copies S1 alone.
            string[] cutColumns = p.DictSums.Split(new[] { ',' });
            foreach (var col in cutColumns)
            {
                string column = col.Trim();
                if (additionalData.Columns.IndexOf(column) >= 0)
                {
                    columns.Add(column);
                    if (dictionaryData.Columns.IndexOf(column) < 0)
                        dictionaryData.Columns.Add(column, additionalData.Columns[column].DataType);
                }
            }

            for (int i = 0; i < dictionaryData.Rows.Count; i++)
            {
                var row = dictionaryData.Rows[i];

                string val = row["code"].ToString();
                var r = additionalData.Select(string.Format("{0}='{1}'", "code", val));
                // A dictionary row whose code has no sums row keeps empty sum columns.
                if (r.Length == 0)
                    continue;

                foreach (var field in columns)
                {
                    row[field] = r[0][field];
                }
            }

            // Accepting changes leaves the merged rows in the Unchanged state, so the copied sums
            // do not show up as edits.
            dictionaryData.AcceptChanges();
            return ds;
        }

        /// <summary>
        /// Writes chosen dictionary rows back to the document. Values[i] goes to the i-th
        /// cColFields alias; a single-part alias is placed in the caller's alias. When two or more
        /// rows were chosen, rows 1 onward come from MultiValues and go into following document
        /// rows, which are added as needed. For example, three chosen rows fill document rows 0, 1
        /// and 2 of each target field.
        /// </summary>
        private bool DictBkSelectedHandler(IDataCoordinates coord, IDictionary dict, DictionaryCallParametres arg)
        {
            if (dict.Values == null || dict.Values.Length == 0)
            {
                return false;
            }
            string[][] aliases = m_document.GetCallAliases(arg.ColumnsFields);

            if (aliases == null || aliases.Length == 0)
            {
                return false;
            }

            for (int i = 0; i < aliases.Length; i++)
            {
                IDataCoordinates ctrlCoord = aliases[i].Length == 1 ?
                    coord.SmartCopy(coord.Alias, aliases[i][0]) :
                    coord.SmartCopy(aliases[i][0], aliases[i][1]);
                m_document.SetValue(ctrlCoord, dict.Values[i]);

                if (dict.MultiValues.Length >= 2)
                {
                    for (int j = 1; j < dict.MultiValues.Length; j++)
                    {
                        if (!m_document.HasRow(ctrlCoord, j))
                            m_document.AddRow(ctrlCoord);
                        m_document.SetValue(ctrlCoord, j, dict.MultiValues[j][i]);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// setrbsaccount fills document fields from the service's GetRBSAccount result. Offline it
        /// does nothing and returns true. cDictFields and cColFields must have the same number of
        /// parts. cParams supplies up to two aliases, whose values become the account and
        /// correspondent; missing or empty ones are sent as "NULL". Only the first returned row is
        /// used, and an empty result leaves the document untouched. Any exception is logged and
        /// gives false.
        /// </summary>
        private bool SetRbsAccount(IDataCoordinates coord)
        {
            if (ObjectManager.IsOffline)
                return true;
            try
            {
                #region Готовим параматры вызова

                string[] fields = null;
                if (m_function.Arguments.ContainsKey("cDictFields"))
                {
                    fields = m_function.Arguments["cDictFields"].Value.Split(new[] {','});
                    for (int i = 0; i < fields.Length; i++)
                        fields[i] = fields[i].Trim();
                }

                string[][] aliases = null;
                if (m_function.Arguments.ContainsKey("cColFields"))
                {
                    aliases = m_document.GetCallAliases(m_function.Arguments["cColFields"].Value);
                }

                if (fields == null || aliases == null || fields.Length != aliases.Length)
                {
                    ClientLogger.Error("Неверные параметры вызова SetRbsAccount");
                    return false;
                }

                object[] paramObjects = null;
                if (m_function.Arguments.ContainsKey("cParams"))
                {
                    var paramAliases = m_document.GetCallAliases(m_function.Arguments["cParams"].Value);
                    paramObjects = new object[paramAliases.Length];
                    for (int i = 0; i < paramAliases.Length; i++)
                    {
                        IDataCoordinates paramCoord = coord.SmartCopy(paramAliases[i][0], paramAliases[i][1]);
                        paramObjects[i] = m_document.GetValue(paramCoord);
                    }
                }


                string acc2 = paramObjects == null || paramObjects.Length < 1 || Misc.IsStringEmpty(paramObjects[0]) ? "NULL" : paramObjects[0].ToString();
                string corr2 = paramObjects == null || paramObjects.Length < 2 || Misc.IsStringEmpty(paramObjects[1]) ? "NULL" : paramObjects[1].ToString();
                #endregion

                #region Вызывает сервисный метод
                ServerGetResult res1 = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (!res1.S)
                    return false;

                ServerQueryResult res = res1.Service.GetRBSAccount(SmartClientSettings.ConnectionString, acc2, corr2, m_document.Schema.ObjectCode);
                if (!res.S)
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе вычисления SetRbsAccount. {0}", res.L));
                    return false;
                }

                // The service returns the DataSet packed as bytes, and UnPackData restores it.
                DataSet ds = Misc.UnPackData<DataSet>(res.D as byte[]);
                res = null;

                #endregion

                if (ds.Tables[0].Rows.Count == 0)
                    return true;
                for (int i = 0; i < fields.Length; i++)
                {
                    // Each returned column named in cDictFields is written to the alias at the
                    // same position in cColFields.
                    m_document.SetValue(new DataCoordinates(aliases[i][0], aliases[i][1]), ds.Tables[0].Rows[0][fields[i]]);
                }

                return true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка SetRbsAccount. ", ex);
                return false;
            }
        }

        /// <summary>
        /// getdictrelbk: the value of the field or cRelDict argument selects the lookup. "1" runs
        /// KbkSelect on DICTIONARY_BK_WEB, "2" looks up DICTIONARY_KBK_INC and "3" looks up
        /// DICTIONARY_KBK_SOUR; these two go through GetDict with the BK filter. Any other value
        /// returns false. An empty source value is logged, but the call returns true.
        /// </summary>
        private bool GetDictRelBK(IDataCoordinates coord, object value)
        {
            #region Получаем значения параметров вызова

            string sourceField = "field";
            if (!m_function.Arguments.ContainsKey(sourceField))
            {
                if (!m_function.Arguments.ContainsKey("cRelDict"))
                {
                    ClientLogger.Error("Не найден аргумент field вызова GetDictRelBK");
                    return false;
                }
                sourceField = "cRelDict";
            }
            string[][] aliases = m_document.GetCallAliases(m_function.Arguments[sourceField].Value);
            //Источник
            IDataCoordinates sourceCoord = coord.SmartCopy(aliases[0][0], aliases[0][1]);
            //Получаем значение
            object sourceValue = m_document.GetValue(sourceCoord);

            if (Misc.IsStringEmpty(sourceValue))
            {
                ClientLogger.Error("Ошибка получения типа БК в макроса GetDictRelBK. Ячейка содержите пустое значение.");
                return true;
            }
            //Получаем приемники
            string[] dictFields = new string[0];
            string[] sendFields = new string[0];
            string dffv = "";
            string sffv = "";
            // Here cDictFields and cColFields hold groups separated by ';', one group per source
            // value: group 0 for "1", group 1 for "2", group 2 for "3". Groups that are absent
            // fall back to the built-in lists in the switch. For example, cDictFields
            // "CODE,ITEM;LINK,CODE,LINK" gives source value "2" the dictionary fields
            // "LINK,CODE,LINK".
            if (m_function.Arguments.ContainsKey("cDictFields") && m_function.Arguments.ContainsKey("cColFields"))
            {
                dffv = m_function.Arguments["cDictFields"].Value;
                sffv = m_function.Arguments["cColFields"].Value;

                if (!Misc.IsStringEmpty(dffv) && !Misc.IsStringEmpty(sffv))
                {
                    dictFields = dffv.Split(new[] { ';' });
                    sendFields = sffv.Split(new[] { ';' });
                }
            }

            #endregion

            string dictCode;
            string dictFields2;
            string colFields;
            bool isSimple = false;
            // The local names are crossed: colFields takes the cDictFields group and is later used
            // as dictionary fields, and dictFields2 takes the cColFields group and is used as
            // document fields. The net mapping is dictionary group to document group.
            switch (sourceValue.ToString().Trim())
            {
                case "1":
                    isSimple = true;
                    dictCode = "DICTIONARY_BK_WEB";
                    if (dictFields.Length > 0 && sendFields.Length > 0)
                    {
                        dictFields2 = sendFields[0];
                        colFields = dictFields[0];
                    }
                    else
                    {
                        dictFields2 = "BK_CODE,BK_LINK";
                        colFields = "CODE,ITEM";
                    }
                    break;
                case "2":
                    dictCode = "DICTIONARY_KBK_INC";
                    if (dictFields.Length > 1 && sendFields.Length > 1)
                    {
                        dictFields2 = sendFields[1];
                        colFields = dictFields[1];
                    }
                    else
                    {
                        dictFields2 = "INC,BK_CODE,BK_LINK";
                        colFields = "LINK,CODE,LINK";
                    }
                    break;
                case "3":
                    dictCode = "DICTIONARY_KBK_SOUR";
                    if (dictFields.Length > 2 && sendFields.Length > 2)
                    {
                        dictFields2 = sendFields[2];
                        colFields = dictFields[2];
                    }
                    else
                    {
                        dictFields2 = "SRC,BK_CODE,BK_LINK";
                        colFields = "LINK,CODE,LINK";
                    }
                    break;
                default:
                    return false;
            }

            #region Проставляем нужные параметры вызова

            // The chosen dictionary code is stored in the call record's arguments, where
            // PrepareGetDictArgs and KbkSelect read it. It stays there after the call.
            string fieldName = "cDict";
            if (!m_function.Arguments.ContainsKey(fieldName))
                m_function.Arguments.Add(fieldName, null);
            m_function.Arguments[fieldName] = new ParamRecord("string", dictCode);

            // For source value "1", the receiver fields come from the "1" alias when that alias
            // has both ACCOUNT2 and CORR2 columns, and from "2" otherwise. The account and corr
            // arguments are set to "{1},{2}" with a Rel of "receiver,sender", which is the braces
            // form KbkSelect expects. code is set to "item".
            if (isSimple)
            {
                string corrRec = "1.CORR2";
                string accRec = "1.ACCOUNT2";

                var docAlias = m_document.Schema.ResolveAlias("1");
                if (!m_document.HasColumn(new DataCoordinates(docAlias, "ACCOUNT2")) ||
                    !m_document.HasColumn(new DataCoordinates(docAlias, "CORR2")))
                {
                    corrRec = "2.CORR2";
                    accRec = "2.ACCOUNT2";
                }

                fieldName = "account";
                if (!m_function.Arguments.ContainsKey(fieldName))
                    m_function.Arguments.Add(fieldName, null);
                m_function.Arguments[fieldName] = new ParamRecord("string", "{1},{2}", string.Format("{0},1.ACCOUNT1", accRec));

                fieldName = "corr";
                if (!m_function.Arguments.ContainsKey(fieldName))
                    m_function.Arguments.Add(fieldName, null);
                m_function.Arguments[fieldName] = new ParamRecord("string", "{1},{2}", string.Format("{0},1.CORR1", corrRec));

                fieldName = "code";
                if (!m_function.Arguments.ContainsKey(fieldName))
                    m_function.Arguments.Add(fieldName, null);
                m_function.Arguments[fieldName] = new ParamRecord("string", "item");

                // KbkSelect gets the group's dictionary and document fields as extra fields, so
                // they are filled together with the fixed budget fields.
                bool result = KbkSelect(coord, value, colFields, dictFields2);

                //Досылаем поля. Они указывают на поля реального документа
                //Получение значения поля сводки по строке подменяло значение указанных полей на поля сводки. Что приводило к неправильной настройке контролов
                if (!Misc.IsStringEmpty(dffv) && !Misc.IsStringEmpty(sffv))
                {
                    m_function.Arguments["cDictFields"] = new ParamRecord("string", dffv);
                    m_function.Arguments["cColFields"] = new ParamRecord("string", sffv);
                }
                return result;
            }

            // For source values "2" and "3", the chosen group temporarily becomes cDictFields and
            // cColFields for the plain dictionary call. Afterwards the original texts are
            // restored, or removed when none were given, so the next call chooses a group again.
            fieldName = "cDictFields";
            if (!m_function.Arguments.ContainsKey(fieldName))
                m_function.Arguments.Add(fieldName, null);
            m_function.Arguments[fieldName] = new ParamRecord("string", colFields);
            fieldName = "cColFields";
            if (!m_function.Arguments.ContainsKey(fieldName))
                m_function.Arguments.Add(fieldName, null);
            m_function.Arguments[fieldName] = new ParamRecord("string", dictFields2);

            bool result1 = GetDict(coord, value, true);

            //Досылаем поля. Они указывают на поля реального документа
            //Получение значения поля сводки по строке подменяло значение указанных полей на поля сводки. Что приводило к неправильной настройке контролов
            if (!Misc.IsStringEmpty(dffv) && !Misc.IsStringEmpty(sffv))
            {
                m_function.Arguments["cDictFields"] = new ParamRecord("string", dffv);
                m_function.Arguments["cColFields"] = new ParamRecord("string", sffv);
            }
            else
            {
                m_function.Arguments.Remove("cDictFields");
                m_function.Arguments.Remove("cColFields");
            }
            return result1;

            #endregion
        }

        /// <summary>
        /// setfieldstoempty clears every field listed in cColFields by setting it to null. A name
        /// with a dot is resolved through GetCallAliases; a bare name is cleared in the caller's
        /// alias. A field that fails to clear is only logged, so the macro returns true whenever
        /// cColFields exists.
        /// </summary>
        private bool SetFieldsToEmpty(IDataCoordinates coord)
        {
            if (!m_function.Arguments.ContainsKey("cColFields"))
            {
                ClientLogger.Error("Не найден аргумент вызова SetFieldsToEmpty");
                return false;
            }
            string[] aliases = m_function.Arguments["cColFields"].Value.Split(new[] { ',' });
            foreach (var a in aliases)
            {
                IDataCoordinates send;
                if (a.Contains("."))
                {
                    var colAliases = m_document.GetCallAliases(a.Trim());
                    send = coord.SmartCopy(colAliases[0][0], colAliases[0][1]);
                }
                else
                    send = coord.SmartCopy(coord.Alias, a.Trim());
                if (!m_document.SetValue(send, null))
                {
                    ClientLogger.Error(string.Format("Ошибка сброса значения поля [{0}] в SetFieldsToEmpty", send));
                }
            }

            return true;
        }

        /// <summary>
        /// Formats two parameters and calls the service's ExecuteServiceDocModes with the
        /// document's object code and the mode. An empty parameter becomes the two-character text
        /// '' and a DateTime goes through ConvertDBDate; anything else uses ToString. For example,
        /// 42 becomes "42". The optional initial query is serialized and compressed before sending.
        /// A null result means the service could not be reached or reported an error.
        /// </summary>
        private static DataSet ExecuteServiceDocModes(string initQuery, IDocBase doc, string cMode, object cParam1, object cParam2)
        {
            string param1;
            if (Misc.IsStringEmpty(cParam1))
                param1 = "''";
            else if (cParam1 is DateTime)
                param1 = DateTimeConverter.ConvertDBDate((DateTime)cParam1);
            else
                param1 = cParam1.ToString();


            string param2;

            if (Misc.IsStringEmpty(cParam2))

                param2 = "''";
            else if (cParam2 is DateTime)
                param2 = DateTimeConverter.ConvertDBDate((DateTime)cParam2);
            else
                param2 = cParam2.ToString();


            ServerGetResult res1 = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
            if (!res1.S)
                return null;

            ServerQueryResult res = res1.Service.ExecuteServiceDocModes(SmartClientSettings.ConnectionString, Misc.SerializeAndCompress(initQuery),
                                                   doc.Schema.ObjectCode, cMode, param1, param2);

            if (!res.S)
            {
                ClientLogger.Error(
                    string.Format("Ошибка на сервисе ExecuteServiceDocModes [{0}][{1}][{2}]. {3}", cMode, cParam1, cParam2,
                                  res.L));
                return null;
            }

            return Misc.UnPackData<DataSet>(res.D as byte[]);
        }

        /// <summary>
        /// Обращаемся к конкретному документу
        /// </summary>
        private bool BindDs(IDataCoordinates coord)
        {
            // bindds: dsNum and cMode are required. cParam1 names an alias to read. cParam2 is
            // either an alias or a template containing "{1}" whose alias is in Rel. For example, a
            // template "'N{1}'" with Rel "1.CODE" gives cParam2 "'N" + code + "'". An escaped \'
            // in the template becomes a plain quote. An empty second parameter becomes "''". dsNum
            // goes through ResolveAlias before BindDsF replaces that table. Exceptions are logged
            // and give false.
            try
            {
                #region Параметры вызова

                if (!m_function.Arguments.ContainsKey("dsNum") || !m_function.Arguments.ContainsKey("cMode"))
                {
                    return false;
                }

                string ds = m_function.Arguments["dsNum"].Value;
                string mode = m_function.Arguments["cMode"].Value;
                string param1 = "";
                string param1Relation = "";
                if (m_function.Arguments.ContainsKey("cParam1"))
                {
                    param1 = m_function.Arguments["cParam1"].Value;
                }


                string param2 = "";
                if (m_function.Arguments.ContainsKey("cParam2"))
                {
                    if (m_function.Arguments["cParam2"].Value.Contains("{"))
                    {
                        param2 = m_function.Arguments["cParam2"].Value.Replace("\\'", "'");

                        param1Relation = m_function.Arguments["cParam2"].Rel;
                    }
                    else
                        param1Relation = m_function.Arguments["cParam2"].Value;
                }

                string cond = "";
                if (m_function.Arguments.ContainsKey("cCondRefresh"))
                {
                    cond = m_function.Arguments["cCondRefresh"].Value;
                }

                // Both parameters are resolved in one call. An entry that comes back with a single
                // part is treated as a literal rather than a field, so that parameter stays null.
                string[][] prm = m_document.GetCallAliases(string.Format("{0},{1}", param1, param1Relation));

                object cParam1 = null;
                if (prm[0].Length > 1)
                {
                    cParam1 = m_document.GetValue(coord.SmartCopy(prm[0][0], prm[0][1]));
                }

                object cParam2 = null;
                if (prm[1].Length > 1)
                {
                    cParam2 = m_document.GetValue(coord.SmartCopy(prm[1][0], prm[1][1]));
                }

                //cParam1/cParam2 - макроподстановка может содержать значение из любого контейнера: 
                //"параметр + значение параметрта"
                if (!Misc.IsStringEmpty(param2))
                    cParam2 = param2.Replace("{1}", Convert.ToString(cParam2));

                if (Misc.IsStringEmpty(cParam2))
                    cParam2 = "''";
                #endregion
                ds = m_document.Schema.ResolveAlias(ds);
                return BindDsF(m_document, ds, mode, cParam1, cParam2, cond);
            }
            catch(Exception ex)
            {
                ClientLogger.Error("Ошибка функции BindDS. ", ex);
                return false;
            }
        }

        /// <summary>
        /// Fetches data for one mode through ExecuteServiceDocModes with no initial query. The
        /// result replaces the table or tables named by aliases through SmartReplace, and
        /// cCondRefresh is passed along. A null DataSet is logged and gives false.
        /// </summary>
        public static bool BindDsF(IDocument doc, string aliases, string cMode, object cParam1, object cParam2,
                                    string cCondRefresh)
        {
            DataSet ds = ExecuteServiceDocModes("", doc, cMode, cParam1, cParam2);

            if (ds == null)
            {
                ClientLogger.Error(
                    string.Format("Не удалось вычислить BindDs"));
                return false;
            }

            return doc.SmartReplace(aliases, ds, cCondRefresh);
        }

        /// <summary>
        /// getotbor: a multi-select filter. InitOtborHandler marks the rows already in the owner
        /// table, and OtborSelectedHandler rebuilds that table from the new selection.
        /// </summary>
        private bool GetOtbor(IDataCoordinates coord, object value)
        {
            var arg = PrepareGetDictArgs(value);
            arg.MultiSelect = true;

            return CallDict(coord, arg, InitOtborHandler, OtborSelectedHandler);
        }

        /// <summary>
        /// The owner table is the alias of the first cColFields entry, and its key field comes from
        /// the schema relation unless an argument overrides it. The key text of every existing row
        /// goes into SelectedLinks so those rows open already marked. A non-empty cFieldView is
        /// appended to the dictionary fields. Its value then arrives as the last item of each
        /// selected row, where OtborSelectedHandler reads it.
        /// </summary>
        private void InitOtborHandler(IDataCoordinates coord, IDictionary dict, DictionaryCallParametres arg)
        {
            if (Misc.IsStringEmpty(arg.ColumnsFields))
                return;

            #region Подготовка данных выбранных ранее значений

            //Получаем выбранные ранее значения отбора для инициализации
            IParamDictionary pd = dict as IParamDictionary;
            if (pd == null)
            {
                ClientLogger.Error("Невозможно инициализировать отборы. Объект не поддерживает интерфейс IParamDictionary");
                return;
            }

            string[][] aliases = m_document.GetCallAliases(arg.ColumnsFields);
            if (aliases.Length == 0)
                return;

            //Главная таблица на которую ссылаемся
            string ownerTable = aliases[0][0];
            string keyField = m_document.Schema.Relations[ownerTable].KeyField;
            if (pd.CallParams.CallArguments.ContainsKey("сKeyField"))
            {
                keyField = pd.CallParams.CallArguments["сKeyField"].Value;
            }

            List<string> selectedValues = new List<string>();
            IDataCoordinates dc = new MultiRowCoord(ownerTable, keyField);
            for (int i = 0, count = m_document.GetRowCount(ownerTable); i < count; i++)
            {
                ((MultiRowCoord)dc).RowNum = i;
                selectedValues.Add(m_document.GetText(dc));
            }
            pd.SelectedLinks = selectedValues.ToArray();

            #endregion

            #region Готовит поля поиска в отборе
            if (!pd.CallParams.CallArguments.ContainsKey("cFieldView"))
                return;

            string search = pd.CallParams.CallArguments["cFieldView"].Value;
            if (!Misc.IsStringEmpty(search))
            {
                //Существует поле для поиска. Оно будет участвовать в выборке
                pd.CallParams.DictionaryFields += string.Format(",{0}", search);
            } 
            #endregion
        }

        /// <summary>
        /// Replaces the whole owner table with the new selection. One row is added per selected
        /// entry. Each mapped field is written by position, with empty values stored as DBNull. The
        /// key field takes SelectedLinks at the same index, so SelectedLinks must run parallel to
        /// MultiValues. Finally the calling field gets either the joined view values or the text
        /// "Отобрано : N". For example, three rows chosen without a view field give "Отобрано : 3".
        /// </summary>
        private bool OtborSelectedHandler(IDataCoordinates coord, IDictionary otborDict, DictionaryCallParametres arg)
        {
            if (otborDict.MultiValues == null)
                return false;

            #region Проверяем параметры вызова

            IParamDictionary pd = otborDict as IParamDictionary;
            if (pd == null)
            {
                ClientLogger.Error("Невозможно выбрать отборы. Объект не поддерживает интерфейс IParamDictionary");
                return false;
            }

            string[][] aliases = m_document.GetCallAliases(arg.ColumnsFields);
            if (aliases.Length == 0)
                return false;

            string ownerTable = aliases[0][0];
            if (!m_document.HasAlias(ownerTable))
            {
                ClientLogger.Error(string.Format("Таблица {0} не найдена в документе.", ownerTable));
                return false;
            }

            string keyField = m_document.Schema.Relations[ownerTable].KeyField;
            if ((pd.CallParams.CallArguments).ContainsKey("сKeyField"))
                keyField = pd.CallParams.CallArguments["сKeyField"].Value;

            bool hasViewField = false;
            string viewField;
            if ((pd.CallParams.CallArguments).ContainsKey("cFieldView"))
            {
                viewField = pd.CallParams.CallArguments["cFieldView"].Value;
                hasViewField = !Misc.IsStringEmpty(viewField);
            }

            #endregion

            #region Очищает данные коллекции и заполняет ее выбранными значениями

            // The table is cleared first, so rows dropped from the selection disappear, and an
            // empty selection leaves it empty.
            m_document.ClearRows(ownerTable);

            string finalView = "";
            for (int row = 0; row < pd.MultiValues.Length; row++)
            {
                MultiRowCoord curCoord = new MultiRowCoord(ownerTable, "", row);
                m_document.AddRow(curCoord);
                for (int i = 0; i < aliases.Length; i++)
                {
                    curCoord.Field = aliases[i][1];
                    if (Misc.IsStringEmpty(pd.MultiValues[row][i]))
                        m_document.SetValue(curCoord, DBNull.Value);
                    else
                        m_document.SetValue(curCoord, pd.MultiValues[row][i]);
                }
                if (hasViewField)
                    finalView += string.Format("{0}, ", pd.MultiValues[row][pd.MultiValues[row].Length - 1]);

                curCoord.Field = keyField;
                m_document.SetValue(curCoord, pd.SelectedLinks[row]);
            }
            if (Misc.IsStringEmpty(finalView))
                m_document.SetValue(coord, string.Format("Отобрано : {0}", pd.MultiValues.Length));
            else
                m_document.SetValue(coord, finalView.Trim(new[] { ' ', ',' }));

            #endregion

            return true;
        }

        /// <summary>
        /// getdictc: a dictionary lookup whose chosen row is checked against values already in the
        /// document before it is written.
        /// </summary>
        private bool GetDictC(IDataCoordinates coord, object value)
        {
            var arg = PrepareGetDictArgs(value);

            return CallDict(coord, arg, null, GetDictCSelectedHandler);
        }

        /// <summary>
        /// The call needs both cCondErr and cMessage; without them nothing is written and false is
        /// returned. An empty cCondErr writes the selection as usual. Otherwise each cCondErr alias
        /// that also appears in cColFields is compared with the chosen value at the same position;
        /// an exact, case-insensitive alias match is required. A non-empty document value must
        /// equal that value's text exactly; otherwise the warning in cMessage is shown and nothing
        /// is written. For example, with cColFields "1.KBK,1.NAME", cCondErr "1.KBK", a document
        /// KBK of "100" and a chosen "200", the warning appears.
        /// </summary>
        private bool GetDictCSelectedHandler(IDataCoordinates coord, IDictionary otborDict, DictionaryCallParametres arg)
        {
            IParamDictionary pd = otborDict as IParamDictionary;
            if (pd == null)
            {
                ClientLogger.Error("Невозможно выбрать данные. Объект не поддерживает интерфейс IParamDictionary");
                return false;
            }

            #region Проверяем если ли условия сравнения
            if (!pd.CallParams.CallArguments.ContainsKey("cCondErr") || !pd.CallParams.CallArguments.ContainsKey("cMessage"))
            {
                return false;
            }

            string condition = pd.CallParams.CallArguments["cCondErr"].Value;
            string warningMessage = pd.CallParams.CallArguments["cMessage"].Value;
            if (Misc.IsStringEmpty(condition))
            {
                return InsertSelectedValues(coord, pd, arg);
            }
            #endregion

            #region Проверяем правильность условий

            string[][] fromDocAliases = m_document.GetCallAliases(arg.ColumnsFields);
            string[][] controlAliases = m_document.GetCallAliases(condition);
            bool isValid = true;

            foreach (var controlAlias in controlAliases)
            {
                int index = -1;
                for (int i = 0; i < fromDocAliases.Length; i++)
                {
                    if (controlAlias.Length == fromDocAliases[i].Length)
                    {
                        bool isMatch = true;
                        for (int j = 0; j < controlAlias.Length; j++)
                        {
                            if (!controlAlias[j].Equals(fromDocAliases[i][j], StringComparison.InvariantCultureIgnoreCase))
                            {
                                isMatch = false;
                                break;
                            }
                        }
                        if (isMatch)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                if (index >=0)
                {
                    IDataCoordinates control = coord.SmartCopy(controlAlias[0], controlAlias[1]);
                    string controlValue = m_document.GetText(control);
                    // An empty document value is never compared, so the check applies only to
                    // fields the user has already filled.
                    if (!Misc.IsStringEmpty(controlValue))
                    {
                        object dictValue = pd.Values[index];
                        if (Misc.IsStringEmpty(dictValue))
                        {
                            isValid = false;
                            break;
                        }
                        if (!controlValue.Equals(dictValue.ToString()))
                        {
                            isValid = false;
                            break;
                        }
                    }
                }
            }

            #endregion

            #region Выводим предупреждающее сообщение

            if (!isValid)
            {
                MessageBox.Show(warningMessage, "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            #endregion

            return InsertSelectedValues(coord, pd, arg);
        }

        /// <summary>
        /// Clears every cColFields target to null. A single-part alias is cleared in the caller's
        /// alias. An empty ColumnsFields counts as nothing to do and returns true, while a list
        /// that resolves to no aliases returns false.
        /// </summary>
        private bool ResetFields(IDataCoordinates coord, DictionaryCallParametres arg)
        {
            if (Misc.IsStringEmpty(arg.ColumnsFields))
                return true;
            string[][] aliases = m_document.GetCallAliases(arg.ColumnsFields);
            if (aliases == null || aliases.Length == 0)
            {
                return false;
            }
            foreach (string[] alias in aliases)
            {
                if (alias.Length == 1)
                {
                    m_document.SetValue(coord.SmartCopy(coord.Alias, alias[0]), null);
                }
                else
                {
                    m_document.SetValue(coord.SmartCopy(alias[0], alias[1]), null);
                }
            }
            return true;
        }



        #region Функции работы с суммами 

        /// <summary>
        /// setctrlvalueex: calls the service mode cMode with two parameters and copies the first
        /// returned row into the current row. cDictFields and cColFields must have the same number
        /// of parts.
        /// </summary>
        private bool SetCtrlValueEx()
        {
            #region Готовим параметры

            string cMode = "";
            string cParam1 = "";
            string cParam2 = "";
            string[] cDictFields = null;
            string[][] cColFields = null;

            if (m_function.Arguments.ContainsKey("cMode"))
            {
                cMode = m_function.Arguments["cMode"].Value;
            }
            if (m_function.Arguments.ContainsKey("cParam1"))
            {
                cParam1 = m_function.Arguments["cParam1"].Value;
            }

            if (m_function.Arguments.ContainsKey("cParam2"))
            {
                cParam2 = m_function.Arguments["cParam2"].Value;
            }

            if (m_function.Arguments.ContainsKey("cColFields"))
            {
                cColFields = m_document.GetCallAliases(m_function.Arguments["cColFields"].Value);
            }

            if (m_function.Arguments.ContainsKey("cDictFields"))
            {
                cDictFields = m_function.Arguments["cDictFields"].Value.Split(new[] { ',' });
            }

            if (cDictFields == null || cColFields == null || cColFields.Length != cDictFields.Length)
            {
                ClientLogger.Error("Ошибка выполнения SetCtrlValueEx. Число источников != числу приемников");
                return false;
            }

            #region Обрабатываем параметры

            object p1 = cParam1;


            // A parameter containing a dot is read from the current row of that alias; one without
            // a dot is sent as literal text. An empty result becomes "''".
            if (cParam1.Contains("."))
            {
                var alias = m_document.GetCallAliases(cParam1);
                CurrentRowCoord coord2 =
                    new CurrentRowCoord(m_document, alias[0][0], alias[0][1]);
                p1 = m_document.GetValue(coord2);
            }

            if (Misc.IsStringEmpty(p1))
                p1 = "''";

            object p2 = cParam2;
            if (cParam2.Contains("."))
            {
                var alias = m_document.GetCallAliases(cParam2);
                CurrentRowCoord coord3 =
                    new CurrentRowCoord(m_document, alias[0][0], alias[0][1]);
                p2 = m_document.GetValue(coord3);
            }
            if (Misc.IsStringEmpty(p2))
                p2 = "''";
            #endregion

            #endregion

            #region Вызываем сервисную функцию

            DataSet ds = ExecuteServiceDocModes("", m_document, cMode, p1, p2);

            if (ds == null)
            {
                ClientLogger.Error(string.Format("Не удалось выполнить SetCtrlValueEx {0} {1}({2}) {3}({4})",
                                cMode, cParam1, p1, cParam2, p2));
                return false;
            }

            #endregion

            #region Проверяем возвращенные данные 

            // A result with no table or no rows is logged and gives false, so the document keeps
            // its values.
            if (ds.Tables.Count == 0)
            {
                ClientLogger.Error(string.Format("Ошибка выполнения SetCtrlValueEx. Не вернулось ни одной таблицы"));
                return false;
            }

            if (ds.Tables[0].Rows.Count == 0)
            {
                ClientLogger.Error(string.Format("Ошибка выполнения SetCtrlValueEx. Не вернулось ни одного ряда"));
                return false;
            }

            #endregion

            #region Вставляем результат работы 

            // Targets are written at the current row, each taking the returned column named at the
            // same position in cDictFields.
            for (int i = 0; i < cColFields.Length; i++)
            {
                CurrentRowCoord cell = new CurrentRowCoord(m_document, cColFields[i][0], cColFields[i][1]);

                m_document.SetValue(cell, ds.Tables[0].Rows[0][cDictFields[i]]);
            }

            #endregion

            #endregion

            return true;
        }

        /// <summary>
        /// getbrlbotable: sends the current row's cColFields values, together with the document's
        /// date and period, to the service's GetBrLboTable. The result is stored in the parent
        /// Cache for GetBrLboPlan. The two field lists must have the same length. An empty first
        /// value means there is nothing to calculate, so the call returns true without calling the
        /// service. A result with no tables or no rows removes any earlier cache entry, so
        /// GetBrLboPlan then clears its targets.
        /// </summary>
        private bool GetBrLboTable()
        {
            string[][] cColFields = null;
            string[] cTableFields = null;
            string p1 = "''";
            string period = "0";

            if (m_function.Arguments.ContainsKey("cColFields"))
            {
                cColFields = m_document.GetCallAliases(m_function.Arguments["cColFields"].Value);
            }
            if (m_function.Arguments.ContainsKey("cTableFields"))
            {
                cTableFields = m_function.Arguments["cTableFields"].Value.Split(new[] { ',' });
            }
            

            if (cTableFields == null || cColFields == null || cColFields.Length != cTableFields.Length)
            {
                ClientLogger.Error("Ошибка выполнения GetBrLboTable. Число источников != числу приемников");
                return false;
            }

            #region Обрабатываем параметры

            // The service takes rows of values; here a single row is sent, holding the current
            // row's values in cColFields order.
            string[][] p2 = new[]{new string[cColFields.Length]};

            for (int i = 0; i < cColFields.Length; i++)
            {
                CurrentRowCoord coord = new CurrentRowCoord(m_document, cColFields[i][0], cColFields[i][1]);
                p2[0][i] = m_document.GetText(coord);
            }

            if (Misc.IsStringEmpty(p2[0][0])) 
                return true;   //Нечего искать. Нечего вычислять

        
            // Date and period are sent only when the document has those columns; otherwise the
            // defaults "''" and "0" are used.
            var alia = m_document.GetCallAliases("1.DATE");
            //Хорошо бы вообще от этого избавиться, т.к. alias дата - это 1.date
            DataCoordinates coordDataDoc = new DataCoordinates(alia[0][0], alia[0][1]);

            if (m_document.HasColumn(coordDataDoc))
            {
                p1 = m_document.GetText(coordDataDoc);
            }

            alia = m_document.GetCallAliases("1.PERIOD");
            coordDataDoc = new DataCoordinates(alia[0][0], alia[0][1]);

            if (m_document.HasColumn(coordDataDoc))
            {
                period = m_document.GetText(coordDataDoc);
            }



            #endregion

            ServerGetResult res1 = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
            if (!res1.S)
            {
                MessageBox.Show(res1.U, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            #region Вызываем сервисную функцию
            string objectCode = m_document.Schema.ObjectCode;

            ServerQueryResult res2 = res1.Service.GetBrLboTable(SmartClientSettings.ConnectionString,
                m_document.Link, objectCode, cTableFields, p2, p1, period);

            if (!res2.S)
            {
                ClientLogger.Error(string.Format("Ошибка на сервисе при расчете плана. {0}", res2.L));
                return false;
            }
            res1 = null;

            DataSet ds = Misc.UnPackData<DataSet>(res2.D as byte[]);

            #endregion
            // The key combines the object code with a fixed suffix; for object code "DOC_X" it is
            // "DOC_X_BRLBO_PLAN". GetBrLboPlan builds the same key, so the two must stay in step.
            string cacheName = string.Format("{0}_BRLBO_PLAN", objectCode);
            if (ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
            {
                if(ds.Tables.Count < 1)
                    ClientLogger.Error("GetBrLboTable - полученные данные не полны - нет ни одной таблицы. В кэш не записываем и удаляем предыдущие");
                else
                    ClientLogger.Warn("GetBrLboTable - полученные данные не полны - нет ни одного ряда. В кэш не записываем и удаляем предыдущие");
                if (m_parent.Cache.ContainsKey(cacheName))
                    m_parent.Cache.Remove(cacheName);
                return true;
            }

            #region Записываем данные в кэш
            if (m_parent.Cache.ContainsKey(cacheName))
            {
                m_parent.Cache[cacheName] = ds;
            }
            else
            {
                m_parent.Cache.Add(cacheName, ds);
            }
            #endregion

            return true;
        }

        /// <summary>
        /// Устанавливает значения в строку, полученные из локального кэша
        /// </summary>
        private bool GetBrLboPlan()
        {
            // getbrlboplan: for every row of the first cColFields alias, it looks up the cached
            // plan by six budget fields and fills the targets. Each target takes the column named
            // at the same position in cTableFields. When there is no cached DataSet or no matching
            // row, the targets are set to null.
            string[][] cColFields = null;
            string[] cTableFields = null;
            if (m_function.Arguments.ContainsKey("cColFields"))
            {
                cColFields = m_document.GetCallAliases(m_function.Arguments["cColFields"].Value);
            }
            if (m_function.Arguments.ContainsKey("cTableFields"))
            {
                cTableFields = m_function.Arguments["cTableFields"].Value.Split(new[] { ',' });
            }
            if (cTableFields == null || cColFields == null || cColFields.Length != cTableFields.Length)
            {
                ClientLogger.Error("Ошибка выполнения GetBrLboTable. Число источников != числу приемников");
                return false;
            }
            string objectCode = m_document.Schema.ObjectCode;
            string cacheName = string.Format("{0}_BRLBO_PLAN", objectCode);
            bool noData = !m_parent.Cache.ContainsKey(cacheName) || !(m_parent.Cache[cacheName] is DataSet);
            DataSet cachedData = null;
            if(!noData)
            {
                cachedData = (DataSet)m_parent.Cache[cacheName];
            }
            string currentAlias = cColFields[0][0];
            string[] clientBkValues = new[]{"dep", "div", "tgt", "exp", "item", "add_bk"};

            for (int i = 0, count = m_document.GetRowCount(currentAlias); i < count; i++)
            {
                StringBuilder sb = new StringBuilder("");
                // Builds a DataTable.Select filter; empty fields count as 0. For example, dep=5
                // with the rest empty gives "dep = 5 AND div = 0 AND tgt = 0 AND exp = 0 AND item
                // = 0 AND add_bk = 0 ". Cutting four characters removes the last "AND ", which
                // leaves a harmless trailing space.
                foreach (string field in clientBkValues)
                {
                    MultiRowCoord src0Coord = new MultiRowCoord(currentAlias, field, i);
                    string val = m_document.GetText(src0Coord);
                    if (Misc.IsStringEmpty(val))
                        sb.AppendFormat("{0} = 0", field);
                    else
                        sb.AppendFormat("{0} = {1}", field, val);
                    sb.Append(" AND ");
                }
                //Убираем последний оператор AND
                string s = sb.ToString();
                if (!Misc.IsStringEmpty(s))
                    s = s.Substring(0, s.Length - 4);

                DataRow[] rows = null;
                if (!noData)
                    rows = cachedData.Tables[0].Select(s);

                for (int j = 0; j < cColFields.Length; j++)
                {
                    MultiRowCoord coord = new MultiRowCoord(cColFields[j][0], cColFields[j][1], i);
                    // Only the first matching cached row is used, even when several rows match the
                    // filter.
                    if(noData || rows.Length == 0)
                        m_document.SetValue(coord, null);
                    else
                        m_document.SetValue(coord, rows[0][cTableFields[j]]);
                }
            }


            return true;
        }

        private static bool InitStatusBarGrid()
        {
            return true;
        }

        #endregion Функции работы с суммами 

        /// <summary>
        /// autonumnastr sets how the number field behaves. With arguments, the setting comes from
        /// the service's GetAutoNumNastr, and cObj and cProp must both be present. Without
        /// arguments, it comes from the schema's NASTR_AUTO_NUMBER setting, and a schema without it
        /// returns true unchanged. Setting "1" makes the field read-only and allowed to be empty on
        /// a new document, and "2" forbids empty. An existing document is always set to forbid
        /// empty.
        /// </summary>
        private bool AutoNumNastr()
        {
            string val;
            string cField = "1.NUMBER";

            if (m_function.Arguments.Count > 0)
            {
                string cObj = m_function.Arguments["cObj"].Value;
                string cProp = m_function.Arguments["cProp"].Value;
                ServerGetResult res = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (!res.S)
                    return false;

                ServerQueryResult sres = res.Service.GetAutoNumNastr(SmartClientSettings.ConnectionString, cObj, cProp);

                if (!sres.S)
                {
                    ClientLogger.Error(
                        string.Format(
                            "Ошибка на сервисе, при выполнении NastrCheckPostBo. {0}",
                            sres.L));
                    return false;
                }
                val = sres.D as string;
                // The target field defaults to "1.NUMBER" and is replaced by cField only when more
                // than two arguments are given.
                if (m_function.Arguments.Count > 2)
                {
                    cField = m_function.Arguments["cField"].Value;
                }
            }
            else
            {
                if (!m_document.Schema.SettingsCollection.Contains("NASTR_AUTO_NUMBER"))
                {
                    return true;
                }
                val = m_document.Schema.SettingsCollection["NASTR_AUTO_NUMBER"].Value;
            }

            switch (val)
            {
                case "1":
                    if (m_document.IsNewDocument)
                    {
                        m_document.SendMessage(GUISubMessage.SetReadonly, new GUISubMessageArg(cField, true));
                        m_document.SendMessage(GUISubMessage.SetAllowEmpty, new GUISubMessageArg(cField, true));
                    }
                    break;
                case "2":
                    m_document.SendMessage(GUISubMessage.SetAllowEmpty, new GUISubMessageArg(cField, false));
                    break;
            }
            if (!m_document.IsNewDocument)
            {
                m_document.SendMessage(GUISubMessage.SetAllowEmpty, new GUISubMessageArg(cField, false));
            }
            return true;
        }

        /// <summary>
        /// getdocfilter: all five listed arguments are required. The search document schema is
        /// built for the object code (cObjCode or the document's own code), downloaded fresh, and
        /// shown. Row i of the selection is written to row i of every cColFields target, and rows
        /// are added as needed. A bare field name goes to the table from cObjCode, resolved with
        /// ResolveAlias, or to the caller's alias when cObjCode is absent. Closing the search
        /// without a selection returns true.
        /// </summary>
        private bool GetDocFilter(IDataCoordinates coord)
        {
            string[] cParmObj = new[]{"cColFields", "cDictFields", "cSearchCode", "cDictCode", "cParams"};
            foreach(var p in cParmObj)
            {
                if (!m_function.Arguments.ContainsKey(p))
                {
                    ClientLogger.Error(string.Format("Отсутствует параметр вызова {0}", p));
                    return false;
                }
            }

            #region Готовим параметры вызова

            string cObjCode = "";
            if (m_function.Arguments.ContainsKey("cObjCode"))
            {
                cObjCode = m_function.Arguments["cObjCode"].Value;
            }

            string cd = Misc.IsStringEmpty(cObjCode) ? m_document.Schema.ObjectCode : cObjCode;

            string cSearch = m_function.Arguments["cDictFields"].Value;

            string cSearchDoc = m_function.Arguments["cSearchCode"].Value;
            string cSearchCode = m_function.Arguments["cDictCode"].Value;
            // Both the Value and the Rel of cParams are passed on, so the search form gets the raw
            // text and its alias list.
            string[] cParams = { m_function.Arguments["cParams"].Value, m_function.Arguments["cParams"].Rel };


            string cObjCode1 = "";
            if (m_function.Arguments.ContainsKey("cObjCode"))
            {
                cObjCode1 = m_function.Arguments["cObjCode"].Value;
            }

            // Multi-document selection is on only when bMultiDoc is exactly "1".
            bool isMulti = m_function.Arguments.ContainsKey("bMultiDoc") && m_function.Arguments["bMultiDoc"].Value.Equals("1");

            cObjCode1 = Misc.IsStringEmpty(cObjCode1) ? coord.Alias : m_document.Schema.ResolveAlias(cObjCode1);

            SearchDocumentSchema schema = new SearchDocumentSchema(cd, cSearchDoc);
            ObjectManager om = ObjectManager.PrepareManager(schema);
            if (om == null)
            {
                ClientLogger.Error("Не удалось создать менеждер для схемы поиска");
                return false;
            }
            // ForceDownload makes Load fetch the schema again instead of reusing a cached copy; a
            // null load result stops the macro.
            om.ForceDownload = true;
            if (om.Load() == null)
            {
                ClientLogger.Error("Не удалось загрузить схему документа поиска");
                return false;
            }
            om = null;
            SearchDocument search = new SearchDocument(schema, m_document);
            search.Init();
            search.Show(cd, cSearch, isMulti, cSearchCode, cParams);

            #endregion

            #region Вставляем выбранные данные в сетку

            if (search.Values == null)
                return true;

            string[][] cColFields = m_document.GetCallAliases(m_function.Arguments["cColFields"].Value);

            //Не ссылаемся на конкретные св-ва
            //Ставим координаты для смены нужного номера строки
            MultiRowCoord curRowCoord = new MultiRowCoord(cObjCode1, "", CommonUtils.GetRowNum(coord));

            for (int i = 0; i < search.Values.Length; i++)
            {
                for (int j = 0; j < cColFields.Length; j++)
                {
                    IDataCoordinates insertCoord;
                    if (cColFields[j].Length == 1)
                    {
                        curRowCoord.Field = cColFields[j][0].Trim();
                        insertCoord = curRowCoord;
                    }
                    else
                    {
                        insertCoord = coord.SmartCopy(cColFields[j][0], cColFields[j][1]);
                    }
                    if (!m_document.HasRow(insertCoord, i))
                        m_document.AddRow(insertCoord);
                    m_document.SetValue(insertCoord, i, search.Values[i][j]);
                }
            }

            #endregion

            return true;
        }
        /// <summary>
        /// Выбор основания в документе договорного обязательства 
        /// </summary>
        private bool D_A_V_D_Function()
        {
            #region Получаем значения контрола

            // ctrlMode is required and must be an integer; int.Parse throws on other text. Mode 1
            // reads "1.dict" and switches bank fields against payment-account fields. Mode 2 reads
            // "1.purpose" and locks or unlocks the sort field and cash page. Mode 3 reads
            // "1.state" and unlocks DATE_CLOSE only for "2". Other field values in modes 1 and 2,
            // and modes outside 1 to 3, change nothing and return true.
            if (!m_function.Arguments.ContainsKey("ctrlMode"))
            {
                ClientLogger.Error("Ошибка вызова макроса dict_account_valid_dict - не указан mode");
                return false;
            }
            int mode = int.Parse(m_function.Arguments["ctrlMode"].Value.Trim());

            #endregion

            switch (mode)
            {
                case 1://ВАЛЮТА
                    #region Корр вал. счет
                    string[][] aliases = m_document.GetCallAliases("1.dict");
                    string spDictVal = m_document.GetText(new DataCoordinates(aliases[0][0], aliases[0][1]));

                    switch (spDictVal.Trim())
                    {
                        case "1":
                            m_document.SendMessage(GUISubMessage.SetVisible, new GUISubMessageArg("1.bic", true));
                            m_document.SendMessage(GUISubMessage.SetVisible, new GUISubMessageArg("1.bank_n", true));
                            m_document.SendMessage(GUISubMessage.SetVisible, new GUISubMessageArg("1.cpaccount", false));
                            m_document.SendMessage(GUISubMessage.SetVisible, new GUISubMessageArg("1.paccount_n", false));
                            m_document.SendMessage(GUISubMessage.SetReadonly, new GUISubMessageArg("1.cbcorr", true));
                            m_document.SendMessage(GUISubMessage.SetReadonly, new GUISubMessageArg(
                                "DICT_ACCOUNT_PAGE_SUMKIND", true)); //Страница с кодом вида суммы
                            break;
                        case "2":
                            m_document.SendMessage(GUISubMessage.SetVisible, new GUISubMessageArg("1.bic", false));
                            m_document.SendMessage(GUISubMessage.SetVisible, new GUISubMessageArg("1.bank_n", false));
                            m_document.SendMessage(GUISubMessage.SetVisible, new GUISubMessageArg("1.cpaccount", true));
                            m_document.SendMessage(GUISubMessage.SetVisible, new GUISubMessageArg("1.paccount_n", true));
                            m_document.SendMessage(GUISubMessage.SetReadonly, new GUISubMessageArg("1.cbcorr", false));
                            m_document.SendMessage(GUISubMessage.SetReadonly, new GUISubMessageArg(
                                "DICT_ACCOUNT_PAGE_SUMKIND", false)); //Страница с кодом вида суммы
                            break;
                    }
                    #endregion
                    break;
                case 2://НАЗНАЧЕНИЕ
                    #region Код аналитики счета разреза ЭБ
                    aliases = m_document.GetCallAliases("1.purpose");
                    spDictVal = m_document.GetText(new DataCoordinates(aliases[0][0], aliases[0][1]));

                    switch (spDictVal.Trim())
                    {
                        case "1":
                            m_document.SendMessage(GUISubMessage.SetReadonly, new GUISubMessageArg("1.sort_sn", true));
                            //Страница с аналитикой денежных средств
                            m_document.SendMessage(GUISubMessage.SetReadonly, new GUISubMessageArg(
                                "DICT_ACCOUNT_PAGE_CASH", true)); 
                            break;
                        case "2":
                            m_document.SendMessage(GUISubMessage.SetReadonly, new GUISubMessageArg("1.sort_sn", false));
                            //Страница с аналитикой денежных средств
                            m_document.SendMessage(GUISubMessage.SetReadonly, new GUISubMessageArg(
                                "DICT_ACCOUNT_PAGE_CASH", false));
                            break;
                    } 
                    #endregion
                    break;
                case 3://СОСТОЯНИЕ
                    #region Контрол дата закрытия
                    aliases = m_document.GetCallAliases("1.state");
                    spDictVal = m_document.GetText(new DataCoordinates(aliases[0][0], aliases[0][1]));

                    switch (spDictVal.Trim())
                    {
                        default:
                            m_document.SendMessage(GUISubMessage.SetReadonly, new GUISubMessageArg("1.DATE_CLOSE", true));
                            break;
                        case "2":
                            m_document.SendMessage(GUISubMessage.SetReadonly, new GUISubMessageArg("1.DATE_CLOSE", false));
                            break;
                    } 
                    #endregion
                    break;
            }

            return true;
        }

        /// <summary>
        /// copyandpastecontrolsvalues copies each srcControlsNames field into the destControlsNames
        /// field at the same position. Both lists must resolve to the same non-zero count. A pair
        /// where either column is missing is logged and skipped. A destination without row 0 gets a
        /// row first.
        /// </summary>
        private bool Copy_And_Paste_Controls_Values(IDataCoordinates coord, object value)
        {
            if (!m_function.Arguments.ContainsKey("srcControlsNames") ||
                !m_function.Arguments.ContainsKey("destControlsNames"))
            {
                ClientLogger.Error("Не найдены все аргументы макросы.");
                return false;
            }
            #region Получаем координаты контрлов источников и приемников
            var srcAr = m_document.GetCallAliases(m_function.Arguments["srcControlsNames"].Value);
            var destAr = m_document.GetCallAliases(m_function.Arguments["destControlsNames"].Value);
            if(srcAr.Length == 0 || srcAr.Length != destAr.Length)
            {
                ClientLogger.Error("Число полей источников пусто или не совпадает с числом приемников.");
                return false;
            }
            #endregion
            #region Перебираем координаты. Устанавливаем значения приемникам
            for (int i = 0; i < srcAr.Length; i++)
            {
                var src = coord.SmartCopy(srcAr[i][0], srcAr[i][1]);
                if (!m_document.HasColumn(src))
                {
                    ClientLogger.Error(string.Format("Координаты поля источника не найдены {0}", src));
                    continue;
                }
                var dest = coord.SmartCopy(destAr[i][0], destAr[i][1]);
                if (!m_document.HasColumn(dest))
                {
                    ClientLogger.Error(string.Format("Координаты поля приемника не найдены {0}", dest));
                    continue;
                }
                if (!m_document.HasRow(dest, 0))
                    m_document.AddRow(dest);
                object srcVal;
                // When the source is the field that started the macro and sits at the same row as
                // the destination, the value passed to Execute is copied rather than the one
                // stored in the document.
                if (src.Field.Equals(coord.Field, StringComparison.InvariantCultureIgnoreCase) &&
                    src.Alias.Equals(coord.Alias, StringComparison.InvariantCultureIgnoreCase) &&
                    CommonUtils.GetRowNum(src) == CommonUtils.GetRowNum(dest))
                    srcVal = value;
                else
                    srcVal = m_document.GetValue(src);
                
                m_document.SetValue(dest, srcVal);
            } 
            #endregion

            return true;
        }

        /// <summary>
        /// boselect: the payer correspondent must be filled, or a warning is shown and false
        /// returned. It builds the BO lookup query from the document accounts, and an empty query
        /// (service failure) stops the call. A server dictionary call follows. The dictionary field
        /// list fixes Values positions: Values[0] is link_bo, and for DOCUMENTS_T0401002 Values[1]
        /// and Values[2] are ACCOUNT3 and CORR3, which BoSelectedHandler reads. CPAY and CODE are
        /// added only when the caller's alias has those columns.
        /// </summary>
        private bool BoSelect(IDataCoordinates coord, object value)
        {
            #region Плательщик - корр основного документа должен быть обязательно указан!

            string[][] c = m_document.GetCallAliases("1.corr1");
            DataCoordinates ic = new DataCoordinates(c[0][0], c[0][1]);

            string corr1 = m_document.GetText(ic);

            if (Misc.IsStringEmpty(corr1))
            {
                MessageBox.Show("Не указан плательшик!", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            #endregion

            // A dtct argument that is not an integer makes int.Parse throw. The value is kept in
            // m_dtct for BoSelectedHandler.
            m_dtct = 3;
            if (m_function.Arguments.ContainsKey("dtct"))
            {
                m_dtct = int.Parse(m_function.Arguments["dtct"].Value);
            }

            string cond = PrepareBoQuery(value, m_dtct);
            if(Misc.IsStringEmpty(cond))
            {
                return false;
            }

            var arg = PrepareGetDictArgs(value);

            #region Сервисне опций
            arg.DictionaryCode = "DICTIONARY_BO";
            arg.DictionaryFields = "link_bo";
            arg.ColumnsFields = arg.DictionaryFields;

            if (IsPP())
            {
                arg.DictionaryFields += ",ACCOUNT3, CORR3";
                arg.ColumnsFields += ",ACCOUNT3, CORR3";
            }

            IDataCoordinates columnCoord = coord.SmartCopy(coord.Alias, "CPAY");
            if (m_document.HasColumn(columnCoord))
            {
                arg.DictionaryFields += ",CITEM";
                arg.ColumnsFields += ",CPAY";
            }

            columnCoord = coord.SmartCopy(coord.Alias, "CODE");
            if (m_document.HasColumn(columnCoord))
            {
                arg.DictionaryFields += ",CODE";
                arg.ColumnsFields += ",CODE";
            }

            arg.DictionaryFields += ",LINK_BO";
            arg.ColumnsFields += ",LINK_BO";

            arg.ForceServer = true;
            arg = new ExtendedDictCallParams(arg,cond);

            #endregion

            return CallDict(coord, arg, InitBoHandler, BoSelectedHandler);
        }

        /// <summary>
        /// Returns eight strings in a fixed order: account1, account2, corr1, corr2, xcaccount1,
        /// xcaccount2, ccorr1, ccorr2. dtct 2 blanks the sender pair (account1, corr1) and dtct 1
        /// blanks the receiver pair. When bit 2 of dtct is set and the "1" alias lacks CORR2, both
        /// receiver values are read from the "2" alias. For example, dtct 3 keeps both pairs and
        /// may use that fallback, while dtct 1 never does.
        /// </summary>
        private string[] GetBoValues(int dtct)
        {
            #region Значения из документа

            var ali = m_document.GetCallAliases("1.CORR1");
            DataCoordinates ic = new DataCoordinates(ali[0][0], ali[0][1]);

            string corr1 = m_document.GetText(ic);

            corr1 = Misc.IsStringEmpty(corr1) || dtct == 2 ? "" : corr1;

            ali = m_document.GetCallAliases("1.ACCOUNT1");
            ic = new DataCoordinates(ali[0][0], ali[0][1]);
            string account1 = m_document.GetText(ic);
            account1 = Misc.IsStringEmpty(account1) || dtct == 2 ? "" : account1;


            ali = m_document.GetCallAliases("1.CORR2");
            ic = new DataCoordinates(ali[0][0], ali[0][1]);

            bool wasSecondPos = (dtct & 2) > 0 && !m_document.HasColumn(ic);
            //Если в первой колонке строка отсутствует, то берем данные со второй (только если две колонты)
            if (wasSecondPos)
            {
                ali = m_document.GetCallAliases("2.CORR2");
                ic = new DataCoordinates(ali[0][0], ali[0][1]);
            }
            string corr2 = m_document.GetText(ic);

            corr2 = Misc.IsStringEmpty(corr2) || dtct == 1 ? "" : corr2;

            ali = m_document.GetCallAliases("1.ACCOUNT2");
            ic = new DataCoordinates(ali[0][0], ali[0][1]);
            if (wasSecondPos)
            {
                ali = m_document.GetCallAliases("2.ACCOUNT2");
                ic = new DataCoordinates(ali[0][0], ali[0][1]);
            }
            string account2 = m_document.GetText(ic);
            account2 = Misc.IsStringEmpty(account2) || dtct == 1 ? "" : account2;

            // DOCUMENTS_T0401002 reads the x-prefixed account fields; other object codes read the
            // caccount fields.
            ali = IsPP()
                      ? m_document.GetCallAliases("1.xcaccount1")
                      : m_document.GetCallAliases("1.caccount1");

            ic = new DataCoordinates(ali[0][0], ali[0][1]);
            string xcaccount1 = m_document.GetText(ic);

            ali = IsPP()
                      ? m_document.GetCallAliases("1.xcaccount2")
                      : m_document.GetCallAliases("1.caccount2");

            ic = new DataCoordinates(ali[0][0], ali[0][1]);
            string xcaccount2 = m_document.GetText(ic);

            ali = m_document.GetCallAliases("1.CCORR1");
            ic = new DataCoordinates(ali[0][0], ali[0][1]);
            string ccorr1 = m_document.GetText(ic);

            ali = m_document.GetCallAliases("1.CCORR2");
            ic = new DataCoordinates(ali[0][0], ali[0][1]);
            string ccorr2 = m_document.GetText(ic); 
            #endregion
            return new[] { account1, account2, corr1, corr2, xcaccount1, xcaccount2, ccorr1, ccorr2 };
        }

        /// <summary>
        /// Получение строки запроса типичных операций
        /// </summary>
        private string PrepareBoQuery(object value, int dtct)
        {
            #region Подготовка данных документа

            // Builds the call to the BO change-selection procedure. It passes the date, the typed
            // search text with doubled quotes, and the sender and receiver pairs from GetBoValues
            // as numbers or NULL. When the service's NastrCheckPostBo flag is on, join and where
            // fragments from PrepareBOConditions are added. @nEditMode is 1 for a draft schema and
            // 0 otherwise. Returns an empty string when the service cannot be reached or reports
            // an error.
            var ali = m_document.GetCallAliases("1.date");
            DataCoordinates ic = new DataCoordinates(ali[0][0], ali[0][1]);

            object date = m_document.GetValue(ic);

            string fSearchDate;

            if (date != null && date is DateTime)
            {
                fSearchDate = DateTimeConverter.ConvertDBDate((DateTime)date);
            }
            else
            {
                fSearchDate = Misc.IsStringEmpty(date) ? "" : date.ToString();
            }

            string search = Misc.IsStringEmpty(value) ? "" : value.ToString().Replace("'", "''");
            
            string[] bo = GetBoValues(dtct);
            string account1 = bo[0];
            string account2 = bo[1];
            string corr1 = bo[2];
            string corr2 = bo[3];


            corr2 = Misc.IsStringEmpty(corr2) || dtct == 1 ? "NULL" : SqlNumber(corr2);
            corr1 = Misc.IsStringEmpty(corr1) || dtct == 2 ? "NULL" : SqlNumber(corr1);

            account2 = Misc.IsStringEmpty(account2) || dtct == 1 ? "NULL" : SqlNumber(account2);
            account1 = Misc.IsStringEmpty(account1) || dtct == 2 ? "NULL" : SqlNumber(account1);
            #endregion

            ServerGetResult res1 = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

            if (!res1.S)
            {
                return "";
            }

            ServerQueryResult res =
                res1.Service.NastrCheckPostBo(SmartClientSettings.ConnectionString);
            if (!res.S)
            {
                ClientLogger.Error(
                    string.Format(
                        "Ошибка на сервисе, при выполнении NastrCheckPostBo. {0}",
                        res.L));
                return "";
            }
            bool isNastrEnabled = (bool)res.D;

            string joinStr = "";
            string whereStr = "";
            if (isNastrEnabled)
            {
                var conditions = PrepareBOConditions(dtct);
                joinStr = conditions[0];
                whereStr = conditions[1];
            }

            string designation = m_document.Schema.IsDraft ? "1" : "0";
            var sb = new StringBuilder(string.Format(
                "exec dbo.SELECT_DOC_7700281_CHANGES @nEditMode={0}, @nContractLink=0, ", designation));
            sb.AppendFormat("@cDate='{0}', @cNum_BO='{1}', @cFields='', @cFrom='{2}', @cWhere='{3}'",
                            fSearchDate.Replace("'", "''"), search, joinStr, whereStr);
            sb.Append(", @dep=default,@div=default,@tgt=default,@exp=default,@item=default,@add_bk=default,@lcl=default,@Corr1=");
            sb.AppendFormat("{0},@Account1={1},@Corr2={2},@Account2={3}", corr1, account1, corr2, account2);
            
            return sb.ToString();
        }

        /// <summary>
        /// Returns the trimmed text when it parses as a decimal with an optional leading sign and
        /// one decimal point in the invariant culture; otherwise it returns "NULL". For example, "
        /// -12.5 " gives "-12.5", while "1,000", "12abc" and an empty value give "NULL". The result
        /// is always a plain number or NULL, ready to place in a batch.
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            if (Misc.IsStringEmpty(value))
                return "NULL";
            string text = value.Trim();
            return decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint,
                                    CultureInfo.InvariantCulture, out number)
                       ? text
                       : "NULL";
        }

        /// <summary>
        /// True when the schema object code equals DOCUMENTS_T0401002, ignoring case. This switches
        /// field names and service calls in the BO macros.
        /// </summary>
        private bool IsPP()
        {
            return
                m_document.Schema.ObjectCode.Equals("DOCUMENTS_T0401002",
                                                    StringComparison.InvariantCultureIgnoreCase) ||
                m_document.Schema.ObjectCode.Equals("DOCUMENTS_T0401002",
                                                    StringComparison.InvariantCultureIgnoreCase);
        }

        private string[] PrepareBOConditions(int dtct)
        {
            StringBuilder joinBuilder = new StringBuilder("");
            //Подготовка данных документа
            string[] bo = GetBoValues(dtct);
            string xcaccount1 = bo[4];
            string xcaccount2 = bo[5];
            string ccorr1 = bo[6];
            string ccorr2 = bo[7];

            if (!Misc.IsStringEmpty(xcaccount1))
                xcaccount1 = xcaccount1.Replace("'", "''''");
            if (!Misc.IsStringEmpty(xcaccount2))
                xcaccount2 = xcaccount2.Replace("'", "''''");
            if (!Misc.IsStringEmpty(ccorr1))
                ccorr1 = ccorr1.Replace("'", "''''");
            if (!Misc.IsStringEmpty(ccorr2))
                ccorr2 = ccorr2.Replace("'", "''''");

            if ((!Misc.IsStringEmpty(ccorr1) && IsPP()) ||
                !Misc.IsStringEmpty(ccorr2))
                joinBuilder.Append(
                    " left join rem1_app r1a_inn on r1a_inn.link_up=r1.link and r1a_inn.object=dbo.obj_id(''REFERENCE_INN_POST'') \r\n");

            if ((!Misc.IsStringEmpty(xcaccount1) && IsPP() ||
                 !Misc.IsStringEmpty(xcaccount2)))
                joinBuilder.Append
                    (" left join rem1_app r1a_acc on r1a_acc.link_up=r1.link and r1a_acc.object=dbo.obj_id(''REFERENCE_ACCOUNT_POST'')\r\n");

            #region Условие

            string rec1 = "";

            // Each side's condition accepts either an empty attachment value or one equal to the
            // document value; the INN and account conditions of one side are joined with "and".
            if (!Misc.IsStringEmpty(ccorr1) && IsPP())
                rec1 = string.Format("(isnull(r1a_inn.value,'''')='''' or dbo.trim_inn(ltrim(r1a_inn.value)) = ''{0}'')", ccorr1);

            string cond;

            if(!Misc.IsStringEmpty(xcaccount1) && IsPP())
            {
                cond =
                    string.Format("(isnull(r1a_acc.value,'''')='''' or ltrim(rtrim(r1a_acc.value)) =(''{0}''))",
                                  xcaccount1);

                rec1 = Misc.IsStringEmpty(rec1) ? cond : string.Format("{0} and {1}", rec1, cond);
            }


            string rec2 = "";
            if(!Misc.IsStringEmpty(ccorr2))
            {
                rec2 = string.Format("(isnull(r1a_inn.value,'''')='''' or dbo.trim_inn(ltrim(r1a_inn.value)) = ''{0}'')", ccorr2);

            }

            if(!Misc.IsStringEmpty(xcaccount2))
            {
                cond = string.Format("(isnull(r1a_acc.value,'''')='''' or ltrim(rtrim(r1a_acc.value)) = (''{0}''))",
                        xcaccount2);

                rec2 = Misc.IsStringEmpty(rec2) ? cond :
                    string.Format("{0} and {1}", rec2, cond);
            }

            StringBuilder whereBuilder = new StringBuilder("");

            // A where clause is produced only when both the sender and receiver conditions exist,
            // giving "(rec1 or rec2)". With only one side, the where text stays empty.
            if(!Misc.IsStringEmpty(rec1) && !Misc.IsStringEmpty(rec2))
            {
                whereBuilder.Append(rec1);
                whereBuilder.Append(" or ");
                whereBuilder.Append(rec2);
            }
            string where = whereBuilder.ToString();
            if (!Misc.IsStringEmpty(where))
                where = string.Format("({0})", where);

            #endregion

            return new[] { joinBuilder.ToString(), where};
        }

        /// <summary>
        /// When the dictionary is the concrete Dictionary type, LINK_BO is set as its schema close
        /// code before display; other implementations are left as they are.
        /// </summary>
        private static void InitBoHandler(IDataCoordinates coord, IDictionary dict, DictionaryCallParametres arg)
        {
            Dictionary mDict = dict as Dictionary;
            if (mDict == null)
                return;
            mDict.Schema.CloseCode = "LINK_BO";
        }

        /// <summary>
        /// Fills the row from the chosen BO. Values[0] is the BO link. For DOCUMENTS_T0401002 the
        /// service's GetPpBoData is called with the selected correspondent and the accounts from
        /// GetBoValues(m_dtct); other codes call GetBoData with the link. An empty result gives
        /// false. Unless the mode argument is non-zero, more than one returned row shows a warning
        /// and returns false. The first row's fields are then copied. For DOCUMENTS_T0401002 with
        /// NastrCheckPostBo on, the receiver details are filled as well.
        /// </summary>
        private bool BoSelectedHandler(IDataCoordinates coord, IDictionary dict, DictionaryCallParametres arg)
        {
            if (dict.Values == null || dict.Values.Length == 0)
            {
                ClientLogger.Error(string.Format("Невозможно заполнить контролы. Не заданы Values [{0}, {1}]", arg.DictionaryCode, arg.ReferenceDocCode));
                return false;
            }
            #region Подготовка данных

            string linkBo = dict.Values[0];

            var ali = m_document.GetCallAliases("1.date");
            DataCoordinates ic = new DataCoordinates(ali[0][0], ali[0][1]);
            object date = m_document.GetValue(ic);

            string fSearchDate;
            if (date != null && date is DateTime)
            {
                fSearchDate = DateTimeConverter.ConvertDBDate((DateTime)date);
            }
            else
            {
                fSearchDate = Misc.IsStringEmpty(date) ? "" : date.ToString();
            }
            #endregion

            #region Фрмируем ответ в сводке
            ServerGetResult res1 = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);

            if (!res1.S)
            {
                return false;
            }

            ServerQueryResult res;


            if (IsPP())
            {
                //Значение корриспондентского счет 
                string corr = dict.Values[2];

                corr = Misc.IsStringEmpty(corr) ? "" : corr;

                string[] bo = GetBoValues(m_dtct);
                string account1 = bo[0];
                string account2 = bo[1];
                string corr1 = bo[2];
                string corr2 = bo[3];

                #region Подготовка параметров

                corr2 = Misc.IsStringEmpty(corr2) || m_dtct == 1 ? "NULL" : corr2;
                corr1 = Misc.IsStringEmpty(corr1) || m_dtct == 2 ? "NULL" : corr1;

                account2 = Misc.IsStringEmpty(account2) || m_dtct == 1 ? "NULL" : account2;
                account1 = Misc.IsStringEmpty(account1) || m_dtct == 2 ? "NULL" : account1;

                string corStr = Misc.IsStringEmpty(corr) ? "NULL" : corr;

                #endregion

                res = res1.Service.GetPpBoData(SmartClientSettings.ConnectionString,
                                                                      fSearchDate, corStr, corr1, account1, corr2, account2);

            }
            else
            {
                res = res1.Service.GetBoData(SmartClientSettings.ConnectionString,
                                                                      fSearchDate, linkBo);
            }
            if (!res.S)
            {
                ClientLogger.Error(
                    string.Format(
                        "Ошибка на сервисе при получении значений БО для линка {0} : {1}",
                        linkBo, res.L));
                return false;
            }
           
            DataSet ds = Misc.UnPackData<DataSet>(res.D as byte[]);

            if (ds.Tables[0].Rows.Count == 0)
            {
                ClientLogger.Error("Сервис не вернул ни единого значения БО. ");
                return false;
            }

            #endregion

            #region множественный OTR
            int mode = 0;
            if (m_function.Arguments.ContainsKey("mode"))
            {
                mode = int.Parse(m_function.Arguments["mode"].Value);
            }
            if(mode == 0 && ds.Tables[0].Rows.Count > 1)
            {
                MessageBox.Show("Для данной строки документа присутствует разбивка по БК. БО необходимо указывать для соответствующей строки разбивки.",
                    "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            #endregion

            // The two arrays map by position: returned LINK3 goes to the document's LINK_BO2, and
            // the other sixteen names are the same on both sides. A column missing from the result
            // is logged and skipped.
            string[] boFields = new[] { "LINK3", "NUM_BO", "dep", "div", "tgt", "exp", "item", "add_bk", "lcl", "cdep", "cdiv", "ctgt", "cexp", "citem", "cadd_bk", "clcl", "code" };
            string[] docFields = new[] { "LINK_BO2", "NUM_BO", "dep", "div", "tgt", "exp", "item", "add_bk", "lcl", "cdep", "cdiv", "ctgt", "cexp", "citem", "cadd_bk", "clcl", "code" };

            IDataCoordinates dataCoord = coord.SmartCopy(coord.Alias, coord.Field);
            var dr = ds.Tables[0].Rows[0];

            for (int i = 0; i < boFields.Length; i++)
            {
                string bof = boFields[i];
                dataCoord.Field = docFields[i];
                if (dr.Table.Columns.IndexOf(bof) < 0)
                {
                    ClientLogger.Error(string.Format("Выборка не содержит колонку {0}", bof));
                    continue;
                }
                m_document.SetValue(dataCoord, dr[bof]);
            }

            if (!IsPP())
            {
                return true;
            }


            ServerQueryResult res2 =
                res1.Service.NastrCheckPostBo(SmartClientSettings.ConnectionString);
            if (!res2.S)
            {
                ClientLogger.Error(
                    string.Format(
                        "Ошибка на сервисе, при загрузке значения настройки NASTR_CHECK_POST_BO. {0}",
                        res2.L));
                return false;
            }
            bool nastrPost = (bool)res2.D;

            if (!nastrPost)
            {
                return true;
            }

            // If the selected ACCOUNT3 or CORR3 is empty, POST_INN, POST_ACC and POST_NAME from
            // the result fill CCORR2, XCACCOUNT2 and CORR2_N. Otherwise the receiver details are
            // looked up in a correspondent-account dictionary.
            string acc = dict.Values[1];
            string postCorr = dict.Values[2];

            if (Misc.IsStringEmpty(acc) || Misc.IsStringEmpty(postCorr))
            {
                
                //Значения полей банка из договора
                string[] controlFields = new[] {"POST_INN", "POST_ACC", "POST_NAME"};

                //Поля реквизитов банка из документа
                string[][] sendAli = m_document.GetCallAliases("1.CCORR2, 1.XCACCOUNT2, 1.CORR2_N");

                //Заполняем поля
                for (int i = 0; i < sendAli.Length; i++)
                {
                    if(dr.Table.Columns.IndexOf(controlFields[i]) < 0)
                    {
                        ClientLogger.Error(string.Format("Выборка не содержит колонку {0}", controlFields[i]));
                        continue;
                    }

                    IDataCoordinates cc = coord.SmartCopy(sendAli[i][0], sendAli[i][1]);
                    m_document.SetValue(cc, dr[controlFields[i]]);
                }
            }
            else
            {
                // The dictionary is downloaded fresh and filtered on the chosen account and
                // correspondent. Prepare resolves it silently, and the eleven dictionary fields
                // then go by position into the eleven receiver fields. If Prepare fails, the
                // fields stay unchanged, but the macro still returns true.
                Dictionary dict1 = Dictionary.PrepareDictionary("DICTIONARY_ACCOUNT_CORR_OFK", "");

                ObjectManager om = ObjectManager.PrepareManager(dict1);
                if(om == null)
                    return false;

                dict1.CallParams.DictionaryFields = "CACCOUNT,ACCOUNT,corr_name,corr,caccext,cbank,bank_name,ks,ccorr,cppu,CSUMKIND";
                dict1.CallParams.ColumnsFields = "1.CACCOUNT2, 1.ACCOUNT2, 1.CORR2_N, 1.CORR2, 1.XCACCOUNT2, 1.BIC2, 1.BANK_N2, 1.KS2, 1.CCORR2, 1.CPP2,1.CSUMKIND2";
                
                om.ForceDownload = true;
                om.LoadWithProgress();

                dict1.CallParams.ConditionClient = new ParamRecord("", string.Format("ACCOUNT = {0} and CORR ={1}",acc,postCorr), "");
                dict1.Filtered = true;
                if (dict1.Prepare())
                {
                    string[][] colFields = m_document.GetCallAliases(dict1.CallParams.ColumnsFields);
                    for (int i = 0; i < colFields.Length; i++)
                    {
                        IDataCoordinates c = coord.SmartCopy(colFields[i][0], colFields[i][1]);
                        m_document.SetValue(c, dict1.Values[i]);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// setdsvalueex: all five arguments are required. The current row of the caller's alias is
        /// sent to the server as a one-row temp table named "#" plus the alias, built from the
        /// schema's create script. The service mode runs with two parameters read from aliases, and
        /// empty values become "NULL". The first returned row fills the caller's alias, with each
        /// cColFields field taking the cDictFields column at the same position.
        /// </summary>
        private bool SetDsValueEx(IDataCoordinates coord)
        {
            #region Параметры вызова

            string[] cParamObj = new[]{"cMode", "cParam1", "cParam2", "cColFields", "cDictFields"};
            foreach(var p in cParamObj)
            {
                if(!m_function.Arguments.ContainsKey(p))
                {
                    ClientLogger.Error(string.Format("В SetDsValueEx не найден обязательный параметр {0}", p));
                    return false;
                }
            }

            string cMode = m_function.Arguments["cMode"].Value;
            string cParam1 = m_function.Arguments["cParam1"].Value;
            string cParam2 = m_function.Arguments["cParam2"].Value;
            string cColFields = m_function.Arguments["cColFields"].Value;
            string cDictFields = m_function.Arguments["cDictFields"].Value;

            object p1 = null;
            if (!Misc.IsStringEmpty(cParam1))
            {
                string[][] ali = m_document.GetCallAliases(cParam1);
                IDataCoordinates c = coord.SmartCopy(ali[0][0], ali[0][1]);
                p1 = m_document.GetValue(c);
                
            }
            if (Misc.IsStringEmpty(p1))
                p1 = "NULL";
            object p2 = null;
            if (!Misc.IsStringEmpty(cParam2))
            {
                string[][] ali = m_document.GetCallAliases(cParam2);
                IDataCoordinates c = coord.SmartCopy(ali[0][0], ali[0][1]);
                p2 = m_document.GetValue(c);
            }
            if (Misc.IsStringEmpty(p2))
                p2 = "NULL";
            #endregion

            #region Инициализируем запрос

            //Т.к. это всегда документы создаем временную таблицу, в которую
            //Вливаем данные документа, а на сервере исполняем процедуру, которая
            //Процедурой возвращаются данные для таблицы

            string tempTable = string.Format("#{0}",coord.Alias);

            //Часть запроса по созданию, инициализации и заполнению временной таблицы на сервере
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("if object_id('tempdb..{0}') is not null drop table {0} " +
                "if object_id('tempdb..{0}') is not null drop table {0} \r\n",tempTable);
            //Создание
            sb.Append(m_document.Schema.TableSchemas[coord.Alias].SqlScriptCreate);

            //Заполнение
            string[] sourceCols = m_document.GetColumnsNames(coord.Alias);
            // Every column is copied: strings are quoted with doubled quotes, DateTime values go
            // through ConvertDBDate, and empty values become NULL.
            sb.AppendFormat("\r\n INSERT {0} ([{1}]) values (", tempTable, string.Join("],[", sourceCols));
            //Добавлем значения полей из документа и ссылки
            foreach (string s in sourceCols)
            {
                IDataCoordinates c = coord.SmartCopy(coord.Alias, s);
                object val = m_document.GetValue(c);
                if (val is string)
                    val = string.Format("'{0}'", ((string)val).Replace("'", "''"));
                if (val is DateTime)
                    val = DateTimeConverter.ConvertDBDate((DateTime)val);

                if (Misc.IsStringEmpty(val))
                    val = "NULL";

                sb.AppendFormat("{0},", val);
            }
            #endregion

            #region Вызываме сервисную функцию
            
            // The trailing comma is cut off and the closing parenthesis added. For example,
            // columns A and B holding 1 and x give "INSERT #T ([A],[B]) values (1,'x')".
            DataSet ds = ExecuteServiceDocModes(string.Format("{0})", sb.ToString().Substring(0, sb.Length-1)), 
                m_document, cMode, p1, p2);

            if (ds == null)
            {
                ClientLogger.Error("Ошибка получения данных SetDsValueEx");
                return false;
            }

            if(ds.Tables[0].Rows.Count == 0)
            {
                ClientLogger.Error("Ошибка получения данных SetDsValueEx. Запрос не вернул ни одного значения.");
                return false;
            }
            #endregion

            #region Заполняем поля документа

            string[] dictFields = cDictFields.Split(new[] { ',' });
            string[] colFields = cColFields.Split(new[] { ',' });

            // The lists are compared only after the service call. A count mismatch then gives
            // false without writing anything.
            if(dictFields.Length != colFields.Length)
            {
                ClientLogger.Error("Ошибка SetDsValueEx - число источников не равно числу приемников.");
                return false;
            }
            DataRow dr = ds.Tables[0].Rows[0];
            for (int i = 0; i < dictFields.Length; i++)
            {
                string dictField = dictFields[i].Trim();
                if(dr.Table.Columns.IndexOf(dictField) < 0)
                {
                    ClientLogger.Error(string.Format("Колонка {0} не найдена в полученных результатах.", dictField));
                    continue;
                }
                    

                IDataCoordinates c = coord.SmartCopy(coord.Alias, colFields[i].Trim());
                m_document.SetValue(c, dr[dictField]);
            }

            #endregion

            return true;
        }

        /// <summary>
        /// date_vd_change: the service returns an int array. If element 0 is not 1, the macro does
        /// nothing. If it is 1, element 1 is stored as the day shift, and a handler is registered
        /// on the "1.date" column so date_max follows every later date change. Service errors and
        /// exceptions give false.
        /// </summary>
        private bool Date_Vd_Change()
        {
            #region Получаем сдвиг дат

            try
            {
                ServerGetResult res1 = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (!res1.S)
                    return false;

                ServerQueryResult res = res1.Service.Date_Vd_Change(SmartClientSettings.ConnectionString);
                if (!res.S)
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе, при получении сдвига дат : {0}", res.L));
                    return false;
                }

                int[] vals = (int[]) res.D;
                if(vals[0] != 1)
                    return true;
                
                m_dateShift = vals[1];
                #endregion

                #region Инициализируем колбэк для завершения документа

                var coordArr = m_document.GetCallAliases("1.date");
                m_document.ColumnChangedHandler.AddColumnHandler(coordArr[0][0], coordArr[0][1],
                                                               Date_Vd_Change_Handler);
                #endregion
                return true;
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при получении сдвига дат. ", ex);
                return false;
            }
        }

        /// <summary>
        /// Sets "1.date_max" to the document date plus m_dateShift days. The date is used as stored
        /// when it is a DateTime; otherwise its text is parsed with TryParseDate. For example, a
        /// shift of 5 gives a maximum five days after the document date, and a negative shift gives
        /// an earlier one. An empty or unparsable date is logged and gives false.
        /// </summary>
        private bool Date_Vd_Change_Handler(IDataCoordinates coord, object value)
        {
            #region Получаем дату документа
            var curAliases = m_document.GetCallAliases("1.date");
            object dateObj =
                m_document.GetValue(new DataCoordinates(curAliases[0][0], curAliases[0][1]));

            if (Misc.IsStringEmpty(dateObj))
            {
                ClientLogger.Error("Не удалось получить дату документа.");
                return false;
            }
            DateTime d;
            if (dateObj is DateTime)
                d = (DateTime)dateObj;
            else if (!CommonUtils.TryParseDate(dateObj.ToString(), out d))
            {
                ClientLogger.Error("Не удалось преобразовать дату документа из строки.");
                return false;
            }
            #endregion

            #region Задаем максимальзую дату документа
            curAliases = m_document.GetCallAliases("1.date_max");
            d = d.AddDays(m_dateShift);

            if (!m_document.SetValue(new DataCoordinates(curAliases[0][0], curAliases[0][1]), d))
            {
                ClientLogger.Error("Не удалось задать максимальную дату документа.");
                return false;
            }
            #endregion

            return true;
        }

        /// <summary>
        /// getdictsv: a server dictionary lookup. DictObject, DictFields and DocFields override the
        /// code and field lists from the standard arguments. The rows come from the batch built by
        /// PrepareGetDictSVQuery, and chosen values are written back by position.
        /// </summary>
        private bool GetDictSV(IDataCoordinates coord)
        {
            #region Подготовка аргументов вызова
            ClientLogger.Debug("Вызываем макрос GetDictSV.");
            var arg = PrepareGetDictArgs(null); //Код справочника, поля справочника и поля документа

            if (m_function.Arguments.ContainsKey("DictObject"))
            {
                arg.DictionaryCode = m_function.Arguments["DictObject"].Value;
            }
            if (m_function.Arguments.ContainsKey("DictFields"))
            {
                arg.DictionaryFields = m_function.Arguments["DictFields"].Value;
            }
            if (m_function.Arguments.ContainsKey("DocFields"))
            {
                arg.ColumnsFields = m_function.Arguments["DocFields"].Value;
            }
            arg.ForceServer = true;
             var param = new ExtendedDictCallParams(arg);
            param.DictionaryFillQuery = PrepareGetDictSVQuery(param);
            #endregion

            return CallDict(coord, param, null, null);
        }


        /// <summary>
        /// Builds a batch that stores named parameters in SYS_VALUES under a fresh GUID, runs LIST
        /// for the dictionary and document codes, and then deletes those parameter rows. ParamNames
        /// and ParamValues are split on commas and must have equal counts; otherwise an empty
        /// string is returned. A ParamValues text containing "{" is taken from Rel instead.
        /// </summary>
        private string PrepareGetDictSVQuery(DictionaryCallParametres arg)
        {
            string paramNames = "";//Список имен параметров
            string paramValues = "";//Список значений параметров
            if (m_function.Arguments.ContainsKey("ParamNames"))
            {
                paramNames = m_function.Arguments["ParamNames"].Value;
            }
            if (m_function.Arguments.ContainsKey("ParamValues"))
            {
                paramValues = m_function.Arguments["ParamValues"].Value;
                if (paramValues.Contains("{"))
                {
                    paramValues = m_function.Arguments["ParamValues"].Rel;
                }
            }
            if(Misc.IsStringEmpty(paramNames) || Misc.IsStringEmpty(paramValues))
                return "";
            string[] objParamNames = paramNames.Split(new[] {','});
            string[] objParamValues = paramValues.Split(new[] { ',' });

            if(objParamNames.Length != objParamValues.Length)
            {
                ClientLogger.Error("Ошибка макроса GetDictSV. Число полей источников не совпадает с числом полей примеников.");
                return "";
            }

            #region Готовим запрос на заполнение временной таблицы

            //Идентификатор запроса
            string linkMark = Guid.NewGuid().ToString();

            //Запрос для заполнения sys_value
            StringBuilder query = new StringBuilder("");
            for (int i = 0; i < objParamNames.Length; i++)
            {
                object paramValueObj;
                // A value starting with a quote is a literal, and the surrounding quotes and
                // backslashes are trimmed off. Anything else is read from the field its alias
                // names. For example, ParamNames "A,B" with ParamValues "'X',1.CODE" stores A as X
                // and B as the document's code.
                if(objParamValues[i].StartsWith("'") || objParamValues[i].StartsWith("'") || objParamValues[i].StartsWith("\\'"))
                {
                    paramValueObj = objParamValues[i].Trim(new[] {'\'', '\\'});
                }
                else
                {
                    //Получаем значение из документа
                    string[][] als = m_document.GetCallAliases(objParamValues[i]);

                    paramValueObj = m_document.GetValue(new DataCoordinates(als[0][0], als[0][1]));
                }

                // An int value goes into the int column unquoted. Everything else goes into the
                // varchar column as a quoted literal, or NULL when empty.
                if(paramValueObj is int)
                {
                    query.AppendFormat("insert dbo.SYS_VALUES (rid,code,int) select '{0}','{1}', {2}\r\n",
                        linkMark, objParamNames[i], paramValueObj);
                }
                else
                {
                    paramValueObj = Misc.IsStringEmpty(paramValueObj) ? "NULL" : string.Format("'{0}'", paramValueObj.ToString().Replace("'", "''"));
                    query.AppendFormat("insert dbo.SYS_VALUES (rid,code,varchar) select '{0}','{1}', {2}\r\n",
                        linkMark, objParamNames[i], paramValueObj);
                }
            }
            //Сам вызов. Добавляем в sys_value параметр объекта документа, чтобы получить таблицу
            query.AppendFormat("exec dbo.LIST @PRID='{0}', @cObjCode='{1}',@cDocCode='{2}'\r\n", linkMark, arg.DictionaryCode, 
                m_document.Schema.ObjectCode);
            //Очищаем временные параметры
            query.AppendFormat("exec dbo.SYS_VALUES_DELETE @RID='{0}'", linkMark);

            #endregion

            return query.ToString();
        }

        private bool SelectStateAccount(IDataCoordinates coord)
        {
            return SelectBoStateAccountDict(coord, "DOCUMENTS_ACCSTATE");
        }

        /// <summary>
        /// Shared by selectstateaccount and selectboaccount, which differ only in the mode code
        /// passed to DICT_STATE_LIST. The list is a multi-select server query. It reuses the filter
        /// init and selected handlers, so the owner table is rebuilt from the selection. An empty
        /// link or "-1" is sent as NULL.
        /// </summary>
        private bool SelectBoStateAccountDict(IDataCoordinates coord, string mode)
        {
            var arg = PrepareGetDictArgs(null);
            arg.MultiSelect = true;
            arg.ForceServer = true;

            string link = m_document.Link;
            if (Misc.IsStringEmpty(link) || link.Equals("-1")) 
                link = "NULL";

            ExtendedDictCallParams param = new ExtendedDictCallParams(arg)
                                               {
                                                   DictionaryFillQuery = string.Format
                                                       (" execute [dbo].[DICT_STATE_LIST] @modeLink  = {0}, @modeCode = '{1}'", 
                                                           link, mode)
                                               };

            

            return CallDict(coord, param, InitOtborHandler, OtborSelectedHandler);
        }

        private bool SelectBoAccount(IDataCoordinates coord)
        {
            return SelectBoStateAccountDict(coord, "DOCUMENTS_EXEC_BO");
        }

        /// <summary>
        /// bo98n_tabdisable: when there is no calling coordinate, the value is read from
        /// "2.doc_type". "0" disables the DOCUMENTS_98N_EDIT_04 control and "1" enables it. Other
        /// values are logged but still return true, and an empty value returns false.
        /// </summary>
        private bool BO98n_TabDisable(IDataCoordinates coord, object value)
        {
            if (coord == null || coord.IsEmpty())
            {
                var alias = m_document.GetCallAliases("2.doc_type");
                value = m_document.GetValue(new DataCoordinates(alias[0][0], alias[0][1]));
            }

            if (Misc.IsStringEmpty(value))
                return false;

            switch (value.ToString())
            {
                case "0":
                    m_document.SendMessage(GUISubMessage.SetEnabled, new GUISubMessageArg("DOCUMENTS_98N_EDIT_04", false));
                    break;
                case "1":
                    m_document.SendMessage(GUISubMessage.SetEnabled, new GUISubMessageArg("DOCUMENTS_98N_EDIT_04", true));
                    break;
                default:
                    ClientLogger.Error(string.Format("BO98n_TabDisable неверное значение = {0}",value));
                    break;
            }

            return true;
        }

        private bool DisableControlsByValues()
        {
            #region Параметры вызова

            // All four arguments must be present, or false is returned before any control is
            // touched.
            string[] cParamObj = new[] { "disableValues", "ctrlIDs", "clearMode", "ctrlName" };

            foreach (string p in cParamObj)
            {
                if (!m_function.Arguments.ContainsKey(p))
                {
                    ClientLogger.Error(string.Format("В SetDsValueEx не найден обязательный параметр {0}", p));
                    return false;
                }
            }
            string cDisableValues = m_function.Arguments["disableValues"].Value;
            string cCtrlIds = m_function.Arguments["ctrlIDs"].Value; //идентификаторы контролов через , 
            string cCtrlName = m_function.Arguments["ctrlName"].Value;  //Имя контрола управляющего

            return DisableControlsByValues(m_document, cCtrlName, cDisableValues, cCtrlIds);

            #endregion

        }

        /// <summary>
        /// Reads the text of the controlling field and disables every control in ctrlIDsValue when
        /// it equals one of the comma-separated disable values. The comparison ignores case, but
        /// the parts are not trimmed. If it matches none, every control is enabled. For example,
        /// disable values "0,3" with a field text of "3" disable all listed controls.
        /// </summary>
        public static bool DisableControlsByValues(IDocument doc, string ctrlNameValue, string disableValuesValue, string ctrlIDsValue)
        {

            var alias = doc.GetCallAliases(ctrlNameValue);
            string controlValue = doc.GetText(new DataCoordinates(alias[0][0], alias[0][1]));

            bool enableControl = true;
            string[] cDisableValues = disableValuesValue.Split(new[] { ',' });

            foreach (var cdValue in cDisableValues)
            {
                if (cdValue.Equals(controlValue, StringComparison.InvariantCultureIgnoreCase))
                {
                    enableControl = false;
                    break;
                }
            }

            string[] cCtrlIds = ctrlIDsValue.Split(new[] { ',' });
            foreach (string ctrl in cCtrlIds)
            {
                doc.SendMessage(GUISubMessage.SetEnabled, new GUISubMessageArg(ctrl, enableControl));
            }

            return true;
        }

        /// <summary>
        /// ValidUserPrompt запрос у пользователя возможность изменить режим ввода данных
        /// </summary>
        private bool ValidUserPrompt(IDataCoordinates coord, object value)
        {
            // Goes through Valid like the plain valid macro; the prompting branch in CallDict
            // recognises this macro by its function name.
            return Valid(coord, value);
        }

        /// <summary>
        /// binddssv: dsNum, cMode, ParamNames and ParamValues are required. The parameters are
        /// collected as name and SQL-literal pairs. The service's BindDSSV runs with the document
        /// link and object code. The returned DataSet replaces the table resolved from dsNum, with
        /// no refresh condition. Service errors and exceptions give false.
        /// </summary>
        private bool BindDSSV(IDataCoordinates curCoord)
        {
            try
            {
                #region Параметры вызова

                if (!m_function.Arguments.ContainsKey("dsNum") || !m_function.Arguments.ContainsKey("cMode") ||
                    !m_function.Arguments.ContainsKey("ParamNames") || !m_function.Arguments.ContainsKey("ParamValues"))
                {
                    return false;
                }

                string ds = m_document.Schema.ResolveAlias(m_function.Arguments["dsNum"].Value);
                string mode = m_function.Arguments["cMode"].Value;
                string paramNames = m_function.Arguments["ParamNames"].Value;
                string paramValues = m_function.Arguments["ParamValues"].Value;

                object[][] paramArr = BindDSSVDataHarvester(curCoord, paramNames, paramValues);
                if (paramArr == null)
                    return false;

                ServerGetResult sres = ServiceWrapper.GetService(SmartClientSettings.ConnectionString);
                if (!sres.S)
                    return false;

                ServerQueryResult qres = sres.Service.BindDSSV(SmartClientSettings.ConnectionString, m_document.Link, 
                    m_document.Schema.ObjectCode, mode, paramArr);

                if(!qres.S)
                {
                    ClientLogger.Error(string.Format("Ошибка на сервисе BindDSSV [{0}][{1}]. {2}", 
                        m_document.Schema.ObjectCode, mode, qres.L));
                    return false;
                }

                DataSet data = Misc.UnPackData<DataSet>(qres.D as byte[]);
                m_document.SmartReplace(ds, data, "");
                return true;
                #endregion
            }
            catch(Exception ex)
            {
                ClientLogger.Error("Ошибка функции BindDSSV. ", ex);
                return false;
            }
        }

        /// <summary>
        /// Returns one {name, value} pair per ParamNames entry. The matching ParamValues alias is
        /// read from the document; a single-part alias is read in the caller's alias. Empty values
        /// become "NULL", strings are quoted with doubled quotes and DateTime values are formatted
        /// and quoted; other types are passed as they are. For example, names "A,B" with values
        /// "CODE,1.DATE" give A as the quoted code and B as the quoted date. The counts must match,
        /// or null is returned.
        /// </summary>
        private object[][] BindDSSVDataHarvester(IDataCoordinates coord,string paramNames, string paramValues)
        {
            if (Misc.IsStringEmpty(paramNames) || Misc.IsStringEmpty(paramValues))
            {
                ClientLogger.Error(string.Format("Не удалось получить параметры вызова BindDSSV [{0}] [{1}]", paramNames, paramValues));
                return null;
            }

            string[] pn = paramNames.Split(new[] {','});

            //Загружаем параметры
            var avals = m_document.GetCallAliases(paramValues);

            if(pn.Length != avals.Length)
            {
                ClientLogger.Error(string.Format("Некорректные параметры вызова BindDSSV. Число источников не совпадает с числмо приемников [{0}] [{1}]", paramNames, paramValues));
                return null;
            }

            List<object[]> fres = new List<object[]>();

            for (int i = 0; i < pn.Length; i++)
            {
                DataCoordinates c = avals[i].Length == 1 ? new DataCoordinates(coord.Alias, avals[i][0]) :
                                                         new DataCoordinates(avals[i][0], avals[i][1]);

                object val = m_document.GetValue(c);

                if (Misc.IsStringEmpty(val))
                    val = "NULL";
                else
                {
                    if(val is string)
                        val = string.Format("'{0}'", ((string)val).Replace("'", "''"));
                    if(val is DateTime)
                        val = string.Format("'{0}'", DateTimeConverter.ConvertDBDate((DateTime)val));
                }

                fres.Add(new[] {pn[i], val});
            }

            return fres.ToArray();
        }

        /// <summary>
        /// br_changetitle: the first run on this object registers ChangeTitle as the change handler
        /// of the cSource field, so later date changes retitle the columns. Every run also retitles
        /// them immediately.
        /// </summary>
        private bool BR_ChangeTitle()
        {
            string[][] sa = m_document.GetCallAliases(m_function.Arguments["cSource"].Value);

            if (!m_binded)
            {
                m_document.ColumnChangedHandler.AddColumnHandler(sa[0][0], sa[0][1], BR_ChangeTitleHandler);
                m_binded = true;
            }
            return ChangeTitle(new DataCoordinates(sa[0][0], sa[0][1]));
        }

        /// <summary>
        /// Reads a date from the field, either as a DateTime or as parsed text, and gives the first
        /// three columns in cCols the titles for years Y, Y+1 and Y+2. cCols is read from Rel when
        /// its Value contains "{". Fewer than three columns, or a date that cannot be read, is
        /// logged and gives false.
        /// </summary>
        private bool ChangeTitle(IDataCoordinates coordinates)
        {
            object value = m_document.GetValue(coordinates);
            DateTime date;
            if (value is DateTime) date = (DateTime)value;
            else if (value == null || !CommonUtils.TryParseDate(value.ToString(), out date))
            {
                ClientLogger.Error("Не удалось преобразовать дату для BR_ChangeTitle");
                return false;
            }

            string cCols = m_function.Arguments["cCols"].Value;
            if (cCols.Contains("{"))
                cCols = m_function.Arguments["cCols"].Rel;

            string[] cc = cCols.Split(new[] {','});
            if (cc.Length < 3)
            {
                ClientLogger.Error(string.Format("Некорректно число аргументов макроса BR_ChangeTitle [{0}]",
                    cc));
                return false;
            }
            

            for(int i=0; i < 3; i++)
                m_document.SendMessage(GUISubMessage.SetTitle, new GUISubMessageArg(cc[i], 
                    string.Format("Сумма {0} года", date.Year+i)));

            return true;
        }

        private bool BR_ChangeTitleHandler(IDataCoordinates coordinates, object value)
        {
            return ChangeTitle(coordinates);
        }

        /// <summary>
        /// SetMultiGrid: строки многострочной таблицы, в которых значение поля ctrlName входит в disableValues,
        /// закрываются для редактирования в гриде ctrlIDs, остальные открываются
        /// </summary>
        private bool SelMultiGrid()
        {
            // All three arguments are required. Every row of the ctrlName alias is checked, and
            // the SetRowEditable message carries the row index and the editable flag. Disable
            // values are trimmed before the case-insensitive comparison.
            foreach (string p in new[] { "disableValues", "ctrlIDs", "ctrlName" })
            {
                if (!m_function.Arguments.ContainsKey(p))
                {
                    ClientLogger.Error(string.Format("В SetMultiGrid не найден обязательный параметр {0}", p));
                    return false;
                }
            }
            string[][] alias = m_document.GetCallAliases(m_function.Arguments["ctrlName"].Value);
            string[] disableValues = m_function.Arguments["disableValues"].Value.Split(new[] { ',' });
            string grid = m_function.Arguments["ctrlIDs"].Value;

            for (int i = 0, count = m_document.GetRowCount(alias[0][0]); i < count; i++)
            {
                string rowValue = m_document.GetText(new MultiRowCoord(alias[0][0], alias[0][1], i));
                bool editable = true;
                foreach (string disableValue in disableValues)
                {
                    if (disableValue.Trim().Equals(rowValue, StringComparison.InvariantCultureIgnoreCase))
                    {
                        editable = false;
                        break;
                    }
                }
                m_document.SendMessage(GUISubMessage.SetRowEditable, new GUISubMessageArg(grid, new object[] { i, editable }));
            }
            return true;
        }

        /// <summary>
        /// AddRowMG: добавляет строку в многострочную таблицу dsNum
        /// </summary>
        private bool AddRowMG()
        {
            // dsNum is passed through ResolveAlias. The result of AddRow becomes the macro result.
            if (!m_function.Arguments.ContainsKey("dsNum"))
            {
                ClientLogger.Error("В AddRowMG не найден обязательный параметр dsNum");
                return false;
            }
            string alias = m_document.Schema.ResolveAlias(m_function.Arguments["dsNum"].Value);
            return m_document.AddRow(new DataCoordinates(alias, ""));
        }

        /// <summary>
        /// RemoveRowMG: удаляет активную строку многострочной таблицы dsNum
        /// </summary>
        private bool RemoveRowMG()
        {
            // The row to delete is the table's active row from GetActiveNum. A negative index,
            // meaning no active row, returns false without deleting anything.
            if (!m_function.Arguments.ContainsKey("dsNum"))
            {
                ClientLogger.Error("В RemoveRowMG не найден обязательный параметр dsNum");
                return false;
            }
            string alias = m_document.Schema.ResolveAlias(m_function.Arguments["dsNum"].Value);
            int row = m_document.GetActiveNum(alias);
            if (row < 0)
                return false;
            return m_document.DeleteRow(new MultiRowCoord(alias, "", row));
        }

        /// <summary>
        /// Public entry for callers that need the dictionary itself. It builds the standard
        /// parameters without a search value and loads the dictionary without showing it. It
        /// returns null when the code is empty or loading fails.
        /// </summary>
        public IDictionary GetDictionary(IDataCoordinates coord)
        {
            var arg = PrepareGetDictArgs(null);

            var dict = PrepareDictionary(coord, arg);
            if (dict == null)
            {
                ClientLogger.Error("Не удалось подготовить справочник");
                return null;
            }
            return dict;
        }

        #region Методы - делегаты
        /// <summary>
        /// Signature of GetAdditData, so PrepareKbkQuery can run it through BeginInvoke and
        /// EndInvoke while the wait form is shown.
        /// </summary>
        private delegate global::PelneNo.Services.ServerResult AsyncGetKbkQueryDataCaller(string accRec);
        /// <summary>
        /// Runs after the dictionary is prepared and before Prepare or Show, so it can change the
        /// call parameters or the selected links.
        /// </summary>
        private delegate void DictionaryInitHandler(IDataCoordinates coord, IDictionary dict, DictionaryCallParametres arg);
        /// <summary>
        /// Replaces InsertSelectedValues when given; its return value becomes the result of
        /// CallDict.
        /// </summary>
        private delegate bool SelectedProcessHandler(IDataCoordinates coord, IDictionary dict, DictionaryCallParametres arg);
        /// <summary>
        /// Lets the background callback close the wait form through Control.Invoke when it runs off
        /// the UI thread.
        /// </summary>
        private delegate void FormCloseDelegate();
        #endregion
    }
}
