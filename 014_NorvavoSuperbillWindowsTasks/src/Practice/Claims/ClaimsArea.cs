/*
 * Registers the claims, payments, refunds, capitated-account, clearinghouse and export tasks with
 * the base area controller, and wires menubar and toolbar shortcuts whose Tag carries the
 * TaskRequest to launch. When a request arrives, StartTask maps the request's full type name to a
 * concrete controller and feeds it the practice id and, for several tasks, a closing-the-books
 * date read fresh from the practice broker. StartExistingTask lets an already open claim browser
 * take new search criteria before the base class handles the request. Which shortcuts exist
 * depends on the constructor flags, two app settings and a per-practice feature check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Configuration;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters;
using Norvavo.Superbill.Windows.Tasks.Practice.Patients;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    /// <summary>
    /// An Area class for organizing tasks to Claims
    /// </summary>
	public class ClaimsArea : BaseAreaController
	{
	   /// <summary>
	   /// Set once in the constructor. Passed to almost every task, used to fetch the closing date,
	   /// and used in the patient-collections feature check.
	   /// </summary>
	   private int _practiceId;
       /// <summary>
       /// Read only when building the RPA portal task.
       /// </summary>
       private int _customerId;
       /// <summary>
       /// Handed to PatientStatementsSubmitWizardTask. The statements shortcut is registered
       /// whatever its value.
       /// </summary>
       private bool _canSendPatientStatements; 

       public static bool KMBUncollectibleFeatureEnabled;

        #region Closing Date

        /// <summary>
        /// Overwritten on every read of ClosingDate, which returns it right after assigning it, so
        /// it never holds a value between reads.
        /// </summary>
        private Domain.ClosingTheBooksDate _closingDate;
        /// <summary>
        /// Gets the closing date as a domain object.
        /// </summary>
        /// <value>The closing date.</value>
        private Norvavo.Superbill.Windows.Tasks.Domain.ClosingTheBooksDate ClosingDate
        {
            // Each read makes a broker round trip through GetClosingDate, so every task launched
            // gets the date as stored at that moment.
            get
            {
                DataView closingDatesDataView = GetClosingDate(_practiceId);
                // Falls back to an empty date when the lookup failed (null view), the table has no
                // rows, or the column is DBNull. Only the first row is consulted.
                if (closingDatesDataView != null && closingDatesDataView.Count > 0 && closingDatesDataView[0]["ClosingDate"] != DBNull.Value)
                {                    
                    // Unboxes the first row's ClosingDate as DateTime and passes true as the
                    // second constructor argument.
                    _closingDate = new Norvavo.Superbill.Windows.Tasks.Domain.ClosingTheBooksDate((DateTime)closingDatesDataView[0]["ClosingDate"], true);
                }
                else
                {
                    // Default-constructed date for the fallback cases above.
                    _closingDate = new Norvavo.Superbill.Windows.Tasks.Domain.ClosingTheBooksDate();
                }
                return _closingDate;

            }
        }

        #endregion
        
        /// <summary>
        /// Passed only to RPAPortalTask.
        /// </summary>
        private string _username = string.Empty;

		/// <summary>
		/// Stores the ids and flags, registers 23 task types, then builds the shortcuts.
		/// </summary>
		public ClaimsArea( int customerId, int practiceId, string userName, bool allowClearinghouseReports, bool canSendPatientStatements )
		{
            _customerId = customerId;
            _practiceId = practiceId;
            _username = userName;

            _canSendPatientStatements = canSendPatientStatements;

            // Each registered type needs a matching case string in StartTask. Otherwise launching
            // it falls through to the TypeLoadException in the default branch.
            RegisterTask(typeof(EncounterHomeTask));
            RegisterTask(typeof(ClaimBrowserTask));
            RegisterTask(typeof(ClaimDetailTask));
            RegisterTask( typeof( TimelyFilingTask ) );
            RegisterTask(typeof(PatientStatementDetailTask));
            RegisterTask(typeof(PaymentBrowserTask));
            RegisterTask(typeof(PaymentSelectorTask));
            RegisterTask(typeof(RefundBrowserTask));
            RegisterTask(typeof(CapitatedAccountBrowserTask));
            RegisterTask(typeof(CapitatedAccountDetailTask));
            RegisterTask(typeof(RefundsFromPaymentBrowserTask));
            RegisterTask(typeof(RefundDetailTask));
            RegisterTask(typeof(ReceivePaymentTaskNew));
            RegisterTask(typeof(ClearinghouseReportBrowserTask));            
            RegisterTask(typeof(ClearinghouseERADetailTask));
            RegisterTask(typeof(PatientStatementsSubmitWizardTask));
            RegisterTask(typeof(PatientCollectionsTask));
            RegisterTask(typeof(ClaimPrintingWizardTask));
            RegisterTask(typeof(SubmitElectronicClaimsWizardTask));
            RegisterTask(typeof(PaymentAuthorizationTask));
            RegisterTask(typeof(PaymentAuthorizationViewTask));
            RegisterTask(typeof(Bulk837ExportTask));
            RegisterTask(typeof(RPAPortalTask));
            // Must run after the fields are set, because it reads _practiceId for the
            // clearinghouse parameters and the patient-collections feature check.
            SetupShortcuts(allowClearinghouseReports);
        }

        /// <summary>
        /// Builds the controller for the request, wraps it in a TaskDescription, links that back
        /// onto request.RunningTask and records it in _runningTasks. Returns that description, or
        /// null for the RPA portal.
        /// </summary>
        protected override TaskDescription StartTask(TaskRequest request)
        {
            TaskDescription desc = null;
            GenericTaskController controller = null;
            // When cleared, the controller is still constructed but no description is made or
            // tracked.
            bool checkIfTaskIsAlreadyRunning = true;
            // Matches on the full type name string, so moving a task class to another namespace
            // stops its case from matching.
            switch (request.Type.ToString())
            {
                case "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.EncounterHomeTask":
                    controller = new EncounterHomeTask(_practiceId);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.ClaimBrowserTask":
                    // A missing or differently typed parameter object is replaced by a new
                    // ClaimBrowserTaskParameters, which is also written back to the request.
                    ClaimBrowserTaskParameters cbtp = request.Parameters as ClaimBrowserTaskParameters;
                    if (cbtp == null)
                    {
                        request.Parameters = cbtp=new ClaimBrowserTaskParameters();
                    }
                    // Updates an existing entry or adds a new one. A parameter object reused
                    // across launches, such as the claim-status shortcut's, therefore always
                    // carries the current practice id and closing date.
                    if (cbtp.ContainsKey("PracticeID"))
                    {
                        cbtp.Parameters["PracticeID"] = _practiceId;
                    }
                    else
                    {
                        cbtp.Add("PracticeID", _practiceId);
                    }
                    // ClosingDate is read in only one branch, so this costs one broker call.
                    if (cbtp.ContainsKey("ClosingDate"))
                    {
                        cbtp.Parameters["ClosingDate"] = ClosingDate;
                    }
                    else
                    {
                        cbtp.Add("ClosingDate", ClosingDate);
                    }
                    controller = new ClaimBrowserTask(cbtp);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.ClaimDetailTask":
                    // The parameters are expected to be SimpleDetailParameters. Their Id is
                    // converted to an int claim id.
                    SimpleDetailParameters claimDetailTaskParameters = request.Parameters as SimpleDetailParameters;
                    // Customer id and company name come from the static settings controllers, not
                    // from _customerId.
                    controller = new ClaimDetailTask(_practiceId, Convert.ToInt32(claimDetailTaskParameters.Id), this.ClosingDate, Norvavo.Superbill.Windows.Tasks.Controllers.SystemSettingsController.CustomerId, Norvavo.Superbill.Windows.Tasks.Controllers.CustomerSettingsController.CompanyName);                    
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.PatientStatementDetailTask":
                    SimpleDetailParameters patientStatementDetailTaskParameters = request.Parameters as SimpleDetailParameters;
                    controller = new PatientStatementDetailTask(_practiceId, Convert.ToInt32(patientStatementDetailTaskParameters.Id));
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.PaymentBrowserTask":
                    // Optional. With parameters present, the browser opens with a search. Without
                    // them it opens for the practice alone.
                    GeneralParameters paymentBrowserParameters = request.Parameters as GeneralParameters;            
                    if (paymentBrowserParameters != null)
                    {
                        //searching payment
                        string queryDomain = Convert.ToString(paymentBrowserParameters["QueryDomain"]);
                        string query = Convert.ToString(paymentBrowserParameters["Query"]);
                        bool displayAllPayments =  Convert.ToBoolean(paymentBrowserParameters["DisplayAllPayments"]);
                        // Convert.ToString(null) yields an empty string, so a null or empty
                        // QueryDomain becomes "ALL". Convert.ToBoolean(null) yields false for
                        // DisplayAllPayments.
                        queryDomain = string.IsNullOrEmpty(queryDomain) ? "ALL" : queryDomain;
                        controller = new PaymentBrowserTask(paymentBrowserParameters, queryDomain, query, displayAllPayments);
                    }
                    else
                    {
                        controller = new PaymentBrowserTask(_practiceId);
                    }                    
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.PaymentSelectorTask":
                    SelectorParameters selectorParameters = request.Parameters as SelectorParameters;
                    // Expects SelectorParameters and passes its Topic and DisplayText.
                    controller = new PaymentSelectorTask(_practiceId, selectorParameters.Topic, selectorParameters.DisplayText);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.RefundsFromPaymentBrowserTask":
                    PracticeParameters paymentIdParameters = request.Parameters as PracticeParameters;
                    // The payment id comes from the PracticeParameters Id, while the practice
                    // comes from _practiceId.
                    controller = new RefundsFromPaymentBrowserTask(_practiceId, paymentIdParameters.Id);
                    break;                
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.CapitatedAccountBrowserTask":
                    controller = new CapitatedAccountBrowserTask(_practiceId);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.CapitatedAccountDetailTask":
                    // These parameters usually come from a shortcut's TaskRequest, which is built
                    // once in SetupShortcuts and reused on every click. PracticeID and ClosingDate
                    // are therefore added to the Clone() result, not to request.Parameters.
                    GeneralParameters CapitatedAccountDetailParameter = ((GeneralParameters)request.Parameters).Clone() as GeneralParameters;
                    CapitatedAccountDetailParameter.Add("PracticeID", _practiceId);
                    CapitatedAccountDetailParameter.Add("ClosingDate", ClosingDate);
                    controller = new CapitatedAccountDetailTask(CapitatedAccountDetailParameter);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.RefundBrowserTask":
                    controller = new RefundBrowserTask(_practiceId);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.RefundDetailTask":
                    // Same clone-then-add pattern as the capitated account detail case.
                    GeneralParameters RefundDetailParameter = ((GeneralParameters)request.Parameters).Clone() as GeneralParameters;
                    RefundDetailParameter.Add("PracticeID", _practiceId);
                    RefundDetailParameter.Add("ClosingDate", ClosingDate);
                    controller = new RefundDetailTask(RefundDetailParameter);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.ReceivePaymentTaskNew":
                    // Same clone-then-add pattern for the receive-payment task.
                    GeneralParameters receivePaymentParameter = ((GeneralParameters)request.Parameters).Clone() as GeneralParameters;
                    receivePaymentParameter.Add("PracticeID", _practiceId);
                    receivePaymentParameter.Add("ClosingDate", ClosingDate);
                    controller = new ReceivePaymentTaskNew(receivePaymentParameter);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.ClearinghouseReportBrowserTask":
                    // Supplied parameters are cast to GeneralParameters and used unchanged.
                    if (request.Parameters != null)
                    {
                        controller = new ClearinghouseReportBrowserTask(_practiceId, (GeneralParameters)request.Parameters);
                    }
                    else
                    {
                        // Defaults match the clearinghouse shortcut's parameters: this practice
                        // with the Claim query area. They are stored back on the request.
                        GeneralParameters par = new GeneralParameters();
                        par.Add("PracticeID", _practiceId);
                        par.Add("QueryArea", ClearinghouseResponseTypeSearchQueryDomain.Claim);
                        request.Parameters = par;
                        controller = new ClearinghouseReportBrowserTask(_practiceId, par);
                    }
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.ClearinghouseERADetailTask":                    
                    GeneralParameters par2 = request.Parameters as GeneralParameters;                    
                    // The parameters may be null here. The area itself is passed to the task.
                    controller = new ClearinghouseERADetailTask(par2, this);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.PatientStatementsSubmitWizardTask":
                    controller = new PatientStatementsSubmitWizardTask(_practiceId, _canSendPatientStatements);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.PatientCollectionsTask":
                    // The parameters are optional. The as-cast passes null when they are absent or
                    // of another type.
                    controller = new PatientCollectionsTask(_practiceId, request.Parameters as GeneralParameters);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.ClaimPrintingWizardTask":
                    controller = new ClaimPrintingWizardTask(_practiceId);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.SubmitElectronicClaimsWizardTask":
                    controller = new SubmitElectronicClaimsWizardTask(_practiceId);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.PaymentAuthorizationTask":
                    // Four required keys, each unboxed with a direct cast. The boxed types must
                    // match exactly: an AMOUNT boxed as double rather than decimal throws
                    // InvalidCastException.
                    GeneralParameters authParams = (GeneralParameters)request.Parameters;
                    Int32 paymentId = (Int32)authParams["PAYMENTID"];
                    Int32 patientId = (Int32)authParams["PATIENTID"];
                    Decimal amount = (Decimal)authParams["AMOUNT"];
                    ChargeModes mode = (ChargeModes)authParams["MODE"];

                    controller = new PaymentAuthorizationTask(_practiceId, paymentId, patientId, amount, mode);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.PaymentAuthorizationViewTask":
                    // Both the id and the edit flag come from SimpleDetailParameters.
                    Int32 InstaMedTransactionId = ((SimpleDetailParameters)request.Parameters).Id;
                    Boolean Edit = ((SimpleDetailParameters)request.Parameters).Edit;

                    controller = new PaymentAuthorizationViewTask(_practiceId, InstaMedTransactionId, Edit);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.TimelyFilingTask":
                    // Passed through without adding a practice id or closing date.
                    GeneralParameters timelyFilingTaskParameters = (GeneralParameters)request.Parameters;
                    controller = new TimelyFilingTask(timelyFilingTaskParameters);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.Bulk837ExportTask":
                    controller = new Bulk837ExportTask(_practiceId);
                    break;
                case "Norvavo.Superbill.Windows.Tasks.Practice.Encounters.RPAPortalTask":
                    controller = new RPAPortalTask(_username, _customerId, _practiceId);
                    // Skips creating and tracking a description, so the caller gets null for this
                    // task.
                    checkIfTaskIsAlreadyRunning = false;
                    break;
                default:
                    // Reached by any type with no case above, including a registered type whose
                    // name string differs.
                    throw new TypeLoadException("Could not find or launch task type " + request.Type.ToString());
            }//end switch

            // Only the RPA portal case reaches this return.
            if (checkIfTaskIsAlreadyRunning == false)
            {
                return null;
            }

            if (controller != null)
            {
                // GetTaskDescription wraps the controller. Linking it onto the request lets
                // StartExistingTask reach the live controller through RunningTask.Task.
                desc = GetTaskDescription(controller, request);
                request.RunningTask = desc;
                _runningTasks.Add(desc);
            }

            return desc;
        }

        /// <summary>
        /// Runs for a request whose task is already running. Only the claim browser gets special
        /// handling. Every type then goes to the base implementation.
        /// </summary>
        protected override void StartExistingTask(TaskRequest request)
        {
            string servicreReqest = request.Type.ToString();
            switch (servicreReqest)
            {
                case "Norvavo.Superbill.Windows.Tasks.Practice.Claims.ClaimBrowserTask":
                    GeneralParameters parameters = request.Parameters as GeneralParameters;
                    // Search criteria are applied only when the parameters are GeneralParameters
                    // and contain SearchCriteria. Otherwise the running browser is left as it is.
                    if (parameters != null && parameters.ContainsKey("SearchCriteria"))
                    {
                        // RunningTask.Task is assumed to be the ClaimBrowserTask built in
                        // StartTask.
                        ClaimBrowserTask claimBrowserTask = (ClaimBrowserTask)request.RunningTask.Task;
                        claimBrowserTask.ClaimSearchCriteria = (SearchCriteria)parameters["SearchCriteria"];
                    }
                    break;
            }

            // Called after the criteria update, so the base handling sees the browser already
            // updated.
            base.StartExistingTask(request);            
        }

       /// <summary>
       /// Each shortcut routes its click to Event_StartTask, or to the statements handler, with its
       /// Tag holding the TaskRequest. That TaskRequest object is created here once and reused on
       /// every click.
       /// </summary>
       private void SetupShortcuts(bool allowClearinghouseReports)
       {
        ShortcutEntry sc;

        sc = new ShortcutEntry( "&Track Claim Status...", new EventHandler(this.Event_StartTask),
            ShortcutEntry.UniversalHotkey( "claims-track" ), new ShortcutLocation[] { 
                new ShortcutLocation("menubar", "encounters", "claims-track"),
                new ShortcutLocation("toolbar", "claims-track")
            } );
        // An empty ClaimBrowserTaskParameters lets the as-cast in StartTask succeed, and the
        // practice id and closing date are filled in at launch.
        sc.Tag = new TaskRequest("Claim Browser");
        ((TaskRequest)sc.Tag).Parameters = new ClaimBrowserTaskParameters();
        sc.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Claim_Find");
        RegisterShortcut(sc);

        sc = new ShortcutEntry("Find &Payments...", new EventHandler(this.Event_StartTask),
            ShortcutEntry.UniversalHotkey("payments-find"), new ShortcutLocation[] { 
                new ShortcutLocation("menubar", "encounters", "payments-find")              
            });
        sc.Tag = new TaskRequest("Payment Browser");
        sc.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Payment_Find");
        RegisterShortcut(sc);
        
        sc = new ShortcutEntry( "&Receive Payment...", new EventHandler(this.Event_StartTask),
            ShortcutEntry.UniversalHotkey( "payments-receive" ), new ShortcutLocation[] { 
                new ShortcutLocation("menubar", "encounters", "payments-receive"),
                new ShortcutLocation("toolbar", "payments-receive")
            } );
            
            GeneralParameters receivePaymentTaskParameter = new GeneralParameters(); 
            // StartTask clones these and adds PracticeID and ClosingDate before building
            // ReceivePaymentTaskNew.
            receivePaymentTaskParameter.Add("PaymentID", -1, true);
            receivePaymentTaskParameter.Add("Editing", false);
            TaskRequest taskRequestRecievePaymentTaskNew = new TaskRequest("Receive Payment New");           
            taskRequestRecievePaymentTaskNew.Parameters = receivePaymentTaskParameter;
            
            sc.Tag = taskRequestRecievePaymentTaskNew;
        sc.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Payment_New");
        RegisterShortcut(sc);
        
        sc = new ShortcutEntry( "&Issue Refund...", new EventHandler(this.Event_StartTask),
            Shortcut.None, new ShortcutLocation[] { 
                new ShortcutLocation("menubar", "encounters", "refunds-issue"),
                new ShortcutLocation("toolbar", "refunds-issue")
            } );
        sc.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Refund_Issued");
            // Same default-parameter pattern as receive payment. StartTask adds practice and
            // closing date to a clone.
            GeneralParameters RefundDetailParameter = new GeneralParameters();
            RefundDetailParameter.Add("RefundID", -1, true);
            RefundDetailParameter.Add("Editing", false);
            TaskRequest taskRequestRefundDetail = new TaskRequest("Refund Detail");
            taskRequestRefundDetail.Parameters = RefundDetailParameter;
            sc.Tag = taskRequestRefundDetail;
        RegisterShortcut(sc);

        sc = new ShortcutEntry("Find R&efunds...", new EventHandler(this.Event_StartTask),
            Shortcut.None, new ShortcutLocation[] { 
                new ShortcutLocation("menubar", "encounters", "refunds-find")              
            });            
        sc.Tag = new TaskRequest("Refund Browser");
        sc.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Refund_Find");
        RegisterShortcut(sc);

        sc = new ShortcutEntry("Find Capitate&d Accounts...", new EventHandler(this.Event_StartTask),
            Shortcut.None, new ShortcutLocation[] { 
                new ShortcutLocation("menubar", "encounters", "capitated-accounts-find")                
            });
        sc.Tag = new TaskRequest("Capitated Account Browser");
        sc.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Refund_Find");
        RegisterShortcut(sc);

        sc = new ShortcutEntry("New Capitated &Account...", new EventHandler(this.Event_StartTask),
           Shortcut.None, new ShortcutLocation[] { 
                new ShortcutLocation("menubar", "encounters", "new-capitated-account"),
                new ShortcutLocation("toolbar", "new-capitated-account")
             
            });
        sc.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Refund");
            // Same default-parameter pattern for a new capitated account.
            GeneralParameters CapitatedAccountDetailParameter = new GeneralParameters();
            CapitatedAccountDetailParameter.Add("CapitatedAccountID", -1, true);
            CapitatedAccountDetailParameter.Add("Editing", false);
            TaskRequest taskRequestCapitatedAccountDetail = new TaskRequest("Capitated Account Detail");
            taskRequestCapitatedAccountDetail.Parameters = CapitatedAccountDetailParameter;
            sc.Tag = taskRequestCapitatedAccountDetail;
        RegisterShortcut(sc);

        // Adds the clearinghouse reports and electronic claims shortcuts only when this flag is
        // set and at least one of the two app settings parses as true.
        if (allowClearinghouseReports == true)
        {
            bool enableERAs = false;
            bool enableClaims = false;
            try
            {
                // bool.Parse throws on a missing key (null) or on text such as "yes". The empty
                // catch then leaves the flag false, whereas "True" or "false" parse normally.
                enableERAs = bool.Parse( ConfigurationManager.AppSettings["Clearinghouse.PatientStatements.Enabled"] );
            }
            catch
            {}
            try
            {
                enableClaims = bool.Parse( ConfigurationManager.AppSettings["Clearinghouse.Claims.Enabled"] );
            }
            catch
            {}

            if (enableClaims == true || enableERAs == true)
            {
                // Same defaults StartTask builds when a clearinghouse request has no parameters.
                GeneralParameters clearinghousePar = new GeneralParameters();
                clearinghousePar.Add("PracticeID", _practiceId);
                clearinghousePar.Add("QueryArea", ClearinghouseResponseTypeSearchQueryDomain.Claim);

                TaskRequest clearinghouseTaskRequest = new TaskRequest( "Practice Clearinghouse Report Browser" );
                clearinghouseTaskRequest.Parameters = clearinghousePar;
                ShortcutEntry clearinghouseReportsShortcut = new ShortcutEntry( "&Clearinghouse  Reports...", new EventHandler(this.Event_StartTask),
                        Shortcut.None, new ShortcutLocation[] { 
                            new ShortcutLocation("menubar", "encounters", "clearinghouse"),
                        } );
                    clearinghouseReportsShortcut.Tag = clearinghouseTaskRequest;
                RegisterShortcut( clearinghouseReportsShortcut );

                sc = new ShortcutEntry("Submit &Electronic Claims...", new EventHandler(this.Event_StartTask),
                    Shortcut.None, new ShortcutLocation[] { 
                        new ShortcutLocation("menubar", "encounters", "submit-electronic-claims")                
                    });
                sc.Tag = new TaskRequest("Submit Electronic Claims Wizard");
                sc.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Claim");
                RegisterShortcut(sc);
            }
        }

        // Routed through SendPatientStatementsShortCutHandler so the launch is tracked before the
        // wizard starts. The shortcut is registered whether or not statements can be sent.
        sc = new ShortcutEntry("&Send Patient Statements...", new EventHandler(SendPatientStatementsShortCutHandler),
            Shortcut.None, new ShortcutLocation[] { 
                 new ShortcutLocation("menubar", "encounters", "statements-send")                
             });
         sc.Tag = new TaskRequest("Patient Statements Submit Wizard");
            sc.Icon = ResourceLoader.LoadIconFromResourceAsIcon("PatientStatement_Print");
        RegisterShortcut(sc);

        // Per-practice feature check. The collections shortcut, which has no icon, exists only
        // when the check returns true.
        bool patientCollectionsEnebaled = CustomerSettingsController.IsFeatureEnabled(_practiceId, "dark-feature.patient-collections");
        if (patientCollectionsEnebaled == true)
        {
            sc = new ShortcutEntry("Patient &Collections...", new EventHandler(this.Event_StartTask),
            Shortcut.None, new ShortcutLocation[] { 
                 new ShortcutLocation("menubar", "encounters", "patient-collections")                
             });
            sc.Tag = new TaskRequest("patient-collections-task");
            RegisterShortcut(sc);
        }

        sc = new ShortcutEntry("Print Paper C&laims...", new EventHandler(this.Event_StartTask),
            Shortcut.None, new ShortcutLocation[] { 
                 new ShortcutLocation("menubar", "encounters", "claims-paper-print")                
             });
            sc.Tag = new TaskRequest("Claim Printing Wizard");
            sc.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Claim");
        RegisterShortcut(sc);

        sc = new ShortcutEntry("Claims (837) Export...", new EventHandler(this.Event_StartTask),
            Shortcut.None, new ShortcutLocation[] { 
                 new ShortcutLocation("menubar", "encounters", "bulk-837-export")                
             });
        sc.Tag = new TaskRequest("Bulk 837 Export");
            sc.Icon = ResourceLoader.LoadIconFromResourceAsIcon("Claim");
        RegisterShortcut(sc);

        // StartTask returns null for this request and does not track it as a running task.
        sc = new ShortcutEntry("&RPA portal", new EventHandler(this.Event_StartTask),
            Shortcut.None, new ShortcutLocation[] { 
                 new ShortcutLocation("menubar", "encounters", "rpa-portal")
             });
        sc.Tag = new TaskRequest("RPA Portal");        
        RegisterShortcut(sc);
    }



    /// <summary>
    /// Fetches the practice's closing date through the practice broker. A failed service response
    /// or a thrown exception goes to ExceptionHandler, and the method returns null; the ClosingDate
    /// getter treats null as "no closing date".
    /// </summary>
    private DataView GetClosingDate(int practiceID)
    {
        try
        {
            IPracticeBroker practiceBroker = BrokerFactory.GetPracticeBroker();
            QueryServiceResponse svcResponse = practiceBroker.GetPracticeClosingDate(practiceID);

            if (!svcResponse.Success)
            {
                ExceptionHandler.HandleServiceResponseError(svcResponse, "", false);
                return null;
            }

            // Only the first table's default view is returned.
            return svcResponse.Data.Tables[0].DefaultView;
        }
        catch(Exception ex) 
        {
            ExceptionHandler.HandleException(ex);            
        }

        return null;
    }

    #region Patient Statements Tel

        /// <summary>
        /// Records an analytics event with the source "TopMenubar", then hands the same sender to
        /// Event_StartTask, so the Tag's wizard request launches as for any other shortcut.
        /// </summary>
        private void SendPatientStatementsShortCutHandler(object sender, EventArgs e)
        {
            AmplitudeClient.Track(_practiceId, new AmplitudeEvent
            {
                EventType = "Billing: Patient Statements Wizard Launched",
                EventProperties = new Dictionary<string, object> { { "Source", "TopMenubar" } }
            });

            Event_StartTask(sender, e);
        }

        #endregion

  }//end ClaimsArea

}//end namespace
