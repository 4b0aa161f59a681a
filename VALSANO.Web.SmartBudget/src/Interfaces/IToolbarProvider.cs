using Infragistics.Win.UltraWinToolbars;
using VALSANO.Web.SmartBudget.Classes;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Делегат для нажатий кнопок для панели инструментов
    /// </summary>
    /// <param name="e">Перечень кнопок, по которым произошли клики</param>
    /// <param name="args">Аргументы, переданные колбеком</param>
    public delegate void ToolClickHandler(ToolProps e, object[][] args);

    /// <summary>
    /// Интерфейс описывает поведение класса,
    /// который работает с панелью кнопок
    /// </summary>
    public interface IToolbarProvider
    {
        /// <summary>
        /// Событие срабатывает при нажатии кнопки
        /// </summary>
        event ToolClickHandler ToolClicked;
    }
}
