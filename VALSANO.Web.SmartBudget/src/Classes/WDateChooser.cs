/*
 * Supplies a date input, built on an Infragistics UltraDateTimeEditor and created from a DataRow,
 * for the ControlTemplate base. The constructor assigns the editor to the base's m_control. The
 * editor is configured only when the base raises Initialized, and at that point ValueChanged is
 * wired to the base's OnChanged. Content and text are read and written as the editor's text, while
 * SqlConvertibleText gives the date in the database format.
 */
namespace VALSANO.Web.SmartBudget.Classes
{
	using System;	
	using Infragistics.Win;
	using Infragistics.Win.UltraWinEditors;
	using VALSANO.Web.SmartBudget.KSPrimary;

	/// <summary>
	/// Панель ввода даты
	/// </summary>
	public class WDateChooser : VALSANO.Web.SmartBudget.Classes.ControlTemplate
	{
		private UltraDateTimeEditor m_dateTimeControl;

		public WDateChooser(
			System.Data.DataRow dataRow)
			: base(dataRow)
		{
			m_dateTimeControl = new UltraDateTimeEditor();

			Initialized += new System.EventHandler(AfterInit);

			m_control = m_dateTimeControl;
		}

		private void AfterInit(object sender, System.EventArgs args)
		{
			m_dateTimeControl.AutoSize = false;

			m_dateTimeControl.DisplayStyle = EmbeddableElementDisplayStyle.Office2007;

			SetHandlers(true);
		}

		/// <summary>
		/// Attaches or detaches OnChanged. Removing a freshly created delegate works because
		/// delegates compare by target and method, and removing one that is not attached does
		/// nothing.
		/// </summary>
		protected override void SetHandlers(bool state)
		{
			if(state == true)
			{
				m_dateTimeControl.ValueChanged += new System.EventHandler(OnChanged);
			}
			else
			{
				m_dateTimeControl.ValueChanged -= new System.EventHandler(OnChanged);
			}
		}

		public override void SetControlContent(ControlContent controlContent)
		{
			m_dateTimeControl.Text = controlContent.Text;			
		}

		/// <summary>
		/// Value and Text both carry the editor text when a value is set, and both are empty
		/// strings when the editor holds no value.
		/// </summary>
		public override ControlContent GetContent()
		{
			ControlContent controlContent = new ControlContent();

			if(m_dateTimeControl.Value != null)
			{
				controlContent.Value = m_dateTimeControl.Text;
				controlContent.Text = m_dateTimeControl.Text;
			}
			else
			{
				controlContent.Value = "";
				controlContent.Text = "";
			}

			return controlContent;
		}

		protected override object GetValue()
		{
			return null;			
		}
		
		protected override void SetValue(object value)
		{
			// do nothing		
		}

		protected override string GetText()
		{
			return m_dateTimeControl.Text;
		}
		
		protected override void SetText(string text)
		{
			m_dateTimeControl.Text = text;			
		}

        /// <summary>
        /// Преобразует текущее значение даты к формату ожидаемому БД.
        /// </summary>
        public string SqlConvertibleText
        {
            get
            {
                return DateTimeConverter.ConvertDBDate(m_dateTimeControl.DateTime);
            }

            set
            {
                m_dateTimeControl.Text = value;
            }
        }
	}
}
