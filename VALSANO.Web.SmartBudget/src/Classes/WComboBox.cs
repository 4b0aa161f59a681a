/*
 * Wraps an Infragistics combo editor as a form control built from a data row, and fills its items
 * when the base class raises Initialized. Items come either from an inline list written into
 * DictionaryCode or from the first table of a loaded dictionary, with DictionaryFieldsList naming
 * the display and value columns. Draw attaches the event handlers after the base class has placed
 * the control. The get and set overrides translate between the selected item and the text and
 * value pair held in ControlContent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win;
using VALSANO.Web.SmartBudget.KSPrimary;
using System.Drawing;

using VALSANO.Web.SmartBudget.PelneNo;


namespace VALSANO.Web.SmartBudget.Classes
{


    public class WComboBox : ControlTemplate
    {
        UltraComboEditor m_thisCombo = null;


        public WComboBox(DataRow dataRow): base(dataRow)
        {
            m_thisCombo = new UltraComboEditor();
            m_control = m_thisCombo;

            Initialized += new EventHandler(AfterInit);
        }

        protected void AfterInit(object obj, EventArgs args)
        {
            try
            {
                ThisControl.AutoSize = false;
                m_thisCombo.DisplayStyle = EmbeddableElementDisplayStyle.Office2007;
                // A '#' anywhere in DictionaryCode selects the inline list; otherwise the code is
                // used as the name of a dictionary to load.
                if (DictionaryCode.IndexOf('#') != -1)
                {
                    // это жестко заданный список
                    // например "Пенсионер#3@Безработный#2"
                    string[] items = DictionaryCode.Split("@".ToCharArray());

                    foreach (String item in items)
                    {
                        // Quotes are stripped, and each entry must split into exactly two parts on
                        // '#', text first and value second: Name#3 adds data value 3 shown as
                        // Name, while an entry with no '#' or with two of them is skipped.
                        string newItem = item.Replace("\"", "");
                        string[] values = newItem.Split('#');
                        if (values.Length == 2)
                        {
                            m_thisCombo.Items.Add(values[1], values[0]);
                        }
                    }
                    return;
                }
                else
                { 
                    VALSANO.Web.SmartBudget.Classes.Dictionary dict = new VALSANO.Web.SmartBudget.Classes.Dictionary(DictionaryCode);
                    if (!dict.GetDictionary())
                    {
                        ClientLogger.Error(String.Format("Ошибка загрузки справочника {0} для комбобокса {1}", DictionaryCode, ObjCode));
                        return;
                    }

                    DataSet dsData = dict.DictionaryViewData;
                    // The appended comma guarantees at least two parts: Name becomes Name plus an
                    // empty string, so the next line uses Name for both display and value, while
                    // Name,Id gives three parts and shows Name with Id as the stored value.
                    string[] fields = (DictionaryFieldsList + ",").Split(',');

                    if (fields.Length == 2)
                        fields[1] = fields[0];

                    if (dsData != null && dsData.Tables.Count > 0)
                    {
                        foreach (DataRow row in dsData.Tables[0].Rows)
                        {
                            // Items.Add takes the data value first and the display text second, so
                            // fields[1] is the value column and fields[0] the display column.
                            m_thisCombo.Items.Add(row[fields[1]],row[fields[0]].ToString());
                        }
                        return;
                    }

                    if (fields.Length < 2)
                        ClientLogger.Error(String.Format("Неверное значение DictionaryFieldsList = {0}", DictionaryFieldsList));
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as one for a column the table lacks, is only logged, and
                // items added before the failure stay in the list.
                ClientLogger.Error(String.Format("Ошибка при инциализации WCombobox = {0}", ObjCode), ex);
                return;
            }
        }

        /// <summary>
        /// Removing with a new delegate works because delegates to the same method on the same
        /// instance compare equal, so false detaches exactly what true attached.
        /// </summary>
        protected override void SetHandlers(bool state)
        {
            if (state)
            {            
                m_thisCombo.SelectionChanged += new System.EventHandler(this.OnChanged);
                m_thisCombo.Leave += new EventHandler(WComboBox_Leave);
                m_thisCombo.Enter +=new EventHandler(WComboBox_Enter);
            }
            else
            {
                m_thisCombo.SelectionChanged -= new System.EventHandler(this.OnChanged);
                m_thisCombo.Leave -= new EventHandler(WComboBox_Leave);
                m_thisCombo.Enter -= new EventHandler(WComboBox_Enter);
            }
        }

        public override void SetControlContent(ControlContent controlContent)
        {
            Value = controlContent.Value;
            Text = controlContent.Text;
        }

        public override ControlContent GetContent()
        {
            ValueListItem comboItem = m_thisCombo.SelectedItem;

            if (comboItem == null)
            {
                return null;
            }

            return new ControlContent(comboItem.DisplayText, comboItem.DataValue);
        }

        public override string ToString()
        {
            return String.Format("<b>Объект:</b> {0} <br> <b>Наименование:</b> {1} <br><b>Словарь:</b> {2}", ObjCode, Title, DictionaryCode);
        }

        public override void Draw(Control placeHolder,Infragistics.Win.UltraWinToolTip.UltraToolTipManager uttmFormEdit)
        {
            base.Draw(placeHolder,uttmFormEdit);    
            // No other method in this class calls SetHandlers(true), so selection changes made
            // before drawing, including those from filling items, do not reach OnChanged.
            SetHandlers(true);
        }

        void WComboBox_Enter(object sender, EventArgs e)
        {
            m_thisCombo.BackColor = Color.Aquamarine;
        }

        void WComboBox_Leave(object sender, EventArgs e)
        {
            m_thisCombo.BackColor = Color.White;
        }

        protected override object GetValue()
        {
            ValueListItem comboItem = m_thisCombo.SelectedItem;

            if (comboItem == null)
            {
                return null;
            }

            return comboItem.DataValue;
        }

        protected override void SetValue(object value)
        {
            // When no item carries this data value, SelectedItem stays null and the index fallback
            // below applies.
            m_thisCombo.Value = value;

            // Для активации связок в конструкторе
            int valueNum; 

            // A numeric value that matches no stored value but fits the item range is taken as
            // an index, so "2" selects the third item only when no item stores "2".
            if (m_thisCombo.SelectedItem == null &&
                !Misc.IsStringEmpty(value) &&
                Int32.TryParse(value.ToString(), out valueNum) &&
                valueNum >= 0 &&
                valueNum < m_thisCombo.Items.Count)
            {
                m_thisCombo.SelectedIndex = valueNum;
            }


        }

        protected override string GetText()
        {
            ValueListItem comboItem = m_thisCombo.SelectedItem;

            if (comboItem == null)
            {
                return null;
            }

            return comboItem.DisplayText;
        }

        protected override void SetText(string text)
        {
            string checkValue = text;

            // When FindString finds no item it returns -1, and the current selection is left
            // unchanged, so unknown text never clears the combo.
            int oldIndex = m_thisCombo.FindString(checkValue);
            if (oldIndex != -1)
            {
                m_thisCombo.SelectedIndex = oldIndex;
            }


        }
    }

}
