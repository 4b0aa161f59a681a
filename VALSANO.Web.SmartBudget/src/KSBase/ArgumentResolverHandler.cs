namespace VALSANO.Web.SmartBudget.KSBase
{
    /// <summary>
    /// Resolves a plugin argument name (FORM, DOCUMENT, ARGS, ...) to its value for Utils.ExecutePlugin.
    /// </summary>
    /// <param name="arg">Argument name from the plugin's CallParameters</param>
    /// <param name="pressedToolKey">Key of the tool that started the plugin</param>
    /// <param name="args">Arguments written in the plugin call string</param>
    public delegate object ArgumentResolverHandler(string arg, string pressedToolKey, string[] args);
}
