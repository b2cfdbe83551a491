/*
 * Builds a confirmation panel that asks the user to activate or reactivate a practice or provider,
 * and reports the answer through the Activate and Cancel events. One constructor builds a provider
 * variant whose discount, NPI and pricing-policy inputs decide whether the activate button is
 * enabled. The other builds a general variant with HTML policy text and, for a Practice topic, a
 * practice detail control. Both fill in the content first and then call InitShared, which adds the
 * hidden message panel and the two buttons. In the provider variant, one click can cascade through
 * CheckNpi, HasNpiVisible, EnterNpiVisible and NpiTextChanged.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Admin.AccountManagement.Controls {
    public class ActivateDetailControl : TemplateFormControl {

        #region member vars

        private ActivateDetailGeneralHtml _general;
        private ProviderActivationDetailControl _provider;
        /// <summary>
        /// Holds whichever main content control the constructor built, provider or general, so
        /// RecentDeactivation can hide it without knowing the variant.
        /// </summary>
        private Control _control;

        /// <summary>
        /// Public so callers can reach the buttons directly; the activate button starts disabled,
        /// and here only the pricing-policy checkbox handler, which is wired in the provider
        /// variant, enables it.
        /// </summary>
        public Button _activateButton;
        public Button _cancelButton;

        private Norvavo.Superbill.Windows.UI.Controls.MessagePanel _messagePanel;
        

        /// <summary>
        /// Shown when a discount check was requested and the user answers that the provider has no
        /// NPI; the text passes through RebrandString before use.
        /// </summary>
        readonly string PROVIDER_NO_NPI = AppearanceManager.RebrandString(
            "Sorry, Velvato cannot check to see if this provider qualifies for a discount without a valid NPI." + "\r\n" + "\r\n" +
            "If this provider does not have an NPI, then, create a case for further assistance with receiving the discount.");

        /// <summary>
        /// Button captions are built from the topic, e.g. topic "Provider" gives "Yes, Activate
        /// Provider Now" and "No, Don't Activate Provider".
        /// </summary>
        private string YesReactivateAccount {
            get { return String.Format("Yes, Activate {0} Now", _topicType); }
        }

        private string NoReactivateAccount {
            get { return "No, Don't Activate " + _topicType; }
        }

        private string _introText = "";
        private string _activationType = ""; //"Activate or Reactivate"
        private string _topicType = ""; //Practice or Provider
        private string _policyText = "";
        private string[] _policyBullets;

        private string _discountText = "";
        private string[] _discountBullets;
        private bool _showDiscountPolicy;

        public event EventHandler Activate;
        public event EventHandler Cancel;

        #endregion
                
        #region properties

        public string ErrorMessage
        {
            get 
            {
                return _messagePanel.Message;
            }
            set
            {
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

        #endregion

        #region ctor

        /// <summary>
        /// Provider variant; the discount policy section is visible only when showDiscountPolicy is
        /// true. InitActivateProvider runs before InitShared, so _activateButton is still null
        /// while the provider inputs are set up.
        /// </summary>
        public ActivateDetailControl(string activationType, string topicType, string introText, string policyText, string[] policyBullets, string discountPolicy, string[] discountBullets, bool showDiscountPolicy) {
            _introText = introText;
            _topicType = topicType;
            _activationType = activationType;

            _policyText = policyText;
            _policyBullets = policyBullets;

            _discountText = discountPolicy;
            _discountBullets = discountBullets;

            _showDiscountPolicy = showDiscountPolicy;

            InitActivateProvider();
            InitShared();
        }

        /// <summary>
        /// General variant with no discount or NPI inputs; the activation type and topic choose the
        /// practice detail control in InitGeneralControls.
        /// </summary>
        public ActivateDetailControl(string activationType, string topicType, string introText, string policyText, string[] policyBullets) {
            _introText = introText;
            _topicType = topicType;
            _activationType = activationType;

            _policyText = policyText;
            _policyBullets = policyBullets;

            InitGeneralControls();
            InitShared();
        }

        #endregion
                
        #region private methods

        private void InitShared() {
                      
            // The message panel stays hidden until DisplayMessage or RecentDeactivation shows it.
            _messagePanel = new Norvavo.Superbill.Windows.UI.Controls.MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = DockStyle.Top;
            _messagePanel.AlertMode = true;
            _messagePanel.initilizeStandardLinkClicked();
            AddControl(_messagePanel);


            _activateButton = new Button();
            _activateButton.Text = YesReactivateAccount;
            _activateButton.Click += this.Event_Activate;
            _activateButton.AutoSize = true;
            AddButton(_activateButton);
            // Disabled after being added; in the provider variant its state then follows the
            // pricing-policy checkbox.
            _activateButton.Enabled = false;

            _cancelButton = new Button();
            _cancelButton.Text = NoReactivateAccount;
            _cancelButton.Click += this.Event_Cancel;
            _cancelButton.AutoSize = true;
            _cancelButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            AddButton(_cancelButton);

        }


        private void InitActivateProvider() {
            _control = _provider = new ProviderActivationDetailControl();
            _provider.Dock = DockStyle.Top;
            _provider.AutoSize = true;
            _provider.AutoScroll = true;
            this.AddControl(_provider);
            _provider.introText.Text = _introText;
            _provider.ActivationPolicy.SetText(_policyText, _policyBullets);
            _provider.DiscountPolicy.SetText(_discountText, _discountBullets);
            _provider.DiscountPolicy.Visible = _showDiscountPolicy;
            _provider.checkDiscountNoRadio.CheckedChanged += checkDiscountNoRadio_CheckedChanged;
            _provider.checkDiscountYesRadio.CheckedChanged += checkDiscountYesRadio_CheckedChanged;
            _provider.hasNpiYesRadio.CheckedChanged += hasNpiYesRadio_CheckedChanged;
            _provider.hasNpiNoRadio.CheckedChanged += hasNpiNoRadio_CheckedChanged;
            _provider.npiTextbox.TextChanged += npiTextbox_TextChanged;
            _provider.pricingPolicyCheckBox.CheckedChanged += pricingPolicyCheckBox_CheckedChanged;

            // The pricing checkbox starts disabled and the NPI question and entry panel start
            // hidden, so activation stays blocked until the discount question is answered.
            _provider.pricingPolicyCheckBox.Enabled = false;

            HasNpiVisible(false);
            EnterNpiVisible = false;

        }

        /// <summary>
        /// Each radio handler acts only when its radio becomes checked, because CheckedChanged also
        /// fires on the radio being unchecked.
        /// </summary>
        private void checkDiscountYesRadio_CheckedChanged(object sender, EventArgs e) {
            if (_provider.checkDiscountYesRadio.Checked) {
                CheckNpi = true;
            }
        }

        private void checkDiscountNoRadio_CheckedChanged(object sender, EventArgs e) {
            if (_provider.checkDiscountNoRadio.Checked) {
                CheckNpi = false;
            }
        }

        public string LastEnteredNPI {
            get {
                return _provider.npiTextbox.Text;
            }
            set {
                _provider.npiTextbox.Text = value;
            }
        }

        /// <summary>
        /// Starts false, the same as default(bool).
        /// </summary>
        private bool _checkNpi = new bool();

        /// <summary>
        /// True means a discount check was requested: the pricing checkbox is disabled and
        /// unchecked and the NPI question is shown. False enables the pricing checkbox and hides
        /// the question. Setting the radios re-enters this setter through their handlers with the
        /// same value; the loop stops because CheckedChanged fires only on an actual change.
        /// </summary>
        public bool CheckNpi {
            get {
                return _checkNpi;
            }
            set {
                _checkNpi = value;
                if (!_checkNpi) {
                    enablePricingPolicyCheckBox(true);
                    HasNpiVisible(false);
                }
                else {
                    enablePricingPolicyCheckBox(false);
                    HasNpiVisible(true);
                }
                _provider.checkDiscountYesRadio.Checked = value;
                _provider.checkDiscountNoRadio.Checked = !value;
            }            
        }

        /// <summary>
        /// If a discount check was requested, setting the discount No radio runs its handler, which
        /// sets CheckNpi to false. That enables the pricing checkbox and hides the NPI question
        /// again.
        /// </summary>
        private void hasNpiNoRadio_CheckedChanged(object sender, EventArgs e) {
            if (_provider.hasNpiNoRadio.Checked) {
                EnterNpiVisible = false;
                if (CheckNpi) {
                    MessageBoxHelper.Show(PROVIDER_NO_NPI);
                    _provider.checkDiscountNoRadio.Checked = true;
                    _provider.checkDiscountYesRadio.Checked = false;
                }                
            }
        }

        private void hasNpiYesRadio_CheckedChanged(object sender, EventArgs e) {
            if (_provider.hasNpiYesRadio.Checked) {
                EnterNpiVisible = true;
            }
        }

        /// <summary>
        /// Showing the question with a saved NPI pre-checks Yes. For example, with LastEnteredNPI
        /// "123", Yes becomes checked, its handler shows the entry panel, and NpiTextChanged
        /// enables the pricing checkbox. Hiding the question, or showing it with an empty NPI,
        /// clears Yes and hides the entry panel.
        /// </summary>
        private void HasNpiVisible(bool value) {
            _provider.hasNPIFlow.Visible = value;
            if (value && LastEnteredNPI != "") {
                _provider.hasNpiYesRadio.Checked = true;
            }
            else {
                _provider.hasNpiYesRadio.Checked = false;
                EnterNpiVisible = false;
            }            
            // No is always cleared, so the question is left unanswered, or answered Yes from a
            // saved NPI.
            _provider.hasNpiNoRadio.Checked = false;
        }

        private bool EnterNpiVisible {
            get {
                return _provider.enterNpiPanel.Visible;
            }
            set {
                _provider.enterNpiPanel.Visible = value;
                // Showing the panel while an NPI is already present re-runs NpiTextChanged, so the
                // pricing checkbox becomes usable without retyping.
                if (LastEnteredNPI != "") {
                    if (value) {
                        NpiTextChanged();
                    }
                }
            }
        }       

        private void npiTextbox_TextChanged(object sender, EventArgs e) {
           NpiTextChanged();
        }

        /// <summary>
        /// The pricing checkbox is enabled only while the entry panel is visible and the textbox is
        /// non-empty; the NPI is not otherwise checked. Clearing the text disables and unchecks the
        /// checkbox, which in turn disables the activate button.
        /// </summary>
        private void NpiTextChanged() {
            if (EnterNpiVisible) {
                if (_provider.npiTextbox.Text != "") {
                    enablePricingPolicyCheckBox(true);
                }
                else {
                    enablePricingPolicyCheckBox(false);
                }
            }
        }

        private void pricingPolicyCheckBox_CheckedChanged(object sender, EventArgs e) {
            _activateButton.Enabled = _provider.pricingPolicyCheckBox.Checked;
        }

        /// <summary>
        /// Unchecking on disable makes pricingPolicyCheckBox_CheckedChanged drop the activate
        /// button back to disabled.
        /// </summary>
        private void enablePricingPolicyCheckBox(bool enabled) {
            _provider.pricingPolicyCheckBox.Enabled = enabled;
            if (!enabled) {
                _provider.pricingPolicyCheckBox.Checked = false;
            }
        }

        private void InitGeneralControls() {
           
            _control = _general = new ActivateDetailGeneralHtml();
            _general.Dock = DockStyle.Top;
            AddControl(_general);
            _general.introText.Text = _introText;        
            _general.SetHtmlMessagePanelMessageContent(_policyText, _policyBullets);
            
            // Only the "Practice" topic adds a detail control. An activation type of "Activate"
            // gets the activation control and any other value gets the reactivation control; other
            // topics leave the detail area unchanged.
            switch (_topicType) {
                case "Practice":
                    if (_activationType == "Activate") {
                        PracticeActivationDetailControl practiceActivate = new PracticeActivationDetailControl();
                        _general._activationTypeDetail.Controls.Add(practiceActivate);
                        _general._activationTypeDetail.Visible = true;
                    }
                    else {
                        PracticeReactivationDetailControl practiceReactivate = new PracticeReactivationDetailControl();
                        _general._activationTypeDetail.Controls.Add(practiceReactivate);
                        _general._activationTypeDetail.Visible = true;
                    }
                    break;

            }

        }

        /// <summary>
        /// Returns the first child of the detail area, which is the practice control added in
        /// InitGeneralControls.
        /// </summary>
        public Control ActivationTypeControl {
            get {
                return _general._activationTypeDetail.Controls[0];
            }
        }

        /// <summary>
        /// Always shows the message. Unless the caller is in the admin account-management context,
        /// it also hides the activate button and the main content, and turns cancel into an
        /// 80-pixel "OK" button placed at the activate button's left edge.
        /// </summary>
        public void RecentDeactivation(string message, bool norvavoAdminAccountManagement) {

            this.ErrorMessage = message;
            this.DisplayMessage = true;

            if (!norvavoAdminAccountManagement) {
                _activateButton.Visible = false;
                _control.Visible = false;

                _cancelButton.Text = "OK";
                _cancelButton.Width = 80;
                _cancelButton.Left = _activateButton.Left;
            }
        }
        #endregion

        #region events

        /// <summary>
        /// Re-raised with this control as sender and empty args, so subscribers see the control
        /// rather than the button that was clicked.
        /// </summary>
        private void Event_Activate(object sender, EventArgs args) {
            if (this.Activate != null) {
                Activate(this, EventArgs.Empty);
            }
        }

        private void Event_Cancel(object sender, EventArgs args) {
            if (this.Cancel != null) {
                Cancel(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
