// Stand-in for the Infragistics control library (Infragistics.Win.UltraWinMaskedEdit), written from how this project calls it.
namespace Infragistics.Win.UltraWinMaskedEdit
{
    /// <summary>What the text of a masked editor includes besides the entered characters.</summary>
    public enum MaskMode { Raw, IncludeLiterals }
}
