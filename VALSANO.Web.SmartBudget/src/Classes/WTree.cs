/*
 * Wraps an Infragistics UltraTree so it shows a hierarchy built from a self-referencing DataTable
 * and records every user change (move, copy, delete, rename, new node) as a row in the Events
 * table. Settings arrive through AttributesDictionary when the base class raises Initialized. Draw
 * then places the tree and wires its handlers, and DataBind fills it. DataBind clears the nodes,
 * builds them recursively from DataSource, then replays the existing Events rows so changes
 * already recorded show up again. New and copied nodes get temporary negative keys taken from
 * m_counter, which is shared by the paste, label-edit and replay paths.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using log4net;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget;
using VALSANO.Web.SmartBudget.PelneNo;
using Mapper = VALSANO.Web.SmartBudget.Service.Mapper;

namespace VALSANO.Web.SmartBudget.Classes
{
    /// <summary>
    /// The Events rows written here are positional arrays: slot 1 is the node key, slot 2 the
    /// parent or target key, slot 3 the new key, slot 4 the new text and slot 5 the EventType.
    /// UpdateTree reads them back by the names LINK, LINK_DEST, NEW_LINK, NEW_NAME and EVENT_TYPE,
    /// so the table's column order has to match.
    /// </summary>
    public class WTree : ControlTemplate
    {
        // события дерева
        public event DoubleClickNodeEventHandler DoubleClickNode;
        /// <summary>
        /// Raised for drag-and-drop moves and for pastes whose node key is no longer in the tree;
        /// any subscriber can veto the move by setting Cancel.
        /// </summary>
        public event DragDroppingEventHandler DragDropping;
        /// <summary>
        /// Raised for pastes whose node key still exists in the tree, which means the original is
        /// still present and the pasted node is a copy.
        /// </summary>
        public event DragDroppingEventHandler Copying;

        /// <summary>
        /// Column read for the initial check state of each row when checkboxes are shown; its value
        /// must be an Int32, where 1 means checked.
        /// </summary>
        private readonly string m_fieldChecked = "CHECKED";
        private bool m_AllowContextMenu = true;

        private readonly UltraTree m_tree;  // элемент управления - дерево

        private DataTable m_dataSource;     // источник данных для дерева
        public DataTable DataSource
        {
            get { return m_dataSource; }
            // Assigning null also clears the nodes on screen, while assigning a table does not
            // rebuild anything until DataBind is called.
            set
            {
                m_dataSource = value;
                if (value == null)
                    m_tree.Nodes.Clear();
            }
        }

        private DataTable m_events; // события с элементами дерева
        public DataTable Events
        {
            get { return m_events; }
            // EventsFieldSort must already name an existing column before this setter runs, and
            // value must not be null, because the setter marks that column auto-increment at once;
            // that is why every added event row passes null in slot 0.
            set
            {
                m_events = value;
                m_events.Columns[EventsFieldSort].AutoIncrement = true;
            }
        }

        private string m_eventTable;    // таблица событий
        public string EventTable
        {
            get { return m_eventTable; }
            set { m_eventTable = value; }
        }

        private string m_eventsFieldSort;   // поле таблицы событий для сортировки
        public string EventsFieldSort
        {
            get { return m_eventsFieldSort; }
            set { m_eventsFieldSort = value; }
        }

        private string m_fieldCloseCode;    // поле со значением code
        /// <summary>
        /// Column whose value goes into each node's Tag, which the copy and cut handlers later wrap
        /// together with the tree's hash code.
        /// </summary>
        private string m_fieldObjCode;       // поле со значением obj_code
        /// <summary>
        /// Names the column that gives the order of sibling rows. It also holds the value that
        /// child rows keep in FieldLinkSelf to point at their parent.
        /// </summary>
        private string m_fieldSort;      // поле сортировки

        public string FieldSort
        {
            get { return m_fieldSort; }
            set { m_fieldSort = value; }
        }

        private string m_fieldLinkSelf;   // поле для связи самой с собой

        public string FieldLinkSelf
        {
            get { return m_fieldLinkSelf; }
            set { m_fieldLinkSelf = value; }
        }

        private string m_fieldImageId;  // поле с Id картинки для узла дерева

        public string FieldImageId
        {
            get { return m_fieldImageId; }
            set { m_fieldImageId = value; }
        }

        private string m_dblClickMethod;    // имя метода, который вызывать при двойном клике на узле

        public string DblClickMethod
        {
            get { return m_dblClickMethod; }
            set { m_dblClickMethod = value; }
        }

        /// <summary>
        /// Source of temporary keys: it starts at -1 and only ever decreases, so generated keys are
        /// -1, -2, -3 and so on, which cannot collide with one another.
        /// </summary>
        private int m_counter = -1;

        public bool ShowCheckbox
        {
            // Checkboxes are on exactly when the node style is CheckBox, so turning them off falls
            // back to NodeStyle.Default rather than to any earlier style.
            get { return m_tree.Override.NodeStyle == NodeStyle.CheckBox; }
            set { m_tree.Override.NodeStyle = value ? NodeStyle.CheckBox : NodeStyle.Default; }
        }

        public bool AllowDrop
        {
            get { return m_tree.AllowDrop; }
            // One flag switches moving, copying, cutting, pasting, deleting and renaming together.
            // BeforePaste and BeforeDelete also read it, so turning it off blocks those actions
            // even if they start from elsewhere.
            set
            {
                m_tree.AllowDrop = value;
                m_tree.Override.AllowCopy = value ? DefaultableBoolean.True : DefaultableBoolean.False;
                m_tree.Override.AllowCut = value ? DefaultableBoolean.True : DefaultableBoolean.False;
                m_tree.Override.AllowPaste = value ? DefaultableBoolean.True : DefaultableBoolean.False;
                m_tree.Override.AllowDelete = value ? DefaultableBoolean.True : DefaultableBoolean.False;
                m_tree.Override.LabelEdit = value ? DefaultableBoolean.True : DefaultableBoolean.False;
            }
        }

        private bool m_horizontalResizable; // признак изменения положения по горизонтали

        public bool HorizontalResizeable
        {
            get { return m_horizontalResizable; }
            set { m_horizontalResizable = value; }
        }

        private bool m_verticalResizable; // признак изменения положения по вертикали

        public bool VerticalResizeable
        {
            get { return m_verticalResizable; }
            set { m_verticalResizable = value; }
        }

        private PelneNo.ToolBarManager m_toolBarManager;
        public PelneNo.ToolBarManager ToolBarManager
        {
            get { return m_toolBarManager; }
            set { m_toolBarManager = value; }
        }

        public bool AllowContextMenu
        {
            get { return m_AllowContextMenu; }
            set { m_AllowContextMenu = value; }
        }

        #region Конструкторы
        public WTree(DataRow dataRow)
            : base(dataRow)
        {
            m_tree = new UltraTree();
            // Hands the tree to the base class as its control, so base-class members that work on
            // m_control act on this tree.
            m_control = m_tree;
            m_tree.AutoSize = false;

            // Устанавливаем вариант выбора узла - только один, по нажатию
            m_tree.Override.SelectionType = SelectType.SingleAutoDrag;

            // Attribute parsing waits for the base class to raise Initialized, presumably once
            // AttributesDictionary has been filled; before that only the defaults above apply.
            Initialized += AfterInit;
        }
        #endregion

        /// <summary>
        /// Делегат для обработки события
        /// </summary>
        /// <param name="obj">Кто вызвал</param>
        /// <param name="args">Параметры события</param>
        protected void AfterInit(object obj, EventArgs args)
        {
            // Each attribute is trimmed of quotes and spaces and, for flags, lowercased, so
            // "\"True\"" turns the flag on, any other text turns it off, and a missing key leaves
            // the current value as it is.
            if (AttributesDictionary.ContainsKey("VertResize"))
                m_verticalResizable = (AttributesDictionary["VertResize"].Trim("\" ".ToCharArray()).ToLower() == "true");
            if (AttributesDictionary.ContainsKey("HorResize"))
                m_horizontalResizable = (AttributesDictionary["HorResize"].Trim("\" ".ToCharArray()).ToLower() == "true");
            // ShowCheckbox and AllowDrop are set through their properties, not their fields, so
            // the node style and the copy, cut, paste, delete and edit switches follow right away.
            if (AttributesDictionary.ContainsKey("ShowCheckbox"))
                ShowCheckbox = (AttributesDictionary["ShowCheckbox"].Trim("\" ".ToCharArray()).ToLower() == "true");
            if (AttributesDictionary.ContainsKey("AllowDrop"))
                AllowDrop = (AttributesDictionary["AllowDrop"].Trim("\" ".ToCharArray()).ToLower() == "true");
            if (AttributesDictionary.ContainsKey("CloseCode"))
                m_fieldCloseCode = AttributesDictionary["CloseCode"].Trim("\" ".ToCharArray());
            if (AttributesDictionary.ContainsKey("ObjCode"))
                m_fieldObjCode = AttributesDictionary["ObjCode"].Trim("\" ".ToCharArray());
            if (AttributesDictionary.ContainsKey("DblclickMethod"))
                m_dblClickMethod = AttributesDictionary["DblclickMethod"].Trim("\" ".ToCharArray());
            if (AttributesDictionary.ContainsKey("FieldImageID"))
                m_fieldImageId = AttributesDictionary["FieldImageID"].Trim("\" ".ToCharArray());
            if (AttributesDictionary.ContainsKey("FillContainer"))
                m_tree.Dock = (AttributesDictionary["FillContainer"].Trim("\" ".ToCharArray()).ToLower() == "true" ? DockStyle.Fill : DockStyle.None);
            if (AttributesDictionary.ContainsKey("EventTable"))
                m_eventTable = AttributesDictionary["EventTable"].Trim("\" ".ToCharArray());
            if (AttributesDictionary.ContainsKey("AllowContextMenu"))
                m_AllowContextMenu = (AttributesDictionary["AllowContextMenu"].Trim("\" ".ToCharArray()).ToLower() == "true");

            // Cell edits in the tree are passed on as the base control's generic change
            // notification.
            m_tree.CellValueChanged += CellChanged;
        }

        private void CellChanged(object sender, CellEventArgs args)
        {
            OnChanged(this, EventArgs.Empty);
        }

        public override void Draw(Control placeHolder)
        {
            throw new Exception("tree exception");
        }

        /// <summary>
        /// This overload does the real work: layout first, then handler wiring. Each call
        /// subscribes every handler again, so a second call would make each of them run twice.
        /// </summary>
        public override void Draw(Control placeHolder, UltraToolTipManager uttmFormEdit)
        {
            SetTreeAppearence(placeHolder, m_tree);

            SetTreeHandlers();
        }

        #region Назначение обработчиков событий

        /// <summary>
        /// Назначение обработчиков событий для дерева
        /// </summary>
        private void SetTreeHandlers()
        {
            m_tree.DoubleClick += Tree_OnDoubleClick;
            m_tree.SelectionDragStart += Tree_SelectionDragStart;
            m_tree.DragEnter += Tree_DragEnter;
            m_tree.DragOver += Tree_DragOver;
            m_tree.DragDrop += Tree_DragDrop;
            m_tree.MouseDown += Tree_MouseDown;

            // Because OnDragDropping and OnCopying are added here, subscribers attached before
            // Draw run ahead of them and can set Cancel so that nothing is logged; subscribers
            // attached later run after the row has already been written.
            DragDropping += OnDragDropping;
            Copying += OnCopying;

            m_tree.BeforePaste += Tree_BeforePaste;
            m_tree.AfterPaste += Tree_AfterPaste;
            m_tree.BeforeDelete += Tree_BeforeDelete;
            m_tree.AfterLabelEdit += Tree_AfterLabelEdit;
            m_tree.BeforeLabelEdit += Tree_BeforeLabelEdit;
            m_tree.BeforeCopy += Tree_BeforeCopy;
            m_tree.BeforeCut += Tree_BeforeCut;
        }

        #endregion

        #region Переопределённые методы работы со значением компонента
        public override void SetControlContent(ControlContent controlContent)
        {
            throw new NotSupportedException();
        }

        public override ControlContent GetContent()
        {
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        ///  Реакция на двойной щелчек мышью на узле дерева для перехода на новую форму
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tree_OnDoubleClick(object sender, EventArgs e)
        {
            UltraTree tree = sender as UltraTree;
            // Only leaf nodes raise DoubleClickNode; a double click on a node that has children,
            // or with nothing selected, does nothing here.
            if ((tree.SelectedNodes == null) || (tree.SelectedNodes.Count == 0) || (tree.SelectedNodes[0].Nodes.Count != 0)) 
                return;
            UltraTreeNode ultraTreeNode = tree.SelectedNodes[0];
            if ((ultraTreeNode != null) && (DoubleClickNode != null))
            {
                DoubleClickNode(m_tree, new DoubleClickNodeEventArgs(ultraTreeNode));
            }
        }

        #region Реакция на взаимодействие с элементов управления

        private void Tree_SelectionDragStart(object sender, EventArgs e)
        {
            // The drag payload pairs the node with this tree's hash code. DragOver compares that
            // code with the receiving tree, so nodes cannot be dropped into another WTree.
            m_tree.DoDragDrop(new Object[] { m_tree.SelectedNodes[0], m_tree.GetHashCode() }, DragDropEffects.Move);
        }

        private void Tree_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
        }

        private void Tree_DragOver(object sender, DragEventArgs e)
        {
            // DragEventArgs gives screen coordinates, so they are converted to client coordinates
            // before the node under the cursor is looked up.
            Point point = m_tree.PointToClient(new Point(e.X, e.Y));
            // This expects every drag to carry an object[] with the hash at index 1. Any other drag
            // data, such as files from the shell, is refused.
            object[] dragData = e.Data.GetData(typeof (object[])) as object[];
            if ((dragData == null) || (dragData.Length < 2) || !(dragData[1] is int))
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            int hashCode = (int) dragData[1];

            // запретим перетаскивание узлов между разными деревьями
            if (hashCode != sender.GetHashCode())
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            e.Effect = e.AllowedEffect;
            // Selecting the node under the cursor while dragging shows the user the drop target;
            // empty space clears the selection, which stands for a drop at the root.
            UltraTreeNode targetNode = m_tree.GetNodeFromPoint(point);
            if (targetNode == null)
            {
                m_tree.SelectedNodes.Clear();
                return;
            }

            targetNode.Selected = true;
            m_tree.ActiveNode = targetNode;
        }

        private void Tree_DragDrop(object sender, DragEventArgs e)
        {
            // The payload is read back without the checks DragOver makes; it relies on DragOver
            // having set the effect to None for any foreign data.
            Point point = m_tree.PointToClient(new Point(e.X, e.Y));
            UltraTreeNode targetNode = m_tree.GetNodeFromPoint(point);
            UltraTreeNode draggedNode = (UltraTreeNode)((object[])e.Data.GetData(typeof(object[])))[0];

            // A drop is ignored when the target is the dragged node itself, lies somewhere inside
            // it, or is already its parent, because then nothing would change or the subtree would
            // become its own child.
            if (!draggedNode.Equals(targetNode) && !ContainsNode(draggedNode, targetNode) && !ReferenceEquals(draggedNode.Parent, targetNode))
            {
                if (DragDropping != null)
                {
                    DragDroppingEventArgs draggingEventArgs = new DragDroppingEventArgs(targetNode, draggedNode);
                    DragDropping(this, draggingEventArgs);
                    // If any subscriber cancels, the node stays where it is; the event row may
                    // still have been written by OnDragDropping if that handler ran first.
                    if (draggingEventArgs.Cancel)
                        return;
                }

                ReplaceNode(targetNode, draggedNode);
                if (targetNode != null)
                    targetNode.Expanded = true;
            }
        }

        /// <summary>
        /// Замена узла
        /// </summary>
        /// <param name="targetNode">Родительский узел</param>
        /// <param name="draggedNode">Узел который необходимо скопировать</param>
        private void ReplaceNode(UltraTreeNode targetNode, UltraTreeNode draggedNode)
        {
            // The node is detached first because a node cannot sit in two collections at once. The
            // same helper also replays recorded moves in UpdateTree, where a null target again
            // means the root.
            draggedNode.Remove();
            if (targetNode == null)
                m_tree.Nodes.Add(draggedNode);
            else
            {
                targetNode.Nodes.Add(draggedNode);
            }

        }

        protected virtual void OnDragDropping(object sender, DragDroppingEventArgs e)
        {
            if (e.Cancel)
                return;

            // A drop onto empty space records the move with a DBNull destination, which UpdateTree
            // later reads as a move to the root.
            if (e.TargetNode == null)
                Events.Rows.Add(new object[] { null, e.DraggedNode.Key, DBNull.Value, DBNull.Value, DBNull.Value, EventType.DragDrop });
            else
            {
                Events.Rows.Add(new object[] { null, e.DraggedNode.Key, e.TargetNode.Key, DBNull.Value, DBNull.Value, EventType.DragDrop });
            }
        }

        /// <summary>
        /// Returns true when node1 is a proper ancestor of node2, found by walking up node2's
        /// parents. For example, with A &gt; B &gt; C, checking A against C looks at C.Parent = B
        /// (no match), then at B.Parent = A and returns true.
        /// </summary>
        private bool ContainsNode(UltraTreeNode node1, UltraTreeNode node2)
        {
            if (node2 == null)
                return false;

            if (node2.Parent == null)
                return false;

            if (node2.Parent.Equals(node1))
                return true;

            return ContainsNode(node1, node2.Parent);
        }

        private void Tree_MouseDown(object sender, MouseEventArgs e)
        {
            // MouseEventArgs already gives client coordinates, unlike the drag events, so no
            // conversion is needed here.
            UltraTreeNode targetNode = m_tree.GetNodeFromPoint(new Point(e.X, e.Y));
            if (targetNode != null)
            {
                // A right click selects and activates the node under the cursor, so context-menu
                // commands act on that node and not on an earlier selection.
                if (e.Button == MouseButtons.Right)
                {
                    m_tree.ActiveNode = targetNode;
                    targetNode.Selected = true;
                }
            }
            else
            {
                // A click of any button on empty space clears the selection, so later pastes go to
                // the root.
                m_tree.SelectedNodes.Clear();
            }
        }

        #endregion

        #region Методы работы со значением компонента
        protected override object GetValue()
        {
            throw new System.NotSupportedException();
        }
        protected override void SetValue(object value)
        {
            throw new System.NotSupportedException();
        }

        protected override string GetText()
        {
            throw new System.NotSupportedException();
        }
        protected override void SetText(string text)
        {
            throw new System.NotSupportedException();
        }
        #endregion

        /// <summary>
        /// Построение элемента управления
        /// </summary>
        public void DataBind()
        {
            // Without a DataSource the tree is left as it is and only a debug message is written.
            if (DataSource == null)
            {
                ClientLogger.Debug("Данные дерева не инициализированы, дерево не строим.");
                return;
            }

            ClientLogger.Debug("Строим дерево.");
            try
            {
                // Any exception during the build or replay is logged and swallowed, so the tree
                // can end up partly built; for example, a replayed event that points to a missing
                // key stops at the first such row.
                m_tree.Nodes.Clear();
                BuildTree(null, null, m_tree);
                    // The replay has to run after BuildTree because the event rows refer to keys
                    // of nodes that BuildTree creates.
                    UpdateTree();
                if (m_tree.Nodes.Count > 0)
                    m_tree.Nodes[0].Expanded = true;
                ClientLogger.Debug("Дерево построено.");
            }
            catch (Exception ex)
            {
                ClientLogger.Error("Ошибка построения дерева.", ex);
            }
        }

        private void BuildTree(UltraTreeNode currentNode, string sortColumn, UltraTree tree)
        {
            // At the top level, roots are the rows whose link column is null. Below that,
            // sortColumn carries the parent row's FieldSort value, and the children are the rows
            // whose link column equals it.
            string filter = DataSource.Columns[m_fieldLinkSelf].ColumnName + " is null";
            if (sortColumn != null)
                filter = String.Format(DataSource.Columns[m_fieldLinkSelf].ColumnName + " = '{0}'", sortColumn.Replace("'", "''"));

            var dataView = new DataView(DataSource) { RowFilter = filter, Sort = m_fieldSort };
            foreach (DataRowView nodeRow in dataView)
            {
                // The node key comes from the CloseCode column and the label from FieldData.
                // UpdateTree and the event rows find nodes by that key, so the key is expected to
                // be unique.
                var ultraTreeNode = new UltraTreeNode(nodeRow[m_fieldCloseCode].ToString(), nodeRow[FieldData].ToString());
                
                if (ShowCheckbox && (m_fieldChecked != null))
                    ultraTreeNode.CheckedState = (int)nodeRow[m_fieldChecked] == 1 ? CheckState.Checked : CheckState.Unchecked;
                
                // CloseCode, ObjCode and FieldImageId are read for every row, so all three
                // attributes must be set and must name existing columns before DataBind is called.
                if (nodeRow[m_fieldImageId].ToString() != string.Empty)
                    SetNodeImage(ultraTreeNode, nodeRow[m_fieldImageId].ToString());
                ultraTreeNode.Tag = nodeRow[m_fieldObjCode].ToString();
                // The whole subtree of a node is built before the node is attached to its parent
                // or to the tree.
                BuildTree(ultraTreeNode, nodeRow[m_fieldSort].ToString(), tree);
                if (currentNode == null)
                    tree.Nodes.Add(ultraTreeNode);
                else
                {
                    currentNode.Nodes.Add(ultraTreeNode);
                }
            }
        }

        /// <summary>
        /// Устанавливает узлу дерева image_id
        /// </summary>
        /// <param name="tn">Узел дерева</param>
        /// <param name="Image_id">id картинки</param>
        private void SetNodeImage(UltraTreeNode tn, string Image_id)
        {
            string fileName, expandedFileName;
            // Picks two embedded image resources for the node: one for the collapsed state and one
            // for the expanded state. Only the folder case uses a different expanded image; any id
            // not listed gets the document image.
            switch (Image_id)
            {
                case "1":   // папка
                    fileName = "folder.png";
                    expandedFileName = "folder_open.png";
                    break;
                case "2":   // программа
                    fileName = "document.png";
                    expandedFileName = "document.png";
                    break;
                case "3":   // категория
                    fileName = "folder_open.png";
                    expandedFileName = "folder_open.png";
                    break;
                case "4":   // справочник
                    fileName = "dict.png";
                    expandedFileName = "dict.png";
                    break;
                case "5":   // единый объект доступа
                    fileName = "eod.png";
                    expandedFileName = "eod.png";
                    break;
                case "6":   // отчёт
                    fileName = "report.png";
                    expandedFileName = "report.png";
                    break;
                case "7":   // параметры пользователя
                    fileName = "nastr1.png";
                    expandedFileName = "nastr1.png";
                    break;
                case "8":   // отчёт с доступом
                    fileName = "report_all_user.png";
                    expandedFileName = "report_all_user.png";
                    break;
                case "9":   // отчёт-запрос
                    fileName = "report_user.png";
                    expandedFileName = "report_user.png";
                    break;
                case "12":   // запрос с регистром-отчётом
                    fileName = "report_query.png";
                    expandedFileName = "report_query.png";
                    break;
                case "13":   // диаграмма
                    fileName = "diagram.png";
                    expandedFileName = "diagram.png";
                    break;
                case "15":   // фильтр для вкладки формы
                    fileName = "Filter_sys.png";
                    expandedFileName = "Filter_sys.png";
                    break;
                case "16":   // подсистема
                    fileName = "arm.png";
                    expandedFileName = "arm.png";
                    break;
                default:
                    fileName = "document.png";       // остальные
                    expandedFileName = "document.png";
                    break;
            }

            try
            {
                var img = AssemblyHandler.GetImageFromAssembly(Assembly.GetExecutingAssembly(), fileName);
                tn.Override.NodeAppearance.Image = img;
                var expandedImg = AssemblyHandler.GetImageFromAssembly(Assembly.GetExecutingAssembly(), expandedFileName);
                tn.Override.ExpandedNodeAppearance.Image = expandedImg;
            }
            catch (Exception ex)
            {
                // A failure is reported for each node, so one missing resource can show the same
                // message box once for every node that uses it.
                MessageBox.Show(string.Format("Ошибка установки изображения узлу дерева.\r\n{0}", ex.Message), "Ошибка",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                ClientLogger.Error("Ошибка установки изображения для узла дерева.", ex);
            }
        }

        /// <summary>
        /// Обновление дерева
        /// В зависимости от типа события event выполняется соответствующее действие с деревом
        /// 
        /// </summary>
        private void UpdateTree()
        {
            // With no Events table or an empty one, the tree keeps exactly what BuildTree
            // produced.
            if ((Events == null) || (Events.Rows.Count == 0))
                return;

            // Rows are replayed in table order. That order matters, because a Copy or New row for
            // a child needs the row for its parent to have created the parent node already.
            foreach (DataRow row in Events.Rows)
            {
                // EVENT_TYPE is stored as the enum's string form, so Enum.Parse turns it back into
                // the enum; a text that is not an EventType throws.
                switch ((EventType)Enum.Parse(typeof(EventType), row["EVENT_TYPE"].ToString()))
                {
                    case EventType.Copy:
                        UltraTreeNode copiedNode1 = m_tree.GetNodeByKey(row["LINK"].ToString());
                        UltraTreeNode node2 = m_tree.GetNodeByKey(row["LINK_DEST"].ToString());
                        // Only the copied node itself is rebuilt here, with its text, tag, image
                        // and check state. Its descendants come back through their own Copy rows,
                        // which GenerateKeys wrote parent-first.
                        var copiedNode = new UltraTreeNode();
                        copiedNode.Key = row["NEW_LINK"].ToString();
                        copiedNode.Text = copiedNode1.Text;
                        copiedNode.Tag = copiedNode1.Tag;
                        copiedNode.Override.NodeAppearance.Image = copiedNode1.Override.NodeAppearance.Image;
                        copiedNode.CheckedState = copiedNode1.CheckedState;
                        if (node2 == null)
                            m_tree.Nodes.Add(copiedNode);
                        else
                        {
                            node2.Nodes.Add(copiedNode);
                        }
                        // Each replayed Copy or New row uses up one counter value. After n such
                        // rows the next generated key is -(n+1), matching the keys given out when
                        // those rows were first created in order from -1.
                        m_counter--;
                        break;
                    case EventType.Delete:
                        UltraTreeNode deletedNode = m_tree.GetNodeByKey(row["LINK"].ToString());
                        // The node is looked up and removed with no null check, so a Delete row
                        // for a key that is not in the tree throws and ends the replay.
                        deletedNode.Remove();
                        break;
                    case EventType.DragDrop:
                        if (row["LINK_DEST"] == DBNull.Value)
                            ReplaceNode(null, m_tree.GetNodeByKey(row["LINK"].ToString()));
                        else
                            ReplaceNode(m_tree.GetNodeByKey(row["LINK_DEST"].ToString()), m_tree.GetNodeByKey(row["LINK"].ToString()));
                        break;
                    case EventType.Edit:
                        UltraTreeNode editedNode = m_tree.GetNodeByKey(row["LINK"].ToString());
                        editedNode.Text = row["NEW_NAME"].ToString();
                        break;
                    case EventType.New:
                        if (row["LINK_DEST"] == DBNull.Value)
                            m_tree.Nodes.Add(row["LINK"].ToString(), row["NEW_NAME"].ToString());
                        else
                        {
                            var node = m_tree.GetNodeByKey(row["LINK_DEST"].ToString());
                            node.Nodes.Add(row["LINK"].ToString(), row["NEW_NAME"].ToString());
                        }
                        m_counter--;
                        break;
                }
            }
        }

        #region Отображение ToolTip-а

        protected override string GetToolTipString()
        {
            // The tooltip lists the control's configuration values, one per line, in the form
            // "Name: [value]", and all of them are taken from the base class.
            return string.Format("AspType: [{0}]\r\n" +
                                 "ObjCode: [{1}]\r\n" +
                                 "ClassName: [{2}]\r\n" +
                                 "Attributes: [{3}]\r\n" +
                                 "Title: [{4}]\r\n" +
                                 "LabelAttribs: [{5}]\r\n" +
                                 "Dictionary: [{6}]\r\n" +
                                 "FieldAlias: [{7}]\r\n" +
                                 "FieldData: [{8}]\r\n" +
                                 "FieldKey: [{9}]\r\n" +
                                 "DictionaryAddParameter: [{10}]",
                                 AspType,
                                 ObjCode,
                                 ClassName,
                                 Attributes,
                                 Title,
                                 LabelAttribs,
                                 DictionaryCode,
                                 Alias,
                                 FieldData,
                                 FieldKey,
                                 DictionaryAddParameter);
        }

        #endregion

        /// <summary>
        /// Установка внешнего вида для дерева из атрибутов объекта SBDOSysControls  (отвечающего за положение, размеры и т.д.)
        /// </summary>
        /// <param name="placeHolder">Контейнер для дерева</param>
        /// <param name="tree"></param>
        private void SetTreeAppearence(Control placeHolder, UltraTree tree)
        {
            // top, left, Width and Height are required attributes; the missing-key lookup and
            // Convert.ToInt32 fail on a missing key or on text that is not a number.
            int top = Convert.ToInt32(AttributesDictionary["top"]);
            int left = Convert.ToInt32(AttributesDictionary["left"]);
            int width;
            int leftShift = 0;

            // вычисляем ширину
            string strWidth = AttributesDictionary["Width"];
            if (strWidth.IndexOf('%') < 0)
            {
                width = Convert.ToInt32(AttributesDictionary["Width"]);
            }
            else
            {
                // A percentage width is taken relative to the container and centered. For example,
                // a container 800 pixels wide and "50%" give a width of 400 and a left shift of
                // 200, so a left of 10 becomes 210.
                width = Convert.ToInt32(strWidth.Trim(new[] { '%' })) * placeHolder.Width / 100;
                // When the computed width is wider than the container, such as "150%", no shift is
                // applied and the tree simply overflows on the right.
                leftShift = placeHolder.Width > width ? (placeHolder.Width - width) / 2 : 0;
            }
            int height = Convert.ToInt32(AttributesDictionary["Height"]);

            left = left + leftShift;

            tree.Location = new Point(left, top);

            tree.Size = new Size(width, height);

            // Добавляем дерево на контейнер (на форму)
            placeHolder.Controls.Add(ThisControl);
        }

        protected virtual void OnCopying(object sender, DragDroppingEventArgs e)
        {
            // A copy cancelled by an earlier subscriber keeps its original keys and leaves no Copy
            // rows.
            if (e.Cancel)
                return;
            GenerateKeys(e.DraggedNode, e.TargetNode);
        }

        /// <summary>
        /// Рекурсивно проходим по дереву и меняем в каждом узле ключи, а также дополняем коллекцию событий событиями копирования
        /// </summary>
        /// <param name="node"></param>
        private void GenerateKeys(UltraTreeNode node, UltraTreeNode parentNode)
        {
            if (node == null)
                return;

            // Every node in the pasted subtree gets a new key, so the copy never shares keys with
            // its original. The old key is kept in the row so replay can find the source node.
            string oldNodeKey = node.Key;
            node.Key = (m_counter--).ToString();
            // Children receive their parent's newly assigned key as the destination. For example,
            // with the counter at -1, copying A (child B) under T writes the rows (A, T, -1) and
            // then (B, -1, -2).
            if (parentNode == null)
                Events.Rows.Add(new object[] { null, oldNodeKey, DBNull.Value, node.Key, DBNull.Value, EventType.Copy });
            else
            {
                Events.Rows.Add(new object[] { null, oldNodeKey, parentNode.Key, node.Key, DBNull.Value, EventType.Copy });
            }

            if ((node.Nodes == null) || (node.Nodes.Count == 0))
                return;

            foreach (var childNode in node.Nodes)
            {
                GenerateKeys(childNode, node);
            }
        }

        /// <summary>
        /// Создаём контекстное меню для дерева
        /// </summary>
        public void SetContextMenu()
        {
            // When context menus are switched off, no toolbar manager is created, and
            // BuildContextMenu also returns null.
            if (!AllowContextMenu)
                return;

            ToolBarManager = PelneNo.ToolBarManager.PrepareToolBarManager(ObjCode, false, "");

            // The menu definition file name comes from the lowercased ObjCode; for example,
            // ObjCode "ABC" gives toolbar_edit_abc.xml in the TOOLBARS directory.
            ToolBarManager.ManagerParams.fileName = Mapper.DirPath("TOOLBARS\\") + string.Format("toolbar_edit_{0}.xml", ObjCode.ToLower());
            // в случае неудачи отправляем сообщение об ошибке
            try
            {
                // Load errors are shown to the user and logged instead of being thrown, so the
                // form keeps working without a context menu.
                var objectManager = ObjectManager.PrepareManager(ToolBarManager);
                if (objectManager == null) 
                    return;
                objectManager.GetManagedObject();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Ошибка при загрузке контекстного меню для элемента управления {0}.{1}", ObjCode, ex.Message), "Ошибка.", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                ClientLogger.Error(string.Format("Ошибка при загрузке контекстного меню для элемента управления {0}.", ObjCode), ex);
            }
        }

        /// <summary>
        /// Построение контекстного меню для дерева
        /// </summary>
        public UltraToolbarsManager BuildContextMenu()
        {
            if (!AllowContextMenu)
                return null;
            // SetContextMenu must run first, or this shows an error message and returns null.
            if (ToolBarManager != null)
                return ToolBarManager.BuildContextMenu(this);
            MessageBox.Show(string.Format("Ошибка при загрузке контекстного меню для элемента управления {0}.", ObjCode), "Ошибка.", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            return null;
        }

        #region Обработчики событий
        /// <summary>
        /// Реакция на вставку элемента с помощью Ctrl+V или при помощи контекстного меню
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tree_BeforePaste(object sender, BeforePasteEventArgs e)
        {
            // When editing is switched off or there is nothing to paste, the paste is refused
            // outright.
            if (!AllowDrop || (e.Nodes == null) || (e.Nodes.Count == 0))
            {
                e.Cancel = true;
                return;
            }

            // The Tag must be the two-part array written by BeforeCopy or BeforeCut; any other
            // Tag, or a hash code from a different tree, cancels the paste, which keeps nodes from
            // moving between trees.
            var tooLikeLine = e.Nodes[0].Tag as string[];
            int parentHashCode;
            if ((tooLikeLine == null) || !int.TryParse(tooLikeLine[1], out parentHashCode) || (parentHashCode != sender.GetHashCode()))
            {
                e.Cancel = true;
                return;
            }
            // The original Tag string is put back before the node lands, so pasted nodes carry the
            // same Tag format as nodes that BuildTree created.
            e.Nodes[0].Tag = tooLikeLine[0];
            // если выделенный узел есть, то вставляем в него, если нет, то в корень
            if ((m_tree.SelectedNodes != null) && (m_tree.SelectedNodes.Count > 0))
            {
                e.ParentNode = m_tree.SelectedNodes[0];
            }
            else
            {
                // With nothing selected, the node is appended after the last root node.
                e.Index = m_tree.Nodes.Count;
                e.ParentNode = null;
            }

            var draggingEventArgs = new DragDroppingEventArgs(e.ParentNode, e.Nodes[0]);
            //по наличию или отсутствию узла делаем вывод о том, copy это или paste
            if (m_tree.GetNodeByKey(e.Nodes[0].Key) == null)
            {
                if (DragDropping != null)
                {
                    DragDropping(this, draggingEventArgs);
                }
            }
            else
            {
                if (Copying != null)
                {
                    Copying(this, draggingEventArgs);
                }
            }

            // The paste follows the subscribers' decision; with no subscribers, Cancel stays false
            // and the paste goes ahead.
            e.Cancel = draggingEventArgs.Cancel;
        }

        /// <summary>
        /// Реакция на вставку объекта в дерево
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tree_AfterPaste(object sender, AfterPasteEventArgs e)
        {
            if ((m_tree.SelectedNodes != null) && (m_tree.SelectedNodes.Count != 0))
            {
                // Expands the node that received the paste so the new child is visible.
                m_tree.SelectedNodes[0].Expanded = true;
            }
        }

        /// <summary>
        /// Обработчик события об удалении из дерева узла
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tree_BeforeDelete(object sender, BeforeNodesDeletedEventArgs e)
        {
            // The control's own confirmation prompt is switched off on every delete attempt,
            // including ones that are then refused.
            e.DisplayPromptMsg = false;
            if (!AllowDrop)
            {
                e.Cancel = true;
                return;
            }

            // Only the first node in the delete set is recorded; with single selection that is the
            // only node, and its descendants go with it on replay because removing a node removes
            // its subtree.
            Events.Rows.Add(new object[] { null, e.Nodes[0].Key, DBNull.Value, DBNull.Value, DBNull.Value, EventType.Delete });
        }

        /// <summary>
        /// Обработчик после редактирования названия узла
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tree_AfterLabelEdit(object sender, NodeEventArgs e)
        {
            // A node carrying the literal key "NewNode" is treated as newly created; once its
            // label is first committed it gets a negative key and a New row with its parent's key
            // and its text.
            if (e.TreeNode.Key == "NewNode")
            {
                e.TreeNode.Key = (m_counter--).ToString();
                if (e.TreeNode.Parent == null)
                    Events.Rows.Add(new object[] { null, e.TreeNode.Key, DBNull.Value, DBNull.Value, e.TreeNode.Text, EventType.New });
                else
                {
                    Events.Rows.Add(new object[] { null, e.TreeNode.Key, e.TreeNode.Parent.Key, DBNull.Value, e.TreeNode.Text, EventType.New });
                }
            }
            else
            {
                // Every other label change is recorded as an Edit row holding the node's current
                // text, which replay applies by key.
                Events.Rows.Add(new object[] { null, e.TreeNode.Key, DBNull.Value, DBNull.Value, e.TreeNode.Text, EventType.Edit });
            }
        }

        /// <summary>
        /// Данный метод используется для отключения редактирования узла дерева ко контекстному меню
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tree_BeforeLabelEdit(object sender, CancelableNodeEventArgs e)
        {
            // Label editing is allowed only while some node is selected.
            if ((m_tree.SelectedNodes == null) || (m_tree.SelectedNodes.Count == 0))
                e.Cancel = true;
        }

        /// <summary>
        /// Метод вызывается до копирования узла методом DoDragDrop либо при команде на копирование из контекстного меню
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tree_BeforeCopy(object sender, BeforeCopyEventArgs e)
        {
            //вставляем в узел дополнительные данные table_code|objectHashCode, дополнительное свойство Tag используется для 
            //идентификации действия вставки, вставлять можно только объекты в то же дерево
            e.Nodes[0].Tag = new string[] { e.Nodes[0].Tag as string, m_tree.GetHashCode().ToString() };
        }

        /// <summary>
        /// Метод вызывается до копирования узла методом DoDragDrop либо при команде на копирование из контекстного меню
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tree_BeforeCut(object sender, BeforeCutEventArgs e)
        {
            //вставляем в узел дополнительные данные table_code|objectHashCode, дополнительное свойство Tag используется для 
            //идентификации действия вставки, вставлять можно только объекты в то же дерево
            e.Nodes[0].Tag = new string[] { e.Nodes[0].Tag as string, m_tree.GetHashCode().ToString() };
        }


        #endregion
    }
}
