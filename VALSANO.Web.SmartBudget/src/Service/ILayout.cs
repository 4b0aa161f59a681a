namespace VALSANO.Web.SmartBudget.Service
{
    /// <summary>
    /// Объект, раскладку (Layout) которого Mapper хранит в Layouts\&lt;папка&gt;\&lt;код&gt;.xml
    /// (поколение Service/DocumentClasses; у старого Interfaces.ILayout - Load/Save).
    /// </summary>
    public interface ILayout
    {
        string GetObjFolder();
        string GetSaveCode();
    }
}
