using System;
using System.Collections.Generic;

namespace VALSANO.Web.SmartBudget.KSBase
    {
    /// <summary>
    /// Структура описывающая параметр вызова функции, полученный из XML описателя
    /// </summary>
    public class ParamRecord
        {
        /// <summary>
        /// Fields default to "" rather than null, so a param with no value or rel children still
        /// reads as an empty string.
        /// </summary>
        public String Type = "";
        public String Value = "";
        public String Rel = "";

        public ParamRecord()
            {
            }

        public ParamRecord(String paramType)
            {
            Type = paramType;
            }

        public ParamRecord(String paramType, String paramValue)
            {
            Type = paramType;
            Value = paramValue;
            }

        public ParamRecord(String paramType, String paramValue, String paramRel)
            : this(paramType, paramValue)
            {
            Rel = paramRel;
            }

        /// <summary>
        /// The older code keeps a parameter as its value text (DictionaryCallParametres.ConditionClient).
        /// </summary>
        public static implicit operator String(ParamRecord record)
            {
            return record == null ? null : record.Value;
            }

        public static implicit operator ParamRecord(String value)
            {
            return value == null ? null : new ParamRecord("", value);
            }

        public override String ToString()
            {
            return Value;
            }
        }

    /// <summary>
    /// Структура для хранинения распарсеного вызова функции, полученного из XML описателя
    /// </summary>
    public class FunctionRecord
        {
        /// <summary>
        /// Имя вызываемой функции
        /// </summary>
        private String m_functionName = "";
        /// <summary>
        /// Пары (Имя_параметра, Тип_параметра) параметры вызова для макросов
        /// </summary>
        private Dictionary<String, ParamRecord> m_arguments;

        /// <summary>
        /// Признак выполнения функции (защита от повторного вызова)
        /// </summary>
        private bool m_handled;

        public String FunctionName
            {
            get
                {
                return m_functionName;
                }
            }
        public Dictionary<String, ParamRecord> Arguments
            {
            get { return m_arguments; }            
            }

        /// <summary>
        /// Set by EvaluateFunction while the function runs and cleared afterwards; a true value
        /// makes a nested call return true without running.
        /// </summary>
        public bool Handled
            {
            get
                {
                return m_handled;
                }
            set
                {
                m_handled = value;
                }
            }

        public FunctionRecord()
            {
            m_arguments = new Dictionary<string, ParamRecord>();
            }
        /// <summary>
        /// The name is stored as given; ParseCommand lowercases it before calling this.
        /// </summary>
        public FunctionRecord(String funcName):this()
            {
            m_functionName = funcName;
            }
        }
    }
