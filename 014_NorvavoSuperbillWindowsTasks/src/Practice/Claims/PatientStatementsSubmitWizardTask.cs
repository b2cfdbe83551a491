/*
 * Runs a five-step wizard that builds a batch of patient statements and then sends it to a
 * clearinghouse, saves it to a file or prints it to PDF. Step 1 collects criteria, either in a
 * native form or, when a feature flag is on, in an embedded HTML5 page. Step 2 asks the bill
 * broker to prepare the batch, and step 3 shows the patients in a checkbox grid. Step 4 writes the
 * grid edits back and performs the chosen delivery, and step 5 summarises the batch and can mark
 * it submitted on Finish. The transitions share `_step`, `_batchId`, `_cancelled` and
 * `_anyChanged`, and must run in step order because each one reads what the previous one stored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Data;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.Tasks.Advertising;
using Norvavo.Platform.CmdSendPatientStatementInstaMed;
using Newtonsoft.Json;
using Norvavo.Superbill.Windows.Tasks.PatientPaymentPortal;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.BatchStatementsMembers;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    [HelpTopicId("233")]
    [TaskName("Patient Statements Submit Wizard")]
    [SoftwareFeatureRestriction(SoftwareFeature.BillingModule)]
    public class PatientStatementsSubmitWizardTask : BaseWizardTaskController
	{
		#region Private Constants

        private const string _PatientGridColumnResourceName			= "Grid_PatientStatementsSubmitWizard_Patients.xml";

		private const string _MESSAGE_NO_PATIENT_STATEMENTS         = "Sorry, there aren't any patient statements with a balance meeting your criteria to send out.";
        private const string _MESSAGE_HINT_LIST                     = "Uncheck the box next to any patient that should not receive a patient statement.\nPlease note that patients who have opted out of text messages will not receive a statement via text message.";

		private const string _MESSAGE_WAIT_PREPARING_LIST			= "Please wait while the list of patients with an outstanding balance is being prepared...";
		private const string _MESSAGE_WAIT_STATEMENTS_SAVE			= "Please wait while the final patient statements are prepared to be saved to a file...";
		private const string _MESSAGE_WAIT_STATEMENTS_PRINT			= "Please wait while the final patient statements are prepared to be saved as a PDF...";
		private const string _MESSAGE_WAIT_STATEMENTS_SEND			= "Please wait while the final patient statements are prepared and submitted to clearinghouse...";
		private const string _MESSAGE_WAIT_CONFIRMATION				= "Please wait while the patient statements are marked as submitted...";

        private const string _MESSAGE_CONFIRM_STATEMENTS_SAVED      = "The statements have been saved. Would you like to mark them as submitted?";
        private const string _MESSAGE_CONFIRM_STATEMENTS_PRINTED    = "The statements have been printed to PDF.  Would you like to mark them as submitted?";

		private const string Message_InvalidClearinghouseLogin		= "Sorry, the system could not login to the clearinghouse. Please check to make sure the username and password are set correctly and try again.";

		private const string DEFAULT_NO_ITEMS_IN_LIST_MESSAGE       = "There are no items to show in this view.";
        private const string _INVALID_NUM_DAYS                      = "Sorry, the number of days is invalid.";

        private const string MESSAGE_NO_STATEMENT_SELECTED          = "No statement is selected.  Please select at least one statement before sending or saving.";
        private const string MESSAGE_INVALID_DELIVERY_OPTION        = "The patient(s) selected has invalid Delivery Option.  Please select only patients with a valid Delivery Option before sending or saving.";
        private const string MESSAGE_STATEMENT_SELECTED_Electronically             = "You have selected {0} total patients to receive statements. Continue with submission?";
        private const string MESSAGE_STATEMENT_SELECTED_Printing                    = "You have selected {0} total patients to print statements for. Continue?";
        private const string MESSAGE_STATEMENT_CANCEL               = "Are you sure you want to cancel out of the patient statement process?";
		private const string MESSAGE_SEND_TO_CLEARINGHOUSE_WARNING	= "WARNING: You will be charged a transaction fee for each patient statement that you submit for printing and mailing based on the pricing in effect for your account.  Once you submit this batch of patient statements, you will not be able to undo or cancel your order.\r\n\r\nAre you sure you want to submit your patient statements for printing and mailing now?";

        private const string style = @"
				<style>
					BODY
					{
						background: #E7ECF3;
					}

					.pagetext
					{
						color: #000000;
						font-family: arial, tahoma, trebuchet, verdana;
						font-size: 10pt;
						text-decoration: none;
						line-height : 21px; 
						padding-left: 20px;
					}

				</style>";

		private const string _step5SendHtmlFormat = @"<html><head>{0}</head><body><div class=""pagetext""> The new batch of <b>{1}</b> patient statements with a total amount billed of <b>{2}</b> was successfully sent to the clearinghouse for mailing.<br/><br/> Click <b>Finish</b> to close this task. </div></body></html>";
        private const string _step5SaveHtmlFormat = @"<html><head>{0}</head><body><div class=""pagetext""> The new batch of <b>{1}</b> patient statements with a total amount billed of <b>{2}</b> was successfully saved to file.<br/><br/> Click <b>Finish</b> to close this task. </div></body></html>";
        private const string _step5PrintHtmlFormat = @"<html><head>{0}</head><body><div class=""pagetext""> The new batch of <b>{1}</b> patient statements with a total amount billed of <b>{2}</b> was successfully printed to PDF.<br/><br/> Click <b>Finish</b> to close this task. </div></body></html>";
  
		#endregion

		#region Public Properties

		/// <summary>
		/// Fallback text for an empty list; it is held here and is not read anywhere else in this
		/// class.
		/// </summary>
		public string NoItemsInListMessage
		{
			get { return _noItemsInListMessage; }
			set { _noItemsInListMessage = value; }
		}
		/// <summary>
		/// Joins the fixed title with the step suffix, e.g. "Send Patient Statements " + "- Select
		/// Criteria". Step 5 replaces `_title` and clears `_secondTitle`.
		/// </summary>
		public override string Title
		{
			get { return _title + _secondTitle; }
		}
		/// <summary>
		/// Reads and writes the hint panel, which is only created in `stateToStep3`; calling this
		/// before step 3 has been built dereferences a null panel.
		/// </summary>
		public string ErrorMessage
		{
			get { return _messagePanel.Message; }
			set { _messagePanel.Message = value; }
		}
		/// <summary>
		/// Shows or hides the same step-3 message panel, so the same precondition holds: step 3
		/// must have been built first.
		/// </summary>
		public bool DisplayMessage
		{
			get { return _messagePanel.Visible; }
			set	{ _messagePanel.Visible = value; }
		}

        /// <summary>
        /// Minimum balance criterion, two-way bound to the step-1 balance box and passed to
        /// `PrepareStatementBatch`. Its starting value comes from the previous batch summary.
        /// </summary>
        public decimal Balance
        {
            get { return _minBalance; }
            set { _minBalance = value; }
        }

        /// <summary>
        /// Days criterion, bound to the step-1 days box through a positive-integer parser.
        /// `fillPreviousBatchSummary` overwrites it; when parsing fails there, `int.TryParse`
        /// leaves it at 0.
        /// </summary>
        public int Days
        {
            get { return _days; }
            set { _days = value; }
        }

        /// <summary>
        /// Maximum-statements criterion, bound like `Days` and sent to the broker with the other
        /// criteria when the batch is prepared.
        /// </summary>
        public int MaxStatements
        {
            get { return _maxStatements; }
            set { _maxStatements = value; }
        }


        #endregion

        #region Private Constructors & Destructor

        private string _noItemsInListMessage = DEFAULT_NO_ITEMS_IN_LIST_MESSAGE;
        private string _secondTitle = "- Select Criteria";

        private string _title = "Send Patient Statements ";

        /// <summary>
        /// Statement format id used for preparing, printing and submitting the batch.
        /// `getFormatData` replaces this initial value with the practice's preferred format
        /// whenever that query succeeds.
        /// </summary>
        private int _eFormatId = 13;

        /// <summary>
        /// Date of the previous batch, shown on step 1. It stays `DateTime.MinValue` when there is
        /// no previous batch or the summary query fails.
        /// </summary>
        private DateTime _dateLastStatement = DateTime.MinValue;

        private int _days = 30;
        private int _defaultDays = 30;
        private int _maxStatements = 4;
        private int _defaultMaxStatements = 4;
        /// <summary>
        /// Set to the task name in the constructor and not read elsewhere in this class.
        /// </summary>
        private string _columnDefinitionsName = "";



        /// <summary>
        /// The five tabs are added in step order, so tab index = step − 1; every state transition
        /// relies on this when it sets `_panels.SelectedIndex`. The broker queries run before
        /// `InitControls` because step 1 is constructed with `_patientCount`, the last statement
        /// date, the email and mail-house flags and `_defaultBillingSequenceId`, all of which they
        /// fill in.
        /// </summary>
        public PatientStatementsSubmitWizardTask(int practiceId, bool canSendPatientStatements)
        {
            _practiceId = practiceId;
            _canSendPatientStatements = canSendPatientStatements;
            // -1 marks that no batch has been prepared yet; `PopulateDetailData` replaces it with
            // the BatchID the broker returns.
            _batchId = -1;
            _columnDefinitionsName = TaskName;

            _panels = new PanelSwitchable();
            _panels.Dock = DockStyle.Fill;
            _wizard.CenterControl = _panels;

			_step1Panel = new Panel();
			_step1Panel.Dock = DockStyle.Fill;
			_panels.AddTab("- Select Criteria", _step1Panel);

			_step2Panel = new Panel();
			_step2Panel.Dock = DockStyle.Fill;
			_panels.AddTab("Step 2", _step2Panel);

			_step3Panel = new Panel();
			_step3Panel.Dock = DockStyle.Fill;
			_panels.AddTab("- Confirm Patient List", _step3Panel);

			_step4Panel = new Panel();
			_step4Panel.Dock = DockStyle.Fill;
			_panels.AddTab("Step 4", _step4Panel);

			_step5Panel = new Panel();
			_step5Panel.Dock = DockStyle.Fill;
			_panels.AddTab("Step 5", _step5Panel);

            getFormatData();
			fillPreviousBatchSummary();

            // Its returned DataSet is discarded here; `InitControls` calls it again to bind the
            // combo box.
            FetchBillingSequencesList();

            SetEmailEnabled();

            SetMailHouseEnabled();

            // One button is reused for every step. Its click is routed by `_step` in
            // `Event_ActionButtonClicked`, and `stateToStep3` later changes its caption.
            _actionButton = new Button();
            _actionButton.Text = "Show Patients";
            _actionButton.Click += new EventHandler(Event_ActionButtonClicked);
            _wizard.AddButton(_actionButton);

            InitControls();

            AddButtons(WizardButtons.Cancel);
      			
			// Records an analytics event with the delivery options that were resolved by the calls
			// above, so it must stay after `SetEmailEnabled` and `SetMailHouseEnabled`.
			AmplitudeClient.Track(
    			_practiceId, 
    			new AmplitudeEvent
    			{
    				EventType = "Billing: Patient Statements Wizard Loaded", 
    				EventProperties = new Dictionary<string, object>
    				{
      					{"HasPrintOption", _mailHouseOptionEnabled},
      					{"HasEmailOption", _emailOptionEnabled},
      					{"CanSendStatements", _canSendPatientStatements}
    				}
    			});
        }

       
      
        /// <summary>
        /// Hands control to another task by name through `OnSwitchTo`. The HTML page reaches this
        /// method both through the interop object and through an intercepted request.
        /// </summary>
        public void LaunchPatientStatementOptions()
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = "Electronic Patient Statements Options Browser";
            OnSwitchTo(request);
        }

        /// <summary>
        /// Switches to the "Patient Payments" task. It is reached from the HTML page in the same
        /// two ways as the options launcher.
        /// </summary>
        public void LaunchStripeSettings()
        {
            TaskRequest request = new TaskRequest();
            request.TaskName = "Patient Payments";
            OnSwitchTo(request);
        }

        /// <summary>
        /// Builds all five step controls. Step 1 is either the HTML5 plugin or the native criteria
        /// form, depending on a per-practice feature flag. `d` formats the last statement date as
        /// long date plus " at " plus long time, and only the native form uses it.
        /// </summary>
        private void InitControls()
        {
            string d = _dateLastStatement.ToLongDateString() + " at " + _dateLastStatement.ToLongTimeString();

            _galvatronStatements = CustomerSettingsController.IsFeatureEnabled(_practiceId, "dark-feature.pm-statements-wizard-galvatron");

            // In HTML mode the wizard's own button bar is hidden; the page drives navigation, and
            // `OnSubmitBatch` shows the bar again once a batch arrives.
            if (_galvatronStatements)
            {
                _wizard.ButtonPanelVisible = false;
                _htmlPlugin = new GalvatronHtml5Plugin(_practiceId, "/patient-statements-ui/#/send-statements", false);
                _htmlPlugin.PopupBehaviour = Norvavo.Superbill.Windows.Tasks.Plugins.GenericHtml5.PopupBehaviourType.NavigateDefaultBrowser;
                // The page can reach the task in two ways: by requesting special URLs, which are
                // caught in `HtmlPlugin_OnResourceRequested`, or by calling the JavaScript object
                // registered below under the name "statementTask".
                _htmlPlugin.Browser.OnResourceRequested += HtmlPlugin_OnResourceRequested;
                var javascriptObject = new JavascriptInterop(this.Control);
                javascriptObject.OnClose = () => { this.Close(); };
                javascriptObject.OnSubmitBatch = (string str) => { OnSubmitBatch(str); };
                javascriptObject.OnLaunchPortal = () => { LaunchPortal(); };
                javascriptObject.OnLaunchPatientStatementOptions = () => { LaunchPatientStatementOptions(); };
                javascriptObject.OnLaunchStripeSettings = () => { LaunchStripeSettings(); };
                _htmlPlugin.Browser.RegisterJavascriptObject("statementTask", javascriptObject);
                AttachPluginControl(_step1Panel, _htmlPlugin);
            }
            else
            {
                _step1 = new PatientStatementsSubmitWizardStep1(style, _patientCount, d, _emailOptionEnabled, _mailHouseOptionEnabled);
                _step1.Dock = DockStyle.Fill;


                // Binds the text box to this task's `Balance` property. Format shows the value as
                // currency, and Parse accepts only positive currency, so `PrepareStatementBatch`
                // later receives the parsed decimal.
                Binding balanceBinding = new Binding("Text", this, "Balance");
                _step1.Balance.DataBindings.Add(balanceBinding);
                balanceBinding.Format += new ConvertEventHandler(ConversionUtil.FormatCurrencyDecimalPlaces);
                balanceBinding.Parse += new ConvertEventHandler(ConversionUtil.ParseCurrencyPositive);


                Binding daysBinding = new Binding("Text", this, "Days");
                daysBinding.Parse += new ConvertEventHandler(ConversionUtil.ParseIntPositive);
                _step1.Days.DataBindings.Add(daysBinding);

                Binding maxStBinding = new Binding("Text", this, "MaxStatements");
                maxStBinding.Parse += new ConvertEventHandler(ConversionUtil.ParseIntPositive);
                _step1.Statements.DataBindings.Add(maxStBinding);

                _step1.billingSequenceComboBox.DisplayMember = "Description";
                _step1.billingSequenceComboBox.ValueMember = "BillingSequenceID";
                // The combo box lists billing sequences by Description and stores
                // BillingSequenceID, which `PopulateDetailData` later reads as an int. The
                // preselected value comes from the practice settings, or 3 when the practice has
                // none.
                _step1.billingSequenceComboBox.DataSource = FetchBillingSequencesList().Tables[0];
                _step1.billingSequenceComboBox.SelectedValue = _defaultBillingSequenceId;

                _step1Panel.Controls.Add(_step1);
            }
			
			// Steps 2 and 4 are plain wait panels; only their message labels and animations change
			// as the wizard moves.
			_step2 = new WizardStepWait();
            _step2.Dock = DockStyle.Fill;
			_step2.MessageLabel = _MESSAGE_WAIT_PREPARING_LIST;
			_step2Panel.Controls.Add(_step2);

            _step3 = new PatientStatementsSubmitWizardStep3();
            _step3.Dock = DockStyle.Fill;

            _step3Panel.Controls.Add(_step3);

            _step4 = new WizardStepWait();
            _step4.Dock = DockStyle.Fill;
            _step4Panel.Controls.Add(_step4);

            _step5 = new PatientStatementsSubmitWizardStep5();
            _step5.Dock = DockStyle.Fill;
            _step5Panel.Controls.Add(_step5);
        }

        /// <summary>
        /// Catches requests from the HTML page whose URL ends in a known suffix, cancels the
        /// request and runs the matching action on the UI thread. Requests with any other suffix
        /// pass through untouched.
        /// </summary>
        private void HtmlPlugin_OnResourceRequested(object sender, DataEventArgs<IHtml5RequestResponse> args)
        {
            var request = args.Data.Request;
            if (request.Url.EndsWith("/transfer_to_pm"))
            {
                // The request body is read before the request is cancelled; it carries the batch
                // JSON that `OnSubmitBatch` deserializes.
                var str = request.Body;
                args.Data.Cancel();
                // SuppressFlow keeps the current execution context from being captured into the
                // queued callback. RestoreFlow must run afterwards on the same thread.
                ExecutionContext.SuppressFlow();
                // The handler is raised by the browser rather than by the UI thread, so the work
                // is posted to `_control` with `BeginInvoke` instead of being run inline.
                _control.BeginInvoke(new Action(() =>
                {
                    OnSubmitBatch(str);
                }));
                ExecutionContext.RestoreFlow();
                return;
            }

            if (request.Url.EndsWith("/closetask"))
            {
                args.Data.Cancel();
                ExecutionContext.SuppressFlow();
                _control.BeginInvoke(new Action(() =>
                {
                    this.Close();
                }));
                ExecutionContext.RestoreFlow();
                return;
            }

            if (request.Url.EndsWith("/launchportal"))
            {
                args.Data.Cancel();
                ExecutionContext.SuppressFlow();
                _control.BeginInvoke(new Action(() =>
                {
                    LaunchPortal();
                }));
                ExecutionContext.RestoreFlow();
                return;
            }

            if (request.Url.EndsWith("/launchpatientstatementoptions"))
            {
                args.Data.Cancel();
                ExecutionContext.SuppressFlow();
                _control.BeginInvoke(new Action(() =>
                {
                    LaunchPatientStatementOptions();
                }));
                ExecutionContext.RestoreFlow();
                return;
            }
            if (request.Url.EndsWith("/launchstripesettings"))
            {
                args.Data.Cancel();
                ExecutionContext.SuppressFlow();
                _control.BeginInvoke(new Action(() =>
                {
                    LaunchStripeSettings();
                }));
                ExecutionContext.RestoreFlow();
                return;
            }
        }

        /// <summary>
        /// Asks the portal helper to start signup. A result that begins with "/" is not opened; any
        /// other result is passed to `Process.Start`, which hands it to the shell's default
        /// handler.
        /// </summary>
        private void LaunchPortal()
        {
            var result = PortalHelper.StartSignup(_practiceId);
            if (!result.StartsWith("/"))
            {
                System.Diagnostics.Process.Start(result);
            }
        }

        /// <summary>
        /// Entry point of the HTML path. The JSON becomes a `BatchStatements` model, and its
        /// DataSet replaces the native criteria form: `PopulateDetailData` uses it instead of
        /// calling the broker. The wizard then moves to step 2 and removes the plugin.
        /// </summary>
        private void OnSubmitBatch(string str)
        {
            var model = JsonConvert.DeserializeObject<BatchStatements>(str);
            _step1DataSet = model.ToDataSet();
            // AcceptChanges marks every row Unchanged, so later grid edits are tracked as
            // modifications of this baseline.
            _step1DataSet.AcceptChanges();
            _wizard.ButtonPanelVisible = true;
            stateToStep2();
            DetachPluginControl(_htmlPlugin);
        }

        /// <summary>
        /// Returns an empty DataSet when the call fails or throws, after the error has been
        /// reported. The wait cursor is reset in `finally`, so it is restored on every path.
        /// </summary>
        private DataSet FetchBillingSequencesList()
        {
            DataSet ds = new DataSet();
            IBillBroker broker = BrokerFactory.GetBillBroker();

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                QueryServiceResponse response = broker.GetBillingSequences(_practiceId);

                if (response.Success) ds = response.Data;
                else ExceptionHandler.HandleServiceResponseError(response);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return ds;
        }

        /// <summary>
        /// Only the first row of the first table is read. On failure the error is reported and the
        /// `_eFormatId` initial value stays in use.
        /// </summary>
        private void getFormatData()
        {
            try
            {
                IBillBroker broker = BrokerFactory.GetBillBroker();
                QueryServiceResponse response = broker.GetStatementFormats(_practiceId, true);

                if (response.Success)
                {
                    DataTable dt = response.Data.Tables[0];
                    DataRow dr = dt.Rows[0];
                    _eFormatId = (int)dr["PreferredFormatId"];
                }
                else ExceptionHandler.HandleServiceResponseError(response);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }

            }

        /// <summary>
        /// Loads the practice's previous-batch summary: the patient count and date for step 1, and
        /// the balance, days and max-statements criteria. A batch id of -1 paired with the practice
        /// id selects the practice-level summary.
        /// </summary>
        private void fillPreviousBatchSummary()
        {
            _patientCount = 0;
            _dateLastStatement = DateTime.MinValue;

            try
            {
            IBillBroker broker = BrokerFactory.GetBillBroker();
                QueryServiceResponse response = broker.GetStatementBatchSummary(-1, _practiceId);

                if (response != null)
                {
                    if (response.Success)
                    {
                        DataTable dt = response.Data.Tables[0];
                        DataRow dr = dt.Rows[0];

                        _patientCount = (int)dr["PatientCount"];

                        // A blank DateLastStatement, such as a DBNull whose string form is empty,
                        // is treated as "no previous statement" instead of being cast.
                        _dateLastStatement = (dr["DateLastStatement"].ToString().Trim().Equals("")) ? DateTime.MinValue : (DateTime)dr["DateLastStatement"];

                        // `TryParse` writes 0 into its out field when the text does not parse, so
                        // a missing setting becomes 0 rather than keeping the field's initial
                        // value.
                        decimal.TryParse(Convert.ToString(dr["MinimumAllowableBalance"]), out _minBalance);
                        int.TryParse(Convert.ToString(dr["DaysBetweenStatements"]), out _days);
                        int.TryParse(Convert.ToString(dr["MaxStatementsSent"]), out _maxStatements);

                        // The parsed values are also kept as defaults alongside the bound
                        // properties.
                        _defaultMinBalance = _minBalance;
                        _defaultDays = _days;
                        _defaultMaxStatements = _maxStatements;
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                    }
                }
            }
            catch (Exception)
            {
                // Silently swallow errors such as connection errors
            }

        }

        /// <summary>
        /// Resets all batch totals and then reloads them for `_batchId`; here the practice argument
        /// is -1. On failure the counters stay at zero, and step 5 shows those zeros.
        /// </summary>
        private void fillCurrentBatchSummary()
        { 
            _patientCount = 0;
            _batchTotalBalance = (decimal)0;
            _patientEmailedCount = 0;
            _patientPaperCount = 0;
            _patientPaperBalance = (decimal)0;
            _patientEmailBalance = (decimal)0;

            try
            {
                IBillBroker broker = BrokerFactory.GetBillBroker();
                QueryServiceResponse response = broker.GetStatementBatchSummary(_batchId, -1);

                if (response != null)
                {
                    if (response.Success)
                    {
                        DataTable dt = response.Data.Tables[0];
                        DataRow dr = dt.Rows[0];

                        _patientCount = (int)dr["PatientCount"];
                        _batchTotalBalance = (decimal)dr["BatchTotalBalance"];
                        _patientEmailedCount = (int)dr["PatientEmailedCount"];
                        _patientPaperCount = (int)dr["PatientPaperCount"];
                        _patientPaperBalance = (decimal)dr["PatientPaperBalance"];
                        _patientEmailBalance = (decimal)dr["PatientEmailBalance"];
                    }
                    else
                    {
                        ExceptionHandler.HandleServiceResponseError(response);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Returns false when no detail table could be built or when it has no rows; `stateToStep2`
        /// treats that as "nothing to send". Otherwise it loads the grid layout from an embedded
        /// resource, binds the table and hooks the grid events.
        /// </summary>
        protected bool PopulateStep3Browser()
		{
			bool foundStatements = false;
			DataTable table = PopulateDetailData();

			if(table != null)
			{
                if (table.Rows.Count == 0)
                {
                    return (false);
                }

				PatientStatementsSubmitWizardStep3 patientStatementStep3 = _step3;

				patientStatementStep3.GridSetupData = LoadDocumentFromResource(this.GetType(), _PatientGridColumnResourceName);

				patientStatementStep3.Grid.DataSource = table;

				patientStatementStep3.Grid.ColumnValueChanged += Grid_ColumnValueChanged;
                patientStatementStep3.Grid.LinkClicked += Grid_LinkClicked;

                // Kept so the binding position over the grid's data source is available to other
                // code.
                _bindingManager = patientStatementStep3.Grid.BindingContext[patientStatementStep3.Grid.DataSource];

				foundStatements = true;
			}

			return(foundStatements);
		}

		/// <summary>
		/// Writes the toggled checkbox value straight into the current row and ends the edit so the
		/// DataTable records the change. Throws when the grid has no current row.
		/// </summary>
		private void Grid_ColumnValueChanged(object sender, Norvavo.Superbill.Windows.UI.Controls.ColumnEventArgs args) {
			var rowView = _step3.GridBindingManager.Current as DataRowView;

			if (rowView == null)
				throw new ApplicationException("Current data row not valid when column value changed");
            
			var value = (bool) args.Value;
			rowView.Row[args.ColumnData.Field] = value;
			rowView.Row.EndEdit();

            // Set this flag to true to indicate some one has been selected/unselected
            _anyChanged = true;
		}

        /// <summary>
        /// A click on the patient name opens Patient Detail on its Account tab. A click in any
        /// other link column opens a modal Payment Browser queried by this patient id as PayerID.
        /// Ids below 1 are ignored.
        /// </summary>
        private void Grid_LinkClicked(object sender, GridBasic.GridLinkClickedEventArgs e)
        {
            var rowView = _step3.GridBindingManager.Current as DataRowView;
            if (rowView == null)
                throw new ApplicationException("Current data row not valid when column value changed");
            int patientId = Convert.ToInt32(rowView["PatientID"]);
            if (patientId < 1)
                return;
            
            var request = new TaskRequest();
            if (e.Field == "PatientDisplayName")
            {
                request.TaskName = "Patient Detail";
                var otherParams = new Hashtable();
				otherParams.Add("DefaultTab", "Account");
				request.Parameters = new ComplexDetailParameters(patientId, true, otherParams);
            }
            else
            {
                request.TaskName = "Payment Browser";
                request.RequestMode = RequestMode.Modal;
                GeneralParameters generalParams = new GeneralParameters();
                generalParams.Add("PracticeID", _practiceId, true);
                generalParams.Add("Query", patientId, true);
                generalParams.Add("QueryDomain", "PayerID", true);
                generalParams.Add("DisplayAllPayments", true, true);

            
                request.Parameters = generalParams;
            }

            OnSwitchTo(request);
        }



        /// <summary>
        /// Returns the patient detail table (result set 1) and, from the summary row (result set
        /// 0), stores `_batchId` and the drop date. The rows come either from the DataSet posted by
        /// the HTML page or from a batch the broker prepares from the native criteria.
        /// </summary>
        protected DataTable PopulateDetailData()
        {
            var broker = BrokerFactory.GetBillBroker();

            QueryServiceResponse response = null;

            if (_step1DataSet != null)
            {
                response = new QueryServiceResponse(_step1DataSet);
                // In the HTML path the delivery flags come from the first row of the summary
                // table, so that row must exist.
                _sendByPaper = (bool)response.Data.Tables[0].Rows[0]["SendByPaper"];
                _sendByEmail = (bool)response.Data.Tables[0].Rows[0]["SendByEmail"];
                _sendByText = (bool)response.Data.Tables[0].Rows[0]["SendByText"];
            }
            else
            {
                // Billing sequence ids map to delivery flags: ids 1, 2 and 4 set email, and ids 1,
                // 2 and 3 set paper. For example, 3 gives paper only and 4 gives email only. The
                // flags are only ever set to true here, never cleared.
                _selectedBillingSequenceId = (int)_step1.billingSequenceComboBox.SelectedValue;
                if (_selectedBillingSequenceId == 1 || _selectedBillingSequenceId == 2 || _selectedBillingSequenceId == 4)
                {
                    _sendByEmail = true;
                }
                if (_selectedBillingSequenceId == 1 || _selectedBillingSequenceId == 2 || _selectedBillingSequenceId == 3)
                {
                    _sendByPaper = true;
                }
                response = broker.PrepareStatementBatch(_practiceId, _eFormatId, Days, Balance, MaxStatements,_selectedBillingSequenceId);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return (null);
                }
            }

            

            // Both paths must produce exactly two tables; any other count throws to the caller,
            // which in `stateToStep2` reports it and stops the wait animation.
            if (response.Data.Tables.Count != 2)
                throw new ApplicationException("BillDataProvider_CreateStatementBatch should have 2 result sets");
                int.TryParse(Convert.ToString(response.Data.Tables[0].Rows[0]["BatchID"]), out _batchId);
                int dropOff = 4;
                // The drop date is now plus DaysBeforeDrop, e.g. 5 gives five days from now. If
                // the value does not parse, `_dateToDrop` keeps its previous value, which is null
                // on a first run, and the 4 written into `dropOff` is overwritten by the failed
                // parse.
                if (int.TryParse(Convert.ToString(response.Data.Tables[0].Rows[0]["DaysBeforeDrop"]), out dropOff))
                    _dateToDrop =  DateTime.Now.AddDays(dropOff);
          
           
          


            return response.Data.Tables[1];
        }

 

        /// <summary>
        /// Sends the grid table's entire DataSet, including the Active flags the user toggled, back
        /// to the broker so the batch on the server matches the selection. `stateToStep4` calls it
        /// before any send or save.
        /// </summary>
        protected void updateBatch()
        {
            var broker = BrokerFactory.GetBillBroker();
            var table = (DataTable) _step3.Grid.DataSource;
            var response = broker.UpdateStatementDetail(table.DataSet);
 
            if (!response.Success)
                ExceptionHandler.HandleServiceResponseError(response);
        }

        /// <summary>
        /// Fetches the printable batch content, the CONTENT column of the first row, and writes it
        /// to a file. SaveToFile asks for a path, while PrintLocally uses a new temp file. It
        /// returns null when the broker fails, the dialog is cancelled or an exception occurs, and
        /// `stateToStep4` uses that null to decide what to do next.
        /// </summary>
        private string SaveToFile(PatientStatementMode mode)
        {
            try
            {
                var broker = BrokerFactory.GetBillBroker();

                var response = broker.GetStatementBatchPrintData(_batchId, _eFormatId, _practiceId);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }

                var ds = response.Data;

                var content = ds.Tables[0].Rows[0]["CONTENT"] as string;

                string fileName;
                switch (mode)
                {
                    case PatientStatementMode.SaveToFile:
                        using (var browse = new SaveFileDialog())
                            fileName = browse.ShowDialog() == DialogResult.OK ? browse.FileName : null;
                        break;
                    case PatientStatementMode.PrintLocally:
                        fileName = System.IO.Path.GetTempFileName();
                        break;
                    default:
                        throw new System.NotImplementedException($"Unexpected statement mode when saving file: {mode}");
                }

                
                if (fileName == null)
                    return null;

                // `append` is false, so an existing file at the chosen path is overwritten.
                using (var sw = new StreamWriter(fileName, false))
                {
                    sw.Write(content);
                    sw.Flush();
                }

                return fileName;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException("There was an error generating statements", ex);
                return (null);
            }
        }

        /// <summary>
        /// Submits the prepared batch for the drop date. Returns false after reporting when the
        /// response is unsuccessful or the call throws. An exception whose message starts with the
        /// FTP login text gets the friendlier credentials message.
        /// </summary>
        protected bool SendToClearinghouse()
		{
            bool success = true;
            try
            {
                var broker = BrokerFactory.GetBillBroker();
                var response = broker.SubmitStatementBatch(_practiceId, _batchId, _eFormatId, _dateToDrop, null);

                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return false;
                }
            }
            catch (Exception ex)
            {
                if (ex.Message.StartsWith(@"Could not login to FTP host:"))
                {
                    ExceptionHandler.HandleException(Message_InvalidClearinghouseLogin);
                }
                else
                {
                    ExceptionHandler.HandleException("There was an error submitting patient statements to clearinghouse electronically", ex);
                }

                success = false;
            }

			return (success);
		}

        /// <summary>
        /// Marks the batch submitted. It loads the batch's bill/claim rows, creates one statement
        /// transaction per row while advancing the step-4 progress bar, and then confirms the batch
        /// in the way that fits the delivery mode. Returns false only when the initial query fails.
        /// </summary>
        private bool ConfirmStatementBatch(int batchId)
        {
            IBillBroker broker = BrokerFactory.GetBillBroker();

            QueryServiceResponse response = broker.GetPatientStatementBillsAndClaims(batchId);
            if (!response.Success)
            {
                ExceptionHandler.HandleServiceResponseError(response);
                return (false);
            }

            DataTable patientDataTable = response.Data.Tables["BillClaim"];

            _step4.MessageLabel = _MESSAGE_WAIT_CONFIRMATION;
            // The progress maximum equals the number of BillClaim rows, so after the loop the
            // counter reaches that count, e.g. 3 rows give progress 1, 2, 3 out of 3.
            _step4.ProgressMaximum = patientDataTable.Rows.Count;
            _step4.ProgressVisible = true;
            _step4.Refresh();

            System.Windows.Forms.MethodInvoker progressUpdater = new System.Windows.Forms.MethodInvoker(this.UpdatePatientStatementTransactionProgress);

            foreach (DataRow row in patientDataTable.Rows)
            {
                _currentStatementProgress++;
                // `Invoke` runs the updater synchronously on the control's thread before each
                // transaction is created.
                _step4.Invoke(progressUpdater);

                broker.CreatePatientStatementTransaction(batchId, (int)row["ClaimID"], (int)row["BillID"], row["StatementType"].ToString());
            }

            // Saved and locally printed batches use the "locally printed" confirmation together
            // with the practice id; every other mode uses the plain batch confirmation.
            if (this._step5.StatementMode == PatientStatementMode.PrintLocally || this._step5.StatementMode == PatientStatementMode.SaveToFile)
            {
                broker.ConfirmBillBatchLocallyPrinted(batchId, _practiceId);
            }
            else
            {
                broker.ConfirmBillBatch(batchId);
            }
            return (true);
        }

		private void UpdatePatientStatementTransactionProgress()
		{
			 _step4.Progress = _currentStatementProgress;
		}
	
		/// <summary>
		/// Parses XML read from a named resource in the "ColumnDefinitions" group into a DataSet;
		/// it is not called elsewhere in this class.
		/// </summary>
		protected virtual DataSet GetColumnData(string key)
		{
			DataSet ds = new DataSet();
			string xml = (string)LoadNamedResource(key, "ColumnDefinitions");
			ds.ReadXml(new StringReader(xml));
			return ds;
		}

		#endregion

		#region State Management

        /// <summary>
        /// Shows the wait panel and runs the batch preparation synchronously. When rows come back
        /// the wizard moves to step 3; when none do, it reports the empty result and closes the
        /// task. `_wizard.Refresh()` paints the wait panel before the blocking call.
        /// </summary>
        private void stateToStep2()
        {
        RemoveAllButtons();
        AddButtons(WizardButtons.Cancel);

        _panels.SelectedIndex = 1;
        _step = 2;

        UpdateTitle(Title);

        _step2.StartAnimation();
        _wizard.Refresh();
        try
        {
            if (PopulateStep3Browser())
            {
                stateToStep3();
            }
            else
            {
						AmplitudeClient.Track(
							_practiceId, 
							new AmplitudeEvent
							{
								EventType = "Billing: Patient Statements No Filtered Patients",
								EventProperties = new Dictionary<string, object>()
							});
                _step2.StopAnimation();
                // The caption falls back to the application name when no form is active.
                MessageBox.Show(_MESSAGE_NO_PATIENT_STATEMENTS, (Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"]));                
                this.Close();
                return;
            }
        }
        catch (Exception e)
        {
            // On an exception the wizard stays on the wait panel with only Cancel available, after
            // the animation has been stopped.
            _step2.StopAnimation();
				
            ExceptionHandler.HandleException(e);
        }
        }

        /// <summary>
        /// Builds the patient confirmation step. This is also the target when a save dialog is
        /// cancelled in step 4, so it rebuilds the message panel and buttons each time it runs.
        /// </summary>
        private void stateToStep3()
		{
			_step2.StopAnimation();

			RemoveAllButtons();
            // A cancel confirmed while step 2 was busy sets `_cancelled`, and the step-3 UI is
            // then not built.
            if (_cancelled) { return; }
            _messagePanel = new MessagePanel();
			_messagePanel.Visible = false;
			_messagePanel.Dock = DockStyle.Top;
			_messagePanel.DockPadding.All = 5;
			_messagePanel.DockPadding.Bottom = 0;

            ErrorMessage = _MESSAGE_HINT_LIST;
			_wizard.TopControl = _messagePanel;


            // The send button appears only when the practice may send statements. The save and
            // print actions are shown either way.
            if (_canSendPatientStatements)
            {
                _actionButton.Text = "Send Patient Statements";
                _wizard.AddButton(_actionButton);
            }

			AddButtons(WizardButtons.Cancel, null);
			_wizard.AddButton(new Separator());

			// With the flag on, save and print move into a context menu opened by "Other...";
			// otherwise they are two separate buttons. Both routes call the same handlers.
			bool showOtherActionsButton = _canSendPatientStatements && CustomerSettingsController.IsFeatureEnabled(_practiceId, "dark-feature.statements-group-other-actions");

			if (showOtherActionsButton)
			{
				SetupOtherActionsContextMenu();

				_otherBtn = new Button();
				_otherBtn.Text = "Other...";
				_otherBtn.Click += new EventHandler(Event_OtherBtnClicked);
				_wizard.AddButton(_otherBtn);
			}
			else
			{
				Button saveToFileBtn = new Button();
				saveToFileBtn.Text = "Save to File...";
				saveToFileBtn.Click += Event_SaveToFile;
				_wizard.AddButton(saveToFileBtn);

				Button printStatementsBtn = new Button();
				printStatementsBtn.Text = "Print Patient Statements";
				printStatementsBtn.Click += Event_PrintStatements;
				_wizard.AddButton(printStatementsBtn);
			}

            _panels.SelectedIndex = 2;
            _step = 3;
            _secondTitle = "- Confirm Patient List";
            UpdateTitle(Title);
		}

		private void SetupOtherActionsContextMenu()
		{
			_actionsContextMenu = new ContextMenuStrip();

			var saveToFileMenuItem = _actionsContextMenu.Items.Add("Save to File...");
			saveToFileMenuItem.Click += new EventHandler(Event_SaveToFile);

			var printPatientStatementsMenuItem = _actionsContextMenu.Items.Add("Print Patient Statements");
			printPatientStatementsMenuItem.Click += new EventHandler(Event_PrintStatements);

			_control.ContextMenuStrip = _actionsContextMenu;
		}

        /// <summary>
        /// Converts with `Convert.ToBoolean` and falls back to the default when the result is null.
        /// </summary>
        private bool safeParseToBool(object objectToParse, bool defaultValue=true)
        {
            bool? returnVal = Convert.ToBoolean(objectToParse);
            if (! returnVal.HasValue)
            {
                returnVal = defaultValue;
            }
            return (bool) returnVal;
        }

        /// <summary>
        /// Converts with `Convert.ToString` and falls back to the default when the result is null.
        /// </summary>
        private string safeParseToString(object objectToParse, string defaultValue = "")
        {
            string returnVal = Convert.ToString(objectToParse);
            if (returnVal == null)
            {
                returnVal = defaultValue;
            }
            return returnVal;
        }

        /// <summary>
        /// Converts with `Convert.ToInt64` and falls back to the default when the result is null;
        /// used for PatientID comparisons.
        /// </summary>
        private long safeParseToLong(object objectToParse, long defaultValue = 0)
        {
            long? returnVal = Convert.ToInt64(objectToParse);
            if (!returnVal.HasValue)
            {
                returnVal = defaultValue;
            }
            return (long)returnVal;
        }

        /// <summary>
        /// Sets Active on every row. Rows whose PatientID is in the list keep their current Active
        /// value, and every other row gets `value`. For example, with list {7, 9} and value false,
        /// row 7 keeps its flag and row 12 becomes false. An empty or null list applies `value` to
        /// every row.
        /// </summary>
        private void filterSelectionAllRows(DataTable sourceDataTable, bool value, IList<long> patientIDList=null)
        {
            if (patientIDList == null)
            {
                patientIDList = new List<long>();
            }
            bool val;
            foreach (DataRow row in sourceDataTable.Rows) {
                val = value;
                if (patientIDList.Count > 0 && patientIDList.Contains(safeParseToLong(row["PatientID"])))
                {
                    val = safeParseToBool(row["Active"]);
                }
                row.BeginEdit();
                row["Active"] = val;
                row.EndEdit();
            }

        }

        /// <summary>
        /// Collects the PatientID of each row visible in the view, in view order.
        /// </summary>
        private IList<long> getSelectedPatientIDs(System.Data.DataView filteredList)
        {
            IList<long> patientIDList = new List<long>();
            DataRow row;
            foreach (DataRowView rowView in filteredList)
            {
                row = rowView.Row;
                patientIDList.Add(safeParseToLong(row["PatientID"]));
            }
            return patientIDList;
        }

        /// <summary>
        /// Deactivates every row outside the filtered view and leaves rows inside it as they are,
        /// then flags the table as changed so `updateBatch` sends the result.
        /// </summary>
        private void selectFilteredRowsOnly(DataTable sourceDataTable, DataView filteredList)
        {
            IList<long> patientIDList = getSelectedPatientIDs(filteredList);
            filterSelectionAllRows(sourceDataTable, false, patientIDList);
            _anyChanged = true;
        }

		/// <summary>
		/// Validates the selection, asks for confirmation, and then performs the chosen delivery.
		/// Any early return leaves the wizard on step 3. After the wait panel is shown, the batch
		/// is updated and then sent, saved or printed.
		/// </summary>
		private void stateToStep4(PatientStatementMode mode)
		{
			AdvertisementHelper.Instance.ShowAdvertisementPopup(Advertisement.PatientStatements, SystemSettingsController.CustomerId, SystemSettingsController.UserId); 

			DataTable originalDataTable = (DataTable)_step3.Grid.DataSource;
			// The view counts only checked rows. The grid's own filter is ANDed in parentheses,
			// e.g. "Active = 1 AND (LastName LIKE 'A%')", so rows hidden by the user's filter are
			// not counted.
			DataView editedDataTable = new System.Data.DataView(originalDataTable);
			editedDataTable.RowFilter = "Active = 1";

			_filter = originalDataTable.DefaultView.RowFilter;
			if (!String.IsNullOrEmpty(_filter))
			{
				editedDataTable.RowFilter = editedDataTable.RowFilter + " AND (" + _filter + ")";
			}

			if (editedDataTable.Count < 1)
			{
                MessageBox.Show(this.Control, MESSAGE_NO_STATEMENT_SELECTED, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
            if(mode == PatientStatementMode.SendElectronically)
            {
                // The electronic mode also excludes rows whose StatementDelivery is 'None'. This
                // condition stays on the view, so the count shown below and the rows
                // `selectFilteredRowsOnly` keeps are narrowed by it too.
                editedDataTable.RowFilter = editedDataTable.RowFilter + " AND (StatementDelivery <> 'None')";
                if (editedDataTable.Count < 1)
                {
	            	AmplitudeClient.Track(
	            		_practiceId, 
	            		new AmplitudeEvent
	            		{
	            			EventType = "Billing: Patient Statements Invalid Delivery Option", 
	            			EventProperties = new Dictionary<string, object>
	            			{
                        		{"Source", "Wizard"},
                      			{"PatientsFiltered", originalDataTable.Rows.Count},
	                      		{"PatientsSelected", editedDataTable.Count},
	                      		{"SendByPaper", _sendByPaper},
	                      		{"SendByEmail", _sendByEmail},
	                      		{"SendByText", _sendByText}
                    		}
                  		});

                    MessageBox.Show(this.Control, MESSAGE_INVALID_DELIVERY_OPTION, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            // Saving to file asks no count confirmation here; the electronic and print modes show
            // the selected count and stop on No.
            if (mode != PatientStatementMode.SaveToFile)
            {
                string messageBox = (mode == PatientStatementMode.SendElectronically) ? string.Format(MESSAGE_STATEMENT_SELECTED_Electronically, editedDataTable.Count)
                    : string.Format(MESSAGE_STATEMENT_SELECTED_Printing, editedDataTable.Count);
                DialogResult result = MessageBox.Show(this.Control, messageBox, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo, MessageBoxIcon.Information);
                if (DialogResult.No == result)
                {
                    return;
                }
            }

            // The extra fee warning appears only for electronic sends when the paper flag was set
            // while the batch was built.
            if (mode == PatientStatementMode.SendElectronically && _sendByPaper)
            {
            	var warningAnswer = MessageBox.Show(this.Control, MESSAGE_SEND_TO_CLEARINGHOUSE_WARNING, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            	if (DialogResult.No == warningAnswer)
            	{
            		AmplitudeClient.Track(
            			_practiceId,
            			new AmplitudeEvent
            			{
            				EventType = "Billing: Patient Statements Aborted from Charge Warning",
            				EventProperties = new Dictionary<string, object>
            				{
	                            {"Source", "Wizard"},
	                            {"PatientsFiltered", originalDataTable.Rows.Count},
	                            {"PatientsSelected", editedDataTable.Count}
	                        }
	                    });
            	 	return;
            	}
            }

            DisplayMessage = false;
            ErrorMessage = "";
            RemoveAllButtons();
            // A cancel confirmed during the dialogs above stops the transition here, before the
            // wait panel is shown.
            if (_cancelled) { return; }
            AddButtons(WizardButtons.Cancel);

			_secondTitle = "";
			_panels.SelectedIndex = 3;
			_step = 4;

			switch(mode)
			{
				case PatientStatementMode.SendElectronically:
					_step4.MessageLabel = _MESSAGE_WAIT_STATEMENTS_SEND;
					break;

				case PatientStatementMode.SaveToFile:
					_step4.MessageLabel = _MESSAGE_WAIT_STATEMENTS_SAVE;
					break;
                case PatientStatementMode.PrintLocally:
                    _step4.MessageLabel = _MESSAGE_WAIT_STATEMENTS_PRINT;
                    break;
				default:
					throw new NotImplementedException("Unexpected patient statement mode in step 4.");
			}

			UpdateTitle(Title);

			_step4.StartAnimation();
			_wizard.Refresh();

			// Deactivation runs only when the grid has a user filter; without one the checkbox
			// edits alone define the selection.
			if (!String.IsNullOrEmpty(_filter))
			{
				selectFilteredRowsOnly(originalDataTable, editedDataTable);
			}

            // The batch must be updated before sending or saving because those calls work from
            // `_batchId` on the server, not from the grid.
            if (_anyChanged)
            {
                updateBatch();
            }
        
			switch (mode)
			{
				case PatientStatementMode.SendElectronically:
					if (this.SendToClearinghouse()) {
						stateToStep5(mode);
					}
					else
					{
						// A failed send goes through the base cancel path directly, so the "are
						// you sure" prompt in this class's override is not shown.
						_cancelled = true;
						stopAnimation();
                        base.OnCancelClicked();
					}
					break;

				case PatientStatementMode.SaveToFile:
					{
						var fileName = SaveToFile(mode);
						if (fileName != null)
						{
							// for save to file and printing locally, the statements have been printed but not confirmed to be sent
							// for send electronically, the statements are automatically confirmed, so we only need to go to step 5
							stateToStep5(mode);
						}
						else
						{
							// user did not provide a filename, go back to the step 3 and let the user modify
							stateToStep3();
							_step4.StopAnimation();
							_wizard.Refresh();
						}
					}
					break;
                case PatientStatementMode.PrintLocally:
					{
						var fileName = SaveToFile(mode);
						if (fileName != null)
						{
							// The PDF goes to the temp folder under a name built from the customer
							// id and a yyyyMMdd-HHmmss timestamp, so repeated prints do not
							// collide.
							string outputPdffileName = Path.Combine(Path.GetTempPath(), string.Format("Patient Statements {0}-{1:yyyyMMdd-HHmmss}.pdf", SystemSettingsController.CustomerId, DateTime.Now));
							new CmdSendPatientStatementInstaMed
							{
								IsDarkFeatureStatementPhoneSettingsEnabled = PracticeController.StatementPhoneSettingFeatureEnabled
							}.GeneratePDFFromBatchXml(fileName, outputPdffileName);

							// Opens the generated PDF with the shell's default handler before the
							// wizard moves to the summary.
							Process.Start(outputPdffileName);
							
                            // for save to file and printing locally, the statements have been printed but not confirmed to be sent
                            // for send electronically, the statements are automatically confirmed, so we only need to go to step 5
                            stateToStep5(mode);
						}
					}
                    break;
            }
        }

        /// <summary>
        /// Shows the summary step. It reloads the batch totals from the server, optionally embeds
        /// an upsell page for modes other than electronic sending, records analytics, and switches
        /// the buttons to Finish. `mode.Value` requires a non-null mode.
        /// </summary>
        private void stateToStep5(PatientStatementMode? mode)
        {
            if (_cancelled) { return; }

            fillCurrentBatchSummary();

            // A null mode also differs from SendElectronically, so it too counts as a
            // non-electronic mode in this check.
            var shouldShowUpsell = mode != PatientStatementMode.SendElectronically && CustomerSettingsController.IsFeatureEnabled(_practiceId, "dark-feature.manual-statements-confirmation-upsell");

            if (shouldShowUpsell)
            {
                _upsellBrowser = GenericHtml5Control.NewInstance();
            
                if (_upsellBrowser != null)
                {
                    _upsellBrowser.PopupClicked += (s, e) =>
                    {
                        var url = e.Data.ToString();
                        // Only http and https popup links are opened in the default browser and
                        // tracked; other schemes are ignored.
                        if (url.StartsWith("http://") || url.StartsWith("https://"))
                        {
                            Process.Start(url);
                            
                            AmplitudeClient.Track(
                                _practiceId, 
                                new AmplitudeEvent
                                {
                                    EventType = "Billing: Send Patient Statements - Confirmation Upsell Clicked",
                                    EventProperties = new Dictionary<string, object>
                                    {
                                        {"CanSendStatements", _canSendPatientStatements}
                                    }
                                });
                        }
                    };
               
                    _upsellBrowser.Dock = DockStyle.Fill;

                    // Navigation waits for the control's initialized event, so the browser is
                    // ready before the page is requested.
                    _upsellBrowser.OnInitalized += (s, args) => {
                        _upsellBrowser.Navigate("https://www.statements-vendor.example/inapp/patient-statements");
                    };

                    _step5.UpsellPanel.Controls.Add(_upsellBrowser);

                }
            }

            var originalDataTable = (DataTable)_step3.Grid.DataSource;
            
            AmplitudeClient.Track(
    			_practiceId, 
    			new AmplitudeEvent
    			{
    				EventType = "Billing: Send Patient Statements", 
    				EventProperties = new Dictionary<string, object>
    				{
      					{"Source", "Wizard"},
      					{"Mode", mode.ToString()},
      					{"SendByPaper", _sendByPaper},
      					{"SendByEmail", _sendByEmail},
      					{"SendByText", _sendByText},
      					{"BillingSequence", _selectedBillingSequenceId},
      					{"CanSendStatements", _canSendPatientStatements},
      					{"PatientsFiltered", originalDataTable.Rows.Count},
                      	{"PatientsSelected", _patientCount},
                        {"HasFilter", !String.IsNullOrEmpty(_filter)},
                        {"PatientsSelectedIsSubset", (_patientCount < originalDataTable.Rows.Count)}
    				}
    			});

            _step5.StatementMode = mode.Value;
            _step5.NumStatements = _patientCount;
            _step5.TotalAmountBilled = _batchTotalBalance;
            _step5.RebuildUI();

            _step4.StopAnimation();
            RemoveAllButtons();
            AddButtons(WizardButtons.Finish);

            _panels.SelectedIndex = 4;
            _step = 5;
            _title = "Patient Statements Sent";
            _secondTitle = "";
            UpdateTitle(Title);            
        }

        private void stateToFinish()
        {
            OnFinishClicked();
        }

        /// <summary>
        /// Finish is defined only on step 5. There, the batch is confirmed only when the summary
        /// step says the statements should be marked as sent, and the base finish then closes the
        /// wizard. Any other step throws.
        /// </summary>
        protected override void OnFinishClicked()
        {
            switch (_step)
            {
                case 5:
                    if (_step5.ShouldMarkPatientStatementsAsSent)
                    {
                        ConfirmStatementBatch(_batchId);
                    }
                    break;

                default:
                    throw new NotImplementedException("Behavior of Finish button is not defined for step " + _step);
            }

            base.OnFinishClicked();
        }

		#endregion
       
        /// <summary>
        /// Loads an XML document embedded in the calling assembly under the type's namespace plus
        /// ".Data." plus the file name, e.g.
        /// "Norvavo.Superbill.Windows.Tasks.Practice.Claims.Data.Grid_PatientStatementsSubmitWizard_Patients.xml".
        /// </summary>
        private static XmlDocument LoadDocumentFromResource(Type type, string name)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            XmlTextReader reader = new XmlTextReader(assembly.GetManifestResourceStream(type.Namespace + ".Data." + name));
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            return (doc);
        }

         /// <summary>
         /// `_cancelled` is set before the prompt and cleared again on No. While it is set,
         /// `stateToStep3`, `stateToStep4`, `stateToStep5` and `UpdateTitle` stop early. On Yes,
         /// any running animation is stopped and the step reached is tracked before the base cancel
         /// runs.
         /// </summary>
         protected override void OnCancelClicked()
        {
			_cancelled = true;
            DialogResult result = MessageBox.Show(this.Control, MESSAGE_STATEMENT_CANCEL, Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            if (DialogResult.No == result)
            {
                _cancelled = false;
                return;
            }

			stopAnimation();

			AmplitudeClient.Track(
  				_practiceId,
  				new AmplitudeEvent
  				{
  					EventType = "Billing: Patient Statements Wizard Cancelled",
   					EventProperties = new Dictionary<string, object>()
        			{
                        {"Step", _step}
                    }
                });
            
            base.OnCancelClicked();
        }

		/// <summary>
		/// Only the two wait steps, 2 and 4, run an animation; on other steps this does nothing.
		/// </summary>
		private void stopAnimation()
		{
			switch(_step)
			{
				case 2:
					_step2.StopAnimation();
					break;

				case 4:
					_step4.StopAnimation();
					break;
			}
		}

        /// <summary>
        /// Routes the shared action button by current step. On step 3 it means "send
        /// electronically"; steps with no case do nothing.
        /// </summary>
        private void Event_ActionButtonClicked(object sender, EventArgs e)
        {
            switch (_step)
            {
                case 1:
                    stateToStep2();
                    break;

                case 2:
                    stateToStep3();
                    break;

                case 3:
                    stateToStep4(PatientStatementMode.SendElectronically);
                    break;

                case 4:
                    stateToStep5(null);
                    break;

                case 5:
                    stateToFinish();
                    break;
            }
        }

		/// <summary>
		/// Opens the menu above the button: each item is taken as 21 pixels tall, so two items give
		/// an offset of −42 and the menu's bottom meets the button's top.
		/// </summary>
		private void Event_OtherBtnClicked(object sender, EventArgs e)
		{
            int height = 21 * _actionsContextMenu.Items.Count;
            _actionsContextMenu.Show(_otherBtn, new Point(0, -height));
		}

        /// <summary>
        /// Save is handled only on step 3; clicks on other steps are ignored.
        /// </summary>
        private void Event_SaveToFile(object sender, EventArgs e)
        {
            switch (_step)
            {
                case 3:
                    stateToStep4(PatientStatementMode.SaveToFile);
                    break;
            }
        }

        /// <summary>
        /// Unlike save, a print click outside step 3 throws.
        /// </summary>
        private void Event_PrintStatements(object sender, EventArgs eventArgs)
        {
            switch (_step)
            {
                case 3:
                    stateToStep4(PatientStatementMode.PrintLocally);
                    break;

                default:
                    throw new NotImplementedException("Behavior of PrintStatementsBtn is not defined for step " + _step);
            }
        }


        protected override void OnUnload()
        {
            // This may be called in a inner wizard step event, so we need to
            // make sure that it cancels two levels deep to avoid an infinite loop
            _cancelled = true;
            stopAnimation();
            // The HTML plugin is detached here as well, since the task can unload while the page
            // is still attached.
            DetachPluginControl(_htmlPlugin);
            base.OnUnload();
        }

        /// <summary>
        /// Once a cancel is in progress the title is no longer changed.
        /// </summary>
        private void UpdateTitle(string title)
		{
			if (!_cancelled) { SetTitle(title); }
		}

		/// <summary>
		/// The email option mirrors the broker's portal-payments flag for the practice; a null
		/// response or an exception leaves it false.
		/// </summary>
		private void SetEmailEnabled()
        {
            try
            {
                IBillBroker broker = BrokerFactory.GetBillBroker();
                GenericResponse<bool> genericResponse = broker.GetPortalPaymentsOn(_practiceId);
                if (genericResponse != null)
                {
                    _emailOptionEnabled = genericResponse.Response;
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// A non-null EStatementsVendorID enables the mail-house option. The default billing
        /// sequence is the practice's EStatementsBillingSequenceID, or 3 when that is null. `as
        /// Int32?` turns a DBNull into null, so empty columns take the fallback branch.
        /// </summary>
        private void SetMailHouseEnabled()
        {
            DataSet ds = new DataSet();
            try
            {
                IPracticeBroker broker = BrokerFactory.GetPracticeBroker();
                QueryServiceResponse practiceResponse = broker.GetPracticeAbridgedDetail(_practiceId);

                if (practiceResponse.Success)
                {
                    ds = practiceResponse.Data;

                    if (ds.Tables["PRACTICE"].DefaultView[0]["EStatementsVendorID"] as Int32? != null)
                    {
                        _mailHouseOptionEnabled = true;
                    }
                    if (ds.Tables["PRACTICE"].DefaultView[0]["EStatementsBillingSequenceID"] as Int32? != null)
                    {
                        _defaultBillingSequenceId = (int)ds.Tables["PRACTICE"].DefaultView[0]["EStatementsBillingSequenceID"];
                    }
                    else
                    {
                        _defaultBillingSequenceId = 3;
                    }
                }
                else
                {
                    ExceptionHandler.HandleServiceResponseError(practiceResponse);
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Releases the upsell browser when the task is finalized, if one was created.
        /// </summary>
        ~PatientStatementsSubmitWizardTask()
        {
            if (_upsellBrowser != null)
            {
                _upsellBrowser.Dispose();
            }
        }



		#region Private Fields

        private bool _emailOptionEnabled = false;
        private bool _mailHouseOptionEnabled = false;
        private int _selectedBillingSequenceId;
        private bool _sendByPaper;
        private bool _sendByEmail;
        private bool _sendByText;
        private int _practiceId;
		private int _batchId;
        /// <summary>
        /// Null until `PopulateDetailData` parses DaysBeforeDrop; passed to `SubmitStatementBatch`
        /// as the drop date.
        /// </summary>
        private DateTime? _dateToDrop;

        private bool _canSendPatientStatements;

        /// <summary>
        /// Holds the previous batch's count before step 3 and the current batch's count after
        /// `fillCurrentBatchSummary`.
        /// </summary>
        private int _patientCount;
        private decimal _batchTotalBalance;
		private int _patientEmailedCount;
        private int _patientPaperCount;
        private decimal _patientPaperBalance;
        private decimal _patientEmailBalance;
		
        private int _defaultBillingSequenceId;

        /// <summary>
        /// The grid's row filter captured in step 4, reused for deselection and for analytics in
        /// step 5.
        /// </summary>
        private string _filter;
        /// <summary>
        /// Set by a confirmed cancel, a failed send or unload; state transitions and title updates
        /// check it and stop.
        /// </summary>
        private bool _cancelled;

        /// <summary>
        /// Counts confirmed rows for the step-4 progress bar; only `ConfirmStatementBatch` advances
        /// it.
        /// </summary>
        private int _currentStatementProgress;

        private decimal _minBalance;
        private decimal _defaultMinBalance;

        private Button _actionButton;
		private Button _otherBtn;

		private ContextMenuStrip _actionsContextMenu;

		private MessagePanel _messagePanel;
		private PanelSwitchable _panels;
		private Panel _step1Panel;
		private Panel _step2Panel;
		private Panel _step3Panel;
		private Panel _step4Panel;
		private Panel _step5Panel;
		private PatientStatementsSubmitWizardStep1 _step1;
		private WizardStepWait _step2;
		private PatientStatementsSubmitWizardStep3 _step3;
		private WizardStepWait _step4;
		private PatientStatementsSubmitWizardStep5 _step5;
        private GenericHtml5Control _upsellBrowser;

        private GenericHtml5Plugin _htmlPlugin;

        private bool _galvatronStatements;
        /// <summary>
        /// Non-null only after the HTML page posts a batch; `PopulateDetailData` then reads its
        /// rows instead of asking the broker to prepare one.
        /// </summary>
        private DataSet _step1DataSet;
        #endregion

        # region Inner Classes
        /// <summary>
        /// Exposed to the embedded page as "statementTask". Each public method posts its callback
        /// to the UI thread through the control and ignores callbacks that were never assigned.
        /// </summary>
        private class JavascriptInterop
        {
            public Action OnClose;
            public Action<string> OnSubmitBatch;
            public Action OnLaunchPortal;
            public Action OnLaunchPatientStatementOptions;
            public Action OnLaunchStripeSettings;

            private Control _control;

            public JavascriptInterop(Control control)
            {
                _control = control;
            }

            public void Close()
            {
                if (OnClose != null)
                {
                    BeginInvoke(OnClose);
                }
            }

            public void LaunchPortal()
            {
                if (OnLaunchPortal != null)
                {
                    BeginInvoke(OnLaunchPortal);
                }
            }

            public void LaunchStripeSettings()
            {
                if (OnLaunchStripeSettings != null)
                {
                    BeginInvoke(OnLaunchStripeSettings);
                }
            }

            public void LaunchPatientStatementOptions()
            {
                if (OnLaunchPatientStatementOptions != null)
                {
                    BeginInvoke(OnLaunchPatientStatementOptions);
                }
            }

            /// <summary>
            /// The string argument is captured in a closure so the posted action can pass it on to
            /// `OnSubmitBatch`.
            /// </summary>
            public void SubmitBatch(string str)
            {
                if (OnSubmitBatch != null)
                {
                    BeginInvoke(new Action(() =>
                    {
                        OnSubmitBatch(str);
                    }));
                }
            }

            /// <summary>
            /// Wraps `Control.BeginInvoke` in the same suppress/restore pair as the request
            /// handler, so the posted callback does not capture the caller's execution context.
            /// </summary>
            private void BeginInvoke(Action action)
            {
                ExecutionContext.SuppressFlow();
                _control.BeginInvoke(action);
                ExecutionContext.RestoreFlow();
            }
        }
        #endregion


        /// <summary>
        /// Set when step 3 binds the grid, from the grid's BindingContext for its data source.
        /// </summary>
        protected BindingManagerBase _bindingManager;

        // Record if the a change (selected or unselected of a row)
        private bool _anyChanged = false;
    }
}
