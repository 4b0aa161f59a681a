/*
 * Turns a column definition into a WinForms control with an optional caption label. The
 * constructor reads the definition's XML attributes into a dictionary, and that dictionary sets
 * layout flags, size strings, max length and parent code. Init runs the subclass hooks and events
 * in a fixed order, applies the attributes to the view, initialises child controls, then anchors
 * and offsets the view. Draw places the label and then the view into a container. Value changes go
 * through OnChanged, which uses the m_changing flag to stop re-entry. Editable changes and
 * UpdateData pass down to the child controls.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolTip;
using System.Xml;
using VALSANO.Web.SmartBudget.Controls;


namespace VALSANO.Web.SmartBudget.Controls
{
   public class ControlTemplate : IControl, IBaseEventsProvider, IBaseEvents, IDrawable, IDisposable
    {
        private UltraLabel m_label;
        /// <summary>
        /// Green used for the 1-pixel outline that ThisControl_OnPaint draws around required
        /// controls.
        /// </summary>
        private readonly Color m_requiredColor = Color.FromArgb(0xFF, 0x00, 0xBE, 0x00);
        public static readonly Color ReadonlyColor = Color.FromArgb(0xFF, 0xDD, 0xDD, 0xDD);

        /// <summary>
        /// Re-entrancy guard for OnChanged: while it is true, nested change notifications return
        /// true without raising Changed.
        /// </summary>
        private bool m_changing;
        private IControlView m_view;
        /// <summary>
        /// Pixel shift added to top-level views in Init and to every label in DrawLabel, after any
        /// position the attributes set.
        /// </summary>
        public const int ControlLeftOffset = 6;
        public const int ControlTopOffset = 4;

        /// <summary>
        /// A subclass sets this in its constructor. Init and Draw do nothing while it is null.
        /// </summary>
        protected IControlView CtrlView
        {
            get { return m_view; }
            set { m_view = value; }
        }

        protected IControlController Controller { get; set; }

        #region Реализация IDrawable
        /// <summary>
        /// Raw text from the "Width" attribute; it stays "0" when the attribute is absent.
        /// </summary>
        public string WidthStr { get { return m_widthStr; } protected set { m_widthStr = value; } }


        public string HeightStr { get { return m_heightStr; } protected set { m_heightStr = value; } }

        private string m_widthStr = "0";
        private string m_heightStr = "0";

        public Rectangle Bounds
        {
            get { return m_view.Bounds; }
        }

        /// <summary>
        /// Subclasses return false to suppress the caption label, and DrawLabel then returns at
        /// once.
        /// </summary>
        protected virtual bool DrawWithLabel
        {
            get { return true; }
        }

        #endregion

        #region Реализация IControl

        public ColumnDescription Definition
        {
            get { return m_definition; }
        }

        public IControlsCollection Controls
        {
            get { return m_parentControls; }
        }

        public bool Enabled
        {
            get
            {
                // A disabled view or an empty NastrShowDisable gives the plain view state.
                if (!GetEnabled() || Misc.IsStringEmpty(Definition.NastrShowDisable))
                {
                    return GetEnabled();
                }
                short temp;
                // Otherwise the control counts as enabled only when the first character parses to
                // 2. For example "2" or "21" gives true, while "1" or "x" gives false.
                return short.TryParse(Definition.NastrShowDisable.Substring(0, 1), out temp) && (temp == 2);
            }
            set { SetEnabled(value); }
        }

        public bool Visible
        {
            get { return m_visible; }
            // The flag is stored before the view and label are changed, so the getter matches even
            // if SetVisible throws.
            set
            {
                m_visible = value;
                SetVisible(value);
            }
        }


        public virtual string Title
        {
            // Returns null until DrawLabel has created the label, and after the label is disposed.
            get { return m_label != null && !m_label.IsDisposed ? m_label.Text : null; }
            set
            {
                if (m_label != null && !m_label.IsDisposed)
                {
                    m_label.Text = value;
                }
            }
        }

        public EditableModes Editable
        {
            get { return m_editable; }
            set
            {
                m_editable = value;
                // Raising EditableChanged also pushes the new mode down to every child control.
                OnEditableChanged();
            }
        }


        public bool ExtendRight
        {
            get { return m_extendRight; }
        }


        public bool ExtendBottom
        {
            get { return m_extendBottom; }
        }


        public bool MoveRight
        {
            get { return m_moveRight; }
        }


        public bool MoveBottom
        {
            get { return m_moveBottom; }
        }


        public bool AllowEmpty
        {
            get { return m_allowEmpty; }
            set
            {
                m_allowEmpty = value;
                // Restyles and resizes the label at once, so the label must already exist from
                // DrawLabel.
                DrawAllowEmptyLabel();
            }
        }


        public int MaxLength
        {
            get { return m_maxLength; }
            set { m_maxLength = value; }
        }


        public string ParentCode
        {
            get { return m_parentCode; }
        }


        public virtual bool IsEmpty
        {
            get
            {
                // The base emptiness check is just the view's text; subclasses with non-text
                // values override it.
                return Misc.IsStringEmpty(CtrlView.GetText());
            }
        }

        public bool IsSyncControl
        {
            get
            {
                if ((m_definition == null) || (Misc.IsStringEmpty(m_definition.AspType)))
                {
                    return false;
                }
                // A definition whose AspType starts with "rc_" in any case (e.g. "RC_grid") is a
                // sync control, so SyncRow forwards to SyncData for it.
                return m_definition.AspType.StartsWith("rc_", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public string AutoStrClaculation
        {
            get
            {
                return m_autoStrCalculation;
            }
        }
        private string m_autoStrCalculation = "";
        public string AutoNumCalculation
        {
            get
            {
                return m_autoNumCalculation;
            }
        }

        /// <summary>
        /// Settings parsed from the definition's "ctrl" attribute section. StringDictionary keys
        /// are case-insensitive, so lookups like "FieldLen" match any casing.
        /// </summary>
        internal StringDictionary AttributesDictionary
        {
            get { return m_attributesDictionary; }
        }
        #endregion

        private bool m_visible = true;
        private EditableModes m_editable = EditableModes.ENABLED;
        private bool m_allowEmpty = true;
        private bool m_extendRight;
        private bool m_extendBottom;
        private bool m_moveRight;
        private bool m_moveBottom;
        private int m_maxLength;
        private string m_parentCode = "";
        private readonly ColumnDescription m_definition;
        private readonly IControlsCollection m_parentControls;
        private string m_autoNumCalculation;
        #region Конструктор объекта

        /// <summary>
        /// Requires a non-null definition and a non-null controls collection, because its Document
        /// seeds the child collection.
        /// </summary>
        public ControlTemplate(ColumnDescription def, IControlsCollection controls)
        {
            if (def == null)
            {
                throw new ArgumentNullException("def", "Невозможно инициализировать контрол значением null");
            }
            m_parentControls = controls;
            m_definition = def;
            m_childs = new ControlsCollection(controls.Document);
            // The dictionary must be built before InitAttribs, which reads it both directly and
            // through AttributesDictionary.
            m_attributesDictionary = GetPropertiesDictionary(m_definition.Attributes, "ctrl");
            #region Set Properties
            // Editable and AllowEmpty are copied into fields here so their setters' side effects,
            // which need a view and label, are skipped during construction.
            m_editable = m_definition.Editable;
            m_allowEmpty = m_definition.AllowEmpty;
            InitAttribs(m_attributesDictionary);
            // Applied after InitAttribs, so a non-empty ParentObject overrides any "parentControl"
            // attribute.
            if (!Misc.IsStringEmpty(def.ParentObject))
            {
                m_parentCode = def.ParentObject;
            }
            #endregion
        }

        /// <summary>
        /// Expects XML shaped as an attr element holding a section named by key ("ctrl" or "lbl"),
        /// whose child elements each carry a name attribute and a text value. It returns name to
        /// text, with later duplicates overwriting earlier ones.
        /// </summary>
        protected static StringDictionary GetPropertiesDictionary(string attributes, string key)
        {
            if (Misc.IsStringEmpty(attributes))
            {
                return new StringDictionary();
            }
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the attribute XML are not
            // fetched.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(attributes);
            StringDictionary attributesDictionary = new StringDictionary();
            // Only top-level nodes are scanned, so the attr element has to be the document
            // element.
            foreach (XmlNode node in xmlDocument.ChildNodes)
            {
                if (node is XmlElement && node.Name.Equals("attr", StringComparison.InvariantCultureIgnoreCase))
                {
                    foreach (XmlNode xmlNode in node.ChildNodes)
                    {
                        if (xmlNode is XmlElement && xmlNode.Name.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                        {
                            foreach (XmlNode n in xmlNode.ChildNodes)
                            {
                                if (n is XmlElement)
                                {
                                    // Every element inside the section needs a name attribute.
                                    // Without one, the Attributes lookup returns null and this
                                    // line throws.
                                    string attr = n.Attributes["name"].Value.Trim();
                                    if (attributesDictionary.ContainsKey(attr))
                                    {
                                        attributesDictionary[attr] = n.InnerText;
                                    }
                                    else
                                    {
                                        attributesDictionary.Add(attr, n.InnerText);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // A "style" entry is broken into separate properties that overwrite same-named
            // entries, and the raw "style" key is then dropped.
            if (attributesDictionary.ContainsKey("style"))
            {
                StringDictionary styleProps = GetStyleProperties(string.Format("{0}=\"{1}\"", "style", attributesDictionary["style"]));
                foreach (string key1 in styleProps.Keys)
                {
                    if (attributesDictionary.ContainsKey(key1))
                    {
                        attributesDictionary[key1] = styleProps[key1];
                    }
                    else
                    {
                        attributesDictionary.Add(key1, styleProps[key1]);
                    }
                }
                attributesDictionary.Remove("style");
            }
            return attributesDictionary;
        }

        /// <summary>
        /// Parses CSS-like "key: value; key: value" text into a dictionary of lower-cased keys and
        /// unit-free values.
        /// </summary>
        protected static StringDictionary GetStyleProperties(string style)
        {
            if (Misc.IsStringEmpty(style))
            {
                return new StringDictionary();
            }
            StringDictionary attributesDictionary = new StringDictionary();
            string[] atts = style.Split(';');

            foreach (string att in atts)
            {
                string[] keyValue = att.Split(':');
                // Pieces with no colon, or with more than one, are skipped. A key repeated in the
                // same string makes Add throw.
                if (keyValue.Length == 2)
                {
                    attributesDictionary.Add(
                        keyValue[0].Trim(' ').ToLower(),
                        keyValue[1].Replace(" ", "").Replace("\"", "").Replace("px", ""));
                }
            }
            return attributesDictionary;
        }

        /// <summary>
        /// Maps known attribute names onto fields. Each flag is true only when its trimmed,
        /// unquoted value equals "true" in any case.
        /// </summary>
        private void InitAttribs(StringDictionary attributesDictionary)
        {
            if (attributesDictionary == null)
            {
                return;
            }
            // Values may arrive wrapped in double quotes, so those are trimmed off before
            // comparison.
            char[] charArray = { '\"' };
            int num;
            // A missing or non-numeric FieldLen leaves MaxLength at 0.
            if (attributesDictionary.ContainsKey("FieldLen") && int.TryParse(attributesDictionary["FieldLen"], out num))
            {
                m_maxLength = num;
            }
            
            if (attributesDictionary.ContainsKey("parentControl"))
            {
                m_parentCode = attributesDictionary["parentControl"].TrimStart(charArray).TrimEnd(charArray);
            }
            if (attributesDictionary.ContainsKey("ExtendToRight"))
                m_extendRight = attributesDictionary["ExtendToRight"].TrimStart(charArray).TrimEnd(charArray).Trim().Equals("true", StringComparison.InvariantCultureIgnoreCase);
            if (attributesDictionary.ContainsKey("ExtendToBottom"))
                m_extendBottom = attributesDictionary["ExtendToBottom"].TrimStart(charArray).TrimEnd(charArray).Trim().Equals("true", StringComparison.InvariantCultureIgnoreCase);
            if (attributesDictionary.ContainsKey("MoveToRight"))
                m_moveRight = attributesDictionary["MoveToRight"].TrimStart(charArray).TrimEnd(charArray).Trim().Equals("true", StringComparison.InvariantCultureIgnoreCase);
            if (attributesDictionary.ContainsKey("MoveToBottom"))
                m_moveBottom = attributesDictionary["MoveToBottom"].TrimStart(charArray).TrimEnd(charArray).Trim().Equals("true", StringComparison.InvariantCultureIgnoreCase);
            if (attributesDictionary.ContainsKey("AutoStrCalculation"))
                m_autoStrCalculation = attributesDictionary["AutoStrCalculation"];
            if (attributesDictionary.ContainsKey("AutoNumCalculation"))
                m_autoNumCalculation = attributesDictionary["AutoNumCalculation"];
            // AttributesDictionary returns the field assigned in the constructor, so this is the
            // same dictionary as the parameter.
            if (AttributesDictionary.ContainsKey("Width"))
            {
                m_widthStr = AttributesDictionary["Width"];
            }

            if (AttributesDictionary.ContainsKey("Height"))
            {
                m_heightStr = AttributesDictionary["Height"];
            }

            if (AttributesDictionary.ContainsKey("Visible"))
            {
                // bool.Parse accepts only "True" or "False" in any case. Any other text throws
                // FormatException out of the constructor.
                m_visible = bool.Parse(AttributesDictionary["Visible"]);
            }
        }

        #endregion Конструктор объекта

        /// <summary>
        /// Validates depth-first: it stops at the first child whose UpdateData fails, and only then
        /// raises this control's own Update event.
        /// </summary>
        public bool UpdateData()
        {
            if (ChildControls != null)
            {
                foreach (IControl control in ChildControls)
                {
                    if (!control.UpdateData())
                    {
                        return false;
                    }
                }
            }
            return OnUpdate();
        }

        /// <summary>
        /// Non-sync controls return false without calling SyncData.
        /// </summary>
        public bool SyncRow(IDataCoordinates coord, object value)
        {
            return IsSyncControl && SyncData(coord, value);
        }

        /// <summary>
        /// Base implementation throws, so any control whose AspType starts with "rc_" needs an
        /// override to avoid NotSupportedException.
        /// </summary>
        protected virtual bool SyncData(IDataCoordinates coord, object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Styles a required label bold brown, then fits the label to its measured text.
        /// </summary>
        private void DrawAllowEmptyLabel()
        {
            if (!AllowEmpty)
            {
                // обязательный контрол
                m_label.Appearance.FontData.Bold = DefaultableBoolean.True;
                m_label.Appearance.ForeColor = Color.Brown;
            }


            // When the control is required, the text is measured with the bold font, which matches
            // the bold style just applied to the label.
            using (var g = m_label.CreateGraphics())
            {
                var f = (AllowEmpty) ? m_label.Font : new Font(m_label.Font, FontStyle.Bold);
                var size = g.MeasureString(m_label.Text, f);
                // It resizes when the label is wider than the text, or when the text overflows a
                // non-wrapping label. Example: a 200px label holding 80px of text shrinks to 81px.
                if (m_label.Width > size.Width || (!m_label.WrapText && size.Width > m_label.Width))
                {
                    m_label.Width = (int)size.Width + 1;
                    m_label.Height = (int)size.Height + 1;
                }
            }
        }

        /// <summary>
        /// Builds the caption: plain title text, then "lbl" attributes, then offsets, required
        /// styling and anchors. It is attached only when label attributes exist and the title is
        /// non-empty.
        /// </summary>
        private void DrawLabel(Control placeHolder)
        {
            if (!DrawWithLabel)
            {
                return;
            }
            // The label is created once and reused, so a redraw restyles the same UltraLabel.
            if (m_label == null)
                m_label = new UltraLabel();
            m_label.WrapText = false;
            m_label.BackColor = Color.Transparent;
            m_label.Appearance.TextVAlign = VAlign.Middle;
            // Only the literal <b> and </b> tags are stripped, and only spaces are trimmed.
            m_label.Text = m_definition.Title.Replace("<b>", "").Replace("</b>", "").Trim(' ');

            // Label settings come from the "lbl" section of the same attribute XML that feeds the
            // control's "ctrl" section.
            var dict = GetPropertiesDictionary(m_definition.Attributes, "lbl");

            ControlView.SetReflectedControlAttribs(dict, m_label);

            // Added after the reflected attributes, so an attribute Left of 10 ends at 16 and an
            // attribute Top of 20 ends at 24.
            m_label.Left += ControlLeftOffset;
            m_label.Top += ControlTopOffset;

            DrawAllowEmptyLabel();

            m_label.Anchor = ControlView.GetControlAnchors(this, false);
            m_label.Visible = Visible;

            if (dict != null && dict.Count > 0 && !string.IsNullOrEmpty(m_definition.Title))
                placeHolder.Controls.Add(m_label);
        }

        /// <summary>
        /// Debug text listing the definition's fields. Three slots print literal placeholder names
        /// rather than values.
        /// </summary>
        public virtual string GetToolTipString()
        {
            return string.Format("AspType: [{0}]\r\nObjCode: [{1}]\r\nClassName: [{2}]\r\nAttributes: [{3}]\r\nTitle: [{4}]"
                                 + "\r\nLabelAttribs: [{5}]\r\nDictionary: [{6}]\r\nFieldAlias: [{7}]\r\nFieldData: [{8}]\r\nFieldKey: [{9}]"
                                 + "\r\nDictionaryAddParametr: [{10}]\r\nDictionaryFieldsList: [{11}]\r\nDictionaryColumnsList: [{12}]",
                                 m_definition.AspType, m_definition.ObjCode, m_definition.ClassName, m_definition.Attributes, m_definition.Title,
                                 "m_definition.LabelAttributes", m_definition.ControlDictMethod, m_definition.Alias, m_definition.FieldData,
                                 m_definition.FieldKey, m_definition.DictionaryAddParameter, "m_dictionary_fields_list", "m_dictionary_columns_list");
        }

        #region Работа с событиями

        public event EventHandler BeforeInit;

        public event EventHandler AfterInit;

        public event EventHandler AfterDraw;

        /// <summary>
        /// With several subscribers, the delegate call returns the result of the last handler only.
        /// </summary>
        public event BoolHandler Update;


        protected void OnBeforeInit()
        {
            if (BeforeInit != null)
            {
                BeforeInit(this, EventArgs.Empty);
            }
        }

        protected void OnAfterInit()
        {
            if (AfterInit != null)
            {
                AfterInit(this, EventArgs.Empty);
            }
        }

        protected void OnAfterDraw()
        {
            if (AfterDraw != null)
            {
                AfterDraw(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// No subscribers means success.
        /// </summary>
        protected bool OnUpdate()
        {
            return Update == null || Update(this);
        }


        #endregion

        /// <summary>
        /// Runs first in Init, before BeforeInit is raised; subclasses typically create their view
        /// here.
        /// </summary>
        protected virtual void BeforeInitControl()
        {

        }

        #region Объявление событий

        public event ColumnHandler CallDictionary;

        public event ColumnHandler Validate;

        public event ColumnHandler Changed;

        public event BoolHandler EditableChanged;

        #endregion

        #region Initialization

        protected virtual void AfterInitControl()
        {

        }

        /// <summary>
        /// The order is: hook, BeforeInit, attributes, children, hook, AfterInit, anchors, paint,
        /// offset. A view still null after the first hook ends Init early, so no children are
        /// initialised and AfterInit is not raised.
        /// </summary>
        public void Init()
        {
            BeforeInitControl();

            OnBeforeInit();
            if (m_view == null)
            {
                return;
            }
            // The control's "ctrl" attributes are applied before the offsets below, so positions
            // set in the attributes are shifted.
            m_view.SetReflectedControlAttribs(m_attributesDictionary);

            #region Init Children
            m_childs.Init();
            #endregion

            AfterInitControl();

            OnAfterInit();

            // Anchors are bound with extension enabled, so the ExtendRight/ExtendBottom-style
            // flags take part.
            m_view.BindAnchors(true);
            m_view.Paint += ThisControl_OnPaint;
            // Only top-level controls are offset. A child's position is relative to its parent
            // control, so an extra offset there would stack.
            if (Misc.IsStringEmpty(ParentCode))
            {
                m_view.Left += ControlLeftOffset;
                m_view.Top += ControlTopOffset;
            }
        }

        #endregion Initialization

        #region Обработка данных

        /// <summary>
        /// In the base class this re-enters OnChanged, which returns true at once because the guard
        /// flag is already set.
        /// </summary>
        private bool SetText(IDataCoordinates coord, string value)
        {
            return OnChanged(coord, value);
        }

        public virtual bool SetValue(IDataCoordinates coord, object value)
        {
            return OnChanged(coord, value);
        }
        #endregion

        #region Событияи события InfraWinGridResultSet

        /// <summary>
        /// Subscribed in Init. Required controls get a 1px outline inset by one pixel, e.g. a
        /// 100x20 control gets a 98x18 rectangle at (1,1).
        /// </summary>
        private void ThisControl_OnPaint(object sender, PaintEventArgs e)
        {
            if (AllowEmpty)
            {
                return;
            }
            var ctrl = (Control)sender;
            var pen = new Pen(m_requiredColor) { Width = 1 };
            e.Graphics.DrawRectangle(pen, 1, 1, ctrl.Size.Width - 2, ctrl.Size.Height - 2);
        }

        #endregion

        #region Установка и получение параметров контрола
        /// <summary>
        /// With no view the control reports disabled.
        /// </summary>
        protected virtual bool GetEnabled()
        {
            if (m_view == null)
            {
                return false;
            }
            return m_view.Enabled;
        }


        protected virtual void SetEnabled(bool value)
        {
            if (m_view == null)
            {
                return;
            }
            m_view.Enabled = value;
        }

        /// <summary>
        /// The label is optional, but a view must be set.
        /// </summary>
        private void SetVisible(bool value)
        {
            if (m_label != null)
                m_label.Visible = value;

            m_view.Visible = value;
        }

        #endregion

        #region Обработка событий
        /// <summary>
        /// Returns true when nobody handles dictionary calls. Empty coordinates are replaced with
        /// the definition's alias and data field.
        /// </summary>
        public bool OnCallDictionary(IDataCoordinates coord, object value)
        {
            if (CallDictionary == null)
            {
                return true;
            }
            if (coord.IsEmpty())
            {
                coord = coord.SmartCopy(Definition.Alias, Definition.FieldData);
            }
            return CallDictionary(coord, value);
        }

        public bool OnValidate(IDataCoordinates coord, object value)
        {
            if (Validate == null)
            {
                return true;
            }
            if (coord.IsEmpty())
            {
                coord = coord.SmartCopy(Definition.Alias, Definition.FieldData);
            }
            return Validate(coord, value);
        }

        /// <summary>
        /// Normalises the coordinates, sets the guard, pushes the text through SetText, then raises
        /// Changed. The guard is cleared in finally even if a handler throws.
        /// </summary>
        public virtual bool OnChanged(IDataCoordinates coord, object value)
        {
            if (m_changing)
            {
                return true;
            }

            if (Changed == null)
            {
                return true;
            }
            // A caller-supplied field wins over the definition's field. It is captured before
            // SmartCopy so the copy cannot replace it.
            string fld = Misc.IsStringEmpty(coord.Field) ? Definition.FieldData : coord.Field;
            if (Misc.IsStringEmpty(coord.Alias))
            {
                coord = coord.SmartCopy(Definition.Alias, Definition.FieldData);
            }
            coord.Field = fld;
            m_changing = true;

            // Null or empty values are passed on as "".
            if (!SetText(coord, Misc.IsStringEmpty(value) ? "" : value.ToString()))
            {
                // This early return leaves m_changing true, so afterwards OnChanged returns true
                // without calling the handlers.
                return false;
            }
            bool b;
            try
            {
                b = Changed(coord, value);
            }
            finally
            {
                m_changing = false;
            }
            return b;
        }

        /// <summary>
        /// Each child's Editable setter calls its own OnEditableChanged, so the mode cascades
        /// through the whole subtree.
        /// </summary>
        protected void OnEditableChanged()
        {
            if (EditableChanged != null)
            {
                EditableChanged(this);
            }
            if (ChildControls == null)
            {
                return;
            }
            foreach (IControl ctrl in ChildControls)
            {
                ctrl.Editable = Editable;
            }
        }

        public IControlsCollection ChildControls
        {
            get { return m_childs; }
        }

        public bool IsActive
        {
            get { return m_view == null ? false : m_view.IsActive; }
        }
        #endregion

        #region private fields
        private readonly StringDictionary m_attributesDictionary;
        private readonly IControlsCollection m_childs;
        #endregion private fields

        #region Реализация IDrawable.Draw
        /// <summary>
        /// The label is drawn before the view so both land in the container. AfterDraw fires only
        /// when a view exists.
        /// </summary>
        public void Draw(Control container)
        {
            if (m_view == null)
            {
                return;
            }
            DrawLabel(container);
            m_view.Draw(container);
            OnAfterDraw();
        }

        public void Draw(Control container, UltraToolTipManager uttm)
        {
            if (m_view == null)
            {
                return;
            }
            DrawLabel(container);
            m_view.Draw(container, uttm);
            OnAfterDraw();
        }

        #endregion

        #region Реализация IDisposible

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the label and child controls only when called from Dispose(). The finalizer
        /// path (disp false) touches no managed objects.
        /// </summary>
        protected virtual void Dispose(bool disp)
        {
            if (!disp)
                return;
            if (m_label != null && !m_label.IsDisposed)
                m_label.Dispose();
            if (m_childs != null)
                m_childs.Dispose();
        }
        #endregion Реализация IDisposible

    }
}
