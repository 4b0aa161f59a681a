/*
 * Pairs a display text with an arbitrary value object; both are freely readable and writable, with
 * no checks on either.
 */
using System;

namespace VALSANO.Web.SmartBudget.Classes
{
    public class ControlContent
    {
        private Object m_value;

        public Object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        private string m_text;

        public string Text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public ControlContent()
        {
        }

        /// <summary>
        /// The arguments come text first, then value.
        /// </summary>
        public ControlContent(string _text, Object _value)
        {
            m_value = _value;
            m_text = _text;
        }
    }
}
