using System;
using System.Text;

using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.Plugin;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    class PluginCommand : IMacroCommand
    {
		readonly FunctionRecord m_function;
        readonly IDocument m_document;

        /// <summary>
        /// Full plugin name, assigned by PrepareCommand through the object initializer because the
        /// constructor is private.
        /// </summary>
        string m_pluginStr = "";

        private PluginCommand(IDocument document,FunctionRecord rec)
        {
            m_document = document;
            m_function = rec;
        }

		/// <summary>
		/// Builds the name "SmartBudget." plus the function name (for example "Sum" gives
		/// "SmartBudget.Sum") and returns null when no plugin is registered under it, so callers
		/// must check the result.
		/// </summary>
		public static PluginCommand PrepareCommand(IDocument document, FunctionRecord rec)
		{
			string pluginFull = string.Format("SmartBudget.{0}", rec.FunctionName);

			IPluginInterface i = AssemblyHandler.GetPluginInterface(pluginFull);

			if (i == null)
			{
				ClientLogger.Error(string.Format("Вызов плагина {0} в макросе. НЕ НАЙДЕН!", rec.FunctionName));
				return null;
			}
			return new PluginCommand(document, rec) { m_pluginStr = pluginFull };
		}

        /// <summary>
        /// Ignores coord, validate and value and always returns true. Argument values are joined by
        /// commas, so values 1 and 2 give "SmartBudget.Sum(1,2)". Trimming removes the trailing
        /// comma, and it also drops commas left by empty leading or trailing values.
        /// </summary>
        public bool Execute(IDataCoordinates coord, bool validate, object value)
        {
            StringBuilder sb = new StringBuilder("");
            foreach (ParamRecord pr in m_function.Arguments.Values)
                sb.AppendFormat("{0},", pr.Value);

            Utils.ExecutePlugin(string.Format("{0}({1})", m_pluginStr, sb.ToString().Trim(new char[] { ',' })), "", StandardArgResolver);

            return true;

        }

		/// <summary>
		/// Matches names case-insensitively, so "document" yields the owning document and "args"
		/// yields the raw argument array. Any other name yields null.
		/// </summary>
		private object StandardArgResolver(string arg, string pressedToolKey, string[] args)
		{
			switch (arg.ToUpper())
			{
				case "DOCUMENT":
					return m_document;

				case "ARGS":
					return args;
			}
			return null;
		}

		/// <summary>
		/// Builds the same call string as the other Execute overload, but the caller supplies the
		/// argument resolver.
		/// </summary>
		public bool Execute(ArgumentResolverHandler argResolver)
		{
			StringBuilder sb = new StringBuilder("");
			foreach (ParamRecord pr in m_function.Arguments.Values)
				sb.AppendFormat("{0},", pr.Value);

			Utils.ExecutePlugin(string.Format("{0}({1})", m_pluginStr, sb.ToString().Trim(new char[] { ',' })), "", argResolver);

			return true;
		}

        event ColumnHandler hl = null;
        /// <summary>
        /// Subscriptions are stored in the private hl delegate.
        /// </summary>
        public event ColumnHandler StatusCalculated
        {
            add { hl += value; }
            remove { hl -= value; }
        }
    }
}
