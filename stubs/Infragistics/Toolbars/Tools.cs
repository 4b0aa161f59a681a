// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinToolbars), written from how this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public enum ToolDisplayStyle { DefaultForToolType, ImageAndText, TextOnlyAlways }

    public enum DropDownArrowStyle { Standard, Segmented }

    public enum MenuMergeType { Default, MergeAppend, MergeReplace, MergeSort }

    public enum StateButtonMenuDisplayStyle { DisplayCheckmark, DisplayToolImage }

    /// <summary>
    /// Settings shared by every instance of a tool (the tool in the manager's Tools and the instances of
    /// the same key on toolbars and popups).
    /// </summary>
    public class SharedProps
    {
        private string caption, toolTipText;
        private bool enabled = true, visible = true;
        private Shortcut shortcut;
        private ToolDisplayStyle displayStyle;
        private readonly AppearancesHolder appearancesSmall, appearancesLarge;

        internal SharedProps()
        {
            appearancesSmall = new AppearancesHolder(this);
            appearancesLarge = new AppearancesHolder(this);
        }

        /// <summary>Raised when something shown changed; the manager updates the items.</summary>
        internal event EventHandler Changed;

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public string Caption { get { return caption; } set { caption = value; OnChanged(); } }

        public string ToolTipText { get { return toolTipText; } set { toolTipText = value; OnChanged(); } }

        public bool Enabled { get { return enabled; } set { enabled = value; OnChanged(); } }

        public bool Visible { get { return visible; } set { visible = value; OnChanged(); } }

        public Shortcut Shortcut { get { return shortcut; } set { shortcut = value; OnChanged(); } }

        public ToolDisplayStyle DisplayStyle { get { return displayStyle; } set { displayStyle = value; OnChanged(); } }

        public AppearancesHolder AppearancesSmall { get { return appearancesSmall; } }

        public AppearancesHolder AppearancesLarge { get { return appearancesLarge; } }

        public string CustomizerCaption { get; set; }

        public MenuMergeType MergeType { get; set; }

        public int MergeOrder { get; set; }

        public bool AllowMultipleInstances { get; set; }

        /// <summary>The image to show on a toolbar or in a menu.</summary>
        internal Image GetImage(bool onMenu)
        {
            return appearancesSmall.GetImage(onMenu) ?? appearancesLarge.GetImage(onMenu);
        }
    }

    public class AppearancesHolder
    {
        private readonly SharedProps owner;
        private Infragistics.Win.Appearance appearance, onMenu, onToolbar;

        internal AppearancesHolder(SharedProps owner)
        {
            this.owner = owner;
        }

        public Infragistics.Win.Appearance Appearance
        {
            get { return appearance ?? (Appearance = new Infragistics.Win.Appearance()); }
            set { Watch(ref appearance, value); }
        }

        public Infragistics.Win.Appearance AppearanceOnMenu
        {
            get { return onMenu ?? (onMenu = Watched(new Infragistics.Win.Appearance())); }
        }

        public Infragistics.Win.Appearance AppearanceOnToolbar
        {
            get { return onToolbar ?? (onToolbar = Watched(new Infragistics.Win.Appearance())); }
        }

        private void Watch(ref Infragistics.Win.Appearance field, Infragistics.Win.Appearance value)
        {
            if (field != null) field.Changed -= AppearanceChanged;
            field = value == null ? null : Watched(value);
            owner.OnChanged();
        }

        private Infragistics.Win.Appearance Watched(Infragistics.Win.Appearance a)
        {
            a.Changed += AppearanceChanged;
            return a;
        }

        private void AppearanceChanged(object sender, EventArgs e)
        {
            owner.OnChanged();
        }

        internal Image GetImage(bool menu)
        {
            Infragistics.Win.Appearance special = menu ? onMenu : onToolbar;
            if (special != null && special.ImageValue != null) return special.ImageValue;
            return appearance != null ? appearance.ImageValue : null;
        }
    }

    /// <summary>Settings of one instance of a tool on a toolbar or popup.</summary>
    public class ToolInstanceProps
    {
        private readonly ToolBase owner;
        private bool isFirstInGroup;

        internal ToolInstanceProps(ToolBase owner)
        {
            this.owner = owner;
        }

        /// <summary>A separator is shown before the tool.</summary>
        public bool IsFirstInGroup
        {
            get { return isFirstInGroup; }
            set
            {
                isFirstInGroup = value;
                owner.OnStructureChanged();
            }
        }
    }

    /// <summary>
    /// A tool. The one in the manager's Tools is the shared definition; the ones in a toolbar's or
    /// popup's Tools are instances of it (same key), each with its own Tag and InstanceProps, and with the
    /// shared SharedProps (and popup contents) of the definition.
    /// </summary>
    public abstract class ToolBase
    {
        private readonly SharedProps ownShared = new SharedProps();
        private readonly ToolInstanceProps instanceProps;

        protected ToolBase(string key)
        {
            Key = key;
            instanceProps = new ToolInstanceProps(this);
            ownShared.Changed += (s, e) =>
            {
                UltraToolbarsManager m = Manager;
                if (m != null) m.SharedChanged();
            };
        }

        public string Key { get; private set; }

        public object Tag { get; set; }

        /// <summary>The collection this tool is in (a manager's Tools, a toolbar's, a popup's).</summary>
        internal ToolsCollectionBase Collection { get; set; }

        internal UltraToolbarsManager Manager { get { return Collection == null ? null : Collection.ToolbarsManager; } }

        /// <summary>The definition in the manager's Tools with this key; the tool itself when it is one, or none exists yet.</summary>
        internal ToolBase Root
        {
            get
            {
                UltraToolbarsManager m = Manager;
                if (m == null || Collection is RootToolsCollection) return this;
                ToolBase root = m.Tools.Find(Key);
                return root != null && root.GetType() == GetType() ? root : this;
            }
        }

        internal bool IsRoot { get { return Collection is RootToolsCollection; } }

        public SharedProps SharedProps { get { return Root == this ? ownShared : Root.SharedProps; } }

        public ToolInstanceProps InstanceProps { get { return instanceProps; } }

        public bool VisibleResolved { get { return SharedProps.Visible; } }

        public bool EnabledResolved { get { return SharedProps.Enabled; } }

        /// <summary>A new instance of this tool (same type and key) for a toolbar or popup.</summary>
        internal abstract ToolBase CreateInstance();

        internal void OnStructureChanged()
        {
            UltraToolbarsManager m = Manager;
            if (m != null) m.StructureChanged();
        }
    }

    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key) : base(key)
        {
        }

        internal override ToolBase CreateInstance()
        {
            return new ButtonTool(Key);
        }
    }

    /// <summary>A button that stays pressed (Checked); in an option set only one of the set is checked.</summary>
    public class StateButtonTool : ButtonTool
    {
        private bool isChecked;

        public StateButtonTool(string key) : base(key)
        {
        }

        public StateButtonTool(string key, string optionSetKey) : base(key)
        {
            OptionSetKey = optionSetKey;
        }

        internal string OptionSetKey { get; set; }

        /// <summary>Shared by all instances of the tool.</summary>
        public bool Checked
        {
            get { return Root == this ? isChecked : ((StateButtonTool)Root).Checked; }
            set
            {
                StateButtonTool root = (StateButtonTool)Root;
                if (root != this)
                {
                    root.Checked = value;
                    return;
                }
                if (isChecked == value) return;
                isChecked = value;
                UltraToolbarsManager m = Manager;
                if (m != null)
                {
                    if (value) m.OptionSets.Unselect(this);
                    m.SharedChanged();
                }
            }
        }

        public StateButtonMenuDisplayStyle MenuDisplayStyle { get; set; }

        internal override ToolBase CreateInstance()
        {
            return new StateButtonTool(Key, OptionSetKey);
        }
    }

    public abstract class PopupToolBase : ToolBase
    {
        protected PopupToolBase(string key) : base(key)
        {
        }

        private DropDownArrowStyle dropDownArrowStyle;

        /// <summary>Segmented: the button part raises ToolClick and the arrow opens the popup. Shared by all instances.</summary>
        public DropDownArrowStyle DropDownArrowStyle
        {
            get { return Root == this ? dropDownArrowStyle : ((PopupToolBase)Root).DropDownArrowStyle; }
            set
            {
                dropDownArrowStyle = value;
                OnStructureChanged();
            }
        }
    }

    public class PopupMenuTool : PopupToolBase
    {
        private readonly ToolsCollection tools;

        public PopupMenuTool(string key) : base(key)
        {
            tools = new ToolsCollection(this);
        }

        /// <summary>The tools of the popup, shared by all instances.</summary>
        public ToolsCollection Tools { get { return Root == this ? tools : ((PopupMenuTool)Root).Tools; } }

        internal override ToolBase CreateInstance()
        {
            return new PopupMenuTool(Key);
        }
    }

    /// <summary>The list of MDI child windows, shown in the menu that holds it.</summary>
    public class MdiWindowListTool : ToolBase
    {
        public MdiWindowListTool(string key) : base(key)
        {
        }

        public bool DisplayCheckmark { get; set; }

        public int MaxItemsToDisplay { get; set; }

        public string MoreItemsText { get; set; }

        internal override ToolBase CreateInstance()
        {
            return new MdiWindowListTool(Key);
        }
    }

    public abstract class ToolsCollectionBase
    {
        private readonly List<ToolBase> list = new List<ToolBase>();

        internal List<ToolBase> List { get { return list; } }

        /// <summary>The manager the collection belongs to, once known.</summary>
        public abstract UltraToolbarsManager ToolbarsManager { get; }

        public int Count { get { return list.Count; } }

        /// <summary>The tool with the key; an unknown key throws.</summary>
        public ToolBase this[string key]
        {
            get
            {
                ToolBase t = Find(key);
                if (t == null) throw new ArgumentException("No tool with key '" + key + "'.", "key");
                return t;
            }
        }

        internal ToolBase Find(string key)
        {
            return list.Find(t => t.Key == key);
        }

        public int IndexOf(string key)
        {
            return list.FindIndex(t => t.Key == key);
        }

        /// <summary>
        /// Adds a tool. A tool that already is a definition in the manager's Tools is added as a new
        /// instance of it; any other tool object is added as it is.
        /// </summary>
        public virtual int Add(ToolBase tool)
        {
            if (tool.IsRoot && !(this is RootToolsCollection)) tool = tool.CreateInstance();
            tool.Collection = this;
            list.Add(tool);
            UltraToolbarsManager m = ToolbarsManager;
            if (m != null) m.StructureChanged();
            return list.Count - 1;
        }

        public void AddRange(ToolBase[] tools)
        {
            foreach (ToolBase t in tools) Add(t);
        }
    }

    public class ToolsCollection : ToolsCollectionBase
    {
        private readonly object owner;

        /// <summary>owner: the manager, a toolbar, a popup tool or an option set.</summary>
        internal ToolsCollection(object owner)
        {
            this.owner = owner;
        }

        public override UltraToolbarsManager ToolbarsManager
        {
            get
            {
                if (owner is UltraToolbarsManager) return (UltraToolbarsManager)owner;
                if (owner is UltraToolbarBase) return ((UltraToolbarBase)owner).Manager;
                if (owner is ToolBase) return ((ToolBase)owner).Manager;
                if (owner is OptionSet) return ((OptionSet)owner).Manager;
                return null;
            }
        }

        /// <summary>Adds an instance of the manager's tool with the key and returns it.</summary>
        public ToolBase AddTool(string key)
        {
            UltraToolbarsManager m = ToolbarsManager;
            if (m == null) throw new InvalidOperationException("The collection belongs to no toolbars manager.");
            ToolBase instance = m.Tools[key].CreateInstance();
            Add(instance);
            return instance;
        }

        public ToolEnumerator GetEnumerator()
        {
            return new ToolEnumerator(List);
        }
    }

    /// <summary>The manager's Tools: the tool definitions.</summary>
    public class RootToolsCollection : ToolsCollection
    {
        internal RootToolsCollection(UltraToolbarsManager owner) : base(owner)
        {
        }

        public override int Add(ToolBase tool)
        {
            if (Find(tool.Key) != null) throw new ArgumentException("A tool with key '" + tool.Key + "' already exists.", "tool");
            return base.Add(tool);
        }
    }

    public class ToolEnumerator : IEnumerator<ToolBase>
    {
        private readonly ToolBase[] tools;
        private int index = -1;

        internal ToolEnumerator(List<ToolBase> tools)
        {
            this.tools = tools.ToArray();
        }

        public ToolBase Current { get { return tools[index]; } }

        object IEnumerator.Current { get { return Current; } }

        public bool MoveNext()
        {
            return ++index < tools.Length;
        }

        public void Reset()
        {
            index = -1;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>A group of state buttons of which at most one is checked.</summary>
    public class OptionSet
    {
        private readonly ToolsCollection tools;

        internal OptionSet(UltraToolbarsManager manager, bool allowAllUp, string key)
        {
            Manager = manager;
            AllowAllUp = allowAllUp;
            Key = key;
            tools = new ToolsCollection(this);
        }

        internal UltraToolbarsManager Manager { get; private set; }

        internal string Key { get; private set; }

        /// <summary>Whether the checked button may be unchecked, leaving none checked.</summary>
        internal bool AllowAllUp { get; private set; }

        public ToolsCollection Tools { get { return tools; } }

        internal bool Contains(string key)
        {
            return tools.Find(key) != null;
        }
    }

    public class OptionSetsCollection
    {
        private readonly List<OptionSet> list = new List<OptionSet>();
        private readonly UltraToolbarsManager manager;

        internal OptionSetsCollection(UltraToolbarsManager manager)
        {
            this.manager = manager;
        }

        public OptionSet this[int index] { get { return list[index]; } }

        public int Add(bool allowAllUp, string key)
        {
            list.Add(new OptionSet(manager, allowAllUp, key));
            return list.Count - 1;
        }

        /// <summary>The option set the state button belongs to, or null.</summary>
        internal OptionSet SetOf(StateButtonTool tool)
        {
            return list.Find(s => s.Contains(tool.Key) || (!string.IsNullOrEmpty(tool.OptionSetKey) && s.Key == tool.OptionSetKey));
        }

        /// <summary>Unchecks the other buttons of the tool's option set.</summary>
        internal void Unselect(StateButtonTool tool)
        {
            OptionSet set = SetOf(tool);
            if (set == null) return;
            foreach (ToolBase t in manager.Tools.List)
            {
                StateButtonTool other = t as StateButtonTool;
                if (other != null && other != tool && SetOf(other) == set) other.Checked = false;
            }
        }
    }
}
