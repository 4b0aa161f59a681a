// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinTabControl), written from how this project calls it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
    public enum ViewStyle { Standard, Office2003 }

    public enum UltraTabControlStyle { Default, VisualStudio2005, Office2007Ribbon }

    public delegate void ActiveTabChangedEventHandler(object sender, ActiveTabChangedEventArgs e);

    public class ActiveTabChangedEventArgs : EventArgs
    {
        public ActiveTabChangedEventArgs(UltraTab tab)
        {
            Tab = tab;
        }

        public UltraTab Tab { get; private set; }
    }

    /// <summary>One tab: a header button in the strip and (in a tab control) the page it shows.</summary>
    public class UltraTab
    {
        private string text;
        private bool visible = true, enabled = true;
        private UltraTabPageControl tabPage;

        public UltraTab()
        {
        }

        internal UltraTab(string key, string text)
        {
            Key = key;
            this.text = text;
        }

        internal TabStripControlBase Owner { get; set; }

        /// <summary>The header button in the owner's strip.</summary>
        internal ToolStripButton Header { get; set; }

        public string Key { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                if (Header != null) Header.Text = value;
            }
        }

        public UltraTabPageControl TabPage
        {
            get { return tabPage; }
            set
            {
                tabPage = value;
                if (Owner != null) Owner.TabChanged(this);
            }
        }

        /// <summary>Position in the owner's Tabs, -1 before it is added.</summary>
        public int Index { get { return Owner == null ? -1 : Owner.Tabs.IndexOf(this); } }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (Owner != null) Owner.TabChanged(this);
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                if (Owner != null) Owner.TabChanged(this);
            }
        }

        /// <summary>Whether this is the owner's active tab; setting true makes it active.</summary>
        public bool Active
        {
            get { return Owner != null && Owner.ActiveTab == this; }
            set
            {
                if (value && Owner != null) Owner.ActiveTab = this;
            }
        }

        /// <summary>Whether this is the selected (shown) tab; setting true selects it.</summary>
        public bool Selected
        {
            get { return Active; }
            set { Active = value; }
        }
    }

    public class UltraTabsCollection
    {
        private readonly List<UltraTab> list = new List<UltraTab>();
        private readonly TabStripControlBase owner;

        internal UltraTabsCollection(TabStripControlBase owner)
        {
            this.owner = owner;
        }

        public int Count { get { return list.Count; } }

        public UltraTab this[int index] { get { return list[index]; } }

        internal int IndexOf(UltraTab tab)
        {
            return list.IndexOf(tab);
        }

        internal IEnumerable<UltraTab> All { get { return list; } }

        public UltraTab Add(string key)
        {
            return Add(key, key);
        }

        public UltraTab Add(string key, string text)
        {
            UltraTab tab = new UltraTab(key, text);
            AddTab(tab);
            return tab;
        }

        public void AddRange(UltraTab[] tabs)
        {
            foreach (UltraTab tab in tabs) AddTab(tab);
        }

        private void AddTab(UltraTab tab)
        {
            list.Add(tab);
            owner.TabAdded(tab);
        }
    }

    public class VisibleTabsCollection
    {
        private readonly UltraTabsCollection tabs;

        internal VisibleTabsCollection(UltraTabsCollection tabs)
        {
            this.tabs = tabs;
        }

        /// <summary>The first tab that is visible and enabled, or null.</summary>
        public UltraTab FirstSelectableTab
        {
            get
            {
                foreach (UltraTab t in tabs.All)
                    if (t.Visible && t.Enabled) return t;
                return null;
            }
        }
    }

    /// <summary>
    /// The tab strip part shared by the tab control and the tab strip control: header buttons on a
    /// ToolStrip at the top, one of them active.
    /// </summary>
    public abstract class TabStripControlBase : Control
    {
        private readonly ToolStrip strip;
        private readonly UltraTabsCollection tabs;
        private UltraTab activeTab;

        protected TabStripControlBase()
        {
            tabs = new UltraTabsCollection(this);
            strip = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, CanOverflow = true };
            Controls.Add(strip);
        }

        public UltraTabsCollection Tabs { get { return tabs; } }

        public VisibleTabsCollection VisibleTabs { get { return new VisibleTabsCollection(tabs); } }

        public event ActiveTabChangedEventHandler ActiveTabChanged;

        /// <summary>Height of the header strip.</summary>
        protected int StripHeight { get { return strip.Height; } }

        public UltraTab ActiveTab
        {
            get { return activeTab; }
            set
            {
                if (value == activeTab || (value != null && (!value.Visible || value.Owner != this))) return;
                activeTab = value;
                foreach (UltraTab t in tabs.All)
                    if (t.Header != null) t.Header.Checked = t == activeTab;
                ShowActivePage();
                ActiveTabChanged?.Invoke(this, new ActiveTabChangedEventArgs(activeTab));
            }
        }

        internal void TabAdded(UltraTab tab)
        {
            tab.Owner = this;
            ToolStripButton header = new ToolStripButton(tab.Text) { CheckOnClick = false };
            header.Click += (s, e) => ActiveTab = tab;
            tab.Header = header;
            strip.Items.Add(header);
            TabChanged(tab);
        }

        /// <summary>Brings the header (and page) in line with the tab's settings.</summary>
        internal virtual void TabChanged(UltraTab tab)
        {
            tab.Header.Visible = tab.Visible;
            tab.Header.Enabled = tab.Enabled;
            if (activeTab == null || (activeTab == tab && !tab.Visible))
            {
                UltraTab first = VisibleTabs.FirstSelectableTab;
                if (first != activeTab) ActiveTab = first;
            }
            ShowActivePage();
        }

        protected virtual void ShowActivePage()
        {
        }
    }

    /// <summary>A strip of tabs without pages.</summary>
    public class UltraTabStripControl : TabStripControlBase
    {
        public UltraTabStripControl()
        {
            Size = new Size(200, 25);
        }
    }

    /// <summary>
    /// Tabs over pages: the pages (UltraTabPageControl) are children of this control, laid out below the
    /// strip, only the active tab's page visible.
    /// </summary>
    public class UltraTabControl : TabStripControlBase, ISupportInitialize
    {
        public UltraTabControl()
        {
            Size = new Size(200, 100);
        }

        public UltraTabSharedControlsPage SharedControlsPage { get; set; }

        public UltraTabControlStyle Style { get; set; }

        public ViewStyle ViewStyle { get; set; }

        /// <summary>Size of the area the pages fill.</summary>
        public Size TabPageSize
        {
            get { return new Size(ClientSize.Width, Math.Max(0, ClientSize.Height - StripHeight)); }
        }

        internal override void TabChanged(UltraTab tab)
        {
            if (tab.TabPage == null)
                tab.TabPage = new UltraTabPageControl();
            else if (tab.TabPage.Parent != this)
                Controls.Add(tab.TabPage);
            base.TabChanged(tab);
        }

        protected override void ShowActivePage()
        {
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            Rectangle area = new Rectangle(0, StripHeight, TabPageSize.Width, TabPageSize.Height);
            foreach (UltraTab t in Tabs.All)
            {
                if (t.TabPage == null) continue;
                bool show = t == ActiveTab;
                if (show) t.TabPage.Bounds = area;
                t.TabPage.Visible = show;
            }
            if (SharedControlsPage != null) SharedControlsPage.Visible = false;
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>The page of one tab.</summary>
    public class UltraTabPageControl : Panel
    {
    }

    /// <summary>Holds controls shown on every tab; none are placed on it here, so it stays hidden.</summary>
    public class UltraTabSharedControlsPage : Panel
    {
    }
}
