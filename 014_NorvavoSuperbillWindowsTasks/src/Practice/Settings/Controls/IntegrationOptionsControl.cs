/*
 * Shows a practice's integration settings: Practice Fusion account link, notes, G8 auto-populate
 * and HL7 partner fields, all bound to the first row of the PracticeIntegrationInfo view, with a
 * partner drop-down filled from the HL7Partners view. Linking goes through a reused account dialog
 * whose ValidateAccount handler can reject the entry, and unlinking asks for confirmation. Both
 * paths write the Practice Fusion ID and status straight into row 0 and then raise
 * UpdatePracticeFusionStatus with the new status code. Save and Cancel only raise their events, so
 * persisting or reverting the row is left to the host.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class IntegrationOptionsControl : TemplateFormControl
    {
        private IntegrationOptionsGeneral _general;
        private PracticeFusionAccountForm _accountForm;
        private SaveButton _saveButton;
        private Button _cancelButton;
        private DataView _practiceInfoDV;
        private DataView _hl7PartnersDV;
        
        /// <summary>
        /// Both IDs come from the constructor; the practice ID selects the PracticeFusionHelper
        /// instance, and together they form the displayed practice identifier.
        /// </summary>
        private int _practiceID;
        private int _customerID;
        
        /// <summary>
        /// Status codes written into the PracticeFusionStatus column: C when an account is linked,
        /// N after it is removed.
        /// </summary>
        private const string _Connected = "C";
        private const string _None = "N";

        public DataView PracticeIntegrationInfo
        {
            set
            {
                _practiceInfoDV = value;
                if (_practiceInfoDV != null)
                {
                    BindPracticeIntegrationInfoData();
                }
            }
        }

        public DataView HL7Partners
        {
            set
            {
                _hl7PartnersDV = value;
                if (_hl7PartnersDV != null)
                {
                    BindHL7PartnersData();
                }
            }
        }

        #region Constructors
        public IntegrationOptionsControl(int customerID, int practiceID)
        {
            _general = new IntegrationOptionsGeneral();
            _general.Dock = DockStyle.Fill;
            // The Quest integration panel is shown only to users holding CLEARINGHOUSE_ADMIN.
            _general.pnlQuestIntegration.Visible = SystemSettingsController.HasPermission(SecurityPermission.CLEARINGHOUSE_ADMIN);
            AddControl(_general);

            _saveButton = new SaveButton();
            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(Event_Save);
            AddButton(_saveButton);

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(Event_Cancel);
            AddButton(_cancelButton);

            _general.PracticeFusionAccountButton.Click += Detail_PracticeFusionAccountButton_Click;
            _general.PracticeFusionAccountName.DeleteEvent += Detail_PracticeFusionAccountName_DeleteEvent;

            // One account dialog is created here and reused on every link attempt, so its
            // ValidateAccount handler is attached only once.
            _accountForm = new PracticeFusionAccountForm();
            _accountForm.ValidateAccount += _accountForm_ValidateAccount;

			_general.HL7PartnerID.Enabled = false;
            _practiceID = practiceID;
            _customerID = customerID;
            // Shows the practice's own identifier, for example customer 12 and practice 345 give
            // "Norvavo_12_345".
            _general.LabelNorvavoPracticeIdValue.Text = (String.Format("Norvavo_{0}_{1}", _customerID, _practiceID));
			
        }
        #endregion
        
        #region Dispose
        protected override void Dispose( bool disposing )
        {
            // Detaches the handlers this control attached to the account button and to the reused
            // dialog before the base disposal runs.
            _general.PracticeFusionAccountButton.Click -= Detail_PracticeFusionAccountButton_Click;
            _accountForm.ValidateAccount -= _accountForm_ValidateAccount;
            base.Dispose(disposing);
        }
        #endregion

        #region Event Handlers
        private void Detail_PracticeFusionAccountButton_Click(object sender, EventArgs e)
        {
            // The steps run in order. If Practice Fusion isn't enabled for this practice, the
            // helper shows its message and nothing else happens. An existing link must be deleted
            // first. Only a dialog closed with OK writes the entered identifier with status C.
            PracticeFusionHelper helper = PracticeFusionHelper.GetInstance(_practiceID);
            if (!helper.PracticeFusionEnabled)
            {
                helper.ShowPracticeFusionLinkValid();
                return;
            }

            if (PracticeFusionLinked())
            {
                MessageBoxHelper.ShowInformation("You need to delete the existing Practice Fusion account association before selecting a new account");
                return;
            }

            if (_accountForm.ShowDialog() == DialogResult.OK)
                UpdatePracticeFusionInfo(_accountForm.PracticeIdentifier, _Connected);
        }

        private void Detail_PracticeFusionAccountName_DeleteEvent(object sender, EventArgs e)
        {
            // The question is asked only when an account is linked; answering Yes clears the ID to
            // an empty string and sets status N.
            if (PracticeFusionLinked() && MessageBoxHelper.ShowQuestion("Are you sure you want to remove the Practice Fusion account settings for this practice?") == DialogResult.Yes)
                UpdatePracticeFusionInfo(String.Empty, _None);
        }

        private bool PracticeFusionLinked()
        {
            // Reads row 0, so the info view must be set and hold at least one row. A DBNull ID
            // converts to an empty string, so both null and empty count as not linked.
            return !String.IsNullOrEmpty(Convert.ToString(_practiceInfoDV[0]["PracticeFusionID"]));
        }

        private void UpdatePracticeFusionInfo(string id, string status)
        {
            // The values go straight into the row rather than through the bound text box, and
            // nothing here commits or reverts them; listeners are then told the new status.
            _practiceInfoDV[0]["PracticeFusionID"] = id;
            _practiceInfoDV[0]["PracticeFusionStatus"] = status;
            OnUpdatePracticeFusionStatus(status);
        }

        private void _accountForm_ValidateAccount(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool validID = false;
            bool validEmail=false;

            validID = !String.IsNullOrEmpty(_accountForm.PracticeIdentifier);

            validEmail = true;

            // An empty practice identifier shows the fill-out message and sets e.Cancel, which
            // tells the account dialog to reject the entry.
            if (!validID || !validEmail)
            {
                if (!validID) _accountForm.ShowValidationError("All fields need to be filled out");
                if (!validEmail) _accountForm.ShowValidationError("Admin Email must be valid");
                e.Cancel = true;
            }
        }

        #endregion

        #region Databinding
        private void BindPracticeIntegrationInfoData()
        {
            // Every existing binding is cleared first. Setting PracticeIntegrationInfo again with
            // another view then rebinds each field to the new rows, instead of keeping an old
            // binding next to a new one on the same property.
            _general.PracticeFusionAccountName.DataBindings.Clear();
            _general.Notes.DataBindings.Clear();
            _general.AutoPopulateG8Code.DataBindings.Clear();
            _general.HL7Active.DataBindings.Clear();
            _general.HL7PartnerID.DataBindings.Clear();
            _general.HL7PartnerAppName.DataBindings.Clear();
            _general.HL7PartnerFacilityName.DataBindings.Clear();
            _general.HL7NorvavoAppName.DataBindings.Clear();
            _general.HL7NorvavoAppFacility.DataBindings.Clear();
            AddBinding(_general.PracticeFusionAccountName, "Text", _practiceInfoDV, "PracticeFusionID");
            AddBinding(_general.Notes, "Text", _practiceInfoDV, "Notes");
            AddBinding(_general.AutoPopulateG8Code, "Checked", _practiceInfoDV, "PracticeFusionAutoPopulateG8Code");

            // SelectedValue is bound to the HL7PartnerID column and maps to a drop-down item
            // through the ValueMember set in BindHL7PartnersData, which uses the same column name.
            AddBinding(_general.HL7PartnerID, "SelectedValue", _practiceInfoDV, "HL7PartnerID");
            AddBinding(_general.HL7Active, "Checked", _practiceInfoDV, "HL7PartnerActive");
            AddBinding(_general.HL7PartnerAppName, "Text", _practiceInfoDV, "HL7PartnerApplicationName");
            AddBinding(_general.HL7PartnerFacilityName, "Text", _practiceInfoDV, "HL7PartnerFacilityName");
            AddBinding(_general.HL7NorvavoAppName, "Text", _practiceInfoDV, "HL7NorvavoApplicationName");
            AddBinding(_general.HL7NorvavoAppFacility, "Text", _practiceInfoDV, "HL7NorvavoFacilityName");

        }

        private void BindHL7PartnersData()
        {
            _general.HL7PartnerID.DataSource = _hl7PartnersDV;
            _general.HL7PartnerID.DisplayMember = "Name";
            _general.HL7PartnerID.ValueMember = "HL7PartnerID";
		}
        #endregion

        #region Events
        public event EventHandler Save;
        public event EventHandler Cancel;
        public event EventHandler<EventArgs<string>> UpdatePracticeFusionStatus;

        private void Event_Save(object sender, EventArgs args)
        {
            if (Save != null)
            {
                Save(this, EventArgs.Empty);
            }
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            // Cancel leaves the row as it is, including any Practice Fusion ID and status already
            // written by UpdatePracticeFusionInfo.
            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Passes the status code, C or N, to listeners as the event's value.
        /// </summary>
        protected virtual void OnUpdatePracticeFusionStatus(string status)
        {
            if (UpdatePracticeFusionStatus != null)
            {
                UpdatePracticeFusionStatus(this, new EventArgs<string>(status));
            }
        }

        #endregion
    }
}
