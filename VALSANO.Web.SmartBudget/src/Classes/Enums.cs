/*
 * Shared enumerations for how many records a dictionary lookup found, a dictionary's loading
 * stage, where data was loaded from, the kinds of local dictionary data, and the toolbar and tool
 * kinds.
 */
namespace VALSANO.Web.SmartBudget.Classes
{
    public enum DictionaryState
    {
        NO_RECORDS,
        ONE_RECORD,
        MULTI_RECORDS
    }

    public enum DictionaryStatus
    {
        NotInitialized,
        Loading,
        Loaded,
        Updating,
        Updated,
        Error
    }

    public enum LoadedFrom
    {
        None,
        Cache,
        Server
    }

    public enum LocalDictionaryDataType
    {
        None,
        Correspondent,
        Bank,
        Note
    }

    public enum UToolbarType
    {
        MainMenu,
        ToolBar
    }

    public enum UToolsType
    {
        Button,
        ToolbarPopup,
        MenuPopup,
        MDIWindowList,
        StateButton
    }
}
