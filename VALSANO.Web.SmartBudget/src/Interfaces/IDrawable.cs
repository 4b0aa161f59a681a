using System.Windows.Forms;
using Infragistics.Win.UltraWinToolTip;

namespace VALSANO.Web.SmartBudget.Interfaces
{
    /// <summary>
    /// Объект, который рисует себя в контейнере
    /// </summary>
    public interface IDrawable
    {
        /// <summary>
        /// Добавляет элемент в контейнер
        /// </summary>
        /// <param name="container">Контейнер</param>
        void Draw(Control container);

        /// <summary>
        /// Добавляет элемент в контейнер с подсказками
        /// </summary>
        /// <param name="container">Контейнер</param>
        /// <param name="uttm">Менеджер подсказок</param>
        void Draw(Control container, UltraToolTipManager uttm);
    }
}
