/*
 * Runs a detail task that deactivates a provider or practice, or cancels the whole customer
 * account, chosen by a topic string in its parameters. On load it reads topic-specific intro,
 * reason and policy text from an XML resource, builds the detail control and titles the window;
 * for every topic except cancel-my-account it also fills the control with questions from the
 * broker. The control's Deactivate and Cancel events drive the flow: the normal path and the
 * retention-offer path both warn about other active product subscriptions, call the matching
 * broker method and then close. The outcome flag set on the normal path is reported through
 * OnResult when the task unloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition.DTO.Product;
using ProviderProduct = Norvavo.Superbill.BrokerServer.Definition.DTO.Product.ProviderProduct;

namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement {
    [TaskName("Deactivate Detail")]
    public class DeactivateDetailTask : GenericDetailTaskController {
        #region Public Constants
        /// <summary>
        /// Keys read from the task parameters. The topic values below are the strings compared
        /// against the TopicType entry.
        /// </summary>
        public const string TopicType = "TopicType";
        public const string IdToDeactivate = "IdToDeactivate";
        public const string DeactivateLabel = "DeactivateLabel";
        public const string NorvavoAdmin = "Customer";
        public const string CancelMyAccount = "CancelMyAccount";
        public const string Provider = "Provider";
        public const string Practice = "Practice";
        private const string _CancelWarningMessage = "WARNING: Proceeding will cancel your entire customer account and you will no longer be able to access your data or any of the practices associated with your account.  " +
                                            "\nAre you sure you want to continue and cancel your Velvato account?";
        private const string POTENTIAL_BILLING_LEAD = "If you’re a billing services provider, and this is a former client, a Velvato representative can contact this practice and offer to transition their data into a separate account with Velvato.  " +
                                                      "Do we have your permission to contact this practice and transition the data to a separate account (Velvato will not contact this practice without your permission)?";
        #endregion

        #region Private Members
        /// <summary>
        /// The -1 and empty-string defaults remain when the constructor's parameter reads fail,
        /// because that exception is caught and only reported.
        /// </summary>
        private int _idToDeactivate = -1;
        private string _topicType = "";
        private string _deactivateLabel = "";
        private DeactivateDetailControl _detail;
        private string _why = "";
        private string _introText = "";
        private string _policyText = "";
        /// <summary>
        /// Becomes true only after a successful deactivation. The retention path and plain closing
        /// leave it false, and OnUnload reports its value.
        /// </summary>
        private bool _result;
        private string[] _policyBullets;
        /// <summary>
        /// Formatted with the entity name and a slash-joined list of that entity's remaining
        /// products.
        /// </summary>
        private const string REMAINING_SUBSCRIPTIONS_MESSAGE = "This {0} is also using {1}. To cancel remaining subscription(s), please contact Velvato Support at (800)555-0100 (Monday through Friday, 5am to 5pm PST)";
        #endregion

        #region Constructors
        /// <summary>
        /// IdToDeactivate must be present as an int and TopicType as a string; otherwise the lookup
        /// or cast throws, the error is reported, and construction continues with the defaults.
        /// </summary>
        public DeactivateDetailTask(GeneralParameters parameters) {
            try {
                _idToDeactivate = (int)parameters[IdToDeactivate];
                _topicType = (string)parameters[TopicType];
                if (parameters.ContainsKey(DeactivateLabel)) {
                    // Example: label "Main Office" with id 42 gives "Main Office (42)"; with no
                    // label the result is "(42)".
                    _deactivateLabel = (string)parameters[DeactivateLabel] +
                                       String.Format(" ({0})", _idToDeactivate.ToString());
                }
                else {
                    _deactivateLabel = String.Format("({0})", _idToDeactivate.ToString());
                }
            }
            catch (Exception) {
                ExceptionHandler.HandleException("Error Initializing Deactivate Detail Task");
            }
        }
        #endregion

        #region GenericDetailTaskController Members
        public override void OnLoadTask() {
            //Load Info
            ParseDeactivationInfo();
            // The info must be parsed first because the control takes the parsed text in its
            // constructor. _control and _detail then refer to the same instance.
            _control = _detail = new DeactivateDetailControl(_topicType, _introText, _why, _policyText, _policyBullets);
            _detail.Deactivate += new EventHandler(Event_Deactivate);
            _detail.Cancel += new EventHandler(Event_Cancel);

            //Set Title
            switch (_topicType) {
                // The customer and cancel-my-account topics share one title. An unknown topic is
                // reported, but loading continues.
                case NorvavoAdmin:
                case CancelMyAccount:
                    SetTitle(String.Format("Cancel My Account - {0}",_deactivateLabel));
                    break;
                case Provider:
                    SetTitle(String.Format("Deactivate Provider - {0}", _deactivateLabel));
                    break;
                case Practice:
                    SetTitle(String.Format("Deactivate Practice - {0}", _deactivateLabel));
                    break;
                default:
                    ExceptionHandler.HandleException(String.Format("Error Trying to Deactivate {0}", _topicType));
                    break;
            }

            // Questions are not fetched for the cancel-my-account topic, so that control gets no
            // question data source here.
            if (_topicType != CancelMyAccount) {
                GetQuestions();
            }
        }
        protected override void OnUnload() {
            OnResult(new ResultObject(_result));
            base.OnUnload();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Loads the topic's DeactivateInfo resource as XML, rebrands it, and copies into fields
        /// the IntroText, the Why text, the optional Text attribute of Policy and the text of each
        /// Policy/Bullet. A missing IntroText, Why or Policy node makes SelectSingleNode return
        /// null, and the following member access throws out of OnLoadTask.
        /// </summary>
        private void ParseDeactivationInfo() {
            //Parse out xml for coded text
            string xmlCSV = (string)LoadNamedResource(_topicType, "DeactivateInfo");
            if (_topicType != CancelMyAccount) {
                // Line breaks are stripped for every topic except cancel-my-account, whose
                // resource keeps them.
                xmlCSV = xmlCSV.Replace("\r", "").Replace("\n", "");
            }
            xmlCSV = AppearanceManager.RebrandString(xmlCSV);
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(xmlCSV);
            _introText = xd.SelectSingleNode("//IntroText").InnerText;
            _why = xd.SelectSingleNode("//Why").InnerText;
            XmlNode policyNode = xd.SelectSingleNode("//Policy");
            if (policyNode.Attributes["Text"] != null) {
                _policyText = policyNode.Attributes["Text"].Value;
            }
            XmlNodeList bulletPoints = xd.SelectNodes("//Policy/Bullet");
            // The array is sized to the bullet count, so a resource with no bullets yields an
            // empty array, not null.
            _policyBullets = new string[bulletPoints.Count];
            for (int i = 0; i < bulletPoints.Count; i++) {
                _policyBullets[i] = bulletPoints[i].InnerText;
            }
        }
        /// <summary>
        /// Fetches the questions for the topic and binds the first table's default view to the
        /// control. A failed response goes to the service error handler. Exceptions from the call
        /// or the binding are caught and reported, and the wait cursor is always restored.
        /// </summary>
        private void GetQuestions() {
            try {
                Cursor.Current = Cursors.WaitCursor;
                var broker = BrokerFactory.GetSharedGeneralBroker();
                var response = broker.GetDeactivationTopics(_topicType);
                if (!response.Success) {
                    ExceptionHandler.HandleServiceResponseError(response, "");
                }
                _detail.QuestionsDataSource = response.Data.Tables[0].DefaultView;
            }
            catch(Exception ex) {
                ExceptionHandler.HandleException(ex);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Sends the user's answers to the broker for the current topic and closes on success. The
        /// first row of the control's results view supplies the question response and topic id, so
        /// that row must exist. For the provider and practice topics, other active product
        /// subscriptions bring up an OK/Cancel warning, and only OK leads to the broker call. Only
        /// the provider, practice and customer topics reach a broker; any other topic is reported
        /// and the method returns.
        /// </summary>
        private void Deactivate() {
            try {
                Cursor.Current = Cursors.WaitCursor;
                var broker = BrokerFactory.GetAccountManagementBroker();
                int customerId = SystemSettingsController.CustomerId;
                DeactivationResponse actInfo = new DeactivationResponse {
                    QuestionResponse = _detail._resultsDV[0]["QuestionResponse"].ToString(),
                    TopicID = int.Parse(_detail._resultsDV[0]["TopicID"].ToString()),
                    CustomerID = customerId,
                    ReasonOption = _detail.SelectedReasonOption
                };

                UpdateServiceResponse serviceResponse;
                switch (_topicType) {
                    case DeactivateDetailTask.Provider:
                        // With no remaining products, short-circuit evaluation skips the warning
                        // entirely. Otherwise the broker is called only if the user accepts the
                        // warning.
                        IEnumerable<string> remainingProviderSubscriptions = GetRemainingProviderSubscriptions(customerId, this._idToDeactivate);
                        if (!remainingProviderSubscriptions.Any() || this.ShowRemainingSubscriptionsWarning("provider", remainingProviderSubscriptions, this._idToDeactivate, this.LogProviderDeactivateAcknowledgement)) {
                            actInfo.ProviderID = _idToDeactivate;
                            serviceResponse = broker.DeactivateDoctor(actInfo);
                        }
                        else {
                            // Declining makes no broker call. A response built here from the
                            // entity id goes through the same Success check below.
                            serviceResponse = new UpdateServiceResponse(this._idToDeactivate);
                        }
                        break;
                    case DeactivateDetailTask.Practice:
                        IEnumerable<string> remainingPracticeSubscriptions = GetRemainingPracticeSubscriptions(customerId, this._idToDeactivate);
                        if (!remainingPracticeSubscriptions.Any() || this.ShowRemainingSubscriptionsWarning("practice", remainingPracticeSubscriptions, this._idToDeactivate, this.LogPracticeDeactivateAcknowledgement)) {
                            actInfo.PracticeID = _idToDeactivate;
                            serviceResponse = broker.DeactivatePractice(actInfo);
                        }
                        else {
                            serviceResponse = new UpdateServiceResponse(this._idToDeactivate);
                        }
                        break;
                    case DeactivateDetailTask.NorvavoAdmin:
                        serviceResponse = broker.CancelCustomer(actInfo);
                        break;
                    default:
                        ExceptionHandler.HandleException("Deactivation Target Type Not Specified");
                        return;
                }
                if (!serviceResponse.Success) {
                    ExceptionHandler.HandleServiceResponseError(serviceResponse, "");
                    return;
                }
                if (serviceResponse.Success)
                {
                    // After a successful provider or practice deactivation, the generated id is
                    // used to ask whether the entity is a potential billing lead.
                    if (_topicType == Provider || _topicType == Practice)
                    {
                        IsBillingLead(serviceResponse.GeneratedID);                        
                    }
                }
                // Cancelling the whole customer account exits the application.
                if(serviceResponse.Success && _topicType == NorvavoAdmin) { //close app(should force a login)
                    Application.Exit();
                }
                _result = true;
                Close();
            }
            catch (Exception e) {
                ExceptionHandler.HandleException(e);
            }
            finally {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Runs when the user cancels with a retention offer chosen. It makes the same
        /// topic-specific broker call as Deactivate, but with RetentionOfferResponse and Active set
        /// true and without the reason option. It then closes with _result left false. The
        /// remaining-subscriptions warning applies here too.
        /// </summary>
        private void RententionOfferChosen()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                var broker = BrokerFactory.GetAccountManagementBroker();
                int customerId = SystemSettingsController.CustomerId;
                DeactivationResponse actInfo = new DeactivationResponse
                {
                    TopicID = int.Parse(_detail._resultsDV[0]["TopicID"].ToString()),
                    RetentionOfferResponse = true,
                    Active = true,
                    QuestionResponse = _detail._resultsDV[0]["QuestionResponse"].ToString(),
                    CustomerID = customerId
                };

                UpdateServiceResponse serviceResponse;
                switch (_topicType)
                {
                    case DeactivateDetailTask.Provider:
                        IEnumerable<string> remainingProviderSubscriptions = GetRemainingProviderSubscriptions(customerId, this._idToDeactivate);
                        if (!remainingProviderSubscriptions.Any() || this.ShowRemainingSubscriptionsWarning("provider", remainingProviderSubscriptions, this._idToDeactivate, LogProviderDeactivateAcknowledgement))
                        {
                            actInfo.ProviderID = _idToDeactivate;
                            serviceResponse = broker.DeactivateDoctor(actInfo);
                        }
                        else
                        {                            
                            // Declining the warning makes no broker call; unlike in Deactivate,
                            // the response here is built with the parameterless constructor.
                            serviceResponse = new UpdateServiceResponse();
                        }
                        break;
                    case DeactivateDetailTask.Practice:
                        IEnumerable<string> remainingPracticeSubscriptions = GetRemainingPracticeSubscriptions(customerId, this._idToDeactivate);
                        if (!remainingPracticeSubscriptions.Any() || this.ShowRemainingSubscriptionsWarning("practice", remainingPracticeSubscriptions, this._idToDeactivate, LogPracticeDeactivateAcknowledgement))
                        {
                            actInfo.PracticeID = _idToDeactivate;
                            serviceResponse = broker.DeactivatePractice(actInfo);
                        }
                        else
                        {                            
                            serviceResponse = new UpdateServiceResponse();
                        }
                        break;
                    case DeactivateDetailTask.NorvavoAdmin:
                        serviceResponse = broker.CancelCustomer(actInfo);
                        break;
                    default:
                        ExceptionHandler.HandleException("Deactivation Target Type Not Specified Or Not Valid");
                        return;
                }
                if (!serviceResponse.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(serviceResponse, "");
                    return;
                }
                _result = false;
                Close();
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
        /// <summary>
        /// Shows the OK/Cancel warning owned by the detail control. On OK it runs the
        /// acknowledgement callback with the entity id and returns true; on Cancel it returns
        /// false. Example: remaining products "A" and "B" for a practice produce a message starting
        /// "This practice is also using A/B".
        /// </summary>
        private bool ShowRemainingSubscriptionsWarning(string entityName, IEnumerable<string> remainingSubscriptions, int entityId, Action<int> onWarningAcknowledged) {
            var remainingProducts = string.Join("/",remainingSubscriptions.ToArray());
            var message = string.Format(REMAINING_SUBSCRIPTIONS_MESSAGE, entityName, remainingProducts);
            var acceptedWarning = MessageBox.Show(this._detail, message, "Warning", MessageBoxButtons.OKCancel);
            var userAcceptedWarning = acceptedWarning == DialogResult.OK;
            if (userAcceptedWarning) {
                onWarningAcknowledged(entityId);
            }
            return userAcceptedWarning;
        }
        /// <summary>
        /// Asks the broker whether the deactivated record is a potential billing lead. If it is,
        /// the user gets a Yes/No question, and only Yes updates the lead.
        /// </summary>
        private void IsBillingLead(int responseID)
        {
            var broker = BrokerFactory.GetAccountManagementBroker();
            var response = broker.IsPotentialBillingLead(responseID);
            if (response.Response)//if response is true
            {
                DialogResult result = MessageBoxHelper.ShowMessage(POTENTIAL_BILLING_LEAD, MessageBoxIcon.Question, MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes) //if users selects "yes" to potential billing lead
                {
                    broker.UpdateBillingLead(responseID);
                }
            }
        }

        /// <summary>
        /// Reads the provider's active products and maps their ids to display names. The practice
        /// version below does the same for a practice.
        /// </summary>
        private IEnumerable<string> GetRemainingProviderSubscriptions(int customerId, int pmProviderId) {
            var productBroker = BrokerFactory.GetProductBroker();
            var products = productBroker.GetProviderProducts(customerId, pmProviderId, onlyActive: true);
            var current = products.Select(p => p.ProductId);
            return FindActiveProducts(current);
        }
        private IEnumerable<string> GetRemainingPracticeSubscriptions(int customerId, int pmPracticeId) {
            var productBroker = BrokerFactory.GetProductBroker();
            var products = productBroker.GetPracticeProducts(customerId, pmPracticeId, onlyActive: true);
            var current = products.Select(p => p.ProductId);
            return FindActiveProducts(current);
        }

        /// <summary>
        /// Only product ids 1 and 2 are recognised. Each adds its fixed name at most once, always
        /// id 1's first whatever the input order, and other ids are ignored. Example: ids 5, 2, 1
        /// give two names with id 1's first; id 5 alone gives an empty list, which skips the
        /// warning.
        /// </summary>
        private List<string> FindActiveProducts(IEnumerable<long> productSubscriptions) {
            List<string> result = new List<string>();
            var hasClinical = productSubscriptions.Any(p => p == 1L);
            if (hasClinical) {
                result.Add("Clinical");
            }
            var hasEngage = productSubscriptions.Any(p => p == 2L);
            if (hasEngage) {
                result.Add("Engage");
            }
            return result;
        }
        /// <summary>
        /// Records through the audit broker that the user accepted the remaining-subscriptions
        /// warning for this provider. The practice version below does the same for a practice.
        /// </summary>
        private void LogProviderDeactivateAcknowledgement(int pmProviderId) {
            var auditBroker = BrokerFactory.GetAuditBroker();
            auditBroker.CreateProviderDeactivateAcknowledgementAudit(pmProviderId);
        }
        private void LogPracticeDeactivateAcknowledgement(int pmPracticeId) {
            var auditBroker = BrokerFactory.GetAuditBroker();
            auditBroker.CreatePracticeDeactivateAcknowledgementAudit(pmPracticeId);
        }
        #endregion

        #region Events
        /// <summary>
        /// The customer topic needs an extra Yes/No confirmation before deactivating; answering No
        /// returns here and leaves the task open.
        /// </summary>
        private void Event_Deactivate(object sender, EventArgs e) {
            if (_topicType.Equals(DeactivateDetailTask.NorvavoAdmin)) {
                if (MessageBoxHelper.ShowMessage(_CancelWarningMessage, MessageBoxIcon.Exclamation, MessageBoxButtons.YesNo).Equals(DialogResult.No)) {
                    return;
                }
            }
            Deactivate();
        }
        /// <summary>
        /// When the control reports that a retention offer was chosen, cancelling runs the
        /// retention path instead of simply closing.
        /// </summary>
        private void Event_Cancel(object sender, EventArgs e) {
            if (_detail.RententionOfferChosen)
            {
                RententionOfferChosen();
                return;
            }
            Close();
        }
        #endregion //Events
    }
}
