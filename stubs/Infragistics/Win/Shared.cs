// Stand-in for the Infragistics control library (Infragistics.Shared), written from how this project calls it.
namespace Infragistics.Shared
{
    /// <summary>
    /// Replaces the library's built-in UI strings by id. The stand-in controls show the WinForms texts,
    /// which have no such ids, so a customized string changes nothing.
    /// </summary>
    public class ResourceCustomizer
    {
        public void SetCustomizedString(string id, string value)
        {
        }
    }
}
