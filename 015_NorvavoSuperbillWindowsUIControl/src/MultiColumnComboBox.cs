/*
 * Draws each item of a drop-down list as columns read from an XML setup. Setting ColumnSetup reads
 * every column element into a field and width pair, widens the drop-down to fit their total and
 * repaints. OnDrawItem then draws each item's field values side by side, or the item's ordinary
 * text when no columns were read.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// A drop-down list whose items show several columns side by side. ColumnSetup holds one
    /// column element per column: field (the item's member) and width in pixels (the rest of the
    /// box when missing). Without a setup the items show their DisplayMember as usual.
    /// </summary>
    public class MultiColumnComboBox : ComboBox
    {
        /// <summary>
        /// Each pair holds a column's field name and its width; a width of 0 means the attribute
        /// was missing or not a number.
        /// </summary>
        private readonly List<KeyValuePair<string, int>> _columns = new List<KeyValuePair<string, int>>();
        private XmlDocument _columnSetup;

        public MultiColumnComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public XmlDocument ColumnSetup
        {
            get { return _columnSetup; }
            set
            {
                _columnSetup = value;
                _columns.Clear();
                int total = 0;
                if (value != null)
                {
                    foreach (XmlNode node in value.SelectNodes("//column"))
                    {
                        XmlElement element = node as XmlElement;
                        if (element == null || element.GetAttribute("field").Length == 0)
                            continue;
                        int width;
                        // TryParse leaves width at 0 when it fails, so that column takes the rest
                        // of the row and adds nothing to total.
                        int.TryParse(element.GetAttribute("width"), out width);
                        _columns.Add(new KeyValuePair<string, int>(element.GetAttribute("field"), width));
                        total += width;
                    }
                }
                // The drop-down is never narrower than the box itself; for example, columns of 120
                // and 200 on a 150-wide box give 320 plus the scroll bar width.
                DropDownWidth = System.Math.Max(Width, total + SystemInformation.VerticalScrollBarWidth);
                Invalidate();
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            // Index is -1 when there is no item to draw, so only the background and focus
            // rectangle are painted.
            if (e.Index >= 0)
            {
                object item = Items[e.Index];
                Color color = (e.State & DrawItemState.Selected) != 0 ? SystemColors.HighlightText : ForeColor;
                if (_columns.Count == 0)
                {
                    TextRenderer.DrawText(e.Graphics, GetItemText(item), Font, e.Bounds, color, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
                }
                else
                {
                    int left = e.Bounds.Left;
                    foreach (KeyValuePair<string, int> column in _columns)
                    {
                        // A zero width reaches from the current left edge to the item's right
                        // edge.
                        int width = column.Value > 0 ? column.Value : e.Bounds.Right - left;
                        Rectangle bounds = new Rectangle(left, e.Bounds.Top, width, e.Bounds.Height);
                        // FilterItemOnProperty reads the named member of the item, and
                        // Convert.ToString turns a null value into an empty string.
                        string text = System.Convert.ToString(FilterItemOnProperty(item, column.Key));
                        TextRenderer.DrawText(e.Graphics, text, Font, bounds, color, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                        left += width;
                    }
                }
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
