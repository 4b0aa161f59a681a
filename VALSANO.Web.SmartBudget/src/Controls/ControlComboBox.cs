/*
 * Combo-box control that loads its key-to-text item list after initialization. When a value is
 * picked, it writes the key and the display text into two possibly different fields of the
 * document. The constructor hooks AfterInit and creates the view and controller, and
 * AfterInitHandler fills m_items. OnChanged resolves a picked value against those items before
 * handing key and text to the base template. SetKeyValue raises KeyChanged so a linked control can
 * react to a key set from outside.
 */
using System;
using System.Collections.Generic;
using System.Data;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.PelneNo;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Controls
{
    internal class ControlComboBox : ControlTemplate
    {
        readonly private ControlComboBoxView m_comboView;

        //событие при изменении связного контрола с ключем
        public event ColumnHandler KeyChanged;

        /// <summary>
        /// Maps key to display text; lookups ignore case, so keys that differ only in case count as
        /// duplicates.
        /// </summary>
        private readonly Dictionary<string, string> m_items = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        public ControlComboBox(ColumnDescription control, IControlsCollection controls) : base(control, controls)
        {
            AfterInit += AfterInitHandler;
            m_comboView = new ControlComboBoxView(this);
            CtrlView = m_comboView;
            Controller = new ControlComboBoxController(this, m_comboView);
        }

        public bool SetKeyValue(IDataCoordinates coord, object value)
        {
            return OnKeyChanged(coord, value);
        }
        /// <summary>
        /// DataSet and DataTable values are reported as set without reaching the base template.
        /// </summary>
        public override bool SetValue(IDataCoordinates coord, object value)
        {
            //не установилось значение комбо
            if (value is DataSet || value is DataTable)
            {
                return true;
            }
            return base.SetValue(coord, value);
        }
        /// <summary>
        /// With no subscribers, the key change counts as accepted and true is returned.
        /// </summary>
        private bool OnKeyChanged(IDataCoordinates coord, object value)
        {
            if (KeyChanged != null)
            {
                return KeyChanged(coord, value);
            }

            return true;
        }

        /// <summary>
        /// Row 0 of the combo values is skipped. A row with two or more columns maps column 1 as
        /// key to column 0 as text, and a one-column row uses column 0 for both, with null becoming
        /// an empty string. A duplicate key makes Add throw, which the catch logs, keeping only the
        /// items added before it.
        /// </summary>
        private void AfterInitHandler(object sender, EventArgs e)
        {
            try
            {
                var allItems = CommonUtils.GetComboValues(Controls.Document.Schema.ObjectCode, Definition);
                if (allItems != null)
                {
                    for (int i = 1; i < allItems.Length; i++)
                    {
                        var value = allItems[i][0] == null ? "" : allItems[i][0].ToString();
                        if (allItems[i].Length > 1)
                        {
                            m_items.Add(allItems[i][1].ToString(), value);
                        }
                        else
                        {
                            m_items.Add(value, value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка при инциализации Combo = " + Definition.ObjCode, ex);
            }
        }

        public Dictionary<string, string> GetItems()
        {
            return m_items;
        }

        /// <summary>
        /// Resolves value into a key and a text, writes the key to FieldKey, then writes the text
        /// to FieldData when that field is set and differs from FieldKey. Example: with items {A1:
        /// North}, the value a1 gives key a1 and text North, while an unknown value Z gives an
        /// empty key and text Z. A false from either base write is returned as false.
        /// </summary>
        public override bool OnChanged(IDataCoordinates coord, object value)
        {
            string key;
            string text;

            if (Misc.IsStringEmpty(value))
            {
                key = "";
                text = "";
            }
            else
            {
                var retVal = value as Infragistics.Win.ValueListItem;
                if (retVal != null)
                {
                    key = retVal.DataValue.ToString();
                    text = retVal.DisplayText;
                }
                else
                {
                    var retValStr = value.ToString();
                    if (m_items.ContainsKey(retValStr))
                    {
                        key = retValStr;
                        text = m_items[retValStr];
                    }
                    else
                    {
                        key = "";
                        text = retValStr;
                    }
                }
            }

            // The copy lets the field be switched to FieldData below; an empty FieldKey skips the
            // key write entirely.
            coord = coord.SmartCopy(Definition.Alias, Definition.FieldKey);
            if (Misc.IsStringEmpty(Definition.FieldKey) || base.OnChanged(coord, key))
            {
                if (Misc.IsStringEmpty(Definition.FieldData) || Definition.FieldData.Equals(Definition.FieldKey, StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
                coord.Field = Definition.FieldData;
                return base.OnChanged(coord, text);
            }

            return false;
        }


        protected override bool SyncData(IDataCoordinates coord, object value)
        {
            return m_comboView.SyncData(coord, value);
        }
    }

}
