/*
 * Horizontal text alignment for printing. Left is 0, so it is the default value.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.TextPrinting
{
    public enum TextAlignment
    {
        Left,
        Center,
        Right
    }
}
