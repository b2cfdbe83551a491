/*
 * Lets the user pick one encounter, or several when multi-select is on, from the inherited
 * encounter browser, and returns the choice to the calling task as a result. The constructor reads
 * the parameters: a required practice ID, plus optional search criteria and a multi-select flag.
 * OnLoadTask builds the browser control once, wires the grid and find events, and builds the
 * search topics, dropping any whose feature is off. It then fills the grid from the supplied
 * criteria or from default data. OK or a double click runs SelectEncounter, which stores the
 * result and closes the task. OnUnload always reports a result, and reports a failed one when
 * nothing was chosen.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Crownwood.Magic.Controls;
using System.Windows.Forms;
using System.Data;

using Leadtools;
using Leadtools.WinForms;
using Leadtools.Twain;
using Leadtools.Codecs;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    /// <summary>
    /// Adds only an OK and a Cancel button to the browser and leaves UpdateButtons empty, so the
    /// grid serves purely for selection.
    /// </summary>
    [TaskName("Encounter Selector")]
    public class EncounterSelectorTask : EncounterBrowserTaskController
    {
        /// <summary>
        /// Parameter to set practice ID
        /// </summary>
        public const string ParamPracticeID = "PracticeID";

        /// <summary>
        /// Parameter lists search criteria key for filtering.
        /// </summary>
        public const string ParamSearchCriteria = "SearchCriteria";

        /// <summary>
        /// Parameter lists multiSelect bool key for filtering.
        /// </summary>
        public const string ParamMultiSelect         = "MultiSelect";



        /// <summary>
        /// Used both by SetTitle in the constructor and by the Title property, so the two always
        /// show the same text.
        /// </summary>
        private const string TASK_TITLE = "Select Encounter";

        private System.Windows.Forms.Button _OKButton;
        private System.Windows.Forms.Button _cancelButton;
        /// <summary>
        /// Stays null until SelectEncounter succeeds; OnUnload replaces a null value with a failed
        /// result of the type that matches the selection mode.
        /// </summary>
        private ResultObject _result = null;

        // On loading, the user can specify this task finds all encounters that
        // match an existing Search Criteria found in the Business Intelligence area
        private bool _useSuppliedSearchCriteria = false;

        /// <summary>
        /// User can optionally have multiselect selector.
        /// </summary>
        private bool _multiSelect = false;

        /// <summary>
        /// Used to look up the practice in
        /// EncountersArea.EligibilityTrackingFeatureEnabledPractices when the search topics are
        /// built.
        /// </summary>
        private int _practiceId = -1;

        /// <summary>
        /// The practice ID value must be a boxed int, because it is unboxed both for the base
        /// constructor and for _practiceId.
        /// </summary>
        public EncounterSelectorTask(GeneralParameters param)
            : base((int)param[ParamPracticeID])
        {
            SetTitle(TASK_TITLE);

            // The selector opens on the first tab with the All filter.
            _defaultTab = 0;
            _filter = EncounterFilter.All;

            _practiceId = (int)param[ParamPracticeID];

            _OKButton = new System.Windows.Forms.Button();
            _OKButton.Text = "OK";
            _OKButton.Click += new System.EventHandler(OKButton_Click);

            _cancelButton = new System.Windows.Forms.Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new System.EventHandler(CancelButton_Click);

            // In this case, we may override the default search criteria
            if (param.ContainsKey(ParamSearchCriteria))
            {
                _useSuppliedSearchCriteria = true;
                // A supplied criteria object replaces the current one, and the flag makes
                // OnLoadTask call FillListWithCurrentSearchResults instead of
                // FillListWithDefaultData.
                _currentCriteria = param[ParamSearchCriteria] as SearchCriteria;
            }
            if (param.ContainsKey(ParamMultiSelect))
            {
                // The unboxing cast requires the supplied value to be a bool.
                _multiSelect = (bool)param[ParamMultiSelect];
            }
        }

        #region Base Class Overrides

        /// <summary>
        /// Called from OnLoadTask after the browser control exists, because it adds buttons to
        /// _tabbedBrowser.
        /// </summary>
        override protected void InitBrowser()
        {
            _tabbedBrowser.AddButton(_OKButton);
            _tabbedBrowser.AddButton(_cancelButton);
        }

        override protected void UpdateButtons()
        {
            // This intentionally left blank; implies no buttons
        }

        /// <summary>
        /// The _loadedBehavior guard builds the control and wires its events only on the first
        /// load; later calls do nothing.
        /// </summary>
        override public void OnLoadTask()
        {
            if (!_loadedBehavior)
            {
                getBehaviors();

                // The same control instance is stored as the task's displayed control and as the
                // browser used by every handler below.
                _control = _tabbedBrowser = new EncounterBrowserControl(_forReviewTabTitle);

                _tabbedBrowser.FindControl.BorderStyle = BorderStyle.FixedSingle;
                _tabbedBrowser.FilterModeChanged += new EventHandler(Tabs_FilterModeChanged);

                _tabbedBrowser.Grid.DoubleClick += new EventHandler(EncounterGrid_DoubleClick);
                _tabbedBrowser.Grid.NextClicked += new EventHandler(Grid_Next);
                _tabbedBrowser.Grid.PreviousClicked += new EventHandler(Grid_Previous);
                _tabbedBrowser.FindControl.FindNowClicked += new EventHandler(Event_Find);
                _tabbedBrowser.FindControl.ShowAllClicked += new EventHandler(Event_ShowAll);

                //Default search column
                _tabbedBrowser.Grid.SortedColumn = "ServiceDate";
                // The grid starts sorted by service date, newest first; Grid_AfterSortChanged
                // requeries whenever the user changes the sort.
                _tabbedBrowser.Grid.SortOrder = "DESC";

                _tabbedBrowser.Grid.AfterSortChanged += new EventHandler(Grid_AfterSortChanged);

                //Event to update UI 
                _tabbedBrowser.Grid.SelectedRowsChanged += new EventHandler<DataEventArgs<global::Infragistics.Win.UltraWinGrid.SelectedRowsCollection>>(Grid_SelectedRowsChanged);
                _tabbedBrowser.Grid.KeyDown += new KeyEventHandler(Grid_KeyDown);

                InitBrowser();

                _searchTopics = new ArrayList();

                // Builds one search topic per enum value; its Data is the enum name, which the
                // removal loops below and the find control match on.
                foreach (EncounterSearchQueryDomain domain in Enum.GetValues(typeof(EncounterSearchQueryDomain)))
                {
                    string searchTitle;

                    switch (domain)
                    {
                        case EncounterSearchQueryDomain.All:
                            searchTitle = "All fields";
                            break;
                        case EncounterSearchQueryDomain.Provider:
                            searchTitle = "Provider";
                            break;
                        case EncounterSearchQueryDomain.ProviderName:
                            searchTitle = "Provider Name";
                            break;
                        case EncounterSearchQueryDomain.ServiceDateRange:
                            searchTitle = "Date";
                            break;
                        case EncounterSearchQueryDomain.PatientName:
                            searchTitle = "Patient Name";
                            break;
                        case EncounterSearchQueryDomain.InsuranceNames:
                            // This topic takes its display title from the enum member's
                            // Description attribute rather than from a literal.
                            searchTitle = EncounterSearchQueryDomain.InsuranceNames.GetAttribute<System.ComponentModel.DescriptionAttribute>().Description;
                            break;
                        case EncounterSearchQueryDomain.PatientID:
                            searchTitle = "Patient ID";
                            break;
                        case EncounterSearchQueryDomain.PatientSSN:
                            searchTitle = "Patient SSN";
                            break;
                        case EncounterSearchQueryDomain.EligibilityTrackingStatus:
                            searchTitle = EncounterSearchQueryDomain.EligibilityTrackingStatus.GetAttribute<System.ComponentModel.DescriptionAttribute>().Description;
                            break;
                        
                        default:
                            // A value without its own case shows its enum name as the title.
                            searchTitle = domain.ToString();
                            break;
                    }

                    _searchTopics.Add(new SearchTopic(searchTitle, domain.ToString()));  
                }

                // If the Eligibility Tracking or Primary Insurance Feature is off, then remove
                // it from the search box.
                if (EncountersArea.EligibilityTrackingFeatureEnabledPractices[_practiceId] == false)
                {
                    SearchTopic removeTopic = null;
                    // Find the "Eligilbility Tracking Status" item
                    foreach (SearchTopic searchTopic in _searchTopics)
                    {
                        if (searchTopic.Data == EncounterSearchQueryDomain.EligibilityTrackingStatus.ToString())
                        {
                            removeTopic = searchTopic;
                            break;
                        }
                    }

                    if (removeTopic != null)
                    {
                        _searchTopics.Remove(removeTopic);
                    }
                }

                // The insurance-names topic is removed in the same way when its feature flag is
                // off.
                if (EncountersArea.PrimaryInsuranceInFindEncountersFeatureEnabled == false)
                {
                    SearchTopic removeTopic = null;
                    // Find the insurance names item
                    foreach (SearchTopic searchTopic in _searchTopics)
                    {
                        if (searchTopic.Data == EncounterSearchQueryDomain.InsuranceNames.ToString())
                        {
                            removeTopic = searchTopic;
                            break;
                        }
                    }

                    if (removeTopic != null)
                    {
                        _searchTopics.Remove(removeTopic);
                    }
                }

                // ArrayList.ToArray with a type produces the typed SearchTopic array that
                // SetSearchTopics takes.
                _tabbedBrowser.FindControl.SetSearchTopics((SearchTopic[])_searchTopics.ToArray(typeof(SearchTopic)));
                ToggleFind(_defaultFindState); // Set whether the find box will be visible on opening

                // Multi-line selection follows the MultiSelect parameter, which also decides which
                // result type SelectEncounter and OnUnload build.
                _tabbedBrowser.Grid.MultilineSelectAllowed = _multiSelect;

                if (_useSuppliedSearchCriteria == true)
                {
                    FillListWithCurrentSearchResults();
                }
                else
                {
                    FillListWithDefaultData();
                }

                _tabbedBrowser.Tabs.SelectedIndex = _defaultTab;
                _tabbedBrowser.AttachEvents();
                // The flag is set only after every step has run, so that later calls skip the
                // whole setup.
                _loadedBehavior = true;
            }
        }

        /// <summary>
        /// Refreshes the browser after the grid sort changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_AfterSortChanged(object sender, EventArgs e)
        {
            RefreshBrowser();
        }

        /// <summary>
        /// Called when the task is being unloaded.  
        /// Sends the selected Encounter GUID to the parent task as a result.
        /// </summary>
        override protected void OnUnload()
        {
            // When the task closes without a selection, for example through Cancel, the caller
            // still gets a result with Success false and a null payload.
            if (_result == null)
            {
                if (_multiSelect)
                {
                     _result = new GenericResultObject<IList<Guid>>(false,null);
                }
                else
                {
                    _result = new DataRowViewResultObject(false, null);
                }
            }
            OnResult(_result);

            base.OnUnload();
        }

        public override string Title
        {
            get
            {
                return TASK_TITLE;
            }
        }

        override protected void UpdateUI()
        {
            // OK is enabled only when there is a current row; an empty grid gives Position -1 and
            // disables it.
            _OKButton.Enabled = (_bindingManager != null) && !(_bindingManager.Position < 0);
        }

        #endregion

        /// <summary>
        /// Passes back the encounter ID of the currently selected row in the grid, as a result
        /// object from the task.
        /// </summary>
        /// <returns></returns>
        private bool SelectEncounter()
        {
            // Without a current row, this returns false and leaves _result untouched, so the task
            // stays open.
            if (_bindingManager.Position < 0)
            {
                return false;
            }

            DataRowView dataRow = _bindingManager.Current as DataRowView;
            if (dataRow != null)
            {
                if (_multiSelect)
                {
                    // In multi-select mode a current row is still required, but the result holds
                    // the GUIDs of all selected rows rather than that row.
                    _result = new GenericResultObject<IList<Guid>>(GetSelectedEncounterGuids());
                }
                else
                {
                    _result = new DataRowViewResultObject(true, dataRow);
                }
                return true;
            }

            return false;
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            if (SelectEncounter())
            {
                Close();
            }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Cancel closes without setting _result, so OnUnload reports a failed result.
            Close();
        }

        /// <summary>
        /// Select the currently active row as if the OK button were clicked, when the user
        /// double clicks on a row in the grid.
        /// </summary>
        private void EncounterGrid_DoubleClick(object sender, EventArgs e)
        {
            // A double click follows the same path as OK and closes only when a row was selected.
            if (SelectEncounter())
            {
                Close();
            }

        }
    }
}
