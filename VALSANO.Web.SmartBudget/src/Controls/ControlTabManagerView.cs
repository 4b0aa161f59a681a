/*
 * Wraps an Infragistics UltraTabControl as the view of a ControlTabManager model. When the model
 * raises AfterInit, the view takes the model's ControlTab children, orders them by the numeric
 * Orders value of their definitions, adds one tab per child and binds each child to its tab.
 * Drawing places the control through ControlView.BasicDraw and then grows it upward by the tab
 * header height. GetText and SetValue do nothing useful (empty text, false), while Update asks
 * every child control to update its data. Several members return early when called off the UI
 * thread (InvokeRequired).
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using VALSANO.Web.SmartBudget.Interfaces;
using Control = System.Windows.Forms.Control;
using DataType = VALSANO.Web.SmartBudget.Interfaces.DataType;
using VALSANO.Web.SmartBudget.PelneNo;

namespace VALSANO.Web.SmartBudget.Controls
{
    internal class ControlTabManagerView : IControlView, IBaseEvents, IDrawable
    {
        #region Fields

        private readonly ControlTabManager m_model;
        private readonly UltraTabControl m_tabManager;

        #endregion

        #region Public inherited fields

        public Rectangle Bounds
        {
            // Off the UI thread the bounds are reported as Rectangle.Empty rather than read from
            // the control.
            get { return m_tabManager.InvokeRequired ? Rectangle.Empty : m_tabManager.Bounds; }
        }

        #endregion

        #region Public declared fields

        public ControlTab ActiveTab
        {
            get
            {
                return GetActiveTab();
            }
        }

        #endregion

        #region Ctors

        public ControlTabManagerView(ControlTabManager model)
        {
            m_model = model;
            m_tabManager = new UltraTabControl();
            // Tabs are built only once the model has initialised its children, so this
            // subscription has to exist before AfterInit fires; otherwise no tabs would be
            // created.
            m_model.AfterInit += model_OnAfterInit;
            m_tabManager.Paint += tabManager_OnPaint;
            m_tabManager.KeyPress += tabManager_OnKeyPress;
        }

        #endregion

        #region UI Events

        private void tabManager_OnKeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter moves focus onward only when the tab strip itself holds focus, not when a
            // control inside a page has it.
            if (e.KeyChar != (char)Keys.Return || !m_tabManager.Focused) return;
            ControlView.FocusNextControl(m_tabManager);
        }

        private void tabManager_OnPaint(object sender, PaintEventArgs e)
        {
            // Forwards the tab control's painting to this view's Paint subscribers; with none
            // attached nothing happens.
            if (Paint != null)
            {
                Paint(sender, e);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Обработка события после инициализации модели "перед вьюшкой"
        /// </summary>
        /// <param name="sender">объект-отправитель</param>
        /// <param name="e">аргументы события</param>
        private void model_OnAfterInit(object sender, EventArgs e)
        {
            // Keyed by order number so that enumerating the list adds tabs in ascending order.
            System.Collections.Generic.SortedList<int, ControlTab> nc = new System.Collections.Generic.SortedList<int, ControlTab>();
            ControlTab[] tabs = CommonUtils.GetControls<ControlTab>(m_model.ChildControls);
            int i;
            foreach (ControlTab child in tabs)
            {
                // Missing or non-numeric Orders count as 0, and a taken key is bumped to the next
                // free one: orders "1", "1", "x" give keys 1, 2, 0, so the tabs appear as x, first
                // "1", second "1".
                if (!int.TryParse(child.Definition.Orders, out i)) i = 0; 
                while (nc.ContainsKey(i)) i++;
                nc.Add(i, child);
            }

            foreach (System.Collections.Generic.KeyValuePair<int, ControlTab> kvp in nc)
            {
                ControlTab child = kvp.Value;
                // The definition's ObjCode becomes the tab key and TabButtonTitle its caption;
                // Bind then hands the new UltraTab to the child control.
                UltraTab newTab = m_tabManager.Tabs.Add(child.Definition.ObjCode, child.TabButtonTitle);
                child.Bind(newTab);
            }
        }

        private ControlTab GetActiveTab()
        {
            // Returns the first child reporting IsActiveTab, or null when there are no tabs or
            // none is active.
            ControlTab[] tabs = CommonUtils.GetControls<ControlTab>(m_model.ChildControls);
            if (tabs == null || tabs.Length == 0) return null;
            foreach (ControlTab tab in tabs)
            {
                if (tab.IsActiveTab)
                {
                    return tab;
                }
            }
            return null;
        }
        #endregion

        #region IControlView abstract members

        public int Left
        {
            get { return m_tabManager.Left; }
            set { m_tabManager.Left = value; }
        }

        public int Top
        {
            get { return m_tabManager.Top; }
            set { m_tabManager.Top = value; }
        }

        public bool Visible
        {
            get { return m_tabManager.Visible; }
            set { m_tabManager.Visible = value; }
        }

        public bool Enabled
        {
            get
            {
                return m_tabManager.Enabled;
            }
            set
            {
                m_tabManager.Enabled = value;
            }
        }
        /// <summary>
        /// Counts as active when the tab control or any control inside it has focus.
        /// </summary>
        public bool IsActive { get { return m_tabManager.Focused || m_tabManager.ContainsFocus; } }

        public event PaintEventHandler Paint;
        public event ColumnHandler CallDictionary;
        public event ColumnHandler Validate;
        public event ColumnHandler Changed;

        #endregion

        #region IControlView members

        public string GetText()
        {
            return "";
        }

        public bool SetValue(IDataCoordinates coord, object value)
        {
            return false;
        }

        #endregion

        #region IControlView members

        public bool Update()
        {
            // Stops at the first child whose UpdateData fails and returns false, so later children
            // are not updated; with no children the result is true.
            foreach (IControl control in m_model.ChildControls)
            {
                if (!control.UpdateData()) return false;
            }
            return true;
        }

        #endregion

        public void SetReflectedControlAttribs(System.Collections.Specialized.StringDictionary attributesDictionary)
        {
            if (m_tabManager.InvokeRequired) return;
            ControlView.SetReflectedControlAttribs(attributesDictionary, m_tabManager);
        }

        public void BindAnchors(bool withExtend)
        {
            if (m_tabManager.InvokeRequired) return;
            m_tabManager.Anchor = ControlView.GetControlAnchors(m_model, withExtend);
        }

        public void Draw(Control container)
        {
            if (m_tabManager.InvokeRequired) return;
            ControlView.BasicDraw(m_model, container, m_tabManager, null);
            // The difference between control height and page height is the header strip; moving up
            // and growing by it keeps the bottom edge fixed, e.g. height 200 with page 180 moves
            // Top up 20 and makes Height 220.
            int headerHeightAdaption = m_tabManager.Size.Height - m_tabManager.TabPageSize.Height;
            m_tabManager.Top = m_tabManager.Top - headerHeightAdaption;
            m_tabManager.Height = m_tabManager.Height + headerHeightAdaption;
        }
        public void Draw(Control container, Infragistics.Win.UltraWinToolTip.UltraToolTipManager uttm)
        {
            if (m_tabManager.InvokeRequired) return;
            // Same header adjustment as the overload without a tooltip manager.
            ControlView.BasicDraw(m_model, container, m_tabManager, uttm);
            int headerHeightAdaption = m_tabManager.Size.Height - m_tabManager.TabPageSize.Height;
            m_tabManager.Top = m_tabManager.Top - headerHeightAdaption;
            m_tabManager.Height = m_tabManager.Height + headerHeightAdaption;
        }

    }
}
