/*
 * Builds the date-input control from the shared template by pairing it with a
 * ControlDateChooserView and a ChangedControlController. That controller accepts every validation
 * and dictionary call, so date values are never rejected at the controller level.
 */
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Win.UltraWinToolTip;

using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSPrimary;

namespace VALSANO.Web.SmartBudget.Controls
{
    /// <summary>
    /// Контрол - форма ввода даты.
    /// </summary>
    #region ControlDateChooser

    class ControlDateChooser : ControlTemplate
    {
        private readonly ControlDateChooserView m_dateView;
        public ControlDateChooser(ColumnDescription control, IControlsCollection controls)
            : base(control, controls)
        {
            m_dateView = new ControlDateChooserView( this );
            CtrlView = m_dateView;
            Controller = new ChangedControlController( this , m_dateView);
        }

        /// <summary>
        /// Data sync is delegated to the view, and the view's answer becomes the result.
        /// </summary>
        protected override bool SyncData(IDataCoordinates coord, object value)
        {
            return m_dateView.SyncData( coord, value);
        }
    }
    #endregion
}
