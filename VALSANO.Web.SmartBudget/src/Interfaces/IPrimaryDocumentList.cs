namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Список первичных документов
    /// </summary>
    public interface IPrimaryDocumentList : IDocumentList
    {
    }
}
