using System.Collections.Generic;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.UI.Controls
{
    /// <summary>
    /// Shows one LegendItem per timeblock legend entry, in the sorted order of LegendItems,
    /// wrapping onto new rows when they do not fit the width.
    /// </summary>
    public class LegendPanel : FlowLayoutPanel
    {
        private SortedDictionary<TimeblockLegendItem, TimeblockLegendItem> _legendItems =
            new SortedDictionary<TimeblockLegendItem, TimeblockLegendItem>();

        public SortedDictionary<TimeblockLegendItem, TimeblockLegendItem> LegendItems
        {
            get { return _legendItems; }
            set { _legendItems = value; }
        }

        /// <summary>
        /// Replaces the shown items with the current LegendItems.
        /// </summary>
        public void DisplayItems()
        {
            SuspendLayout();
            List<Control> old = new List<Control>();
            foreach (Control c in Controls)
                old.Add(c);
            Controls.Clear();
            foreach (Control c in old)
                c.Dispose();

            foreach (TimeblockLegendItem item in _legendItems.Keys)
            {
                LegendItem legendItem = new LegendItem();
                // The width is set first, since Description lays the label out against it.
                legendItem.Width = TextRenderer.MeasureText(item.Name, legendItem.Font).Width + 20;
                legendItem.SwatchColor = item.Color;
                legendItem.Description = item.Name;
                legendItem.TooltipDescription = item.TooltipDescription;
                Controls.Add(legendItem);
            }
            ResumeLayout();
        }
    }
}
