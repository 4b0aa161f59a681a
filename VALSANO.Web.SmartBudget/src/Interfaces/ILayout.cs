/*
 * Contract for loading and saving a document's grid layouts, which Layout implements.
 */
namespace VALSANO.Web.SmartBudget.Interfaces
{
    public interface ILayout
    {
        #region Public Members

        void Load();
        void Save();

        #endregion
    }
}
