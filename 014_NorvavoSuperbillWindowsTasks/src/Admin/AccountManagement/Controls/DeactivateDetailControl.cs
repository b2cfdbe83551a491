/*
 * Drives a deactivation or cancellation form. The user picks a reason from radio buttons built
 * from a question DataView, types a response, then accepts or declines a retention offer, and the
 * Yes/No buttons follow those choices. Each radio's position in ReasonsFlow is assumed to equal
 * its row index in the filtered view, and SelectedIndex links the two. Picking a reason copies its
 * TopicID into the one-row _resultsDV and shows that row's question, offer and ad. Typing then
 * drives RetentionOfferVisible, whose checkbox changes reach RetentionOffer_Yes/No and set the
 * policy text and the save button. Set QuestionsDataSource only after construction, because
 * BindData adds radios to _general, which the constructor creates.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls
{
    /// <summary>
    /// Host control for one deactivation topic; callers subscribe to Deactivate and Cancel, then
    /// read _resultsDV, SelectedReasonOption and RententionOfferChosen.
    /// </summary>
    public  class DeactivateDetailControl : TemplateFormControl
    {
        private String _topicType = "";
        private String _introText = "";
        private String _why = "";
        private String _policyText = "";
        /// <summary>
        /// Label for the confirm button. For topic "Customer" it reads "Yes, Cancel My Account";
        /// for any other topic, e.g. "Provider", it reads "Yes, Deactivate Provider Now".
        /// </summary>
        private String YesCancelMessage
        {
            get
            {
                switch (_topicType)
                {
                    case "Customer":
                        return "Yes, Cancel My Account";
                    default:
                        return "Yes, Deactivate " + _topicType + " Now";
                }
            }
        }

        /// <summary>
        /// Default label for the decline button, restored whenever the retention offer is not the
        /// chosen answer.
        /// </summary>
        private String NoCancelMessage
        {
            get
            {
                switch (_topicType)
                {
                    case "Customer":
                        return "No, Don't Cancel My Account";
                    default:
                        return "No, Don't Deactivate " + _topicType;
                }
            }
        }
        /// <summary>
        /// Decline-button label used only while the retention offer's Yes box is checked.
        /// </summary>
        private String CancelRetentionMessage
        {
            get
            {
                switch (_topicType)
                {
                    case "Customer":
                        return "No, Don't Cancel My Account, Have Someone Call Me";
                    default:
                        return "No, Don't Deactivate " + _topicType + ", Have Someone Call Me";
                }
            }
        }
        /// <summary>
        /// Inner form holding the reason radios, response box, retention choice, policy text and ad
        /// panel; created in InitControls.
        /// </summary>
        private DeactivateDetailGeneral _general;
        /// <summary>
        /// Both buttons stay null for topic "CancelMyAccount", so every use below checks for null
        /// first.
        /// </summary>
        private Button _saveButton;
        private Button _cancelButton; 
        private MessagePanel _messagePanel;
        private CancelCustomerAccount _cancelCustomerAccount;
        private DataView _questionsDV;
        internal DataView _selectedCustomer;
        /// <summary>
        /// Bullets passed with _policyText to the policy control when the user declines the
        /// retention offer.
        /// </summary>
        private string[] _policyBullets;


        public event EventHandler Deactivate;
        public event EventHandler Cancel;
        /// <summary>
        /// The filter is applied to the passed DataView itself, so the caller's view keeps it. It
        /// is set before BindData so the radios match only the visible rows. BindData appends
        /// radios without clearing existing ones, and a null value does nothing.
        /// </summary>
        public DataView QuestionsDataSource
        {
            set
            {
                _questionsDV = value;
                
                // filter out topics flagged as internal use only
                if (!bypassDeactivationReasonSecurity && _questionsDV != null)
                {
                    _questionsDV.RowFilter = "InternalMessage = 0";
                }
             
                if (_questionsDV != null)
                {
                    BindData();
                }
            }
        }

        /// <summary>
        /// Returns the ReasonOption text of the checked radio's row, or an empty string when no
        /// radio is checked or no data source is set.
        /// </summary>
        public string SelectedReasonOption
        {
            get
            {
                string deactivationReason = string.Empty;
                if (SelectedIndex != -1 && _questionsDV != null)
                {
                    deactivationReason = _questionsDV[SelectedIndex]["ReasonOption"].ToString();
                }
                return deactivationReason;
            }
        }

        public string ErrorMessage
        {
            get {
                return _messagePanel.Message;
            }
            set {
                _messagePanel.Message = value;
            }
        }

        public bool DisplayMessage
        {
            get
            {
                return _messagePanel.Visible;
            }
            set
            {
                _messagePanel.Visible = value;
            }
        }

        /// <summary>
        /// True while the user has accepted the retention offer; a Cancel handler can use it to
        /// tell a plain decline from a call-back request.
        /// </summary>
        public bool RententionOfferChosen
        {
            get
            {
                return _general.retentionYes.Checked;
            }
        }

        /// <summary>
        /// True only for a user holding the bypass permission who picked a row with InternalMessage
        /// 1; such reasons skip the typed response and the retention offer. It throws if the radio
        /// count and the row count differ, because indexes would no longer line up.
        /// </summary>
        private bool bypassDeactivationReason
        {
            get
            {
                if (_questionsDV.Count != _general.ReasonsFlow.Controls.Count)
                {
                    throw new Exception("Error Binding Reasons");
                }
                return SelectedIndex != -1 && bypassDeactivationReasonSecurity && (int)_questionsDV[SelectedIndex]["InternalMessage"] == 1;
            }
        }

        /// <summary>
        /// Linear scan that returns the index of the first checked radio, or -1 when none is
        /// checked. Every control in ReasonsFlow is cast to RadioButton.
        /// </summary>
        private int SelectedIndex
        {
            get
            {
                for (int i = 0; i < _general.ReasonsFlow.Controls.Count; i++)
                {
                    if (((RadioButton)_general.ReasonsFlow.Controls[i]).Checked)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Read once in the constructor. It both keeps internal-only reasons in the list and
        /// enables the bypass path.
        /// </summary>
        private bool bypassDeactivationReasonSecurity;


        public DeactivateDetailControl(string topicType, string introText, string why, string policyText, string[] policyBullets)
        {
            // The permission is checked before anything else, so the row filter and bypass logic
            // see a fixed value for the control's lifetime.
            bypassDeactivationReasonSecurity = SystemSettingsController.HasPermission(SecurityPermission.BypassDeactivationReason);

            _topicType = topicType;
            _introText = introText;
            _why = why;
            _policyText = policyText;
            _policyBullets = policyBullets;

            _messagePanel = new MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = DockStyle.Top;
            AddControl(_messagePanel);

            if (_topicType != "CancelMyAccount")
            {
			    _saveButton = new Button();
                _saveButton.Text = YesCancelMessage;
                _saveButton.Click += Event_Deactivate;
                _saveButton.AutoSize = true;
                AddButton(_saveButton);
                // Disabled after it is added; it is enabled only by declining the retention offer
                // or by the bypass path.
                _saveButton.Enabled = false;

			    _cancelButton = new Button();
                _cancelButton.Text = NoCancelMessage;
                _cancelButton.Click += Event_Cancel;
                _cancelButton.AutoSize = true;
                _cancelButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                AddButton(_cancelButton);
            }
            else
            {
                // For "CancelMyAccount" a dedicated cancel panel replaces the two buttons.
                _cancelCustomerAccount = new CancelCustomerAccount();
                _cancelCustomerAccount.Visible = true;
                _cancelCustomerAccount.Dock = DockStyle.Top;
                AddControl(_cancelCustomerAccount);
            }

            // InitControls must run before the event wiring below, because the wiring uses
            // _general's child controls.
            InitControls();
            BindControls();

            _general.retentionYes.CheckedChanged += RetentionOffer_Yes;
            _general.retentionNo.CheckedChanged += RetentionOffer_No;
            _general.reasonResponse.TextChanged += ReasonResponse_TextChanged;
        }

        private void InitControls()
        {
            _general = new DeactivateDetailGeneral();
            _general.Dock = DockStyle.Top;
            AddControl(_general);

            _general.introText.Text = _introText;
            _general.deactivationQuestion.Text = _why;
        }

        /// <summary>
        /// Builds a one-row table whose QuestionResponse column is bound to the response box.
        /// TopicID is filled when a reason is picked, so _resultsDV[0] always holds the current
        /// answer.
        /// </summary>
        private void BindControls()
        {
            DataTable results = new DataTable();
            results.Columns.Add("TopicID");
            results.Columns.Add("QuestionResponse");
            results.Rows.Add(results.NewRow());

            _resultsDV = new DataView(results);

            AddBinding(_general.reasonResponse, "Text", _resultsDV, "QuestionResponse");
        }
        
        private void BindData()
        {
            foreach (DataRowView row in _questionsDV)
            {
                NewDeactivationReason(row["ReasonOption"].ToString());
            }
        }

        /// <summary>
        /// Adds a zero-margin radio to the end of ReasonsFlow; its position becomes the row index
        /// SelectedIndex returns.
        /// </summary>
        public void NewDeactivationReason(string deactivationReason)
        {
            RadioButton radio = new RadioButton();
            radio.Text = deactivationReason;
            radio.CheckedChanged += DeactivationReason_CheckedChanged;
            radio.Margin = new Padding(0);
            radio.AutoSize = true;
            _general.ReasonsFlow.Controls.Add(radio);

        }

        /// <summary>
        /// Runs for each radio whose checked state changes and reads whichever radio is currently
        /// checked. It records the TopicID, shows the reason prompt, and clears the previous
        /// response.
        /// </summary>
        void DeactivationReason_CheckedChanged(object sender, EventArgs e)
        {
            _resultsDV[0]["TopicID"] = _questionsDV[SelectedIndex]["TopicID"];
            SetReasonAndCheckForAd();

            ReasonVisible = true;

            _general.reasonResponse.Text = "";
            // Called directly so the retention and button state resets even if clearing the text
            // raised no change event.
            ReasonResponse_TextChanged(this, null);
        }

        /// <summary>
        /// Copies the selected row's question and retention-offer text into the form. When the
        /// row's AdMessageContent is non-empty and the customer-settings check allows it, the ad is
        /// rebranded, image-filtered and shown at the row's AdMessageContentHeight.
        /// </summary>
        private void SetReasonAndCheckForAd()
        {
            if (_questionsDV.Count != _general.ReasonsFlow.Controls.Count)
            {
                throw new Exception("Error Binding Reasons");
            }

            if (SelectedIndex != -1)
            {
                _general.reasonQuestion.Text = _questionsDV[SelectedIndex]["Question"].ToString();
                _general.retentionOffer.Text = _questionsDV[SelectedIndex]["RetentionOffer"].ToString();

                string adMessageContent = Convert.ToString(_questionsDV[SelectedIndex]["AdMessageContent"]);
                if (adMessageContent.Length > 0 && !CustomerSettingsController.IsQuestCustomer)
                {
                    var text = AppearanceManager.RebrandString(adMessageContent);
                    var filteredText = RenderFilter.TransformImages(text);

                    _general.adMessagePanel.MessageContent = filteredText;
                    _general.adMessagePanel.Height = Convert.ToInt32(_questionsDV[SelectedIndex]["AdMessageContentHeight"]);
                    _general.adMessagePanel.Padding = new Padding(0);
                    _general.adMessagePanel.Visible = true;
                }
                else
                {
                    _general.adMessagePanel.Visible = false;
                    // Hidden and cleared so the previous reason's ad cannot linger.
                    _general.adMessagePanel.ResetText();
                }
            }
        }

        /// <summary>
        /// Setting true shows the offer. If the offer text is empty it checks No instead, so
        /// RetentionOffer_No applies the policy text and enables saving. Setting false hides the
        /// offer, clears both choices, hides the policy and resets the decline label.
        /// </summary>
        public bool RetentionOfferVisible
        {
            set
            {
                if (value)
                {
                    if (_general.retentionOffer.Text == "")
                    {
                        _general.retentionNo.Checked = true;
                    }
                    else 
                    {
                        _general.retentionPanel.Visible = true;
                        _general.retentionOffer.Visible = true;
                    }
                }
                else
                {
                    _general.retentionPanel.Visible = false;
                    _general.retentionOffer.Visible = false;

                    // A bypass reason needs no response or offer, so No is checked and saving
                    // enabled right away.
                    if (bypassDeactivationReason)
                    {
                        _general.retentionNo.Checked = true;
                        if (_saveButton != null) _saveButton.Enabled = true;
                    }
                    else
                    {
                        if (_saveButton != null) _saveButton.Enabled = false;
                        _general.retentionNo.Checked = false;
                    }
                    _general.retentionYes.Checked = false;
                    _general.policyControl.Visible = false;
                    if (_cancelButton != null) _cancelButton.Text = NoCancelMessage;
                }
            }
        }

        public bool ReasonVisible
        {
            set
            {
                _general.reasonQuestion.Visible = value;
                _general.reasonResponse.Visible = value;
            }
        }

        /// <summary>
        /// A blank or whitespace-only response, e.g. "   ", hides the offer. Any other text shows
        /// it, unless the bypass applies.
        /// </summary>
        void ReasonResponse_TextChanged(object sender, EventArgs e)
        {
            if (_general.reasonResponse.Text.Trim().Length == 0 || bypassDeactivationReason)
            {
                RetentionOfferVisible = false;
            } 
            else
            {
                RetentionOfferVisible = true;
            }
        }

        /// <summary>
        /// Accepting the offer replaces the policy text with a call-back notice and relabels the
        /// decline button. Saving is disabled in both branches, so once the offer is accepted the
        /// decline button is the only way out.
        /// </summary>
        void RetentionOffer_Yes(object sender, EventArgs args)
        {
            if (_general.retentionYes.Checked)
            {
                _general.policyControl.SetText(AppearanceManager.RebrandString("You will receive a phone call from a Contoso representative as soon as possible.  Thank you for giving Contoso the opportunity to discuss this with you."), null);
                retentionOfferSelected();
                if (_cancelButton != null) _cancelButton.Text = CancelRetentionMessage;
            }
            else
            {
                if (_cancelButton != null) _cancelButton.Text = NoCancelMessage;
            }
            if (_saveButton != null) _saveButton.Enabled = false;
        }

        /// <summary>
        /// Declining the offer shows the topic's policy text and bullets and is the step that
        /// enables the confirm button; unchecking No disables it again.
        /// </summary>
        void RetentionOffer_No(object sender, EventArgs args)
        {
            if (_general.retentionNo.Checked)
            {
                _general.policyControl.SetText(_policyText, _policyBullets);
                retentionOfferSelected();
                if (_saveButton != null) _saveButton.Enabled = true;
            }
            else
            {
                if (_saveButton != null) _saveButton.Enabled = false;
            }
            if (_cancelButton != null) _cancelButton.Text = NoCancelMessage;
        }

        /// <summary>
        /// Shows the policy control once either retention box is checked, but never for a bypass
        /// reason.
        /// </summary>
        private void retentionOfferSelected()
        {
            if (!_general.policyControl.Visible)
            {
                if (_general.retentionNo.Checked || _general.retentionYes.Checked)
                {
                    if (!bypassDeactivationReason)
                    {
                        _general.policyControl.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Raises Deactivate with this control as sender, so handlers can read its public state.
        /// </summary>
        private void Event_Deactivate(object sender, EventArgs args)
        {
            if (Deactivate != null)
            {
                Deactivate(this, EventArgs.Empty);
            }
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// One-row results view; row 0 carries the chosen TopicID and the typed QuestionResponse.
        /// </summary>
        public DataView _resultsDV;
    }
}
