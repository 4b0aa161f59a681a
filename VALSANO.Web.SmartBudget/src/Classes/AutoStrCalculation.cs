/*
 * Builds a string result by concatenating the values of all formula pieces in order, and parses
 * such a string back into field values by using the literal pieces as delimiters.
 */
using System;
using System.Collections.Specialized;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Classes
{
    internal class AutoStrCalculation : AutoCalculationBase
    {
        public AutoStrCalculation(Document doc, ControlTemplate control, string calculationString)
            : base(doc, control, calculationString)
        {
        }

        /// <summary>
        /// Выполняет вычисления на основе уже проинициализированных параметров.
        /// </summary>
        public override void Evaluate()
        {
            string str = "";
            // The operator is not used here; pieces joined by "+" or "*" are simply concatenated,
            // so "'No ' + num" with num showing "15" sets "No 15".
            foreach (string param in m_formula)
                str += EvaluateParameter(param);

            m_lastCalculated = str.ToString();
            m_control.Text = str;
        }

        /// <summary>
        /// Formula {"No ", num, " / ", year} with value "No 15 / 7" gives num "15" and year "7". An
        /// empty value returns null.
        /// </summary>
        public virtual StringDictionary ParseValue(string value)
        {
            if(Misc.IsStringEmpty(value))
                return null;

            string currentField = "";
            string tValue = value;
            StringDictionary collection = new StringDictionary();

            string lastfield = "";
            foreach (string str in m_formula)
            {
                lastfield = str;
                if (!IsConstant(str))
                {
                    currentField = str;
                    continue;
                }

                //Строка массива в значении
                int index = tValue.IndexOf(str);

                if (Misc.IsStringEmpty(currentField))
                {
                    // A leading literal missing from the value stops parsing with whatever has
                    // been collected so far.
                    if (index <= -1)
                        break;
                    tValue = tValue.Substring(index + str.Length);
                }
                else
                {
                    //Дошли до слова-разделителя вычленим его и добавим выделенное значение в коллекцию
                    string v = index > -1 ? tValue.Substring(0, index) : tValue;
                    // A field ends at the next literal. If that literal is absent, the field takes
                    // the rest of the value and parsing stops.
                    collection.Add(currentField, v);
                    if (index < 0)
                        break;


                    tValue = tValue.Substring(index + str.Length);
                }
            }
            // A trailing field gets the remainder. After an early break, lastfield holds a
            // literal, so nothing is added twice.
            if (!Misc.IsStringEmpty(lastfield) && !IsConstant(lastfield))
                collection.Add(currentField, tValue);


            return collection;
        }

    }
}
