/*
 * Holds one setting as a code, a name and a value, all set once in the constructor and exposed
 * read-only.
 */
using System;

namespace VALSANO.Web.SmartBudget.Classes
    {
    public class Setting
        {
        private String m_Name;
        private String m_Code;
        private String m_Value;

        /// <summary>
        /// Arguments come in the order code, name, value, which differs from the field order.
        /// </summary>
        public Setting(String code, String name, String value)
            {
            m_Code = code;
            m_Name = name;
            m_Value = value;
            }

        public String Code
            {
            get { return m_Code; }
            }

        public String Name 
            {
            get { return m_Name; }
            }

        public String Value 
            {
            get { return m_Value; }
            }
        }
    }
