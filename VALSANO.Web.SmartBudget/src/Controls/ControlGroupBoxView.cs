using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// A view over an UltraGroupBox for a ControlGroupBox model. It owns the group box and disposes
    /// it.
    /// </summary>
    internal class ControlGroupBoxView : IControlView, IBaseEvents, IDrawable, IDisposable
    {
        private readonly UltraGroupBox m_groupBox;
        private readonly ControlGroupBox m_model;

        #region IControlView members

        /// <summary>
        /// Область в клиенте, занятая контрэлом.
        /// </summary>
        public System.Drawing.Rectangle Bounds
        {
            get
            {
                // When called from a thread other than the control's UI thread, an empty rectangle
                // is returned instead of touching the control.
                if (m_groupBox.InvokeRequired)
                    return System.Drawing.Rectangle.Empty;
                return m_groupBox.Bounds;
            }
        }

        public ControlGroupBoxView(ControlGroupBox model)
        {
            m_model = model;
            m_groupBox = new UltraGroupBox();
            m_groupBox.Paint += groupBox_OnPaint;
            // The title is set only after the model raises AfterInit, because Definition is read
            // at that point.
            m_model.AfterInit += AfterModelInit;
        }

        private void AfterModelInit(object sender, EventArgs e)
        {
            m_groupBox.Text = m_model.Definition.Title;
        }

        /// <summary>
        /// Passes the group box's own Paint event on to subscribers of this view.
        /// </summary>
        private void groupBox_OnPaint(object sender, PaintEventArgs e)
        {
            if (Paint != null)
                Paint(sender, e);
        }

        public int Left
        {
            get { return m_groupBox.Left; }
            set { m_groupBox.Left = value; }
        }

        public int Top
        {
            get { return m_groupBox.Top; }
            set { m_groupBox.Top = value; }
        }

        public bool Visible
        {
            get { return m_groupBox.Visible; }
            set { m_groupBox.Visible = value; }
        }

        public bool Enabled
        {
            get { return m_groupBox.Enabled; }
            set { m_groupBox.Enabled = value; }
        }

        public bool IsActive
        {
            get { return m_groupBox.Focused || m_groupBox.ContainsFocus; }
        }

        public event PaintEventHandler Paint;

        /// <summary>
        /// Возвращает текст, введенный пользователем в поле компонента GUI.
        /// </summary>
        public string GetText()
        {
            // A group box has no input, so it always returns an empty string.
            return "";
        }

        /// <summary>
        /// Возникает когда пользователь вызвал справочник.
        /// </summary>
        public event ColumnHandler CallDictionary;

        /// <summary>
        /// Возникает когда нужно проверить введенные данные.
        /// </summary>
        public event ColumnHandler Validate;

        /// <summary>
        /// Возникает когда значение в компоненте изменилось.
        /// </summary>
        public event ColumnHandler Changed;

        /// <summary>
        /// Установка аттрибутов в контроллы
        /// </summary>
        /// <param name="attributesDictionary">аттрибуты</param>
        public void SetReflectedControlAttribs(StringDictionary attributesDictionary)
        {
            // Called from another thread, this does nothing rather than marshal the call, and the
            // attributes are not applied.
            if (m_groupBox.InvokeRequired)
                return;
            ControlView.SetReflectedControlAttribs(attributesDictionary, m_groupBox);
        }

        /// <summary>
        /// Изменяет свойство Anchor контрола в зависимости от m_definition.ExtendBottom и
        /// m_definition.ExtendRight.
        /// Контрол GroupBox приделывается к правому краю формы.
        /// </summary>
        public void BindAnchors(bool withExtend)
        {
            if (m_groupBox.InvokeRequired)
                return;
            m_groupBox.Anchor = ControlView.GetControlAnchors(m_model, withExtend);
        }

        /// <summary>
        /// Групбокс не хранит значения.
        /// </summary>
        public bool SetValue(IDataCoordinates coord, object value)
        {
            return false;
        }

        /// <summary>
        /// Обновляет дочерние контролы до первой ошибки.
        /// </summary>
        public bool Update()
        {
            if (m_model.ChildControls == null) return true;
            foreach (IControl control in m_model.ChildControls)
            {
                if (!control.UpdateData()) return false;
            }
            return true;
        }

        public void Draw(Control container)
        {
            Draw(container, null);
        }

        /// <summary>
        /// Добавление контрола на форму с иницилизацией whatsthi
        /// </summary>
        /// <param name="container">форма</param>
        /// <param name="uttm">UltraToolTipManager</param>
        public void Draw(Control container, UltraToolTipManager uttm)
        {
            // Called from another thread, this does nothing, and the group box is never added to
            // the container.
            if (m_groupBox.InvokeRequired)
                return;
            ControlView.BasicDraw(m_model, container, m_groupBox, uttm);
            // After the common placement, the box is shifted down by 20 pixels.
            m_groupBox.Top += 20;
        }

        #endregion

        #region IDisposable members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Освобождаем ресурсы.
        /// </summary>
        /// <param name="disp">true - освобождать все, false- только неуправляемые.</param>
        protected virtual void Dispose(bool disp)
        {
            // A false value means finalization, and the managed group box is then left alone.
            if (!disp)
                return;

            if (m_groupBox != null)
                m_groupBox.Dispose();
        }

        #endregion
    }
}
