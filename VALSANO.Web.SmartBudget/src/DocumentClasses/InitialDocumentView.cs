/*
 * Restricts a document view so that, after each draw of the model, only the NOTE1 and CORR_N_1
 * fields of the first grid can be edited. It also re-raises the first grid's active-row events as
 * its own events. Init hooks the model's AfterDraw and the grid's row events after base.Init has
 * run.
 */
using System;

using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.Interfaces;

namespace VALSANO.Web.SmartBudget.DocumentClasses
{
    /// <summary>
    /// Представление документа, в котором редактируются только примечание и корректировка в таблице.
    /// </summary>
    #region InitialDocumentView
    class InitialDocumentView : DocumentView
    {
        /// <summary>
        /// Set while AfterActiveChanged runs, so a row change made by a subscriber doesn't call
        /// that subscriber again.
        /// </summary>
        private bool m_activeChanging;

        public event ColumnHandler BeforeActiveChanged;

        public event ColumnHandler AfterActiveChanged;

        public InitialDocumentView() {}

        public override void Init()
        {
            base.Init();
            ( (IDocBase) Model ).AfterDraw += new EventHandler( model_OnAfterDraw );
            this.Controls.Grids[ 0 ].BeforeActiveRowChanged += new ColumnHandler( OnBeforeActiveRowChanged );
            this.Controls.Grids[ 0 ].AfterActiveRowChanged += new ColumnHandler( OnAfterActiveRowChanged );
        }

        /// <summary>
        /// Everything is disabled first and the grid and two fields are re-enabled afterwards. The
        /// order matters, because the blanket loop would otherwise undo the field-level enabling.
        /// </summary>
        private void model_OnAfterDraw( object sender , EventArgs e )
        {
            foreach( IControl control in this.Controls )
                control.Enabled = false;
            this.Controls.Grids[ 0 ].Enabled = true;
            this.Controls.Grids[ 0 ].Editable = EditableModes.DISABLED;
            EnableGridField( "NOTE1" );
            EnableGridField( "CORR_N_1" );
        }

        private void EnableGridField( string field )
        {
            // Looks the field up in the child table of the schema's first relation; if nothing is
            // found, the field stays disabled.
            IControl[] found = this.Controls.GetControl( ( (IDocBase) Model ).Schema.Relations[ 0 ].ChildTable , field );
            if( found == null || found.Length == 0 ) return;
            ( (Controls.ControlTemplate) found[ 0 ] ).Editable = EditableModes.ENABLED;
            found[ 0 ].Enabled = true;
        }

        /// <summary>
        /// The value is not passed on, and with no subscriber the row change is allowed.
        /// </summary>
        private bool OnBeforeActiveRowChanged( IDataCoordinates coord , object value )
        {
            return BeforeActiveChanged == null || BeforeActiveChanged( coord , null );
        }

        private bool OnAfterActiveRowChanged( IDataCoordinates coord , object value )
        {
            if( m_activeChanging ) return true;
            if( AfterActiveChanged == null ) return true;
            m_activeChanging = true;
            bool retVal = AfterActiveChanged( coord , null );
            m_activeChanging = false;
            return retVal;
        }
    }
    #endregion
}
