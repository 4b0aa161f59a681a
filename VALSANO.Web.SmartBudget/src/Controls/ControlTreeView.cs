/*
 * Wraps an UltraTree as a control view, but only Visible and Bounds reach the tree. All other
 * members, including Draw, Init support and value access, throw NotSupportedException. Its events
 * are declared but never raised here. A template that calls Init or Draw with this view fails at
 * the first attribute or draw call.
 */
using System;
using System.Collections.Specialized;
using Infragistics.Win;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.UltraWinTree;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.Interfaces;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Classes;

namespace VALSANO.Web.SmartBudget.Controls
{
    class ControlTreeView : IControlView, IBaseEvents, IDrawable
    {
        /// <summary>
        /// Created in the constructor and never replaced. Visible and Bounds read and write it
        /// directly.
        /// </summary>
        readonly UltraTree m_tree;


        public ControlTreeView()
        {
            m_tree = new UltraTree();
        }

        #region Реализация IControlView
        /// <summary>
        /// Position is not supported. ControlTemplate.Init adjusts Left and Top only after earlier
        /// calls, so it would throw before reaching this.
        /// </summary>
        public int Left
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public int Top
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public bool Visible
        {
            get
            {
                return m_tree.Visible;
            }
            set
            {
                m_tree.Visible = value;
            }
        }

        public bool Enabled
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public bool IsActive
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Never raised here, so the required-outline painting in ControlTemplate would not run for
        /// this view.
        /// </summary>
        public event PaintEventHandler Paint;

        public Rectangle Bounds
        {
            get { return m_tree.Bounds; }
        }

        public string GetText()
        {
            throw new NotSupportedException();
        }

        public event ColumnHandler CallDictionary;

        public event ColumnHandler Validate;

        public event ColumnHandler Changed;

        /// <summary>
        /// Value setting is not supported. Data must be pushed into the tree by other means.
        /// </summary>
        public bool SetValue(IDataCoordinates coord, object value)
        {
            throw new NotSupportedException();
        }

        #endregion Реализация IControlView

        public bool Update()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws, so ControlTemplate.Init stops at this call when this is the control's view.
        /// </summary>
        public void SetReflectedControlAttribs(StringDictionary attributesDictionary)
        {
            throw new NotSupportedException();
        }

        public void BindAnchors(bool withExtend)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Both Draw overloads throw. The tree is never added to a container through this view.
        /// </summary>
        public void Draw(Control container)
        {
            throw new NotSupportedException();
        }

        public void Draw(Control container, UltraToolTipManager uttm)
        {
            throw new NotSupportedException();
        }
    }
}
