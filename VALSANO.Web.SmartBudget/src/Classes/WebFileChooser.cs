using System;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;

namespace VALSANO.Web.SmartBudget.Classes
{
	/// <summary>
	/// File-picker field for a dynamic form: a read-only editor showing the chosen path and a
	/// button that opens the file dialog, both on one panel that serves as the field's control.
	/// </summary>
	public class WebFileChooser : ControlTemplate
	{
		#region Поля
		private Panel panel;						// базовая панель, на которой всё расположено
		private UltraTextEditor m_editor;			// редактор, содержащий название документа
		private UltraButton m_button;				// кнопка, открывающая диалог выбора документа
		#endregion

		#region Конструкторы
		/// <summary>
		/// Конструктор класса. Создает и инициализирует его объекты.
		/// </summary>
		public WebFileChooser(DataRow dataRow)
			: base(dataRow)
		{
			// создаем панель
			panel = new Panel();
			// редактор и кнопка
			m_editor = new UltraTextEditor();
			m_button = new UltraButton();

			// база для текущего объекта
			m_control = panel;

			// по завершении конструирования дочерних объектов создается компоновка
			Initialized += new EventHandler(AfterInit);
		}
		#endregion

		#region Методы

		/// <summary>
		/// Runs on Initialized rather than in the constructor so that width and height from the
		/// attributes are already applied to the panel before the children are laid out.
		/// </summary>
		protected void AfterInit(object obj, EventArgs args)
		{
			// добавляем дочерние элементы управления в результирующие им.
			panel.Controls.Add(m_editor);
			panel.Controls.Add(m_button);

			//ставим размеры по умолчанию для базовой панели
			if (!AttributesDictionary.ContainsKey("Width"))
				panel.Width = 200;
			// Defaults apply only when the attributes give no size, so a configured size is never
			// overwritten.
			if (!AttributesDictionary.ContainsKey("Height"))
				panel.Height = 22;

			// отменяем авторазмерность
			m_editor.AutoSize = false;
			// ставим размеры элементам
			m_editor.Height = panel.Height - 3;
			m_button.Height = m_editor.Height;

			// ставим координаты объектам
			m_editor.Top = 2;
			m_button.Top = m_editor.Top;
			m_button.Width = 70;
			// Worked layout for the default 200-wide panel: editor 200 - 6 - 70 = 124 wide at left
			// 2, button at 2 + 124 + 2 = 128, leaving a 2-pixel right margin.
			m_editor.Width = panel.Width - 6 - m_button.Width;
			m_editor.Left = 2;
			m_button.Left = m_editor.Left + m_editor.Width + 2;

			// ставим привязку объектов
			m_editor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			// The editor stretches with the panel while the button stays pinned to the right edge,
			// so resizing keeps the gap between them.
			m_button.Anchor = AnchorStyles.Top | AnchorStyles.Right;

			// инициализируем свойства дочерних элементов управления
			m_button.Text = "Выбрать...";
			// The path can only be changed through the dialog, never typed in.
			m_editor.ReadOnly = true;
			m_editor.ShowOverflowIndicator = true;

			// отслеживаем нажатие на кнопку
			m_button.Click += new EventHandler(ButtonClicked);
		}

		/// <summary>
		/// Cancelling the dialog leaves the current text unchanged.
		/// </summary>
		void ButtonClicked(object obj, EventArgs args)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			if (ofd.ShowDialog() == DialogResult.OK)
				Text = ofd.FileName;
		}

		protected override string GetText()
		{
			return m_editor.Text;
		}

		protected override void SetText(string text)
		{
			m_editor.Text = text;
		}

		public override ControlContent GetContent()
		{
			// Text comes from the editor, but the value is kept separately in m_content and is not
			// changed by choosing a file.
			return new ControlContent(m_editor.Text, m_content.Value);
		}

		public override void SetControlContent(ControlContent controlContent)
		{
			// A null content clears both the shown text and the stored value.
			if (controlContent == null)
			{
				m_editor.Text = null;
				m_content.Value = null;
				return;
			}
			m_editor.Text = controlContent.Text;
			m_content.Value = controlContent.Value;
		}
		#endregion

	}

}
