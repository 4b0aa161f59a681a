/*
 * Presents one tab page of a tab control as a control view. It keeps the tab model from its
 * constructor and the UltraTab supplied later by Bind, and passes visibility, enablement and the
 * active state through to that tab. Drawing and attribute reflection work on the tab's page and
 * its child controls. Update pushes the children's data in order. Position and size stay at zero,
 * and the text and value calls do nothing, because a tab shows no data of its own.
 */
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.Controls
{
    internal class ControlTabView : IControlView
    {
        /// <summary>
        /// Tab model whose child controls this view draws and updates; it is set once in the
        /// constructor and never replaced.
        /// </summary>
        private readonly ControlTab m_model;
        /// <summary>
        /// Null until Bind runs. Visible, Enabled, IsActive and Draw read it without a check, so
        /// they need Bind first; IsActiveTab and SetReflectedControlAttribs return early when it is
        /// null.
        /// </summary>
        private UltraTab m_tab;
        #region Properties


        /// <summary>
        /// Флаг определяющий - активным ли является данная вкладка
        /// </summary>
        public bool IsActiveTab
        {
            get
            {
                if (m_tab != null && m_tab.Active)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Always an empty rectangle at the origin, so the tab reports no size of its own to
        /// whoever measures it.
        /// </summary>
        public Rectangle Bounds
        {
            get { return new Rectangle(); }
        }

        public ControlTabView(ControlTab model)
        {
            m_model = model;
        }

        public void Bind(UltraTab tabControl)
        {
            m_tab = tabControl;
        }

        /// <summary>
        /// Left and Top are fixed at zero, and assignments to them are ignored.
        /// </summary>
        public int Left
        {
            get
            {
                return 0;
            }
            set { ; }

        }

        public int Top
        {
            get
            {
                return 0;
            }
            set { ; }
        }

        public bool Visible
        {
            get { return m_tab.Visible; }
            set { m_tab.Visible = value; }
        }

        /// <summary>
        /// DOC_ITEM.ENABLE
        /// </summary>
        public bool Enabled
        {
            get { return m_tab.Enabled; }
            set { m_tab.Enabled = value; }
        }

        public bool IsActive
        {
            get
            {
                return m_tab.Active;
            }
        }

        #endregion
        #region IControlView Members
#pragma warning disable 67
        /// <summary>
        /// событие сгенерирования контрола
        /// </summary>
        public event PaintEventHandler Paint;

        /// <summary>
        /// Запрос вызова справочника
        /// </summary>
        public event ColumnHandler CallDictionary;

        /// <summary>
        /// Проверка корректности значения
        /// </summary>
        public event ColumnHandler Validate;

        /// <summary>
        /// Сообщение об изменении значения в контроле View
        /// </summary>
        public event ColumnHandler Changed;
#pragma warning restore 67

        public string GetText()
        {
            return "";
        }

        public bool SetValue(IDataCoordinates coord, object value)
        {
            // A tab holds no value of its own.
            return false;
        }

        /// <summary>
        /// Returns false at the first child whose UpdateData fails, so the children after it are
        /// not updated. With no children it returns true.
        /// </summary>
        public bool Update()
        {
            foreach (IControl control in m_model.ChildControls)
            {
                if (!control.UpdateData())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns without doing anything when no tab is bound or when the call comes from a thread
        /// other than the one that owns the page. In those cases the page is not touched.
        /// </summary>
        public void SetReflectedControlAttribs(StringDictionary attributesDictionary)
        {
            // если вкладка или хотя бы один контрол не существует
            if ((m_tab == null) || m_tab.TabPage.InvokeRequired)
                return;

            ControlView.SetReflectedControlAttribs(attributesDictionary, m_tab.TabPage);
        }

        public void BindAnchors(bool withExtend)
        {
            ;// нечего биндить
        }

        public void Draw(Control container)
        {
        }

        /// <summary>
        /// Needs Bind first. It places the model's children on the tab's page with the given
        /// tooltip manager, and returns without drawing when called from a thread other than the
        /// page's.
        /// </summary>
        public void Draw(Control container, UltraToolTipManager uttm)
        {
            if (m_tab.TabPage.InvokeRequired)
                return;

            ControlView.DrawChilds(m_model, m_tab.TabPage, uttm);
        }


        #endregion
    }
}
