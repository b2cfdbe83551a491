using System.Windows.Forms;
using DevExpress.XtraLayout;

namespace Norvavo.Superbill.Windows.UI.Controls.DevExWrapper
{
    /// <summary>
    /// The layout control the task screens use: it can give every item the same caption width and
    /// keep its own binding context.
    /// </summary>
    public class LayoutControl : DevExpress.XtraLayout.LayoutControl
    {
        private bool _useLocalBindingContext;

        /// <summary>
        /// True gives the layout its own BindingContext, so its editors keep a position apart from
        /// the form's; false shares the form's again.
        /// </summary>
        public bool UseLocalBindingContext
        {
            get { return _useLocalBindingContext; }
            set
            {
                _useLocalBindingContext = value;
                BindingContext = value ? new BindingContext() : null;
            }
        }

        /// <summary>
        /// Sets the caption width of every item that shows a caption.
        /// </summary>
        public void SetTextLen(int length)
        {
            foreach (BaseLayoutItem item in Items)
            {
                LayoutControlItem controlItem = item as LayoutControlItem;
                if (controlItem != null && controlItem.TextVisible)
                    controlItem.TextSize = new System.Drawing.Size(length, controlItem.TextSize.Height);
            }
        }
    }
}
