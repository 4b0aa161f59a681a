using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Controls
{
	/// <summary>
	/// Вид кнопки
	/// </summary>
	internal class ControlButtonView : IControlView
	{
		#region variable

		/// <summary>
		/// The model supplies the anchor and placement settings; the view only wraps the
		/// Infragistics button around it.
		/// </summary>
		private readonly ControlButton m_model;
		private readonly UltraButton m_button;

		#endregion variable

		#region property

		/// <summary>
		/// Возвращает размеры контрола
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations"),
		Browsable(false)]
		public Rectangle Bounds
		{
			
			get
			{
				// Off the UI thread the control's size can't be read, so this returns an empty
				// rectangle rather than touching the control.
				if (m_button.InvokeRequired)
				{
					return Rectangle.Empty;
				}
				return m_button.Bounds;
			}
		}

		#endregion property

		#region constructor

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="model">Модель</param>
		public ControlButtonView(ControlButton model)
		{
			m_model = model;
			m_button = new UltraButton();
			// The button's own events are wired once here and re-raised as this view's events, so
			// subscribers never touch the inner button.
			m_button.Click += button_OnClick;
			m_button.Paint += button_OnPaint;
		}

		#endregion constructor

		#region event handler

		/// <summary>Событие отрисовки кнопки</summary>
		public event PaintEventHandler Paint;
	
		// ReSharper disable InconsistentNaming
		private void button_OnPaint(object sender, PaintEventArgs e)
		// ReSharper restore InconsistentNaming
		{
			// A copy of the handler isn't taken first, so if the last subscriber unsubscribes
			// between the check and the call, a null reference can follow.
			if (Paint != null)
			{
				Paint(sender, e);
			}
		}

		#region EventHandlers

			/// <summary>Нажатие на кнопку</summary>
			public event EventHandler ButtonClicked;

			/// <summary>
			/// Обработка нажатия кнопки
			/// </summary>
			private void button_OnClick(object sender, EventArgs e)
			{
				if (ButtonClicked != null)
				{
					ButtonClicked(sender, e);
				}
			}
		#endregion EventHandlers

		#endregion event handler

		#region Методы, необходимые для IControlView

		/// <summary>
		/// Расстояние от контрола до левой границы контейнера
		/// </summary>
		public int Left
		{
			get { return m_button.Left; }
			set { m_button.Left = value; }
		}

		/// <summary>
		/// Расстояние от контрола до верхней границы контейнера
		/// </summary>
		public int Top
		{
			get { return m_button.Top; }
			set { m_button.Top = value; }
		}

		/// <summary>
		/// Доступность контрола для пользователя
		/// </summary>
		public bool Visible
		{
			get { return m_button.Visible; }
			set { m_button.Visible = value; }
		}
		/// <summary>
		/// Доступность контрола для пользователя
		/// </summary>
		public bool Enabled
		{
			get { return m_button.Enabled; }
			set { m_button.Enabled = value; }
		}

		/// <summary>
		/// Признак активности. Контрол активный, когда на него можно перевести фокус
		/// </summary>
		public bool IsActive
		{
			// ContainsFocus also covers focus held by a child element inside the button, not only
			// the button itself.
			get { return m_button.Focused || m_button.ContainsFocus; }
		}

		/// <summary>
		/// Получение текстового значения контрола. Для отправки на сервер
		/// </summary>
		/// <returns>Текст</returns>
		public string GetText()
		{
			// A button has no value to send to the server; callers must not ask for its text.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Присвоение значения для контрола из столбца данных источника
		/// </summary>
		/// <param name="coord">Координаты присвоения</param>
		/// <param name="value">Значение, которое должно быть присвоено из источника данных</param>
		public bool SetValue(IDataCoordinates coord, object value)
		{
			// A button has no value, so it cannot be bound to a data column.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Принудительное обновление значения контрола
		/// </summary>
		public bool Update()
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Инициализация атрибутов для контрола. Выполняется операция рефлексии
		/// </summary>
		/// <param name="attributesDictionary">Словарь атрибутов</param>
		public void SetReflectedControlAttribs(StringDictionary attributesDictionary)
		{
			// Called off the UI thread, the attributes are silently dropped instead of being
			// marshalled.
			if (m_button.InvokeRequired)
			{
				return;
			}
			ControlView.SetReflectedControlAttribs(attributesDictionary, m_button);
		}

		/// <summary>
		/// Полная функция bindAnchors.
		/// </summary>
		/// <param name="withExtend">Работать ли с альтернативными координатами</param>
		public void BindAnchors(bool withExtend)
		{
			if (m_button.InvokeRequired)
			{
				return;
			}
			// The anchors come from the model, so the button resizes with its container the same
			// way other controls built from the same schema do.
			m_button.Anchor = ControlView.GetControlAnchors(m_model, withExtend);
		}

		/// <summary>
		/// Вызов справочника по определенной колонке источника
		/// </summary>
		public event ColumnHandler CallDictionary;

		/// <summary>
		/// Проверка допустимости ввода введенного значения
		/// </summary>
		public event ColumnHandler Validate;

		/// <summary>
		/// Событие для контрола, когда значение изменено
		/// </summary>
		public event ColumnHandler Changed;


		/// <summary>
		/// Отрисовка контрола без тулетипа
		/// </summary>
		/// <param name="container">Контейнер для контрола</param>
		public void Draw(Control container)
		{
			if (m_button.InvokeRequired)
			{
				return;
			}
			// With a null tooltip manager, the button is drawn with no tooltip attached.
			ControlView.BasicDraw(m_model, container, m_button, null);
		}

		/// <summary>
		/// Отрисовка контрола
		/// </summary>
		/// <param name="container">Контейнер для контрола</param>
		/// <param name="uttm">Менеджер тулетипов, с привязкой к которому будет рисоваться контрол</param>
		public void Draw(Control container, UltraToolTipManager uttm)
		{
			if (m_button.InvokeRequired)
			{
				return;
			}
			ControlView.BasicDraw(m_model, container, m_button, uttm);
		}

		#endregion Методы, необходимые для IControlView
	}
}
