/*
 * The control is the first page of a claim printing wizard. It hosts a general-settings panel and
 * a hidden message panel, and it fills the claim type list from batch-print forms ordered by sort
 * order, preselecting the form that matches the practice's default claim type. Clicks,
 * double-clicks and deletes on the patient and insurance fields are re-raised as the control's own
 * events, as are claim type and payer scenario changes, so the host can open dialogs or refresh.
 * The host pushes text and data in through write-only properties and reads the chosen filters back
 * through getters. Payer scenario changes are only relayed after PayerScenariosDataSource has been
 * set.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing;

using Norvavo.Superbill.Windows.UI.Controls;

using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	public class ClaimPrintingWizardStep1Control : TemplateFormControl
	{
		/// <summary>
		/// Wraps a printing form for the claim type combo box. ToString supplies the shown text,
		/// and Id holds the PrintingFormId that ClaimType returns.
		/// </summary>
		public sealed class ClaimTypeOption
		{
			public int Id { get; set; }
			public string Description { get; set; }
			public ClaimTypeOption(int id, string description)
			{
				Id = id;
				Description = description;
			}
			public override string ToString()
			{
				return Description;
			}
		}
		/// <summary>
		/// Stored background value meaning print with background; any other stored value leaves the
		/// checkbox unchecked.
		/// </summary>
		private const int _BackgroundDefault = 0;
		/// <summary>
		/// Read in the constructor before any caller can set ShowPrintWithBackground, so the
		/// checkbox and its label start visible.
		/// </summary>
		private bool _showPrintWithBackground = true;
		private DataView _payerScenariosDV;
		private ClaimPrintingWizardStep1General _general;
		private MessagePanel _messagePanel;

		public event EventHandler ShowPatientDetail;
		public event EventHandler ShowPatientSelect;
		public event EventHandler PatientDelete;
		public event EventHandler ShowInsuranceDetail;
		public event EventHandler ShowInsuranceSelect;
		public event EventHandler InsuranceDelete;
		public event EventHandler PayerScenarioChanged;
		public event EventHandler ClaimTypeChanged;

		public ClaimPrintingWizardStep1Control(int practiceId)
		{
			this.ButtonPanelVisible = false;

			_general = new ClaimPrintingWizardStep1General();
			_general.Dock = DockStyle.Fill;
			_general.PrintWithBackgroundCheckbox.Visible = _showPrintWithBackground;
			_general.PrintWithBackgroundLabel.Visible = _showPrintWithBackground;

			this.AddControl(_general);

            _messagePanel = new MessagePanel();
			_messagePanel.Visible = false;
			_messagePanel.Dock = DockStyle.Top;
			_messagePanel.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
			_messagePanel.MessageTextAlign = ContentAlignment.MiddleLeft;
			this.AddControl(_messagePanel);

			//event delegates for pop-up dialog handling
			_general.PatientButton.Click += new System.EventHandler(Event_PatientButton_Click);
			_general.Patient.DoubleClicked += new System.EventHandler(Event_Patient_DoubleClick);
			_general.Patient.DeleteEvent += new System.EventHandler(Event_Patient_Delete);
			_general.InsuranceButton.Click += new System.EventHandler(Event_InsuranceButton_Click);
			_general.Insurance.DoubleClicked += new System.EventHandler(Event_Insurance_DoubleClick);
			_general.Insurance.DeleteEvent += new System.EventHandler(Event_Insurance_Delete);

			_general.ClaimTypeComboBox.SelectedIndexChanged += ClaimTypeComboBox_SelectedIndexChanged;

			//get data
			var printingForms = BrokerFactory.GetGeneralBroker().GetPrintingFormsForBatchPrint().Response;
			var encOptions = BrokerFactory.GetEncounterBroker().GetEncounterOption(practiceId).Data;

			// Both defaults are read from the first row of the first table of the encounter
			// options.
			int defaultClaimTypeId = Convert.ToInt32(encOptions.Tables[0].Rows[0]["EOClaimTypePrintDefaultID"]);
			int defaultBackType = _BackgroundDefault;
			// A null background setting keeps the value 0, which leaves the checkbox checked
			// below.
			if (encOptions.Tables[0].Rows[0]["EOClaimPrintDefaultBackground"] != DBNull.Value)
			{
				defaultBackType = Convert.ToInt32(encOptions.Tables[0].Rows[0]["EOClaimPrintDefaultBackground"]);
			}

			// Sorts ascending by SortOrder. List.Sort is not stable, so forms with equal SortOrder
			// may come out in any order.
			printingForms.Sort(delegate(BatchPrintingForm l, BatchPrintingForm r)
			{
				if (l.SortOrder > r.SortOrder) return 1;
				else if (l.SortOrder < r.SortOrder) return -1;
				return 0;
			});

			// Index 0 is used when no form matches the default claim type. If several forms match,
			// the last one added wins: forms of claim types 3, 5 and 5 with default 5 select index
			// 2.
			int selected = 0;
			foreach (var form in printingForms)
			{
				int newIndex = _general.ClaimTypeComboBox.Items.Add(new ClaimTypeOption(form.PrintingFormId, form.Description));
				if (form.ClaimTypeId == defaultClaimTypeId)
				{
					selected = newIndex;
				}
			}

			_general.PrintWithBackgroundCheckbox.Checked = defaultBackType == _BackgroundDefault;
			// This raises SelectedIndexChanged, but no outside handler can be attached to
			// ClaimTypeChanged yet, so nothing is relayed during construction.
			_general.ClaimTypeComboBox.SelectedIndex = selected;
		}

		private void ClaimTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Passes the combo box as sender, while the other relays pass this control with null
			// event args.
			if (ClaimTypeChanged != null) { ClaimTypeChanged(sender, EventArgs.Empty); }
		}

		private void Event_PatientButton_Click(object sender, EventArgs e)
		{
			if (ShowPatientSelect != null) { ShowPatientSelect(this, null); }
		}

		private void Event_Patient_DoubleClick(object sender, EventArgs e)
		{
			if (ShowPatientDetail != null) { ShowPatientDetail(this, null); }
		}

		private void Event_Patient_Delete(object sender,EventArgs e)
		{
			if (PatientDelete != null) { PatientDelete(this, null); }
		}

		private void Event_InsuranceButton_Click(object sender, EventArgs e)
		{
			if (ShowInsuranceSelect != null) { ShowInsuranceSelect(this, null); }
		}

		private void Event_Insurance_DoubleClick(object sender, EventArgs e)
		{
			if (ShowInsuranceDetail != null) { ShowInsuranceDetail(this, null); }
		}

		private void Event_Insurance_Delete(object sender,EventArgs e)
		{
			if (InsuranceDelete != null) { InsuranceDelete(this, null); }
		}

		private void Event_PayerScenarioCombobox_SelectedValueChanged(object sender, EventArgs e)
		{
			if (PayerScenarioChanged != null) { PayerScenarioChanged(this, null); }
		}

		//Properties
		///<summary>Gets/Sets an error message to display on the page.</summary>
		public string ErrorMessage
		{
			get { return (_messagePanel as MessagePanel).Message; }
			set { (_messagePanel as MessagePanel).Message = value; }
		}

		///<summary>Gets/Sets whether or not to display the message panel. True = visible.</summary>
		public bool DisplayMessage
		{
			get { return _messagePanel.Visible; }
			set { _messagePanel.Visible = value; }
		}

		public string ClaimCountMessage
		{
			set { _general.ClaimCountMessage.Rtf = value; }
		}

		public Color ClaimCountMessageBackColor
		{
			set { _general.ClaimCountMessage.BackColor = value; }
		}

		public DataView PayerScenariosDataSource
		{
			get { return _payerScenariosDV; }
			set
			{
				_payerScenariosDV = value;
				BindPayerScenarios();
			}
		}

		public string PatientName
		{
			set { _general.Patient.Text = value; }
		}

		public string InsuranceName
		{
			set { _general.Insurance.Text = value; }
		}

		public int PayerScenarioID
		{
			get
			{
				// A DBNull selection yields -1. Any other value is unboxed as int, so the bound
				// Code column must hold ints.
				if (DBNull.Value == _general.PayerScenarioCombobox.SelectedValue)
					return -1;
				else
					return (int)_general.PayerScenarioCombobox.SelectedValue;
			}
		}

		public int ClaimType
		{
			get
			{
				// Returns the PrintingFormId stored in the option, not the form's ClaimTypeId.
				// With no selection, option is null and reading Id throws.
				ClaimTypeOption option = _general.ClaimTypeComboBox.SelectedItem as ClaimTypeOption;
				return option.Id;
			}
		}

		public DateTime? StartDate //empty dates should be null
		{
			// Yields null whenever ObjectValue is not a DateTime.
			get { return _general.StartDate.ObjectValue as DateTime?; }
		}

		public DateTime? EndDate //empty dates should be null
		{
			get { return _general.EndDate.ObjectValue as DateTime?; }
		}

		public bool IncludeSettledClaims
		{
			get { return _general.IncludeSettledClaimsCheckbox.Checked; }
		}

		public bool PrintWithBackground
		{
			get { return _general.PrintWithBackgroundCheckbox.Checked; }
		}

		public string FilterLabel
		{
			set { _general.FilterLabel.Text = value; }
		}

		public bool ShowClaimTypeFilter
		{
			set { _general.ClaimTypeComboBox.Visible = value; _general.lblClaimType.Visible = value; }
		}

		public bool ShowSettledClaims
		{
			set { _general.IncludeSettledClaimsCheckbox.Visible = value; _general.IncludeSettledClaimsLabel.Visible = value; }
		}

		public bool ShowPrintWithBackground
		{
			get { return _showPrintWithBackground; }
			// Also records the value so that the getter reports it.
			set { _general.PrintWithBackgroundCheckbox.Visible = value; _general.PrintWithBackgroundLabel.Visible = value; _showPrintWithBackground = value; }
		}

		/// <summary>
		/// The setter only swaps the field and does not add the new panel to the control.
		/// ErrorMessage and DisplayMessage then act on the new panel.
		/// </summary>
		public MessagePanel MessagePanel
		{
			get { return _messagePanel; }
			set { _messagePanel = value; }
		}
		//Private Methods

		private void BindPayerScenarios()
		{
			// On the first bind the handler is not yet attached, so selection changes caused by
			// binding are not relayed. On later binds they are.
			_general.PayerScenarioCombobox.DataSource = _payerScenariosDV;
			_general.PayerScenarioCombobox.DisplayMember = "Description";
			_general.PayerScenarioCombobox.ValueMember = "Code";
			// Removing before adding keeps exactly one subscription when the data source is set
			// repeatedly.
			_general.PayerScenarioCombobox.SelectedValueChanged -= new System.EventHandler(Event_PayerScenarioCombobox_SelectedValueChanged);
			_general.PayerScenarioCombobox.SelectedValueChanged += new System.EventHandler(Event_PayerScenarioCombobox_SelectedValueChanged);
		}

	}
}
