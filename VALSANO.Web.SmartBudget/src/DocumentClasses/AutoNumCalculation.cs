/*
 * Evaluates an arithmetic formula of constants, operators and field functions for a document and
 * writes the result into a target field. Execute reads the parsed formula left to right with no
 * operator precedence. It remembers the last operator seen and folds each operand into a running
 * total, and an operand that doesn't parse counts as 0. Function operands are read from the
 * document by EvaluateFunction, either from one cell or as a sum over all rows of a table. The
 * target field is written only when its text isn't a number or differs from the total, so repeated
 * runs don't rewrite equal values.
 */
using System;

using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using ClientLogger = VALSANO.Web.SmartBudget.PelneNo.ClientLogger;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Автоарифметика.
    /// </summary>
    #region AutoNumCalculation
    class AutoNumCalculation : AutoCalculationBase
    {
        private const string COLUMN_F = "column";   // Сумма столбца
        private const string GRIDROW_F = "gridrow"; // Сумма в строке таблицы
        private const string GRIDROWH_F = "gridrowh"; // Сумма в строке таблицы (по видимым столбцам)
        private const string GRIDALLROW_F = "gridallrow"; // Сумма по всем строкам
        
        /// <summary>
        /// Passes the four supported operators to the base class.
        /// </summary>
        public AutoNumCalculation( IDocBase doc , string alias , string field , string operation )
            : base ( doc , alias , field , operation , new string[] {"+" , "-" , "/" , "*"}){}

        /// <summary>
        /// For the ROSPIS, LIMIT and PLAN functions, a coordinate only needs to exist as a column
        /// in the document; every other case requires the data to be visible.
        /// </summary>
        protected override bool CheckCoord( CalcFunction func , DataCoordinates coord )
        {
            if( func != null )
                if( func.FuncName.Equals( ROSPIS_FUNC ,
                    StringComparison.InvariantCultureIgnoreCase ) ||
                    func.FuncName.Equals( LIMIT_FUNC ,
                    StringComparison.InvariantCultureIgnoreCase ) ||
                    func.FuncName.Equals( PLAN_FUNC ,
                    StringComparison.InvariantCultureIgnoreCase ) )
                    return m_document.HasColumn( coord );
            return m_document.IsVisibleData( coord );
        }

        public override bool Execute( IDataCoordinates coord , bool validate , object value )
        {
            // Folds operands strictly left to right. Example: 2 + 3 * 4 gives 2, then 5, then 20,
            // not 14.
            CalcOperator preOperator = null;
            bool first = true;
            double totalValue = 0;
            foreach( ICalcPart calcPart in m_formula )
            {
                CalcOperator calcOper = calcPart as CalcOperator;
                if( calcOper != null ) preOperator = calcOper;
                else
                {
                    double curValue = 0;
                    CalcConst calcConst = calcPart as CalcConst;
                    if( calcConst != null )
                    {
                        double constVal;
                        // double.TryParse uses the current culture, so the decimal separator in a
                        // constant must match it, or the constant counts as 0.
                        if( double.TryParse( calcConst.ConstValue , out constVal ) )
                            curValue = constVal;
                    }
                    else
                    {
                        CalcFunction calcFunc = calcPart as CalcFunction;
                        if( calcFunc != null )
                        {
                            string val = EvaluateFunction( coord , calcFunc );
                            double dVal;
                            if( !Misc.IsStringEmpty( val ) && double.TryParse( val , out dVal ) )
                                curValue = dVal;
                        }
                    }
                    // The first operand starts the total no matter what operator came before it.
                    if( first )
                    {
                        totalValue = curValue;
                        first = false;
                    }
                    else
                        totalValue = EvaluateOperation( preOperator , totalValue , curValue );
                }
            }
            // Without a target field, the total is computed but not stored, and the result is
            // still true.
            if( Misc.IsStringEmpty( m_field ) ) return true;
            IDataCoordinates localCoord = coord.SmartCopy( m_alias , m_field );
            string mValue = m_document.GetText( localCoord );
            double dmValue;
            // Text that isn't a number is treated as empty, so it is always overwritten. Example:
            // "abc" is replaced, while "20" with a total of 20 is left unchanged.
            if( !double.TryParse( mValue , out dmValue ) ) mValue = "";
            if( Misc.IsStringEmpty( mValue ) || dmValue != totalValue )
                m_document.SetValue( localCoord , totalValue );
            return true;
        }

        /// <summary>
        /// Division follows double arithmetic, so dividing by zero gives infinity or NaN rather
        /// than throwing. An unknown operator is logged and yields 0, which replaces the running
        /// total.
        /// </summary>
        private static double EvaluateOperation( CalcOperator op , double leftOperand , 
            double rightOperand )
        {
            switch( op.Oper )
            {
                case "+":
                    return leftOperand + rightOperand;
                case "-":
                    return leftOperand - rightOperand;
                case "*":
                    return leftOperand * rightOperand;
                case "/":
                    return leftOperand/rightOperand;
                default:
                    ClientLogger.Error( String.Format( "Неизвестная операция [{0}]" , op.Oper ) );
                    return 0;
            }
        }

        /// <summary>
        /// For the column and row functions, uses the first watched entry: one element is a field
        /// in this calculation's own alias, and two elements are an alias and a field. Example:
        /// ["SUM"] reads (m_alias, SUM), while ["tbl","SUM"] reads (tbl, SUM), each at the current
        /// coordinates.
        /// </summary>
        private string EvaluateFunction( IDataCoordinates coord , CalcFunction calc )
        {
            string retVal = "";
            switch( calc.FuncName )
            {
                case COLUMN_F:
                case GRIDROW_F:
                    string[][] aliasesFunc = m_document.GetCallAliases( calc.WatchingFields );
                    if ( aliasesFunc == null || aliasesFunc.Length == 0 ||
                        aliasesFunc[ 0 ].Length == 0 ) return "";
                    string alias = aliasesFunc[ 0 ].Length == 1 ? m_alias : aliasesFunc[ 0 ][ 0 ];
                    string field = aliasesFunc[ 0 ].Length == 1 ? aliasesFunc[ 0 ][ 0 ] : aliasesFunc[ 0 ][ 1 ];
                    retVal = m_document.GetText( coord.SmartCopy( alias, field ) );
                    break;
                // Sums the non-empty cells of one field across all rows. Example: cells "1", ""
                // and "2.5" give 3.5. If every cell is empty, the result stays "". A non-empty
                // cell that isn't a number makes Double.Parse throw.
                case GRIDALLROW_F:
                    string[][] aliasesFuncAll = m_document.GetCallAliases( calc.WatchingFields );
                    if( aliasesFuncAll == null || aliasesFuncAll.Length == 0 ) return "";
                    string allAlias = aliasesFuncAll[ 0 ].Length == 1 ? m_alias : aliasesFuncAll[ 0 ][ 0 ];
                    string allField = aliasesFuncAll[ 0 ].Length == 1 ? aliasesFuncAll[ 0 ][ 0 ] : aliasesFuncAll[ 0 ][ 1 ];
                    int rowCount = m_document.GetRowCount( allAlias );
                    double totalRetVal = 0;
                    MultiRowCoord coordFunc = new MultiRowCoord( allAlias , allField );
                    for( int i = 0; i < rowCount; i++ )
                    {
                        coordFunc.RowNum = i;
                        string gethRowRetVal = m_document.GetText( coordFunc );
                        if( Misc.IsStringEmpty( gethRowRetVal ) ) continue;
                        retVal = gethRowRetVal;
                        totalRetVal += Double.Parse( gethRowRetVal );
                    }
                    if( Misc.IsStringEmpty( retVal ) ) break;
                    // The sum is written with the current culture, so the TryParse in Execute
                    // reads it back the same way.
                    retVal = totalRetVal.ToString();
                    break;
                case GRIDROWH_F:
                    // Reads the first alias and field pair from AliasesFields directly at the
                    // current coordinates.
                    retVal = m_document.GetText( coord.SmartCopy( calc.AliasesFields[ 0 ][ 0 ] , calc.AliasesFields[ 0 ][ 1 ] ) );
                    break;
                default:
                    // Any other name is returned as itself, so a name that parses as a number acts
                    // as that value, and anything else counts as 0.
                    retVal = calc.FuncName;
                    break;
            }
            return retVal;
        }
    }
    #endregion
}
