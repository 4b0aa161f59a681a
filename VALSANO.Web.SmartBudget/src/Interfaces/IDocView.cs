using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Представление документа
    /// </summary>
    public interface IDocView : IDocViewBase, IDrawable, IBaseEvents
    {
        /// <summary>
        /// Возвращает коллекцию автосчетов числовых полей
        /// </summary>
        CoordCollection<string> GetAutoNumCalculations();

        /// <summary>
        /// Возвращает коллекцию автосчетов строковых полей
        /// </summary>
        CoordCollection<string> GetAutoStrCalculations();

        /// <summary>
        /// Получает значение аргумента функции 
        /// </summary>
        /// <param name="arg">обработанный аргумент</param>
        /// <param name="argValue">объект с результирующим значением</param>
        bool ResolveArg(string arg, out object argValue);

        /// <summary>
        /// Сохраняет настройки грида
        /// </summary>
        void SaveDocSettings();
    }
}
