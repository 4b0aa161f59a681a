// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinEditors), written from how this project calls it.
using System;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinMaskedEdit;

namespace Infragistics.Win.UltraWinEditors
{
    public enum NumericType { Integer, Double }

    /// <summary>
    /// A number editor on a TextBox. Value is an int (NumericType.Integer) or a double (NumericType.Double),
    /// null when empty and Nullable. The text is the plain number while the user edits; otherwise it is
    /// formatted with the decimals of MaskInput, with group separators when MaskDisplayMode includes literals.
    /// </summary>
    public class UltraNumericEditor : EditorControlBase
    {
        private readonly TextBox box;
        private object value;
        private bool showing, quiet;

        public UltraNumericEditor()
        {
            box = new TextBox { BorderStyle = BorderStyle.Fixed3D, TextAlign = HorizontalAlignment.Right };
            Host(box);
            box.TextChanged += BoxTextChanged;
            box.KeyPress += BoxKeyPress;
            // Entering and leaving only switch between plain and formatted text: no TextChanged.
            box.Enter += (s, e) => ShowValue(false);
            box.Leave += (s, e) => ShowValue(false);
            PromptChar = '_';
        }

        public event EventHandler ValueChanged;

        public NumericType NumericType { get; set; }

        public bool Nullable { get; set; }

        public object MinValue { get; set; }

        public object MaxValue { get; set; }

        public string MaskInput { get; set; }

        public MaskMode MaskDisplayMode { get; set; }

        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }

        public char PromptChar { get; private set; }

        public bool ReadOnly
        {
            get { return box.ReadOnly; }
            set { box.ReadOnly = value; }
        }

        /// <summary>True while the user edits (the text box has the focus).</summary>
        public bool IsInEditMode { get { return box.Focused; } }

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        /// <summary>The number; set from an int, double, numeric string, null or DBNull.</summary>
        public object Value
        {
            get { return value ?? (Nullable ? null : Convert(0.0)); }
            set
            {
                SetValue(Parse(value));
                ShowValue(true);
            }
        }

        private void SetValue(object v)
        {
            if (Equals(v, value)) return;
            value = v;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private object Parse(object v)
        {
            double d;
            if (v == null || v is DBNull || (v is string && ((string)v).Trim().Length == 0))
                return Nullable ? null : Convert(0.0);
            if (v is string)
            {
                if (!TryParse((string)v, out d)) return value;
            }
            else
                d = System.Convert.ToDouble(v, CultureInfo.CurrentCulture);
            if (MinValue != null && d < System.Convert.ToDouble(MinValue)) d = System.Convert.ToDouble(MinValue);
            if (MaxValue != null && d > System.Convert.ToDouble(MaxValue)) d = System.Convert.ToDouble(MaxValue);
            return Convert(d);
        }

        private object Convert(double d)
        {
            return NumericType == NumericType.Double ? (object)d : (int)Math.Round(d);
        }

        private static bool TryParse(string s, out double d)
        {
            NumberFormatInfo nf = CultureInfo.CurrentCulture.NumberFormat;
            s = s.Replace("\u00A0", "").Replace(" ", "").Replace("_", "");
            if (nf.NumberGroupSeparator.Trim().Length > 0 && nf.NumberGroupSeparator != nf.NumberDecimalSeparator)
                s = s.Replace(nf.NumberGroupSeparator, "");
            s = s.Replace(".", nf.NumberDecimalSeparator).Replace(",", nf.NumberDecimalSeparator);
            return double.TryParse(s, NumberStyles.Float, nf, out d);
        }

        /// <summary>Decimals after the point of MaskInput, or -1 when it has none.</summary>
        private int MaskDecimals()
        {
            if (string.IsNullOrEmpty(MaskInput)) return -1;
            int p = MaskInput.IndexOf('.');
            return p < 0 ? 0 : MaskInput.Length - p - 1;
        }

        private string Format(bool editing)
        {
            if (value == null) return "";
            if (NumericType == NumericType.Integer && value is int)
                return ((int)value).ToString(!editing && MaskDisplayMode == MaskMode.IncludeLiterals ? "#,##0" : "0");
            double d = System.Convert.ToDouble(value);
            int decimals = MaskDecimals();
            bool groups = !editing && MaskDisplayMode == MaskMode.IncludeLiterals && MaskInput != null && MaskInput.Contains(",");
            if (decimals < 0) return d.ToString(groups ? "#,##0.##########" : "0.##########");
            return d.ToString((groups ? "#,##0" : "0") + (decimals > 0 ? "." + new string('0', decimals) : ""));
        }

        private void ShowValue(bool raiseTextChanged)
        {
            showing = true;
            quiet = !raiseTextChanged;
            box.Text = Format(box.Focused);
            showing = quiet = false;
        }

        private void BoxTextChanged(object sender, EventArgs e)
        {
            if (quiet) return;
            if (!showing)
            {
                double d;
                string s = box.Text.Trim();
                if (s.Length == 0)
                    SetValue(Nullable ? null : Convert(0.0));
                else if (TryParse(s, out d))
                    SetValue(Parse(s));
            }
            OnTextChanged(e);
        }

        private void BoxKeyPress(object sender, KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            if (char.IsControl(c) || char.IsDigit(c) || c == '-') return;
            if (NumericType == NumericType.Double && (c == '.' || c == ',')) return;
            e.Handled = true;
        }
    }

    /// <summary>
    /// A date editor on a DateTimePicker with a check box: unchecked is no date, Value null.
    /// </summary>
    public class UltraDateTimeEditor : EditorControlBase
    {
        private readonly DateTimePicker picker;
        private object value;
        private bool showing;

        public UltraDateTimeEditor()
        {
            picker = new DateTimePicker { Format = DateTimePickerFormat.Short, ShowCheckBox = true, Checked = false };
            Host(picker);
            picker.ValueChanged += PickerChanged;
            picker.Leave += PickerChanged;
            // Mono's picker raises no ValueChanged when its box is ticked or unticked (a click, or Space)
            picker.MouseUp += PickerChanged;
            picker.KeyUp += PickerChanged;
        }

        public event EventHandler ValueChanged;

        /// <summary>The date (DateTime) or null when empty; takes a DateTime, a date string, null or DBNull.</summary>
        public object Value
        {
            get { return value; }
            set
            {
                object v = value;
                if (v is DBNull || (v is string && ((string)v).Trim().Length == 0)) v = null;
                else if (v is string)
                {
                    DateTime d;
                    v = DateTime.TryParse((string)v, out d) ? (object)d : null;
                }
                else if (v != null) v = System.Convert.ToDateTime(v);
                SetValue(v);
                ShowValue();
            }
        }

        /// <summary>The date; today when the editor is empty.</summary>
        public DateTime DateTime
        {
            get { return value is DateTime ? (DateTime)value : DateTime.Today; }
            set { Value = value; }
        }

        /// <summary>The short date, "" when empty; setting it parses a date.</summary>
        public override string Text
        {
            get { return value is DateTime ? ((DateTime)value).ToShortDateString() : ""; }
            set { Value = value; }
        }

        public bool ReadOnly
        {
            get { return !picker.Enabled; }
            set { picker.Enabled = !value; }
        }

        private void SetValue(object v)
        {
            if (Equals(v, value)) return;
            value = v;
            OnTextChanged(EventArgs.Empty);
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void ShowValue()
        {
            showing = true;
            if (value is DateTime && (DateTime)value >= picker.MinDate && (DateTime)value <= picker.MaxDate)
            {
                picker.Value = (DateTime)value;
                picker.Checked = true;
            }
            else
                picker.Checked = false;
            showing = false;
        }

        private void PickerChanged(object sender, EventArgs e)
        {
            if (showing) return;
            if (picker.Checked) SetValue(picker.Value.Date);
            else if (value is DateTime && (DateTime)value >= picker.MinDate) SetValue(null);
        }
    }

    /// <summary>A CheckBox whose Appearance colours are put on it.</summary>
    public class UltraCheckEditor : CheckBox
    {
        private readonly Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();

        public UltraCheckEditor()
        {
            appearance.Changed += (s, e) => appearance.ApplyTo(this);
        }

        public new Infragistics.Win.Appearance Appearance { get { return appearance; } }
    }
}
