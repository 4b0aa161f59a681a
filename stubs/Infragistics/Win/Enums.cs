// Stand-in for the Infragistics control library (Infragistics.Win enums), written from how this project calls it.
namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }

    public enum HAlign { Default, Left, Center, Right }

    public enum VAlign { Default, Top, Middle, Bottom }

    public enum EmbeddableElementDisplayStyle { Default, Standard, Office2007 }

    public enum UIElementButtonStyle { Default, WindowsVista, Office2007RibbonButton }

    public enum GradientStyle { None, Vertical, Horizontal }

    public enum GradientAlignment { Default, Element }

    public enum UIElementBorderStyle { Default, None, Solid, Dotted }

    public enum ToolTipImage { Default, None, Info }

    public enum ButtonDisplayStyle { Always, OnMouseEnter, Never }

    public enum TextTrimming { Default, None, EllipsisCharacter }

    public enum HeaderStyle { Default, Standard }

    public enum Alpha { Default, Opaque, Transparent }

    public enum Office2007ColorScheme { Blue, Black, Silver }

    /// <summary>Program-wide colour scheme of the Office 2007 look; kept, not drawn.</summary>
    public static class Office2007ColorTable
    {
        public static Office2007ColorScheme ColorScheme { get; set; }
    }

    /// <summary>A sub-object that is looked up by key (grid columns, ...).</summary>
    public interface IKeyedSubObject
    {
        string Key { get; }
    }
}
