// Stand-in for the Infragistics control library (Infragistics.Win.Misc), written from how this project calls it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
    /// <summary>A Label whose Appearance (colours, alignment, bold font, image) is put on the label.</summary>
    public class UltraLabel : Label
    {
        private Infragistics.Win.Appearance appearance;

        public UltraLabel()
        {
            Appearance = new Infragistics.Win.Appearance();
        }

        public Infragistics.Win.Appearance Appearance
        {
            get { return appearance; }
            set
            {
                if (appearance != null) appearance.Changed -= AppearanceChanged;
                appearance = value ?? new Infragistics.Win.Appearance();
                appearance.Changed += AppearanceChanged;
                AppearanceChanged(appearance, EventArgs.Empty);
            }
        }

        /// <summary>Whether long text breaks into lines; without it the text is cut with an ellipsis.</summary>
        public bool WrapText
        {
            get { return !AutoEllipsis; }
            set { AutoEllipsis = !value; }
        }

        private void AppearanceChanged(object sender, EventArgs e)
        {
            appearance.ApplyTo(this);
            TextAlign = appearance.ToContentAlignment(TextAlign);
            if (appearance.ImageValue != null) Image = appearance.ImageValue;
        }
    }

    /// <summary>A plain Button (it serves as a form's AcceptButton/CancelButton).</summary>
    public class UltraButton : Button
    {
        public UIElementButtonStyle ButtonStyle { get; set; }
    }

    public class UltraGroupBox : GroupBox
    {
    }
}
