/*
 * Adds a six-tab status strip above an encounter browser and turns the user's tab choice into an
 * EncounterFilter value. Callers subscribe to FilterModeChanged to reload data when the tab
 * changes. They set Statistics to show a count on each tab.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
  public class EncounterBrowserControl : AdvancedBrowserControl
  {
    EncounterFilter _filterMode = EncounterFilter.Drafts;
    internal TabStrip Tabs;
    TabStripPage _allTab;
    TabStripPage _draftTab;
    TabStripPage _reviewTab;
    TabStripPage _approvedTab;
    TabStripPage _rejectedTab;
    TabStripPage _unpayableTab;

    public event EventHandler FilterModeChanged;
    public EncounterFilter FilterMode
    {
      get { return _filterMode; }
    }
    public DataView Statistics
    {
      set
      {
        DataView dv = value;
        // An empty statistics view leaves the tab counts as they were; otherwise only the first
        // row is read.
        if (dv.Table.Rows.Count < 1)
          return;

        DataRowView r = dv[0];

        _allTab.Count = r["TOTALCOUNT"].ToString();
        _draftTab.Count	        = r["INPROGRESSCOUNT"].ToString();
        _reviewTab.Count	= r["SUBMITTEDCOUNT"].ToString();
        _approvedTab.Count      = r["APPROVEDCOUNT"].ToString();
        _rejectedTab.Count	= r["REJECTEDCOUNT"].ToString();
        _unpayableTab.Count	= r["UNPAYABLECOUNT"].ToString();
      }
    }

    public EncounterBrowserControl(string forReviewTabTitle)
    {
      // Tab order matters here: Tabs_SelectionChanged casts the selected index directly to
      // EncounterFilter, so indexes 0 (All) through 5 (Unpayable) must match that enum's values.
      Tabs = new TabStrip();
      _allTab = Tabs.AddTab("All", new Panel());
      _draftTab = Tabs.AddTab("Draft", new Panel());
      _reviewTab = Tabs.AddTab(forReviewTabTitle, new Panel());
      _approvedTab = Tabs.AddTab("Approved", new Panel());
      _rejectedTab = Tabs.AddTab("Rejected", new Panel());
      _unpayableTab = Tabs.AddTab("Unpayable", new Panel());

      Tabs.Location = new Point(10, 5);
      // Placing the strip at x 10 and making it 20 pixels narrower than the control leaves a
      // 10-pixel margin on each side, and the anchors keep those margins when the control is
      // resized.
      Tabs.Width = this.Width - 20;
      Tabs.Height = 31;
      Tabs.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

      this.TabsControl = Tabs;
    }

    public void AttachEvents()
    {
      // Until this is called, tab clicks do not change FilterMode, which stays at Drafts.
      Tabs.SelectionChanged += new EventHandler(Tabs_SelectionChanged);
    }
    void OnFilterModeChanged()
    {
      // Subscribers receive null instead of EventArgs.
      if (FilterModeChanged != null)
        FilterModeChanged(this, null);
    }
    void Tabs_SelectionChanged(object sender, EventArgs e)
    {
      _filterMode = (EncounterFilter)Tabs.SelectedIndex;
      OnFilterModeChanged();
    }
  }
}
