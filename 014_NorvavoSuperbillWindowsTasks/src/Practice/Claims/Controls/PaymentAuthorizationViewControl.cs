/*
 * Shows whether a card or check authorization succeeded and offers the follow-up actions as
 * buttons. The control does not act on them itself: each button only raises a public event for its
 * owner to handle. RebuildUI works out the text and the visible buttons from Data and from whether
 * the screen was opened during a payment. A caller that changes Data must call RebuildUI again for
 * the screen to match.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// Result of a card or check authorization. An approved one can be printed, voided (Reject)
    /// or posted; a declined one can be tried again. Opened outside a payment, it only closes.
    /// </summary>
    public class PaymentAuthorizationViewControl : TemplateFormControl
    {
        /// <summary>
        /// Set once; when false, Try Again never shows and the last button always reads Close.
        /// </summary>
        private readonly bool _fromPayment;
        private readonly Label _status = new Label { AutoSize = true, Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold) };
        private readonly Label _details = new Label { AutoSize = true };
        private readonly Button _print = new Button { Text = "&Print Receipt", AutoSize = true };
        private readonly Button _reject = new Button { Text = "&Reject", AutoSize = true };
        private readonly Button _tryAnother = new Button { Text = "&Try Again", AutoSize = true };
        private readonly Button _postPayment = new Button { AutoSize = true };

        public event EventHandler PrintButtonPressed;
        public event EventHandler RejectButtonPressed;
        public event EventHandler TryAnotherButtonPressed;
        public event EventHandler PostPaymentButtonPressed;

        /// <summary>
        /// May be null, which shows as not approved with no details.
        /// </summary>
        public PaymentAuthorization Data { get; set; }

        public PaymentAuthorizationViewControl(bool fromPayment, PaymentAuthorization data)
        {
            _fromPayment = fromPayment;
            Data = data;

            var text = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(10) };
            text.Controls.Add(_status);
            text.Controls.Add(_details);
            AddControl(text);

            _print.Click += (s, e) => Raise(PrintButtonPressed);
            _reject.Click += (s, e) => Raise(RejectButtonPressed);
            _tryAnother.Click += (s, e) => Raise(TryAnotherButtonPressed);
            // The last button raises PostPaymentButtonPressed whether it reads Post Payment or
            // Close, so handlers get the same event for both captions.
            _postPayment.Click += (s, e) => Raise(PostPaymentButtonPressed);
            AddButton(_print);
            AddButton(_reject);
            AddButton(_tryAnother);
            AddButton(_postPayment);

            RebuildUI();
        }

        /// <summary>
        /// Shows the state of Data and the buttons that apply to it.
        /// </summary>
        public void RebuildUI()
        {
            bool success = Data != null && Data.Success;
            // A null Data is treated as a card payment.
            string kind = Data != null && Data.IsCheck ? "Electronic check" : "Credit card payment";
            _status.Text = success ? kind + " approved" : kind + " not approved";
            // {0:c} formats the amount as currency in the current culture, and the newline puts
            // the authorization number on its own line.
            _details.Text = Data == null ? string.Empty
                : string.Format("Amount: {0:c}\nAuthorization number: {1}", Data.Amount, Data.AuthorizationNumber);

            // Print and Reject show only on approval; Try Again shows only for a failure inside a
            // payment.
            _print.Visible = success;
            _reject.Visible = success;
            _tryAnother.Visible = !success && _fromPayment;
            // An approval inside a payment shows Print, Reject and Post Payment; a decline outside
            // a payment shows only Close.
            _postPayment.Text = success && _fromPayment ? "P&ost Payment" : "&Close";
        }

        private void Raise(EventHandler handler)
        {
            // A delegate with no handlers attached is null, so the check avoids a
            // NullReferenceException when nobody listens.
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
