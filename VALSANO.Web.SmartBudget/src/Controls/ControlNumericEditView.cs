using System;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinMaskedEdit;

using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.KSPrimary;
using System.Globalization;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// View of a numeric field. It edits a double and reports its text to the model, both on every
    /// change and again in Update while the value has not been confirmed.
    /// </summary>
    internal class ControlNumericEditView: IControlView
    {
        #region Поля
        #region Приватные
        /// <summary>
        /// Флаг нужно ли валидировать введенные данные
        /// </summary>
        private bool m_needValidation;

        /// <summary>
        /// контрол для редактирования числа
        /// </summary>
        private readonly UltraNumericEditor m_editor;
        /// <summary>
        /// модель контрола
        /// </summary>
        private readonly ControlNumericEdit m_model;
        #endregion
        #endregion
        #region Интерфейс IControlView
        #region Поля

        /// <summary>
        /// Местоположение контрола на форме
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                if(m_editor.InvokeRequired)
                {
                    return Rectangle.Empty;
                }
                return m_editor.Bounds;
            }
        }
        #endregion
        #endregion



        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="model">модель контрола</param>
        public ControlNumericEditView(ControlNumericEdit model)
        {
            // Raw mask mode keeps literal and prompt characters out of Text, so GetText gets
            // mostly digits. Nullable lets an empty value show as a blank field, not as 0.
            var editor = new UltraNumericEditor {MaskDisplayMode = MaskMode.Raw, NumericType = NumericType.Double, Nullable = true};
            m_editor = editor;
            m_editor.TextChanged += editor_OnTextChanged;
            m_model = model;
            m_model.EditableChanged += model_OnEditableChanged;
            m_editor.AutoSize = false;
            m_editor.BackColor = Color.WhiteSmoke;
            m_editor.DisplayStyle = EmbeddableElementDisplayStyle.Office2007;
            m_editor.MaxValue = Double.MaxValue;
            m_editor.MinValue = Double.MinValue;
            // Optional sign, up to twelve integer digits in groups of three, and two decimal
            // places.
            m_editor.MaskInput = @"-nnn,nnn,nnn,nnn.nn";
            m_editor.Paint += editor_OnPaint;
            m_editor.KeyPress += editor_OnKeyPress;
        }

        /// <summary>
        /// Обработчик изменения редактирования контрола
        /// </summary>
        private bool model_OnEditableChanged(object sender)
        {
            if (m_editor.InvokeRequired)
            {
                return false;
            }
            // Any mode other than ENABLED makes the editor read-only and gives it the read-only
            // color.
            m_editor.ReadOnly = !(m_model.Editable == EditableModes.ENABLED);
            if (m_editor.ReadOnly)
            {
                m_editor.BackColor = ControlTemplate.ReadonlyColor;
            }
            else
            {
                m_editor.ResetBackColor();
            }
            return true;
        }
        /// <summary>
        /// Обработчик нажатия на клавиатуры
        /// </summary>
        private void editor_OnKeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r') ControlView.FocusNextControl(m_editor);
        }

        /// <summary>
        /// обработчик перерисовки вручную
        /// </summary>
        private void editor_OnPaint(object sender, PaintEventArgs e)
        {
            if (Paint != null)
            {
                Paint(sender, e);
            }
        }

        /// <summary>
        /// Обработчик когда меняется текст редактора
        /// </summary>
        private void editor_OnTextChanged(object sender, EventArgs e)
        {
            // Marks the value as unconfirmed so Update reports it again until a handler accepts
            // it.
            m_needValidation = true;
            OnChanged(DataCoordinates.Empty, GetText());
        }

        #region Методы(Виртуальные)
        /// <summary>
        /// Функция сообщает о записи нового значение в ячейку таблицы/контрола
        /// </summary>
        /// <param name="coord">Строка/столбец который меняем</param>
        /// <param name="value">новое значение</param>
        /// <returns></returns>
        public virtual bool OnChanged(IDataCoordinates coord, object value)
        {
            // Returns true when there is no subscriber. Otherwise the handler's answer decides
            // whether the value is accepted.
            return Changed == null || Changed(coord, value);
        }
        #endregion


        #region Члены IControlView

        #region Поля
        /// <summary>
        /// Линия, с которой начинается контрол
        /// </summary>
        public int Left
        {
            get { return m_editor.Left; }
            set { m_editor.Left = value; }
        }
        /// <summary>
        /// Верхняя строка, на которой начинается контрол
        /// </summary>
        public int Top
        {
            get { return m_editor.Top; }
            set { m_editor.Top = value; }
        }

        /// <summary>
        /// Видно ли контрол
        /// </summary>
        public bool Visible
        {
            get { return m_editor.Visible; }
            set { m_editor.Visible = value; }
        }

        /// <summary>
        /// Включено ли контрол
        /// </summary>
        public bool Enabled
        {
            get { return m_editor.Enabled; }
            set { m_editor.Enabled = value; }
        }

        /// <summary>
        /// Фокус ввода сейчас на контроле?
        /// </summary>
        public bool IsActive
        {
            get { return m_editor.Focused || m_editor.ContainsFocus; }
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
            if (m_editor.InvokeRequired)
            {
                return "";
            }
            string str = m_editor.Text;
            if (str == null)
                str = "";
            // Strips the prompt character and non-breaking spaces that the editor may leave at the
            // ends.
            var trims = new[] { m_editor.PromptChar, '\u00A0' };
            str = str.Trim(trims);
            if (m_editor.IsInEditMode)
            {
                // In edit mode, group separators (plain or non-breaking spaces) are removed, so "1
                // 234,5" becomes "1234,5".
                str = str.Replace(" ", "");
                str = str.Replace('\u00A0'.ToString(),"");
                // A lone decimal separator, such as "," or ".", depending on the current culture,
                // means nothing was entered, so it becomes "".
                if(str.Equals(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator,StringComparison.InvariantCultureIgnoreCase))
                {
                    str = "";
                }
            }
            return str;
        }
        /// <summary>
        /// Устанавливает значение свойства контрола
        /// </summary>
        /// <param name="coord"> </param>
        /// <param name="value"> </param>
        /// <returns></returns>
        public bool SetValue(IDataCoordinates coord, object value)
        {
            if (m_editor.InvokeRequired)
            {
                return false;
            }
            // An empty value clears the editor. Either way the value counts as confirmed.
            if (!Misc.IsStringEmpty(value))
            {
                m_editor.Value = value;
            }
            else
            {
                m_editor.Value = null;
            }
            m_needValidation = false;
            return true;
        }

        /// <summary>
        /// Сообщает о введенном значении, если оно еще не было проверено
        /// </summary>
        /// <returns></returns>
        public bool Update()
        {
            // Nothing typed since the last SetValue or accepted change, so there is nothing to
            // report.
            if (!m_needValidation)
            {
                return true;
            }
            if (OnChanged(DataCoordinates.Empty, GetText()))
            {
                m_needValidation = false;
                return true;
            }
            // The flag stays set, so a later Update reports the same text again.
            return false;
        }

        /// <summary>
        /// рефлексия атрибутов по их именам
        /// </summary>
        /// <param name="attributesDictionary"> </param>
        public void SetReflectedControlAttribs(System.Collections.Specialized.StringDictionary attributesDictionary)
        {
            if (m_editor.InvokeRequired)
            {
                return;
            }
            ControlView.SetReflectedControlAttribs(attributesDictionary, m_editor);
        }

        /// <summary>
        /// Приводит контрол в норму (так, чтобы он не налезал на другие)
        /// Очень часто контролы размещаются "под" таблицей, из-за чего из них трудно выбраться.
        /// </summary>
        public void BindAnchors(bool withExtend)
        {
            if (m_editor.InvokeRequired)
            {
                return;
            }
            m_editor.Anchor = ControlView.GetControlAnchors(m_model, withExtend);
        }

        /// <summary>
        /// Формирует и возвращает графическое представление контрола
        /// </summary>
        /// <param name="container">Контейнер в котором размещается элемент</param>
        public void Draw(Control container)
        {
            if (m_editor.InvokeRequired)
            {
                return;
            }
            ControlView.BasicDraw(m_model, container, m_editor, null);
        }
        public void Draw(Control container, Infragistics.Win.UltraWinToolTip.UltraToolTipManager uttm)
        {
            if (m_editor.InvokeRequired)
            {
                return;
            }
            ControlView.BasicDraw(m_model, container, m_editor, uttm);
        }
        #endregion
        #endregion
    }
}
