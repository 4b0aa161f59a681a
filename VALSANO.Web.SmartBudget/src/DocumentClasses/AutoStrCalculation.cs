using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Автосчет строкового поля: результат - все части формулы подряд, константы в кавычках
    /// служат разделителями между значениями полей. Части разделяются "+" (или "*").
    /// Пример: code + '-' + name дает "12-Box".
    /// </summary>
    #region AutoStrCalculation
    class AutoStrCalculation : AutoCalculationBase
    {
        public AutoStrCalculation( IDocBase doc , string alias , string field , string operation )
            : base ( doc , alias , field , operation , new string[] {"+" , "*"} ){}

        public override bool Execute( IDataCoordinates coord , bool validate , object value )
        {
            string result = "";
            foreach( ICalcPart calcPart in m_formula )
            {
                CalcConst calcConst = calcPart as CalcConst;
                if( calcConst != null )
                {
                    result += calcConst.ConstValue;
                    continue;
                }
                CalcFunction calcFunc = calcPart as CalcFunction;
                if( calcFunc == null ) continue;
                // A field (or a function over one field) gives that field's text in the current
                // row; anything else is taken as written.
                if( calcFunc.AliasesFields != null && calcFunc.AliasesFields.Length > 0 &&
                    calcFunc.AliasesFields[ 0 ].Length > 1 )
                    result += m_document.GetText( coord.SmartCopy( calcFunc.AliasesFields[ 0 ][ 0 ] ,
                                                                   calcFunc.AliasesFields[ 0 ][ 1 ] ) );
                else
                    result += calcFunc.FuncName;
            }
            // With no target field the result is computed but not stored.
            if( Misc.IsStringEmpty( m_field ) ) return true;
            IDataCoordinates localCoord = coord.SmartCopy( m_alias , m_field );
            // Written only when it differs, which avoids needless change notifications.
            if( m_document.GetText( localCoord ) != result )
                m_document.SetValue( localCoord , result );
            return true;
        }
    }
    #endregion
}
