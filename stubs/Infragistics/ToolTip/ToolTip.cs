// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinToolTip), written from how this project calls it.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
    /// <summary>Tooltips for controls, shown through a WinForms ToolTip.</summary>
    public class UltraToolTipManager : Component
    {
        private readonly ToolTip toolTip = new ToolTip();
        private readonly Dictionary<Control, UltraToolTipInfo> infos = new Dictionary<Control, UltraToolTipInfo>();

        public UltraToolTipManager()
        {
        }

        public UltraToolTipManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public Control ContainingControl { get; set; }

        public int AutoPopDelay
        {
            get { return toolTip.AutoPopDelay; }
            set { toolTip.AutoPopDelay = value; }
        }

        public string ToolTipTitle
        {
            get { return toolTip.ToolTipTitle; }
            set { toolTip.ToolTipTitle = value; }
        }

        /// <summary>
        /// Only Info gives an icon in this stub; any other image shows none and reads back as
        /// Default, unlike the library, which shows Warning or Error icons too.
        /// </summary>
        public ToolTipImage ToolTipImage
        {
            get { return toolTip.ToolTipIcon == ToolTipIcon.Info ? ToolTipImage.Info : ToolTipImage.Default; }
            set { toolTip.ToolTipIcon = value == ToolTipImage.Info ? ToolTipIcon.Info : ToolTipIcon.None; }
        }

        /// <summary>The tooltip settings of the control (made on first use).</summary>
        public UltraToolTipInfo GetUltraToolTip(Control control)
        {
            UltraToolTipInfo info;
            if (!infos.TryGetValue(control, out info))
            {
                info = new UltraToolTipInfo(this, control);
                infos[control] = info;
            }
            return info;
        }

        internal void Show(Control control, string text)
        {
            toolTip.SetToolTip(control, text);
            // The hosted input control of an editor gets the tip too, since it covers the editor.
            foreach (Control child in control.Controls)
                if (child.Dock == DockStyle.Fill) toolTip.SetToolTip(child, text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    public class UltraToolTipInfo
    {
        private readonly UltraToolTipManager manager;
        private readonly Control control;
        private string text;

        internal UltraToolTipInfo(UltraToolTipManager manager, Control control)
        {
            this.manager = manager;
            this.control = control;
        }

        /// <summary>
        /// Only the text is kept per control here, unlike the library's per-control title and
        /// image.
        /// </summary>
        public string ToolTipText
        {
            get { return text; }
            set
            {
                text = value;
                manager.Show(control, value);
            }
        }
    }
}
