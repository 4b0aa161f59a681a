/*
 * Splits a calculation formula into operators, quoted constants and function or field references,
 * kept in source order in m_formula. For each referenced column that passes CheckCoord, it
 * registers a column-change handler with the document so that the subclass's Execute runs when
 * that column changes. Parsing happens inside the base constructor, so a subclass gets a filled
 * formula before its own constructor body runs. Field references are resolved through the
 * document's GetCallAliases and bound to this calculation's alias when no alias is given.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;


namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    #region Для анализа формул

    /// <summary>
    /// Formula piece holding one operator exactly as it appears in the sorted operator list.
    /// </summary>
    class CalcOperator : ICalcPart
    {
        // Название оператора
        public string Oper = "";

        public CalcOperator(string oper)
        {
            Oper = oper;
        }
    }

    /// <summary>
    /// Formula piece for a quoted constant; ParseParameter has already stripped the single quotes.
    /// </summary>
    class CalcConst : ICalcPart
    {
        // Значение константы
        public string ConstValue = "";

        public CalcConst(string val)
        {
            ConstValue = val;
        }
    }

    /// <summary>
    /// Formula piece for name(args) or a bare field; it parses in its constructor, and
    /// ParseParameter later overwrites WatchingFields and fills AliasesFields.
    /// </summary>
    class CalcFunction : ICalcPart
    {
        // Название функции
        public string FuncName { get; private set;}

        // Аргументы
        public string[] Arguments { get; private set; }

        // Поля за которыми следим <alias>.<fieldname>
        public string WatchingFields { get; set; }

        // Поля за которыми следим
        public string[][] AliasesFields { get; set; }

        // Сама функция
        private readonly string m_functionStr = "";

        public CalcFunction(string val)
        {
            FuncName = "";

            m_functionStr = val;
            ParseFunction();
            // Must follow ParseFunction because it rejoins the trimmed Arguments: for "sum( a ,
            // 'b')" the raw text " a , 'b'" becomes "a,b".
            InitFields();
        }

        // Анализ функции
        void ParseFunction()
        {
            // Matches a word name followed by parentheses around the whole rest; the greedy (.*)
            // runs to the last ')', so nested parentheses stay in the argument text.
            Regex funcMatcher = new Regex(@"^(\w+)\((.*)\)$");

            // Если функция
            if (funcMatcher.IsMatch(m_functionStr))
            {
                Match result    = funcMatcher.Match(m_functionStr);
                // The name is lower-cased, so "EvalPlan(x)" yields "evalplan", the same form as
                // the constants below.
                FuncName        = result.Groups[1].Value.ToLower();

                WatchingFields  = result.Groups[2].Value;
                // A plain split, so a comma inside a quoted argument also splits it.
                string[] args   = WatchingFields.Split(',');

                char[] charsToTrim = {'\''};

                for (int i = 0; i < args.Length; i++)
                {
                    if (!Misc.IsStringEmpty(args[i]))
                    {
                        args[i]     = args[i].Trim().Trim(charsToTrim);
                    }
                }

                Arguments       = args;
            }
            else
            {
                // Просто значение - сами найдем
                FuncName        = "gridrow";
                // Text that is not name(...), such as "amount", becomes a gridrow call whose only
                // argument and watched field is that text.
                WatchingFields  = m_functionStr;
                Arguments       = new string[] { m_functionStr };
            }
        }

        // Инициализация полей
        private void InitFields()
        {
            WatchingFields = String.Join(",", Arguments);
        }
    }

    #endregion // Для анализа формул
    /// <summary>
    /// Base for formula calculations bound to one alias and field; subclasses supply Execute, which
    /// the registered handler calls with validate false.
    /// </summary>
    abstract class AutoCalculationBase : IMacroOperation
    {
        #region Const

        /// <summary>
        /// Lower-case function names, the same form CalcFunction gives FuncName.
        /// </summary>
        internal const string    ROSPIS_FUNC        = "evalrospis";
        internal const string    PLAN_FUNC          = "evalplan";
        internal const string    LIMIT_FUNC         = "evallimit";

        #endregion // Const

        #region Private fields

        /// <summary>
        /// Parsed pieces in source order, filled once during construction.
        /// </summary>
        protected readonly List<ICalcPart>     m_formula = new List<ICalcPart>();
        protected readonly string               m_alias;
        protected readonly string               m_field;

        // Строка с формулой расчета
        protected readonly string m_calculationString;

        // Документ
        protected IDocBase m_document;

        // Операторы, допустимые в формуле
        protected string[] m_operators;

        #endregion // Private fields

        #region Constructor

        protected AutoCalculationBase(IDocBase doc, string alias, string field, 
            string calcString, string[] operators)
        {
            m_document              = doc;
            m_alias                 = alias;
            m_field                 = field;
            m_calculationString     = calcString;
            // The caller's array itself is stored, so the sort in ParseCalculationString reorders
            // the caller's array as well.
            m_operators             = operators;

            // Called from the base constructor, so an override runs before the subclass
            // constructor body has set any subclass fields.
            ParseCalculationString();
        }

        #endregion // Constructor

        protected virtual void ParseCalculationString()
        {
            // The sort must come first, because ParseParameter finds operators with BinarySearch
            // on this array.
            Array.Sort(m_operators);

            string operators = "";

            foreach (string str in m_operators)
            {
                operators += String.Format("{0}|", Regex.Escape(str));
            }

            // The escaped operators are joined with '|' but wrapped in square brackets, so the
            // pattern is one character class that matches single characters; the trailing '|' is
            // trimmed first.
            operators = String.Format("([{0}])", operators.Trim('|'));

            Regex operStringParser = new Regex(operators);

            // The capturing group makes Regex.Split keep the delimiters: with "+" as an operator,
            // "a+'5'" gives "a", "+", "'5'".
            String[] parts = operStringParser.Split(m_calculationString);
            foreach (string str in parts)
            {
                // Pieces that are empty after trimming, such as the empty string Split yields
                // between two adjacent operators, are skipped.
                if (Misc.IsStringEmpty(str.Trim()))
                    continue;
                m_formula.Add(ParseParameter(str));
            }
        }

        // Парсинг параметра
        protected ICalcPart ParseParameter(string str)
        {
            str = str.Trim();

            // Если разделитель
            int pos = Array.BinarySearch(m_operators, str);
            // A non-negative index means the piece equals one of the operators.
            if (pos >= 0)
            {
                return new CalcOperator(str);
            }

            // Если это константа
            if (str.StartsWith("'") && str.EndsWith("'"))
            {
                // "'12'" becomes the constant "12"; Trim removes every leading and trailing quote,
                // so a lone "'" becomes an empty constant.
                return new CalcConst(str.Trim('\''));
            }

            // Функции и просто поля
            CalcFunction ret        = new CalcFunction(str);

            // Костыль (пока только в этом месте) для вызова в документа
            // Можно вызывать так FUNC[hdr].field - будем следить за полем
            // только в схеме hdr, в схеме документа его не будет
            string[][] aliasesF    = m_document.GetCallAliases(ret.WatchingFields);
            string res              = "";
            List<string[]> aliasesC = new List<string[]>();

            // An entry is either [field], bound to this calculation's own alias, or [alias,
            // field].
            foreach (string[] entry in aliasesF)
            {
                string eAlias;
                string eField;

                if (entry.Length == 1)
                {
                    eAlias = m_alias;
                    eField = entry[0];
                }
                else
                {
                    eAlias = entry[0];
                    eField = entry[1];
                }

                // Every resolved pair goes into AliasesFields, including pairs CheckCoord rejects;
                // only accepted pairs are watched and get a handler.
                aliasesC.Add(new[] {eAlias, eField});

                if (!CheckCoord(ret, new DataCoordinates(eAlias, eField)))
                {
                    continue;
                }

                res += String.Format("{0}.{1},", eAlias, eField);
                // AddColumnHandler is called once for each accepted appearance, so a column used
                // twice in the formula is registered twice by this code.
                m_document.ColumnChangedHandler.AddColumnHandler(eAlias, eField, EvaluateHandler);
            }

            ret.AliasesFields   = aliasesC.ToArray();
            // With alias "hdr" and entry ["amount"] accepted, WatchingFields becomes "hdr.amount";
            // when no entry is accepted it is empty.
            ret.WatchingFields  = res.Trim(',');

            return ret;
        }

        // Проверка доступности поля (поле есть в шаблоне)
        protected virtual bool CheckCoord(CalcFunction func, DataCoordinates coord)
        {
            // Overridable filter; the base version accepts only columns the document has.
            return m_document.HasColumn(coord);
        }

        // Выполнение функции - для обработки событий ColumnChanged
        public abstract bool Execute(IDataCoordinates coord, bool validate, object value);

        /// <summary>
        /// Column-change callback: it runs the calculation without validation and passes the new
        /// value through.
        /// </summary>
        private bool EvaluateHandler(IDataCoordinates coord, object value)
        {
            return Execute(coord, false, value);
        }
    }
}
