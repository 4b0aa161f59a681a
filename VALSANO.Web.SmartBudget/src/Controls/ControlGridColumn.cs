/*
 * Defines a grid column control built on ControlTemplate, with its own column view and a
 * controller wrapping that view. The constructor reads the column's order from the definition,
 * preferring OrderNumber and falling back to Orders. After base initialization, AfterInitControl
 * maps the definition's type string to a column type and reads an optional Width attribute. Title
 * and enabled state are read and written through the view. SetValue only accepts coordinates
 * matching the column's alias and field.
 */
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Controls
{
    public class ControlGridColumn : ControlTemplate
    {
        /// <summary>
        /// Stays -1 when neither OrderNumber nor Orders parses as an integer; for example,
        /// OrderNumber "abc" with Orders "3" yields 3.
        /// </summary>
        private readonly int m_order = -1;
        private readonly ControlGridColumnView m_gridView;
        private int m_columnWidth = -1;
        /// <summary>
        /// Keeps the enum's default value when AspType matches none of the five recognised strings.
        /// </summary>
        private GridColumnType m_columnType;

        public ControlGridColumn(ColumnDescription control, IControlsCollection controls)
            : base(control, controls)
        {
            m_gridView = new ControlGridColumnView(this);
            CtrlView = m_gridView;
            Controller = new ControlTemplateController(this, m_gridView);
            int order;
            // OrderNumber wins whenever it parses; Orders is consulted only if OrderNumber is
            // empty or not an integer.
            if (!Misc.IsStringEmpty(Definition.OrderNumber) && int.TryParse(Definition.OrderNumber, out order))
            {
                m_order = order;
            }
            else if (!Misc.IsStringEmpty(Definition.Orders) && int.TryParse(Definition.Orders, out order))
            {
                m_order = order;
            }
        }

        protected override bool DrawWithLabel
        {
            get
            {
                return false;
            }
        }

        public override string Title
        {
            get
            {
                return ColumnView.GetTitle();
            }
            set
            {
                ColumnView.SetTitle(value);
            }
        }

        internal ControlGridColumnView ColumnView
        {
            get
            {
                return m_gridView;
            }
        }

        internal ControlGrid Grid
        {
            get;
            set;
        }

        public GridColumnType ColumnType
        {
            get
            {
                return m_columnType;
            }
        }

        public int Order
        {
            get
            {
                return m_order;
            }
        }

        public int ColumnWidth
        {
            get
            {
                return m_columnWidth;
            }
        }

        public override bool IsEmpty
        {
            get
            {
                return false;
            }
        }

        protected override void AfterInitControl()
        {
            InitColumnType();
            InitProperties();
        }

        private void InitColumnType()
        {
            switch (Definition.AspType)
            {
                case "gc_textbox":
                    m_columnType = GridColumnType.Text;
                    break;
                case "gc_combobox":
                    m_columnType = GridColumnType.Combo;
                    break;
                case "gc_datetime":
                    m_columnType = GridColumnType.Date;
                    break;
                case "gc_checkbox":
                    m_columnType = GridColumnType.CheckBox;
                    break;
                case "gc_moneybox":
                    m_columnType = GridColumnType.Money;
                    break;
            }
        }

        private void InitProperties()
        {
            // A missing Width attribute, or one that fails integer parsing such as "120px", leaves
            // the width at -1.
            if (!AttributesDictionary.ContainsKey("Width"))
                return;
            int width;
            if (int.TryParse(AttributesDictionary["Width"], out width))
                m_columnWidth = width;
        }

        protected override bool GetEnabled()
        {
            return m_gridView.GetEnabled();
        }

        protected override void SetEnabled(bool value)
        {
            m_gridView.SetEnabled(value);
        }

        public override bool SetValue(IDataCoordinates coord, object value)
        {
            // A null coordinate is treated as a caller error and throws, unlike a mismatched
            // coordinate, which just returns false.
            if (coord == null)
                throw new System.ArgumentNullException("coord", "Не инициализирована координата значения.");
            // Alias and field are both compared case-insensitively, so "Sum" matches "SUM"; a
            // mismatch on either returns false without calling OnChanged.
            if (!Definition.Alias.Equals(coord.Alias, System.StringComparison.InvariantCultureIgnoreCase) ||
                !Definition.FieldData.Equals(coord.Field, System.StringComparison.InvariantCultureIgnoreCase))
                return false;
            return OnChanged(coord, value);
        }
    }
}
