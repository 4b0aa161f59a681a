// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinTree), written from how this project calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;

namespace Infragistics.Win.UltraWinTree
{
    public enum NodeStyle { Default, CheckBox }

    public delegate void AfterNodeChangedEventHandler(object sender, NodeEventArgs e);
    public delegate void BeforeNodeChangedEventHandler(object sender, CancelableNodeEventArgs e);
    public delegate void BeforeCopyEventHandler(object sender, BeforeCopyEventArgs e);
    public delegate void BeforeCutEventHandler(object sender, BeforeCutEventArgs e);
    public delegate void BeforePasteEventHandler(object sender, BeforePasteEventArgs e);
    public delegate void AfterPasteEventHandler(object sender, AfterPasteEventArgs e);
    public delegate void BeforeNodesDeletedEventHandler(object sender, BeforeNodesDeletedEventArgs e);

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(UltraTreeNode node)
        {
            TreeNode = node;
        }

        public UltraTreeNode TreeNode { get; private set; }
    }

    public class CancelableNodeEventArgs : CancelEventArgs
    {
        public CancelableNodeEventArgs(UltraTreeNode node)
        {
            TreeNode = node;
        }

        public UltraTreeNode TreeNode { get; private set; }
    }

    public class BeforeCopyEventArgs : CancelEventArgs
    {
        public BeforeCopyEventArgs(SelectedNodesCollection nodes)
        {
            Nodes = nodes;
        }

        public SelectedNodesCollection Nodes { get; private set; }
    }

    public class BeforeCutEventArgs : CancelEventArgs
    {
        public BeforeCutEventArgs(SelectedNodesCollection nodes)
        {
            Nodes = nodes;
        }

        public SelectedNodesCollection Nodes { get; private set; }
    }

    /// <summary>The nodes to paste, and where: under ParentNode (null: the root) at Index.</summary>
    public class BeforePasteEventArgs : CancelEventArgs
    {
        public BeforePasteEventArgs(TreeNodesCollection nodes, UltraTreeNode parentNode, int index)
        {
            Nodes = nodes;
            ParentNode = parentNode;
            Index = index;
        }

        public TreeNodesCollection Nodes { get; private set; }

        public UltraTreeNode ParentNode { get; set; }

        public int Index { get; set; }
    }

    public class AfterPasteEventArgs : EventArgs
    {
    }

    public class BeforeNodesDeletedEventArgs : CancelEventArgs
    {
        public BeforeNodesDeletedEventArgs(SelectedNodesCollection nodes)
        {
            Nodes = nodes;
            DisplayPromptMsg = true;
        }

        public SelectedNodesCollection Nodes { get; private set; }

        /// <summary>Whether the user is asked before the nodes are deleted.</summary>
        public bool DisplayPromptMsg { get; set; }
    }

    /// <summary>Settings for the nodes of a tree, or of one node.</summary>
    public class Override
    {
        private readonly Action changed;
        private NodeStyle nodeStyle;
        private DefaultableBoolean labelEdit;

        internal Override(Action changed)
        {
            this.changed = changed;
            NodeAppearance = new Infragistics.Win.Appearance();
            ExpandedNodeAppearance = new Infragistics.Win.Appearance();
            NodeAppearance.Changed += (s, e) => changed();
            ExpandedNodeAppearance.Changed += (s, e) => changed();
        }

        public DefaultableBoolean AllowCopy { get; set; }
        public DefaultableBoolean AllowCut { get; set; }
        public DefaultableBoolean AllowPaste { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        /// <summary>
        /// SelectionType is only stored: nothing here reads it, and the tree always keeps a single
        /// selected node, unlike Infragistics, where an extended selection type lets the user
        /// select several nodes at once.
        /// </summary>
        public SelectType SelectionType { get; set; }

        public DefaultableBoolean LabelEdit { get { return labelEdit; } set { labelEdit = value; changed(); } }

        public NodeStyle NodeStyle { get { return nodeStyle; } set { nodeStyle = value; changed(); } }

        public Infragistics.Win.Appearance NodeAppearance { get; private set; }

        public Infragistics.Win.Appearance ExpandedNodeAppearance { get; private set; }
    }

    /// <summary>A node, shown by a TreeNode (its Name is the key).</summary>
    public class UltraTreeNode
    {
        private readonly TreeNode node;
        private readonly TreeNodesCollection nodes;
        private readonly Override over;

        public UltraTreeNode() : this(null, null)
        {
        }

        public UltraTreeNode(string key, string text)
        {
            node = new TreeNode(text) { Name = key ?? "", Tag = this };
            nodes = new TreeNodesCollection(node.Nodes);
            over = new Override(ShowImage);
        }

        internal TreeNode Node { get { return node; } }

        internal UltraTree Tree { get { return node.TreeView == null ? null : node.TreeView.Parent as UltraTree; } }

        public string Key { get { return node.Name; } set { node.Name = value ?? ""; } }

        public string Text { get { return node.Text; } set { node.Text = value; } }

        public object Tag { get; set; }

        public TreeNodesCollection Nodes { get { return nodes; } }

        public UltraTreeNode Parent { get { return node.Parent == null ? null : (UltraTreeNode)node.Parent.Tag; } }

        public Override Override { get { return over; } }

        public bool Expanded
        {
            get { return node.IsExpanded; }
            set
            {
                if (value) node.Expand();
                else node.Collapse();
            }
        }

        /// <summary>Setting it makes this the (single) selected node.</summary>
        public bool Selected
        {
            get { return node.TreeView != null && node.TreeView.SelectedNode == node; }
            set
            {
                if (node.TreeView == null) return;
                if (value) node.TreeView.SelectedNode = node;
                else if (Selected) node.TreeView.SelectedNode = null;
            }
        }

        /// <summary>
        /// Only two states exist here: Indeterminate is stored as checked and the getter never
        /// returns it. Infragistics, by contrast, keeps the indeterminate state for nodes with
        /// tri-state check boxes.
        /// </summary>
        public CheckState CheckedState
        {
            get { return node.Checked ? CheckState.Checked : CheckState.Unchecked; }
            set { node.Checked = value != CheckState.Unchecked; }
        }

        public void Remove()
        {
            node.Remove();
        }

        /// <summary>Shows the node's image (or the tree's), the expanded one while expanded.</summary>
        internal void ShowImage()
        {
            UltraTree tree = Tree;
            if (tree != null) tree.ShowImage(this);
        }

        internal Image GetImage(bool expanded)
        {
            Image img = expanded ? over.ExpandedNodeAppearance.ImageValue : null;
            return img ?? over.NodeAppearance.ImageValue;
        }

        /// <summary>A copy of the node and its children (for the clipboard).</summary>
        internal UltraTreeNode Clone()
        {
            UltraTreeNode copy = new UltraTreeNode(Key, Text) { Tag = Tag };
            copy.over.NodeAppearance.Image = over.NodeAppearance.Image;
            copy.over.ExpandedNodeAppearance.Image = over.ExpandedNodeAppearance.Image;
            foreach (UltraTreeNode child in nodes) copy.nodes.Add(child.Clone());
            return copy;
        }
    }

    /// <summary>The child nodes of a tree or node (or a free list of nodes, as for a paste).</summary>
    public class TreeNodesCollection : IEnumerable<UltraTreeNode>
    {
        private readonly TreeNodeCollection inner;
        private readonly List<UltraTreeNode> free;

        internal TreeNodesCollection(TreeNodeCollection inner)
        {
            this.inner = inner;
        }

        internal TreeNodesCollection(List<UltraTreeNode> free)
        {
            this.free = free;
        }

        public int Count { get { return inner != null ? inner.Count : free.Count; } }

        public UltraTreeNode this[int index] { get { return inner != null ? (UltraTreeNode)inner[index].Tag : free[index]; } }

        public void Add(UltraTreeNode node)
        {
            if (inner == null) free.Add(node);
            else
            {
                inner.Add(node.Node);
                ShowImages(node);
            }
        }

        public UltraTreeNode Add(string key, string text)
        {
            UltraTreeNode node = new UltraTreeNode(key, text);
            Add(node);
            return node;
        }

        internal void Insert(int index, UltraTreeNode node)
        {
            inner.Insert(Math.Max(0, Math.Min(index, inner.Count)), node.Node);
            ShowImages(node);
        }

        public void Clear()
        {
            if (inner != null) inner.Clear();
            else free.Clear();
        }

        private static void ShowImages(UltraTreeNode node)
        {
            node.ShowImage();
            foreach (UltraTreeNode child in node.Nodes) ShowImages(child);
        }

        public IEnumerator<UltraTreeNode> GetEnumerator()
        {
            for (int i = 0; i < Count; i++) yield return this[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The selected nodes; the tree selects one node at a time.</summary>
    public class SelectedNodesCollection
    {
        private readonly UltraTree tree;
        private readonly UltraTreeNode[] fixedNodes;

        internal SelectedNodesCollection(UltraTree tree)
        {
            this.tree = tree;
        }

        internal SelectedNodesCollection(UltraTreeNode[] nodes)
        {
            fixedNodes = nodes;
        }

        /// <summary>
        /// The selection is read from the active node, so the active node and the selected node are
        /// always the same here. In Infragistics they are tracked separately, so a node can be
        /// active without being selected.
        /// </summary>
        private UltraTreeNode[] Nodes
        {
            get
            {
                if (fixedNodes != null) return fixedNodes;
                UltraTreeNode n = tree.ActiveNode;
                return n == null ? new UltraTreeNode[0] : new[] { n };
            }
        }

        public int Count { get { return Nodes.Length; } }

        public UltraTreeNode this[int index] { get { return Nodes[index]; } }

        public void Clear()
        {
            if (tree != null) tree.ActiveNode = null;
        }
    }

    /// <summary>
    /// A tree on a TreeView: nodes by key, images per node, single selection, label editing, drag
    /// start, and cut/copy/paste/delete with the keyboard (Ctrl+X, Ctrl+C, Ctrl+V, Del) as Override allows.
    /// </summary>
    public class UltraTree : UserControl
    {
        private static UltraTreeNode[] clipboard;

        private readonly TreeView view;
        private readonly TreeNodesCollection nodes;
        private readonly Override over;
        private readonly ImageList images = new ImageList { ColorDepth = ColorDepth.Depth32Bit };
        private readonly Dictionary<Image, int> imageIndex = new Dictionary<Image, int>();

        public UltraTree()
        {
            view = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            nodes = new TreeNodesCollection(view.Nodes);
            over = new Override(OverrideChanged);
            Controls.Add(view);
            view.DoubleClick += (s, e) => OnDoubleClick(e);
            view.MouseDown += (s, e) => OnMouseDown(e);
            view.MouseUp += (s, e) => OnMouseUp(e);
            view.KeyDown += ViewKeyDown;
            view.KeyPress += (s, e) => OnKeyPress(e);
            view.DragEnter += (s, e) => OnDragEnter(e);
            view.DragOver += (s, e) => OnDragOver(e);
            view.DragDrop += (s, e) => OnDragDrop(e);
            view.DragLeave += (s, e) => OnDragLeave(e);
            view.ItemDrag += ViewItemDrag;
            view.BeforeLabelEdit += ViewBeforeLabelEdit;
            view.AfterLabelEdit += ViewAfterLabelEdit;
            view.AfterExpand += (s, e) => ((UltraTreeNode)e.Node.Tag).ShowImage();
            view.AfterCollapse += (s, e) => ((UltraTreeNode)e.Node.Tag).ShowImage();
        }

        public event AfterNodeChangedEventHandler AfterLabelEdit;
        public event BeforeNodeChangedEventHandler BeforeLabelEdit;
        public event BeforeCopyEventHandler BeforeCopy;
        public event BeforeCutEventHandler BeforeCut;
        public event BeforePasteEventHandler BeforePaste;
        public event AfterPasteEventHandler AfterPaste;
        public event BeforeNodesDeletedEventHandler BeforeDelete;
        /// <summary>Cell values exist only for trees with columns, which this tree does not show.</summary>
        public event CellEventHandler CellValueChanged
        {
            // Handlers added here are discarded and never called. Infragistics instead raises this
            // event after a cell value in a node's columns changes.
            add { }
            remove { }
        }
        /// <summary>The user started dragging the selected node.</summary>
        public event EventHandler SelectionDragStart;

        public TreeNodesCollection Nodes { get { return nodes; } }

        public Override Override { get { return over; } }

        public SelectedNodesCollection SelectedNodes { get { return new SelectedNodesCollection(this); } }

        /// <summary>The active (selected) node.</summary>
        public UltraTreeNode ActiveNode
        {
            get { return view.SelectedNode == null ? null : (UltraTreeNode)view.SelectedNode.Tag; }
            set { view.SelectedNode = value == null ? null : value.Node; }
        }

        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set
            {
                base.AllowDrop = value;
                view.AllowDrop = value;
            }
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            view.ContextMenuStrip = ContextMenuStrip;
        }

        public UltraTreeNode GetNodeByKey(string key)
        {
            TreeNode[] found = view.Nodes.Find(key ?? "", true);
            return found.Length == 0 ? null : (UltraTreeNode)found[0].Tag;
        }

        /// <summary>The node at the point (client coordinates), or null.</summary>
        public UltraTreeNode GetNodeFromPoint(Point point)
        {
            TreeNode n = view.GetNodeAt(view.PointToClient(PointToScreen(point)));
            return n == null ? null : (UltraTreeNode)n.Tag;
        }

        private void OverrideChanged()
        {
            view.CheckBoxes = over.NodeStyle == NodeStyle.CheckBox;
            view.LabelEdit = over.LabelEdit == DefaultableBoolean.True;
            foreach (UltraTreeNode n in AllNodes(nodes)) ShowImage(n);
        }

        private static IEnumerable<UltraTreeNode> AllNodes(TreeNodesCollection list)
        {
            foreach (UltraTreeNode n in list)
            {
                yield return n;
                foreach (UltraTreeNode c in AllNodes(n.Nodes)) yield return c;
            }
        }

        internal void ShowImage(UltraTreeNode node)
        {
            bool expanded = node.Node.IsExpanded;
            Image img = node.GetImage(expanded);
            if (img == null) img = (expanded ? over.ExpandedNodeAppearance.ImageValue : null) ?? over.NodeAppearance.ImageValue;
            int index = -1;
            if (img != null && !imageIndex.TryGetValue(img, out index))
            {
                if (images.Images.Count == 0)
                {
                    // Index 0 is a blank image: the TreeView shows it for nodes without an image.
                    images.ImageSize = img.Size.Width > 0 && img.Size.Width <= 32 ? img.Size : new Size(16, 16);
                    images.Images.Add(new Bitmap(images.ImageSize.Width, images.ImageSize.Height));
                }
                images.Images.Add(img);
                index = images.Images.Count - 1;
                imageIndex[img] = index;
                view.ImageList = images;
            }
            node.Node.ImageIndex = node.Node.SelectedImageIndex = Math.Max(index, 0);
        }

        private void ViewItemDrag(object sender, ItemDragEventArgs e)
        {
            view.SelectedNode = (TreeNode)e.Item;
            SelectionDragStart?.Invoke(this, EventArgs.Empty);
        }

        private void ViewBeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            CancelableNodeEventArgs args = new CancelableNodeEventArgs((UltraTreeNode)e.Node.Tag);
            BeforeLabelEdit?.Invoke(this, args);
            e.CancelEdit = args.Cancel;
        }

        private void ViewAfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label == null) return;
            // The TreeView takes the new text after this event, so the tree's event is raised then.
            UltraTreeNode node = (UltraTreeNode)e.Node.Tag;
            BeginInvoke((MethodInvoker)(() => AfterLabelEdit?.Invoke(this, new NodeEventArgs(node))));
        }

        private void ViewKeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
            if (e.Handled || view.SelectedNode != null && view.SelectedNode.IsEditing) return;
            if (e.KeyData == (Keys.Control | Keys.C) && over.AllowCopy == DefaultableBoolean.True) e.Handled = Copy(false);
            else if (e.KeyData == (Keys.Control | Keys.X) && over.AllowCut == DefaultableBoolean.True) e.Handled = Copy(true);
            else if (e.KeyData == (Keys.Control | Keys.V) && over.AllowPaste == DefaultableBoolean.True) e.Handled = Paste();
            else if (e.KeyData == Keys.Delete && over.AllowDelete == DefaultableBoolean.True) e.Handled = Delete();
            else if (e.KeyData == Keys.F2 && view.LabelEdit && view.SelectedNode != null)
            {
                view.SelectedNode.BeginEdit();
                e.Handled = true;
            }
        }

        /// <summary>Puts a copy of the selected node on the tree clipboard; a cut takes the node out.</summary>
        private bool Copy(bool cut)
        {
            UltraTreeNode node = ActiveNode;
            if (node == null) return false;
            SelectedNodesCollection selected = new SelectedNodesCollection(new[] { node });
            CancelEventArgs args;
            if (cut)
            {
                BeforeCutEventArgs a = new BeforeCutEventArgs(selected);
                BeforeCut?.Invoke(this, a);
                args = a;
            }
            else
            {
                BeforeCopyEventArgs a = new BeforeCopyEventArgs(selected);
                BeforeCopy?.Invoke(this, a);
                args = a;
            }
            if (args.Cancel) return true;
            clipboard = new[] { node.Clone() };
            if (cut) node.Remove();
            return true;
        }

        /// <summary>Inserts a copy of the clipboard nodes under the selected node (or at the root).</summary>
        private bool Paste()
        {
            if (clipboard == null) return false;
            List<UltraTreeNode> pasted = new List<UltraTreeNode>();
            foreach (UltraTreeNode n in clipboard) pasted.Add(n.Clone());
            UltraTreeNode parent = ActiveNode;
            BeforePasteEventArgs args = new BeforePasteEventArgs(new TreeNodesCollection(pasted), parent,
                parent == null ? nodes.Count : parent.Nodes.Count);
            BeforePaste?.Invoke(this, args);
            if (args.Cancel) return true;
            TreeNodesCollection target = args.ParentNode == null ? nodes : args.ParentNode.Nodes;
            int index = args.Index;
            foreach (UltraTreeNode n in pasted) target.Insert(index++, n);
            AfterPaste?.Invoke(this, new AfterPasteEventArgs());
            return true;
        }

        private bool Delete()
        {
            UltraTreeNode node = ActiveNode;
            if (node == null) return false;
            BeforeNodesDeletedEventArgs args = new BeforeNodesDeletedEventArgs(new SelectedNodesCollection(new[] { node }));
            BeforeDelete?.Invoke(this, args);
            if (args.Cancel) return true;
            if (args.DisplayPromptMsg && MessageBox.Show(this, "Удалить выбранный узел?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return true;
            node.Remove();
            return true;
        }
    }
}
