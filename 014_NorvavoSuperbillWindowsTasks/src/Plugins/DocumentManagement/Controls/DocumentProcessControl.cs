/*
 * Runs a page-by-page processing screen for one scanned document held in an in-memory DataSet. The
 * user checks pages in a list, picks one of three actions, and OK writes that action into the
 * DataSet as added or edited rows. Save, Cancel, record detail, the record selector and page
 * selection are handed to the host through events, and Cancel first rejects every pending DataSet
 * change. Record lookups query a broker service chosen by record type and accept a match only when
 * exactly one row comes back. After each applied action the page list is rebuilt from the DataSet,
 * the inputs are reset and the first page is reselected.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Leadtools;

using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls
{
    /// <summary>
    /// Uses the base class's AddControl and AddButton to place the processing view and the Save and
    /// Cancel buttons. The control only edits the supplied DataSet. The host subscribes to the On*
    /// events and handles saving, cancelling, record detail and selector windows, and reactions to
    /// page selection.
    /// </summary>
    public class DocumentProcessControl : TemplateFormControl
    {
        #region Constants

            /// <summary>
            /// Captions for the two task buttons the constructor adds through AddButton.
            /// </summary>
            private const string BUTTON_TEXT_SAVE                                           = "Save";
            private const string BUTTON_TEXT_CANCEL                                         = "Cancel";

            /// <summary>
            /// Number of spaces SetInstructionsText puts before the instruction text. A
            /// 10-character text becomes 35 characters, 25 of them leading spaces.
            /// </summary>
            private const int INSTRUCTIONS_TEXT_OFFSET                                      = 25;
            private const string INSTRUCTIONS_TEXT                                          = "Select one or more pages and either change the page status or attach the pages as a document to an existing record.  Repeat until all pages in the document are processed then click Save to apply all of the actions.";

            /// <summary>
            /// Action captions. RefreshDocumentActionList adds them in this order, so each sits at
            /// the index given by the matching DOCUMENT_ACTION_INDEX constant.
            /// </summary>
            private const string DOCUMENT_ACTION_TEXT_ATTACH_TO_EXISTING_RECORD             = "Attach to Existing Record";
            private const string DOCUMENT_ACTION_TEXT_CHANGE_PAGE_STATUS                    = "Change Page Status";
            private const string DOCUMENT_ACTION_TEXT_CREATE_NEW_DOCUMENT                   = "Create New Document";

            /// <summary>
            /// Indices that the panel, validation and dispatch code compare
            /// DocumentActionList.SelectedIndex against. They stay correct only while
            /// RefreshDocumentActionList adds the captions in the same order. -1 means no action is
            /// chosen; validation reports that case and UpdateDocumentInfo ignores it.
            /// </summary>
            private const int DOCUMENT_ACTION_INDEX_NONE                                    = -1;
            private const int DOCUMENT_ACTION_INDEX_ATTACH_TO_EXISTING_RECORD               = 0;
            private const int DOCUMENT_ACTION_INDEX_CHANGE_PAGE_STATUS                      = 1;
            private const int DOCUMENT_ACTION_INDEX_CREATE_NEW_DOCUMENT                     = 2;

            /// <summary>
            /// Messages that ValidateUserInput joins with newline characters and shows in the
            /// message panel, one line per missing input for the chosen action.
            /// </summary>
            private const string VALIDATION_ERROR_INVALID_ACTION                            = "Please select an action.";
            private const string VALIDATION_ERROR_INVALID_DOCUMENT_LABEL                    = "Please select a document label.";
            private const string VALIDATION_ERROR_INVALID_DOCUMENT_NAME                     = "Please enter a document name.";
            private const string VALIDATION_ERROR_INVALID_RECORD_TYPE                       = "Please select a record type.";
            private const string VALIDATION_ERROR_INVALID_RECORD_SELECTION                  = "Please select a record for attachment.";
            private const string VALIDATION_ERROR_INVALID_PAGE_STATUS                       = "Please specify page status.";
            private const string VALIDATION_ERROR_INVALID_DOCUMENT_STATUS                   = "Please specify document status.";

        #endregion

        #region Events

        /// <summary>
        /// Notifications to the host. None carries data; handlers read state back through
        /// properties such as SelectedRecordID, SelectedRecordTypeID, PageListView and
        /// DocumentPageDataSource. Each is raised only when at least one handler is attached.
        /// </summary>
        public event EventHandler OnApplyChanges;
        public event EventHandler OnCancelTask;
        public event EventHandler OnSaveTask;
        public event EventHandler OnPageSelectionChanged;
        public event EventHandler OnRecordDetailInvoked;
        public event EventHandler OnSelectorInvoked;
        public event EventHandler OnShowUnprocessedPagesOnlyChanged;

        #endregion

        #region Members

            /// <summary>
            /// Targets for SetInputFocus; None moves focus nowhere.
            /// </summary>
            public enum InputControl
            {
                None,
                PageStatusTypeList,
                PageListView
            }

            /// <summary>
            /// Set when focus leaves the Cancel button and cleared by the next Validating of the
            /// unprocessed-pages check box, so only that one validation can be cancelled.
            /// </summary>
            private bool _justLeftCancelButton = false;
            /// <summary>
            /// Container docked to fill the task area. It holds the processing view and the message
            /// panel where validation errors appear.
            /// </summary>
            private Panel _documentProcessPanel                              = null;
            private DocumentProcessGeneral _documentProcessView              = null;
            private MessagePanel _messagePanel                               = null;
            private SaveButton _saveButton                                   = null;
            private Button _cancelButton                                     = null;

            /// <summary>
            /// Working copy of the document. The code reads and writes its Document,
            /// DocumentFileInfo and DocumentToRecordAssociation tables, treats Document row 0 as
            /// the document being processed, and appends new documents after it. Cancel rolls it
            /// back with RejectChanges.
            /// </summary>
            private DataSet _documentDetailData                              = null;
            /// <summary>
            /// Filtered view of row 0's pages, sorted by SortOrder, that the page list is built
            /// from. GetPageDataSource replaces it whenever the filter changes or an action is
            /// applied.
            /// </summary>
            private DataView _documentPageData                               = null;
            /// <summary>
            /// Page status lookup bound to PageStatusTypeList and searched by
            /// GetPageStatusTypeNameByID to fill the status column.
            /// </summary>
            private DataView _pageStatusTypeData                             = null;
            /// <summary>
            /// Document status lookup from the general broker; null when that service call fails.
            /// </summary>
            private DataView _documentStatusTypeData                         = null;

            /// <summary>
            /// Image the host assigns through SelectedImage. RefreshPageViewer pushes it into the
            /// viewer, including after every viewer resize.
            /// </summary>
            private IRasterImage _selectedImage                              = null;

            /// <summary>
            /// Key of the record chosen for attachment; 0 means none. It is set only through
            /// SetSelectedRecord and is checked by validation and the double-click handler.
            /// </summary>
            private int  _selectedRecordID                                   = 0;
            private int  _practiceID                                         = 0;
            /// <summary>
            /// Guards Dispose so the processing view is disposed at most once.
            /// </summary>
            private bool _disposed                                           = false;

        #endregion

        #region ImageViewer Properties

            /// <summary>
            /// Exposes the view's page viewer so the host can work with it directly.
            /// </summary>
            public ZoomableImageBoxX ImageViewer
            {
                get { return _documentProcessView.PageDetailViewer; }
            }

            /// <summary>
            /// Write-only. The value is dropped when the view has no page viewer.
            /// </summary>
            public float ScaleFactor
            {
                set
                {
                    if (_documentProcessView.PageDetailViewer != null)
                    {
                        _documentProcessView.PageDetailViewer.ScaleFactor = value;
                    }
                }
            }

            private System.Drawing.Size? _initialImageSize = null;
            /// <summary>
            /// Write-only. The setter reads value.Value, so callers must pass a size and not null;
            /// a copy of the width and height is stored.
            /// </summary>
            public  System.Drawing.Size? InitialImageSize { set { _initialImageSize = new System.Drawing.Size(value.Value.Width, value.Value.Height); } }
        #endregion

        #region Default Class Constructors

        // Default class constructors
        public DocumentProcessControl(DataSet documentDetailData, int practiceID)
         : base()
        {
            // Initialize document process panel
            _documentProcessPanel = new Panel();
            // Builds the layout, binds the lookup lists, then wires the event handlers.
            // documentDetailData must contain a Document table with at least one row and a
            // DocumentFileInfo table, because GetPageDataSource reads both right away. Order
            // matters: the view exists before anything writes to it, the two fields are stored
            // before the page view is built, and handlers are attached last so the initial
            // bindings and the initial Checked value do not fire them.
            _documentProcessPanel.Dock = DockStyle.Fill;
            // Leaves a 10-pixel gap above the view and the message panel.
            _documentProcessPanel.DockPadding.Top = 10;

            // Add document process panel to the task panel
            AddControl(_documentProcessPanel);

            // Initialize document process 
            _documentProcessView = new DocumentProcessGeneral();
            _documentProcessView.Dock = DockStyle.Fill;

            // Add document process view to the document process panel
            _documentProcessPanel.Controls.Add(_documentProcessView);

            // Initialize the message panel
            _messagePanel            = new MessagePanel();
            // Stays hidden until ValidateUserInput reports a problem or the host sets
            // ShowErrorMessage.
            _messagePanel.Visible    = false;
            _messagePanel.Dock       = DockStyle.Top;
            _messagePanel.DockPadding.Left  = 5;
            _messagePanel.DockPadding.Right = 5;
            _messagePanel.Margin     = new Padding(0, 0, 0, 5);
  
            // Add message panel to the document process panel
            _documentProcessPanel.Controls.Add(_messagePanel);

            // Initialize save button
            _saveButton = new SaveButton();
            _saveButton.Text = BUTTON_TEXT_SAVE;
            // Save neither validates nor applies anything; SaveTaskButton_Click only raises
            // OnSaveTask.
            _saveButton.Click += new EventHandler(SaveTaskButton_Click);

            // Add save button to the task button panel
            AddButton(_saveButton);

            // Initialize cancel button
            _cancelButton = new Button();
            _cancelButton.Text = BUTTON_TEXT_CANCEL;
            _cancelButton.Click += new EventHandler(CancelTaskButton_Click);
            // Leaving Cancel moves focus to the unprocessed check box and arms
            // _justLeftCancelButton; ShowUnprocessedCheckBox_Validating consumes it.
            _cancelButton.Leave += new EventHandler(CancelTaskButton_Leave);

            // Add button to the task button panel
            AddButton(_cancelButton);

            // Must run after _documentProcessView exists, because it writes the view's instruction
            // label.
            SetInstructionsText(INSTRUCTIONS_TEXT);

            _documentDetailData    = documentDetailData;
            _practiceID            = practiceID;

            // Starts in unprocessed-only mode, matching the check box state set further down.
            _documentPageData      = GetPageDataSource(true);
            _pageStatusTypeData    = PageStatusType.GetPageStatusTypes();
            _documentStatusTypeData= GetDocumentStatusData();   

            // Fills every list while no handlers are attached, so these refreshes trigger no
            // selection logic.
            RefreshDocumentPageList();
            RefreshDocumentActionList();
            RefreshDocumentLabelList();
            RefreshDocumentStatusTypeList();
            RefreshRecordTypeList();
            RefreshPageStatusTypeList();

            // Set initial property values of selection controls
            _documentProcessView.RecordSelectorButton.Text    = "...";
            // Record selection stays disabled until a record type is picked, and
            // RefreshRecordSelector enables it. Panels 2 to 4 start disabled and panel 5 hidden,
            // the same layout DocumentActionList_SelectedIndexChanged uses for no action. OK stays
            // off until an action or a page status is chosen.
            _documentProcessView.RecordSelectorButton.Enabled = false;
            _documentProcessView.RecordLookupBox.Enabled      = false;
            _documentProcessView.PagePropPanel2.Enabled       = false;
            _documentProcessView.PagePropPanel3.Enabled       = false;
            _documentProcessView.PagePropPanel4.Enabled       = false;
            _documentProcessView.PagePropPanel5.Visible       = false;
            _documentProcessView.OKButton.Enabled             = false;

            _documentProcessView.DocumentActionList.SelectedIndexChanged  += new EventHandler(DocumentActionList_SelectedIndexChanged);

            // Set before its CheckedChanged handler is attached, so construction does not rebuild
            // the page list a second time.
            _documentProcessView.ShowUnprocessedCheckBox.Checked          = true;
            _documentProcessView.ShowUnprocessedCheckBox.CheckedChanged   += new EventHandler(ShowUnprocessedCheckBox_CheckedChanged);
            _documentProcessView.OKButton.Click                           += new EventHandler(OKButton_Click);
            _documentProcessView.OKButton.Leave                           += new EventHandler(OKButton_Leave);
            _documentProcessView.PageListView.Leave                       += new EventHandler(PageListView_Leave);
            _documentProcessView.ShowUnprocessedCheckBox.Validating       += new System.ComponentModel.CancelEventHandler(ShowUnprocessedCheckBox_Validating);
            _documentProcessView.PageListView.SelectedIndexChanged        += new EventHandler(PageListView_SelectedIndexChanged);
            _documentProcessView.RecordTypeList.SelectedIndexChanged      += new EventHandler(RecordTypeList_SelectedIndexChanged);
            _documentProcessView.RecordSelectorButton.Click               += new EventHandler(RecordSelectorButton_Click);
            _documentProcessView.RecordLookupBox.DoubleClicked            += new EventHandler(RecordLookupBox_DoubleClicked);
            // Text typed into the lookup box is resolved by RecordLookupBox_ValidateText against
            // the broker for the selected record type.
            _documentProcessView.RecordLookupBox.ValidateText             += new LookupBox.ValidateTextEventHandler(RecordLookupBox_ValidateText);
            _documentProcessView.RecordLookupBox.Cleared                  += new EventHandler(RecordLookupBox_Cleared);
            _documentProcessView.PageStatusTypeList.SelectedIndexChanged  += new EventHandler(PageStatusTypeList_SelectedIndexChanged);
            _documentProcessView.PageDetailViewer.Resize                  += new EventHandler(PageDetailViewer_Resize);
            // The first page is selected on Load, once the control is loaded and can take focus.
            Load                                                          += new EventHandler(DocumentProcessControl_Load);
        }

        /// <summary>
        /// Cancels validation, which keeps focus on the check box, only when focus has just come
        /// from the Cancel button while the page viewer is full screen. The flag is cleared on
        /// every call, so later focus changes validate normally.
        /// </summary>
        private void ShowUnprocessedCheckBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = _justLeftCancelButton && _documentProcessView.PageDetailViewer.FullScreenOn;
            _justLeftCancelButton = false;
        }

        /// <summary>
        /// Disposes the processing view once, and only when called with disposing true. The finally
        /// block runs base.Dispose even if the view's Dispose throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        _documentProcessView.Dispose();
                    }
                }
                _disposed = true;
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #endregion

        #region Event Handler Classes

                #region Private Void Class Methods

                private void PageDetailViewer_Resize(object sender, EventArgs e)
                {
                    // Reassigns the current image to the viewer after every resize.
                    RefreshPageViewer();
                }

                /// <summary>
                /// Public so the host can push a newly assigned SelectedImage into the viewer.
                /// </summary>
                public void RefreshPageViewer()
                {
                    _documentProcessView.PageDetailViewer.Image = _selectedImage;
                }
                /// <summary>
                /// Rebuilds the page view with or without the unprocessed filter and rebuilds the
                /// list. It then selects and checks the first page so an action can apply to it at
                /// once. If the filter leaves no pages, nothing is selected. The host is notified
                /// last, after the list shows the new mode.
                /// </summary>
                private void ShowUnprocessedCheckBox_CheckedChanged(object sender, EventArgs e)
                {
                    _documentPageData = GetPageDataSource(_documentProcessView.ShowUnprocessedCheckBox.Checked);
                    RefreshDocumentPageList();

                    if (_documentProcessView.PageListView.Items.Count > 0)
                    {
                        _documentProcessView.PageListView.Focus();
                        _documentProcessView.PageListView.Items[0].Selected = true;
                        _documentProcessView.PageListView.Items[0].Checked  = true;
                    }

                    if (OnShowUnprocessedPagesOnlyChanged != null)
                        OnShowUnprocessedPagesOnlyChanged(this, e);
                }

                private void PageStatusTypeList_SelectedIndexChanged(object sender, EventArgs e)
                {
                    // OK is enabled exactly when a page status is chosen. This overrides the state
                    // DocumentActionList_SelectedIndexChanged set, so clearing the status disables
                    // OK even while an action is chosen.
                    _documentProcessView.OKButton.Enabled = (_documentProcessView.PageStatusTypeList.SelectedIndex > -1);
                }

                /// <summary>
                /// Clears any earlier validation message and sets which property panels show for
                /// the chosen action. With no action, panels 2 to 4 show disabled. Attach shows and
                /// enables 2 to 4, Change Page Status shows only 4, and Create New Document shows 2
                /// and 5. Panel 5 is hidden for every choice except Create.
                /// </summary>
                private void DocumentActionList_SelectedIndexChanged(object sender, EventArgs e)
                {
                    _messagePanel.Message = "";
                    _messagePanel.Visible = false;

                    if (_documentProcessView.DocumentActionList.SelectedIndex == -1)
                    {
                        _documentProcessView.PagePropPanel2.Visible = true;
                        _documentProcessView.PagePropPanel3.Visible = true;
                        _documentProcessView.PagePropPanel4.Visible = true;
                        _documentProcessView.PagePropPanel5.Visible = false;

                        _documentProcessView.PagePropPanel2.Enabled = false;
                        _documentProcessView.PagePropPanel3.Enabled = false;
                        _documentProcessView.PagePropPanel4.Enabled = false;

                        _documentProcessView.OKButton.Enabled       = false;
                    }
                    else if (_documentProcessView.DocumentActionList.SelectedIndex == DOCUMENT_ACTION_INDEX_ATTACH_TO_EXISTING_RECORD)
                    {
                        _documentProcessView.PagePropPanel2.Visible = true;
                        _documentProcessView.PagePropPanel3.Visible = true;
                        _documentProcessView.PagePropPanel4.Visible = true;
                        _documentProcessView.PagePropPanel5.Visible = false;

                        _documentProcessView.PagePropPanel2.Enabled = true;
                        _documentProcessView.PagePropPanel3.Enabled = true;
                        _documentProcessView.PagePropPanel4.Enabled = true;
                        _documentProcessView.OKButton.Enabled       = true;   
                    }
                    else if (_documentProcessView.DocumentActionList.SelectedIndex == DOCUMENT_ACTION_INDEX_CHANGE_PAGE_STATUS)
                    {
                        // Panels 2 and 3 are only hidden here, not disabled, so they keep whatever
                        // enabled state they had.
                        _documentProcessView.PagePropPanel2.Visible = false;
                        _documentProcessView.PagePropPanel3.Visible = false;
                        _documentProcessView.PagePropPanel4.Visible = true;
                        _documentProcessView.PagePropPanel5.Visible = false;
                        _documentProcessView.PagePropPanel4.Enabled = true;   
                        _documentProcessView.OKButton.Enabled       = true;    
                    }
                    else if (_documentProcessView.DocumentActionList.SelectedIndex == DOCUMENT_ACTION_INDEX_CREATE_NEW_DOCUMENT)
                    {
                        _documentProcessView.PagePropPanel2.Visible = true;
                        _documentProcessView.PagePropPanel2.Enabled = true;
                        _documentProcessView.PagePropPanel3.Visible = false;
                        _documentProcessView.PagePropPanel4.Visible = false;
                        _documentProcessView.PagePropPanel5.Visible = true;
                        _documentProcessView.PagePropPanel5.Enabled = true;

                        _documentProcessView.OKButton.Enabled             = true;
                        // Create starts each time with no document status and empty document
                        // notes, so validation requires a fresh status choice.
                        _documentProcessView.DocumentStatusTypeList.SelectedIndex = -1;
                        _documentProcessView.DocumentNotesTextBox.Text    = "";
                    }
                }

                /// <summary>
                /// A new record type relabels and enables the selector, then clears the chosen
                /// record so a key from the previous type cannot be attached under the new one.
                /// </summary>
                private void RecordTypeList_SelectedIndexChanged(object sender, EventArgs e)
                {
                    RefreshRecordSelector();
                    SetSelectedRecord(0, "");
                }

                private void RecordSelectorButton_Click(object sender, EventArgs e)
                {
                    OpenRecordSelector();
                }

                private void RecordLookupBox_ValidateText(object sender, Norvavo.Windows.Forms.ValidateTextEventArgs arg)
                {
                    // Dispatches on the numeric RecordTypeID of the selected type: 3 goes to the
                    // appointment lookup, 2 to encounter, 1 to patient, 5 to payment and 6 to
                    // provider. Any other value leaves arg untouched. SelectedValue must be set,
                    // and RefreshRecordSelector ties the lookup box's enabled state to that.
                    if ((int)_documentProcessView.RecordTypeList.SelectedValue == 3)
                    {
                        ValidateAppointmentLookupBox(arg);
                    }
                    else if ((int)_documentProcessView.RecordTypeList.SelectedValue == 2)
                    {
                        ValidateEncounterLookupBox(arg);
                    }
                    else if ((int)_documentProcessView.RecordTypeList.SelectedValue == 1)
                    {
                        ValidatePatientLookupBox(arg);
                    }
                    else if ((int)_documentProcessView.RecordTypeList.SelectedValue == 5)
                    {
                        ValidatePaymentLookupBox(arg);
                    }
                    else if ((int)_documentProcessView.RecordTypeList.SelectedValue == 6)
                    {
                        ValidateProviderLookupBox(arg);
                    }
                }

                /// <summary>
                /// Resolves typed text as an appointment ID inside a window from ten days back to
                /// the last minute of the 30th day ahead. MaxRecords of 2 is the fewest rows that
                /// can tell one match from several: 0 rows gives Failure, 1 gives Success and 2
                /// gives Ambiguous_Input. On Success the box shows the patient's name and the
                /// appointment's key becomes the selected record.
                /// </summary>
                private void ValidateAppointmentLookupBox(Norvavo.Windows.Forms.ValidateTextEventArgs arg)
                {
                    try
                    {
                        IAppointmentBroker broker                       = BrokerFactory.GetAppointmentBroker();
                        SearchCriteria     searchCriteria               = new SearchCriteria();
                        searchCriteria.Query                            = arg.Text;
                        searchCriteria.QueryDomain                      = AppointmentSearchQueryDomain.Id.ToString();
                        searchCriteria.MaxRecords                       = 2;
  
                        Cursor.Current = Cursors.WaitCursor;

                        QueryServiceResponse response = broker.GetAppointmentSummary(_practiceID, GetAppointmentStartDate(), GetAppointmentEndDate(), searchCriteria, AppointmentType.NotSet.ToString());
                        if (response.Success)
                        {
                            DataSet data = response.Data;
                            DataTable table = data.Tables[0];

                            // Adds an expression column built by DataHelper so the patient's name
                            // can be read from the first row as a single string.
                            table.Columns.Add("PatientName", typeof(string), DataHelper.PrefixedNameExpression("Patient"));
                            
                            // For example, query text that matches three appointments returns only
                            // two rows because of MaxRecords, which still maps to Ambiguous_Input
                            // and selects nothing.
                            arg.Response = data.Tables[0].Rows.Count == 0 ? LookupBox.ValidateResponses.Failure : data.Tables[0].Rows.Count == 1 ? LookupBox.ValidateResponses.Success : LookupBox.ValidateResponses.Ambiguous_Input;
                            if (arg.Response == LookupBox.ValidateResponses.Success)
                            {
                                arg.Text = Convert.ToString(data.Tables[0].Rows[0]["PatientName"]);
                                SetSelectedRecord(Convert.ToInt32(data.Tables[0].Rows[0]["AppointmentID"]), arg.Text);
                            }
                        }
                        else
                        {
                            // On a failed response the error is reported and arg.Response is left
                            // as the lookup box supplied it.
                            ExceptionHandler.HandleServiceResponseError(response, "", false);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(ex);
                    }
                    finally
                    {
                        // Restores the cursor on every path, exceptions included.
                        Cursor.Current = Cursors.Default;
                    }
                }

                /// <summary>
                /// Follows the appointment lookup's pattern, but by encounter ID across encounters
                /// of every status, sorted by EncounterID ascending. A single match shows the
                /// EncounterID itself and selects it.
                /// </summary>
                private void ValidateEncounterLookupBox(Norvavo.Windows.Forms.ValidateTextEventArgs arg)
                {
                    try
                    {
                        IEncounterBroker broker               = BrokerFactory.GetEncounterBroker();
                        SearchCriteria searchCriteria         = new SearchCriteria();
                        searchCriteria.Query                  = arg.Text;
                        searchCriteria.QueryDomain            = EncounterSearchQueryDomain.Id.ToString();
                        searchCriteria.MaxRecords             = 2;
  
                        Cursor.Current = Cursors.WaitCursor;

                        QueryServiceResponse response = broker.GetEncounterSummary(_practiceID, EncounterStatus.All, searchCriteria, "EncounterID", "ASC");
                        if (response.Success)
                        {
                            DataSet data = response.Data;

                            arg.Response = data.Tables[0].Rows.Count == 0 ? LookupBox.ValidateResponses.Failure : data.Tables[0].Rows.Count == 1 ? LookupBox.ValidateResponses.Success : LookupBox.ValidateResponses.Ambiguous_Input;
                            if (arg.Response == LookupBox.ValidateResponses.Success)
                            {
                                arg.Text = Convert.ToString(data.Tables[0].Rows[0]["EncounterID"]);
                                SetSelectedRecord(Convert.ToInt32(data.Tables[0].Rows[0]["EncounterID"]), arg.Text);
                            }
                        }
                        else
                        {
                            ExceptionHandler.HandleServiceResponseError(response, "", false);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(ex);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }

                /// <summary>
                /// Searches patients by name rather than ID. A single match shows the DisplayName
                /// and selects the PatientID; a name shared by two patients yields Ambiguous_Input
                /// and selects nothing.
                /// </summary>
                private void ValidatePatientLookupBox(Norvavo.Windows.Forms.ValidateTextEventArgs arg)
                {
                    try
                    {
                        IPatientBroker broker            = BrokerFactory.GetPatientBroker();
                        SearchCriteria searchCriteria    = new SearchCriteria();
                        searchCriteria.Query             = arg.Text;
                        searchCriteria.QueryDomain       = PatientSearchQueryDomain.Name.ToString();
                        searchCriteria.MaxRecords        = 2;

                        Cursor.Current = Cursors.WaitCursor;

                        QueryServiceResponse response = broker.GetPatientSummary(_practiceID, searchCriteria);
                        if (response.Success)
                        {
                            DataSet data = response.Data;

                            arg.Response = data.Tables[0].Rows.Count == 0 ? LookupBox.ValidateResponses.Failure : data.Tables[0].Rows.Count == 1 ? LookupBox.ValidateResponses.Success : LookupBox.ValidateResponses.Ambiguous_Input;
                            if (arg.Response == LookupBox.ValidateResponses.Success)
                            {
                                arg.Text = (String)data.Tables[0].Rows[0]["DisplayName"];
                                // The direct casts expect DisplayName to hold a string and
                                // PatientID an int. Any other column type throws
                                // InvalidCastException, which the catch reports.
                                SetSelectedRecord((int)data.Tables[0].Rows[0]["PatientID"], arg.Text);
                            }
                        }
                        else
                        {
                            ExceptionHandler.HandleServiceResponseError(response, "", false);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(ex);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }

                /// <summary>
                /// Looks up a payment by ID across every applied status. A single match shows and
                /// selects the PaymentID.
                /// </summary>
                private void ValidatePaymentLookupBox(Norvavo.Windows.Forms.ValidateTextEventArgs arg)
                {
                    try
                    {
                        IPaymentBroker broker         = BrokerFactory.GetPaymentBroker();
                        SearchCriteria searchCriteria = new SearchCriteria();
                        searchCriteria.Query          = arg.Text;
                        searchCriteria.QueryDomain    = PaymentSearchQueryDomain.Id.ToString();
                        searchCriteria.MaxRecords     = 2;

                        Cursor.Current = Cursors.WaitCursor;

                        QueryServiceResponse response = broker.GetPaymentSummary(_practiceID, PaymentAppliedStatus.All, searchCriteria);
                        if (response.Success)
                        {
                            DataSet data = response.Data;

                            arg.Response = data.Tables[0].Rows.Count == 0 ? LookupBox.ValidateResponses.Failure : data.Tables[0].Rows.Count == 1 ? LookupBox.ValidateResponses.Success : LookupBox.ValidateResponses.Ambiguous_Input;
                            if (arg.Response == LookupBox.ValidateResponses.Success)
                            {
                                arg.Text = Convert.ToString(data.Tables[0].Rows[0]["PaymentID"]);
                                SetSelectedRecord(Convert.ToInt32(data.Tables[0].Rows[0]["PaymentID"]), arg.Text);
                            }
                        }
                        else
                        {
                            ExceptionHandler.HandleServiceResponseError(response, "", false);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(ex);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }

                /// <summary>
                /// Looks up active individual providers by name. A Name expression column is added
                /// to the DOCTORS table first, and a single match shows that Name and selects the
                /// DoctorID.
                /// </summary>
                private void ValidateProviderLookupBox(Norvavo.Windows.Forms.ValidateTextEventArgs arg)
                {
                    try
                    {
                        IDoctorBroker broker          = BrokerFactory.GetDoctorBroker();
                        SearchCriteria searchCriteria = new SearchCriteria();
                        searchCriteria.Query          = arg.Text;
                        searchCriteria.QueryDomain    = DoctorSearchQueryDomain.Name.ToString();
                        searchCriteria.MaxRecords     = 2;

                        Cursor.Current = Cursors.WaitCursor;

                        QueryServiceResponse response = broker.GetDoctorSummary(_practiceID, searchCriteria, DoctorFilterType.IndividualOnly.ToString(), ActiveFilterType.ActiveOnly.ToString());
                        if (response.Success)
                        {
                            DataSet data = response.Data;
                            DataTable table = data.Tables["DOCTORS"];

                            table.Columns.Add("Name", typeof(string), DataHelper.DoctorNameExpression);

                            arg.Response = data.Tables[0].Rows.Count == 0 ? LookupBox.ValidateResponses.Failure : data.Tables[0].Rows.Count == 1 ? LookupBox.ValidateResponses.Success : LookupBox.ValidateResponses.Ambiguous_Input;
                            if (arg.Response == LookupBox.ValidateResponses.Success)
                            {
                                arg.Text = Convert.ToString(data.Tables[0].Rows[0]["Name"]);
                                SetSelectedRecord(Convert.ToInt32(data.Tables[0].Rows[0]["DoctorID"]), arg.Text);
                            }
                        }
                        else
                        {
                            ExceptionHandler.HandleServiceResponseError(response, "", false);
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(ex);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                }

                /// <summary>
                /// Clearing the box also clears the selected key, so validation then reports a
                /// missing record.
                /// </summary>
                private void RecordLookupBox_Cleared(object sender, System.EventArgs e)
                {
                    SetSelectedRecord(0, "");
                }

                private void RecordLookupBox_DoubleClicked(object sender, System.EventArgs e)
                {
                    // Opens record detail only for a resolved record whose text is visible. The
                    // host reads SelectedRecordID and SelectedRecordTypeID to know which record to
                    // open.
                    if ((_selectedRecordID > 0) && (_documentProcessView.RecordLookupBox.Text.Trim() != ""))
                    {
                        OpenRecordDetail();
                    }
                }

                private void PageListView_Leave(object sender, EventArgs e)
                {
                    // Sends focus from the page list straight to the action list, the next step of
                    // the workflow.
                    _documentProcessView.DocumentActionList.Focus();
                }

                private void DocumentProcessControl_Load(object sender, EventArgs e)
                {
                    // Selects and checks the first page so the first action has a target. Actions
                    // work on checked pages, not on merely selected ones.
                    if (_documentProcessView.PageListView.Items.Count > 0)
                    {
                        _documentProcessView.PageListView.Focus();
                        _documentProcessView.PageListView.Items[0].Selected = true;
                        _documentProcessView.PageListView.Items[0].Checked = true;
                    }
                }

                private void CancelTaskButton_Click(object sender, EventArgs e)
                {
                    // Rejects every change made to the DataSet since it was last accepted. This
                    // removes rows added by Attach and Create and restores edited page statuses
                    // and notes. The list and the status combo are rebuilt from the restored data
                    // before the host is told.
                    _documentDetailData.RejectChanges();
                    RefreshDocumentPageList();
                    RefreshPageStatusTypeList();

                    if (OnCancelTask != null)
                        OnCancelTask(this, new EventArgs());
                }

                private void OKButton_Leave(object sender, EventArgs e)
                {
                    // Moves focus to Save after OK, the step that follows applying actions.
                    _saveButton.Focus();
                }

                private void CancelTaskButton_Leave(object sender, EventArgs e)
                {
                    // Sends focus to the check box before arming the flag that lets the check
                    // box's next Validating be cancelled.
                    _documentProcessView.ShowUnprocessedCheckBox.Focus();
                    _justLeftCancelButton = true;
                }

                #endregion

                #region Public Void Class Methods
                    /// <summary>
                    /// Asks the viewer to apply its initial scale factor at a moment the host
                    /// chooses.
                    /// </summary>
                    public void AppliedInitialScaleFactor()
                    {
                        _documentProcessView.PageDetailViewer.ApplyInitialScaleFactor();
                    }
                #endregion

                #region Private Classes

                    #region Void Class Methods
                    private void OpenRecordDetail()
                    {
                        // Raised by a double-click on a resolved record.
                        if (OnRecordDetailInvoked != null)
                            OnRecordDetailInvoked(this, new EventArgs());
                    }

                    private void OpenRecordSelector()
                    {
                        // Raised by the selector button. SetSelectedRecord is public so a
                        // selection made in the host can be pushed back in.
                        if (OnSelectorInvoked != null)
                            OnSelectorInvoked(this, new EventArgs());
                    }

                    /// <summary>
                    /// With no type chosen, the selector button and the lookup box are disabled.
                    /// Otherwise both are enabled and the caption names the type, using the same
                    /// RecordTypeID values as the lookup dispatch. Any other value enables the
                    /// controls but keeps the previous caption.
                    /// </summary>
                    private void RefreshRecordSelector()
                    {
                        if (_documentProcessView.RecordTypeList.SelectedIndex < 0)
                        {
                            _documentProcessView.RecordSelectorButton.Text = "...";
                            _documentProcessView.RecordSelectorButton.Enabled = false;
                            _documentProcessView.RecordLookupBox.Enabled = false;
                        }
                        else
                        {
                            if ((int)_documentProcessView.RecordTypeList.SelectedValue == 3)
                            {
                                _documentProcessView.RecordSelectorButton.Text    = "Appointment...";
                            }
                            else if ((int)_documentProcessView.RecordTypeList.SelectedValue == 2)
                            {
                                _documentProcessView.RecordSelectorButton.Text    = "Encounter...";
                            }
                            else if ((int)_documentProcessView.RecordTypeList.SelectedValue == 1)
                            {
                                _documentProcessView.RecordSelectorButton.Text    = "Patient...";
                            }
                            else if ((int)_documentProcessView.RecordTypeList.SelectedValue == 5)
                            {
                                _documentProcessView.RecordSelectorButton.Text    = "Payment...";
                            }
                            else if ((int)_documentProcessView.RecordTypeList.SelectedValue == 6)
                            {
                                _documentProcessView.RecordSelectorButton.Text    = "Provider...";
                            }

                            _documentProcessView.RecordSelectorButton.Enabled = true;
                            _documentProcessView.RecordLookupBox.Enabled      = true;
                        }
                    }

                    #endregion

                    #region DataView Class Methods
                    /// <summary>
                    /// Builds a fresh view over DocumentFileInfo limited to the pages of Document
                    /// row 0, optionally only the unprocessed ones, and sorted by SortOrder. With
                    /// document ID 42 and the filter on, RowFilter reads DMSDocumentID = 42 AND
                    /// PageStatusTypeID = followed by the Unprocessed value. Pages copied into new
                    /// documents carry the new document's ID, so they never appear here.
                    /// </summary>
                    private DataView GetPageDataSource(bool showUnprocessedOnly)
                    {
                        DataRow drDocument = _documentDetailData.Tables["Document"].Rows[0];
                        DataView dvDocumentFileInfo = new DataView(_documentDetailData.Tables["DocumentFileInfo"]);

                        dvDocumentFileInfo.RowFilter = "DMSDocumentID = " + Convert.ToString(drDocument["DMSDocumentID"]);
                        if (showUnprocessedOnly)
                        {
                            dvDocumentFileInfo.RowFilter = dvDocumentFileInfo.RowFilter + " AND PageStatusTypeID = " + Convert.ToString((int)PageStatusTypes.Unprocessed);
                        }

                        dvDocumentFileInfo.Sort = "SortOrder";

                        return dvDocumentFileInfo;
                    }
                    #endregion

                    #region String Class Methods
                    /// <summary>
                    /// Looks up a status name through a separate view over the status table, so
                    /// this filter leaves the bound _pageStatusTypeData view untouched. An ID with
                    /// no matching row gives Unknown.
                    /// </summary>
                    private string GetPageStatusTypeNameByID(int pageStatusTypeID)
                    {
                        string statusName = "Unknown";
                        DataView dvPageStatusType = new DataView(_pageStatusTypeData.Table);

                        dvPageStatusType.RowFilter = "PageStatusTypeID = " + Convert.ToString(pageStatusTypeID);
                        if (dvPageStatusType.Count > 0)
                        {
                            DataRowView drvPageStatusType = dvPageStatusType[0];
                            statusName = Convert.ToString(drvPageStatusType["Name"]);
                        }
                        return statusName;
                    }
                    #endregion

                #endregion

            #region Public Propperties

                public string ErrorMessage
                {
                    // Reads and writes the same panel text ValidateUserInput sets, so the next OK
                    // click replaces whatever the host put there.
                    get { return _messagePanel.Message; }
                    set { _messagePanel.Message = value; }
                }

                /// <summary>
                /// Exposes the list so the host can read the selected or checked pages. SubItems[2]
                /// of each item holds the page's DMSFileInfoID.
                /// </summary>
                public ListView PageListView
                {
                    get { return _documentProcessView.PageListView; }
                }

                public int SelectedRecordID
                {
                    get { return _selectedRecordID; }
                }

                public int SelectedRecordTypeID
                {
                    // Returns 0 when no record type is selected; otherwise the selected
                    // RecordTypeID.
                    get { 
                        int recordTypeID = 0;
                        if (_documentProcessView.RecordTypeList.SelectedIndex > -1)
                        {
                            recordTypeID = Convert.ToInt32(_documentProcessView.RecordTypeList.SelectedValue);
                        }
                        return recordTypeID;
                    }
                }

                /// <summary>
                /// Stores the key and shows the name. A positive key moves focus to the page status
                /// list, the next input for Attach. Every clearing path calls this with 0 and empty
                /// text.
                /// </summary>
                public void SetSelectedRecord(int recordID, string recordName)
                {
                    _selectedRecordID = recordID;
                    _documentProcessView.RecordLookupBox.Text = recordName;

                    if (recordID > 0)
                    {
                        _documentProcessView.PageStatusTypeList.Focus();
                    }
                }

                /// <summary>
                /// The host may replace the view. The list is built from whatever it holds at the
                /// next refresh, and the next filter change or OK overwrites it.
                /// </summary>
                public DataView DocumentPageDataSource
                {
                    get { return _documentPageData; }
                    set { _documentPageData = value; }
                }

                public Leadtools.IRasterImage SelectedImage
                {
                    get { return _selectedImage; }
                    set { _selectedImage = value; }
                }
            #endregion

            #region Public Methods
                
                /// <summary>
                /// Gives the combo its own BindingContext, so its current position does not move
                /// with other controls bound to the same data. It then clears the selection so no
                /// status is preselected.
                /// </summary>
                public void RefreshPageStatusTypeList()
                {
                    _documentProcessView.PageStatusTypeList.BindingContext = new BindingContext();
                    _documentProcessView.PageStatusTypeList.DataSource = _pageStatusTypeData;
                    _documentProcessView.PageStatusTypeList.DisplayMember = "Name";
                    _documentProcessView.PageStatusTypeList.ValueMember = "PageStatusTypeID";

                    if (_documentProcessView.PageStatusTypeList.Items.Count > 0)
                    {
                        _documentProcessView.PageStatusTypeList.SelectedIndex = -1;
                    }
                }

                /// <summary>
                /// Binds only record types whose Visible column equals 1. SelectedValue is the
                /// RecordTypeID used by the lookup dispatch and written to the association row.
                /// </summary>
                private void RefreshRecordTypeList()
                {
                    DataView dv = DMSRecordTypeTable.GetDMSRecordTypes();
                    dv.RowFilter = "Visible = 1";

                    _documentProcessView.RecordTypeList.BindingContext = new BindingContext();
                    _documentProcessView.RecordTypeList.DataSource = dv;
                    _documentProcessView.RecordTypeList.DisplayMember = "Name";
                    _documentProcessView.RecordTypeList.ValueMember = "RecordTypeID";

                    if (_documentProcessView.RecordTypeList.Items.Count > 0)
                    {
                        _documentProcessView.RecordTypeList.SelectedIndex = -1;
                    }
                }

                /// <summary>
                /// Clears every input after an action. Setting DocumentActionList and
                /// RecordTypeList to -1 raises their SelectedIndexChanged handlers when the index
                /// actually changes. Those handlers disable the panels and OK and clear the
                /// selected record.
                /// </summary>
                private void ResetInputFields()
                {
                    _documentProcessView.DocumentActionList.SelectedIndex      = -1;
                    _documentProcessView.DocumentLabelTypeList.SelectedIndex   = -1;
                    _documentProcessView.DocumentNameTextBox.Text              = "";
                    _documentProcessView.RecordTypeList.SelectedIndex          = -1;
                    _documentProcessView.PageStatusTypeList.SelectedIndex      = -1;
                    _documentProcessView.PageNotesTextBox.Text                 = "";
                    _documentProcessView.DocumentStatusTypeList.SelectedIndex  = -1;
                    _documentProcessView.DocumentNotesTextBox.Text             = "";
                }

                private void RefreshDocumentActionList()
                {
                    // Rebuilds the action list in the order the DOCUMENT_ACTION_INDEX constants
                    // assume.
                    _documentProcessView.DocumentActionList.Items.Clear();
                    _documentProcessView.DocumentActionList.Items.Add(DOCUMENT_ACTION_TEXT_ATTACH_TO_EXISTING_RECORD);
                    _documentProcessView.DocumentActionList.Items.Add(DOCUMENT_ACTION_TEXT_CHANGE_PAGE_STATUS);
                    _documentProcessView.DocumentActionList.Items.Add(DOCUMENT_ACTION_TEXT_CREATE_NEW_DOCUMENT);
                }

                private void RefreshDocumentLabelList()
                {
                    _documentProcessView.DocumentLabelTypeList.BindingContext = new BindingContext();
                    // The selected label's ID becomes the DocumentLabelTypeID of each new
                    // document.
                    _documentProcessView.DocumentLabelTypeList.DataSource = DocumentLabelType.GetDocumentLabelTypes();
                    _documentProcessView.DocumentLabelTypeList.DisplayMember = "Name";
                    _documentProcessView.DocumentLabelTypeList.ValueMember = "DocumentLabelTypeID";

                    if (_documentProcessView.DocumentLabelTypeList.Items.Count > 0)
                    {
                        _documentProcessView.DocumentLabelTypeList.SelectedIndex = -1;
                    }
                }

                private void RefreshDocumentStatusTypeList()
                {
                    // Uses the base class binding helper with the status view fetched in the
                    // constructor.
                    AddComboboxBinding(_documentProcessView.DocumentStatusTypeList, _documentStatusTypeData, "Name", "DocumentStatusTypeID");

                    if (_documentProcessView.DocumentStatusTypeList.Items.Count > 0)
                    {
                        _documentProcessView.DocumentStatusTypeList.SelectedIndex = -1;
                    }
                }

                /// <summary>
                /// Rebuilds one unchecked item per page row, in view order. The item text shows
                /// Page plus the SortOrder, SubItems[1] holds the status name and SubItems[2] the
                /// DMSFileInfoID. Every action method reads SubItems[2] back to find the page row,
                /// so this column order must stay as it is.
                /// </summary>
                private void RefreshDocumentPageList()
                {
                    DataRowView drDocument;

                    _documentProcessView.PageListView.Items.Clear();
                    // Suspends repainting while items are added, so the list redraws once at
                    // EndUpdate.
                    _documentProcessView.PageListView.BeginUpdate();

                    for (int i = 0; i < _documentPageData.Count; i++)
                    {
                        drDocument = _documentPageData[i];
                        ListViewItem item = new ListViewItem();

                        item.Checked = false;
                        item.Text = "Page " + Convert.ToString(drDocument["SortOrder"]);
                        item.SubItems.Add(GetPageStatusTypeNameByID((int)drDocument["PageStatusTypeID"]));
                        item.SubItems.Add(Convert.ToString(drDocument["DMSFileInfoID"]));

                        _documentProcessView.PageListView.Items.Add(item);
                    }

                    _documentProcessView.PageListView.EndUpdate();
                }

                private void SetInstructionsText(string text)
                {
                    // Left-pads the text with INSTRUCTIONS_TEXT_OFFSET spaces.
                    _documentProcessView.InstructionTextLabel.Text = text.PadLeft(text.Length + INSTRUCTIONS_TEXT_OFFSET, ' ');
                }

                public bool ShowErrorMessage
                {
                    get { return _messagePanel.Visible; }
                    // Lets the host show or hide the message panel, for example after setting
                    // ErrorMessage.
                    set { _messagePanel.Visible = value; }
                }

                public bool ShowUnprocessedPagesOnly
                {
                    get { return _documentProcessView.ShowUnprocessedCheckBox.Checked; }
                    // Changing the value raises CheckedChanged, which rebuilds the list and
                    // notifies the host through OnShowUnprocessedPagesOnlyChanged.
                    set { _documentProcessView.ShowUnprocessedCheckBox.Checked = value; }
                }

                /// <summary>
                /// Dispatches the validated action. With no action selected nothing happens.
                /// </summary>
                private void UpdateDocumentInfo()
                {
                    if (_documentProcessView.DocumentActionList.SelectedIndex == DOCUMENT_ACTION_INDEX_ATTACH_TO_EXISTING_RECORD)
                    {
                        AttachDocumentToSelectedRecord();     
                    }
                    else if (_documentProcessView.DocumentActionList.SelectedIndex == DOCUMENT_ACTION_INDEX_CHANGE_PAGE_STATUS)
                    {
                        UpdateDocumentPageStatus();
                    }
                    else if (_documentProcessView.DocumentActionList.SelectedIndex == DOCUMENT_ACTION_INDEX_CREATE_NEW_DOCUMENT)
                    {
                        CreateNewDocument();
                    }
                }

                /// <summary>
                /// Splits the checked pages into a new document linked to the selected record. The
                /// new Document row copies type, properties and practice from row 0, takes its name
                /// and label from the inputs and its notes from the page notes box, and is marked
                /// Archived. Each checked page is copied under the new document as Unprocessed and
                /// renumbered from 1, while the original page gets the chosen page status. A
                /// DocumentToRecordAssociation row then links the new document to the record.
                /// </summary>
                private void AttachDocumentToSelectedRecord()
                {
                    // With nothing checked, the method returns before adding any rows, so no empty
                    // document is created.
                    if (_documentProcessView.PageListView.CheckedItems.Count < 1)
                    {
                        return;
                    }

                    int i;
                    ListViewItem item;

                    DataTable dtDocument = _documentDetailData.Tables["Document"];
                    DataRow drOldDocument = dtDocument.Rows[0];
                    DataRow drNewDocument = dtDocument.NewRow();

                    drNewDocument["DocumentName"]        = _documentProcessView.DocumentNameTextBox.Text.Trim();
                    drNewDocument["DocumentLabelTypeID"] = Convert.ToInt32(_documentProcessView.DocumentLabelTypeList.SelectedValue);
                    drNewDocument["DocumentStatusTypeID"]= (int)DocumentStatusTypes.Archived;
                    drNewDocument["DocumentTypeID"]      = drOldDocument["DocumentTypeID"];
                    drNewDocument["Properties"]          = drOldDocument["Properties"];
                    drNewDocument["PracticeID"]          = drOldDocument["PracticeID"];
                    drNewDocument["Notes"]               = _documentProcessView.PageNotesTextBox.Text.Trim();
                    // Keeps OriginalDMSDocumentID pointing at the first document in a chain. A
                    // split of a split inherits its parent's OriginalDMSDocumentID rather than the
                    // parent's own ID.
                    if(drOldDocument["OriginalDMSDocumentID"] != System.DBNull.Value)
                    {
                        drNewDocument["OriginalDMSDocumentID"] = drOldDocument["OriginalDMSDocumentID"];
                    }
                    else
                    {
                        drNewDocument["OriginalDMSDocumentID"] = drOldDocument["DMSDocumentID"];
                    }

                    // The new document's DMSDocumentID is read only after this Add. The page
                    // copies and the association row take that value.
                    dtDocument.Rows.Add(drNewDocument);

                    DataTable dtDocumentFileInfo = _documentDetailData.Tables["DocumentFileInfo"];
                    DataView dvSelectedDocumentFileInfo = new DataView(_documentDetailData.Tables["DocumentFileInfo"]);

                    // The status applied to the source pages, not to the copies.
                    int pageStatusTypeID = Convert.ToInt32(_documentProcessView.PageStatusTypeList.SelectedValue);
                    int pageOrdinalNumber = 0;

                    for (i = 0; i < _documentProcessView.PageListView.CheckedItems.Count; i++)
                    {
                        item = _documentProcessView.PageListView.CheckedItems[i];
                        // Finds the source row by the DMSFileInfoID in SubItems[2]. An item with
                        // no matching row is skipped and uses up no ordinal.
                        dvSelectedDocumentFileInfo.RowFilter = "DMSFileInfoID = " + item.SubItems[2].Text;

                        if (dvSelectedDocumentFileInfo.Count > 0)
                        {
                            // Example: checking pages 2, 5 and 7 gives copies with SortOrder 1, 2
                            // and 3, in checked-item order.
                            pageOrdinalNumber = pageOrdinalNumber + 1;

                            DataRowView drvSelectedDocumentFileInfo = dvSelectedDocumentFileInfo[0];
                            DataRow drNewDocumentFileInfo = dtDocumentFileInfo.NewRow();

                            drNewDocumentFileInfo["DMSFileInfoKey"] = drvSelectedDocumentFileInfo["DMSFileInfoKey"];
                            drNewDocumentFileInfo["DMSDocumentID"] = drNewDocument["DMSDocumentID"];
                            drNewDocumentFileInfo["PageStatusTypeID"] = (int)PageStatusTypes.Unprocessed;
                            drNewDocumentFileInfo["SortOrder"] = pageOrdinalNumber;
                            drNewDocumentFileInfo["Ext"] = drvSelectedDocumentFileInfo["Ext"];
                            drNewDocumentFileInfo["FileName"] = drvSelectedDocumentFileInfo["FileName"];
                            drNewDocumentFileInfo["MimeType"] = drvSelectedDocumentFileInfo["MimeType"];
                            drNewDocumentFileInfo["SizeInBytes"] = drvSelectedDocumentFileInfo["SizeInBytes"];
                            drNewDocumentFileInfo["OriginalFilename"] = drvSelectedDocumentFileInfo["OriginalFilename"];
                            drNewDocumentFileInfo["Notes"] = drvSelectedDocumentFileInfo["Notes"];
                            drNewDocumentFileInfo["ContentDescriptorId"] = drvSelectedDocumentFileInfo["ContentDescriptorId"];

                            dtDocumentFileInfo.Rows.Add(drNewDocumentFileInfo);

                            // With unprocessed-only on, any status other than Unprocessed removes
                            // the page from the list at the next refresh.
                            drvSelectedDocumentFileInfo["PageStatusTypeID"] = pageStatusTypeID;
                        }
                    }

                    DataTable dtDocumentToRecordAssociation = _documentDetailData.Tables["DocumentToRecordAssociation"];
                    DataRow drNewDocumentToRecordAssociation = dtDocumentToRecordAssociation.NewRow();

                    drNewDocumentToRecordAssociation["DMSDocumentID"] = drNewDocument["DMSDocumentID"];
                    // RecordTypeID and RecordID come from the selector state that validation
                    // required for Attach.
                    drNewDocumentToRecordAssociation["RecordTypeID"]  = Convert.ToInt32(_documentProcessView.RecordTypeList.SelectedValue);
                    drNewDocumentToRecordAssociation["RecordID"]      = _selectedRecordID;
                    dtDocumentToRecordAssociation.Rows.Add(drNewDocumentToRecordAssociation);
                }

                /// <summary>
                /// Works like AttachDocumentToSelectedRecord but adds no record link. The new
                /// document takes its status and notes from the document inputs, and the source
                /// pages are set to Normal instead of a chosen status.
                /// </summary>
                private void CreateNewDocument()
                {
                    if (_documentProcessView.PageListView.CheckedItems.Count < 1)
                    {
                        return;
                    }

                    int i;
                    ListViewItem item;

                    DataTable dtDocument = _documentDetailData.Tables["Document"];
                    DataRow drOldDocument = dtDocument.Rows[0];
                    DataRow drNewDocument = dtDocument.NewRow();

                    drNewDocument["DocumentName"]        = _documentProcessView.DocumentNameTextBox.Text.Trim();
                    drNewDocument["DocumentLabelTypeID"] = Convert.ToInt32(_documentProcessView.DocumentLabelTypeList.SelectedValue);
                    drNewDocument["DocumentStatusTypeID"] = Convert.ToInt32(_documentProcessView.DocumentStatusTypeList.SelectedValue);
                    drNewDocument["DocumentTypeID"]      = drOldDocument["DocumentTypeID"];
                    drNewDocument["Properties"]          = drOldDocument["Properties"];
                    drNewDocument["PracticeID"]          = drOldDocument["PracticeID"];
                    drNewDocument["Notes"]               = _documentProcessView.DocumentNotesTextBox.Text.Trim();
                    if (drOldDocument["OriginalDMSDocumentID"] != System.DBNull.Value)
                    {
                        drNewDocument["OriginalDMSDocumentID"] = drOldDocument["OriginalDMSDocumentID"];
                    }
                    else
                    {
                        drNewDocument["OriginalDMSDocumentID"] = drOldDocument["DMSDocumentID"];
                    }

                    dtDocument.Rows.Add(drNewDocument);

                    DataTable dtDocumentFileInfo = _documentDetailData.Tables["DocumentFileInfo"];
                    DataView dvSelectedDocumentFileInfo = new DataView(_documentDetailData.Tables["DocumentFileInfo"]);

                    // Source pages become Normal. The copies start as Unprocessed, so the new
                    // document has its own pages left to process.
                    int pageStatusTypeID  = Convert.ToInt32(PageStatusTypes.Normal);
                    int pageOrdinalNumber = 0;

                    for (i = 0; i < _documentProcessView.PageListView.CheckedItems.Count; i++)
                    {
                        item = _documentProcessView.PageListView.CheckedItems[i];
                        dvSelectedDocumentFileInfo.RowFilter = "DMSFileInfoID = " + item.SubItems[2].Text;

                        if (dvSelectedDocumentFileInfo.Count > 0)
                        {
                            pageOrdinalNumber = pageOrdinalNumber + 1;

                            DataRowView drvSelectedDocumentFileInfo = dvSelectedDocumentFileInfo[0];
                            DataRow drNewDocumentFileInfo = dtDocumentFileInfo.NewRow();

                            drNewDocumentFileInfo["DMSFileInfoKey"] = drvSelectedDocumentFileInfo["DMSFileInfoKey"];
                            drNewDocumentFileInfo["DMSDocumentID"] = drNewDocument["DMSDocumentID"];
                            drNewDocumentFileInfo["PageStatusTypeID"] = (int)PageStatusTypes.Unprocessed;
                            drNewDocumentFileInfo["SortOrder"] = pageOrdinalNumber;
                            drNewDocumentFileInfo["Ext"] = drvSelectedDocumentFileInfo["Ext"];
                            drNewDocumentFileInfo["FileName"] = drvSelectedDocumentFileInfo["FileName"];
                            drNewDocumentFileInfo["MimeType"] = drvSelectedDocumentFileInfo["MimeType"];
                            drNewDocumentFileInfo["SizeInBytes"] = drvSelectedDocumentFileInfo["SizeInBytes"];
                            drNewDocumentFileInfo["OriginalFilename"] = drvSelectedDocumentFileInfo["OriginalFilename"];
                            drNewDocumentFileInfo["Notes"] = drvSelectedDocumentFileInfo["Notes"];
                            drNewDocumentFileInfo["ContentDescriptorId"] = drvSelectedDocumentFileInfo["ContentDescriptorId"];

                            dtDocumentFileInfo.Rows.Add(drNewDocumentFileInfo);

                            drvSelectedDocumentFileInfo["PageStatusTypeID"] = pageStatusTypeID;
                        }
                    }
                }

                /// <summary>
                /// Edits the checked pages in place. The status is written only when the selected
                /// value is positive, but the notes are written to every checked page, so empty
                /// notes replace earlier ones.
                /// </summary>
                private void UpdateDocumentPageStatus()
                {
                    if (_documentProcessView.PageListView.CheckedItems.Count < 1)
                    {
                        return;
                    }

                    int i;
                    ListViewItem item;

                    DataView dvSelectedDocumentFileInfo = new DataView(_documentDetailData.Tables["DocumentFileInfo"]);
                    int pageStatusTypeID = Convert.ToInt32(_documentProcessView.PageStatusTypeList.SelectedValue);

                    for (i = 0; i < _documentProcessView.PageListView.CheckedItems.Count; i++)
                    {
                        item = _documentProcessView.PageListView.CheckedItems[i];
                        dvSelectedDocumentFileInfo.RowFilter = "DMSFileInfoID = " + item.SubItems[2].Text;
                        if (dvSelectedDocumentFileInfo.Count > 0)
                        {
                            DataRowView drvSelectedDocumentFileInfo = dvSelectedDocumentFileInfo[0];
                            if (pageStatusTypeID > 0)
                            {
                                drvSelectedDocumentFileInfo["PageStatusTypeID"] = pageStatusTypeID;
                            }
                            drvSelectedDocumentFileInfo["Notes"] = _documentProcessView.PageNotesTextBox.Text.Trim();
                        }
                    }
                }

                /// <summary>
                /// Collects every missing input for the chosen action instead of stopping at the
                /// first. Attach needs a label, a name, a record type, a resolved record and a page
                /// status; Change Page Status needs a page status; Create needs a label, a name and
                /// a document status. Example: Attach with only a name and a record type gives
                /// three lines, for label, record selection and page status. Only a missing action
                /// moves focus.
                /// </summary>
                private bool ValidateUserInput()
                {
                    bool isValid = true;
                    string errorMessage = "";

                    if (_documentProcessView.DocumentActionList.SelectedIndex < 0)
                    {
                        if (errorMessage != "")
                        {
                            errorMessage = errorMessage + "\n";
                        }
                        errorMessage = errorMessage + VALIDATION_ERROR_INVALID_ACTION;
                        isValid = false;
                        _documentProcessView.DocumentActionList.Focus();
                    }
                    else
                    {
                        if (_documentProcessView.DocumentActionList.SelectedIndex == DOCUMENT_ACTION_INDEX_ATTACH_TO_EXISTING_RECORD)
                        {
                            if (_documentProcessView.DocumentLabelTypeList.SelectedIndex < 0)
                            {
                                if (errorMessage != "")
                                {
                                    errorMessage = errorMessage + "\n";
                                }
                                errorMessage = errorMessage + VALIDATION_ERROR_INVALID_DOCUMENT_LABEL;
                                isValid = false;
                            }
                            if (_documentProcessView.DocumentNameTextBox.Text.Trim() == "")
                            {
                                if (errorMessage != "")
                                {
                                    errorMessage = errorMessage + "\n";
                                }
                                errorMessage = errorMessage + VALIDATION_ERROR_INVALID_DOCUMENT_NAME;
                                isValid = false;
                            }
                            if (_documentProcessView.RecordTypeList.SelectedIndex < 0)
                            {
                                if (errorMessage != "")
                                {
                                    errorMessage = errorMessage + "\n";
                                }
                                errorMessage = errorMessage + VALIDATION_ERROR_INVALID_RECORD_TYPE;
                                isValid = false;
                            }
                            // A record counts as chosen only when the key is at least 1 and the
                            // box also shows non-blank text.
                            if ((_selectedRecordID < 1) || (_documentProcessView.RecordLookupBox.Text.Trim() == ""))
                            {
                                if (errorMessage != "")
                                {
                                    errorMessage = errorMessage + "\n";
                                }
                                errorMessage = errorMessage + VALIDATION_ERROR_INVALID_RECORD_SELECTION;
                                isValid = false;
                            }
                        }

                        if (_documentProcessView.DocumentActionList.SelectedIndex == DOCUMENT_ACTION_INDEX_CREATE_NEW_DOCUMENT)
                        {
                            if (_documentProcessView.DocumentLabelTypeList.SelectedIndex < 0)
                            {
                                if (errorMessage != "")
                                {
                                    errorMessage = errorMessage + "\n";
                                }
                                errorMessage = errorMessage + VALIDATION_ERROR_INVALID_DOCUMENT_LABEL;
                                isValid = false;
                            }
                            if (_documentProcessView.DocumentNameTextBox.Text.Trim() == "")
                            {
                                if (errorMessage != "")
                                {
                                    errorMessage = errorMessage + "\n";
                                }
                                errorMessage = errorMessage + VALIDATION_ERROR_INVALID_DOCUMENT_NAME;
                                isValid = false;
                            }
                            if (_documentProcessView.DocumentStatusTypeList.SelectedIndex < 0)
                            {
                                if (errorMessage != "")
                                {
                                    errorMessage = errorMessage + "\n";
                                }
                                errorMessage = errorMessage + VALIDATION_ERROR_INVALID_DOCUMENT_STATUS;
                                isValid = false;
                            }
                        }
                        if ((_documentProcessView.DocumentActionList.SelectedIndex == DOCUMENT_ACTION_INDEX_ATTACH_TO_EXISTING_RECORD) ||
                            (_documentProcessView.DocumentActionList.SelectedIndex == DOCUMENT_ACTION_INDEX_CHANGE_PAGE_STATUS))
                        {
                            if (_documentProcessView.PageStatusTypeList.SelectedIndex < 0)
                            {
                                if (errorMessage != "")
                                {
                                    errorMessage = errorMessage + "\n";
                                }
                                errorMessage = errorMessage + VALIDATION_ERROR_INVALID_PAGE_STATUS;
                                isValid = false;
                            }
                        }
                    }

                    // On failure the panel is shown with the joined text; on success it is cleared
                    // and hidden.
                    if (!isValid)
                    {
                        _messagePanel.Visible = true;
                        _messagePanel.Message = errorMessage;
                    }
                    else
                    {
                        _messagePanel.Message = "";
                        _messagePanel.Visible = false;
                    }

                    return isValid;
                }

                private void SaveTaskButton_Click(object sender, EventArgs e)
                {
                    // Only notifies the host. The DataSet changes made by OK are left for the
                    // host's handler.
                    if (OnSaveTask != null)
                        OnSaveTask(this, e);
                }

                private void OKButton_Click(object sender, EventArgs e)
                {
                    // Apply sequence: validate, write the action into the DataSet, rebuild the
                    // page view with the current filter, rebuild the list, reset the inputs,
                    // reselect and check the first page, then notify the host. Invalid input
                    // returns before any DataSet change.
                    if (!ValidateUserInput())
                    {
                        return;
                    }

                    UpdateDocumentInfo();

                    // Recreated so the list shows the changed statuses under the current filter.
                    _documentPageData = GetPageDataSource(_documentProcessView.ShowUnprocessedCheckBox.Checked);
                    RefreshDocumentPageList();
                    // Resetting comes after the action has read the inputs, because it clears
                    // them.
                    ResetInputFields();

                    if (_documentProcessView.PageListView.Items.Count > 0)
                    {
                        _documentProcessView.PageListView.Focus();
                        _documentProcessView.PageListView.Items[0].Selected = true;
                        _documentProcessView.PageListView.Items[0].Checked  = true;
                    }

                    if (OnApplyChanges != null)
                        OnApplyChanges(this, e);
                }

                private void PageListView_SelectedIndexChanged(object sender, EventArgs e)
                {
                    // Forwarded so the host can respond to the newly selected page.
                    if (OnPageSelectionChanged != null)
                        OnPageSelectionChanged(this, e);
                }

            #endregion

                #region DataTime Class Methods

                /// <summary>
                /// Returns midnight today minus ten days. Run at 14:30 on the 15th, the start is
                /// 00:00 on the 5th.
                /// </summary>
                private DateTime GetAppointmentStartDate()
                {
                    DateTime time = DateTime.Now;
                    DateTime bom = new DateTime(time.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

                    return bom.AddDays(-10);
                }

                /// <summary>
                /// Returns midnight today plus 31 days minus one minute, which is 23:59 on the 30th
                /// day ahead. Run on the 1st of a 31-day month, the end is 23:59 on the 31st.
                /// </summary>
                private DateTime GetAppointmentEndDate()
                {
                    DateTime endDate;
                    DateTime time = DateTime.Now;
                    DateTime bom = new DateTime(time.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

                    endDate = bom.AddDays(31);
                    return endDate.AddMinutes(-1);
                }

                #endregion

                /// <summary>
                /// Lets the host return focus to the page list or the page status list. None and
                /// any other value do nothing.
                /// </summary>
                public void SetInputFocus(InputControl control)
                {
                    switch (control)
                    {
                        case InputControl.PageListView:
                            _documentProcessView.PageListView.Focus();
                            break;

                        case InputControl.PageStatusTypeList:
                            _documentProcessView.PageStatusTypeList.Focus();
                            break;
                    }
                }

                /// <summary>
                /// Fetches document status types through the general broker and returns the
                /// DefaultView of the DOCUMENTSTATUSTYPES table. On a failed response or an
                /// exception the error is reported and null is returned. The cursor is restored
                /// either way.
                /// </summary>
                private DataView GetDocumentStatusData()
                {
                    DataView dv = null;
                    try
                    {
                        Cursor.Current = Cursors.WaitCursor;

                        IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
                        QueryServiceResponse response = broker.GetDocumentStatusTypes();

                        if (!response.Success)
                        {
                            ExceptionHandler.HandleServiceResponseError(response, "", false);
                        }
                        else
                        {
                            dv = response.Data.Tables["DOCUMENTSTATUSTYPES"].DefaultView;
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler.HandleException(ex);
                    }
                    finally
                    {
                        Cursor.Current = Cursors.Default;
                    }
                    return dv;
                }


            #endregion
    }
}
