/*
 * Wraps an UltraTextEditor as a document control that can look up values in a dictionary and write
 * them into other controls. When DictionaryCode starts with "dictionary", Draw adds a "..." button
 * and an Enter-key handler that open the lookup. Typing sets m_needDictionaryCall, and on
 * Validating the text is checked against a freshly loaded dictionary; the selected row is then
 * spread over the controls named in DictionaryColumnList. Wherever the code writes the editor text
 * itself, it first detaches WWebTextBox_TextChanged so the write does not mark a new lookup as
 * needed.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;

using log4net;

using VALSANO.Web.SmartBudget.Forms;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;
using PelneNo;
using Infragistics.Shared;
using System.Web;
using System.Diagnostics;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// Простой контрол ввода с возможностью вызова справки динамически задаваемой через swd:0 и dc,df,keyfield,textfield атрибуты.
    /// </summary>
    public class WWebTextBox : ControlTemplate
    {
        private UltraTextEditor m_editor;
        /// <summary>
        /// Set by typing and cleared once a dictionary value is applied. Validation performs a
        /// lookup only while this is set.
        /// </summary>
        private Boolean m_needDictionaryCall;
        /// <summary>
        /// Dictionary kept by CallDict after its first successful load and reused for later button
        /// or Enter lookups.
        /// </summary>
        private Dictionary m_dictionary;
        /// <summary>
        /// Result of the last validation, read by Validate. Early exits leave it true.
        /// </summary>
        private bool m_validateResult = true;
        
        public WWebTextBox(DataRow dataRow)
            : base(dataRow)
        {
            m_editor = new UltraTextEditor();
            // m_control from the base class points to the editor so that base members act on it.
            m_control = m_editor;
            Initialized += new EventHandler(AfterInit);
        }

        protected void AfterInit(object obj, EventArgs args)
        {
            m_editor.AutoSize = false;
            m_editor.BackColor = Color.WhiteSmoke;
            m_editor.DisplayStyle = EmbeddableElementDisplayStyle.Office2007;
            // TextMode is compared after stripping quotes and spaces and lowercasing, so
            // "\"MultiLine\"" also turns on multiline.
            if (AttributesDictionary.ContainsKey("TextMode") && AttributesDictionary["TextMode"].TrimStart('\"', ' ').TrimEnd('\"', ' ').ToLower() == "multiline")
            {
                m_editor.Multiline = true;
                SetControlAttribs(AttributesDictionary, m_control);
            }
        }

        /// <summary>
        /// Создание контрола для вставки в документ
        /// </summary>
        /// <param name="placeHolder">Куда вставлять</param>
        public override void Draw(Control placeHolder, UltraToolTipManager uttm)
        {
            base.Draw(placeHolder, uttm);

            if (MaxLength > 0)
            {
                m_editor.MaxLength = MaxLength;
            }

            // Only dictionary codes beginning with "dictionary", in any case, get the lookup
            // button.
            if (DictionaryCode != null && DictionaryCode.ToLower().StartsWith("dictionary"))
            {
                string keyButton = string.Format("{0}b", ObjCode);

                // The button key is ObjCode plus "b". Checking for it keeps a repeated Draw from
                // adding a second button or a second KeyPress handler.
                if (m_editor.ButtonsRight.IndexOf(keyButton) < 0)
                {
                    EditorButton button = new EditorButton(keyButton);
                    button.Text = "...";
                    button.Click += new EditorButtonEventHandler(button_Click);
                    m_editor.ButtonsRight.Add((EditorButtonBase)button);

                    m_editor.KeyPress += new KeyPressEventHandler(WWebTextBox_KeyPress);
                }
            }

            SetHandlers(true);
        }

        protected override void SetHandlers(bool state)
        {
            if (state)
            {
                m_editor.ValueChanged += new EventHandler(OnChanged);
                m_editor.Validating += new System.ComponentModel.CancelEventHandler(WWebTextBox_Validating);
                m_editor.TextChanged += new EventHandler(WWebTextBox_TextChanged);
            }
            else
            {
                m_editor.ValueChanged -= OnChanged;
                m_editor.Validating -= WWebTextBox_Validating;
                m_editor.TextChanged -= WWebTextBox_TextChanged;
            }
        }

        private void button_Click(object sender, EditorButtonEventArgs e)
        {
            // Detaching TextChanged keeps values written by the lookup from flagging another
            // lookup.
            m_editor.TextChanged -= WWebTextBox_TextChanged;
            // The built-in unfiltered lookup runs only when no ControlDictMethod is set.
            // OnCallDictionary is raised either way, with null text.
            if (Misc.IsStringEmpty(ControlDictMethod))
                CallDict(false);

            OnCallDictionary(this, null);
            m_editor.TextChanged += WWebTextBox_TextChanged;
        }

        private void WWebTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter runs the lookup filtered by the current text and passes that text on.
            if (e.KeyChar == ((char)13)) // enter pressed?
            {
                m_editor.TextChanged -= WWebTextBox_TextChanged;
                if (Misc.IsStringEmpty(ControlDictMethod))
                    CallDict(true);
                
                OnCallDictionary(this, m_editor.Text);
                m_editor.TextChanged += WWebTextBox_TextChanged;
            }
        }

        private void WWebTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(DictionaryCode))
                m_needDictionaryCall = true;
        }

        private void WWebTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Each exit before the end counts as valid: no dictionary code, no pending lookup, or
            // no FieldKey.
            m_validateResult = true;
            if (Misc.IsStringEmpty(DictionaryCode))
                return;

            if (!m_needDictionaryCall)
                return;

            // Clearing the text clears all dependent controls instead of looking anything up.
            if (Misc.IsStringEmpty(Text))
            {
                ResetControls();
                return;
            }

            if (Misc.IsStringEmpty(FieldKey))
                return;

            // A configured lost-focus method replaces the dictionary check. Its false result
            // cancels leaving the control when event args were given.
            if (!Misc.IsStringEmpty(ControlLostFocusMethod))
            {
                m_editor.TextChanged -= WWebTextBox_TextChanged;
                m_validateResult = OnLostFocus(this, m_editor.Text);
                if (e != null)
                    e.Cancel = !m_validateResult;
                m_editor.TextChanged += WWebTextBox_TextChanged;
                return;
            }

            // A new dictionary, filtered by the typed text, is loaded each time; the cached
            // m_dictionary is not used here.
            Dictionary d = new Dictionary(this, m_editor.Text);

            // If loading fails, the focus change is cancelled but m_validateResult stays true.
            if (!d.GetDictionaryWithProgress())
            {
                ClientLogger.Error(string.Format("Не инициализированный справочник при валидации контрола {0}", ObjCode));
                if (e != null)
                    e.Cancel = true;
                return;
            }

            m_editor.TextChanged -= WWebTextBox_TextChanged;
            d.MarkerEnabled = false;
            d.Filtered = true;
            switch (d.State)
            {
                // No match: validation fails and m_needDictionaryCall stays set, so the next
                // validation looks up again. If the dialog returns true, the dependent controls
                // are cleared; otherwise focus is held.
                case DictionaryState.NO_RECORDS:
                    m_validateResult = false;
                    if (d.Show())
                        ResetControls();
                    else if (e != null)
                        e.Cancel = true;
                    break;

                // A single match is applied without showing the dialog. Validity then depends on
                // the dictionary yielding values.
                case DictionaryState.ONE_RECORD:
                    m_needDictionaryCall = false;

                    d.Prepare();
                    SetDictionaryValue(d);
                    m_validateResult = d.Values != null;
                    break;

                // Several matches: the user picks one in the dialog. Cancelling, or a pick without
                // values, clears the dependent controls and fails validation.
                case DictionaryState.MULTI_RECORDS:
                    m_needDictionaryCall = false;
                    if (d.Show() && d.Values != null)
                    {
                        SetDictionaryValue(d);
                        m_validateResult = true;
                    }
                    else
                    {
                        ResetControls();
                        m_validateResult = false;
                    }
                    break;
            }
            m_editor.TextChanged += WWebTextBox_TextChanged;
        }

        private void ResetControls()
        {
            if (Misc.IsStringEmpty(DictionaryColumnList))
            {
                PelneNo.ClientLogger.Debug(string.Format("DictionaryColumnList контрола {0} пуст.", ObjCode));
                return;
            }
            string[] columns = DictionaryColumnList.Split(',');
            foreach (string c in columns)
            {
                string key = c.ToLower();
                // A name ending in "_h" addresses the control without that suffix and clears its
                // Value. For example, "client_h,clientname" nulls the Value of "client" and
                // empties the Text of "clientname".
                if (key.EndsWith("_h"))
                {
                    ControlTemplate ct = DocumentControls[key.Substring(0, key.Length - 2)];
                    if (ct != null)
                        ct.Value = null;
                }
                else
                {
                    ControlTemplate ct = DocumentControls[key];
                    if (ct != null)
                        ct.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Writes dictionary values into dependent controls by position: the i-th value goes to the
        /// i-th name in DictionaryColumnList.
        /// </summary>
        public void SetDictionaryValue(Dictionary dictionary)
        {
            if (dictionary == null || dictionary.Values == null || dictionary.Values.Length == 0)
                return;

            string[] columns = DictionaryColumnList.Trim().Split(',');
            // On a count mismatch nothing is written; the error is logged and shown to the user.
            if (dictionary.Values.Length != columns.Length)
            {
                ClientLogger.Error(string.Format("Не совпадает количество справочных значение DictionaryFieldList и DictionaryColumnList в {0}", ObjCode));
                MessageBox.Show(string.Format("Не совпадает длина DictionaryFieldsList и DictionaryColumnList в {0}.", ObjCode));
                return;
            }

            for (int i = 0; i < columns.Length; i++)
            {
                string key = columns[i].ToLower();
                string value = dictionary.Values[i];
                // Empty values are stored as null.
                if (value == String.Empty)
                    value = null;

                if(key.EndsWith("_h"))
                {
                    ControlTemplate ct;
                    ct = DocumentControls[key.Substring(0, key.Length - 2)];
                    if (ct != null)
                        ct.Value = value;
                }
                else
                {
                    ControlTemplate ct = DocumentControls[key];
                    if(ct != null)
                    {
                        // Text is written only to controls backed by a TextEditorControlBase, so
                        // other controls listed without "_h" are left unchanged.
                        TextEditorControlBase cb = ct.ThisControl as TextEditorControlBase;
                        if (cb != null)
                        {
                            int length = cb.MaxLength;
                            // Over-long values are cut to MaxLength after a warning: with
                            // MaxLength 5, "ABCDEFG" becomes "ABCDE". A MaxLength of 0 means no
                            // limit here.
                            if (value != null && length > 0 && value.Length > length)
                            {
                                MessageBox.Show("Длина вставляемой строки превышает максимально допустимую. Строка будет обрезана", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                value = value.Substring(0, length);
                            }

                            ct.Text = value;
                        }
                    }
                }
            }

            // The onValid plugins run only after values have actually been applied.
            if (!Misc.IsStringEmpty(OnValid))
                RaiseOnValid();
        }

        private void RaiseOnValid()
        {
            FormEdit fe = ThisControl.FindForm() as FormEdit;
            if (fe == null)
            {
                ClientLogger.Error(string.Format("Не удалось найти форму на которой находится контрол, для вызова события onValid [{0}]", ObjCode));
                MessageBox.Show("Невозможно обработать событие onValid.", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // OnValid holds plugin names separated by semicolons. "Calc; Check" runs
            // "SmartBudget.Calc" and then "SmartBudget.Check" on the containing FormEdit.
            string[] plugins = OnValid.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string plugin in plugins)
                fe.ExecutePlugin(string.Format("{0}{1}", "SmartBudget.", plugin.Trim()));
        }

        private void CallDict(bool filter)
        {
            if (Misc.IsStringEmpty(DictionaryCode))
                return;
            
            // The dictionary is loaded once, filtered by the text at that moment. On failure the
            // field stays null, so the next call retries.
            if (m_dictionary == null)
            {
                m_dictionary = new Dictionary(this, m_control.Text);
                if (!m_dictionary.GetDictionaryWithProgress())
                {
                    m_dictionary = null;
                    ClientLogger.Error(string.Format("Не удалось получить справочник {0} контрола {1}", DictionaryCode, ObjCode));
                    return;
                }
            }

            m_dictionary.Filtered = filter;
            m_dictionary.MarkerEnabled = false;
            // A dismissed dialog writes nothing and leaves any pending lookup flagged.
            if (!m_dictionary.Show())
                return;

            SetDictionaryValue(m_dictionary);
            
            m_needDictionaryCall = false;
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
            return new ControlContent(m_editor.Text, m_content.Value);
        }

        public override void SetControlContent(ControlContent controlContent)
        {
            // Loading saved content must not count as typing, so TextChanged is detached. Null
            // content clears both the text and the stored value.
            m_editor.TextChanged -= WWebTextBox_TextChanged;
            if (controlContent == null)
            {
                m_editor.Text = null;
                m_content.Value = null;
            }
            else
            {
                m_editor.Text = controlContent.Text;
                m_content.Value = controlContent.Value;
            }
            m_editor.TextChanged += WWebTextBox_TextChanged;
        }

        protected override void ProcessMaxLength()
        {
            m_editor.MaxLength = MaxLength;
        }

        public override bool Validate()
        {
            // Runs the same checks as focus loss but with null event args, so nothing is
            // cancelled. A failed result also clears the dependent controls.
            WWebTextBox_Validating(null,null);
            if (!m_validateResult)
                ResetControls();
            return m_validateResult;
        }
    }
}
