// Stand-in for DevExpress.LookAndFeel: the skin settings a control or form keeps; Windows Forms
// draws the controls here, so they are only kept.
using System.ComponentModel;

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }

        public bool UseDefaultLookAndFeel { get; set; }

        public bool UseWindowsXPTheme { get; set; }
    }

    public class DefaultLookAndFeel : Component
    {
        private readonly UserLookAndFeel _lookAndFeel = new UserLookAndFeel();

        public DefaultLookAndFeel(IContainer container)
        {
            if (container != null)
                container.Add(this);
        }

        public UserLookAndFeel LookAndFeel
        {
            get { return _lookAndFeel; }
        }
    }
}
