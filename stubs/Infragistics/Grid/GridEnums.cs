// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinGrid enums, event args and
// delegates), written from how this project calls it.
using System;
using System.ComponentModel;

/// <summary>
/// Edit style of a grid column or cell. Declared in the global namespace on purpose: files that import
/// both System.Windows.Forms and Infragistics.Win.UltraWinGrid write <c>ColumnStyle.X</c> unqualified, and
/// a global type is found before the imported ones, so the name does not clash with
/// System.Windows.Forms.ColumnStyle. Infragistics.Win.UltraWinGrid.ColumnStyle keeps the qualified form.
/// </summary>
public enum ColumnStyle
{
    Default, Edit, CheckBox, DropDown, DropDownList, Date, Double, DoubleNonNegativeWithSpin, DecimalWithSign
}

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>The qualified spelling of the global <see cref="global::ColumnStyle"/>.</summary>
    public static class ColumnStyle
    {
        public const global::ColumnStyle Default = global::ColumnStyle.Default;
        public const global::ColumnStyle Edit = global::ColumnStyle.Edit;
        public const global::ColumnStyle CheckBox = global::ColumnStyle.CheckBox;
        public const global::ColumnStyle DropDown = global::ColumnStyle.DropDown;
        public const global::ColumnStyle DropDownList = global::ColumnStyle.DropDownList;
        public const global::ColumnStyle Date = global::ColumnStyle.Date;
        public const global::ColumnStyle Double = global::ColumnStyle.Double;
        public const global::ColumnStyle DoubleNonNegativeWithSpin = global::ColumnStyle.DoubleNonNegativeWithSpin;
        public const global::ColumnStyle DecimalWithSign = global::ColumnStyle.DecimalWithSign;
    }

    /// <summary>How far a cell may be used; a later value is more restrictive.</summary>
    public enum Activation { AllowEdit, ActivateOnly, NoEdit, Disabled }

    public enum AllowAddNew { Default, Yes, No, FixedAddRowOnTop }

    public enum AutoFitStyle { None, ResizeAllColumns }

    public enum CellClickAction { Default, Edit, EditAndSelectText, RowSelect, CellSelect }

    public enum CellDisplayStyle { Default, FullEditorDisplay, PlainText }

    public enum FilterUIType { Default, HeaderIcons, FilterRow }

    public enum FilterEvaluationTrigger { Default, OnCellValueChange, OnLeaveCell }

    public enum FilterOperatorDefaultValue { Default, Equals, Contains, StartsWith }

    public enum FilterClearButtonLocation { Default, Row, Cell, RowAndCell }

    public enum GridRowType { DataRow, GroupByRow }

    public enum UltraGridAction { EnterEditMode, ExitEditMode }

    public enum ShowExpansionIndicator { Default, Always, Never }

    public enum VisibleRelation { First, Last, Next, Previous }

    public enum SiblingRow { First, Last, Next, Previous }

    public enum RowSelectorHeaderStyle { Default, None, ColumnChooserButton, ColumnChooserButtonFixedSize }

    [Flags]
    public enum PropertyCategories { All = -1 }

    /// <summary>Selection type; also the tree's (Infragistics.Win.UltraWinTree) selection type.</summary>
    public enum SelectType { Default, None, Single, SingleAutoDrag, Extended }

    public enum HeaderClickAction { Default, Select, SortSingle, SortMulti }

    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }

    public enum ScrollStyle { Deferred, Immediate }

    public enum ViewStyleBand { Vertical, Horizontal, OutlookGroupBy }

    public enum AllowRowSummaries { Default, False, True, BasedOnDataType }

    public enum SummaryType { Sum }

    public enum SummaryDisplayAreas { None, Default }

    public enum UpdateMode { OnRowChange, OnCellChange, OnCellChangeOrLostFocus }

    public enum SortIndicator { None, Ascending, Descending }

    public enum AddNewBoxStyle { Full, Compact }

    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; private set; }
    }

    public class DoubleClickCellEventArgs : EventArgs
    {
        public DoubleClickCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; private set; }
    }

    public class DoubleClickRowEventArgs : EventArgs
    {
        public DoubleClickRowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; private set; }
    }

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; private set; }
    }

    public class InitializeRowEventArgs : EventArgs
    {
        public InitializeRowEventArgs(UltraGridRow row, bool reInitialize) { Row = row; ReInitialize = reInitialize; }
        public UltraGridRow Row { get; private set; }
        /// <summary>False the first time a row is initialized, true when its data changed later.</summary>
        public bool ReInitialize { get; private set; }
    }

    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
        public UltraGridLayout Layout { get; private set; }
    }

    public class BeforeRowsDeletedEventArgs : CancelEventArgs
    {
        public BeforeRowsDeletedEventArgs(UltraGridRow[] rows, bool displayPromptMsg) { Rows = rows; DisplayPromptMsg = displayPromptMsg; }
        public UltraGridRow[] Rows { get; private set; }
        /// <summary>Whether the grid asks the user before deleting.</summary>
        public bool DisplayPromptMsg { get; set; }
    }

    public class AfterRowFilterChangedEventArgs : EventArgs
    {
        public AfterRowFilterChangedEventArgs(UltraGridColumn column) { Column = column; }
        public UltraGridColumn Column { get; private set; }
    }

    public delegate void CellEventHandler(object sender, CellEventArgs e);
    public delegate void DoubleClickCellEventHandler(object sender, DoubleClickCellEventArgs e);
    public delegate void DoubleClickRowEventHandler(object sender, DoubleClickRowEventArgs e);
    public delegate void RowEventHandler(object sender, RowEventArgs e);
    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);
    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
    public delegate void BeforeRowsDeletedEventHandler(object sender, BeforeRowsDeletedEventArgs e);
    public delegate void AfterRowFilterChangedEventHandler(object sender, AfterRowFilterChangedEventArgs e);

    /// <summary>The grid's built-in UI strings; the stand-in shows plain WinForms texts.</summary>
    public static class Resources
    {
        private static readonly Infragistics.Shared.ResourceCustomizer customizer = new Infragistics.Shared.ResourceCustomizer();
        public static Infragistics.Shared.ResourceCustomizer Customizer { get { return customizer; } }
    }
}
