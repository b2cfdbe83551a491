/*
 * Drives an encounter list for one practice: tabs pick an encounter status, a find control builds
 * a paged search, and a grid shows twenty results at a time from the encounter broker. OnLoadTask
 * reads configuration, builds the browser control, buttons and actions menu, and loads the default
 * data; the handlers depend on the _tabbedBrowser, _bindingManager and _currentCriteria it sets
 * up. Each tab keeps its own SearchCriteria in _criteriaTable, swapped by SetFilter. SetGridData
 * maps the current filter to a status, runs the query and rebinds the grid. Single-row commands
 * open the detail task or call the broker directly, while multi-row commands and the Actions menu
 * go through RunBatchUpdate, with the selection, permission flags and filter deciding what is
 * enabled.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Xml;
using System.Data;
using System.Drawing;
using System.IO;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using System.Collections.Generic;
using Norvavo.Superbill.Windows.Tasks.Controllers;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    /// <summary>
    /// Attributes tie the task to the EHR software feature, its task name and help topic; the class
    /// assigns the browser it creates to the inherited _control.
    /// </summary>
    [SoftwareFeatureRestriction(SoftwareFeature.EHR)]
	[TaskName("Encounter Browser")]
	[HelpTopicId("196")]
	public class EncounterBrowserTaskController : GenericTaskController
	{
		/// <summary>
		/// Single-row prompts format the encounter ID into {0}; the two MANY variants below take
		/// the count of selected rows instead.
		/// </summary>
		private const string DEFAULT_DELETE_CONFIRM_MESSAGE = "Are you sure you want to delete the encounter ID {0}?";
		private const string DEFAULT_CLONE_CONFIRM_MESSAGE = "Are you sure you want to copy the encounter ID {0}?";
        private const string DEFAULT_DELETE_MANY_CONFIRM_MESSAGE = "Are you sure you want to delete all {0} encounters currently selected?";
        private const string DEFAULT_CLONE_MANY_CONFIRM_MESSAGE = "Are you sure you want to copy all {0} encounters currently selected?";

		/// <summary>
		/// Whether the find panel shows on load; the showFindByDefault parameter overrides it, and
		/// only the exact text "true" yields true.
		/// </summary>
		protected bool _defaultFindState = true;
        protected string _taskTitle = "Find Encounter";
        protected string _forReviewTabTitle = "Review";

		/// <summary>
		/// Tab index shown on load; the same number is cast to EncounterFilter, so tab order has to
		/// match the enum's values.
		/// </summary>
		protected int _defaultTab = (int) EncounterFilter.ForReview;
		
        /// <summary>
        /// Rows per page; used as MaxRecords in every SearchCriteria and as the step back in
        /// Grid_Previous.
        /// </summary>
        protected const int _pageSize = 20;

        protected EncounterBrowserControl _tabbedBrowser;
        /// <summary>
        /// Search of the visible tab; paging changes only its StartRecord, and SetFilter stores it
        /// back into _criteriaTable when the tab changes.
        /// </summary>
        protected SearchCriteria _currentCriteria;

        /// <summary>
        /// Binding manager of the grid's current data source, replaced after each successful
        /// SetGridData; its Position gates the single-row commands.
        /// </summary>
        protected BindingManagerBase _bindingManager;

        /// <summary>
        /// Set at the end of OnLoadTask so later calls return at once and nothing is built or
        /// subscribed twice.
        /// </summary>
        protected bool _loadedBehavior;
        protected ArrayList _searchTopics;

        /// <summary>
        /// Maps each EncounterFilter to the SearchCriteria last used on that tab.
        /// </summary>
        private Hashtable _criteriaTable = new Hashtable();
        /// <summary>
        /// Filters whose encounters open read-only and cannot be deleted; used as a set with key
        /// and value equal, and only ForReview is ever added.
        /// </summary>
        private Hashtable _readOnlyFilters = new Hashtable();

        protected EncounterFilter _filter = EncounterFilter.ForReview;
        /// <summary>
        /// Status sent to the broker; recomputed from _filter on every SetGridData call.
        /// </summary>
        private EncounterStatus _status = EncounterStatus.Submitted;

        private Button _newButton;
        private Button _editButton;
        private Button _deleteButton;
        private Button _cloneButton;
        private ShortcutButton _actionsButton;
        private Separator _separator;
        
        /// <summary>
        /// Permission flags filled by EnforceSecurity and read by the button and menu updates.
        /// </summary>
        private bool _deletePermission;
        private bool _readEditPermission;
        private bool _approvePermission;
        private bool _rejectPermission;
        private bool _submitPermission;
        private bool _saveAsDraftPermission;
        private bool _unapprovePermission;

        private int _practiceId;
        /// <summary>
        /// These labels are both the menu item texts and the keys RunBatchUpdate switches on, so
        /// changing one changes both.
        /// </summary>
        private const string SAVE_AS_DRAFT_ACTION_LABEL = "Save as Draft";
        private const string SAVE_AS_REVIEW_ACTION_LABEL = "Save as Review";
        private const string APPROVE_ACTION_LABEL = "Approve";
        private const string REJECT_ACTION_LABEL = "Reject";
        private const string DELETE_ACTION_LABEL = "Delete";
        private const string CLONE_ACTION_LABEL = "Clone";

        /// <summary>
        /// Rows selected in the grid, replaced on each SelectedRowsChanged event; empty until the
        /// first selection.
        /// </summary>
        private SelectedRowsCollection _selectedRows;
        private ContextMenuStrip _actionsContextMenu;
        /// <summary>
        /// Actions menu items keyed by label, so UpdateActionsContextMenu can enable or disable
        /// each by name.
        /// </summary>
        private Dictionary<string,ToolStripItem> _actionsToolStripItems;

        /// <summary>
        /// One bit per EncounterStatus value, indexed by status ID; set for every status present in
        /// the current selection.
        /// </summary>
        private BitArray _selectedEncountersStatus;
        private GeneralParameters _generalParameters;

		/// <summary>
		/// Returns the title, which the taskTitle configuration parameter can override.
		/// </summary>
		public override string Title
		{
			get 
			{
				return _taskTitle;
			}
		}
        /// <summary>
        /// Write-only switch used by UpdateUI: Open also needs read/edit permission, and Delete
        /// also needs delete permission and a current filter that is not in _readOnlyFilters.
        /// </summary>
        private bool EncounterButtonsEnabled
        {
            set
            {
                _editButton.Enabled = value && _readEditPermission;
                _deleteButton.Enabled = value && _deletePermission && !_readOnlyFilters.ContainsKey( _filter );
            }
        }

        /// <summary>
        /// A negative defaultTab, the default, keeps the ForReview tab; getBehaviors can still
        /// replace the tab from configuration when the task loads.
        /// </summary>
        public EncounterBrowserTaskController(int practiceId, int defaultTab = -1, GeneralParameters generalParameters = null)
		{
			_practiceId = practiceId;
            _selectedRows = new SelectedRowsCollection();
            // BitArray.Set throws ArgumentOutOfRangeException for an index at or above this
            // length, so every EncounterStatusID in the grid must be below the number of
            // EncounterStatus values.
            _selectedEncountersStatus = new BitArray(Enum.GetValues(typeof(EncounterStatus)).Length);
            _defaultTab = defaultTab < 0 ? _defaultTab : defaultTab;
            _filter = (EncounterFilter)_defaultTab;
			_generalParameters = generalParameters;
		}

		/// <summary>
		/// Reads the task configuration; a parameter that is missing (null) leaves the field's
		/// default. It runs before the browser control is created because the review tab title goes
		/// into that control's constructor.
		/// </summary>
		protected void getBehaviors()
		{
			XmlElement config = getConfiguration();
			string taskTitle	 = ConfigurationHelper.getParameterText( config, "taskTitle" );
			string forReviewTabTitle = ConfigurationHelper.getParameterText( config, "forReviewTabTitle" );
			string defaultTab	 = ConfigurationHelper.getParameterText( config, "defaultTab" );
			string defaultMode	 = ConfigurationHelper.getParameterText( config, "showFindByDefault" );
            string submittedIsReadOnly = ConfigurationHelper.getBehaviorText( config, "submittedIsReadOnly" );

            if ( taskTitle != null )
			{
				_taskTitle = taskTitle;
			}
            if ( forReviewTabTitle != null )
            {
                _forReviewTabTitle = forReviewTabTitle;
            }
            if ( defaultTab != null )
			{
				// Convert.ToInt32 throws FormatException on non-numeric text; the number sets both
				// the starting tab and the starting filter.
				_defaultTab = Convert.ToInt32( defaultTab );
                _filter = (EncounterFilter)_defaultTab;
			}
			if ( defaultMode != null )
			{
				_defaultFindState = "true".Equals( defaultMode );
			}

            // Hashtable.Add throws on a duplicate key; the _loadedBehavior guard in OnLoadTask
            // keeps this method to one run per controller.
            if ( submittedIsReadOnly != null && "true".Equals( submittedIsReadOnly ) )
            {
                _readOnlyFilters.Add( EncounterFilter.ForReview, EncounterFilter.ForReview );
            }
		}

		/// <summary>
		/// Builds and fills the browser once. InitBrowser needs _tabbedBrowser and _control, the
		/// search topics must exist before FillListWithDefaultData because
		/// CreateBlankSearchCriteria looks through them, and UpdateButtons runs last so the buttons
		/// reflect the loaded state.
		/// </summary>
		public override void OnLoadTask()
		{
            if ( _loadedBehavior )
            {
                return;
            }

			getBehaviors();

            // _control is assigned here because SetupActionsContextMenu, reached through
            // InitBrowser, attaches the actions menu to it.
            _control = _tabbedBrowser = new EncounterBrowserControl( _forReviewTabTitle );

			_tabbedBrowser.FindControl.BorderStyle = BorderStyle.FixedSingle;


			_tabbedBrowser.FilterModeChanged += new EventHandler( Tabs_FilterModeChanged );
            // Double-click opens the current row; EnforceSecurity detaches this handler again when
            // the user lacks read/edit permission.
            _tabbedBrowser.Grid.DoubleClick += new EventHandler( Event_EditEncounter );


			_tabbedBrowser.Grid.NextClicked += new System.EventHandler( Grid_Next );
			_tabbedBrowser.Grid.PreviousClicked += new System.EventHandler( Grid_Previous );

            _tabbedBrowser.FindControl.FindNowClicked += new System.EventHandler( Event_Find );
			_tabbedBrowser.FindControl.ShowAllClicked += new System.EventHandler( Event_ShowAll );
			_tabbedBrowser.Grid.KeyDown += new KeyEventHandler( Grid_KeyDown );
			// Initial sort is newest service date first; SetGridData passes both values to the
			// broker.
			_tabbedBrowser.Grid.SortedColumn = "ServiceDate";
			_tabbedBrowser.Grid.SortOrder = "DESC";
            _tabbedBrowser.Grid.AfterSortChanged +=new EventHandler(Grid_AfterSortChanged);
            _tabbedBrowser.Grid.SelectedRowsChanged += new EventHandler<DataEventArgs<SelectedRowsCollection>>( Grid_SelectedRowsChanged );

			InitBrowser();


			_searchTopics = new ArrayList();
			string temp;
			// Builds one topic per EncounterSearchQueryDomain value: a display label plus the enum
			// name as Data, which later becomes SearchCriteria.QueryDomain. Values without a case
			// use their enum name as the label.
			foreach ( EncounterSearchQueryDomain page in Enum.GetValues( typeof(EncounterSearchQueryDomain) ) )
			{
				EncounterSearchQueryDomain type = page;
				switch( type )
				{
					case EncounterSearchQueryDomain.All :
						temp = "All fields";
						break;
					case EncounterSearchQueryDomain.ProviderName:
						temp = "Provider";
						break;
					case EncounterSearchQueryDomain.ServiceDate:
						temp = "Date";
						break;
					case EncounterSearchQueryDomain.EncounterID:
						temp = "Encounter ID";
						break;
					case EncounterSearchQueryDomain.PatientName:
						temp = "Patient Name";
						break;
                    case EncounterSearchQueryDomain.PrimaryInsurance:
                        temp = "Primary Insurance";
                        break;
                    case EncounterSearchQueryDomain.PatientAccountNo:
                        temp = "Patient ID";
                        break;
                    case EncounterSearchQueryDomain.PatientSSN:
                        temp = "Patient SSN";
                        break;
				    case EncounterSearchQueryDomain.BatchID:
				        temp = "Batch ID";
				        break;
                    case EncounterSearchQueryDomain.IssueType:
                        temp = "Issue Type";
                        break;
					default:
						temp = type.ToString();
						break;
				}
                _searchTopics.Add( new SearchTopic( temp, type.ToString() ) );
			}

            // When eligibility tracking is off for this practice, the loop searches for the Issue
            // Type topic and removes it if one is found; the block after does the same for Primary
            // Insurance.
            if ( !EncountersArea.EligibilityTrackingFeatureEnabledPractices[_practiceId] )
            {
                SearchTopic searchTopicIssueType = null;
                foreach ( SearchTopic searchTopic in _searchTopics )
                {
                    if ( System.Object.ReferenceEquals( searchTopic.Data, EncounterSearchQueryDomain.IssueType.ToString() ) )
                    {
                        searchTopicIssueType = searchTopic;
                        break;
                    }
                }
                if ( searchTopicIssueType != null )
                {
                    _searchTopics.Remove( searchTopicIssueType );
                }
            }

            if (!EncountersArea.PrimaryInsuranceInFindEncountersFeatureEnabled)
            {
                SearchTopic searchTopicPrimaryInsurance = null;
                foreach (SearchTopic searchTopic in _searchTopics)
                {
                    if (System.Object.ReferenceEquals(searchTopic.Data, EncounterSearchQueryDomain.PrimaryInsurance.ToString()))
                    {
                        searchTopicPrimaryInsurance = searchTopic;
                        break;
                    }
                }
                if (searchTopicPrimaryInsurance != null)
                {
                    _searchTopics.Remove(searchTopicPrimaryInsurance);
                }
            }

			// The find control receives the remaining topics as a typed array.
			_tabbedBrowser.FindControl.SetSearchTopics( (SearchTopic[]) _searchTopics.ToArray( typeof( SearchTopic ) ) );

			ToggleFind( _defaultFindState );
			
            _tabbedBrowser.Grid.MultilineSelectAllowed = true;

			// Loads the first page of the default tab's criteria and the tab counts before the tab
			// index is set below.
			FillListWithDefaultData();

            _tabbedBrowser.Tabs.SelectedIndex = _defaultTab;

            _tabbedBrowser.AttachEvents();

			UpdateButtons();

            _loadedBehavior = true;
		}

        /// <summary>
        /// A sort change restarts the search at the first record, using the find control's current
        /// text and topic.
        /// </summary>
        private void Grid_AfterSortChanged( object sender, EventArgs e )
        {
            RefreshBrowser();
        }

		/// <summary>
		/// Disposes the actions menu and detaches handlers that this class attached; each field is
		/// null-checked so this runs whether or not the controls were created. base.OnUnload sits
		/// in finally so the base cleanup runs even if detaching throws.
		/// </summary>
		protected override void OnUnload()
		{
            try
            {
                if ( _actionsContextMenu != null )
                {
                    _actionsContextMenu.Dispose();
                }
                if ( _tabbedBrowser != null )
                {
			        _tabbedBrowser.FilterModeChanged -= new EventHandler( Tabs_FilterModeChanged );
                    _tabbedBrowser.Grid.DoubleClick -= new EventHandler( Event_EditEncounter );
                    _tabbedBrowser.Grid.NextClicked -= new System.EventHandler( Grid_Next );
                    _tabbedBrowser.Grid.PreviousClicked -= new System.EventHandler( Grid_Previous );
                    _tabbedBrowser.FindControl.FindNowClicked -= new System.EventHandler( Event_Find );
                    _tabbedBrowser.FindControl.ShowAllClicked -= new System.EventHandler( Event_ShowAll );
                    _tabbedBrowser.Grid.KeyDown -= new KeyEventHandler( Grid_KeyDown );
                }
                if ( _bindingManager != null )
                {
			        _bindingManager.PositionChanged -= new EventHandler( Grid_PositionChanged );
                }
                if ( _newButton != null )
                {
			        _newButton.Click -= new EventHandler( Event_NewEncounter );
                }
			    if ( _editButton != null )
                {
                    _editButton.Click -= new EventHandler( Event_EditEncounter );
                }
                if ( _deleteButton != null )
                {
                    _deleteButton.Click -= new EventHandler( Event_DeleteEncounter );
                }
                if ( _cloneButton != null )
                {
                    _cloneButton.Click -= new EventHandler( Event_CloneEncounter );
                }
                if ( _actionsButton != null )
                {
                    _actionsButton.Click -= new EventHandler( Event_Actions_Click );
                }
            }
            finally
            {
			    base.OnUnload();
            }
		}

		/// <summary>
		/// Creates the toolbar buttons in display order, builds the actions menu, then applies
		/// permissions. SetupActionsContextMenu must come before EnforceSecurity, which ends in
		/// UpdateButtons and indexes _actionsToolStripItems. It is virtual so a subclass can build
		/// a different toolbar.
		/// </summary>
		protected virtual void InitBrowser()
		{
			_newButton = new Button();
			_newButton.Text = "New...";
			_newButton.Click += new System.EventHandler( Event_NewEncounter );

			_editButton = new Button();
			_editButton.Text = "Open...";
			_editButton.Click += new System.EventHandler( Event_EditEncounter );

            _deleteButton = new Button();
            _deleteButton.Text = DELETE_ACTION_LABEL;
            _deleteButton.Click += new System.EventHandler( Event_DeleteEncounter );        

            _cloneButton = new Button();
            _cloneButton.Text = "Copy";
            _cloneButton.Click += new System.EventHandler( Event_CloneEncounter );
            
            _separator = new Separator();

            // Ctrl+A triggers the Actions button; the caption given to the constructor is replaced
            // by the shorter text below.
            _actionsButton = new ShortcutButton( "Action... (Ctrl+A)", Shortcut.CtrlA );
            _actionsButton.Text = "Actions...";
            _actionsButton.Click += new EventHandler( Event_Actions_Click );

			_tabbedBrowser.AddButton( _newButton );
			_tabbedBrowser.AddButton( _editButton );
            _tabbedBrowser.AddButton( _deleteButton );
            _tabbedBrowser.AddButton( _cloneButton );
            _tabbedBrowser.AddButton( _separator );

            _tabbedBrowser.AddButton( _actionsButton );

            _tabbedBrowser.Grid.MultilineSelectAllowed = true;

            SetupActionsContextMenu();
            
            EnforceSecurity();
		}

		/// <summary>
		/// Moves the browser to the next tab; Event_TabPrevious below moves back.
		/// </summary>
		protected void Event_TabNext( object sender, EventArgs args )
		{
			_tabbedBrowser.Tabs.TabNext();
		}

		protected void Event_TabPrevious( object sender, EventArgs args )
		{
			_tabbedBrowser.Tabs.TabPrevious();
		}

        /// <summary>
        /// Called when the browser reports a new filter mode; switches the stored criteria and
        /// reloads the grid.
        /// </summary>
        protected void Tabs_FilterModeChanged(object sender, EventArgs e)
        {
            SetFilter( _tabbedBrowser.FilterMode );
        }

		/// <summary>
		/// Pages forward: EndIndex is the 1-based number of the last row shown, which equals the
		/// 0-based start of the next page. With rows 1 to 20 shown, EndIndex is 20, and the next
		/// query starts at record 20 and shows rows 21 to 40.
		/// </summary>
		protected void Grid_Next(object sender, EventArgs e)
		{
			_currentCriteria.StartRecord = _tabbedBrowser.Grid.EndIndex;
			SetGridData();
		}

		/// <summary>
		/// Pages back one page: StartIndex is 1-based, so taking away the page size and one gives
		/// the 0-based start of the previous page. Showing rows 41 to 60, 41 − 20 − 1 = 20 gives
		/// rows 21 to 40; on the first page the result is clamped to 0.
		/// </summary>
		protected void Grid_Previous(object sender, EventArgs e)
		{
			int newStart = _tabbedBrowser.Grid.StartIndex - _pageSize - 1;
			if ( newStart < 0 )
			{
				newStart = 0;
			}
			_currentCriteria.StartRecord = newStart;
			SetGridData();
		}

		/// <summary>
		/// Escape closes the task. Tab searches forward from the grid for the next control with
		/// TabStop set and focuses it; with Shift held, it then steps one control back from that
		/// one. If no later tab stop exists, focus stays where it is. Return and Delete are matched
		/// but do nothing.
		/// </summary>
		protected void Grid_KeyDown( object sender, KeyEventArgs e )
		{
			switch ( e.KeyCode )
			{
                case Keys.Escape:
					Close();
					return;
				case Keys.Tab:
					Control temp = ( Control ) sender;
					Control next = _tabbedBrowser.GetNextControl( temp, true );
					while ( next != null && !next.TabStop )
					{
						next = _tabbedBrowser.GetNextControl( next, true );
					}
					if ( next == null )
						break;
					if ( ( e.KeyData & Keys.Tab ) == Keys.Tab && e.Shift )
					{
						next = _tabbedBrowser.GetNextControl( next, false );
					}
					next.Focus();
					break;
				case Keys.Return:
					break;
				case Keys.Delete:
					break;
			}
		}

        protected void Grid_SelectedRowsChanged( object sender, DataEventArgs<SelectedRowsCollection> e )
        {
            // Remember the selected rows for the context menu and when invoking batch operations
            _selectedRows = e.Data;
            // Button and menu state follow the new selection at once.
            UpdateButtons();
        }

		/// <summary>
		/// Opens the Encounter Detail task modally in Create mode; no result handler is set, so
		/// this call does not refresh the list.
		/// </summary>
		private void Event_NewEncounter(object sender, EventArgs e)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = "Encounter Detail";
			request.RequestMode = RequestMode.ModalLocal;
			request.Parameters = new GeneralParameters("EncounterCommand", EncounterCommand.Create, true);
			OnSwitchTo(request);
		}

		/// <summary>
		/// Opens the current row in the detail task for editing. It returns without action when
		/// there is no current position or the current item is not a DataRowView. EncounterID must
		/// be an int in the row, and EncounterGuid must be text the Guid constructor can parse.
		/// </summary>
		private void Event_EditEncounter(object sender, EventArgs e)
		{
            Cursor.Current = Cursors.WaitCursor;

            int encounterID = -1;

            if ( _bindingManager.Position < 0 )
            {
                return;
            }

			DataRowView row = _bindingManager.Current as DataRowView;

            if ( row == null )
            {
                return;
            }

			encounterID = (int) row["EncounterID"];

            Guid encounterGuid = new Guid( row["EncounterGuid"].ToString() );

            GeneralParameters parameters = new GeneralParameters();

			parameters.Add("EncounterCommand", EncounterCommand.Edit, true);
			parameters.Add("EncounterID", encounterID, true);
            parameters.Add("EncounterGuid", encounterGuid, true);
            // Encounters on a read-only tab open with the ReadOnly parameter set.
            if ( _readOnlyFilters.Contains( _filter ) )
            {
                parameters.Add( "ReadOnly", true, true );
            }

            TaskRequest request = new TaskRequest();
			request.TaskName = "Encounter Detail";
			request.RequestMode = RequestMode.ModalLocal;
			request.Parameters = parameters;
			// Detail_Result refreshes the counts, and on success the grid, after the modal task
			// ends.
			request.ResultHandler = new TaskResultHandler( Detail_Result );

			OnSwitchTo(request);
		}
        
        /// <summary>
        /// Deletes after a Yes/No prompt. With more than one row selected it runs the batch delete;
        /// otherwise it deletes the current row through the broker and, on success, re-runs the
        /// search and the tab counts. Any exception while reading the row or prompting returns
        /// without a message.
        /// </summary>
        private void Event_DeleteEncounter(object sender, EventArgs e)
        {
            if ( _bindingManager.Position < 0 )
            {
                return;
            }

            // If there are multiple selected, delete them
            if ( _selectedRows.Count > 1 )
            {
                string prompt = String.Format( DEFAULT_DELETE_MANY_CONFIRM_MESSAGE, _selectedRows.Count );
                DialogResult result;

                // The dialog caption is the active form's title text.
                result = MessageBox.Show( prompt, Form.ActiveForm.Text, MessageBoxButtons.YesNo );

                if ( result != DialogResult.Yes )
                {
                    return;
                }

                RunBatchUpdate( DELETE_ACTION_LABEL );
                return;
            }

            int encounterID;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DataRowView row = _bindingManager.Current as DataRowView;

                encounterID = int.Parse( row["EncounterID"].ToString() );

                string prompt = String.Format( DEFAULT_DELETE_CONFIRM_MESSAGE, encounterID );
                DialogResult result;

                result = MessageBox.Show( prompt, Form.ActiveForm.Text, MessageBoxButtons.YesNo );

                if ( result != DialogResult.Yes )
                {
                    return;
                }
            }
            catch
            {
                return;
            }
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();

                UpdateServiceResponse response = encounterBroker.DeleteEncounter( encounterID );

                // A non-empty business violation is shown as a validation message; otherwise the
                // generic service error handler reports the response.
                if ( !response.Success )
                {
                    if ( response.BusinessViolation != "" )
                    {
                        ExceptionHandler.HandleValidationError( response.BusinessViolation );
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError( response );
                    }
                    return;
                }

                // Re-runs the search from record 0 so the deleted row drops out of the list, then
                // refreshes the tab counts.
                Event_Find( sender, e );
                UpdateTabs();
            }
            catch ( Exception ex )
            {
                ExceptionHandler.HandleException( ex );
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Copies encounters. With several rows selected it runs the batch clone after one prompt;
        /// otherwise it clones the current row, refreshes the list and counts, and opens the new
        /// copy for editing. Exceptions on the single-row path are swallowed, and only the cursor
        /// is reset.
        /// </summary>
        private void Event_CloneEncounter(object sender, EventArgs e)
        {
            if ( _bindingManager.Position < 0 )
            {
                return;
            }

            // If there are multiple selected, clone them
            if ( _selectedRows.Count > 1 )
            {
                string prompt = String.Format( DEFAULT_CLONE_MANY_CONFIRM_MESSAGE, _selectedRows.Count );
                DialogResult result;

                result = MessageBox.Show( prompt, Form.ActiveForm.Text, MessageBoxButtons.YesNo );

                if ( result != DialogResult.Yes )
                {
                    return;
                }

                RunBatchUpdate( CLONE_ACTION_LABEL );
                return;
            }

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                DataRowView row = _bindingManager.Current as DataRowView;

                int encounterID = int.Parse( row["EncounterID"].ToString() );
                string prompt = String.Format( DEFAULT_CLONE_CONFIRM_MESSAGE, encounterID );
                DialogResult result;

                result = MessageBox.Show( prompt, "Confirm", MessageBoxButtons.YesNo );

                if ( result != DialogResult.Yes )
                {
                    return;
                }

                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();

                GenericResponse<int> response = encounterBroker.CloneEncounter( encounterID );

                if ( !response.Success )
                {
                    if ( String.IsNullOrEmpty( response.BusinessViolation ) )
                    {
                        ExceptionHandler.HandleServiceResponseError( response );
                    }
                    else
                    {
                        ExceptionHandler.HandleValidationError( response.BusinessViolation );
                    }
                    return;
                }

                // The broker returns the new encounter's ID; the detail task opens on that ID
                // without an EncounterGuid.
                encounterID = response.Response;

                Event_Find( sender,e );
                UpdateTabs();

                GeneralParameters parameters = new GeneralParameters();

                parameters.Add("EncounterCommand", EncounterCommand.Edit, true);
                parameters.Add("EncounterID", encounterID, true);
                if ( _readOnlyFilters.Contains( _filter ) )
                {
                    parameters.Add( "ReadOnly", true, true );
                }

                TaskRequest request = new TaskRequest();
                request.TaskName = "Encounter Detail";
                request.RequestMode = RequestMode.ModalLocal;
                request.Parameters = parameters;
                request.ResultHandler = new TaskResultHandler( Detail_Result );

                OnSwitchTo(request);
			}
            catch
            {
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
		}

        /// <summary>
        /// Opens the actions menu above the button, offset 21 pixels for each item whose text is
        /// not "-", disabled items included. With the four items built by SetupActionsContextMenu,
        /// the menu shows 84 pixels above the button's top-left corner.
        /// </summary>
        private void Event_Actions_Click( object sender, EventArgs e )
        {
            int enabledItemCount = 0;

            foreach ( ToolStripMenuItem item in _actionsContextMenu.Items )
            {
                if ( item.Text != "-" )
                {
                    enabledItemCount += 1;
                }
            }

            int positionY = ( 21 * enabledItemCount );
            _actionsContextMenu.Show( _actionsButton, new Point( 0, 0 - positionY ) );
        }

		/// <summary>
		/// Clears the find text and drops _generalParameters so CreateBlankSearchCriteria no longer
		/// applies a DefaultSearch, then resets every tab's criteria and reloads.
		/// </summary>
		protected void Event_ShowAll(object sender, EventArgs e)
		{
			_tabbedBrowser.FindControl.Clear();
            // Clear the set of default search parameters, Show ALL!
            _generalParameters = null;
			FillListWithDefaultData();	
		}

		protected void Event_Find(object sender, EventArgs e)
		{
            RefreshBrowser();
		}

        /// <summary>
        /// Starts a new search at record 0 with the find control's text; with no topic chosen the
        /// domain is All. The new criteria replace the current tab's page position.
        /// </summary>
        protected void RefreshBrowser()
        {
			_currentCriteria = new SearchCriteria();
			_currentCriteria.MaxRecords = _pageSize;
			_currentCriteria.StartRecord = 0;
			_currentCriteria.Query = _tabbedBrowser.FindControl.SearchText;
			_currentCriteria.QueryDomain = _tabbedBrowser.FindControl.SearchTopic == null ? EncounterSearchQueryDomain.All.ToString() : _tabbedBrowser.FindControl.SearchTopic.Data.ToString();

			SetGridData();
        }

		/// <summary>
		/// Shows or hides the find panel by inverting its current visibility.
		/// </summary>
		protected void Event_FindClicked(object sender, EventArgs args)
		{
			ToggleFind( ! _tabbedBrowser.FindControl.Visible );
		}

		/// <summary>
		/// Virtual so subclasses can change how the find panel is shown.
		/// </summary>
		protected virtual void ToggleFind( bool enabled )
		{
			_tabbedBrowser.FindControl.Visible = enabled;
		}

        /// <summary>
        /// Reads the user's permissions and applies them: New needs EhrEncountersCreate, Open and
        /// double-click need EhrEncountersOpen, and Delete needs EhrEncountersDelete. The other
        /// flags feed UpdateActionsContextMenu, and approve is checked against a set built from the
        /// encounter and vitals approve permissions.
        /// </summary>
        private void EnforceSecurity()
        {
            bool permissionNewEncounter = SystemSettingsController.HasPermission( SecurityPermission.EhrEncountersOpen );
            bool permissionEditEncounter = SystemSettingsController.HasPermission( SecurityPermission.EhrEncountersCreate );
            _deletePermission = SystemSettingsController.HasPermission( SecurityPermission.EhrEncountersDelete );

            SecurityPermissions permissionsApprove = new SecurityPermissions( new SecurityPermission[] {
                Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.EhrEncountersApprove,
                Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.EhrVitalsApprove } );

            _approvePermission = SystemSettingsController.HasPermission( permissionsApprove );
            _rejectPermission = SystemSettingsController.HasPermission( SecurityPermission.EhrEncountersReject );
            _submitPermission = SystemSettingsController.HasPermission( SecurityPermission.EhrEncountersSave );
            _saveAsDraftPermission = SystemSettingsController.HasPermission( SecurityPermission.EhrEncountersCreate );
            _unapprovePermission = SystemSettingsController.HasPermission( SecurityPermission.EhrEncountersUnapprove );

            _readEditPermission = permissionNewEncounter;

            if ( _newButton != null )
            {
                _newButton.Enabled = permissionEditEncounter;
            }
            if ( _editButton != null )
            {
                _editButton.Enabled = _readEditPermission;
            }
            if ( _deleteButton != null )
            {
                _deleteButton.Enabled = _deletePermission;
            }

            // The double-click handler was attached earlier in OnLoadTask, so detaching it here
            // makes double-click do nothing for users without read/edit permission.
            if ( !_readEditPermission )
            {
                _tabbedBrowser.Grid.DoubleClick -= new EventHandler( Event_EditEncounter );
            }

            // UpdateButtons then applies the selection rules, which can override the Open button
            // state set above.
            UpdateButtons();
        }

		/// <summary>
		/// Result handler for the detail task: tab counts are always refreshed, but the grid only
		/// when the task reports success.
		/// </summary>
		internal void Detail_Result( object sender, ResultEventArgs e )
		{
            UpdateTabs();
			if ( e.ResultObject != null && e.ResultObject.Success )
			{
				SetGridData();
			}
		}

        /// <summary>
        /// Enables Open and Delete when the binding manager has a current row; UpdateButtons also
        /// writes the Open button, so whichever runs last decides its state.
        /// </summary>
        protected virtual void UpdateUI()
		{
            if ( _bindingManager != null && _bindingManager.Position >= 0 )
            {
              EncounterButtonsEnabled = true;
            }
            else 
            {
              EncounterButtonsEnabled = false;
            }
		}

        private void Grid_PositionChanged( object sender, EventArgs e )
        {
            UpdateUI();
        }

        /// <summary>
        /// Maps the current tab's filter to a status, asks the broker for one page using the
        /// current criteria and sort, then sets the paging counters, columns and data source and
        /// rebinds position tracking. A failed response returns before the grid is touched;
        /// exceptions, including an unmapped filter, go to ExceptionHandler, and the cursor is
        /// always reset.
        /// </summary>
        private void SetGridData()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();
				
				switch ( _filter )
				{
					case EncounterFilter.All :
						_status = EncounterStatus.All;
						break;
					case EncounterFilter.Drafts :
						_status = EncounterStatus.Draft;
						break;
					case EncounterFilter.ForReview:
						_status = EncounterStatus.Submitted;
						break;
					case EncounterFilter.Approved :
						_status = EncounterStatus.Approved;
						break;
					case EncounterFilter.Rejected :
						_status = EncounterStatus.Rejected;
						break;
					case EncounterFilter.Billed :
						_status = EncounterStatus.Billed;
						break;
					case EncounterFilter.Collected :
						_status = EncounterStatus.Collected;
						break;
					case EncounterFilter.Unpayable :
						_status = EncounterStatus.Unpayable;
						break;
					default:
						throw new ApplicationException("Bad encounter filter!");
				}
				
                QueryServiceResponse serviceResponse = encounterBroker.GetEncounterSummary( _practiceId, _status, _currentCriteria, _tabbedBrowser.Grid.SortedColumn, _tabbedBrowser.Grid.SortOrder );

                if ( !serviceResponse.Success )
                {
                    ExceptionHandler.HandleServiceResponseError( serviceResponse );
                    return;
                }
                
                // Grid indices are 1-based and inclusive: StartRecord 20 with 15 rows returned
                // gives StartIndex 21 and EndIndex 35, and StartRecord 0 with no rows gives 1 and
                // 0.
                _tabbedBrowser.Grid.StartIndex = _currentCriteria.StartRecord + 1;
                _tabbedBrowser.Grid.EndIndex = _currentCriteria.StartRecord + serviceResponse.ResponseRecords;
                _tabbedBrowser.Grid.TotalCount = serviceResponse.TotalRecords;
				// Column definitions come from the resource named after this task.
				_tabbedBrowser.Grid.Columns = GetColumnData( TaskName );

                _tabbedBrowser.Grid.DataSource = FilterData( serviceResponse.Data );

                // The new data source yields the binding manager whose position gates the row
                // commands; PositionChanged is subscribed on it so UpdateUI follows the current
                // row.
                _bindingManager = _tabbedBrowser.Grid.BindingContext[_tabbedBrowser.Grid.DataSource];

                _bindingManager.PositionChanged += new EventHandler( Grid_PositionChanged );

                UpdateUI();
            }
            catch ( Exception ex )
            {
                ExceptionHandler.HandleException( ex );
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Reloads the per-status tab counts from the ENCOUNTERSTATISTICS table. An unsuccessful
        /// response keeps the previous counts, and an exception is shown to the user with its full
        /// text.
        /// </summary>
        private void UpdateTabs()
        {
            try
            {
                IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();

                QueryServiceResponse response = encounterBroker.GetEncounterStatistics( _practiceId );

                if ( response.Success )
                {
                    _tabbedBrowser.Statistics = new DataView( response.Data.Tables["ENCOUNTERSTATISTICS"]);
                }
            }
            catch ( Exception ex )
			{
                MessageBox.Show( ex.ToString() );
            }
        }
        
        /// <summary>
        /// Builds first-page criteria with an empty query in the All domain. When the task was
        /// started with a DefaultSearch parameter, that text becomes the query in the IssueType
        /// domain and is written into the find control, with the matching topic selected. If no
        /// topic has IssueType as its Data, the topic is set to null.
        /// </summary>
        private SearchCriteria CreateBlankSearchCriteria()
		{
            SearchCriteria criteria = new SearchCriteria();

            criteria.MaxRecords = _pageSize;
            criteria.StartRecord = 0;
            criteria.Query = "";
            criteria.QueryDomain = EncounterSearchQueryDomain.All.ToString();
			
			if ( _generalParameters != null && _generalParameters.Parameters.ContainsKey("DefaultSearch") )
			{
				criteria.Query = _generalParameters.Parameters["DefaultSearch"].ToString();
				criteria.QueryDomain = EncounterSearchQueryDomain.IssueType.ToString();
				_tabbedBrowser.FindControl.SearchText = criteria.Query;
				SearchTopic searchTopic = new SearchTopic( criteria.QueryDomain, criteria.QueryDomain );
				SearchTopic tempTopic = null;
				// The loop keeps the last topic whose Data matches.
				foreach ( SearchTopic topic in _searchTopics )
				{
					if ( topic.Data.Equals( searchTopic.Data ) )
					{
					  tempTopic = topic;
					}
				}
				_tabbedBrowser.FindControl.SearchTopic = tempTopic;
			}

            return criteria;
		}

        /// <summary>
        /// Resets every tab to blank criteria, takes the current tab's criteria, then loads the
        /// grid and the tab counts.
        /// </summary>
        protected void FillListWithDefaultData()
        {
            FillCriteriaTable();
            _currentCriteria = (SearchCriteria) _criteriaTable[_filter];

            SetGridData();
            UpdateTabs();
        }

        /// <summary>
        /// Gives each EncounterFilter value its own criteria object, so paging on one tab does not
        /// move another; all tabs start from the same default search.
        /// </summary>
        private void FillCriteriaTable()
        {
            foreach ( EncounterFilter filter in Enum.GetValues( typeof( EncounterFilter ) ) )
            {
                _criteriaTable[filter] = CreateBlankSearchCriteria();
            }
        }

		/// <summary>
		/// Resets the stored criteria of every tab but keeps _currentCriteria, so the visible tab
		/// reloads its present search and page, and its query goes back into the find control.
		/// </summary>
		protected void FillListWithCurrentSearchResults()
		{
			FillCriteriaTable();
			
            SetGridData();
            UpdateTabs();

			_tabbedBrowser.FindControl.SearchText = _currentCriteria.Query;
		}

        /// <summary>
        /// Switches tabs: the outgoing criteria are stored under the old _filter before _filter
        /// changes, then the new tab's query and topic are restored into the find control and the
        /// grid reloads. Assigning _filter first would store the old criteria under the new tab.
        /// </summary>
        private void SetFilter(EncounterFilter filter)
        {
			_criteriaTable[_filter] = _currentCriteria;
            _currentCriteria = (SearchCriteria) _criteriaTable[filter];
            _filter = filter;
			_tabbedBrowser.FindControl.SearchText = _currentCriteria.Query;
			SearchTopic searchTopic = new SearchTopic( _currentCriteria.QueryDomain, _currentCriteria.QueryDomain );
			SearchTopic tempTopic = null;
			foreach ( SearchTopic topic in _searchTopics )
			{
			  if ( topic.Data.Equals( searchTopic.Data ) )
			  {
				tempTopic = topic;
			  }
			}
			_tabbedBrowser.FindControl.SearchTopic = tempTopic;


			SetGridData();
        }

        /// <summary>
        /// Adds computed PatientName and ProviderName columns to the first result table, using
        /// expressions DataHelper builds from the PATIENT and RENDERINGPROVIDER prefixes, and
        /// returns that table. Adding a column name that already exists throws, so each call needs
        /// a freshly returned DataSet, as SetGridData supplies.
        /// </summary>
        private DataTable FilterData( DataSet data )
        {
            DataTable results = data.Tables[0];
			results.Columns.Add( "PatientName", typeof( string ), DataHelper.PrefixedNameExpression( "PATIENT" ) );
			results.Columns.Add( "ProviderName", typeof( string ), DataHelper.PrefixedDoctorNameExpression( "RENDERINGPROVIDER" ) );
            return results;
        }

		/// <summary>
		/// Reads the grid's column definitions from an XML resource into a DataSet whose first
		/// table has one row per column, keyed by its field value. It drops the IssueType and
		/// PrimaryInsurance rows when those features are off, matching the topics removed in
		/// OnLoadTask, and AcceptChanges commits each removal.
		/// </summary>
		private DataSet GetColumnData( string key )
		{
			string xmlData = (string) LoadNamedResource(key, "ColumnDefinitions");

            StringReader reader = new StringReader(xmlData);

			DataSet results = new DataSet();

			results.ReadXml(reader);

            if ( !EncountersArea.EligibilityTrackingFeatureEnabledPractices[_practiceId] )
            {
                DataRow issueTypeRow = results.Tables[0].Select( "field='" + EncounterSearchQueryDomain.IssueType.ToString() + "'" )[0];

                if ( issueTypeRow != null )
                {
                    results.Tables[0].Rows.RemoveAt( results.Tables[0].Rows.IndexOf( issueTypeRow ) );

                    results.Tables[0].AcceptChanges();
                }
            }

            if (!EncountersArea.PrimaryInsuranceInFindEncountersFeatureEnabled)
            {
                DataRow primaryInsuranceRow = results.Tables[0].Select("field='" + EncounterSearchQueryDomain.PrimaryInsurance.ToString() + "'")[0];

                if (primaryInsuranceRow != null)
                {
                    results.Tables[0].Rows.RemoveAt(results.Tables[0].Rows.IndexOf(primaryInsuranceRow));

                    results.Tables[0].AcceptChanges();
                }
            }

			return results;
		}

        /// <summary>
        /// Each menu handler passes its label to RunBatchUpdate, which picks the broker call.
        /// </summary>
        private void Event_Save_Selected_As_Draft( object sender, EventArgs e )
        {
            RunBatchUpdate( SAVE_AS_DRAFT_ACTION_LABEL );
        }

        private void Event_Save_Selected_For_Review( object sender, EventArgs e )
        {
            RunBatchUpdate( SAVE_AS_REVIEW_ACTION_LABEL );
        }

        private void Event_Approve_Selected( object sender, EventArgs e )
        {
            RunBatchUpdate( APPROVE_ACTION_LABEL );
        }

        private void Event_Reject_Selected( object sender, EventArgs e )
        {
            RunBatchUpdate( REJECT_ACTION_LABEL );
        }

        /// <summary>
        /// The batch update processor gets the encounter ID list from the grid, 
        /// then runs the named action on those encounters in bulk.
        /// </summary>
        private bool RunBatchUpdate( string actionLabel )
        {
            UpdateServiceResponse result;
            bool success;

            // The cursor scope is disposed when the using block exits, including on every return.
            using ( new Norvavo.Windows.Forms.CursorScope( Cursors.WaitCursor ) )
            {
                try
                {
                    // Collection of encounter IDs that are being updated
                    IList<int> encounterIdSet = GetSelectedEncounterIDs();

                    // Encounter broker that will perform the update
                    IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker();

                    // By default, we are going to say the operation succeeded.
                    // We have a scenario where the delete will fail if the encounter has billed claims we need to gracefully handle.
                    success = true;

                    // Each label maps to one broker call that takes the whole ID list; Delete and
                    // Clone come from the toolbar buttons and the rest from the actions menu. An
                    // unknown label throws, the catch reports it, and the method returns false.
                    switch ( actionLabel )
                    {
                        case ( SAVE_AS_DRAFT_ACTION_LABEL ):
                            result = encounterBroker.UpdateEncountersToDraft( encounterIdSet );
                            break;
                        case ( SAVE_AS_REVIEW_ACTION_LABEL ):
                            result = encounterBroker.SubmitEncounters( encounterIdSet );
                            break;
                        case ( REJECT_ACTION_LABEL ):
                            result = encounterBroker.RejectEncounters( encounterIdSet );
                            break;
                        case ( APPROVE_ACTION_LABEL ):
                            result = encounterBroker.ApproveEncounters( encounterIdSet );
                            break;
                        case ( DELETE_ACTION_LABEL ):
                            result = encounterBroker.DeleteEncounters( encounterIdSet );
                            // Only this exact message text marks the billed-claims case; any other
                            // failure keeps success true and gets the generic error.
                            if ( result.BusinessViolation == "Encounter cannot be deleted as one or more of its claims have been billed." )
                            {
                                success = false;
                            }
                            break;
                        case ( CLONE_ACTION_LABEL ):
                            result = encounterBroker.CloneEncounters( encounterIdSet );
                            break;
                        default:
                            throw new InvalidOperationException( "Unable to process Batch Update named: " + actionLabel );
                    }

                    // Here success only chooses the error display: the validation message for
                    // billed claims, or the generic service error otherwise.
                    if ( !result.Success )
                    {
                        if ( success )
                        {
                            ExceptionHandler.HandleServiceResponseError( result, "There was an error updating the selected encounters." );
                        }
                        else
                        {
                            ExceptionHandler.HandleValidationError( result.BusinessViolation );
                        }
                        return false;
                    }

                    return true;
                }
                catch ( Exception ex )
                {
                    ExceptionHandler.HandleException( ex );
                  }
                finally
                {
                  // The grid and tab counts are reloaded after every attempt, whether it
                  // succeeded, failed or threw.
                  SetGridData();
                  UpdateTabs();
                }
                return false;
            }
        }

        /// <summary>
        /// Reads EncounterID from each selected row in the selection collection's order; each cell
        /// value must be a boxed int.
        /// </summary>
        private IList<int> GetSelectedEncounterIDs()
        {
            IList<int> encounterIDs = new List<int>( _selectedRows.Count );

            foreach ( UltraGridRow row in _selectedRows )
            {
                encounterIDs.Add( (int)row.Cells["EncounterID"].Value );
            }
            return encounterIDs;
        }

        /// <summary>
        /// Works like GetSelectedEncounterIDs but reads EncounterGuid cells, which must hold Guid
        /// values.
        /// </summary>
        protected IList<Guid> GetSelectedEncounterGuids()
        {
            IList<Guid> encounterGuids = new List<Guid>(_selectedRows.Count);

            foreach( UltraGridRow row in _selectedRows )
            {
                encounterGuids.Add( ( Guid )row.Cells["EncounterGuid"].Value );
            }

            return encounterGuids;
        }

        /// <summary>
        /// Builds the actions menu with the four status actions and records each item by its label;
        /// the menu is also set as the browser control's context menu. Delete and Clone are not in
        /// this menu.
        /// </summary>
        private void SetupActionsContextMenu()
        {
            _actionsContextMenu = new ContextMenuStrip();
            _actionsToolStripItems = new Dictionary<string, ToolStripItem>();

            ToolStripItem item = _actionsContextMenu.Items.Add( SAVE_AS_DRAFT_ACTION_LABEL );
            item.Click += new EventHandler( Event_Save_Selected_As_Draft );
            _actionsToolStripItems[SAVE_AS_DRAFT_ACTION_LABEL] = item;

            item = _actionsContextMenu.Items.Add( SAVE_AS_REVIEW_ACTION_LABEL );
            item.Click += new EventHandler( Event_Save_Selected_For_Review );
            _actionsToolStripItems[SAVE_AS_REVIEW_ACTION_LABEL] = item;

            item = _actionsContextMenu.Items.Add( APPROVE_ACTION_LABEL );
            item.Click += new EventHandler( Event_Approve_Selected );
            _actionsToolStripItems[APPROVE_ACTION_LABEL] = item;

            item = _actionsContextMenu.Items.Add( REJECT_ACTION_LABEL );
            item.Click += new EventHandler( Event_Reject_Selected );
            _actionsToolStripItems[REJECT_ACTION_LABEL] = item;

            _control.ContextMenuStrip = _actionsContextMenu;
        }

        /// <summary>
        /// Recomputes which menu items are enabled and returns true if any still are. All four
        /// start enabled, a selection holding an Approved or Unpayable encounter disables all four,
        /// each item then needs its permission, and the current tab disables some. For example, on
        /// the Drafts tab with every permission and only drafts selected, only Save as Review and
        /// Approve stay enabled.
        /// </summary>
        private bool UpdateActionsContextMenu()
        {
            // Reset the enabled context menu items
            foreach ( ToolStripItem item in _actionsToolStripItems.Values )
            {
                item.Enabled = true;
            }

            // Disable the status actions if the batch contains an Approved or Unpayable encounter
            if ( _selectedEncountersStatus.Get( (int)EncounterStatus.Approved ) ||
                _selectedEncountersStatus.Get( (int)EncounterStatus.Unpayable ) )
            {
                _actionsToolStripItems[SAVE_AS_DRAFT_ACTION_LABEL].Enabled = false;
                _actionsToolStripItems[SAVE_AS_REVIEW_ACTION_LABEL].Enabled = false;
                _actionsToolStripItems[APPROVE_ACTION_LABEL].Enabled = false;
                _actionsToolStripItems[REJECT_ACTION_LABEL].Enabled = false;
            }

            // Enable based on permissions
            // Note there is not an exact 1:1 correspondence, but 
            // the server-side security checks ensures the calls are secure.
            _actionsToolStripItems[SAVE_AS_DRAFT_ACTION_LABEL].Enabled &= _saveAsDraftPermission;
            _actionsToolStripItems[SAVE_AS_REVIEW_ACTION_LABEL].Enabled &= _submitPermission;
            _actionsToolStripItems[APPROVE_ACTION_LABEL].Enabled &= _approvePermission;
            _actionsToolStripItems[REJECT_ACTION_LABEL].Enabled &= _rejectPermission;

            // Disable actions that are not applicable to the current filter.
            switch ( _filter )
            {
                case EncounterFilter.Approved:
                    _actionsToolStripItems[APPROVE_ACTION_LABEL].Enabled = false;
                    break;
                case EncounterFilter.Drafts:
                    _actionsToolStripItems[SAVE_AS_DRAFT_ACTION_LABEL].Enabled = false;
                    _actionsToolStripItems[REJECT_ACTION_LABEL].Enabled = false;
                    break;
                case EncounterFilter.Rejected:
                    _actionsToolStripItems[REJECT_ACTION_LABEL].Enabled = false;
                    break;
                case EncounterFilter.ForReview:
                    _actionsToolStripItems[SAVE_AS_REVIEW_ACTION_LABEL].Enabled = false;
                    break;
            }

            // Return whether any actions are still enabled
            foreach ( ToolStripItem item in _actionsToolStripItems.Values )
            {
                if ( item.Enabled )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Open needs exactly one selected row and read/edit permission; Actions needs at least one
        /// selected row and one enabled menu item. The status bits must be updated before the menu
        /// is evaluated. It is virtual so subclasses can add their own rules.
        /// </summary>
        protected virtual void UpdateButtons()
        {
            bool hasSelectedItems = _selectedRows.Count > 0;
            bool hasSelectedManyItems = _selectedRows.Count > 1;
            bool hasEnabledActions;

            UpdateCurrentEncountersStatus();
            hasEnabledActions = UpdateActionsContextMenu();

            _editButton.Enabled = hasSelectedItems && !hasSelectedManyItems && _readEditPermission;
            _actionsButton.Enabled = hasSelectedItems && hasEnabledActions;
        }

        /// <summary>
        /// Clears the status bits, then sets the bit for each selected row's EncounterStatusID, so
        /// a mixed selection sets several bits.
        /// </summary>
        private void UpdateCurrentEncountersStatus()
        {
            _selectedEncountersStatus.SetAll( false );

            int encounterStatusID;
            foreach ( UltraGridRow row in _selectedRows )
            {
                encounterStatusID = (int)row.Cells["EncounterStatusID"].Value;
                _selectedEncountersStatus.Set( encounterStatusID, true );
            }
        }
	}
}
