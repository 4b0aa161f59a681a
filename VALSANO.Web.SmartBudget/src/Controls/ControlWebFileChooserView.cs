/*
 * Provides the on-screen part of a file-path chooser: a panel holding a read-only text editor and
 * a "Выбрать..." button. The button opens a standard open-file dialog and writes the chosen path
 * into the editor. The panel is created in the constructor, but its children are laid out only
 * when the model raises AfterInit, and user picks are reported back through the Changed event.
 * Many members return early, or return a default value, when called from a thread other than the
 * panel's. The file also declares ChangedControlController, which accepts every validation and
 * dictionary call, and ControlComboBoxController, which pushes model key and editable changes into
 * a combo box view.
 */
using System;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinToolTip;
using VALSANO.Web.SmartBudget.Classes;
using VALSANO.Web.SmartBudget.DocumentClasses;
using VALSANO.Web.SmartBudget.Interfaces;
using VALSANO.Web.SmartBudget.KSBase;
using VALSANO.Web.SmartBudget.Controls;
using VALSANO.Web.SmartBudget.KSPrimary;
using Tree_UltraTree = Infragistics.Win.UltraWinTree.UltraTree;

namespace VALSANO.Web.SmartBudget.Controls
{
    #region View
    class ControlWebFileChooserView : IControlView
    {
        private readonly System.Windows.Forms.Panel m_panel;
        private readonly Infragistics.Win.UltraWinEditors.UltraTextEditor m_editor;
        private readonly Infragistics.Win.Misc.UltraButton m_button;

        private readonly ControlWebFileChooser m_model;
        /// <summary>
        /// Set after the user picks a file and cleared by Update, so one pick produces at most one
        /// Changed call through Update.
        /// </summary>
        private bool m_changed = false;

        #region Atributes

        /// <summary>
        /// When called from another thread, returns an empty rectangle instead of reading the
        /// panel.
        /// </summary>
        public System.Drawing.Rectangle Bounds
        {
            get
            {
                if (!m_panel.InvokeRequired)
                    return m_panel.Bounds;
                else
                    return new Rectangle();
            }
        }

        public ControlWebFileChooserView( ControlWebFileChooser model )
        {
            m_model = model;
            m_panel = new System.Windows.Forms.Panel();
            m_editor = new UltraTextEditor();
            m_button = new UltraButton();
            // Layout is deferred until AfterInit because it depends on the Width and Height
            // attributes in the model.
            m_model.AfterInit += new System.EventHandler( model_OnAfterInit );
            m_editor.AutoSize = false;
            m_editor.BackColor = Color.WhiteSmoke;
            m_editor.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;

            // Panel painting is re-raised as this view's own Paint event.
            m_panel.Paint += new System.Windows.Forms.PaintEventHandler( panel_OnPaint );
        }
        #endregion

        #region Event handlers

        private void panel_OnPaint( object sender , System.Windows.Forms.PaintEventArgs e )
        {
            if( Paint != null )
                Paint( sender , e );
        }
        private void model_OnAfterInit( object sender , System.EventArgs e )
        {
            if( m_panel.InvokeRequired ) return;
            m_panel.Controls.Add( m_editor );
            m_panel.Controls.Add( m_button );
            // Defaults to 200 by 22 when the model sets no size. Example with 200 by 22: the
            // editor is 19 high and 200-6-70 = 124 wide at left 2. The button is 70 wide at left
            // 2+124+2 = 128, which leaves a 2-pixel margin on the right.
            if( !m_model.AttributesDictionary.ContainsKey( "Width" ) ) m_panel.Width = 200;
            if( !m_model.AttributesDictionary.ContainsKey( "Height" ) ) m_panel.Height = 22;

            m_editor.AutoSize = false;
            m_editor.Height = m_panel.Height - 3;

            m_button.Height = m_editor.Height;

            m_editor.Top = 2;
            m_button.Top = m_editor.Top;

            m_button.Width = 70;
            m_editor.Width = m_panel.Width - 6 - m_button.Width;


            m_editor.Left = 2;
            m_button.Left = m_editor.Left + m_editor.Width + 2;

            // With these anchors, resizing the panel stretches the editor while the button stays
            // on the right edge.
            m_editor.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_button.Anchor = AnchorStyles.Top | AnchorStyles.Right;

            m_button.Text = "Выбрать...";

            // Read-only, so the path changes only through the dialog or SetValue.
            m_editor.ReadOnly = true;
            m_editor.ShowOverflowIndicator = true;

            m_button.Click += new System.EventHandler( ButtonClicked );
        }
        /// <summary>
        /// Does nothing off the UI thread or when the dialog is cancelled. Otherwise it shows the
        /// path, marks the view as changed and raises Changed, ignoring the subscriber's answer.
        /// </summary>
        private void ButtonClicked( Object obj , System.EventArgs args )
        {
            if( m_button.InvokeRequired ) return;
            System.Windows.Forms.OpenFileDialog ofd = new OpenFileDialog();
            if( ofd.ShowDialog() != DialogResult.OK ) return;
            SetValue( DataCoordinates.Empty , ofd.FileName );
            m_changed = true;
            OnChanged();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Returns true when nobody is subscribed; otherwise returns the subscriber's answer for
        /// the editor's current text at empty coordinates.
        /// </summary>
        private bool OnChanged()
        {
            return ( Changed == null || Changed( DataCoordinates.Empty , m_editor.Text ) );
        }

        #endregion

        #region Properties

        public int Left
        {
            get { return m_panel.Left; }
            set { m_panel.Left = value; }
        }

        public int Top
        {
            get { return m_panel.Top; }
            set { m_panel.Top = value; }
        }

        public bool Visible
        {
            get { return m_panel.Visible; }
            set { m_panel.Visible = value; }
        }

        /// <summary>
        /// Only the button is enabled or disabled. The editor is already read-only, and the panel
        /// stays enabled.
        /// </summary>
        public bool Enabled
        {
            get { return m_button.Enabled; }
            set { m_button.Enabled = value; }
        }

        public bool IsActive
        {
            get
            {
                return m_panel.Focused || m_panel.ContainsFocus;
            }
        }

        #endregion

        #region IControl members
        public event PaintEventHandler Paint;

        public string GetText()
        {
            if( m_panel.InvokeRequired ) return "";
            return m_editor.Text;
        }

        public event ColumnHandler CallDictionary;

        public event ColumnHandler Validate;

        public event ColumnHandler Changed;

        /// <summary>
        /// The coordinates are ignored, since this control holds a single value. Values that
        /// Misc.IsStringEmpty treats as empty clear the text. This neither marks the view as
        /// changed nor raises Changed.
        /// </summary>
        public bool SetValue( IDataCoordinates coord , object value )
        {
            if( m_panel.InvokeRequired ) return false;
            m_editor.Text = Misc.IsStringEmpty( value ) ? "" : value.ToString();
            return true;
        }

        /// <summary>
        /// Returns true at once when no pick is pending. The flag is cleared before Changed is
        /// raised, so a false answer still consumes the pending pick.
        /// </summary>
        public bool Update()
        {
            if( !m_changed ) return true;
            m_changed = false;
            return OnChanged();
        }
        /// <summary>
        /// Applies the model's AttributesDictionary to the panel; the dictionary passed in is not
        /// read.
        /// </summary>
        public void SetReflectedControlAttribs( StringDictionary attributesDictionary )
        {
            if( m_panel.InvokeRequired ) return;
            ControlView.SetReflectedControlAttribs( m_model.AttributesDictionary , m_panel );
        }

        public void BindAnchors( bool withExtend )
        {
            if( m_panel.InvokeRequired ) return;
            m_panel.Anchor = ControlView.GetControlAnchors( m_model , withExtend );
        }

        public void Draw( Control container )
        {
            if( m_panel.InvokeRequired ) return;
            ControlView.BasicDraw( m_model , container , m_panel , null );
        }

        /// <summary>
        /// Same as the other Draw overload, but passes a tooltip manager on to the shared drawing
        /// code.
        /// </summary>
        public void Draw( Control container , UltraToolTipManager uttm )
        {
            if( m_panel.InvokeRequired ) return;
            ControlView.BasicDraw( m_model , container , m_panel , uttm );
        }

        #endregion

        #region IDisposable
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
        /// <summary>
        /// Only explicit disposal releases the controls; the false path does nothing.
        /// </summary>
        protected virtual void Dispose( bool disp )
        {
            if( !disp ) return;
            if( m_panel != null ) m_panel.Dispose();
            if( m_button != null ) m_button.Dispose();
            if( m_editor != null ) m_editor.Dispose();
        }
        #endregion
    }
    #endregion

    #region Controller
    /// <summary>
    /// The base controller is given the model and view. The overrides here accept every value, so
    /// these calls never block a change.
    /// </summary>
    class ChangedControlController :ControlTemplateController
    {
        #region ControlTemplateController overriding

        public ChangedControlController( IControl model , IControlView view ) : base( model , view ){}

        protected override bool view_OnValidate( IDataCoordinates coord, object value )
        {
            return true;
        }

        protected override bool view_OnCallDictionary( IDataCoordinates coord, object value )
        {
            return true;
        }
        #endregion
    }
    #endregion

    #region ControlComboBoxController

    /// <summary>
    /// Keeps a combo box view in step with its model: key changes set the view's value, and
    /// editable changes set its editable state.
    /// </summary>
    class ControlComboBoxController : ChangedControlController
    {
        private readonly ControlComboBox m_boxModel;
        private readonly ControlComboBoxView m_boxView;

        #region Constructors
        public ControlComboBoxController( ControlComboBox model , ControlComboBoxView view )
            : base( model , view )
        {
            m_boxModel = model;
            m_boxView = view;
            model.KeyChanged += new ColumnHandler( model_OnKeyChanged );
            model.EditableChanged += new BoolHandler( model_OnEditableChanged );
        }

        private bool model_OnEditableChanged( object sender )
        {
            return m_boxView.SetEditable( m_boxModel.Editable );
        }

        /// <summary>
        /// The new key is written to the view at the same coordinates, and the view's result is
        /// returned to the model.
        /// </summary>
        private bool model_OnKeyChanged(IDataCoordinates coord, object value)
        {
            return m_boxView.SetValue(coord, value);
        }
        #endregion

        #region ControlTemplateController overriding
        /// <summary>
        /// Unlike ChangedControlController, which accepts every value, validation here is decided
        /// by the combo box model.
        /// </summary>
        protected override bool view_OnValidate( IDataCoordinates coord, object value)
        {
            return m_boxModel.OnValidate(coord, value);
        }
        
        #endregion
    }
    #endregion
}
