using VALSANO.Web.SmartBudget.PelneNo;

namespace VALSANO.Web.SmartBudget.Classes
{
	/// <summary>
	/// Автоподсчет числового значения по формуле (сумма или произведение).
	/// </summary>
	internal class AutoNumCalculation: AutoCalculationBase
	{
        public AutoNumCalculation(Document doc, ControlTemplate control, string calculationString)
            : base(doc, control, calculationString)
		{
		}					  // Конструктор

        public override void Evaluate()
		{
            double intTmp = 0;
            // The starting value is 0 for a sum and 1 for a product, so empty input leaves the
            // result unchanged.
            if (m_operation == "*") intTmp = 1;

            // формула из одних констант, операции с которыми не производим
            if (m_cachedExpressions.Count == 0) return;

			foreach (string c in m_formula)
			{
				string TmpVal = EvaluateParameter(c);
                double dclTmp;

                // Constants and values that do not parse are skipped; a term bound to no control
                // counts with its value from the grid. For example fields "2", "x", "3" with "*"
                // give 6.
                if (!IsConstant(c) && double.TryParse(TmpVal, out dclTmp))
                {
                    if (m_operation == "+") intTmp += dclTmp;
                    else if (m_operation == "*") intTmp *= dclTmp;
                }
			} // foreach

            // The last result is saved before the control text is set.
            m_lastCalculated = intTmp.ToString();
            m_control.Text = intTmp.ToString();
		}					  // Evaluate
	}					  // AutoNumCalculation
}
