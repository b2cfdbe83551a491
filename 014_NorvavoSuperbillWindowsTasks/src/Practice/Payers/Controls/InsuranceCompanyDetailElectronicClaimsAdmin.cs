/*
 * Holds a payer's electronic-claims settings: a clearinghouse picker, an electronic payer
 * connection link with its chooser button, a clearinghouse payer ID display and three tri-state
 * checkboxes. Picking a clearinghouse, pressing the connection button, deleting the link or
 * double-clicking it each raises one of this control's events, so a subscriber does the lookup and
 * fills the fields back in. An enrollment-status section is built into the bottom panel only when
 * requested at construction. Security checks make the whole top panel read-only when the user
 * lacks the matching permission.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
  public class InsuranceCompanyDetailElectronicClaimsAdmin : TemplateFormControl
  {
    #region EVENTS

    /// <summary>
    /// Each event below is raised with this control as sender and EventArgs.Empty, and nothing
    /// happens when no handler is attached.
    /// </summary>
    public event EventHandler SelectedClearinghouseChanged;
    
    public event EventHandler SelectClearinghousePayer;
    
    public event EventHandler ClearClearinghousePayer;

    public event EventHandler ShowClearinghousePayerDetails;

    #endregion

    /// <summary>
    /// Assigned only when the constructor receives showPractices true; otherwise it stays null and
    /// both members below throw NullReferenceException.
    /// </summary>
    private InsuranceCompanyEnrollmentStatusAdmin _insuranceCompanyEnrollmentStatusAdmin;

    internal NullableCheckbox pmSupportEligibilityCheckbox;
    public NullableCheckbox pmRequiresEnrollmentCheckbox;
    private Label label2;
    private Label clearinghouseSelectionInstructionsLabel;
    public NullableCheckbox AcceptsEClaimsCheckbox;
    private Label _ediIDLabel;
    private Label clearinghouseLabel;
    internal Panel topPanel;
    private Panel separatorPanel;
    private Panel bottomPanel;
    private Panel panel3;
    private Panel proxyMedPanel;
    internal LinkEditDeletable ClearinghousePayer;
    internal Button ClearinghousePayerButton;
    internal Label EDIIDBox;
    internal AutoCompleteComboBox ClearinghouseCombobox;
    private System.ComponentModel.Container components;

		/// <summary>
		/// Exposes the grid owned by the nested enrollment-status control rather than a grid of its
		/// own.
		/// </summary>
		internal PagingGrid PayersPracticesGrid
		{
			get { return _insuranceCompanyEnrollmentStatusAdmin.PayersPracticesGrid; }
		}

    internal bool PayerPracticesVisible
    {
      set
      {
        _insuranceCompanyEnrollmentStatusAdmin.PayersPracticesLabel.Visible = value;
				_insuranceCompanyEnrollmentStatusAdmin.PayerPracticesSeparator.Visible = value;
				PayersPracticesGrid.Visible = value;
			}
    }

    /// <summary>
    /// Pass showPractices false to leave out the bottom panel and the enrollment section entirely.
    /// </summary>
    public InsuranceCompanyDetailElectronicClaimsAdmin(bool showPractices)
    {
      InitializeComponent();

      if (showPractices)
      {
        AddControl(this.bottomPanel);
        _insuranceCompanyEnrollmentStatusAdmin = new InsuranceCompanyEnrollmentStatusAdmin();
				_insuranceCompanyEnrollmentStatusAdmin.Dock = DockStyle.Fill;
				this.bottomPanel.Controls.Add(_insuranceCompanyEnrollmentStatusAdmin);
      }
      
      AddControl(topPanel);
    }

    protected override void EnforceSecurity()
    {
      // Editing an existing payer needs EditPayer, while creating one needs AddPayer.
      if (this.Editing)
        this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.EditPayer);
      else
        this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.AddPayer);
      
      // Disabling the panel also disables every control nested in it. The bottom enrollment
      // section is not covered by this line.
      topPanel.Enabled = !this.ReadOnly;
      
      base.EnforceSecurity();
    }      

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.topPanel = new Panel();
      this.proxyMedPanel = new Panel();
      this.ClearinghouseCombobox = new AutoCompleteComboBox();
      this.EDIIDBox = new Label();
      this.label2 = new Label();
      this.clearinghouseSelectionInstructionsLabel = new Label();
      this.pmRequiresEnrollmentCheckbox = new NullableCheckbox();
      this.pmSupportEligibilityCheckbox = new NullableCheckbox();
      this.separatorPanel = new Panel();
      this._ediIDLabel = new Label();
      this.clearinghouseLabel = new Label();
      this.ClearinghousePayer = new LinkEditDeletable();
      this.ClearinghousePayerButton = new Button();
      this.panel3 = new Panel();
      this.AcceptsEClaimsCheckbox = new NullableCheckbox();
      this.bottomPanel = new Panel();
      this.topPanel.SuspendLayout();
      this.proxyMedPanel.SuspendLayout();
      this.panel3.SuspendLayout();
      this.SuspendLayout();
      // 
      // _buttonPanel
      // 
      this._buttonPanel.Location = new Point(5, 507);
      this._buttonPanel.Size = new Size(774, 16);
      // 
      // _mainPanel
      // 
      this._mainPanel.Location = new Point(5, 5);
      this._mainPanel.Size = new Size(774, 502);
      // 
      // topPanel
      // 
      this.topPanel.Controls.Add(this.proxyMedPanel);
      this.topPanel.Controls.Add(this.panel3);
      this.topPanel.Dock = DockStyle.Top;
      this.topPanel.Location = new Point(5, 5);
      this.topPanel.Name = "topPanel";
      this.topPanel.Size = new Size(774, 150);
      this.topPanel.TabIndex = 80;
      // 
      // proxyMedPanel
      // 
      this.proxyMedPanel.Controls.Add(this.ClearinghouseCombobox);
      this.proxyMedPanel.Controls.Add(this.EDIIDBox);
      this.proxyMedPanel.Controls.Add(this.label2);
      this.proxyMedPanel.Controls.Add(this.clearinghouseSelectionInstructionsLabel);
      this.proxyMedPanel.Controls.Add(this.pmRequiresEnrollmentCheckbox);
      this.proxyMedPanel.Controls.Add(this.pmSupportEligibilityCheckbox);
      this.proxyMedPanel.Controls.Add(this.separatorPanel);
      this.proxyMedPanel.Controls.Add(this._ediIDLabel);
      this.proxyMedPanel.Controls.Add(this.clearinghouseLabel);
      this.proxyMedPanel.Controls.Add(this.ClearinghousePayer);
      this.proxyMedPanel.Controls.Add(this.ClearinghousePayerButton);
      this.proxyMedPanel.Dock = DockStyle.Fill;
      this.proxyMedPanel.Location = new Point(0, 24);
      this.proxyMedPanel.Name = "proxyMedPanel";
      this.proxyMedPanel.Size = new Size(774, 161);
      this.proxyMedPanel.TabIndex = 89;
      // 
      // ClearinghouseCombobox
      // 
      this.ClearinghouseCombobox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.ClearinghouseCombobox.Location = new Point(180, 50);
      this.ClearinghouseCombobox.Margin = new Padding(5, 5, 5, 0);
      this.ClearinghouseCombobox.Name = "ClearinghouseCombobox";
      this.ClearinghouseCombobox.Size = new Size(310, 21);
      this.ClearinghouseCombobox.TabIndex = 0;
      this.ClearinghouseCombobox.SelectedValueChanged += new EventHandler(this.ClearinghouseCombobox_Click);
      // 
      // EDIIDBox
      // 
      this.EDIIDBox.Location = new Point(180, 108);
      this.EDIIDBox.Name = "EDIIDBox";
      this.EDIIDBox.Size = new Size(176, 20);
      this.EDIIDBox.TabIndex = 88;
      this.EDIIDBox.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // label2
      // 
      this.label2.Location = new Point(0, 2);
      this.label2.Name = "label2";
      this.label2.Size = new Size(155, 16);
      this.label2.TabIndex = 9;
      this.label2.Text = "Electronic Payer Connection";
      this.label2.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // clearinghouseSelectionInstructionsLabel
      // 
      this.clearinghouseSelectionInstructionsLabel.Location = new Point(0, 25);
      this.clearinghouseSelectionInstructionsLabel.Name = "clearinghouseSelectionInstructionsLabel";
      this.clearinghouseSelectionInstructionsLabel.Size = new Size(400, 16);
      this.clearinghouseSelectionInstructionsLabel.TabIndex = 98;
      this.clearinghouseSelectionInstructionsLabel.Text = "Select the clearinghouse you use, then select an electronic payer connection.";
      this.clearinghouseSelectionInstructionsLabel.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // pmRequiresEnrollmentCheckbox
      // 
      this.pmRequiresEnrollmentCheckbox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.pmRequiresEnrollmentCheckbox.Location = new Point(545, 50);
      this.pmRequiresEnrollmentCheckbox.Name = "pmRequiresEnrollmentCheckbox";
      this.pmRequiresEnrollmentCheckbox.ObjectValue = false;
      this.pmRequiresEnrollmentCheckbox.Size = new Size(220, 24);
      this.pmRequiresEnrollmentCheckbox.StateWhenValueIsNull = CheckState.Indeterminate;
      this.pmRequiresEnrollmentCheckbox.TabIndex = 10;
      this.pmRequiresEnrollmentCheckbox.Text = "Requires authorization or enrollment";
      this.pmRequiresEnrollmentCheckbox.CheckedChanged += new EventHandler(this.pmRequiresEnrollmentCheckbox_CheckedChanged);
      // 
      // pmSupportEligibilityCheckbox
      // 
      this.pmSupportEligibilityCheckbox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.pmSupportEligibilityCheckbox.Location = new Point(545, 79);
      this.pmSupportEligibilityCheckbox.Name = "pmSupportEligibilityCheckbox";
      this.pmSupportEligibilityCheckbox.ObjectValue = false;
      this.pmSupportEligibilityCheckbox.Size = new Size(220, 24);
      this.pmSupportEligibilityCheckbox.StateWhenValueIsNull = CheckState.Indeterminate;
      this.pmSupportEligibilityCheckbox.TabIndex = 96;
      this.pmSupportEligibilityCheckbox.Text = "Supports patient eligibility requests";
      // 
      // separatorPanel
      // 
      this.separatorPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.separatorPanel.BackColor = SystemColors.ControlDarkDark;
      this.separatorPanel.Location = new Point(155, 10);
      this.separatorPanel.Name = "separatorPanel";
      this.separatorPanel.Size = new Size(620, 1);
      this.separatorPanel.TabIndex = 81;
      // 
      // _ediIDLabel
      // 
      this._ediIDLabel.Location = new Point(0, 108);
      this._ediIDLabel.Name = "_ediIDLabel";
      this._ediIDLabel.Size = new Size(170, 20);
      this._ediIDLabel.TabIndex = 85;
      this._ediIDLabel.Text = "Clearinghouse Payer ID:";
      this._ediIDLabel.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // clearinghouseLabel
      // 
      this.clearinghouseLabel.Location = new Point(0, 49);
      this.clearinghouseLabel.Name = "clearinghouseLabel";
      this.clearinghouseLabel.Size = new Size(170, 20);
      this.clearinghouseLabel.TabIndex = 86;
      this.clearinghouseLabel.Text = "Clearinghouse:";
      this.clearinghouseLabel.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // ClearinghousePayer
      // 
      this.ClearinghousePayer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.ClearinghousePayer.Cursor = Cursors.Default;
      this.ClearinghousePayer.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, ((byte)(0)));
      this.ClearinghousePayer.ForeColor = SystemColors.HotTrack;
      this.ClearinghousePayer.HighlightText = true;
      this.ClearinghousePayer.LinkText = "";
      this.ClearinghousePayer.Location = new Point(180, 80);
      this.ClearinghousePayer.Name = "ClearinghousePayer";
      this.ClearinghousePayer.ReadOnly = true;
      this.ClearinghousePayer.RespondToDoubleClick = false;
      this.ClearinghousePayer.Size = new Size(310, 20);
      this.ClearinghousePayer.TabIndex = 5;
      this.ClearinghousePayer.DeleteEvent += new EventHandler(this.ClearinghousePayer_Clear);
      this.ClearinghousePayer.DoubleClicked += new EventHandler(this.ClearinghousePayer_DoubleClicked);
      // 
      // ClearinghousePayerButton
      // 
      this.ClearinghousePayerButton.FlatStyle = FlatStyle.Flat;
      this.ClearinghousePayerButton.Location = new Point(0, 78);
      this.ClearinghousePayerButton.Name = "ClearinghousePayerButton";
      this.ClearinghousePayerButton.Size = new Size(170, 23);
      this.ClearinghousePayerButton.TabIndex = 4;
      this.ClearinghousePayerButton.Text = "Electronic Payer Connection...";
      this.ClearinghousePayerButton.Click += new EventHandler(this.ClearinghousePayerButton_Click);
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.AcceptsEClaimsCheckbox);
      this.panel3.Dock = DockStyle.Top;
      this.panel3.Location = new Point(0, 0);
      this.panel3.Name = "panel3";
      this.panel3.Size = new Size(774, 24);
      this.panel3.TabIndex = 88;
      // 
      // AcceptsEClaimsCheckbox
      // 
      this.AcceptsEClaimsCheckbox.Location = new Point(180, 5);
      this.AcceptsEClaimsCheckbox.Name = "AcceptsEClaimsCheckbox";
      this.AcceptsEClaimsCheckbox.ObjectValue = false;
      this.AcceptsEClaimsCheckbox.Size = new Size(288, 20);
      this.AcceptsEClaimsCheckbox.StateWhenValueIsNull = CheckState.Indeterminate;
      this.AcceptsEClaimsCheckbox.TabIndex = 3;
      this.AcceptsEClaimsCheckbox.Text = "This payer accepts electronic claims";
      this.AcceptsEClaimsCheckbox.CheckedChanged += new EventHandler(this.AcceptsEClaimsCheckbox_CheckedChanged);
      // 
      // bottomPanel
      // 
      this.bottomPanel.Dock = DockStyle.Fill;
      this.bottomPanel.Location = new Point(5, 5);
      this.bottomPanel.Name = "bottomPanel";
      this.bottomPanel.Size = new Size(774, 150);
      this.bottomPanel.TabIndex = 80;
      // 
      // InsuranceCompanyDetailElectronicClaimsAdmin
      // 
      this.Name = "InsuranceCompanyDetailElectronicClaimsAdmin";
      this.Padding = new Padding(5);
      this.Size = new Size(784, 528);
      this.topPanel.ResumeLayout(false);
      this.proxyMedPanel.ResumeLayout(false);
      this.panel3.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    internal void enableDisableControls()
    {
        pmRequiresEnrollmentCheckbox.Enabled = !true;
        pmSupportEligibilityCheckbox.Enabled = !true;
    }

    public void SetFocusToEDIPayerID()
    {
        EDIIDBox.Focus();
    }

    private void AcceptsEClaimsCheckbox_CheckedChanged(object sender, EventArgs e)
    {
        enableDisableControls();        
    }

    private void pmRequiresEnrollmentCheckbox_CheckedChanged(object sender, EventArgs e)
    {
        enableDisableControls();
    }

    /// <summary>
    /// Wired to SelectedValueChanged rather than Click, so it runs on every selection change the
    /// combo box reports.
    /// </summary>
    private void ClearinghouseCombobox_Click(object sender, EventArgs e)
    {
	    if (this.SelectedClearinghouseChanged != null)
	    {
		    this.SelectedClearinghouseChanged(this, EventArgs.Empty);
	    }
    }

    private void ClearinghousePayerButton_Click(object sender, EventArgs e)
    {
	    if (this.SelectClearinghousePayer != null)
	    {
		    this.SelectClearinghousePayer(this, EventArgs.Empty);
	    }
    }

    /// <summary>
    /// Raised by the link's delete action. Clearing the stored payer is left to the subscriber.
    /// </summary>
    private void ClearinghousePayer_Clear(object sender, EventArgs e)
    {
	    if (this.ClearClearinghousePayer != null)
	    {
		    this.ClearClearinghousePayer(this, EventArgs.Empty);
	    }
    }

    /// <summary>
    /// Raised only by the link's DoubleClicked event, because RespondToDoubleClick is false on the
    /// link.
    /// </summary>
    private void ClearinghousePayer_DoubleClicked(object sender, EventArgs e)
    {
	    if (this.ShowClearinghousePayerDetails != null)
	    {
		    this.ShowClearinghousePayerDetails(this, EventArgs.Empty);
	    }
    }
  }
}
