/*
 * Lists the mobile encounters for one practice in a tabbed, paged grid, with search, open and
 * delete actions. OnLoadTask builds the control once, wires its events, applies the read and
 * delete permissions, builds the search topics and loads default data. Each filter tab keeps its
 * own SearchCriteria in _criteriaTable: SetFilter stores the outgoing tab's criteria and restores
 * the incoming one before it requeries. SetGridData maps the filter to a status, fetches one page
 * from the encounter broker and rebinds the grid. It also replaces _bindingManager, whose position
 * drives the button states. Opening an encounter switches to the detail task and refreshes on
 * return; deleting asks for confirmation, calls the broker and reruns the search.
 */
using System;
using Infragistics.Win.UltraWinGrid;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Data;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Collections;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    [TaskName("Mobile Encounter Browser")]
    [SoftwareFeatureRestriction(SoftwareFeature.Handheld)]
    public class MobileEncounterBrowserTask : GenericTaskController
    {
        /// <summary>
        /// The placeholders take the encounter ID and the service date as a short date string.
        /// </summary>
        private const string DEFAULT_DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete the mobile encounter ID {0} with Date of Service {1}?";

        /// <summary>
        /// The placeholder takes the Status value read from the row before the delete.
        /// </summary>
        private const string DEFAULT_DELETE_ERROR_MESSAGE = "Sorry, the encounter cannot be removed in its current status of {0}.";

        // Text and data
        private const string _taskTitle = "Find Mobile Encounter";
        /// <summary>
        /// This is the page size: it sets MaxRecords on every new criteria and is the step used by
        /// Grid_Previous.
        /// </summary>
        private const int _pageSize = 20;

        private MobileEncounterBrowserControl _tabbedBrowser;
        private System.Windows.Forms.Button _editButton;
        private System.Windows.Forms.Button _deleteButton;
        private SearchCriteria _currentCriteria = null;
        /// <summary>
        /// This is replaced on each successful SetGridData and stays null until the first load,
        /// which is why UpdateUI checks it for null.
        /// </summary>
        private BindingManagerBase _bindingManager;

        // Security
        private bool _readPermission;
        /// <summary>
        /// Both flags are read once in EnforceSecurity and combined with row availability in
        /// EncounterButtonsEnabled.
        /// </summary>
        private bool _deletePermission;

        // Caller
        private int _practiceId = 0;

        /// <summary>
        /// Maps each MobileEncounterFilter to its saved SearchCriteria, so that switching tabs
        /// keeps each tab's query and page.
        /// </summary>
        private Hashtable _criteriaTable = new Hashtable();
        /// <summary>
        /// The browser starts on the ForReview filter and tab index 1; the defaultTab behavior can
        /// change the tab.
        /// </summary>
        private MobileEncounterFilter _filter = MobileEncounterFilter.ForReview;
        private bool _defaultFindState = true;
        private int _defaultTab = 1;
        private ArrayList _searchTopics;

        // Behaviors persist this value.
        private bool _loadedBehavior = false;

        public override string Title
        {
            get { return _taskTitle; }
        }

        /// <summary>
        /// A write-only switch: each button is enabled only when a row is available and the user
        /// has that button's permission.
        /// </summary>
        private bool EncounterButtonsEnabled
        {
            set
            {
                _editButton.Enabled = (value && _readPermission);
                _deleteButton.Enabled = (value && _deletePermission);
            }
        }

        /// <summary>
        /// Only stores the practice; the UI is built later, in OnLoadTask.
        /// </summary>
        public MobileEncounterBrowserTask(int practiceId)
        {
            _practiceId = practiceId;
        }

        // Read and implement the behaviors
        protected void getBehaviors()
        {
            XmlElement config = getConfiguration();
            // A defaultTab behavior value overrides the tab; Convert.ToInt32 throws
            // FormatException if the text is not numeric.
            string defaultTab = ConfigurationHelper.getBehaviorText(config, "defaultTab");
            if (defaultTab != null)
            {
                _defaultTab = Convert.ToInt32(defaultTab);
            }
        }

        public override void OnLoadTask()
        {
            // Guarded so that the control is built and its events are wired only once per task
            // instance.
            if (!_loadedBehavior)
            {
                getBehaviors();

                _control = _tabbedBrowser = new MobileEncounterBrowserControl();
                _tabbedBrowser.FindControl.BorderStyle = BorderStyle.FixedSingle;
                _tabbedBrowser.FilterModeChanged += new EventHandler(Tabs_FilterModeChanged);

                _tabbedBrowser.Grid.DoubleClick += new EventHandler(Event_EditEncounter);
                _tabbedBrowser.Grid.NextClicked += new EventHandler(Grid_Next);
                _tabbedBrowser.Grid.PreviousClicked += new EventHandler(Grid_Previous);
                _tabbedBrowser.FindControl.FindNowClicked += new EventHandler(Event_Find);
                _tabbedBrowser.FindControl.ShowAllClicked += new EventHandler(Event_ShowAll);

                InitBrowser();
                // This must follow InitBrowser, because it sets Enabled on the buttons that
                // InitBrowser creates.
                EnforceSecurity();

                _searchTopics = new ArrayList();

                // Builds one search topic per enum value, with the enum name as Data; SetFilter
                // later matches saved criteria against that name.
                foreach (MobileEncounterSearchQueryDomain domain in Enum.GetValues(typeof(MobileEncounterSearchQueryDomain)))
                {
                    string searchTitle;

                    switch (domain)
                    {
                        case MobileEncounterSearchQueryDomain.All:
                            searchTitle = "All fields";
                            break;
                        case MobileEncounterSearchQueryDomain.Provider:
                            searchTitle = "Provider";
                            break;
                        case MobileEncounterSearchQueryDomain.ProviderName:
                            searchTitle = "Provider Name";
                            break;
                        case MobileEncounterSearchQueryDomain.ServiceDateRange:
                            searchTitle = "Date";
                            break;
                        case MobileEncounterSearchQueryDomain.PatientName:
                            searchTitle = "Patient";
                            break;
                        case MobileEncounterSearchQueryDomain.PatientSSN:
                            searchTitle = "Patient SSN";
                            break;
                        default:
                            searchTitle = domain.ToString();
                            break;
                    }

                    _searchTopics.Add(new SearchTopic(searchTitle, domain.ToString()));  
                }

                _tabbedBrowser.FindControl.SetSearchTopics((SearchTopic[])_searchTopics.ToArray(typeof(SearchTopic)));
                ToggleFind(_defaultFindState); // Set whether the find box will be visible on opening

                // Selection is single-row only, because opening and deleting act on the binding
                // manager's current row.
                _tabbedBrowser.Grid.MultilineSelectAllowed = false;
                // Default data fills _criteriaTable for every filter before the tab is selected,
                // so any tab change that reaches SetFilter finds an entry.
                FillListWithDefaultData();

                _tabbedBrowser.Tabs.SelectedIndex = _defaultTab;

                _loadedBehavior = true;
            }
        }

        private void InitBrowser()
        {
            _editButton = new System.Windows.Forms.Button();
            _editButton.Text = "Open...";
            _editButton.Click += new EventHandler(Event_EditEncounter);
            _deleteButton = new System.Windows.Forms.Button();
            _deleteButton.Text = "Delete";
            _deleteButton.Click += new EventHandler(Event_DeleteEncounter);
                        
            _tabbedBrowser.AddButton(_editButton);
            _tabbedBrowser.AddButton(_deleteButton);
         }

        private void EnforceSecurity()
        {
            // Permissions come from SystemSettingsController; without read permission the Open
            // button stays disabled even when a row is selected.
            _readPermission = SystemSettingsController.HasPermission(SecurityPermission.Handheld_ReadEncounter);
            _deletePermission = SystemSettingsController.HasPermission(SecurityPermission.Handheld_DeleteEncounter);
            _editButton.Enabled = _readPermission;
            _deleteButton.Enabled = _deletePermission;
        }

        private void Event_TabNext(object sender, EventArgs args)
        {
            _tabbedBrowser.Tabs.TabNext();
        }

        private void Event_TabPrevious(object sender, EventArgs args)
        {
            _tabbedBrowser.Tabs.TabPrevious();
        }

        private void Tabs_FilterModeChanged(object sender, EventArgs e)
        {
            SetFilter(_tabbedBrowser.FilterMode);
        }

        private void Grid_Next(object sender, EventArgs e)
        {
            // EndIndex equals StartRecord plus the rows returned, which is the zero-based start of
            // the next page: showing records 1–20 gives EndIndex 20, so the next page starts at
            // record 20.
            _currentCriteria.StartRecord = _tabbedBrowser.Grid.EndIndex;
            SetGridData();
        }

        private void Grid_Previous(object sender, EventArgs e)
        {
            // StartIndex is one-based, so going back one page subtracts the page size plus one:
            // showing 41–60 gives 41 − 20 − 1 = 20. From the first page the value goes below zero
            // and is clamped to 0.
            int newIndex = _tabbedBrowser.Grid.StartIndex - _pageSize - 1;
            if (newIndex < 0)
            {
                newIndex = 0;
            }
            _currentCriteria.StartRecord = newIndex;
            SetGridData();
        }

        // Open encounter detail for editing
        private void Event_EditEncounter(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            int encounterID = -1;


            // With no current row, or a current row that is not a DataRowView, the method returns
            // without opening anything.
            if (_bindingManager.Position < 0)
            {
                return;
            }
            DataRowView row = _bindingManager.Current as DataRowView;

            if (row == null)
            {
                return;
            }
            encounterID = (int)row["HandheldEncounterID"];

            TaskRequest request = new TaskRequest();
            request.TaskName = "Mobile Encounter Detail";
            // Switches to the detail task with an EDIT command; Detail_Result runs when that task
            // returns.
            request.RequestMode = RequestMode.Switch;            
            request.Parameters = new CommandParameters("EDIT", encounterID);
            //Replace method used when returning with a completed Task.
            request.ResultHandler = new TaskResultHandler(Detail_Result);
            OnSwitchTo(request);
        }

        // Delete and refresh list
        private void Event_DeleteEncounter(object sender, EventArgs e)
        {
            // Without a current row there is nothing to delete.
            if (_bindingManager.Position < 0)
            {
                return;
            }

            int encounterID = 0;
            DateTime serviceDate = DateTime.MinValue;
            string status = "";

            // confirmation
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DataRowView row = _bindingManager.Current as DataRowView;
                // Any failure while reading the row or showing the prompt is caught and ends the
                // delete silently.
                encounterID = int.Parse(row["HandheldEncounterID"].ToString());
                serviceDate = Convert.ToDateTime((row["SERVICEDATE"]).ToString());
                // Appending an empty string turns a null or DBNull status into text for the error
                // message.
                status = row["Status"] + "";

                string sMessage = string.Format(DEFAULT_DELETE_CONFIRM_MESSAGE, encounterID, serviceDate.ToShortDateString());

                // The active form's title serves as the caption; the delete goes ahead only on
                // Yes.
                if (DialogResult.Yes != MessageBox.Show(sMessage, Form.ActiveForm.Text, MessageBoxButtons.YesNo))
                {
                    return;
                }
            }
            catch
            {
                return;
            }

            // actual delete
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();
                UpdateServiceResponse serviceResponse = encounterBroker.DeleteMobileEncounter(encounterID);
                // When the broker reports failure, the user sees the status read from the row and
                // the grid is not refreshed.
                if (!serviceResponse.Success)
                {
                    string sMessage = string.Format(DEFAULT_DELETE_ERROR_MESSAGE, status);
                    ExceptionHandler.HandleValidationError(sMessage);
                    return;
                }

                // Rerunning the search builds fresh criteria from the find box and goes back to
                // the first page, then the tab counts are refreshed.
                Event_Find(sender,e);
                UpdateTabs();
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException(exception);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void Event_ShowAll(object sender, EventArgs e)
        {
            // Clears the find box and resets the criteria of every tab, not just the current one,
            // to blank.
            _tabbedBrowser.FindControl.Clear();
            FillListWithDefaultData();
        }

        private void Event_Find(object sender, EventArgs e)
        {
            // Event_Find replaces the current tab's criteria with a first-page query built from
            // the find box; SetFilter saves it into _criteriaTable on the next tab switch.
            _currentCriteria = new SearchCriteria();
            _currentCriteria.MaxRecords = _pageSize;
            _currentCriteria.StartRecord = 0;
            _currentCriteria.Query = _tabbedBrowser.FindControl.SearchText;
            _currentCriteria.QueryDomain = _tabbedBrowser.FindControl.SearchTopic.Data.ToString();
            SetGridData();
        }

        protected void Event_FindClicked(object sender, EventArgs args)
        {
            ToggleFind(!_tabbedBrowser.FindControl.Visible);
        }

        /// <summary>
        /// Only shows or hides the find box; the current criteria and grid contents are unchanged.
        /// </summary>
        protected virtual void ToggleFind(bool enabled)
        {
            _tabbedBrowser.FindControl.Visible = enabled;
        }

        private void Detail_Result(object sender, ResultEventArgs e)
        {
            // Tab counts are refreshed on every return; the grid is requeried only when the detail
            // task reports success.
            UpdateTabs();
            if (e.ResultObject != null && e.ResultObject.Success)
            {
                SetGridData();
            }
        }

        // Enabling
        private void UpdateUI()
        {
            // Position is −1 when the grid has no current row, which disables both buttons.
            if ((_bindingManager != null) && _bindingManager.Position >= 0)
            {
                EncounterButtonsEnabled = true;
            }
            else
            {
                EncounterButtonsEnabled = false;
            }
        }

        private void Grid_PositionChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        #region SQL and display querying
        // Fill Encounter Grid based on the filter of the tab
        private void SetGridData()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();
                // The filter decides which status is queried; an unknown filter throws, and the
                // catch below reports it with the cursor restored.
                MobileEncounterStatus status = MobileEncounterStatus.ForReview;
                switch (_filter)
                {
                    case MobileEncounterFilter.All:
                        status = MobileEncounterStatus.All;
                        break;
                    case MobileEncounterFilter.ForReview:
                        status = MobileEncounterStatus.ForReview;
                        break;
                    case MobileEncounterFilter.Processed:
                        status = MobileEncounterStatus.Processed;
                        break;
                    default:
                        throw new ApplicationException("Bad mobile encounter filter!");
                }

                QueryServiceResponse serviceResponse = encounterBroker.GetMobileEncounterSummary(_practiceId, status, _currentCriteria);

                // On a failed response the error is reported and the grid keeps its previous data
                // and binding.
                if (!serviceResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(serviceResponse, "", false);
                    return;
                }

                // The indexes shown are one-based: StartRecord 20 with 20 rows returned shows 21
                // to 40 of TotalRecords.
                _tabbedBrowser.Grid.StartIndex = _currentCriteria.StartRecord + 1;
                _tabbedBrowser.Grid.EndIndex = _currentCriteria.StartRecord + serviceResponse.ResponseRecords;
                _tabbedBrowser.Grid.TotalCount = serviceResponse.TotalRecords;
                // Column definitions are loaded by task name from the ColumnDefinitions resource
                // on every query.
                _tabbedBrowser.Grid.Columns = GetColumnData(TaskName);
                _tabbedBrowser.Grid.DataSource = FilterData(serviceResponse.Data);
                _bindingManager = _tabbedBrowser.Grid.BindingContext[_tabbedBrowser.Grid.DataSource];
                // Each query binds to a new DataTable, so a new binding manager is fetched and the
                // position handler is attached to it.
                _bindingManager.PositionChanged += new EventHandler(Grid_PositionChanged);
                UpdateUI();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void UpdateTabs()
        {
            // Refreshes the per-tab counts; an unsuccessful response leaves the current statistics
            // in place, and an exception is shown in a message box.
            try
            {
                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();

                QueryServiceResponse response = encounterBroker.GetMobileEncounterStatistics(_practiceId);

                if (response.Success)
                {
                    _tabbedBrowser.Statistics = new DataView(response.Data.Tables["MOBILEENCOUNTERSTATISTICS"]);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString()); 
            }
        }

        private SearchCriteria CreateBlankSearchCriteria()
        {
            // Blank criteria ask for the first page with an empty query over all fields.
            return new SearchCriteria
            {
                MaxRecords = _pageSize,
                StartRecord = 0,
                Query = "",
                QueryDomain = EncounterSearchQueryDomain.All.ToString()
            };
        }

        private void FillListWithDefaultData()
        {
            // Every filter gets fresh blank criteria, which discards any searches and page
            // positions saved per tab.
            foreach (MobileEncounterFilter filter in Enum.GetValues(typeof(MobileEncounterFilter)))
            {
                _criteriaTable[filter] = CreateBlankSearchCriteria();
            }
            _currentCriteria = (SearchCriteria)_criteriaTable[_filter];

            SetGridData();

            // Warm the statistics cache
            UpdateTabs();
        }

        private void SetFilter(MobileEncounterFilter filter)
        {
            // The outgoing tab's criteria must be saved before _filter changes, otherwise they
            // would be stored under the new tab's key.
            _criteriaTable[_filter] = _currentCriteria;
            _currentCriteria = (SearchCriteria)_criteriaTable[filter];
            _filter = filter;
            _tabbedBrowser.FindControl.SearchText = _currentCriteria.Query;
            SearchTopic searchTopicToFind = new SearchTopic(_currentCriteria.QueryDomain,_currentCriteria.QueryDomain);
            SearchTopic topic = null;
            // Looks up the topic whose Data equals the saved QueryDomain; the loop does not stop
            // early, so the last match wins, and with no match the topic is set to null.
            foreach (SearchTopic itemTopic in _searchTopics)
            {
                if (itemTopic.Data.Equals(searchTopicToFind.Data))
                {
                    topic = itemTopic;
                }
            }
            _tabbedBrowser.FindControl.SearchTopic = topic;
            SetGridData();
        }

        private DataTable FilterData(DataSet data)
        {
            // The two added columns are computed by expression from patient and rendering provider
            // name fields; the response's first table is changed in place.
            DataTable dt = data.Tables[0];
            dt.Columns.Add("PatientName", typeof(String), DataHelper.PrefixedNameExpression("PATIENT"));
            dt.Columns.Add("ProviderName", typeof(String), DataHelper.PrefixedDoctorNameExpression("RENDERINGPROVIDER"));
            return dt;
        }

        private DataSet GetColumnData(string key)
        {
            // The named resource holds XML column definitions, which ReadXml loads into a new
            // DataSet for the grid.
            string xmlColumnData = (string)LoadNamedResource(key, "ColumnDefinitions");
            StringReader stringReader = new StringReader(xmlColumnData);
            DataSet dataSet = new DataSet();
            dataSet.ReadXml(stringReader);
            return dataSet;
        }
        #endregion
    }
}
