/*
 * Adds a three-tab filter strip to an advanced browser for mobile encounters. Selecting a tab
 * turns the tab's index into the current MobileEncounterFilter and raises FilterModeChanged. The
 * Statistics setter puts per-filter record counts on the tab captions.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    using Crownwood.Magic.Controls;

    using Norvavo.Superbill.Windows.UI.Controls;

    public class MobileEncounterBrowserControl : AdvancedBrowserControl
    {
        #region Data Members

        internal TabStrip Tabs;

        private TabStripPage _allTab;
        private TabStripPage _reviewTab;
        private TabStripPage _processedTab;
        
        /// <summary>
        /// Starts as ForReview, and nothing in this class syncs it with the tab strip's initial
        /// selection.
        /// </summary>
        private MobileEncounterFilter _filterMode = MobileEncounterFilter.ForReview;

        #endregion      // Data Members


        #region Events

        public event EventHandler FilterModeChanged;

        #endregion      // Events


        #region Properties

        public MobileEncounterFilter FilterMode
        {
            get { return _filterMode; }
        }

        /// <summary>
        /// Write-only: it reads the first row's TOTALCOUNT, FORREVIEWCOUNT and PROCESSEDCOUNT
        /// columns. An empty table leaves the current tab counts unchanged.
        /// </summary>
        public DataView Statistics
        {
            set
            {
                DataView statsview = value;
                if(statsview.Table.Rows.Count < 1) return;
                // we're only passing one row always
                DataRowView stats = statsview[0];
                _allTab.Count = stats["TOTALCOUNT"].ToString();
                _reviewTab.Count = stats["FORREVIEWCOUNT"].ToString();
                _processedTab.Count = stats["PROCESSEDCOUNT"].ToString();
            }
        }

        #endregion      // Properties


        #region Constructor

        public MobileEncounterBrowserControl()
        {
            Tabs = new TabStrip();

            _allTab = Tabs.AddTab("All", new Panel());
            _reviewTab = Tabs.AddTab("For Review", new Panel());
            _processedTab = Tabs.AddTab("Processed", new Panel());

            Tabs.Location = new Point(10, 5);
            // The width comes from the control's size at construction. Anchoring to the right then
            // keeps the strip 10 pixels from each side as the control resizes.
            Tabs.Width = Width - 20;
            Tabs.Height = 31;
            Tabs.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            Tabs.SelectionChanged += new EventHandler(Tabs_SelectionChanged);

            // Hands the strip to the base class through its TabsControl property.
            TabsControl = Tabs;
        }
        #endregion      // Constructor


        #region Private Methods

        private void OnFilterModeChanged()
        {
            if (FilterModeChanged != null)
            {
                // Handlers receive null rather than EventArgs.Empty.
                FilterModeChanged(this, null);
            }
        }

        private void Tabs_SelectionChanged(object sender, EventArgs e)
        {
            // The tab index becomes the enum value directly, so the tab order (All, For Review,
            // Processed) must match MobileEncounterFilter's numbering.
            _filterMode = (MobileEncounterFilter)Tabs.SelectedIndex;
            OnFilterModeChanged();
        }
        #endregion      // Private Methods
    }
}
