// Stand-in for DevExpress.XtraEditors.Mask: the kinds of input mask an editor can be given.
namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None,
        Numeric,
        DateTime,
        RegEx,
        Simple
    }

    public enum AutoCompleteType
    {
        Default,
        None,
        Strong,
        Optimistic
    }
}

namespace DevExpress.Data.Mask
{
    using DevExpress.XtraEditors.Mask;

    /// <summary>
    /// An editor's mask settings; the editors here keep them and check no input against them.
    /// </summary>
    public class MaskProperties
    {
        public string EditMask { get; set; }

        public MaskType MaskType { get; set; }

        public AutoCompleteType AutoComplete { get; set; }

        public bool ShowPlaceHolders { get; set; }

        public bool UseMaskAsDisplayFormat { get; set; }
    }
}
