using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls
{
    /// <summary>
    /// Activating a practice: the subscription (edition) it starts on. The customer's signup
    /// settings are kept beside it for ActivateDetailTask to read.
    /// </summary>
    public class PracticeActivationDetailControl : UserControl
    {
        public readonly ComboBox _subscriptionPlan = new ComboBox();

        public event EventHandler SubscriptionEditionChanged;

        public PracticeActivationDetailControl()
        {
            _subscriptionPlan.DropDownStyle = ComboBoxStyle.DropDownList;
            _subscriptionPlan.SelectedIndexChanged += delegate
            {
                if (SubscriptionEditionChanged != null) SubscriptionEditionChanged(this, EventArgs.Empty);
            };
            LabeledRows rows = new LabeledRows(this);
            rows.Add("Subscription:", _subscriptionPlan);
            Size = new System.Drawing.Size(rows.Width, rows.Height);
        }

        /// <summary>
        /// The editions offered (EditionTypeName, EditionTypeID); none is chosen at first.
        /// </summary>
        public DataView SubscriptionEditionsDatasource
        {
            get { return _subscriptionPlan.DataSource as DataView; }
            set
            {
                _subscriptionPlan.DisplayMember = "EditionTypeName";
                _subscriptionPlan.ValueMember = "EditionTypeID";
                _subscriptionPlan.DataSource = value;
                _subscriptionPlan.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// The customer's signup settings (SignupEdition, ...).
        /// </summary>
        public DataView OriginalSubscriptionEditionDatasource { get; set; }
    }
}
