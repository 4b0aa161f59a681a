using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// Представление контрола документа
    /// </summary>
    public interface IControlView : IBaseEvents, IDrawable
    {
        /// <summary>
        /// Область, занятая контролом
        /// </summary>
        Rectangle Bounds { get; }

        int Left { get; set; }

        int Top { get; set; }

        bool Visible { get; set; }

        bool Enabled { get; set; }

        /// <summary>
        /// Находится ли фокус в контроле
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Перерисовка контрола
        /// </summary>
        event PaintEventHandler Paint;

        /// <summary>
        /// Возвращает текст, введенный пользователем
        /// </summary>
        string GetText();

        /// <summary>
        /// Устанавливает значение по указанным координатам
        /// </summary>
        bool SetValue(IDataCoordinates coord, object value);

        /// <summary>
        /// Сохраняет данные представления
        /// </summary>
        bool Update();

        /// <summary>
        /// Установка аттрибутов в контрол
        /// </summary>
        void SetReflectedControlAttribs(StringDictionary attributesDictionary);

        /// <summary>
        /// Привязка контрола к краям контейнера
        /// </summary>
        void BindAnchors(bool withExtend);
    }
}
