// Stand-in for the Infragistics control library (Infragistics.Win.Appearance), written from how this project calls it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    /// <summary>
    /// A bag of look settings. The controls that own one listen to Changed and apply what plain WinForms
    /// can show (colours, alignment, image, bold font).
    /// </summary>
    public class Appearance
    {
        private Color backColor = Color.Empty, foreColor = Color.Empty;
        private HAlign textHAlign;
        private VAlign textVAlign;
        private object image;
        private readonly FontData fontData;

        public Appearance()
        {
            fontData = new FontData(this);
        }

        /// <summary>Raised when a property that the owner shows changes.</summary>
        public event EventHandler Changed;

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public Color BackColor { get { return backColor; } set { backColor = value; OnChanged(); } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; OnChanged(); } }
        public Color BackColor2 { get; set; }
        public Color BorderColor { get; set; }
        public Color BorderColor2 { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public GradientAlignment BackGradientAlignment { get; set; }
        public TextTrimming TextTrimming { get; set; }
        public Alpha ThemedElementAlpha { get; set; }
        public FontData FontData { get { return fontData; } }

        /// <summary>An Image (or Bitmap); other values show nothing.</summary>
        public object Image { get { return image; } set { image = value; OnChanged(); } }

        public HAlign TextHAlign { get { return textHAlign; } set { textHAlign = value; OnChanged(); } }
        public VAlign TextVAlign { get { return textVAlign; } set { textVAlign = value; OnChanged(); } }

        public string TextHAlignAsString
        {
            get { return textHAlign.ToString(); }
            set { TextHAlign = (HAlign)Enum.Parse(typeof(HAlign), value, true); }
        }

        public string TextVAlignAsString
        {
            get { return textVAlign.ToString(); }
            set { TextVAlign = (VAlign)Enum.Parse(typeof(VAlign), value, true); }
        }

        /// <summary>The image as an Image, or null.</summary>
        internal Image ImageValue { get { return image as Image; } }

        /// <summary>Text alignment for a Label/Button, from TextHAlign and TextVAlign.</summary>
        internal ContentAlignment ToContentAlignment(ContentAlignment fallback)
        {
            if (textHAlign == HAlign.Default && textVAlign == VAlign.Default)
                return fallback;
            int col;
            switch (textHAlign)
            {
                case HAlign.Center: col = 1; break;
                case HAlign.Right: col = 2; break;
                case HAlign.Left: col = 0; break;
                default: col = AlignColumn(fallback); break;
            }
            int row;
            switch (textVAlign)
            {
                case VAlign.Top: row = 0; break;
                case VAlign.Middle: row = 1; break;
                case VAlign.Bottom: row = 2; break;
                default: row = AlignRow(fallback); break;
            }
            return (ContentAlignment)(1 << (row * 4 + col));
        }

        private static int AlignColumn(ContentAlignment a)
        {
            int v = (int)a;
            return (v & 0x111) != 0 ? 0 : (v & 0x222) != 0 ? 1 : 2;
        }

        private static int AlignRow(ContentAlignment a)
        {
            int v = (int)a;
            return v < 0x10 ? 0 : v < 0x100 ? 1 : 2;
        }

        internal HorizontalAlignment ToHorizontalAlignment(HorizontalAlignment fallback)
        {
            switch (textHAlign)
            {
                case HAlign.Left: return HorizontalAlignment.Left;
                case HAlign.Center: return HorizontalAlignment.Center;
                case HAlign.Right: return HorizontalAlignment.Right;
                default: return fallback;
            }
        }

        /// <summary>Puts colours and font weight on a control; what is not set leaves the control as it is.</summary>
        internal void ApplyTo(Control c)
        {
            if (!backColor.IsEmpty) c.BackColor = backColor;
            if (!foreColor.IsEmpty) c.ForeColor = foreColor;
            Font f = fontData.MakeFont(c.Font);
            if (f != null) c.Font = f;
        }
    }

    /// <summary>Font settings of an Appearance.</summary>
    public class FontData
    {
        private readonly Appearance owner;
        private DefaultableBoolean bold;
        private string name;
        private float sizeInPoints;

        internal FontData(Appearance owner)
        {
            this.owner = owner;
        }

        public DefaultableBoolean Bold { get { return bold; } set { bold = value; owner.OnChanged(); } }

        public string BoldAsString
        {
            get { return bold.ToString(); }
            set { Bold = (DefaultableBoolean)Enum.Parse(typeof(DefaultableBoolean), value, true); }
        }

        public string Name { get { return name; } set { name = value; owner.OnChanged(); } }

        public float SizeInPoints { get { return sizeInPoints; } set { sizeInPoints = value; owner.OnChanged(); } }

        /// <summary>A font from the base with these settings on it, or null when nothing is set.</summary>
        internal Font MakeFont(Font baseFont)
        {
            if (bold == DefaultableBoolean.Default && string.IsNullOrEmpty(name) && sizeInPoints <= 0)
                return null;
            FontStyle style = baseFont.Style;
            if (bold == DefaultableBoolean.True) style |= FontStyle.Bold;
            else if (bold == DefaultableBoolean.False) style &= ~FontStyle.Bold;
            return new Font(string.IsNullOrEmpty(name) ? baseFont.FontFamily.Name : name,
                sizeInPoints > 0 ? sizeInPoints : baseFont.SizeInPoints, style, GraphicsUnit.Point);
        }
    }
}
