using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinEditors;

using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// View of a checkbox field. It forwards paint and change events to the owner, and it takes
    /// values from the document as either a boolean or an integer.
    /// </summary>
    internal class ControlCheckBoxView: IControlView
    {
        /// <summary>
        /// Чекбокс для отображения
        /// </summary>
        private readonly UltraCheckEditor m_checkBox;

        /// <summary>
        /// Модель
        /// </summary>
        private readonly ControlCheckBox m_model;

        #region Члены IControlView

        #region Поля

        /// <summary>
        /// Местоположение чекбокса на форме
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                // When called from a thread other than the control's own, it returns an empty
                // rectangle instead of marshalling the call. The same guard in the other members
                // returns "", false or nothing.
                if (m_checkBox.InvokeRequired)
                {
                    return Rectangle.Empty;
                }
                return m_checkBox.Bounds;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Создает контекст отображения чекбокса
        /// </summary>
        /// <param name="model">модель чекбокса</param>
        public ControlCheckBoxView(ControlCheckBox model)
        {
            m_model = model;
            m_checkBox = new UltraCheckEditor();
            // Handlers are attached before any value is set. This way a SetValue that changes
            // Checked also raises Changed.
            m_checkBox.CheckedChanged += checkBox_OnCheckedChanged;
            m_checkBox.Paint += checkBox_OnPaint;
            m_checkBox.KeyPress +=checkBox_OnKeyPress;
        }

        /// <summary>
        /// Обработчик когда пользователь нажимает клавишу
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter moves focus to the next control instead of toggling the checkbox.
            if (e.KeyChar == '\r') ControlView.FocusNextControl(m_checkBox);
        }

        /// <summary>
        /// Обработчик "перерисовки" 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_OnPaint(object sender, PaintEventArgs e)
        {
            if (Paint != null)
            {
                Paint(sender, e);
            }
        }

        /// <summary>
        /// Обработчик когда изменилось значение чекбокса
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox_OnCheckedChanged(object sender, EventArgs e)
        {
            OnChanged();
        }

        #region Члены IControlView

        #region Поля
        /// <summary>
        /// Линия, с которой начинается чекбокс
        /// </summary>
        public int Left
        {
            get { return m_checkBox.Left; }
            set { m_checkBox.Left = value; }
        }
        /// <summary>
        /// Верхняя строка, на которой начинается чекбокс
        /// </summary>
        public int Top
        {
            get { return m_checkBox.Top; }
            set { m_checkBox.Top = value; }
        }

        /// <summary>
        /// Видно ли контрол
        /// </summary>
        public bool Visible
        {
            get { return m_checkBox.Visible; }
            set { m_checkBox.Visible = value; }
        }

        /// <summary>
        /// Включено ли контрол
        /// </summary>
        public bool Enabled
        {
            get { return m_checkBox.Enabled; }
            set { m_checkBox.Enabled = value; }
        }

        /// <summary>
        /// Фокус ввода сейчас на контроле?
        /// </summary>
        public bool IsActive
        {
            get { return m_checkBox.Focused || m_checkBox.ContainsFocus; }
        }

        /// <summary>
        /// Событие возникает при отрисовке контрола
        /// </summary>
        public event PaintEventHandler Paint;

        /// <summary>
        /// Событие для указания необходимости открытия словаря (однако лучше в модели)
        /// </summary>
        public event ColumnHandler CallDictionary;

        /// <summary>
        /// Событие возникает при необходимости проверки (однако лучше в модели)
        /// </summary>
        public event ColumnHandler Validate;

        /// <summary>
        /// Событие возникает когда стоимости была произведена попытка записи нового значения
        /// </summary>
        public event ColumnHandler Changed;

        #endregion
        #region Методы

        /// <summary>
        /// Возвращает значение свойства контрола, чтобы записать это значение в ячейку коллекции CellValuesChanges
        /// </summary>
        /// <returns></returns>
        public string GetText()
        {
            if (m_checkBox.InvokeRequired)
            {
                return "";
            }
            return m_checkBox.Text;
        }
        /// <summary>
        /// Устанавливает значение свойства контрола
        /// </summary>
        /// <param name="coord"> </param>
        /// <param name="value"> </param>
        /// <returns></returns>
        public bool SetValue(IDataCoordinates coord, object value)
        {
            if(m_checkBox.InvokeRequired)
            {
                return false;
            }

            // An empty value unchecks the box. "true"/"false" are parsed as booleans, in any case.
            // Any other text must be an integer: "1" checks the box, any other number such as "0"
            // or "2" unchecks it, and non-numeric text throws from Int32.Parse.
            var v = false;
            if(!Misc.IsStringEmpty(value))
            {
                if (!Boolean.TryParse(value.ToString(), out v))
                {
                    var num = Int32.Parse(value.ToString());
                    v = num == 1;
                }
            }
            m_checkBox.Checked = v;
            return true;
        }

        /// <summary>
        /// Функция сообщает о записи нового значение в ячейку таблицы/контрола
        /// </summary>
        private void OnChanged()
        {
            if (Changed != null)
            {
                // Reports the new Checked state with empty coordinates. The handler's return value
                // is not used here.
                Changed(DataCoordinates.Empty, m_checkBox.Checked);
            }
        }

        /// <summary>
        /// Every change is already reported in CheckedChanged, so there is nothing pending to
        /// confirm.
        /// </summary>
        public bool Update()
        {
            return true;
        }

        /// <summary>
        /// рефлексия атрибутов по их именам
        /// </summary>
        /// <param name="attributesDictionary"> </param>
        public void SetReflectedControlAttribs(System.Collections.Specialized.StringDictionary attributesDictionary)
        {
            if (m_checkBox.InvokeRequired)
            {
                return;
            }
            ControlView.SetReflectedControlAttribs(attributesDictionary, m_checkBox);
        }

        /// <summary>
        /// Приводит контрол в норму (так, чтобы он не налезал на другие)
        /// Очень часто контролы размещаются "под" таблицей, из-за чего из них трудно выбраться.
        /// </summary>
        public void BindAnchors(bool withExtend)
        {
            if (m_checkBox.InvokeRequired)
            {
                return;
            }
            m_checkBox.Anchor = ControlView.GetControlAnchors(m_model, withExtend);
        }

        /// <summary>
        /// Устанавливает значение длины контрола на основе его текста
        /// </summary>
        private void SetCheckboxLength()
        {
            // Shrinks the control to fit its title but never widens it. For example, a width of
            // 200 and a title measuring 120.4 gives a width of 121. A width of 100 stays 100.
            using (var graphics = m_checkBox.CreateGraphics())
            {
                var size = graphics.MeasureString(m_model.Definition.Title, m_checkBox.Font);
                if (m_checkBox.Width <= size.Width)
                {
                    return;
                }
                m_checkBox.Width = (int)size.Width + 1;
                m_checkBox.Height = (int)size.Height + 1;
            }
        }

        /// <summary>
        /// Формирует и возвращает графическое представление контрола
        /// </summary>
        /// <param name="container">Контейнер в котором размещается элемент</param>
        public void Draw(Control container)
        {
            if (m_checkBox.InvokeRequired)
            {
                return;
            }
            // The back color is set before BasicDraw so the control is placed on the container
            // already transparent. The length is fitted after it, once the control has its font
            // and size.
            m_checkBox.Appearance.BackColor = Color.Transparent;
            ControlView.BasicDraw(m_model,container, m_checkBox, null);
            SetCheckboxLength();
        }

        public void Draw(Control container, Infragistics.Win.UltraWinToolTip.UltraToolTipManager uttm)
        {
            if (m_checkBox.InvokeRequired)
            {
                return;
            }
            m_checkBox.Appearance.BackColor = Color.Transparent;
            ControlView.BasicDraw(m_model, container, m_checkBox, uttm);
            SetCheckboxLength();
        }

        #endregion
        #endregion
    }
}
