/*
 * Builds one form control from a database row describing it. The constructor only copies the row's
 * text columns. InitControl then creates the content holder and parses the ATTRIBUTES text into a
 * dictionary. It pushes matching entries onto the WinForms control's writable properties by
 * reflection and stores its own layout and validation keys. Finally it raises Initialized and
 * shifts the control by fixed offsets. Draw places an optional label and the control into a
 * container. Value and Text throw until InitControl has run. The dictionary-call and lost-focus
 * handler lists are run through CallHandlersList. WTab turns an UltraTabControl tab page into such
 * a control and sizes the shared tab control from its attributes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Collections.Specialized;
using System.Reflection;

using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;
using VALSANO.Web.SmartBudget.PelneNo;

using Infragistics.Win.Misc;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinTabControl;

using IControl = VALSANO.Web.SmartBudget.Classes.Legacy.IControl;

namespace VALSANO.Web.SmartBudget.Classes
{
	#region SML Control primitive
	/// <summary>
	/// Управляющий элемент любого типа, должен быть производным от этого класса
	/// </summary>
	public class ControlTemplate : IControl, IDataCoordinates
	{
		#region Private fields
		/// <summary>
		/// Pixel shift added to both the control and its label after their attributes are applied,
		/// so a configured left of 10 ends up at 16.
		/// </summary>
		private const int ControlLeftOffset = 6;
		private const int ControlTopOffset = 4;

        /// <summary>
        /// Taken from NASTR_SHOW_DISABLE untrimmed, or "2" when the column is absent; only its
        /// first character is read by the Enabled getter.
        /// </summary>
        private readonly string m_nastr_show_disable; // Был ли разрешен ввод в контроль (используется при открытии новой сметы - 2 - был разрешен)

		/// <summary>
		/// Created only by InitControl; until then every Value/Text accessor throws
		/// InvalidOperationException.
		/// </summary>
		protected ControlContent m_content;

		private readonly string m_fieldAlias, m_fieldKey, m_fieldData;
        /// <summary>
        /// Filled from the parentControl attribute during InitControl, so it stays empty right
        /// after construction.
        /// </summary>
        private string m_parentCode = "";//has to be set after overridden constructor finished
        private readonly string m_controlDictMethod = "";
        private readonly string m_controlLostFocusMethod = "";

		/// <summary>
		/// Set either through MaxLength, which also calls ProcessMaxLength, or directly from the
		/// FieldLen attribute, which does not.
		/// </summary>
		private int m_maxLength;
		private ControlsCollection m_controlsCollection;

		/// <summary>
		/// Extend flags add the opposite anchor side in GetControlAnchors so the control stretches
		/// with its parent.
		/// </summary>
		private bool m_extendRight, m_extendBottom;
		private bool m_moveRight, m_moveBottom;
        /// <summary>
        /// Stays true unless the AllowEmpty attribute is literally "false"; when false the label
        /// turns bold brown and a green frame is painted.
        /// </summary>
        private bool m_allowEmpty = true;
        private string m_autoStrCalculation = "";

		private readonly string m_aspType, m_objCode, m_className, m_attributes;
		/// <summary>
		/// Parsed from m_attributes in InitControl; null before that, so subclasses reading
		/// AttributesDictionary must wait for Initialized.
		/// </summary>
		private StringDictionary m_attributesDictionary;
		private string m_onValid;
		private readonly string m_title;
		private readonly string m_labelAttribs;
		protected readonly string m_dictionaryCode;

        /// <summary>
        /// Backing stores for the custom add/remove accessors of CallDictionary and LostFocus, run
        /// in subscription order by CallHandlersList.
        /// </summary>
        protected List<ControlHandler> m_callDictionaryHandlersList = new List<ControlHandler>();
        protected List<ControlHandler> m_lostFocusHandlersList = new List<ControlHandler>();

        private string m_dictionaryAddParameter;

		private readonly string m_dictionary_fields_list, m_dictionary_columns_list;

		/// <summary>
		/// Null until a subclass assigns it; the reflection, anchoring, paint hook and offsets in
		/// InitControl all skip a null control.
		/// </summary>
		protected Control m_control;
		private UltraLabel m_label;
		/// <summary>
		/// Raw AutoNumCalculation attribute text, kept unparsed.
		/// </summary>
		protected string m_autoNumCalculation;
		private AutoCalculationBase m_calculatyionObject;

		#endregion

		#region IControl Members

		#region Public properties

		public object Value
		{
			get
			{
				// Guards against use before InitControl, which is where m_content is created.
				if (m_content == null)
					throw new InvalidOperationException("Невозможно получить значение не инициализированного контрола");
				return GetValue();
			}
			set
			{
				if (m_content == null)
					throw new InvalidOperationException("Невозможно присвоить значение не инициализированному контролу");
				SetValue(value);
				// Changed is raised after every assignment, even when the value is unchanged, with
				// EventArgs.Empty as the argument.
				OnChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Получить текстовое значение содержимого контрола
		/// </summary>
		public string Text
		{
			get
			{
				if (m_content == null)
					throw new InvalidOperationException("Невозможно получить значение не инициализированного контрола");
				return GetText();
			}
			set
			{
				if (m_content == null)
					throw new InvalidOperationException("Невозможно присвоить значение не инициализированному контролу");
				SetText(value);
				OnChanged(this, EventArgs.Empty);
			}
		}

		public string ParentCode
		{
			get
			{
				return m_parentCode;
			}
		}

		/// <summary>
		/// Overridable accessors let subclasses read and write the real UI control instead of the
		/// plain content holder.
		/// </summary>
		protected virtual object GetValue()
		{
			return m_content.Value;
		}
		protected virtual void SetValue(object value)
		{
			m_content.Value = value;
		}
		protected virtual string GetText()
		{
			return m_content.Text;
		}
		protected virtual void SetText(string text)
		{
			m_content.Text = text;
		}

		/// <summary>
		/// Присваивает значения, указанные в контенте
		/// </summary>
		/// <param name="controlContent"></param>
		public void SetContent(ControlContent controlContent)
		{
			// After the null check the content is copied field by field into the existing
			// m_content, so InitControl must already have run.
			if (controlContent == null)
				throw new ArgumentNullException("controlContent", "Указано не инициализированное значение controlContent");
			SetControlContent(controlContent);
			OnChanged(this, EventArgs.Empty);
		}
		/// <summary>
		/// Возвращает контент
		/// </summary>
		/// <returns></returns>
		public virtual ControlContent GetContent()
		{
			return m_content; 

		}
		public virtual void Draw(Control container)
		{
			Draw(container, null);
		}
		public virtual void Draw(Control container, UltraToolTipManager uttm)
		{
			// Names the control by its object code. The label is drawn before the control is
			// added, and the tooltip lookup needs the control already in place.
			ThisControl.Name = m_objCode;
			DrawLabel(container);
			container.Controls.Add(ThisControl);

			if (uttm != null)
			{
				UltraToolTipInfo ti = uttm.GetUltraToolTip(ThisControl);
				if (ti != null)
					ti.ToolTipText = m_title;
			}
		}
		/// <summary>
		/// Alias данного контрола
		/// </summary>
		public string Alias
		{
        	get
        	{
        		return m_fieldAlias;
        	}
		}
		public string FieldKey
		{
        	get
        	{
        		return m_fieldKey;
        	}
		}
		public string FieldData
		{
        	get
        	{
        		return m_fieldData;
        	}
		}

		#region IDataCoordinates: контрол - координата своего поля
		string IDataCoordinates.Field
		{
			// This control is a coordinate of its own data field; the field cannot be reassigned.
			get { return m_fieldData; }
			set { throw new NotSupportedException(); }
		}

		bool IDataCoordinates.IsEmpty()
		{
			// A coordinate counts as empty when the control has no field alias.
			return Misc.IsStringEmpty(m_fieldAlias);
		}

		int IDataCoordinates.GetRowNum()
		{
			// A single control always addresses the first row.
			return 0;
		}

		IDataCoordinates IDataCoordinates.SmartCopy(string alias, string field)
		{
			// Creates a new coordinate from the given alias and field only; nothing from this
			// control is carried over.
			return new DataCoordinates(alias, field);
		}
		#endregion
        public string ControlDictMethod
        {
            get
            {
                return m_controlDictMethod;
            }
        }
        public string ControlLostFocusMethod
        {
            get
            {
                return m_controlLostFocusMethod;
            }
        }
		/// <summary>
		/// Максимально допустимое количество символов в данных контейнера
		/// </summary>
		public int MaxLength
		{
        	get
        	{
        		return m_maxLength;
        	}
        	set
        	{
        		m_maxLength = value;
        		ProcessMaxLength();
        	}
		}

		/// <summary>
		/// Коллекция контролов формы, в которой всплывает данный контрол
		/// </summary>
		public ControlsCollection DocumentControls
		{
        	get
        	{
        		return m_controlsCollection;
        	}
        	set
        	{
        		m_controlsCollection = value;
        	}
		}
		/// <summary>
		/// Растягиваться на все оставшееся место по горизонтали
		/// </summary>
		public bool ExtendRight
		{
        	get
        	{
        		return m_extendRight;
        	}
		}
		/// <summary>
		/// Растягиваться на все оставшееся место по вертикали
		/// </summary>
		public bool ExtendBottom
		{
        	get
        	{
        		return m_extendBottom;
        	}
		}
		/// <summary>
		/// Точки привязки - вправо
		/// </summary>
		public bool MoveRight
		{
        	get
        	{
        		return m_moveRight;
        	}
		}
		/// <summary>
		/// Точки привязки - вниз
		/// </summary>
		public bool MoveBottom
		{
        	get
        	{
        		return m_moveBottom;
        	}
		}
		/// <summary>
		/// Тип Аспекта
		/// </summary>
		public string AspType
		{
        	get
        	{
        		return m_aspType;
        	}
		}
		/// <summary>
		/// Код объекта
		/// </summary>
		public string ObjCode
		{
        	get
        	{
        		return m_objCode;
        	}
		}
		/// <summary>
		/// Класс графического элемента
		/// </summary>
		public string ClassName
		{
        	get
        	{
        		return m_className;
        	}
		}
		/// <summary>
		/// Состав доп. характеристик
		/// </summary>
		protected string Attributes
		{
        	get
        	{
        		return m_attributes;
        	}
		}
		public StringDictionary AttributesDictionary
		{
        	get
        	{
        		return m_attributesDictionary;
        	}
		}
		public string OnValid
		{
        	get
        	{
        		return m_onValid;
        	}
		}
		public string Title
		{
        	get
        	{
        		return m_title;
        	}
		}
		/// <summary>
		/// Доп. характеристики для заголовка
		/// </summary>
		protected string LabelAttribs
		{
        	get
        	{
        		return m_labelAttribs;
        	}
		}
		/// <summary>
		/// Справочник
		/// </summary>
		public virtual string DictionaryCode
		{
        	get
        	{
        		return m_dictionaryCode;
        	}
		}
		/// <summary>
		/// Дополнительные параметры для признака справочника
		/// </summary>
		public string DictionaryAddParameter
		{
        	get
        	{
        		return m_dictionaryAddParameter;
        	}
        	set
        	{
        		m_dictionaryAddParameter = value;
        	}
		}
        public string DictionaryFieldsList
        {
            get
            {
                return m_dictionary_fields_list;
            }
        }
        public string DictionaryColumnList
        {
        	get
        	{
        		return m_dictionary_columns_list;
        	}
        }

		/// <summary>
		/// Элемент управления
		/// </summary>
		public Control ThisControl
		{
			get
			{
                // Logs the missing control but still returns null, so callers dereferencing it
                // fail afterwards.
                if (m_control == null)
                {
                    ClientLogger.Error(string.Format("Элемент управления <b>{0}-{1}</b> не найден на форме", m_objCode, m_title));
                }
				return m_control;
			}
		}

		/// <summary>
		/// Надпись
		/// </summary>
		public UltraLabel ControlLabel
		{
			get
			{
				return m_label;
			}
		}

		public bool AllowEmpty
		{
			get
			{
				return m_allowEmpty;
			}
		}
		public bool IsEmpty
		{
			get
			{
				// Reads Text, so it throws before InitControl; whitespace-only text counts as
				// empty.
				return Text == null || Text.Trim() == string.Empty;
			}
		}

		public bool Enabled
        {
            get
            {
                // An enabled control counts as enabled only when the stored flag starts with "2".
                // For "1" or a non-digit the parse leaves 0, so the getter returns false; an empty
                // flag falls back to the control's own state.
                if (ThisControl.Enabled && !Misc.IsStringEmpty(m_nastr_show_disable))
                {
                    short enabled;
                    short.TryParse(m_nastr_show_disable.Substring(0, 1), out enabled);
                    return enabled == 2;
                }
                else
                {
                    return ThisControl.Enabled;
                }
            }
            set
            {
                // The setter writes straight to the control and ignores the stored flag.
                ThisControl.Enabled = value;
            }
        }

        public string AutoStrClaculation
        {
            get
            {
                return m_autoStrCalculation;
            }
        }

        public string AutoNumCalculation
        {
            get
            {
                return m_autoNumCalculation;
            }
        }

        public AutoCalculationBase CalculationObject
        {
        	get
        	{
        		return m_calculatyionObject;
        	}
        	set
        	{
        		m_calculatyionObject = value;
        	}
        }
		#endregion



		#region Public events

		/// <summary>
		/// Событие, возникающее после инициализации контрола
		/// </summary>
		public event EventHandler Initialized;
		/// <summary>
		/// Событие, возникающее при изменении содержимого контрола
		/// </summary>
		public event ControlHandler Changed;
		/// <summary>
		/// Событие, возникающее при вызове справочника
		/// </summary>
		public event ControlHandler CallDictionary
		{
			add
			{
				// Handlers are kept in a list rather than a delegate so CallHandlersList can give
				// each its own args and combine their Proceed flags.
				m_callDictionaryHandlersList.Add(value);
			}
			remove
			{
				m_callDictionaryHandlersList.Remove(value);
			}
		}
		/// <summary>
		/// Событие, возикающее при потере фокуса контролом
		/// </summary>
		public event ControlHandler LostFocus
		{
			add
			{
				m_lostFocusHandlersList.Add(value);
			}
			remove
			{
				m_lostFocusHandlersList.Remove(value);
			}
		}
		#endregion

		#endregion
        /// <summary>
        /// Конструктор управляющего элемента, создаваемого по строке запроса к БД, из которой берутся все его данные и характеристики
        /// </summary>
        /// <param name="dataRow">Строка данных, содержащая характеристики создаваемого контрола</param>
        public ControlTemplate(DataRow dataRow)
		{
			//Тут - содержимое - обязательно этих полей
			m_fieldAlias = dataRow["FIELD_ALIAS"].ToString().Trim();
			// The DataRow indexer throws when a column is missing, so every column read without a
			// Contains check must exist in the query. A DBNull value becomes an empty string
			// through ToString.
			m_fieldData = dataRow["FIELD_DATA"].ToString().Trim();
			m_fieldKey = dataRow["FIELD_KEY"].ToString().Trim();
			//Все эти поля обязательны
			m_aspType = dataRow["ASPTYPE"].ToString().Trim().ToLower();
			// Lower-cased so later comparisons of type, code and class are case-independent;
			// ObjCode is also the control's Name and the tab key in WTab.
			m_objCode = dataRow["OBJ_CODE"].ToString().Trim().ToLower();
			m_className = dataRow["CLASS_NAME"].ToString().Trim().ToLower();
			m_attributes = dataRow["ATTRIBUTES"].ToString().Trim();
			m_title = dataRow["TITLE"].ToString().Trim();
            // The value is left untrimmed, so a leading space would make the Enabled getter read a
            // non-digit.
            m_nastr_show_disable = (dataRow.Table.Columns.Contains("NASTR_SHOW_DISABLE")) ? dataRow["NASTR_SHOW_DISABLE"].ToString(): "2";
			//Ниже - эти поля необязательны
			if (dataRow.Table.Columns.Contains("LABEL_ATTRIBUTES"))
			{
				m_labelAttribs = dataRow["LABEL_ATTRIBUTES"].ToString().Trim();
			}

			m_dictionaryCode = dataRow["DICTIONARY"].ToString().Trim();
			m_dictionaryAddParameter = dataRow["DICTIONARY_ADD_PARAMETERS"].ToString().Trim().ToLower();

			// Spaces are removed, so "CODE, NAME" is stored as "CODE,NAME".
			m_dictionary_fields_list = dataRow["DICTIONARY_FIELDS_LIST"].ToString().Trim().Replace(" ", "");
			m_dictionary_columns_list = dataRow["DICTIONARY_COLUMNS_LIST"].ToString().Trim().Replace(" ", "");


			if (dataRow.Table.Columns.Contains("CONTROL_DICT_METHOD"))
			{
				m_controlDictMethod = dataRow["CONTROL_DICT_METHOD"].ToString().Trim();
			}

			if (dataRow.Table.Columns.Contains("CONTROL_LOST_FOCUS"))
			{
				m_controlLostFocusMethod = dataRow["CONTROL_LOST_FOCUS"].ToString().Trim();
			}
		}


		/// <summary>
		/// По строке атрибутов определяет StringDictionary
		/// </summary>
		/// <param name="attributes"></param>
		/// <returns></returns>
		protected static StringDictionary GetPropertiesDictionary(string attributes)
		{
			// Null or blank attributes give an empty dictionary, so no attribute is applied.
			if (attributes == null || attributes.Trim() == string.Empty)
				return new StringDictionary();
 			// Each line is one name=value pair, and each must contain '='. Only the text between
 			// the first and second '=' is kept, which is why onValid encodes '=' as "_eq_".
 			string[] attributesArray = attributes.Replace("\r", "").Split("\n".ToCharArray());
			string parsedStyle = string.Empty;
			StringDictionary result = new StringDictionary();
			string[] tmp;
			//Разбиваем атрибуты - первый парсинг	name = value
			foreach (string attrib in attributesArray)
			{
				tmp = attrib.Split('=');
				// StringDictionary stores keys lower-cased and Add throws on a duplicate key, so
				// the same attribute given twice, or twice in any letter case, fails the whole
				// parse.
				if (!Misc.IsStringsEqual(tmp[0], "style"))
				{
					// Quotes and every "px" are removed but surrounding spaces are kept, so
					// Width="120px" becomes width → 120.
					result.Add(tmp[0].Trim(' ').ToLower(), tmp[1].Replace("\"", "").Replace("px", ""));
				}
				else
				{
				    // The style value is kept for the second pass; if style appears on several
				    // lines only the last is parsed.
				    parsedStyle = tmp[1].Trim('"');
				}
			}

			// Разбиваем стил - второй парсинг
			tmp = parsedStyle.Split(';');
			string[] prop;
			foreach (string str in tmp)
			{
				prop = str.Split(':');
				if (prop.Length == 2)
				{
					result.Add(prop[0].Trim(' ').ToLower(), prop[1].Replace(" ", "").Replace("\"", "").Replace("px", ""));
				}
			}

			return result;
		}

		/// <summary>
		/// Установить характеристики контролу
		/// </summary>
		/// <param name="attributesDictionary"></param>
		/// <param name="ctrl"></param>
		protected void SetControlAttribs(StringDictionary attributesDictionary, Control ctrl)
		{
            // сначала обрабатываем имеющие соответствие в рефлекции
            SetReflectedControlAttribs(attributesDictionary, ctrl);

            // затем - свои атрибуты
			SetStringControlAttribs(attributesDictionary);
		}

        /// <summary>
        /// Установка отрефлекшенных значений аттрибутов
        /// </summary>
        private void SetReflectedControlAttribs(StringDictionary attributesDictionary, Control ctrl)
        {
            // Returns early when there is no control, so a WTab initialised before Assign gets no
            // reflected properties.
            if (attributesDictionary == null || attributesDictionary.Count == 0 || ctrl == null)
                return;
            PropertyInfo[] props = ctrl.GetType().GetProperties();
            string attrVal;
            Type type;
            foreach (PropertyInfo prop in props)
            {
                // Dictionary keys are lower-case, so any writable public property whose
                // lower-cased name appears is set.
                if (prop.CanWrite && attributesDictionary.ContainsKey(prop.Name.ToLower()))
                {
                    attrVal = attributesDictionary[prop.Name.ToLower()];
                    type = prop.PropertyType;
                    // Only Color, int, short, string and bool properties are converted; properties
                    // of other types are left untouched even when named in the attributes.
                    if (type == typeof(Color))
                    {
                        // Color.FromName takes named colours such as "Red"; an unknown name yields
                        // a colour that is not a known colour rather than an exception.
                        prop.SetValue(ctrl, Color.FromName(attrVal), null);
                    }
                    if (type == typeof(int))
                    {
                        // Failures converting int are swallowed, so a value like "50%" for Width
                        // leaves the property unchanged. Failures for short and bool propagate out
                        // of InitControl or Draw.
                        try
                        {
                            prop.SetValue(ctrl, Convert.ToInt32(attrVal.TrimEnd('\"')), null);
                        }
                        catch
                        {
                            ;
                        }
                    }
                    if (type == typeof(short))
                    {
                        prop.SetValue(ctrl, Convert.ToInt16(attrVal), null);
                    }
                    if (type == typeof(string))
                    {
                        // Bold markers are stripped because WinForms text shows them literally.
                        prop.SetValue(ctrl, attrVal.Replace("<b>", "").Replace("</b>", ""), null);
                    }
                    if (type == typeof(bool))
                    {
                        prop.SetValue(ctrl, Convert.ToBoolean(attrVal.Trim('\"')), null);
                    }
                }
            }
            // The control's enabled state is reset from this object's Enabled, which always reads
            // m_control. When DrawLabel passes the label, the label copies the main control's
            // state.
            ctrl.Enabled = Enabled;
        }

        /// <summary>
        /// Работа со своими аттрибутами
        /// </summary>
        /// <param name="attributesDictionary"></param>
        private void SetStringControlAttribs(StringDictionary attributesDictionary)
        {
            // Keys are looked up in mixed case, but StringDictionary matching ignores case, so
            // "onValid" finds the stored "onvalid".
            if (attributesDictionary == null)
			return;
			char[] trimChars =
			{
				'\"'
			};
			int tmp;
			if (attributesDictionary.ContainsKey("onValid"))
			{
				// Surrounding quotes are removed, then "_eq_" is turned back into '=', which the
				// line parser cannot keep.
				m_onValid = attributesDictionary["onValid"].Trim().Trim('\"');
				m_onValid = m_onValid.Replace("_eq_", "=");
			}
			if (attributesDictionary.ContainsKey("FieldLen"))
			{
				if (int.TryParse(attributesDictionary["FieldLen"], out tmp))
					m_maxLength = tmp;
			}
			if (attributesDictionary.ContainsKey("AllowEmpty"))
			{
				// Only the exact text "false", in any letter case, makes the value required; any
				// other text keeps it optional.
				m_allowEmpty = attributesDictionary["AllowEmpty"].TrimStart(trimChars).TrimEnd(trimChars).ToLower() != "false";
			}
			if (attributesDictionary.ContainsKey("parentControl"))
			{
				m_parentCode = attributesDictionary["parentControl"].TrimStart(trimChars).TrimEnd(trimChars);
			}
			if (attributesDictionary.ContainsKey("ExtendToRight"))
			{
				m_extendRight = attributesDictionary["ExtendToRight"].TrimStart(trimChars).TrimEnd(trimChars).ToLower() == "true";
			}
			if (attributesDictionary.ContainsKey("ExtendToBottom"))
			{
				m_extendBottom = attributesDictionary["ExtendToBottom"].TrimStart(trimChars).TrimEnd(trimChars).ToLower() == "true";
			}
			if (attributesDictionary.ContainsKey("MoveToRight"))
			{
				m_moveRight = attributesDictionary["MoveToRight"].TrimStart(trimChars).TrimEnd(trimChars).ToLower() == "true";
			}
			if (attributesDictionary.ContainsKey("MoveToBottom"))
			{
				m_moveBottom = attributesDictionary["MoveToBottom"].TrimStart(trimChars).TrimEnd(trimChars).ToLower() == "true";
			}
            // This check reads this object's own dictionary rather than the parameter, so a label
            // dictionary passed in from DrawLabel does not affect it.
            if (AttributesDictionary.ContainsKey("AutoStrCalculation"))
            {
                m_autoStrCalculation = AttributesDictionary["AutoStrCalculation"];
            }
            if (attributesDictionary.ContainsKey("AutoNumCalculation"))
            {
                m_autoNumCalculation = attributesDictionary["AutoNumCalculation"];
            }
            // Everything below acts on m_control whichever dictionary was passed, so the call from
            // DrawLabel also re-applies the anchor and Paint hook to the main control.
            if (m_control == null)
                return;
			if (!AllowEmpty)
			{
				// Required controls get a green frame drawn on every repaint.
				m_control.Paint += ThisControl_OnPaint;
			}
			m_control.Anchor = GetControlAnchors(true);
        }

        /// <summary>
        /// The Move flags choose which edge the control sticks to, and Extend adds the other side.
        /// With ExtendRight only, anchors are Left|Top|Right and the control widens; with MoveRight
        /// and ExtendRight both, only Right remains.
        /// </summary>
        private AnchorStyles GetControlAnchors(bool withExtend)
        {
        	AnchorStyles anchor;
        	if (MoveRight)
            {
                anchor = AnchorStyles.Right;
            }
            else
            {
                anchor = AnchorStyles.Left;
            }
            if (MoveBottom)
            {
                anchor |= AnchorStyles.Bottom;
            }
            else
            {
                anchor |= AnchorStyles.Top;
            }
			if (withExtend)
			{
				if (ExtendRight)
				{
					anchor |= AnchorStyles.Right;
				}
				if (ExtendBottom)
				{
					anchor |= AnchorStyles.Bottom;
				}
			}
        	return anchor;
        }
		/// <summary>
		/// Инициализирует параметры контрола
		/// </summary>
		public void InitControl()
		{
			// The order is needed. Content comes first so Value/Text work. The dictionary is
			// parsed before Initialized, whose handlers such as WTab.AfterInit read it. Offsets
			// are added last so they sit on top of any Left/Top set from attributes.
			m_content = new ControlContent();
			m_attributesDictionary = GetPropertiesDictionary(m_attributes);
			SetControlAttribs(m_attributesDictionary, m_control);
			OnInitialized();
			//сдвигаем все - после инициализации коэффициентов сдвига
			if (m_control != null)
			{
				m_control.Left += ControlLeftOffset;
				m_control.Top += ControlTopOffset;
            }

		}

        /// <summary>
        /// Обработка paint control'а - отрисовка на нем зелёной рамки, если значение обязательное
        /// </summary>
        private void ThisControl_OnPaint(Object sender, PaintEventArgs e)
        {
            // A 1-pixel pen inset by 1 pixel; for a 100×20 control the rectangle runs from (1,1)
            // with size 98×18.
            int penWidth = 1;
            Control ctrl = sender as Control;
            Pen pen = new Pen(Color.FromArgb(255, 0, 190, 0));
			pen.Width = penWidth;
            e.Graphics.DrawRectangle(pen, penWidth, penWidth, ctrl.Size.Width - 2 * penWidth, ctrl.Size.Height - 2 * penWidth);
        }
        ///<summary>
        /// Рисуем лейбел слева от контрола
        /// <parameter>placeHolder</parameter> - контролл, в который текстовая метка вставляется
        /// </summary>
		private void DrawLabel(Control placeHolder)
		{
			// A new label is created on each call, replacing any earlier reference in m_label.
			m_label = new UltraLabel();
			m_label.BackColor = Color.Transparent;
			m_label.Appearance.TextVAlign = VAlign.Middle;
			m_label.Text = m_title.Replace("<b>", "").Replace("</b>", "").Trim(' ');
			StringDictionary sd = GetPropertiesDictionary(m_labelAttribs);
			// Label attributes go through the same two steps as the control, including the steps
			// that act on m_control.
			SetControlAttribs(sd, m_label);
            //Если не допустимо пустое значение - жирный коричневый шрифт на лэйбле
			if (!AllowEmpty)
			{
				m_label.Appearance.FontData.Bold = DefaultableBoolean.True;
				m_label.Appearance.ForeColor = Color.Brown;
			}

			m_label.Left += ControlLeftOffset;
			m_label.Top += ControlTopOffset;
			
			
				// Size is measured from the text with a bold font for required fields to match the
				// bold appearance. The +1 covers the truncating cast, so 57.6 wide becomes 58. Any
				// width or height from the label attributes is overwritten here.
				using (Graphics g = m_label.CreateGraphics())
				{
					Font toUse;
					if (AllowEmpty)
					{
						toUse = m_label.Font;
					}
					else
					{
						toUse = new Font(m_label.Font, FontStyle.Bold);
					}
					SizeF size = g.MeasureString(m_label.Text, toUse);
					m_label.Width = (int) size.Width + 1;
					m_label.Height = (int) size.Height + 1;
				}

			// Anchoring ignores the Extend flags, so the label follows the control's edges but
			// never stretches.
			m_label.Anchor = GetControlAnchors(false);

			// The label is added only when it has its own attributes and the title is non-blank;
			// otherwise it exists but is never shown.
			if (sd != null && sd.Count > 0
				&& m_title != null && m_title.Trim() != string.Empty)
			{
				placeHolder.Controls.Add(m_label);
			}
		}

		protected virtual string GetToolTipString()
		{
			// Dumps the thirteen descriptive fields, one per line, for display.
			string template = "AspType: [{0}]\r\nObjCode: [{1}]\r\nClassName: [{2}]\r\nAttributes: [{3}]\r\nTitle: [{4}]\r\nLabelAttribs: [{5}]" +
							  "\r\nDictionary: [{6}]\r\nFieldAlias: [{7}]\r\nFieldData: [{8}]\r\nFieldKey: [{9}]\r\nDictionaryAddParametr: [{10}]" +
							  "\r\nDictionaryFieldsList: [{11}]\r\nDictionaryColumnsList: [{12}]";
			return string.Format(template, m_aspType, m_objCode, m_className, m_attributes, m_title, m_labelAttribs, m_dictionaryCode, m_fieldAlias, 
						m_fieldData, m_fieldKey, m_dictionaryAddParameter, m_dictionary_fields_list, m_dictionary_columns_list);
		}
		/// <summary>
		/// Установить содержимое контрола
		/// </summary>
		/// <param name="content"></param>
		public virtual void SetControlContent(ControlContent content) 
		{
			// Copies into the existing content holder rather than replacing it, so the holder
			// keeps its identity.
			m_content.Text = content.Text;
			m_content.Value = content.Value;
		}

		/// <summary>
		/// Поднять событие после инициализации контрола
		/// </summary>
		protected void OnInitialized()
		{
			if (Initialized != null)
			{
				Initialized(this, EventArgs.Empty);
			}
		}
        /// <summary>
        /// Поднять сообщение об изменении значения в контроле
        /// </summary>
        public void OnChanged(object sender, object argument)
        {
            if (Changed != null)
            {
                // The sender argument is ignored; this control is always reported as the sender.
                Changed(this, new ControlHandlerArgs(argument));
            }
        }
		/// <summary>
		/// Поднять событие, связанное с потерей данным контролом фокуса
		/// <returns>false, если отменить событие потерять фокус</returns>
		/// </summary>
		public bool OnLostFocus(ControlTemplate sender, object argument)
		{
            return CallHandlersList(sender, argument, m_lostFocusHandlersList);
		}
		/// <summary>
		/// Поднять сообщение о вызове справочника
		/// <returns>false, если отменить дальнейшую обработку события после окончательной обработки </returns>
		/// </summary>
		public bool OnCallDictionary(ControlTemplate sender, object argument)
		{
            return CallHandlersList(sender, argument, m_callDictionaryHandlersList);
		}

		/// <summary>
		/// Вызывают заданный список обработчиков и передают результат его работы
		/// </summary>
		/// <param name="handlersList"></param>
		/// <param name="sender"></param>
		/// <param name="argument"></param>
		/// <returns></returns>
		protected static bool CallHandlersList(ControlTemplate sender, object argument, List<ControlHandler> handlersList)
		{
			// Every handler runs, each with fresh args; the result is true if any handler set
			// Proceed, and false for an empty list.
			bool result = false;
			foreach (ControlHandler handler in handlersList)
			{
				ControlHandlerArgs args = new ControlHandlerArgs(argument);
				handler(sender, args);
				result = result || args.Proceed;
			}
			return result;
		}
		/// <summary>
		/// Обработка установки максимального количества данных, добалвяемых в контейнер
		/// </summary>
		protected virtual void ProcessMaxLength()
		{
		}

		public virtual bool Validate()
		{
		    return true;
		}

		protected virtual void SetHandlers(bool state)
		{
			
		}
		
		/// <summary>
		/// Освободить ресурсы
		/// </summary>
		public void Release()
		{
			// Subclasses detach their handlers first, then the control and label are taken off
			// whatever containers hold them.
			SetHandlers(false);
			if (ThisControl != null && ThisControl.Parent!=null)
			{
				ThisControl.Parent.Controls.Remove(ThisControl);
			}
			if (m_label != null && m_label.Parent != null)
			{
				m_label.Parent.Controls.Remove(m_label);
				
			}
		}

	}
	#endregion
}

namespace VALSANO.Web.SmartBudget.Classes
{
	#region SML WTab
	/// <summary>
	/// One tab page of a shared UltraTabControl treated as a form control; its geometry comes from
	/// the attributes parsed in InitControl.
	/// </summary>
	public class WTab: ControlTemplate
	{
		#region WTab private fields
		/// <summary>
		/// The tab control is shared by all tabs assigned to it.
		/// </summary>
		private UltraTabControl m_allTabsParent;
		private int m_tabLeft, m_tabTop;
		private int m_tabWidth, m_tabHeight;
		private UltraTab m_thisTab;
		#endregion
		#region WTab public properties
		public UltraTabControl Parent
		{
			get
			{
				return m_allTabsParent;
			}
		}
		
		public int Left
		{
			get
			{
				return m_tabLeft;
			}
		}
		
		public int Top
		{
			get
			{
				return m_tabTop;
			}
		}
		
		public int Width
		{
			get
			{
				return m_tabWidth;
			}
		}
		
		public int Height
		{
			get
			{
				return m_tabHeight;
			}
		}
		#endregion
		
		public WTab(DataRow dataRow): base(dataRow)
		{
			// Hooked here so geometry is read as soon as InitControl has built
			// AttributesDictionary.
			Initialized += AfterInit;
		}
		
		protected void AfterInit(object obj, System.EventArgs args)
		{
			if (AttributesDictionary.ContainsKey("left"))
			{
				// An unparsable value is logged and TryParse leaves the field at 0.
				if (!int.TryParse(AttributesDictionary["left"], out m_tabLeft))
				{
		            ClientLogger.Error("Ошибочное значение left для TabControl");
				}
			}
			if (AttributesDictionary.ContainsKey("top"))
			{
				if (!int.TryParse(AttributesDictionary["top"], out m_tabTop))
				{
		            ClientLogger.Error("Ошибочное значение top для TabControl");
				}
			}
			if (AttributesDictionary.ContainsKey("width"))
            {
                // A trailing '%' is dropped, so "50%" stores 50 here; InitParentTabControl later
                // replaces this with pixels.
                if (AttributesDictionary["width"] != null && !int.TryParse(AttributesDictionary["width"].TrimEnd('%'), out m_tabWidth))
                {
                	ClientLogger.Error("Ошибочное значение width для TabControl");
                }
            }
			if (AttributesDictionary.ContainsKey("height"))
			{
                if (!int.TryParse(AttributesDictionary["height"], out m_tabHeight))
                {
                	ClientLogger.Error("Ошибочное значение height для TabControl");
                }
			}
            if (AttributesDictionary.ContainsKey("TabButtonStyle"))
            {
                StringDictionary sd = ParseStyle(AttributesDictionary["TabButtonStyle"]);
                // When the button style gives its own top, the tab moves up to it and the height
                // grows by the difference, so the bottom edge stays. With top 40, height 300 and
                // button top 20, height becomes 320 and top 20. m_tabTop and m_tabHeight keep the
                // earlier values.
                if (sd.ContainsKey("top") && AttributesDictionary.ContainsKey("top"))
                {
                    int btnTop, tabTop, tabHeight;
                    if (int.TryParse(sd["top"], out btnTop) && int.TryParse(AttributesDictionary["top"], out tabTop)
                        && AttributesDictionary.ContainsKey("height") && int.TryParse(AttributesDictionary["height"], out tabHeight))
                    {
                        AttributesDictionary["height"] = (tabHeight + tabTop - btnTop).ToString();
                    }
                    AttributesDictionary["top"] = sd["top"];
                }
            }
		}
		
		public void Assign(UltraTabControl parent)
		{
			m_allTabsParent = parent;
			// The tab is keyed by ObjCode and stays hidden until Draw. Its page becomes m_control,
			// so InitControl must run after this for attributes and offsets to reach the page.
			m_thisTab = m_allTabsParent.Tabs.Add(ObjCode);
			m_thisTab.Visible = false;
			m_thisTab.TabPage.AutoScroll = true;
			m_control = m_thisTab.TabPage;
		}

        private static StringDictionary ParseStyle(string style)
        {
            // Same property:value parsing as the style pass in GetPropertiesDictionary, returning
            // an empty dictionary for empty input.
            StringDictionary sd = new StringDictionary();
            if (Misc.IsStringEmpty(style))
                return sd;
            string[] styles = style.Split(';');
            string[] prop;
            foreach (var s in styles)
            {
                prop = s.Split(':');
                if (prop.Length == 2)
                {
                    sd.Add(prop[0].Trim(' ').ToLower(), prop[1].Replace(" ", "").Replace("\"", "").Replace("px", ""));
                }
            }
            return sd;
        }

		public void InitParentTabControl(Rectangle bounds)
		{
			// Convert.ToInt32 returns 0 for a missing key's null, but Width and Height must be
			// present because IndexOf is called on them.
			int top = Convert.ToInt32(AttributesDictionary["top"]);
			int left = Convert.ToInt32(AttributesDictionary["left"]);
			int width, height;
			string strWidth = AttributesDictionary["Width"];
			if (strWidth.IndexOf('%') < 0)
			{
				width = Convert.ToInt32(strWidth);
			}
			else
			{
				// Percentages scale the given bounds with integer arithmetic: 50% of an 801-pixel
				// width gives 400.
				width = Convert.ToInt32(strWidth.Trim('%')) * bounds.Width / 100;
			}
			string strHeigth = AttributesDictionary["Height"];
			if (strHeigth.IndexOf('%') < 0)
			{
				height = Convert.ToInt32(strHeigth);
			}
			else
			{
				height = Convert.ToInt32(strHeigth.Trim('%')) * bounds.Height / 100;
			}
			m_tabWidth = width;
			m_tabHeight = height;
			// Sets position and size on the shared tab control and turns off docking so the
			// explicit bounds apply.
			m_allTabsParent.Location = new Point(left, top);
			m_allTabsParent.Size = new Size(width, height);
			m_allTabsParent.Dock = DockStyle.None;
		}

		/// <summary>
		/// Does not call the base Draw: no label, tooltip or container insert, only showing the tab
		/// and setting its caption from TabButtonTitle.
		/// </summary>
		public override void Draw(Control placeHolder, Infragistics.Win.UltraWinToolTip.UltraToolTipManager uttmFormEdit)
		{
			m_thisTab.Visible = true;
			if (AttributesDictionary.ContainsKey("TabButtonTitle"))
			{
				m_thisTab.Text = AttributesDictionary["TabButtonTitle"];
			}
		}
		protected override string GetToolTipString()
		{
			string template = "AspType: [{0}]\r\nObjCode: [{1}]\r\nClassName: [{2}]\r\nAttributes: [{3}]\r\nTitle: [{4}]" +
							  "\r\nLabelAttribs: [{5}]\r\nDictionary: [{6}]\r\nFieldAlias: [{7}]\r\nFieldData: [{8}]\r\nFieldKey: [{9}]" +
							  "\r\nDictionaryAddParameter: [{10}]\r\nDictionaryFieldsList: [{11}]\r\nDictionaryColumnsList: [{12}]";
			return string.Format(template, AspType, ObjCode, ClassName, Attributes, Title, LabelAttribs, DictionaryCode, Alias, 
									FieldData, FieldKey, DictionaryAddParameter, DictionaryFieldsList, DictionaryColumnList);
		}
	}
	#endregion
}
