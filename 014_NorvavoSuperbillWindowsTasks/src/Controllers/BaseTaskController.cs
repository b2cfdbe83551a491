/*
 * Task controller base that, during construction, looks up a per-task HTML message by task name
 * and rebrands it. For the clearinghouse report browser tasks it also fills a query-string
 * placeholder with customer, user and, when available, practice details. When a
 * TemplateFormControl is later assigned through ContentControl, the message is docked at its top,
 * at most once. Links clicked in the message open outside the panel, and pressing Escape in the
 * panel closes the task.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Styling;

namespace Norvavo.Superbill.Windows.Tasks.Controllers {
    public class BaseTaskController : GenericTaskController {
        /// <summary>
        /// Marks that no practice was given; the clearinghouse placeholder then gets empty practice
        /// values.
        /// </summary>
        public static int NO_PRACTICE_SET = -1;
        private int _taskMessageMinHeight;
        /// <summary>
        /// Keeps the message panel from being added a second time if ContentControl is assigned
        /// again.
        /// </summary>
        private bool _taskMessageAlreadySet;
        private string _taskMessageContent = String.Empty;
        private int _practiceId = NO_PRACTICE_SET;

        public BaseTaskController() {
            LoadTaskMessageInfo();
        }

        public BaseTaskController(int practiceId) {
            this._practiceId = practiceId;
            LoadTaskMessageInfo();
        }

        /// <summary>
        /// Assigning through this property, rather than setting _control directly, is what attaches
        /// the task message panel.
        /// </summary>
        protected Control ContentControl {
            get {
                return _control;
            }
            set {
                _control = value;
                SetTaskMessage();
            }
        }
        /// <summary>
        /// Filters the broker's task-message table by name and uses the first match, reading
        /// MessageContent and MinHeight only when each is not null. Single quotes are doubled for
        /// the RowFilter expression, so a name such as A'B is matched as 'A''B'. A failed response
        /// is reported; exceptions are caught and reported, and any values already set are kept.
        /// </summary>
        protected void LoadTaskMessageInfo(string taskName) {
            var broker = BrokerFactory.GetSharedGeneralBroker();
            try {
                var response = broker.GetTaskMessages();
                if (response.Success) {
                    var taskMsgs = response.Data;
                    var taskView = new DataView(taskMsgs.Tables[0]);
                    taskView.RowFilter = String.Format("TaskName = '{0}'", (taskName ?? String.Empty).Replace("'", "''"));
                    if (taskView.Count > 0) {
                        var drv = taskView[0];
                        if (drv["MessageContent"] != DBNull.Value) {
                            _taskMessageContent = Convert.ToString(drv["MessageContent"]);
                            //replace branded references with the domain from the AppearanceManager
                            _taskMessageContent = AppearanceManager.RebrandString(_taskMessageContent);

                            //if the task in question is Clearinghouse related, then we need to
                            //substitute some variables:
                            //if no practice was set, the practice values are left empty
                            if (taskName.Equals("Practice Clearinghouse Report Browser") || taskName.Equals("Company Clearinghouse Report Browser")) {
                                // Practice details are fetched only when a practice id was
                                // supplied. A failed fetch falls back to empty practice values.
                                if (this._practiceId != NO_PRACTICE_SET) {

                                    var practiceBroker = BrokerFactory.GetPracticeBroker();
                                    var practiceDetail = practiceBroker.GetPracticeAbridgedDetail(this._practiceId);
                                    if (practiceDetail.Success) {
                                        // Row zero of the first table is taken as the practice, so
                                        // a successful response must contain at least one row.
                                        var currentPractice = practiceDetail.Data.Tables[0].Rows[0];
                                        _taskMessageContent = FormatMissingERAParams(_taskMessageContent, currentPractice);
                                    }
                                    else {
                                        _taskMessageContent = FormatMissingERAParams(_taskMessageContent);
                                    }
                                }
                                else {
                                    _taskMessageContent = FormatMissingERAParams(_taskMessageContent);
                                }

                            }
                        }

                        if (drv["MinHeight"] != DBNull.Value) {
                            _taskMessageMinHeight = Convert.ToInt32(drv["MinHeight"]);
                        }
                    }
                }
                else {
                    ExceptionHandler.HandleServiceResponseError(response, "");
                }
            }
            catch (Exception ex) {
                ExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Replaces every occurrence of the exact placeholder pattern with the customer id and
        /// name, the user name and email from the first user row, and the practice phone, name and
        /// EIN when those columns exist. Missing practice data yields empty values, and each value
        /// is query-escaped.
        /// </summary>
        private string FormatMissingERAParams(string taskMessageContent, DataRow practiceData = null) {
            string pattern = "Kareoid={0}&account={1}&name={2}&email={3}&phone={4}&practice={5}&taxid={6}";
            string message = taskMessageContent;
            if (message.Contains(pattern)) {
                string fomattedUrl = string.Format(pattern, EncodeQueryValue(SystemSettingsController.CustomerId.ToString()), EncodeQueryValue(SystemSettingsController.CustomerName), EncodeQueryValue(SystemSettingsController.UserInfo.Rows[0]["UserName"]),
                    EncodeQueryValue(SystemSettingsController.UserInfo.Rows[0]["UserEmail"]), (practiceData != null && practiceData.Table.Columns.Contains("Phone")) ? EncodeQueryValue(practiceData["Phone"]) : string.Empty, (practiceData != null && practiceData.Table.Columns.Contains("Name")) ? EncodeQueryValue(practiceData["Name"]) : string.Empty,
                    (practiceData != null && practiceData.Table.Columns.Contains("EIN")) ? EncodeQueryValue(practiceData["EIN"]) : string.Empty);
                message = message.Replace(pattern, fomattedUrl);
            }
            return message;
        }
        private static string EncodeQueryValue(object value) {
            // Escapes the value with EscapeDataString, then turns %20 into +, so "New York"
            // becomes "New+York". A null value becomes an empty string.
            return Uri.EscapeDataString(Convert.ToString(value) ?? string.Empty).Replace("%20", "+");
        }
        private void LoadTaskMessageInfo() {
            LoadTaskMessageInfo(TaskName);
        }
        /// <summary>
        /// Adds the message panel only once, only to a TemplateFormControl, and only when content
        /// was loaded. The panel height is the loaded minimum height, or zero when none was given.
        /// </summary>
        private void SetTaskMessage() {
            if (_taskMessageAlreadySet) {
                return;
            }
            if (_control == null) {
                return;
            }

            if (!(_control is TemplateFormControl)) {
                return;
            }

            if (_taskMessageContent.Length > 0) {
                HtmlMessagePanel msgPnl = new HtmlMessagePanel();
                msgPnl.MessageContent = RenderFilter.TransformImages(_taskMessageContent);
                msgPnl.Height = _taskMessageMinHeight;
                msgPnl.Dock = DockStyle.Top;

                msgPnl.PreviewKeyDown += new PreviewKeyDownEventHandler(msgPnl_PreviewKeyDown);
                msgPnl.OnNavigate += new EventHandler<WebBrowserNavigatingEventArgs>(msgPnl_OnNavigate);
                _control.Controls.Add(msgPnl);
                _taskMessageAlreadySet = true;
            }
        }

        void msgPnl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            if (e.KeyData == Keys.Escape) {
                Close();
            }
        }

        /// <summary>
        /// Any navigation other than about:blank is cancelled inside the panel and handed to
        /// Process.Start instead.
        /// </summary>
        void msgPnl_OnNavigate(object sender, WebBrowserNavigatingEventArgs e) {
            if (!e.Url.ToString().Equals("about:blank")) {
                System.Diagnostics.Process.Start(e.Url.ToString());
                e.Cancel = true;
            }
        }
    }
}
