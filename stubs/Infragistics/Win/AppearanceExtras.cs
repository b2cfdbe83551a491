// Stands in for Infragistics.Win's font settings of an appearance, its image alignment and the border style enum.
namespace Infragistics.Win
{
    public enum HAlign { Default, Left, Center, Right }

    public enum UIElementBorderStyle { Default, None, Single }

    public class FontData
    {
        public DefaultableBoolean Bold { get; set; }
    }

    public partial class Appearance
    {
        private readonly FontData _fontData = new FontData();

        public FontData FontData { get { return _fontData; } }

        public HAlign ImageHAlign { get; set; }
    }
}
