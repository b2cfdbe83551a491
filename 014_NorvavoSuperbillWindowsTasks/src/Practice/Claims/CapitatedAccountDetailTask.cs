/*
 * Drives a form for creating or editing a capitated account and the payments applied to it,
 * talking to broker services for lookup codes, account detail, payment detail and saving. The
 * constructor reads the task parameters, fetches or creates the account DataSet, builds the detail
 * control, binds the account and payment tables to it and hooks column events on the payments
 * table. Adding, editing or removing payment rows goes through closing-date checks and keeps a
 * running capitated total on the control. Save and Save-and-New validate, may ask for
 * closed-period confirmation, then send the whole DataSet back; the result is reported to the
 * caller when the task unloads.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Windows.Tasks;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using Microsoft.Win32;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims {
    /// <summary>
    /// Task class for the Capitated Account Detail form.
    /// </summary>
    [TaskName("Capitated Account Detail")]
    public class CapitatedAccountDetailTask : GenericDetailTaskController {
        #region constants

        /// <summary>
        /// Table names expected in the DataSet returned by the capitated account broker; the
        /// payments table holds one row per payment applied to the account.
        /// </summary>
        private const string _CapitatedAccountTable = "CapitatedAccount";
        private const string _CapitatedAccountPaymentsTable = "CapitatedAccountPAYMENTS";
        private const string _PaymentMethodCodes = "PAYMENTMETHODCODES";
        private const string _RecipientTypeCodes = "PAYERTYPECODES";
        private const string _CapitatedAccountStatusCodes = "CapitatedAccountStatusCodes";
        /// <summary>
        /// Column on each payment row holding the date the payment was attached to this account,
        /// set from PostingDate when the row is added; it is separate from PaymentPostingDate,
        /// which is copied from the payment itself.
        /// </summary>
        private const string _PostingDate = "PostingDate";
        private const string _CurrencyFormat = "C";
        /// <summary>
        /// Format strings take the closing date and the latest payment posting date as short date
        /// strings, in that order.
        /// </summary>
        private const string _PostingDateError = "Sorry, the posting date needs to be later than the closing date ({0})\n and at least the maximum payment posting date ({1}).";
        private const string _PostingDateErrorNoClosingDate = "Sorry, the posting date needs to be at least the maximum payment posting date ({0}).";
        private const string _AmountValidationError = "Sorry, but you must enter an amount between $0.00 and the unapplied amount on the payment ({0}).";
        private const string PROMPT_UPDATE_CLOSED_TRANSACTION = "Are you sure you want to update information posted in a closed period?";
        private const string _NewHelpTopicID = "8";
        private const string _EditHelpTopicID = "";

        #endregion

        #region Private fields

        /// <summary>
        /// The detail control, created in InitControl; the same instance is also stored in the base
        /// _control field.
        /// </summary>
        private Controls.CapitatedAccountDetailControl _detail;
        /// <summary>
        /// Shared by all instances; Save-and-New hands out -2, -3 and so on, so each refresh
        /// request carries a distinct negative id.
        /// </summary>
        private static int _uniqueId = -2;
        private DataSet _generalData;
        private DataSet _CapitatedAccountData;
        /// <summary>
        /// Binding managers are taken from the control after its data views are assigned in the
        /// constructor; UpdateCapitatedAccountTotal does nothing while _paymentDataBM is still
        /// null.
        /// </summary>
        private CurrencyManager _CapitatedAccountDataBM;
        private CurrencyManager _paymentDataBM;
        /// <summary>
        /// Sum of CapitatedAmount over the visible payment rows, recomputed by
        /// UpdateCapitatedAccountTotal and mirrored on the control.
        /// </summary>
        private decimal _CapitatedAccountTotal = 0.0m;
        private int _practiceId;
        private int _CapitatedAccountId;
        private ClosingTheBooksDate _closingDate;
        private DataRow _paymentRow;
        /// <summary>
        /// True only after a successful save; OnUnload reports it to the caller.
        /// </summary>
        private bool _result;
        /// <summary>
        /// Set when a user holding the closed-period permission edits or removes a payment posted
        /// on or before the closing date; Save then asks for confirmation.
        /// </summary>
        private bool _checkClosingDateOverridePermission;
        #endregion
        
        /// <summary>
        /// Latest PaymentPostingDate among the payment rows, with the time cut off; with no payment
        /// rows it falls back to the closing date.
        /// </summary>
        private DateTime MaximumPaymentPostingDate
        {
            get
            {
                //retrieve the latest payment posting date
                var _paymentView = new DataView(this._CapitatedAccountData.Tables[_CapitatedAccountPaymentsTable]);
                // Sorting descending puts the latest posting date in row 0 of the view.
                _paymentView.Sort = "PaymentPostingDate DESC";
                if (_paymentView.Count > 0)
                {
                    DateTime paymentDate = (DateTime)_paymentView[0]["PaymentPostingDate"];
                    return new DateTime(paymentDate.Year, paymentDate.Month, paymentDate.Day);
                }
                else
                {
                    return _closingDate.Date;
                }
            }
        }
        /// <summary>
        /// Earliest posting date accepted: one second before the latest payment posting date when
        /// that is after the closing date, otherwise the closing date. For a latest payment on the
        /// 10th and a closing date of the 1st, the result is 23:59:59 on the 9th.
        /// </summary>
        private DateTime MinimumAllowedPostingDate {
            get {
                if (MaximumPaymentPostingDate == DateTime.MinValue)
                    return _closingDate.Date;

                if( MaximumPaymentPostingDate.AddSeconds(-1) > _closingDate.Date )
                    return MaximumPaymentPostingDate.AddSeconds(-1);
                else
                    return _closingDate.Date;
            }
        }
        /// <summary>
        /// Posting date stamped on newly added payment rows; it is read fresh on each use, so it
        /// includes the current time.
        /// </summary>
        private DateTime PostingDate {
            get { return DateTime.Now; }
        }
        /// <summary>
        /// Picks the message without a closing date when the closing date is DateTime.MinValue,
        /// otherwise the message naming both dates.
        /// </summary>
        private String PostingDateErrorString {
            get {
                if (_closingDate.Date == DateTime.MinValue)
                {
                    return string.Format(_PostingDateErrorNoClosingDate, MaximumPaymentPostingDate.ToShortDateString());
                }
                else
                {
                    return string.Format(_PostingDateError, _closingDate.Date.ToShortDateString(), MaximumPaymentPostingDate.ToShortDateString());
                }
            }
        }
        /// <summary>
        /// Steps run in a fixed order: parameters must be read before fetching, the control must
        /// exist before data is bound, and the payments binding manager must be set before the
        /// total is computed or it would stay zero.
        /// </summary>
        public CapitatedAccountDetailTask(GeneralParameters parameters) {
            try {
                HandleParameters(parameters);
                _generalData = FetchGeneralData();
                if (this._editing) {
                    // Editing loads the stored account; a new account gets a blank DataSet and an
                    // id of -1 through the out parameter.
                    _CapitatedAccountData = FetchCapitatedAccountData(this._CapitatedAccountId);
                } else {
                    _CapitatedAccountData = FetchCapitatedAccountDataFromBlank(out this._CapitatedAccountId);
                }
                InitControl();

                _detail.Data = _CapitatedAccountData.Tables[_CapitatedAccountTable].DefaultView;
                // The binding manager exists only once Data has been assigned, so it is read right
                // after.
                _CapitatedAccountDataBM = this._detail.BindingManager;

                // ColumnChanging enforces amount and closing-date rules before a change lands;
                // ColumnChanged then refreshes the total.
                _CapitatedAccountData.Tables[_CapitatedAccountPaymentsTable].ColumnChanged += new DataColumnChangeEventHandler(CapitatedAccountPaymentsTable_ColumnChanged);
                _CapitatedAccountData.Tables[_CapitatedAccountPaymentsTable].ColumnChanging += new DataColumnChangeEventHandler(CapitatedAccountPaymentsTable_ColumnChanging);


                this._detail.GridSetupData = GetColumnData(this.TaskName);

                this._detail.PaymentsData = _CapitatedAccountData.Tables[_CapitatedAccountPaymentsTable].DefaultView;
                this._paymentDataBM = this._detail.PaymentsBindingManager;

                // Title uses the name of the first account row, which is empty for a new account.
                UpdateTitle(Convert.ToString(this._CapitatedAccountData.Tables[_CapitatedAccountTable].Rows[0]["Name"]), this._CapitatedAccountId);
                UpdateCapitatedAccountTotal();
                _detail.EnablePaymentRemoval();
            } catch (Exception) {
                throw;
            }
        }


        /// <summary>
        /// PracticeID and ClosingDate are required and throw ApplicationException when absent;
        /// Editing is optional and leaves _editing unchanged if missing. CapitatedAccountID is read
        /// only in edit mode, so it is ignored for a new account even when passed.
        /// </summary>
        private void HandleParameters(GeneralParameters parameters) {

            if (parameters.ContainsKey("PracticeID")) {
                this._practiceId = (int)parameters["PracticeID"];
            } else {
                throw new ApplicationException("PracticeID is required");
            }
            if (parameters.ContainsKey("ClosingDate")) {
                this._closingDate = (ClosingTheBooksDate)parameters["ClosingDate"];
            } else {
                throw new ApplicationException("ClosingDate is required");
            }
            if (parameters.ContainsKey("Editing")) {
                this._editing = (bool)parameters["Editing"];
            } 
            if (this._editing) {
                if (parameters.ContainsKey("CapitatedAccountID")) {
                    this._CapitatedAccountId = (int)parameters["CapitatedAccountID"];
                } else {
                    throw new ApplicationException("CapitatedAccountID is required when in edit mode");
                }
            
            }
            if (parameters.ContainsKey("PaymentRow")) {
                this._paymentRow = (DataRow)parameters["PaymentRow"];
            }
        }

        private void InitControl() {
            // The control is stored in both the base _control field and _detail so the base class
            // and this class share one instance.
            this._control = this._detail = new Controls.CapitatedAccountDetailControl();
            
            this._detail.Editing = this._editing;
            this._detail.PracticeId = this._practiceId;

            this._detail.Cancel += new EventHandler(Detail_Cancel);
            this._detail.Save += new EventHandler(Detail_Save);
            // Ctrl+S runs the same handler as the Save button.
            RegisterShortcut(new ShortcutEntry(new EventHandler(this.Detail_Save), Shortcut.CtrlS, typeof(Superbill.Windows.UI.Controls.SaveButton)));
            this._detail.SaveAndNew += new EventHandler(Detail_SaveAndNew);
            this._detail.SelectPaymentForCapitatedAccount += new EventHandler(Detail_SelectPaymentForCapitatedAccount);
            this._detail.RemovePayment += new EventHandler(Detail_RemovePayment);
        }

        /// <summary>
        /// Builds the window title and help topic. For example, editing an account named North with
        /// id 42 gives "Edit Capitated Account - North (42)"; a new account with id -1 and no name
        /// gives "New Capitated Account".
        /// </summary>
        private void UpdateTitle(string capitatedAccountName, int capitatedAccountID) {
            String s = "";
            // Edit and new modes use different help topic constants.
            this.HelpTopicId = this._editing ? _EditHelpTopicID : _NewHelpTopicID;

            s = this._editing ? "Edit Capitated Account" : "New Capitated Account";
            if (capitatedAccountName.Trim().Length > 0)
                s += " - " + capitatedAccountName;
            if (capitatedAccountID != -1)
                s += " (" + capitatedAccountID.ToString() + ")";
            SetTitle(s);
        }

        /// <summary>
        /// Reports the save outcome and the current account row to whoever requested the task, then
        /// lets the base class finish unloading.
        /// </summary>
        protected override void OnUnload() {
            DataRowViewResultObject result = new DataRowViewResultObject(_result, _CapitatedAccountDataBM.Current as DataRowView);
            OnResult(result);

            base.OnUnload();
        }

        /// <summary>
        /// Raised from SaveCapitatedAccountData when the update fails with a business violation.
        /// </summary>
        public event EventHandler ClosingDateExpired;

        protected virtual void OnClosingDateExpired()
        {

            if (ClosingDateExpired != null)
            {
                ClosingDateExpired(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Validates changes to CapitatedAmount before they are stored; other columns pass through
        /// unchecked.
        /// </summary>
        void CapitatedAccountPaymentsTable_ColumnChanging(object sender, DataColumnChangeEventArgs e) {

            // Column names are upper-cased, so the match ignores case.
            switch (e.Column.ColumnName.ToUpper()) {
                case "CAPITATEDAMOUNT":
                    // For a newly added payment, an amount outside zero to UnappliedAmount is
                    // replaced by UnappliedAmount and an error is shown. With UnappliedAmount 50
                    // and 60 entered, the value becomes 50 and the message shows 50 formatted as
                    // currency for the current culture.
                    if (DataRowState.Added == e.Row.RowState) {
                        decimal minimum = (e.Row.RowState == DataRowState.Modified) ? 0.01M : 0.00M;
                        decimal max = (decimal)e.Row["UnappliedAmount"];
                        decimal proposed = Convert.ToDecimal(e.ProposedValue);
                        decimal orig = (e.Row.RowState == DataRowState.Modified) ? (decimal)e.Row["CapitatedAmount", DataRowVersion.Original] : 0.00M;

                        if ((proposed < minimum || proposed > max) && proposed != orig) {
                            e.ProposedValue = max;
                            string s = max.ToString(_CurrencyFormat);
                            ExceptionHandler.HandleValidationError(string.Format(_AmountValidationError, s));
                        }
                    } else {
                        // For existing rows, a change to a payment posted on or before the closing
                        // date is reverted to the original amount unless the user holds the
                        // closed-period permission; with the permission the change stays and the
                        // confirmation flag is set.
                        if (e.Row.RowState != DataRowState.Detached) {
                            if (e.ProposedValue != e.Row["CapitatedAmount", DataRowVersion.Original]) {
                                //If posting date is on or before closing date and user does not have security permission, keep the original amount and display a message
                                DateTime dateValue = Convert.ToDateTime(e.Row[_PostingDate]);
                                // Only the date parts are compared, so any time on the closing
                                // date itself still counts as closed.
                                DateTime dateWithoutTime = dateValue.Date;
                                if (dateWithoutTime.Date <= _closingDate.Date.Date && !SystemSettingsController.HasPermission(SecurityPermission.UpdateClachOcClosedPeriodTransactions)) {
                                    e.ProposedValue = e.Row["CapitatedAmount", DataRowVersion.Original];
                                    MessageBox.Show(_detail, "The payment you selected has a posting date before the closing date and cannot be modified.", Form.ActiveForm != null ? Form.ActiveForm.Text : AppearanceManager.Strings["application.name"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    return;
                                } else if (Convert.ToDateTime(e.Row[_PostingDate]).Date <= _closingDate.Date.Date && SystemSettingsController.HasPermission(SecurityPermission.UpdateClachOcClosedPeriodTransactions)) {
                                    _checkClosingDateOverridePermission = true;
                                } 
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Keeps the total in step with every committed CapitatedAmount change.
        /// </summary>
        void CapitatedAccountPaymentsTable_ColumnChanged(object sender, DataColumnChangeEventArgs e) {
 

            switch (e.Column.ColumnName.ToUpper()) {
                case "CAPITATEDAMOUNT":
                    UpdateCapitatedAccountTotal();
                    break;
            }
        }
        /// <summary>
        /// Opens the payment selector modally for this account; if the switch succeeds this task is
        /// blocked until the result handler runs.
        /// </summary>
        void Detail_SelectPaymentForCapitatedAccount(object sender, EventArgs e)
        {
            TaskRequest taskRequest = new TaskRequest();
            taskRequest.TaskName = "Payment Selector";
            taskRequest.RequestMode = RequestMode.Modal;
            taskRequest.Parameters = new SelectorParameters("All", this._CapitatedAccountId);
            taskRequest.ResultHandler = new TaskResultHandler(this.Detail_SelectPaymentForCapitatedAccount_Result);

            bool success = this.OnSwitchTo(taskRequest);
            if (success)
            {
                Blocked = true; //Setting to blocked while selecting the payment
                BlockReason = "Please finish selecting a Payment";
                BlockTask = taskRequest.RunningTask;
            }
        }
        /// <summary>
        /// Removes the current payment row and refreshes whether the remove button is enabled.
        /// </summary>
        void Detail_RemovePayment(object sender, EventArgs e)
        {
            this.RemovePaymentCapitatedAccountData(true);
            _detail.EnablePaymentRemoval();
        }
        /// <summary>
        /// Clears the block first so it is lifted even when the selection is cancelled; a missing
        /// or failed result adds nothing.
        /// </summary>
        void Detail_SelectPaymentForCapitatedAccount_Result(object sender, ResultEventArgs args) {
            Blocked = false; //Completed the selection of payment, no longer blocked
            int paymentID;
            string displayName;
            DataRowViewResultObject result = args.ResultObject as DataRowViewResultObject;
            if (result == null || !result.Success) {
                return;
            }
            DataRowView rowView = result.DataRowView;
            paymentID = (int)rowView["PaymentID"];
            displayName = rowView["PaymentAmount"] + " from " + rowView["PayerName"] + " - " + rowView["Description"];
            // The new row starts with a CapitatedAmount of zero and the current time as its
            // PostingDate.
            AddPaymentCapitatedAccountData(paymentID, displayName, true, 0.0M, this.PostingDate);
            _detail.EnablePaymentRemoval();
        }

        /// <summary>
        /// Leaving _result false makes OnUnload report a cancelled task.
        /// </summary>
        void Detail_Cancel(object sender, EventArgs e) {
            this._result = false;
            this.Close();
        }

        void Detail_Save(object sender, EventArgs e) {
            // Commits any pending edit on the account row, such as a name still being typed,
            // before the checks read it.
            _CapitatedAccountDataBM.EndCurrentEdit();

            // A total under one cent means no payment carries an amount.
            if (_CapitatedAccountTotal < 0.01M) {
                ExceptionHandler.HandleValidationError("Sorry, but you must add a payment and enter amount for the payment.");
                return;
            }
            if (!ValidateCapitatedAccountData(_CapitatedAccountData)) {
                return;
            }

            // The confirmation is asked only when a closed-period change was made and the user
            // still holds the permission; any answer but Yes stops the save.
            if (_checkClosingDateOverridePermission &&
                (SystemSettingsController.HasPermission(SecurityPermission.UpdateClachOcClosedPeriodTransactions))
                 && (DialogResult.Yes != MessageBoxHelper.ShowMessage(PROMPT_UPDATE_CLOSED_TRANSACTION, MessageBoxIcon.Question, MessageBoxButtons.YesNo)))
                return;               
            

            // On failure the task stays open with _result unchanged.
            if (!SaveCapitatedAccountData(_CapitatedAccountData)) {
                return;
            }
            this._result = true;
            this.Close();
        }

        /// <summary>
        /// Same validation and confirmation as Detail_Save, then opens a fresh new-account task in
        /// refresh mode and closes this one.
        /// </summary>
        void Detail_SaveAndNew(object sender, EventArgs e) {
            _CapitatedAccountDataBM.EndCurrentEdit();
            if (!ValidateCapitatedAccountData(_CapitatedAccountData)) {
                return;
            }


            if (_checkClosingDateOverridePermission &&
                (SystemSettingsController.HasPermission(SecurityPermission.UpdateClachOcClosedPeriodTransactions))
                 && (DialogResult.Yes != MessageBoxHelper.ShowMessage(PROMPT_UPDATE_CLOSED_TRANSACTION, MessageBoxIcon.Question, MessageBoxButtons.YesNo)))
                return;               

            if (!SaveCapitatedAccountData(_CapitatedAccountData)) {
                return;
            }
            this._result = true;
            GeneralParameters parameters = new GeneralParameters();
            // The id passed is a unique negative number from _uniqueId; with Editing false,
            // HandleParameters does not read it.
            parameters.Add("CapitatedAccountID", _uniqueId, true);
            parameters.Add("Editing", false);
            TaskRequest message = new TaskRequest();
            message.TaskName = "Capitated Account Detail";
            message.RequestMode = RequestMode.Refresh;
            message.Parameters = parameters;
            _uniqueId--;
            OnSwitchTo(message);
            this.Close();
        }

        #region methods ported from batchtabletaskcontroller methods related to data and service actions

        /// <summary>
        /// Merges payment method codes and payer type codes into one DataSet; a failed call is
        /// skipped, and an exception is reported and the partial DataSet returned.
        /// </summary>
        private DataSet FetchGeneralData() {
            DataSet data = new DataSet();

            try {
                // The wait cursor is always restored in the finally block, including on
                // exceptions.
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                QueryServiceResponse response;
                IGeneralBroker generalBroker = BrokerFactory.GetGeneralBroker();

                response = generalBroker.GetPaymentMethodCodes();
                if (response.Success) {
                    data.Merge(response.Data);
                }

                response = generalBroker.GetPayerTypeCodes();
                if (response.Success) {
                    data.Merge(response.Data);
                }

            } catch (Exception exception) {
                ExceptionHandler.HandleException(exception);
            } finally {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            return data;
        }

        /// <summary>
        /// Returns the account detail DataSet, or null after reporting an unsuccessful response or
        /// an exception.
        /// </summary>
        private DataSet FetchCapitatedAccountData(int CapitatedAccountID) {
            DataSet data = null;

            try {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                QueryServiceResponse response;
                ICapitatedAccountBroker CapitatedAccountBroker = BrokerFactory.GetCapitatedAccountBroker();

                response = CapitatedAccountBroker.GetCapitatedAccountDetail(CapitatedAccountID);
                if (!response.Success) {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return null;
                }
                data = response.Data;

            } catch (Exception exception) {
                ExceptionHandler.HandleException(exception);
            } finally {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            return data;
        }
        
        /// <summary>
        /// Gets the empty account schema from the broker and adds one account row for this practice
        /// with id -1, empty name and description; returns null after reporting a failure.
        /// </summary>
        private DataSet FetchCapitatedAccountDataFromBlank(out int CapitatedAccountID) {
            DataSet data = null;
            CapitatedAccountID = -1;

            try {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                CreateServiceResponse response;
                ICapitatedAccountBroker CapitatedAccountBroker = BrokerFactory.GetCapitatedAccountBroker();

                response = CapitatedAccountBroker.CreateCapitatedAccountDetail();
                if (!response.Success) {
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return null;
                }
                data = response.BlankData;
                // Defaults for non-nullable columns are applied before the row is created and
                // added.
                DataHelper.SetNotNullableDefaults(data.Tables[_CapitatedAccountTable]);
                DataRow newRow = data.Tables[_CapitatedAccountTable].NewRow();
                newRow["CapitatedAccountID"] = -1;
                newRow["PracticeID"] = this._practiceId;
                newRow["Name"] = string.Empty;
                newRow["Description"] = string.Empty;

                newRow.EndEdit();
                data.Tables[_CapitatedAccountTable].Rows.Add(newRow);
            } catch (Exception exception) {
                ExceptionHandler.HandleException(exception);
            } finally {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            return data;
        }
        

        /// <summary>
        /// Sends the whole DataSet, including added and deleted payment rows, in one update;
        /// returns true only when the broker reports success.
        /// </summary>
        private bool SaveCapitatedAccountData(DataSet data) {
            try {
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

                ICapitatedAccountBroker CapitatedAccountBroker = BrokerFactory.GetCapitatedAccountBroker();

                UpdateServiceResponse response = CapitatedAccountBroker.UpdateCapitatedAccountDetail(data);
                if (!response.Success) {
                    // A non-empty business violation raises ClosingDateExpired before the error is
                    // reported.
                    if (response.BusinessViolation != "") {
                        OnClosingDateExpired();
                    }
                    ExceptionHandler.HandleServiceResponseError(response, "", false);
                    return false;
                }
            } catch (Exception exception) {
                // An exception is reported and the method returns false, so the caller keeps the
                // task open.
                ExceptionHandler.HandleException(exception);
                return false;
            } finally {
                System.Windows.Forms.Cursor.Current = Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Checks that the account row exists, at least one payment row is present and the trimmed
        /// name is 1 to 32 characters long; each failure reports an error and returns false.
        /// </summary>
        private bool ValidateCapitatedAccountData(DataSet data) {
            if (data == null || !data.Tables.Contains(_CapitatedAccountTable) ||
                1 > data.Tables[_CapitatedAccountTable].Rows.Count) {
                ExceptionHandler.HandleNoDataError();
                return false;
            }
            if (!data.Tables.Contains(_CapitatedAccountPaymentsTable) ||
                1 > data.Tables[_CapitatedAccountPaymentsTable].Rows.Count) {
                ExceptionHandler.HandleValidationError("Please add payments to this CapitatedAccount.");
                return false;
            }
            if (data.Tables[_CapitatedAccountTable].Rows[0]["Name"].ToString().Trim().Length == 0 
                || data.Tables[_CapitatedAccountTable].Rows[0]["Name"].ToString().Trim().Length >32) {
                ExceptionHandler.HandleValidationError("The account name can not be empty or more than 32 charachters long");
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Loads this task's column definitions as an XML string resource and parses it; malformed
        /// XML throws an XmlException from LoadXml.
        /// </summary>
        protected virtual XmlDocument GetColumnData(string key) {
            string columnDefXml = (string)this.LoadNamedResource(key, "ColumnDefinitions");
            XmlDocument result = new XmlDocument();
            result.LoadXml(columnDefXml);
            return result;
        }
        
        /// <summary>
        /// Deletes the payment row that is current in the grid; throws ApplicationException when
        /// there is no current row.
        /// </summary>
        private void RemovePaymentCapitatedAccountData(bool showNotification)
        {
            if (this._paymentDataBM == null || this._paymentDataBM.Count < 1 || !(this._paymentDataBM.Current is DataRowView))
            {
                throw new ApplicationException("Attempted to remove payment when no payment was selected");
            }
            DataRowView rowView = this._paymentDataBM.Current as DataRowView;
            int paymentId = (int)rowView["PaymentID"];
            DateTime dateValue = (DateTime)rowView[_PostingDate];
            // Time is cut off so a payment stamped any time on the closing date counts as closed.
            DateTime dateWithoutTime = new DateTime(dateValue.Year, dateValue.Month, dateValue.Day);
            
            // Closing-date rules apply only when a closing date is set: without the permission the
            // row is kept and a message shown; with it the row is deleted and the confirmation
            // flag set.
            if (_closingDate.isSet && dateWithoutTime <= _closingDate.Date && !SystemSettingsController.HasPermission(SecurityPermission.UpdateClachOcClosedPeriodTransactions))
            {
                MessageBox.Show(_detail, "The payment you selected has a posting date before the closing date and is not deletable.", Form.ActiveForm != null ? Form.ActiveForm.Text : "Business Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            else if (_closingDate.isSet && dateWithoutTime <= _closingDate.Date)
            {
                _checkClosingDateOverridePermission = true;
            }
            
            // Deleting marks the row for removal on save; the default view hides it, so the total
            // below drops its amount.
            rowView.Delete();
            UpdateCapitatedAccountTotal();
        }
        /// <summary>
        /// Adds a payment row filled from the payment broker; the unappliedAmount argument becomes
        /// the row's CapitatedAmount. Duplicates are refused, and payments whose detail fails the
        /// check below are refused with an optional message.
        /// </summary>
        public void AddPaymentCapitatedAccountData(int paymentId, string displayName, bool showNotification, decimal unappliedAmount, DateTime postingDate) {

                try
                {
                    DataView view = this._CapitatedAccountData.Tables[_CapitatedAccountPaymentsTable].DefaultView;
                    // Rejects a payment already in the table, whatever its row state.
                    DataRow[] existingRows = view.Table.Select(String.Format("PaymentId = {0}",paymentId));
                    if (existingRows.Length > 0)
                    {
                        if (showNotification) MessageBox.Show(this._detail, "Sorry, the system could not add this payment to the Capitated Account: the payment is already listed!", Form.ActiveForm != null ? Form.ActiveForm.Text : "Business Manager", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        return;
                    }


                    IPaymentBroker broker = BrokerFactory.GetPaymentBroker();
                    QueryServiceResponse response = broker.GetPaymentDetail(paymentId);
                    // The payment is used only when the query succeeds, returns records and the
                    // first column of its first row is positive.
                    if (response.Success && response.TotalRecords > 0 &&
                        (int)response.Data.Tables[0].Rows[0][0] > 0)
                    {
                        DataRow paymentData = response.Data.Tables[0].Rows[0];
                        // Binding is suspended so the grid does not react while the new row is
                        // only partly filled.
                        this._paymentDataBM.SuspendBinding();
                        DataRowView newView = view.AddNew();
                        newView["PracticeID"] = this._practiceId;
                        newView["PaymentID"] = paymentId;
                        newView["PaymentAmount"] = paymentData["PaymentAmount"];
                        newView["PayerTypeCode"] = paymentData["PayerTypeCode"];
                        switch (Convert.ToString(paymentData["PayerTypeCode"]))
                        {
                            case "I":
                                newView["PayerType"] = "Insurance";
                                newView["PayerName"] = paymentData["InsurancePayerName"] + " (" + paymentData["InsurancePayerID"] + ")";
                                break;
                            case "P":
                                newView["PayerType"] = "Patient";
                                newView["PayerName"] = paymentData["PatientPayerName"] + " (" + paymentData["PatientPayerID"] + ")";
                                break;
                            default:
                                newView["PayerType"] = "Other";
                                newView["PayerName"] = paymentData["OtherPayerName"];
                                break;
                        }
                        newView["InsurancePayerID"] = paymentData["InsurancePayerID"];
                        newView["UnappliedAmount"] = paymentData["UnappliedAmount"];
                        newView["PaymentPostingDate"] = paymentData["PostingDate"];
                        
                        newView["CapitatedAmount"] = unappliedAmount;
                        newView[_PostingDate] = postingDate;
                        newView.EndEdit();
                        this._paymentDataBM.ResumeBinding();
                        // When no row was selected before, the first row becomes current so later
                        // removal has a target.
                        if (this._paymentDataBM.Position < 0 && this._paymentDataBM.Count > 0)
                        {
                            this._paymentDataBM.Position = 0;
                        }
                        UpdateCapitatedAccountTotal();
                    }
                    else if (showNotification)
                    {
                        MessageBox.Show(this._detail, "The payment you selected has no unapplied amount. Please select another payment.", Form.ActiveForm != null ? Form.ActiveForm.Text : "Business Manager", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                catch (Exception)
                {
                    // Exceptions go on to the caller.
                    throw;
                }
            }
        /// <summary>
        /// Total last computed by UpdateCapitatedAccountTotal.
        /// </summary>
        public decimal CapitatedAccountTotal {
            get { return this._CapitatedAccountTotal; }
        }
        /// <summary>
        /// Sums CapitatedAmount over the default view, which leaves out deleted rows, treating
        /// DBNull as zero; amounts of 10.00, null and 5.50 give 15.50, which is pushed to the
        /// control.
        /// </summary>
        private void UpdateCapitatedAccountTotal()
        {
            if (this._paymentDataBM == null)
            {
                return;
            }
            DataTable paymentTable = this._CapitatedAccountData.Tables[_CapitatedAccountPaymentsTable];
            this._CapitatedAccountTotal = 0.0M;
            foreach (DataRowView view in paymentTable.DefaultView)
            {
                this._CapitatedAccountTotal += Convert.IsDBNull(view["CapitatedAmount"]) ? 0M : (decimal)view["CapitatedAmount"];
            }
            this._detail.CapitatedAccountTotal = this._CapitatedAccountTotal;
        }      

    }
}
