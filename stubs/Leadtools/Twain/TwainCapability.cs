// Stands in for Leadtools.Twain's capability types: a TWAIN capability (its container, single value, list
// or range) and the capability, value, container and item enums, numbered as the TWAIN specification numbers them.
using System.Collections.Generic;

namespace Leadtools.Twain
{
    public enum TwainGetCapabilityMode { GetCurrent, GetDefault, GetValues, QuerySupport }

    public enum TwainSetCapabilityMode { Set }

    /// <summary>
    /// One and OneValue are the same single-value container.
    /// </summary>
    public enum TwainContainerType { OneValue = 5, One = 5, Enumeration = 4, Range = 6 }

    public enum TwainItemType { Bool = 6, UInt16 = 4 }

    public enum TwainCapabilityType
    {
        FeederEnabled = 0x1002,
        UIControllable = 0x100E,
        CAP_DEVICEONLINE = 0x100F,
        Duplex = 0x1012,
        CAP_DUPLEX = 0x1012,
        DuplexEnabled = 0x1013,
        ImagePixelType = 0x0101,
        ICAP_PIXELTYPE = 0x0101,
        ImageBrightness = 0x1101,
        ICAP_BRIGHTNESS = 0x1101,
        ImageContrast = 0x1103,
        ICAP_CONTRAST = 0x1103,
        ImageXResolution = 0x1118,
        ICAP_XRESOLUTION = 0x1118,
        ImageSupportedSizes = 0x1122,
        ICAP_SUPPORTEDSIZES = 0x1122
    }

    /// <summary>
    /// Pixel types, paper sizes and the duplex off value share the numbers TWAIN gives each list.
    /// </summary>
    public enum TwainCapabilityValue
    {
        Disabled = 0,
        BlackAndWhite = 0,
        PixelTypeBW = 0,
        Gray = 1,
        PixelTypeGray = 1,
        Rgb = 2,
        PixelTypeRGB = 2,
        Palette = 3,
        A4 = 1,
        UsLetter = 3,
        UsLegal = 4,
        A5 = 5,
        A6 = 13
    }

    public class TwainCapabilityInformation
    {
        public TwainContainerType ContainerType { get; set; }
        public TwainCapabilityType Type { get; set; }
    }

    public class TwainOneValueCapability
    {
        public TwainItemType ItemType { get; set; }
        public object Value { get; set; }
    }

    public class TwainEnumerationCapability
    {
        private readonly List<object> _values = new List<object>();

        public int Count { get { return _values.Count; } }

        public object GetValue(int index) { return _values[index]; }
    }

    public class TwainRangeCapability
    {
        public object MinimumValue { get; set; }
        public object MaximumValue { get; set; }
    }

    public class TwainCapability
    {
        public TwainCapability()
        {
            Information = new TwainCapabilityInformation();
            OneValue = new TwainOneValueCapability();
            Enumeration = new TwainEnumerationCapability();
            Range = new TwainRangeCapability();
        }

        public TwainCapabilityInformation Information { get; private set; }
        public TwainOneValueCapability OneValue { get; private set; }
        public TwainEnumerationCapability Enumeration { get; private set; }
        public TwainRangeCapability Range { get; private set; }
    }
}
