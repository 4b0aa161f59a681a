// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinToolbars), written from how this project calls it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public enum DockedPosition { Top, Bottom, Left, Right }

    public enum RuntimeCustomizationOptions { Default, None }

    public enum ToolbarStyle { Default, Office2003 }

    public delegate void ToolClickEventHandler(object sender, ToolClickEventArgs e);

    public class ToolClickEventArgs : EventArgs
    {
        public ToolClickEventArgs(ToolBase tool)
        {
            Tool = tool;
        }

        /// <summary>The clicked tool instance (its Key and Tag).</summary>
        public ToolBase Tool { get; private set; }
    }

    public class ToolbarSettings
    {
        /// <summary>
        /// These settings are stored and never read in this stub, so the user cannot drag, float,
        /// hide or customize toolbars whatever they say, unlike the library, where they allow or
        /// forbid each of these.
        /// </summary>
        public DefaultableBoolean AllowCustomize { get; set; }
        public DefaultableBoolean AllowDockBottom { get; set; }
        public DefaultableBoolean AllowDockLeft { get; set; }
        public DefaultableBoolean AllowDockRight { get; set; }
        public DefaultableBoolean AllowDockTop { get; set; }
        public DefaultableBoolean AllowFloating { get; set; }
        public DefaultableBoolean AllowHiding { get; set; }
        public DefaultableBoolean FillEntireRow { get; set; }
    }

    public abstract class UltraToolbarBase
    {
        private readonly ToolsCollection tools;

        protected UltraToolbarBase()
        {
            tools = new ToolsCollection(this);
        }

        internal UltraToolbarsManager Manager { get; set; }

        public ToolsCollection Tools { get { return tools; } }
    }

    /// <summary>A toolbar: a ToolStrip, or a MenuStrip when it is the main menu bar.</summary>
    public class UltraToolbar : UltraToolbarBase
    {
        private readonly ToolbarSettings settings = new ToolbarSettings();
        private bool visible = true;

        public UltraToolbar(string key)
        {
            Key = key;
        }

        public string Key { get; private set; }

        public string Text { get; set; }

        /// <summary>
        /// Rows and columns only set the order of the toolbars in this stub, and each toolbar takes
        /// a whole line of its own; the library puts toolbars with the same DockedRow side by side.
        /// </summary>
        public int DockedColumn { get; set; }

        public int DockedRow { get; set; }

        public bool IsMainMenuBar { get; set; }

        /// <summary>
        /// Stored only: this stub shows no toolbar list, unlike the library, whose list of toolbars
        /// lets the user show or hide them.
        /// </summary>
        public bool ShowInToolbarList { get; set; }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (Strip != null) Strip.Visible = value;
            }
        }

        public ToolbarSettings Settings { get { return settings; } }

        /// <summary>The tools placed on this toolbar itself.</summary>
        public ToolsCollection NonInheritedTools { get { return Tools; } }

        internal ToolStrip Strip { get; set; }
    }

    public class UltraToolbarsCollection
    {
        private readonly List<UltraToolbar> list = new List<UltraToolbar>();
        private readonly UltraToolbarsManager owner;

        internal UltraToolbarsCollection(UltraToolbarsManager owner)
        {
            this.owner = owner;
        }

        internal List<UltraToolbar> List { get { return list; } }

        public int Count { get { return list.Count; } }

        public UltraToolbar this[int index] { get { return list[index]; } }

        public UltraToolbar this[string key]
        {
            get
            {
                UltraToolbar t = list.Find(x => x.Key == key);
                if (t == null) throw new ArgumentException("No toolbar with key '" + key + "'.", "key");
                return t;
            }
        }

        public int Add(UltraToolbar toolbar)
        {
            if (toolbar == null) throw new ArgumentNullException("toolbar");
            if (list.Exists(x => x.Key == toolbar.Key)) throw new ArgumentException("A toolbar with key '" + toolbar.Key + "' already exists.", "toolbar");
            toolbar.Manager = owner;
            list.Add(toolbar);
            owner.StructureChanged();
            return list.Count - 1;
        }

        public void AddRange(UltraToolbar[] toolbars)
        {
            foreach (UltraToolbar t in toolbars) Add(t);
        }
    }

    /// <summary>
    /// Where a manager's toolbars are shown: a strip of toolbars docked to one side of the container,
    /// as high (or wide) as the toolbars in it.
    /// </summary>
    public class UltraToolbarsDockArea : Control
    {
        private DockedPosition position;
        private UltraToolbarsManager manager;
        private readonly List<ToolStrip> strips = new List<ToolStrip>();

        public UltraToolbarsDockArea()
        {
            Dock = DockStyle.Top;
            Height = 0;
        }

        public DockedPosition DockedPosition
        {
            get { return position; }
            set
            {
                position = value;
                Dock = value == DockedPosition.Bottom ? DockStyle.Bottom
                    : value == DockedPosition.Left ? DockStyle.Left
                    : value == DockedPosition.Right ? DockStyle.Right : DockStyle.Top;
            }
        }

        public UltraToolbarsManager ToolbarsManager
        {
            get { return manager; }
            set
            {
                manager = value;
                if (value != null) value.Register(this);
            }
        }

        private bool Horizontal { get { return position == DockedPosition.Top || position == DockedPosition.Bottom; } }

        /// <summary>Shows exactly these strips, in this order.</summary>
        internal void SetStrips(List<ToolStrip> list)
        {
            SuspendLayout();
            foreach (ToolStrip s in strips)
                if (!list.Contains(s) && s.Parent == this) Controls.Remove(s);
            strips.Clear();
            strips.AddRange(list);
            foreach (ToolStrip s in strips)
            {
                s.Dock = DockStyle.None;
                s.LayoutStyle = Horizontal ? ToolStripLayoutStyle.HorizontalStackWithOverflow : ToolStripLayoutStyle.VerticalStackWithOverflow;
                if (s.Parent != this) Controls.Add(s);
            }
            ResumeLayout(true);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int offset = 0;
            foreach (ToolStrip s in strips)
            {
                if (!s.Visible || s.Parent != this) continue;
                int thickness = Thickness(s);
                if (Horizontal)
                    s.SetBounds(0, offset, ClientSize.Width, thickness);
                else
                    s.SetBounds(offset, 0, thickness, ClientSize.Height);
                offset += thickness;
            }
            if (Horizontal && Height != offset) Height = offset;
            else if (!Horizontal && Width != offset) Width = offset;
        }

        /// <summary>
        /// A strip's height (width when docked left or right), from its items: Mono's ToolStrip.GetPreferredSize
        /// answers with the strip's own current height (a MenuStrip adds its padding), so the area grew at each layout.
        /// </summary>
        private int Thickness(ToolStrip s)
        {
            int t = 0;
            foreach (ToolStripItem item in s.Items)
            {
                if (!item.Available) continue;
                Size pref = item.GetPreferredSize(Size.Empty);
                t = Math.Max(t, Horizontal ? pref.Height + item.Margin.Vertical : pref.Width + item.Margin.Horizontal);
            }
            return t + (Horizontal ? s.Padding.Vertical : s.Padding.Horizontal);
        }
    }

    /// <summary>
    /// Holds the tool definitions (Tools), the toolbars made of their instances and raises ToolClick
    /// for a click on any of them. Toolbars are shown in the top dock area. The toolbars of an MDI child's
    /// manager (MdiMergeable) are shown in the MDI parent's top dock area while the child is active.
    /// </summary>
    public class UltraToolbarsManager : Component, ISupportInitialize
    {
        private static readonly Dictionary<Form, UltraToolbarsManager> byForm = new Dictionary<Form, UltraToolbarsManager>();

        private readonly RootToolsCollection tools;
        private readonly UltraToolbarsCollection toolbars;
        private readonly OptionSetsCollection optionSets;
        private readonly ToolbarSettings toolbarSettings = new ToolbarSettings();
        private readonly List<UltraToolbarsDockArea> dockAreas = new List<UltraToolbarsDockArea>();
        private readonly List<KeyValuePair<ToolStripItem, ToolBase>> items = new List<KeyValuePair<ToolStripItem, ToolBase>>();
        private readonly Dictionary<Control, string> contextMenus = new Dictionary<Control, string>();
        private readonly HashSet<Keys> menuShortcuts = new HashSet<Keys>();
        private ContainerControl dockWithin;
        private UltraToolbarsManager mergedChild;
        private bool idleHooked;
        private bool initializing, built;

        public UltraToolbarsManager()
        {
            tools = new RootToolsCollection(this);
            toolbars = new UltraToolbarsCollection(this);
            optionSets = new OptionSetsCollection(this);
            MdiMergeable = true;
        }

        public UltraToolbarsManager(IContainer container) : this()
        {
            container.Add(this);
        }

        public event ToolClickEventHandler ToolClick;

        public RootToolsCollection Tools { get { return tools; } }

        public UltraToolbarsCollection Toolbars { get { return toolbars; } }

        public OptionSetsCollection OptionSets { get { return optionSets; } }

        public ToolbarSettings ToolbarSettings { get { return toolbarSettings; } }

        /// <summary>
        /// This and the properties below it, up to Style, are stored and read by nothing in this
        /// stub; in the library they change how menus open, lock toolbars in place, allow runtime
        /// customizing, add shortcuts to tooltips and set the visual style.
        /// </summary>
        public DefaultableBoolean AlwaysShowMenusExpanded { get; set; }
        public int DesignerFlags { get; set; }
        public Type DockWithinContainerBaseType { get; set; }
        public bool LockToolbars { get; set; }
        public RuntimeCustomizationOptions RuntimeCustomizationOptions { get; set; }
        public int ShowFullMenusDelay { get; set; }
        public bool ShowQuickCustomizeButton { get; set; }
        public bool ShowShortcutsInToolTips { get; set; }
        public ToolbarStyle Style { get; set; }

        /// <summary>Whether the toolbars go to the MDI parent's manager while the child form is active.</summary>
        public bool MdiMergeable { get; set; }

        /// <summary>The form (or other container) the toolbars are docked in.</summary>
        public ContainerControl DockWithinContainer
        {
            get { return dockWithin; }
            set
            {
                Form old = dockWithin as Form;
                if (old != null)
                {
                    byForm.Remove(old);
                    old.MdiChildActivate -= FormMdiChildActivate;
                    old.FormClosed -= FormClosed;
                    old.KeyDown -= FormKeyDown;
                    Application.Idle -= Idle;
                    idleHooked = false;
                }
                dockWithin = value;
                Form f = value as Form;
                if (f != null)
                {
                    byForm[f] = this;
                    f.MdiChildActivate += FormMdiChildActivate;
                    f.FormClosed += FormClosed;
                    f.KeyDown += FormKeyDown;
                }
                if (value != null) StructureChanged();
            }
        }

        /// <summary>The manager of the MDI parent of the form this manager docks in, or null.</summary>
        public UltraToolbarsManager MdiParentManager
        {
            get
            {
                Form f = dockWithin as Form;
                UltraToolbarsManager m;
                return f != null && f.MdiParent != null && byForm.TryGetValue(f.MdiParent, out m) ? m : null;
            }
        }

        /// <summary>Shows the toolbars again where they belong (in the MDI parent while merged).</summary>
        public void RefreshMerge()
        {
            Place();
            UltraToolbarsManager parent = MdiParentManager;
            if (parent != null) parent.Place();
        }

        /// <summary>Gives the control a context menu made of the popup menu tool with the key.</summary>
        public void SetContextMenuUltra(Control control, string key)
        {
            contextMenus[control] = key;
            StructureChanged();
        }

        internal void Register(UltraToolbarsDockArea area)
        {
            if (!dockAreas.Contains(area)) dockAreas.Add(area);
            StructureChanged();
        }

        void ISupportInitialize.BeginInit()
        {
            initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            initializing = false;
            StructureChanged();
        }

        #region Showing the tools

        /// <summary>Tools, toolbars or instances were added: the items are made again.</summary>
        internal void StructureChanged()
        {
            if (initializing) return;
            Rebuild();
        }

        /// <summary>Shared settings changed: the items are brought up to date.</summary>
        internal void SharedChanged()
        {
            if (initializing || !built) return;
            UpdateItems();
        }

        private void Rebuild()
        {
            built = true;
            foreach (KeyValuePair<ToolStripItem, ToolBase> p in items) p.Key.Dispose();
            items.Clear();
            menuShortcuts.Clear();
            foreach (UltraToolbar bar in toolbars.List)
            {
                if (bar.Strip == null)
                {
                    // No grip is shown and the toolbar cannot be dragged, unlike the library's
                    // toolbars, which the user can move when allowed.
                    bar.Strip = bar.IsMainMenuBar ? new MenuStrip() : new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
                    bar.Strip.Text = bar.Text;
                    bar.Strip.Visible = bar.Visible;
                    Form f = dockWithin as Form;
                    if (bar.IsMainMenuBar && f != null && f.MainMenuStrip == null) f.MainMenuStrip = (MenuStrip)bar.Strip;
                }
                bar.Strip.SuspendLayout();
                bar.Strip.Items.Clear();
                AddItems(bar.Strip.Items, bar.Tools, bar.IsMainMenuBar, bar.Strip as MenuStrip, null, 0);
                bar.Strip.ResumeLayout();
            }
            foreach (KeyValuePair<Control, string> cm in contextMenus)
            {
                PopupMenuTool popup = tools.Find(cm.Value) as PopupMenuTool;
                if (popup == null) continue;
                ContextMenuStrip menu = cm.Key.ContextMenuStrip ?? new ContextMenuStrip();
                menu.Items.Clear();
                AddItems(menu.Items, popup.Tools, true, null, null, 0);
                cm.Key.ContextMenuStrip = menu;
            }
            UpdateItems();
            Place();
        }

        private void AddItems(ToolStripItemCollection target, ToolsCollection source, bool menu, MenuStrip menuStrip, ToolStripMenuItem parentItem, int depth)
        {
            if (depth > 8) return;
            foreach (ToolBase tool in source.List)
            {
                if (tool.InstanceProps.IsFirstInGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                ToolStripItem item;
                ToolBase clicked = tool;
                if (tool is MdiWindowListTool)
                {
                    if (menuStrip == null) continue;
                    if (parentItem != null)
                    {
                        menuStrip.MdiWindowListItem = parentItem;
                        continue;
                    }
                    ToolStripMenuItem list = new ToolStripMenuItem();
                    menuStrip.MdiWindowListItem = list;
                    item = list;
                }
                else if (tool is PopupMenuTool)
                {
                    PopupMenuTool popup = (PopupMenuTool)tool;
                    ToolStripDropDownItem drop;
                    if (menu) drop = new ToolStripMenuItem();
                    else if (popup.DropDownArrowStyle == DropDownArrowStyle.Segmented)
                    {
                        ToolStripSplitButton split = new ToolStripSplitButton();
                        split.ButtonClick += (s, e) => OnToolClick(clicked);
                        drop = split;
                    }
                    else drop = new ToolStripDropDownButton();
                    AddItems(drop.DropDownItems, popup.Tools, true, menuStrip, drop as ToolStripMenuItem, depth + 1);
                    item = drop;
                }
                else
                {
                    item = menu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
                    item.Click += (s, e) => OnToolClick(clicked);
                }
                target.Add(item);
                items.Add(new KeyValuePair<ToolStripItem, ToolBase>(item, tool));
            }
        }

        private void UpdateItems()
        {
            foreach (KeyValuePair<ToolStripItem, ToolBase> p in items)
            {
                ToolStripItem item = p.Key;
                SharedProps sp = p.Value.SharedProps;
                bool menu = item is ToolStripMenuItem;
                item.Text = sp.Caption;
                item.ToolTipText = string.IsNullOrEmpty(sp.ToolTipText) ? sp.Caption : sp.ToolTipText;
                item.Enabled = sp.Enabled;
                item.Available = sp.Visible;
                Image image = sp.GetImage(menu);
                item.Image = sp.DisplayStyle == ToolDisplayStyle.TextOnlyAlways ? null : image;
                if (!menu)
                    item.DisplayStyle = sp.DisplayStyle == ToolDisplayStyle.TextOnlyAlways || image == null ? ToolStripItemDisplayStyle.Text
                        : sp.DisplayStyle == ToolDisplayStyle.ImageAndText ? ToolStripItemDisplayStyle.ImageAndText
                        : ToolStripItemDisplayStyle.Image;
                item.MergeAction = sp.MergeType == MenuMergeType.MergeReplace ? MergeAction.Replace : MergeAction.Append;
                item.MergeIndex = sp.MergeOrder > 0 ? sp.MergeOrder : -1;
                StateButtonTool state = p.Value as StateButtonTool;
                if (state != null)
                {
                    if (item is ToolStripButton) ((ToolStripButton)item).Checked = state.Checked;
                    if (menu) ((ToolStripMenuItem)item).Checked = state.Checked;
                }
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null && sp.Shortcut != Shortcut.None && !menuItem.HasDropDownItems)
                {
                    try
                    {
                        menuItem.ShortcutKeys = (Keys)sp.Shortcut;
                        menuShortcuts.Add((Keys)sp.Shortcut);
                    }
                    catch (InvalidEnumArgumentException)
                    {
                        menuItem.ShortcutKeyDisplayString = sp.Shortcut.ToString();
                    }
                }
            }
            // Shortcuts of tools that are not menu items are caught in the form's KeyDown.
            Form f = dockWithin as Form;
            if (f != null && !f.KeyPreview && items.Exists(p => p.Value.SharedProps.Shortcut != Shortcut.None && !menuShortcuts.Contains((Keys)p.Value.SharedProps.Shortcut)))
                f.KeyPreview = true;
        }

        private bool MergedIntoParent
        {
            get
            {
                UltraToolbarsManager parent = MdiParentManager;
                return MdiMergeable && parent != null && parent.mergedChild == this;
            }
        }

        private List<ToolStrip> OwnStrips()
        {
            List<ToolStrip> list = new List<ToolStrip>();
            List<UltraToolbar> bars = new List<UltraToolbar>(toolbars.List);
            bars.Sort((a, b) => a.DockedRow != b.DockedRow ? a.DockedRow.CompareTo(b.DockedRow) : a.DockedColumn.CompareTo(b.DockedColumn));
            foreach (UltraToolbar bar in bars)
                if (bar.Strip != null) list.Add(bar.Strip);
            return list;
        }

        /// <summary>The top dock area; one is made in DockWithinContainer when the designer made none.</summary>
        private UltraToolbarsDockArea TopArea()
        {
            // Toolbars are placed only in a top dock area in this stub, so bottom, left and right
            // areas stay empty and no toolbar floats; the library docks each toolbar at the side
            // it is set to, or floats it.
            UltraToolbarsDockArea top = dockAreas.Find(a => a.DockedPosition == DockedPosition.Top && !a.IsDisposed);
            if (top == null && dockWithin != null && !dockWithin.IsDisposed && toolbars.Count > 0)
            {
                top = new UltraToolbarsDockArea { DockedPosition = DockedPosition.Top, Name = "Toolbars_Dock_Area_Top" };
                dockAreas.Add(top);
                dockWithin.Controls.Add(top);
                top.SendToBack();
            }
            return top;
        }

        /// <summary>Puts the toolbars into the dock area (none while merged into the MDI parent).</summary>
        internal void Place()
        {
            if (!built) return;
            UltraToolbarsDockArea top = TopArea();
            if (top == null) return;
            List<ToolStrip> list = MergedIntoParent ? new List<ToolStrip>() : OwnStrips();
            if (mergedChild != null && mergedChild.built) list.AddRange(mergedChild.OwnStrips());
            top.SetStrips(list);
        }

        private void FormMdiChildActivate(object sender, EventArgs e)
        {
            Form f = (Form)sender;
            if (!idleHooked)
            {
                // Mono raises MdiChildActivate only when a child is shown or Activate() is called,
                // not when it is activated by a click, from the window list or by maximizing it.
                idleHooked = true;
                Application.Idle += Idle;
            }
            UltraToolbarsManager child = null;
            if (f.ActiveMdiChild != null && !f.ActiveMdiChild.IsDisposed) byForm.TryGetValue(f.ActiveMdiChild, out child);
            if (child != null && !child.MdiMergeable) child = null;
            SetMergedChild(child);
        }

        private void Idle(object sender, EventArgs e)
        {
            Form f = dockWithin as Form;
            if (f != null && !f.IsDisposed) FormMdiChildActivate(f, e);
        }

        private void SetMergedChild(UltraToolbarsManager child)
        {
            if (child == mergedChild) return;
            UltraToolbarsManager old = mergedChild;
            mergedChild = child;
            Place();
            if (old != null) old.Place();
            if (child != null) child.Place();
            if (child != null) Place();
        }

        private void FormClosed(object sender, FormClosedEventArgs e)
        {
            UltraToolbarsManager parent = MdiParentManager;
            if (parent != null && parent.mergedChild == this) parent.SetMergedChild(null);
            byForm.Remove((Form)sender);
        }

        #endregion

        #region Clicks and shortcuts

        private void OnToolClick(ToolBase tool)
        {
            StateButtonTool state = tool as StateButtonTool;
            if (state != null)
            {
                OptionSet set = optionSets.SetOf((StateButtonTool)state.Root);
                if (!state.Checked || set == null || set.AllowAllUp) state.Checked = !state.Checked;
            }
            ToolClick?.Invoke(this, new ToolClickEventArgs(tool));
        }

        /// <summary>A tool's shortcut pressed in the form (menu items handle their own).</summary>
        private void FormKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.None || menuShortcuts.Contains(e.KeyData)) return;
            foreach (KeyValuePair<ToolStripItem, ToolBase> p in items)
            {
                SharedProps sp = p.Value.SharedProps;
                if (sp.Shortcut != Shortcut.None && (Keys)sp.Shortcut == e.KeyData && sp.Enabled && sp.Visible)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    OnToolClick(p.Value);
                    return;
                }
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Mono disposes a closing MDI child, and this manager with it, before FormClosed, and
                // raises no MdiChildActivate for the child it activates next: the parent merges that one.
                UltraToolbarsManager parent = MdiParentManager;
                DockWithinContainer = null;
                if (parent != null && parent.mergedChild == this) parent.FormMdiChildActivate(parent.dockWithin, EventArgs.Empty);
            }
            base.Dispose(disposing);
        }
    }
}
