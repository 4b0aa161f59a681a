using System.Text;

using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Автосцепление строк: результат - все части формулы подряд, константы служат разделителями
    /// между значениями полей. Например, formula "CODE + '-' + NAME" дает "12-Ящик".
    /// </summary>
    #region AutoStrCalculation
    class AutoStrCalculation : AutoCalculationBase
    {
        public AutoStrCalculation( IDocBase doc , string alias , string field , string operation )
            : base( doc , alias , field , operation , new string[] {"+"} ){}

        public override bool Execute( IDataCoordinates coord , bool validate , object value )
        {
            StringBuilder result = new StringBuilder();
            foreach( ICalcPart calcPart in m_formula )
            {
                CalcConst calcConst = calcPart as CalcConst;
                if( calcConst != null )
                {
                    result.Append( calcConst.ConstValue );
                    continue;
                }
                CalcFunction calcFunc = calcPart as CalcFunction;
                // Поля, которых нет в документе, ничего не добавляют
                if( calcFunc == null || calcFunc.AliasesFields == null || calcFunc.AliasesFields.Length == 0 )
                    continue;
                string[] aliasField = calcFunc.AliasesFields[ 0 ];
                IDataCoordinates fieldCoord = coord.SmartCopy( aliasField[ 0 ] , aliasField[ 1 ] );
                if( !m_document.HasColumn( fieldCoord ) ) continue;
                result.Append( m_document.GetText( fieldCoord ) );
            }
            // Без поля-результата значение вычисляется, но не записывается
            if( Misc.IsStringEmpty( m_field ) ) return true;
            IDataCoordinates localCoord = coord.SmartCopy( m_alias , m_field );
            string newValue = result.ToString();
            string oldValue = m_document.GetText( localCoord );
            // Записываем только изменившееся значение, чтобы не порождать лишних событий
            if( !newValue.Equals( oldValue ?? "" ) )
                m_document.SetValue( localCoord , newValue );
            return true;
        }
    }
    #endregion
}
