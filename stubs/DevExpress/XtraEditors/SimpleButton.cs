// Stand-in for DevExpress.XtraEditors.SimpleButton: a Button whose Appearance can set its text alignment.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class SimpleButton : Button
    {
        private readonly AppearanceObject _appearance = new AppearanceObject();

        public SimpleButton()
        {
            _appearance.Changed += Appearance_Changed;
        }

        public AppearanceObject Appearance
        {
            get { return _appearance; }
        }

        public bool AutoWidthInLayoutControl { get; set; }

        private void Appearance_Changed(object sender, EventArgs e)
        {
            if (!_appearance.Options.UseTextOptions)
            {
                TextAlign = ContentAlignment.MiddleCenter;
                return;
            }
            switch (_appearance.TextOptions.HAlignment)
            {
                case HorzAlignment.Near:
                    TextAlign = ContentAlignment.MiddleLeft;
                    break;
                // Far text is centred here, while the DevExpress button puts it at the right edge.
                default:
                    TextAlign = ContentAlignment.MiddleCenter;
                    break;
            }
        }
    }
}
