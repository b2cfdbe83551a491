/*
 * Runs the payment authorization entry screen and the screen that shows an authorization's
 * outcome. PaymentAuthorizationTask validates the card or electronic check details and sends them
 * to the payment broker. On success it opens PaymentAuthorizationViewTask as a child and blocks
 * itself. The child loads the authorization, lets the user print, void, retry or post it, and
 * reports a PaymentAuthViewResult when it unloads. The parent turns that result into a retry, an
 * approval or a denial, and when the parent unloads it reports the status, the authorization
 * number and the amount to its own caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2.DirectPrinting;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims
{
    [TaskName("Payment Authorization")]
    public class PaymentAuthorizationTask : GenericDetailTaskController
    {
        /// <summary>
        /// These three fields form the result reported in OnUnload. They are set together on
        /// cancel, approval and denial, and they keep their defaults otherwise.
        /// </summary>
        private PaymentAuthViewResult _result;
        private decimal _resultAmount;
        private PaymentAuthorizationControl _detail;
        private string _resultAuthID = string.Empty;
        private ChargeModes _chargeMode;
        public ChargeModes ChargeMode
        {
            get { return _chargeMode; }
            // The setter uses _detail, so InitDetail must run before ChargeMode is assigned.
            // Either card mode gives the credit card title, and any other mode gives the
            // electronic check title.
            set
            {
                _chargeMode = value;
                SetTitle(_chargeMode == ChargeModes.CreditCardPresent || _chargeMode == ChargeModes.CreditCardNotPresent
                             ? "Process Credit Card Payment"
                             : "Process Electronic Check Payment");
                _detail.ChargeMode = value;
            }
        }

        private readonly int _practiceID;
        private readonly int _paymentID;
        private readonly int _patientID;
        private readonly decimal _originalAmount;

        /// <summary>
        /// InitDetail runs first because the ChargeMode setter and the Amount assignment both use
        /// the control it creates.
        /// </summary>
        public PaymentAuthorizationTask(int practiceID, int paymentID, int patientID, decimal amount, ChargeModes mode)
        {
            InitDetail();
            _practiceID = practiceID;
            _paymentID = paymentID;
            _patientID = patientID;
            _originalAmount = amount;
            ChargeMode = mode;
            _detail.Amount = amount;
        }

        /// <summary>
        /// Creates the entry control and wires its buttons. Cancel records a denial with no amount
        /// or authorization number before closing.
        /// </summary>
        public void InitDetail()
        {
            _control = _detail = new PaymentAuthorizationControl { Dock = DockStyle.Fill };
            _detail.AuthorizeButtonPressed += AuthorizeButtonPressed;
            _detail.CancelButtonPressed += delegate
            {
                _result = PaymentAuthViewResult.Denied;  // cancel == reject
                _resultAmount = 0;
                _resultAuthID = string.Empty;
                Close();
            };
        }

        private void AuthorizeButtonPressed(object sender, EventArgs e)
        {
            List<string> errors = _detail.ValidateData();

            // The amount can be raised but cannot drop below a positive original amount. With an
            // original of 50.00, entering 40.00 adds an error, and an original of 0 skips the
            // check.
            if (_originalAmount > 0 && _detail.Amount < _originalAmount)
            {
                errors.Add(String.Format("Authorized amount can't be less than original payment amount - {0:c2}", _originalAmount));
            }

            // Nothing is sent to the broker while any validation error remains.
            if (errors.Count > 0)
            {
                _detail.ShowErrors(errors);
                return;
            }

            IPaymentBroker broker = BrokerFactory.GetPaymentBroker();

            // Because resp starts unsuccessful, an exception thrown by the broker leaves it
            // unsuccessful, and no view task opens after the error message.
            GenericResponse<Norvavo.Superbill.BrokerServer.Definition.PaymentAuthorization> resp = new GenericResponse<PaymentAuthorization>() { Success = false };
            var currentCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // The card modes send the card fields with blank check fields. The other path
                // sends blank card fields with the account fields and passes false for the boolean
                // argument.
                if (_detail.ChargeMode == ChargeModes.CreditCardPresent || _detail.ChargeMode == ChargeModes.CreditCardNotPresent)
                {
                    resp = broker.AuthorizePayment(SystemSettingsController.CustomerId, _practiceID, _paymentID, _patientID, _detail.Amount, true,
                                                   _detail.CardholderName,
                                                   _detail.CreditCardNumber,
                                                   _detail.ExpirationMonth,
                                                   _detail.ExpirationYear,
                                                   _detail.CardSecurityCode,
                                                   _detail.Comment,
                                                   _detail.Address,
                                                   _detail.Zip,
                                                   _detail.Track1,
                                                   _detail.Track2, "", "", "", "", "", "");
                }
                else
                {
                    resp = broker.AuthorizePayment(SystemSettingsController.CustomerId, _practiceID, _paymentID, _patientID, _detail.Amount,
                        false, "", "", "", "", "", "", "", "", "", "",
                        _detail.AccountNumber, _detail.RoutingNumber, _detail.AccountType, _detail.AccountFirstName,
                        _detail.AccountLastName, _detail.CheckNumber);
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowError(String.Format("There was an error while processing this payment ({0}).", ex.Message));
            }
            finally
            {
                // Restores the cursor that was current before the call, whether or not the broker
                // threw.
                Cursor.Current = currentCursor;
            }

            if (resp.Success)
            {
                // The child's name matches the TaskName attribute of PaymentAuthorizationViewTask.
                // Its result object is cast to GenericResultObject<PaymentAuthViewResult>, which
                // is the type that task passes to OnResult when it unloads.
                var task = new TaskRequest
                {
                    TaskName = "Payment Authorization View",
                    RequestMode = RequestMode.Child,
                    Parameters = new SimpleDetailParameters(resp.Response.PaymentAuthorizationID, false),
                    ResultHandler = (_sender, _e) => 
                    {
                        // Repeat clears the fields and leaves this screen open for another try.
                        // Approved keeps the authorization number and amount from the broker
                        // response, and Denied clears them. Any other value, such as None, changes
                        // nothing.
                        switch(((GenericResultObject<PaymentAuthViewResult>)_e.ResultObject).Data) 
                        { 
                            case PaymentAuthViewResult.Repeat:
                                _detail.ClearFields();
                                break;
                            case PaymentAuthViewResult.Approved:
                                _result = PaymentAuthViewResult.Approved;
                                _resultAuthID = resp.Response.AuthorizationNumber;
                                _resultAmount = resp.Response.Amount;
                                Close();
                                break;
                            case PaymentAuthViewResult.Denied:
                                _result = PaymentAuthViewResult.Denied;
                                _resultAuthID = string.Empty;
                                _resultAmount = 0;
                                Close();
                                break;
                        }
                    }
                };

                // When the child opens, this task is marked blocked, and the running child is
                // recorded as the blocking task.
                bool result = OnSwitchTo(task);
                if (result)
                {
                    Blocked = true;
                    BlockReason = "Please close the View Payment Authorization Screen first";
                    BlockTask = task.RunningTask;
                }
            }
        }

        public override void OnTaskActivated()
        {
            base.OnTaskActivated();
            _detail.SetFocusOnAmount();
        }

        protected override void OnUnload()
        {
            // The caller always gets a result, even when no authorization was attempted, and the
            // fields then hold whatever they last held.
            OnResult(new GenericResultObject<PaymentAuthorizationTaskResult>(
                         new PaymentAuthorizationTaskResult
                             {
                                 Status = _result,
                                 AuthorizationID = _resultAuthID,
                                 Amount = _resultAmount
                             }));
            base.OnUnload();
        }
    }

    public class PaymentAuthorizationTaskResult
    {
        public PaymentAuthViewResult Status { get; set; }
        public string AuthorizationID { get; set; }
        public decimal Amount { get; set; }
    }

    [TaskName("Payment Authorization View")]
    public class PaymentAuthorizationViewTask : GenericDetailTaskController
    {
        private PaymentAuthorizationViewControl _detail;
        private int _practiceID;
        private int _paymentAuthorizationID;
        private bool _fromPayment;
        private PaymentAuthorization _data;
        private PaymentAuthViewResult _resultObject;

        /// <summary>
        /// GetData runs before InitDetail because the view control is built with the loaded data.
        /// The initial result is Approved only when the data loaded and reports success, and None
        /// otherwise.
        /// </summary>
        public PaymentAuthorizationViewTask(int practiceID, int paymentAuthorizationID, bool fromPayment)
        {
            _practiceID = practiceID;
            _paymentAuthorizationID = paymentAuthorizationID;
            _fromPayment = fromPayment;
            GetData();
            _resultObject = _data != null && _data.Success ? PaymentAuthViewResult.Approved : PaymentAuthViewResult.None;
            InitDetail();
        }

        /// <summary>
        /// _data is assigned only on a successful response, so a failed lookup leaves it null and
        /// the title unchanged. Exceptions are not caught here, although the cursor is restored
        /// first.
        /// </summary>
        private void GetData()
        {
            IPaymentBroker broker = BrokerFactory.GetPaymentBroker();

            var currentCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                GenericResponse<PaymentAuthorization> resp = broker.GetPaymentAuthorization(_paymentAuthorizationID);
                if (resp.Success)
                {
                    _data = resp.Response;
                    UpdateTitle();
                }
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }

        private void InitDetail()
        {
            _control = _detail = new PaymentAuthorizationViewControl(_fromPayment, _data) { Dock = DockStyle.Fill };
            _detail.PrintButtonPressed += (sender, e) => new PaymentAuthorizationReceiptDirectPrint(-1, _paymentAuthorizationID).Print();
            _detail.TryAnotherButtonPressed += (sender, e) =>
            {
                _resultObject = PaymentAuthViewResult.Repeat;
                Close();
            };
            _detail.PostPaymentButtonPressed += (sender, e) =>
            {
                // Reports Approved or Denied from the current data, which after a reject comes
                // from the void response.
                _resultObject = _data.Success ? PaymentAuthViewResult.Approved : PaymentAuthViewResult.Denied;
                Close();
            };
            // Reject records Denied whatever the void call returns, then rebuilds the control and
            // leaves the screen open.
            _detail.RejectButtonPressed += (sender, e) =>
            {
                _resultObject = PaymentAuthViewResult.Denied;
                VoidPayment();
                _detail.RebuildUI();
            };
        }

        /// <summary>
        /// On success, the void response replaces both _data and the control's data, and the title
        /// is refreshed. A failed response leaves both unchanged.
        /// </summary>
        private void VoidPayment()
        {
            IPaymentBroker broker = BrokerFactory.GetPaymentBroker();

            var currentCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                GenericResponse<PaymentAuthorization> resp = broker.VoidPayment(SystemSettingsController.CustomerId, _practiceID, _data, false);
                if (resp.Success)
                {
                    _data = _detail.Data = resp.Response;
                    UpdateTitle();
                }
            }
            finally
            {
                Cursor.Current = currentCursor;
            }
        }

        private void UpdateTitle()
        {
            // For example, a check whose data reports failure gives the title "Process Electronic
            // Check - Error".
            string status = _data.Success ? "Success!" : "Error";
            string type = _data.IsCheck ? "Electronic Check" : "Credit Card Payment";
            SetTitle(string.Format("Process {0} - {1}", type, status));
        }

        protected override void OnUnload()
        {
            // When the task is opened from PaymentAuthorizationTask, that task's handler reads
            // this value. Repeat, Approved and Denied each act there, and None leaves the parent
            // unchanged.
            OnResult(new GenericResultObject<PaymentAuthViewResult>(_resultObject));
            base.OnUnload();
        }
    }
}
