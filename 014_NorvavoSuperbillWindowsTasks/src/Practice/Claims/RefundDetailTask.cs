/*
 * Builds and runs the refund detail screen. It reads the practice, closing date, edit mode, refund
 * id and an optional payment row from the task parameters, loads code tables and either a stored
 * refund or a blank one from the brokers, and binds them to a RefundDetailControl. Column-change
 * handlers on the REFUND and REFUNDPAYMENTS tables check posting dates and refund amounts and keep
 * the running total current. Selector tasks for payments, patients and insurance plans open as
 * dialogs and block this task until their result handlers write the choice into the refund row.
 * Save checks the first refund row and its payments, sends the whole DataSet to the refund broker,
 * and closes with a result that wraps the current row.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Windows.UI.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
	[TaskName("Refund Detail")]
    [HelpTopicId("147", HelpTopicIdType.CodeId)]
    [HelpTopicId("62", HelpTopicIdType.WebId)] 
	public class RefundDetailTask : GenericDetailTaskController
	{
		/// <summary>
		/// Names of the tables and columns in the DataSets the brokers return; the code table names
		/// are matched with Tables.Contains before use.
		/// </summary>
		private const string  _RefundTable = "REFUND";
		private const string  _RefundPaymentsTable = "REFUNDPAYMENTS";
		private const string  _PaymentMethodCodes = "PAYMENTMETHODCODES";
		private const string _RecipientTypeCodes = "PAYERTYPECODES";
		private const string _RefundStatusCodes = "RefundStatusCodes";
		private const string _PostingDate = "PostingDate";
		private const string _CurrencyFormat = "C";
        /// <summary>
        /// In this message, {0} is the closing date and {1} is the latest payment posting date,
        /// both in short date form.
        /// </summary>
        private const string _PostingDateError = "Sorry, the posting date needs to be later than the closing date ({0})\n and at least the maximum payment posting date ({1}).";
        private const string _PostingDateErrorNoClosingDate = "Sorry, the posting date needs to be at least the maximum payment posting date ({0}).";
        private const string _AmountValidationError = "Sorry, but you must enter a refund amount between $0.00 and the unapplied amount on the payment ({0})";

		private RefundDetailControl _detail;
		private DataSet _generalData;
		private DataSet _refundData;
		/// <summary>
		/// Binding manager for the refund row, taken from the control after its Data is set; it
		/// stays null if the constructor closes early.
		/// </summary>
		private CurrencyManager _refundDataBM;
		/// <summary>
		/// Binding manager for the payments grid; UpdateRefundTotal does nothing while this is
		/// null.
		/// </summary>
		private CurrencyManager _paymentDataBM;
		private int _practiceId;
		/// <summary>
		/// In new mode this comes from the RefundID default of the blank row, not from the
		/// parameters.
		/// </summary>
		private int _refundId;
        private ClosingTheBooksDate _closingDate;
		/// <summary>
		/// Optional payment passed in by the caller; when present, its payer and posting date
		/// prefill the refund and it becomes the first payment.
		/// </summary>
		private DataRow _paymentRow;
		/// <summary>
		/// Returns the latest PaymentPostingDate among the listed payments with its time cut off,
		/// or the closing date when no payments are listed; for example, a payment posted
		/// mid-afternoon yields midnight of that day.
		/// </summary>
		private DateTime MaximumPaymentPostingDate
		{
			get
			{
				DataView paymentView = new DataView(_refundData.Tables[_RefundPaymentsTable]);
				paymentView.Sort = "PaymentPostingDate DESC";
				if (paymentView.Count > 0)
				{
					DateTime waiver = (DateTime)paymentView[0]["PaymentPostingDate"];
					return new DateTime(waiver.Year, waiver.Month, waiver.Day);
				}
				else
				{
					return _closingDate.Date;
				}
			}
		}
		/// <summary>
		/// Gives the bound that posting dates are checked against: the later of the closing date
		/// and one second before the latest payment day. The one-second step lets a date equal to
		/// that payment day pass the ColumnChanging test, which rejects values equal to the bound.
		/// ValidateRefundData only rejects values below it, so it accepts a date equal to the
		/// closing date.
		/// </summary>
		private DateTime MinimumAllowedPostingDate
		{
			get
			{
				if (MaximumPaymentPostingDate == DateTime.MinValue)
				{
					return _closingDate.Date;
				}
				else if (MaximumPaymentPostingDate.AddSeconds(-1) > _closingDate.Date)
				{
					return MaximumPaymentPostingDate.AddSeconds(-1);
				}
				else
				{
					return _closingDate.Date;
				}
			}
		}
		/// <summary>
		/// Posting date of the first refund row, or the current time when the table is empty; new
		/// payments from the selector take this value.
		/// </summary>
		private DateTime PostingDate
		{
			get
			{
				DataTable refundTable = _refundData.Tables[_RefundTable];
				if (refundTable.Rows.Count > 0)
				{
					return (DateTime)refundTable.Rows[0][_PostingDate];
				}
				return DateTime.Now;
			}
		}
		/// <summary>
		/// A closing date of DateTime.MinValue counts as no closing date, so only the payment date
		/// is named in that case.
		/// </summary>
		private string PostingDateErrorString
		{
			get
			{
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

		#region Constructor
		/// <summary>
		/// The order of steps matters: parameters are read before any fetch, the refund is loaded
		/// before InitControl so the editable flag is known, and the table bindings exist before
		/// MergePaymentRow and UpdateRefundTotal run.
		/// </summary>
		public RefundDetailTask(GeneralParameters parameters)
		{
			HandleParameters(parameters);
			_generalData = FetchGeneralData();
			if (_editing)
			{
				_refundData = FetchRefundData(_refundId);
				// FetchRefundData returns null once it has shown the error: the task then closes
				// before it opens.
				if (_refundData == null)
				{
					Close();
					return;
				}
			}
			else
			{
				// The out parameter replaces _refundId with the id of the new blank row.
				_refundData = FetchRefundDataFromBlank(out _refundId);
			}	    
			InitControl();

			// The code tables are fetched again here, and each lookup is bound only if its table
			// arrived, because FetchGeneralData skips failed responses.
			DataSet data = FetchGeneralData();
			if (data.Tables.Contains(_PaymentMethodCodes))
			{
				_detail.PaymentMethodData = data.Tables[_PaymentMethodCodes].DefaultView;
			}
			if (data.Tables.Contains(_RecipientTypeCodes))
			{
				_detail.RecipientTypeData = data.Tables[_RecipientTypeCodes].DefaultView;
			}
			if (data.Tables.Contains(_RefundStatusCodes))
			{
				_detail.RefundStatusData = data.Tables[_RefundStatusCodes].DefaultView;
			}
            // Limits recipient names to 255 characters; the DataTable then refuses longer values
            // entered through the binding.
            _refundData.Tables[_RefundTable].Columns["InsuranceRecipientName"].MaxLength = 255;            
			_detail.Data = _refundData.Tables[_RefundTable].DefaultView;
			// The control creates its binding manager only once Data is set, so this read must
			// come after that assignment.
			_refundDataBM = _detail.BindingManager;
			// ColumnChanging handlers check proposed values before they are stored; ColumnChanged
			// recalculates the total after a refund amount is stored.
			_refundData.Tables[_RefundTable].ColumnChanging += new System.Data.DataColumnChangeEventHandler(RefundTable_ColumnChanging);
			_refundData.Tables[_RefundPaymentsTable].ColumnChanged += new System.Data.DataColumnChangeEventHandler(RefundPaymentsTable_ColumnChanged);
            _refundData.Tables[_RefundPaymentsTable].ColumnChanging += new System.Data.DataColumnChangeEventHandler(RefundPaymentsTable_ColumnChanging);
			// Grid column layout comes from the XML resource keyed by this task's name.
			_detail.GridSetupData = GetColumnData(this.TaskName);
			_detail.PaymentsData = _refundData.Tables[_RefundPaymentsTable].DefaultView;
			_paymentDataBM = _detail.PaymentsBindingManager;

			// The title uses the name that matches the recipient type; an unknown code leaves the
			// title unset. Convert.ToString turns a DBNull name into an empty string, which
			// UpdateTitle then leaves out.
			string recipientTypeCode = Convert.ToString(_refundData.Tables[_RefundTable].Rows[0]["RecipientTypeCode"]);
			switch (recipientTypeCode)
			{
				case "I":
					this.UpdateTitle(Convert.ToString(_refundData.Tables[_RefundTable].Rows[0]["InsuranceRecipientName"]),_refundId);
					break;
				case "P":
					this.UpdateTitle(Convert.ToString(_refundData.Tables[_RefundTable].Rows[0]["PatientRecipientName"]),_refundId);
					break;
				case "O":
					this.UpdateTitle(Convert.ToString(_refundData.Tables[_RefundTable].Rows[0]["OtherRecipientName"]),_refundId);
					break;
				default:
					break;
			}

			// Prefill runs after the payment binding exists, so the added payment reaches the grid
			// and the total.
			if (_paymentRow != null)
			{
				this.MergePaymentRow();
			}
			this.UpdateRefundTotal();
			// Lets the control set the remove button's state now that the payments list is loaded.
			this._detail.EnablePaymentRemoval();
		}
		#endregion

		/// <summary>
		/// PracticeID and ClosingDate are required and RefundID is required only in edit mode; a
		/// missing key throws ApplicationException before any data is fetched. Editing and
		/// PaymentRow are optional.
		/// </summary>
		private void HandleParameters(GeneralParameters parameters)
		{
			if (!parameters.ContainsKey("PracticeID"))
			{
				throw new ApplicationException("PracticeID is required");
			}
			_practiceId = (int)parameters["PracticeID"];

			if (!parameters.ContainsKey("ClosingDate"))
			{
                throw new ApplicationException("ClosingDate is required");
			}
			_closingDate = (ClosingTheBooksDate)parameters["ClosingDate"];

			if (parameters.ContainsKey("Editing"))
			{
				_editing = (bool) parameters["Editing"];
			}

			if (_editing)
			{
				if (!parameters.ContainsKey("RefundID"))
				{
					throw new ApplicationException("RefundID is required when in edit mode");
				}
				_refundId = (int)parameters["RefundID"];
			}

			if (parameters.ContainsKey("PaymentRow"))
			{
				_paymentRow = (DataRow)parameters["PaymentRow"];
			}
		}

        /// <summary>
        /// Only FetchRefundData changes this, so new refunds always have an editable posting date;
        /// InitControl passes the value to the control.
        /// </summary>
        private bool _refundPostingDateEditable = true;
		/// <summary>
		/// Merges the payment method, payer type and refund status code tables into one DataSet. A
		/// failed response is skipped without a message, and an exception is reported and leaves a
		/// partial DataSet, so callers must check which tables are present.
		/// </summary>
		private DataSet FetchGeneralData()
		{
			DataSet data = new DataSet();
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				QueryServiceResponse response;
				IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
				response = broker.GetPaymentMethodCodes();
				if (response.Success)
				{
					data.Merge(response.Data);
				}
				response = broker.GetPayerTypeCodes();
				if (response.Success)
				{
					data.Merge(response.Data);
				}
				response = broker.GetRefundStatusCodes();
				if (response.Success)
				{
					data.Merge(response.Data);
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(e);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return data;
		}

		/// <summary>
		/// Returns null after reporting an unsuccessful response, which the constructor treats as a
		/// reason to close. On an exception, it returns whatever data had been assigned by then.
		/// </summary>
		private DataSet FetchRefundData(int refundID)
		{
			DataSet data = null;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				QueryServiceResponse response;
				IRefundBroker broker = BrokerFactory.GetRefundBroker();
				response = broker.GetRefundDetail(refundID);
				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return null;
				}
				data = response.Data;
                // Must run before InitControl copies the flag to the control.
                CheckRefundPostingDateEditable(data);
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(e);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return data;
		}
	
        /// <summary>
        /// Reads the posting date of the first refund row; the date stays editable only when it is
        /// strictly later than the closing date, so a refund posted on the closing date itself is
        /// locked.
        /// </summary>
        private void CheckRefundPostingDateEditable(DataSet data)
        {
            DateTime date = (DateTime)data.Tables[_RefundTable].Rows[0][_PostingDate];
            if (date > _closingDate.Date)
            {
                _refundPostingDateEditable = true;
            }
            else
            {
                _refundPostingDateEditable = false;
            }
        }

		/// <summary>
		/// Asks the broker for a blank refund schema and adds one row to it. refundID stays -1
		/// unless that row is built.
		/// </summary>
		private DataSet FetchRefundDataFromBlank(out int refundID)
		{
			DataSet data = null;
			refundID = -1;
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				CreateServiceResponse response;
				IRefundBroker broker = BrokerFactory.GetRefundBroker();
				response = broker.CreateRefundDetail();
				if (!response.Success)
				{
					ExceptionHandler.HandleServiceResponseError(response);
					return null;
				}
				data = response.BlankData;
				// Runs before NewRow, so whatever it sets on the table also applies to the new
				// row.
				Controllers.DataHelper.SetNotNullableDefaults(data.Tables[_RefundTable]);
				DataRow row = data.Tables[_RefundTable].NewRow();
				// The id is read from the new row's column default, so the blank schema must
				// supply one.
				refundID = (int)row["RefundID"];
				row["PracticeID"] = this._practiceId;
				// New refunds start as insurance refunds.
				row["RecipientTypeCode"] = "I";
				row.EndEdit();
				data.Tables[_RefundTable].Rows.Add(row);
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(e);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return data;
		}

		/// <summary>
		/// Creates the control, stores it in both _control and _detail, and wires its events;
		/// Ctrl+S goes to the same handler as the Save button.
		/// </summary>
		private void InitControl()
		{
			_control = _detail = new RefundDetailControl();
            _detail.RefundPostingDateEditable = _refundPostingDateEditable;
			_detail.Editing = _editing;
			_detail.PracticeId = _practiceId;
			_detail.Cancel += new EventHandler(Detail_Cancel);
			_detail.Save += new EventHandler(Detail_Save);
            RegisterShortcut(new ShortcutEntry(new EventHandler(Detail_Save), Shortcut.CtrlS, typeof(SaveButton)));
			_detail.SaveAndNew += new EventHandler(Detail_SaveAndNew);
			_detail.SelectInsurance += new EventHandler(Detail_SelectInsurance);
			_detail.UnselectInsurance += new EventHandler(Detail_UnselectInsurance);
			_detail.SelectPatient += new EventHandler(Detail_SelectPatient);
			_detail.UnselectPatient += new EventHandler(Detail_UnselectPatient);
			_detail.SelectPaymentForRefund += new EventHandler(Detail_SelectPaymentForRefund);
			_detail.RemovePayment += new EventHandler(Detail_RemovePayment);
		}
		/// <summary>
		/// Example: editing with name "X" and id 12 gives "Edit Refund - X (12)"; a new refund with
		/// a blank name and id 0 gives "New Refund". A negative id is still shown.
		/// </summary>
		private void UpdateTitle(string RecipientName, int refundID)
		{
			string title = "";
			if (_editing)
			{
				title = "Edit Refund";
			}
			else
			{
				title = "New Refund";
			}

			if (RecipientName.Trim().Length > 0)
			{
				title = title + " - " + RecipientName;
			}

			if (refundID != 0)
			{
				title = title + " (" + refundID.ToString() + ")";
			}
			this.SetTitle(title);
		}
		/// <summary>
		/// Copies the payer fields of the passed payment into the recipient fields of the refund
		/// row and adds that payment with its full unapplied amount as the refund amount. Setting
		/// the posting date goes through RefundTable_ColumnChanging. With no payments listed yet,
		/// the bound is the closing date, so a payment posted on or before the closing date brings
		/// up the error message and the old date is restored.
		/// </summary>
		private void MergePaymentRow()
		{
			DataRow row = _refundData.Tables[_RefundTable].Rows[0];
			row["RecipientTypeCode"] = _paymentRow["PayerTypeCode"];
			row["InsuranceRecipientID"] = _paymentRow["INSURANCEPayerID"];
			row["InsuranceRecipientName"] = _paymentRow["INSURANCEPayerName"];
			row["PatientRecipientID"] = _paymentRow["PATIENTPayerID"];
			row["PatientRecipientName"] = _paymentRow["PATIENTPayerName"];
			row["OtherRecipientID"] = _paymentRow["OTHERPayerID"];
			row["OtherRecipientName"] = _paymentRow["OTHERPayerName"];
			row["PaymentMethodCode"] = _paymentRow["PaymentMethodCode"];
			row["ReferenceNumber"] = _paymentRow["PaymentNumber"];
			row["Description"] = _paymentRow["Description"];
			row[_PostingDate] = _paymentRow[_PostingDate];
			int paymentId = (int)_paymentRow["PaymentID"];
			decimal unappliedAmount = (decimal)_paymentRow["TotalUnappliedAmount"];
			DateTime postingDate = (DateTime)_paymentRow[_PostingDate];
			this.AddPaymentRefundData(paymentId, "", false, unappliedAmount, postingDate);
		}

		#region Overrides
		/// <summary>
		/// Reports the save or cancel flag together with the current refund row, or a null row when
		/// no binding exists, before base unloading runs.
		/// </summary>
		protected override void OnUnload()
		{
			ResultObject result = new DataRowViewResultObject(_result, _refundDataBM == null ? null : _refundDataBM.Current as DataRowView);
			this.OnResult(result);
			base.OnUnload();
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Column names are compared in upper case, so PostingDate and TransactionPostingDate are
		/// both checked in any letter case.
		/// </summary>
		private void RefundTable_ColumnChanging(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			switch (e.Column.ColumnName.ToUpper())
			{
				case "POSTINGDATE":

				case "TRANSACTIONPOSTINGDATE":
					// A modified row whose proposed value equals its original value is skipped, so
					// restoring a stored date never brings up the error.
					if (e.Row.RowState == DataRowState.Modified && 
						(DateTime) e.ProposedValue == (DateTime)e.Row[e.Column.ColumnName,DataRowVersion.Original])
					{
						// ignore no change event
						return;
					}
					// Example: the latest payment is on day D and the closing date is earlier, so
					// the bound is one second before D. Proposing D at midnight passes, while the
					// day before D is rejected, the old value is put back and the edit is ended.
					if ((DateTime)e.ProposedValue <= this.MinimumAllowedPostingDate)
					{
						MessageBox.Show(_detail,
                            PostingDateErrorString,
							Form.ActiveForm != null ? Form.ActiveForm.Text : "Business Manager", 
							MessageBoxButtons.OK, 
							MessageBoxIcon.Error);
						e.ProposedValue = e.Row[e.Column.ColumnName];
						e.Row.EndEdit();
					}
					else
					{
						// Payments receive the new date before the refund row stores it.
						this.UpdateNewRefundToPayments((DateTime)e.ProposedValue);
					}
					break;
			}
		}

		/// <summary>
		/// Only rows in the Added state are checked, so payments loaded from the server accept any
		/// amount here.
		/// </summary>
		private void RefundPaymentsTable_ColumnChanging(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			switch (e.Column.ColumnName.ToUpper())
			{
				case "REFUNDAMOUNT":
                    if (DataRowState.Added != e.Row.RowState)  // only validate new rows
                    {
                        break;
                    }

					decimal minimumRefundAmount = e.Row.RowState == DataRowState.Modified ? 0.01m : 0.00m;

					decimal unappliedAmount = (decimal)e.Row["UnappliedAmount"];
                    decimal refundAmount = (decimal)e.ProposedValue;
					decimal currentRefundAmount = (decimal)e.Row["RefundAmount"];
					// A value outside the range is replaced by the full unapplied amount unless it
					// equals the current amount. Example: with 50.00 unapplied, entering 60 or -5
					// stores 50.00 and shows the message with the amount in the current culture's
					// currency format.
					if ((refundAmount < minimumRefundAmount || refundAmount > unappliedAmount) && 
                            refundAmount != currentRefundAmount)
					{
						e.ProposedValue = unappliedAmount;
                        string unappliedAmountFormatted = unappliedAmount.ToString(_CurrencyFormat);
						ExceptionHandler.HandleValidationError(
                            string.Format(_AmountValidationError, unappliedAmountFormatted));
					}
					break;
			}
		}

		/// <summary>
		/// Runs after the value is stored, so the total includes the new amount.
		/// </summary>
		private void RefundPaymentsTable_ColumnChanged(object sender, System.Data.DataColumnChangeEventArgs e)
		{
			switch (e.Column.ColumnName.ToUpper())
			{
				case "REFUNDAMOUNT":
					this.UpdateRefundTotal();
					break;
			}
		}

		/// <summary>
		/// Opens the payment selector as a dialog for all payers; this task is blocked only if the
		/// switch succeeded, and the result handler unblocks it.
		/// </summary>
		private void Detail_SelectPaymentForRefund(object sender, EventArgs e)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = "Payment Selector";
			request.RequestMode = RequestMode.Dialog;
			request.Parameters = new SelectorParameters("All", _refundId);
			request.ResultHandler = new TaskResultHandler(this.Detail_SelectPaymentForRefund_Result);
			if (this.OnSwitchTo(request))
			{
				this.Blocked = true;
				this.BlockReason = "Please finish selecting a Payment";
				this.BlockTask = request.RunningTask;
			}
		}
		private void Detail_RemovePayment(object sender, EventArgs e)
		{
			// Throws when no payment row is current, so the control should offer removal only when
			// one is selected.
			this.RemovePaymentRefundData(true);
			this._detail.EnablePaymentRemoval();
		}

		/// <summary>
		/// The block is lifted before the result is checked, so a cancelled dialog does not leave
		/// the task blocked. The payment is added with a refund amount of zero and the refund's own
		/// posting date, so the user must enter an amount before Save accepts the total.
		/// </summary>
		private void Detail_SelectPaymentForRefund_Result(object sender, ResultEventArgs args)
		{
			this.Blocked = false;
			DataRowViewResultObject result = args.ResultObject as DataRowViewResultObject;
			if (result == null || !result.Success)
				return;
			DataRowView drv = result.DataRowView;
			int paymentId = (int)drv["PaymentID"];
			string displayName = drv["PaymentAmount"] + " from " + drv["PayerName"] + " - " + drv["Description"];
			this.AddPaymentRefundData(paymentId, displayName, true, 0.0m, this.PostingDate);
			this._detail.EnablePaymentRemoval();
		}

		private void Detail_SelectPatient(object sender, EventArgs e)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = "Patient Selector";
			request.RequestMode = RequestMode.Dialog;
			request.Parameters = new SelectorParameters(this.TaskName, _refundId);
			request.ResultHandler = new TaskResultHandler(this.Detail_SelectPatient_Result);
			if (this.OnSwitchTo(request))
			{
				this.Blocked = true;
				this.BlockReason = "Please finish selecting a Patient Recipient";
				this.BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// Does nothing when the binding has no current row. EndEdit commits the row view and
		/// Refresh pushes the new values to the bound controls.
		/// </summary>
		private void Detail_SelectPatient_Result(object sender, ResultEventArgs args)
		{
			this.Blocked = false;
			DataRowViewResultObject result = args.ResultObject as DataRowViewResultObject;
			if (result == null || !result.Success)
				return;
			DataRowView drv = result.DataRowView;
			int patientID = (int) drv["PatientID"];
			string displayName = (string) drv["DisplayName"];
			if (0 > _refundDataBM.Position)
				return;
			DataRowView refundRow = _refundDataBM.Current as DataRowView;
			if (refundRow == null)
				return;
			refundRow["PatientRecipientID"] = patientID;
			refundRow["PatientRecipientName"] = displayName;
			refundRow.EndEdit();
			_refundDataBM.Refresh();
			this.UpdateTitle(displayName,_refundId);
		}

		/// <summary>
		/// Clearing the id to DBNull means ValidateRefundData rejects the refund while the
		/// recipient type is still patient.
		/// </summary>
		private void Detail_UnselectPatient(object sender, EventArgs args)
		{
			if (0 > _refundDataBM.Position)
				return;
			DataRowView refundRow = _refundDataBM.Current as DataRowView;
			if (refundRow == null)
				return;
			refundRow["PatientRecipientID"] = DBNull.Value;
			refundRow["PatientRecipientName"] = "";
			_refundDataBM.Refresh();
		}


		private void Detail_SelectInsurance(object sender, EventArgs e)
		{
			TaskRequest request = new TaskRequest();
			request.TaskName = "Insurance Plan Selector";
			request.RequestMode = RequestMode.Dialog;
			request.Parameters = new SelectorParameters(this.TaskName, _refundId);
			request.ResultHandler = new TaskResultHandler(this.Detail_SelectInsurance_Result);
			if (this.OnSwitchTo(request))
			{
				this.Blocked = true;
				this.BlockReason = "Please finish selecting an Insurance Recipient";
				this.BlockTask = request.RunningTask;
			}
		}

		/// <summary>
		/// Works like the patient result handler, but writes the insurance plan id and plan name.
		/// </summary>
		private void Detail_SelectInsurance_Result(object sender, ResultEventArgs args)
		{
			this.Blocked = false;
			DataRowViewResultObject result = args.ResultObject as DataRowViewResultObject;
			if (result == null || !result.Success)
				return;
			DataRowView drv = result.DataRowView;
			int insuranceCompanyPlanID = (int)drv["InsuranceCompanyPlanID"];
			string displayName = (string)drv["PlanName"];
			if (0 > _refundDataBM.Position)
				return;
			DataRowView refundRow = _refundDataBM.Current as DataRowView;
			if (refundRow == null)
				return;
			refundRow["InsuranceRecipientID"] = insuranceCompanyPlanID;
			refundRow["InsuranceRecipientName"] = displayName;
			_refundDataBM.Refresh();
			this.UpdateTitle(displayName,_refundId);
		}

		/// <summary>
		/// Clears the plan so that an insurance refund fails validation until another plan is
		/// chosen.
		/// </summary>
		private void Detail_UnselectInsurance(object sender, EventArgs args)
		{
			if (0 > _refundDataBM.Position)
				return;
			DataRowView refundRow = _refundDataBM.Current as DataRowView;
			if (refundRow == null)
				return;
			refundRow["InsuranceRecipientID"] = DBNull.Value;
			refundRow["InsuranceRecipientName"] = "";
			_refundDataBM.Refresh();
		}

		/// <summary>
		/// A false result makes OnUnload report a cancel.
		/// </summary>
		private void Detail_Cancel(object sender, EventArgs e)
		{
			_result = false;
			Close();
		}

		/// <summary>
		/// Ends the pending bound edit first so that typed values reach the DataSet before the
		/// checks. The refund total must be at least 0.01, then the rows are validated and saved,
		/// and the task closes only when all of these succeed.
		/// </summary>
		private void Detail_Save(object sender, EventArgs e)
		{
			_refundDataBM.EndCurrentEdit();
			if (_refundTotal < 0.01m)
			{
				ExceptionHandler.HandleValidationError("Sorry, but you must add a payment and enter a refund amount for the payment");
				return;
			}

			if (!ValidateRefundData(_refundData))
			{
				return;
			}

			if (!SaveRefundData(_refundData))
			{
				return;
			}
			_result = true;
			Close();
		}

		/// <summary>
		/// Unlike Save, no minimum total is checked here. After a successful save, a new Refund
		/// Detail task opens in new mode and this one closes.
		/// </summary>
		private void Detail_SaveAndNew(object sender, EventArgs e)
		{
			_refundDataBM.EndCurrentEdit();
			if (!ValidateRefundData(_refundData))
			{
				return;
			}
			if (!SaveRefundData(_refundData))
			{
				return;
			}
			_result = true;

			GeneralParameters parameters = new GeneralParameters();
			// The id is taken from a static counter that starts at -2 and is decremented after
			// each use; since Editing is false, the new task ignores it and takes its id from its
			// blank row.
			parameters.Add("RefundID", _uniqueId, true);
            parameters.Add("Editing", false);
			TaskRequest newTask = new TaskRequest();
			newTask.TaskName = "Refund Detail";
			newTask.RequestMode = RequestMode.New;
			newTask.Parameters = parameters;
			_uniqueId--;
			this.OnSwitchTo(newTask);
			Close();
		}
		#endregion

		/// <summary>
		/// Sends the whole DataSet to the broker. On failure, any business violation other than an
		/// empty string raises ClosingDateExpired before the error is shown. Exceptions are
		/// reported and return false, and the wait cursor is always reset.
		/// </summary>
		private bool SaveRefundData(DataSet data)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				IRefundBroker broker = BrokerFactory.GetRefundBroker();
				UpdateServiceResponse response = broker.UpdateRefundDetail(data);
				if (!response.Success)
				{
					if (response.BusinessViolation != "")
					{
                        OnClosingDateExpired();
					}
					ExceptionHandler.HandleServiceResponseError(response);
					return false;
				}
			}
			catch (Exception e)
			{
				ExceptionHandler.HandleException(e);
				return false;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return true;
		}

		/// <summary>
		/// The checks run in order, and the first failure shows one message and returns false. The
		/// type checks treat DBNull as missing, because its type is neither DateTime, string nor
		/// int. Column lookups in upper case still find their columns, since DataColumnCollection
		/// falls back to case-insensitive matching.
		/// </summary>
		private bool ValidateRefundData(DataSet data)
		{
			if (data == null || !data.Tables.Contains(_RefundTable) ||
				1 > data.Tables[_RefundTable].Rows.Count)
			{
				ExceptionHandler.HandleNoDataError();
				return false;
			}

			if (!data.Tables.Contains(_RefundPaymentsTable) || 1 > data.Tables[_RefundPaymentsTable].Rows.Count)
			{
				ExceptionHandler.HandleValidationError("Please add payments to this refund.");
				return false;
			}

			DataRow row = data.Tables[_RefundTable].Rows[0];
			object field;
			field = row[_PostingDate];
			if (field == null || typeof(DateTime) != field.GetType())
			{
				ExceptionHandler.HandleValidationError("Please provide a valid refund date.");
				return false;
			}
			else if ((DateTime)field < this.MinimumAllowedPostingDate)
			{
				ExceptionHandler.HandleValidationError(this.PostingDateErrorString);
				return false;
			}

			field = row["RecipientTypeCode"];
			if (field == null || typeof(string) != field.GetType() || 1 > ((string)field).Length)
			{
				ExceptionHandler.HandleValidationError("Please select a recipient type.");
				return false;
			}
			// Insurance and patient recipients need a positive id and other recipients need a
			// non-empty name; an unknown type code passes this step.
			switch ((string)field)
			{
				case "I":
					field = row["INSURANCERECIPIENTID"];
					if (field == null || typeof(int) != field.GetType() || 0 >= (int)field)
					{
						ExceptionHandler.HandleValidationError("Please select an insurance plan.");
						return false;
					}
					break;
				case "P":
					field = row["PATIENTRECIPIENTID"];
					if (field == null || typeof(int) != field.GetType() || 0 >= (int)field)
					{
						ExceptionHandler.HandleValidationError("Please select a patient.");
						return false;
					}
					break;
				case "O":
					field = row["OTHERRECIPIENTNAME"];
					if (field == null || typeof(string) != field.GetType() || 1 > ((string)field).Length)
					{
						ExceptionHandler.HandleValidationError("Please enter a name for the other recipient.");
						return false;
					}
					break;
				default:
					break;
			}

			field = row["PaymentMethodCode"];
			if (field == null || typeof(string) != field.GetType() || 1 > ((string)field).Length)
			{
				ExceptionHandler.HandleValidationError("Please select a refund payment method.");
				return false;
			}

			field = row["RefundStatusCode"];
			if (field == null || typeof(string) != field.GetType() || 1 > ((string)field).Length)
			{
				ExceptionHandler.HandleValidationError("Please select a refund status.");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Copies a new refund posting date onto every current payment row. When the stored refund
		/// date is locked, only payments added in this session are changed. The default filter of
		/// the view leaves out deleted rows.
		/// </summary>
		private void UpdateNewRefundToPayments(DateTime postingDate)
		{
			DataView refundPaymentView = new DataView(_refundData.Tables[_RefundPaymentsTable]);
			if (!this._refundPostingDateEditable)
			{
				// when the refund posting date isn't editable, only update the new records
				refundPaymentView.RowStateFilter = DataViewRowState.Added;
			}
			foreach (DataRowView row in refundPaymentView)
			{
				row[_PostingDate] = postingDate;
			}
		}

		/// <summary>
		/// Loads this task's ColumnDefinitions resource by key; text that is not valid XML throws
		/// from LoadXml.
		/// </summary>
		protected virtual XmlDocument GetColumnData(string key)
		{
			string xml = (string)LoadNamedResource(key, "ColumnDefinitions");
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return doc;
		}

		/// <summary>
		/// Compares the date part of the current payment row's PostingDate with the closing date; a
		/// row posted on or before it stays and an information message is shown. Example: a row
		/// posted mid-morning on the closing day becomes midnight of that day and is kept.
		/// Otherwise the row is deleted and the total recalculated.
		/// </summary>
		private void RemovePaymentRefundData(bool showNotification)
		{
			if (this._paymentDataBM == null || 1 > this._paymentDataBM.Count || !(this._paymentDataBM.Current is DataRowView))
			{
				throw new ApplicationException("Attempted to remove payment when no payment was selected");
			}
			DataRowView paymentRow = this._paymentDataBM.Current as DataRowView;
			int paymentId = (int)paymentRow["PaymentID"];
			DateTime postingDate = (DateTime)paymentRow[_PostingDate];
			postingDate = new DateTime(postingDate.Year, postingDate.Month, postingDate.Day);
			if (postingDate <= this._closingDate.Date)
			{
				MessageBox.Show(this._detail,
					"The payment you selected has a posting date before the closing date and is not deletable.",
					Form.ActiveForm != null ? Form.ActiveForm.Text : "Business Manager", 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Information);
				return;
			}
			paymentRow.Delete();
			this.UpdateRefundTotal();
		}

		/// <summary>
		/// Does nothing more when the payment is already listed, and gives a warning only if
		/// showNotification is set. Otherwise the payment detail is fetched, and a row is added
		/// only when the response succeeds, has records and the first column of its first row is
		/// positive; if not, the no-unapplied-amount message is shown when asked for.
		/// </summary>
		public void AddPaymentRefundData(int paymentId, string displayName, bool showNotification, decimal unappliedAmount, DateTime postingDate)
		{
			DataView paymentsView = _refundData.Tables[_RefundPaymentsTable].DefaultView;
			DataRow[] existingPayment = paymentsView.Table.Select(string.Format("PaymentId = {0}", paymentId)); 
			if (existingPayment.Length > 0)
			{
				if (showNotification)
				{
					MessageBox.Show(this._detail,
						"Sorry, the system could not add this payment to the refund: the payment is already listed!",
						Form.ActiveForm != null ? Form.ActiveForm.Text : "Business Manager", 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Warning);
				}
				return;
			}
			IPaymentBroker paymentBroker = BrokerFactory.GetPaymentBroker();
			QueryServiceResponse response = paymentBroker.GetPaymentDetail(paymentId);
			if (response.Success && response.TotalRecords > 0 && (int)response.Data.Tables[0].Rows[0][0] > 0)
			{
				DataRow paymentRow = response.Data.Tables[0].Rows[0];
				// Binding is suspended while the new row is filled so the grid never shows it half
				// filled; resuming and moving to the first row keeps a current row for removal.
				this._paymentDataBM.SuspendBinding();
				DataRowView refundPaymentRow = paymentsView.AddNew();
				refundPaymentRow["PracticeID"] = this._practiceId;
				refundPaymentRow["PaymentID"] = paymentId;
				refundPaymentRow["PaymentAmount"] = paymentRow["PaymentAmount"];
				refundPaymentRow["PaymentMethodCode"] = paymentRow["PaymentMethodCode"];
				refundPaymentRow["PayerTypeCode"] = paymentRow["PayerTypeCode"];
				// Concatenating with an empty string turns DBNull into an empty string, so a
				// missing payer type falls into the Other case. Insurance and patient names get
				// their id in brackets.
				switch ("" + paymentRow["PayerTypeCode"])
				{
					case "I":
						refundPaymentRow["PayerType"] = "Insurance";
						refundPaymentRow["PayerName"] = paymentRow["InsurancePayerName"]+" ("+paymentRow["InsurancePayerID"]+")";
						break;
					case "P":
						refundPaymentRow["PayerType"] = "Patient";
						refundPaymentRow["PayerName"] = paymentRow["PatientPayerName"]+" ("+paymentRow["PatientPayerID"]+")";
						break;
					default:
						refundPaymentRow["PayerType"] = "Other";
						refundPaymentRow["PayerName"] = paymentRow["OtherPayerName"];
						break;						
				}
				refundPaymentRow["InsurancePayerID"] = paymentRow["InsurancePayerID"];
				refundPaymentRow["PatientPayerID"] = paymentRow["PatientPayerID"];
				refundPaymentRow["InsurancePayerName"] = paymentRow["InsurancePayerName"];
				refundPaymentRow["OtherPayerName"] = paymentRow["OtherPayerName"];
				refundPaymentRow["PaymentNumber"] = paymentRow["PaymentNumber"];
				refundPaymentRow["Description"] = paymentRow["Description"];
				refundPaymentRow["UnappliedAmount"] = paymentRow["UnappliedAmount"];
				refundPaymentRow["PaymentPostingDate"] = paymentRow[_PostingDate];
				refundPaymentRow["RefundAmount"] = unappliedAmount;
				refundPaymentRow[_PostingDate] = postingDate;
				refundPaymentRow.EndEdit();
				this._paymentDataBM.ResumeBinding();
				if (this._paymentDataBM.Position < 0 && this._paymentDataBM.Count > 0)
				{
					this._paymentDataBM.Position = 0;
				}
				this.UpdateRefundTotal();
			}
			else
			{
				if (showNotification)
				{
					MessageBox.Show(this._detail,
						"The payment you selected has no unapplied amount. Please select another payment.",
						Form.ActiveForm != null ? Form.ActiveForm.Text : "Business Manager", 
						MessageBoxButtons.OK, 
						MessageBoxIcon.Information);
				}
			}
		}
		/// <summary>
		/// Static, so all instances of this task share the counter.
		/// </summary>
		private static int _uniqueId = -2;
		/// <summary>
		/// Raised from SaveRefundData when the broker reports a business violation; nothing happens
		/// when there are no subscribers.
		/// </summary>
		protected virtual void OnClosingDateExpired()
		{
            if (this.ClosingDateExpired != null)
			{
                this.ClosingDateExpired(this, EventArgs.Empty);
			}
		}
        public event EventHandler ClosingDateExpired;

		/// <summary>
		/// Sum of refund amounts kept by UpdateRefundTotal; Save reads it for its minimum check.
		/// </summary>
		private decimal _refundTotal = 0.0m;
		public decimal RefundTotal
		{
			get
			{
				return this._refundTotal;
			}
		}
		private bool _result;

		/// <summary>
		/// Sums RefundAmount over the current payment rows, with deleted rows left out by the
		/// default view, and shows the sum on the control. Example: rows of 20.00 and 15.50 give
		/// 35.50, and removing the second gives 20.00.
		/// </summary>
		private void UpdateRefundTotal()
		{
			if (this._paymentDataBM == null)
			{
				return;
			}
			DataTable paymentsTable = this._refundData.Tables[_RefundPaymentsTable];
			_refundTotal = 0.0m;
			foreach (DataRowView paymentRow in paymentsTable.DefaultView)
			{
				this._refundTotal += (decimal)paymentRow["RefundAmount"];
			}
			this._detail.RefundTotal = this._refundTotal;
		}
	}
}
