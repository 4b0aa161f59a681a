/*
 * Evaluates a small formula that fills one result control from other document controls. The
 * constructor splits the formula string into ordered pieces: quoted literals, and parameters bound
 * either to a control found among the result control's DocumentControls or to a grid lookup by
 * field and alias. The Changed event of every bound control, and of the result control itself,
 * calls Evaluate, which subclasses override to combine the piece values read through
 * EvaluateParameter. m_formula keeps the order of pieces, m_cachedExpressions holds the parsed
 * form of each non-literal piece, and m_cachedControls holds the control bound to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Classes
{
    public class AutoCalculationBase
    {
        protected Document m_document;
        protected readonly ControlTemplate m_control;

        public ControlTemplate Control
        {
            get { return m_control; }
        }

        public string LastCalculated
        {
            get { return m_lastCalculated; }
        }

        /// <summary>
        /// Separator chosen in ParseCalculationString: "+", "*" or empty.
        /// </summary>
        protected string m_operation = "";
        protected readonly string m_calculationString = "";
        /// <summary>
        /// Maps each non-literal formula piece to {type, field or argument, alias or second
        /// argument}. Literal pieces are absent, which is how IsConstant tells them apart.
        /// </summary>
        protected Dictionary<string, string[]> m_cachedExpressions = new Dictionary<string, string[]>();
        /// <summary>
        /// Maps a formula piece to the control whose Changed event it subscribed to. Pieces without
        /// an entry are read from a grid instead.
        /// </summary>
        protected Dictionary<string, ControlTemplate> m_cachedControls = new Dictionary<string, ControlTemplate>();
        /// <summary>
        /// Every piece in formula order, with literals already stripped of their quotes.
        /// </summary>
        protected List<string> m_formula = new List<string>();
        protected string m_lastCalculated = "";

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="doc">Ссылка на текущий текущий экземпляр документа</param>
        /// <param name="control">Результирующий контрол для вставки вычислений</param>
        /// <param name="calculationString"></param>
        public AutoCalculationBase(Document doc, ControlTemplate control, string calculationString)
        {
            if (Misc.IsStringEmpty(calculationString))
                throw new ArgumentNullException("calculationString", "Передана не инициализированная строка автовычислений");
            
            m_document = doc;
            m_control = control;
            // Subscribing the result control means a manual edit to it triggers a recalculation
            // that overwrites the edit. The re-entry guard in ResultFieldChangedHandler keeps that
            // from looping.
            m_control.Changed += ResultFieldChangedHandler;
            m_calculationString = calculationString;
            // Parsing runs last because ParseEvaluationParametr reads m_control and subscribes
            // handlers to the controls it finds.
            ParseCalculationString();
        }

        /// <summary>
        /// Разбор строки вычислений. Заполняет m_formula и m_cachedExpressions.
        /// </summary>
        protected virtual void ParseCalculationString()
        {
            if (m_calculationString.Contains("*"))
                m_operation = "*";
            // This check runs after the "*" check, so a string containing both operators splits
            // only on "+". With neither operator the separator array is empty and Split breaks on
            // whitespace.
            if (m_calculationString.Contains("+"))
                m_operation = "+";

            string[] parameters = m_calculationString.Split(m_operation.ToCharArray());
            foreach (string param in parameters)
            {
                // A piece wrapped in single quotes is a literal. For example, "'No ' + num" yields
                // "No " and the parameter "num"; the inner space is kept because the outer Trim
                // runs before the quotes are removed.
                if(param.Trim().StartsWith("'") && param.Trim().EndsWith("'"))
                    m_formula.Add(param.Trim().Trim('\''));
                else
                {
                    string key = param.Trim();
                    // Empty pieces, such as the one left by a trailing operator, are dropped.
                    if (Misc.IsStringEmpty(key))
                        continue;
                    m_formula.Add(key);
                    // Dictionary.Add throws on a repeated key, so the same parameter appearing
                    // twice in one formula makes the constructor fail.
                    m_cachedExpressions.Add(key, ParseEvaluationParametr(key));
                }
            }
        }

        /// <summary>
        /// Разбор параметра
        /// </summary>
        /// <param name="parametr"></param>
        /// <returns></returns>
        protected string[] ParseEvaluationParametr(string parametr)
        {
            if (Misc.IsStringEmpty(parametr))
                return null;

            // Matches type(args), for example "gridcolumn('Sum', 'grid1')". Anything else is
            // treated as a plain field name of type "gridrow".
            Regex reg = new Regex(@"^(\w+)\((.*)\)$");
            string[] ret;
            if (reg.IsMatch(parametr))
            {
                Match match = reg.Match(parametr);
                string type = match.Groups[1].Value.ToString().ToLower();
                // The appended comma guarantees at least two elements, so "column(Amount)" gives
                // {"Amount", ""} and args[1] always exists. Arguments past the second are ignored.
                string[] args = (match.Groups[2].Value + ",").Split(',');
                for (int i = 0; i < args.Length; i++)
                {
                    if (!Misc.IsStringEmpty(args[i]))
                        args[i] = args[i].Trim().Trim('\'');
                }
                ret = new string[] { type, args[0], args[1] };
            }
            else
            {
                ret = new string[] { "gridrow", parametr, "" };
            }
            //Поиск по alias.fieldname
            ControlTemplate cachedCtr = m_control.DocumentControls[ret[1]];
            if (cachedCtr != null)
            {
                m_cachedControls.Add(parametr, cachedCtr);
                ret[2] = cachedCtr.Alias;
                cachedCtr.Changed += ControlChangedHandler;
                return ret;
            }

            // Otherwise the first control is bound whose FieldData equals the field name, ignoring
            // case, and whose alias matches the given one; if no alias was given, any alias
            // matches.
            foreach (ControlTemplate field in m_control.DocumentControls)
            {
                if (field.FieldData.Equals(ret[1], StringComparison.InvariantCultureIgnoreCase))
                {
                    // For "column" parameters, grid-column controls are skipped so the match lands
                    // on another control with that field.
                    if(ret[0]=="column" && field is WGridColumn)
                        continue;

                    if (Misc.IsStringEmpty(ret[2]) || field.Alias.Equals(ret[2], StringComparison.InvariantCultureIgnoreCase))
                    {
                        m_cachedControls.Add(parametr, field);
                        ret[2] = field.Alias;
                        field.Changed += ControlChangedHandler;
                        break;
                    }
                }
            }
            // With no match, ret[2] keeps the given alias, possibly empty, and the piece is later
            // read through GetValueFromGrid.
            return ret;
        }

        protected bool IsConstant(string parameter)
        {
            // True for literal pieces and for any string that was not parsed as a parameter.
            return m_cachedExpressions == null || !m_cachedExpressions.ContainsKey(parameter);
        }

        protected string EvaluateParameter(string parameter)
        {
            if (IsConstant(parameter))
                return parameter;

            string[] expr = m_cachedExpressions[parameter];
            string value = "";

            // The lowercased type from the formula selects how the value is read. Unknown types
            // return their first argument as text, so "text(abc)" yields "abc".
            switch (expr[0])
            {
                case "column":
                case "gridrow":
                    // A bound control supplies its Text. Without one, the value comes from the
                    // grid, by field alone or by alias and field.
                    if (m_cachedControls.ContainsKey(parameter))
                    {
                        value = m_cachedControls[parameter].Text;
                    }
                    else if (Misc.IsStringEmpty(expr[2]))
                        value = m_control.DocumentControls.GetValueFromGrid(expr[1]);
                    else
                        value = m_control.DocumentControls.GetValueFromGrid(expr[2], expr[1]);
                    break;
                
                // Sums column expr[1] over all rows of a bound UltraGrid. Cells whose text does
                // not parse as a double under the current culture are skipped, so cell texts "10",
                // "" and "5" give "15". Without a bound grid the value stays empty.
                case "gridcolumn":
                    if (m_cachedControls.ContainsKey(parameter))
                    {
                        object o = m_cachedControls[parameter].ThisControl;
                        if (o is UltraGrid)
                        {
                            UltraGrid grid = o as UltraGrid;
                            try
                            {
                                double sum = 0;
                                foreach (UltraGridRow row in grid.Rows)
                                {
                                    double colValue;
                                    if (Double.TryParse(row.Cells[expr[1]].Text, out colValue))
                                    {
                                        sum += colValue;
                                    }
                                }
                                value = sum.ToString();
                            }
                            catch (Exception ex)
                            {
                                // On an exception, such as a missing column key, the error is
                                // logged and the empty value is returned.
                                ClientLogger.Error(string.Format("Ошибка вычисления суммы {0}", parameter),ex);
                            }
                        }
                    }
                    break;
                default:
                    value = expr[1];
                    break;
            }
            return value;
        }

        /// <summary>
        /// Выполняет вычисления на основе уже проинициализированных параметров.
        /// </summary>
        public virtual void Evaluate() { }

        /// <summary>
        /// Заглушка на случай попыток изменить целевой контрол, для обеспечения
        /// невозможности многократного конфликта с автовычислением результирующего контрола.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="args"></param>
        private bool m_resultEvaluating = false;
        private void ResultFieldChangedHandler(ControlTemplate control, ControlHandlerArgs args)
        {
            // Guards against re-entry: if Evaluate's write to the result control raises its
            // Changed event again, the nested call returns at once. ControlChangedHandler catches
            // Evaluate's exceptions, so the flag is reset after a failure too.
            if(m_resultEvaluating)
                return;

            m_resultEvaluating = true;
            ControlChangedHandler(control,args);
            m_resultEvaluating = false;
        }

        private void ControlChangedHandler(ControlTemplate control, ControlHandlerArgs args)
        {
            try
            {
                // Exceptions are logged and swallowed so a failing formula never escapes the
                // control's change event.
                Evaluate();
            }
            catch(Exception e)
            {
                PelneNo.ClientLogger.Error("Ошибка автовычисления параметров", e);
            }
        }

        /// <summary>
        /// Tells whether a DataColumn feeds one of this formula's parameters that is read from a
        /// grid rather than from a bound control.
        /// </summary>
        public bool Contains(System.Data.DataColumn column)
        {
            foreach (var key in m_cachedExpressions)
            {
                // Parameters bound to a control are read from that control, not from a table, so
                // they are skipped.
                if (m_cachedControls.ContainsKey(key.Key))
                    continue;

                string[] cachedExpression = key.Value;
                // Matches when the field equals the column name and no alias was given. It also
                // matches when the alias equals the column's table name, in which case any column
                // of that table counts.
                if ((cachedExpression[1].Equals(column.ColumnName, StringComparison.InvariantCultureIgnoreCase) && Misc.IsStringEmpty(cachedExpression[2])) || 
                    cachedExpression[2].Equals(column.Table.TableName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
