// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinEditors), written from how this project calls it.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>
    /// Common part of the editors: a container that hosts one WinForms input control filling it, passes
    /// the keyboard events, focus and back colour through, and takes the designer's BeginInit/EndInit.
    /// </summary>
    public abstract class EditorControlBase : UserControl, ISupportInitialize
    {
        private Control inner;
        private Infragistics.Win.Appearance appearance;

        protected EditorControlBase()
        {
            AutoSize = false;
            Size = new Size(100, 21);
        }

        /// <summary>The hosted input control.</summary>
        protected Control Inner { get { return inner; } }

        protected void Host(Control control)
        {
            inner = control;
            inner.Dock = DockStyle.Fill;
            inner.KeyPress += (s, e) => OnKeyPress(e);
            inner.KeyDown += (s, e) => OnKeyDown(e);
            inner.KeyUp += (s, e) => OnKeyUp(e);
            Controls.Add(inner);
        }

        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

        public Infragistics.Win.Appearance Appearance
        {
            get
            {
                if (appearance == null) Appearance = new Infragistics.Win.Appearance();
                return appearance;
            }
            set
            {
                if (appearance != null) appearance.Changed -= AppearanceChanged;
                appearance = value;
                if (appearance == null) return;
                appearance.Changed += AppearanceChanged;
                AppearanceChanged(appearance, EventArgs.Empty);
            }
        }

        private void AppearanceChanged(object sender, EventArgs e)
        {
            if (inner == null) return;
            appearance.ApplyTo(inner);
            TextBox box = inner as TextBox;
            if (box != null) box.TextAlign = appearance.ToHorizontalAlignment(box.TextAlign);
        }

        /// <summary>The back colour is the hosted control's; ResetBackColor gives it back its default.</summary>
        public override Color BackColor
        {
            get { return inner != null ? inner.BackColor : base.BackColor; }
            set
            {
                base.BackColor = value;
                if (inner != null) inner.BackColor = value;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (inner != null && inner.CanFocus) inner.Focus();
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
