/*
 * Hosts the calendar options page: an AppointmentOptionsGeneral panel plus Save and Cancel buttons
 * that only raise this control's Save and Cancel events for the owner to handle. The constructor
 * runs EnforceSecurity before any data arrives, so the read-only state and the reminder permission
 * are already fixed when the owner assigns OptionsData. A non-null assignment binds the panel's
 * controls to columns of that view and sets the upsell link's visibility, and EndCurrentEdit
 * commits pending edits on the bound view.
 */
using System;
using S = System;
using B = System.Collections;
using BG = System.ComponentModel;
using W = System.Data;
using D = System.Drawing;
using F = System.Windows.Forms;

using Upsell = Norvavo.Superbill.Windows.Tasks.Upsell;

using Infragistics.Win.UltraWinSchedule;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
	public class AppointmentOptionsControl : TemplateFormControl
	{
		/// <summary>
		/// These names serve both as the increment table's column names and as the combo's
		/// ValueMember and DisplayMember, so each pair must stay identical.
		/// </summary>
		private const string _IncrementComboValue = "Increment";
		private const string _IncrementComboDisplay = "IncrementDisplay";


		private AppointmentOptionsGeneral _control;
		private SaveButton _saveButton;
		private F.Button _cancelButton;


		public event S.EventHandler Cancel;
		public event S.EventHandler Save;


		public AppointmentOptionsControl(int practiceId)
		{
		    this.practiceId = practiceId;

			_control = new AppointmentOptionsGeneral(practiceId) { Dock = F.DockStyle.Fill };
			AddControl( _control );

			_saveButton = new SaveButton { Text = "Save" };
			_saveButton.Click += new S.EventHandler( Event_Save_Click );
			AddButton( _saveButton );

			_cancelButton = new F.Button { Text = "Cancel" };
			_cancelButton.Click += new S.EventHandler( Event_Cancel_Click );
			AddButton( _cancelButton );

			_control.TimeIncrements.SelectedIndexChanged += new System.EventHandler( Event_TimeIncrements_SelectedIndexChanged );
			EnforceSecurity();
		}


		protected override void EnforceSecurity()
		{
			ReadOnly = !SystemSettingsController.HasPermission( SecurityPermission.ModifyApptSettings );
			_saveButton.Enabled = !ReadOnly;
			
			// Kept in a field because BindData reads it later to decide whether the reminder
			// columns get bound at all.
			_appointmentRemindersEnabled = SystemSettingsController.HasPermission(SecurityPermission.ModifyApptReminderSettings);
			_control.EnableAppointmentReminders.Enabled = _appointmentRemindersEnabled;
			_control.CCEmailDistributionList.Enabled = _appointmentRemindersEnabled;

			base.EnforceSecurity();
		}



		private void BindData()
		{
			_control.TimeIncrements.DisplayMember = _IncrementComboDisplay;
			_control.TimeIncrements.ValueMember = _IncrementComboValue;
			_control.TimeIncrements.DataSource = GetIncrements();

			AddBinding(_control.StartTime, "Date", _options, "CalendarStartTime");
			AddBinding(_control.EndTime, "Date", _options, "CalendarEndTime");
			// SelectedValue is bound to the interval column, so stored minute values must match a
			// TimeSlotInterval value for the combo to show a selection.
			AddBinding(_control.TimeIncrements, "SelectedValue", _options, "CalendarIntervalMinutes");
			AddBinding(_control.UseColor, "Checked", _options, "CalendarUseAppointmentPrimaryReasonColor");
			AddBinding(_control.UseTimeblockColor, "Checked", _options, "CalendarUseTimeblockColor");
			AddBinding(_control.ShowTimeblockLegend, "Checked", _options, "CalendarShowTimeblockLegend");
			AddBinding(_control.EnforceTimeblock, "Checked", _options, "EnforceTimeblockRules");
			AddBinding(_control.EnablePhoneCallReminders, "Checked", _options, "PhonecallRemindersEnabled");

			// Without the reminder permission these two controls stay unbound as well as disabled,
			// so this page neither shows nor edits their columns.
			if(_appointmentRemindersEnabled)
			{
				AddBinding(_control.EnableAppointmentReminders, "Checked", _options, "AppointmentRemindersEnabled");
				AddBinding(_control.CCEmailDistributionList, "Text", _options, "AppointmentRemindersCCList");
			}
			
			// The phone reminder checkbox is shown and enabled only when the page is editable and
			// either the first row's option flag is true or the master license is held. With no
			// rows it is just disabled, and its visibility is left as it was.
			if( _options.Count > 0 )
			{
				bool hasMasterLicense = SystemSettingsController.HasPermission(SecurityPermission.SuperBillMasterLicenseFeature);
				bool blockPhoneCallReminders = Convert.ToBoolean(_options[0]["EnablePhonecallRemindersOption"]);
				_control.EnablePhoneCallReminders.Enabled = _control.EnablePhoneCallReminders.Visible = !ReadOnly && (blockPhoneCallReminders || hasMasterLicense);
			}
			else
				_control.EnablePhoneCallReminders.Enabled = false;
		}


		private void BindUpsell()
		{
			// When the feature flag is off nothing here changes, so the separator and the link
			// keep whatever visibility the panel gave them.
			if(CustomerSettingsController.IsFeatureEnabled( practiceId, "dark-feature.pm-db-upsell"))
			{
				// Evaluate all our conditions that need to be met.
				bool enableUpsellControls = Upsell.UpsellConditions.EvalConditions(
					!Upsell.UpsellConditions.IsQuestPartner(),
					!Upsell.UpsellConditions.IsPracticeFusionPartner(),
					!Upsell.UpsellConditions.IsDigiChartPartner(),
					!Upsell.UpsellConditions.IsWebPTPartner(),
					!Upsell.UpsellConditions.IsGarvebexCustomer(),
				    !Upsell.UpsellConditions.AllProviderWithWellaLix( practiceId ) );
				_control.separatorDescription5.Visible = _control.linkLearnMore.Visible = enableUpsellControls;
			}
		}

		private W.DataView GetIncrements()
		{
			W.DataTable dt = new W.DataTable();
			dt.Columns.Add( _IncrementComboValue, typeof( int ) );
			dt.Columns.Add( _IncrementComboDisplay, typeof( string ) );

			W.DataRow row;
			// Adds one row per TimeSlotInterval member, so a member whose value is 15 yields value
			// 15 and text "15 minute".
			foreach (S.Enum o in S.Enum.GetValues( typeof( TimeSlotInterval ) ))
			{
				row = dt.NewRow();
				row[_IncrementComboValue] = Convert.ToInt32( o );
				row[_IncrementComboDisplay] = Convert.ToInt32( o ).ToString() + " minute";
				dt.Rows.Add( row );
			}
			return dt.DefaultView;
		}


		/// <summary>
		/// Forwards the click with this control as sender, and does nothing when no one has
		/// subscribed.
		/// </summary>
		private void Event_Cancel_Click(object sender, S.EventArgs e)
		{
			if (this.Cancel != null)
				this.Cancel( this, e );
		}



		public void EndCurrentEdit()
		{
			((F.CurrencyManager)this.BindingContext[this._options]).EndCurrentEdit();
		}



		private void Event_Save_Click(object sender, S.EventArgs e)
		{
			if (this.Save != null)
				this.Save( this, e );
		}


		private void Event_TimeIncrements_SelectedIndexChanged(object sender, S.EventArgs e)
		{
			// Both pickers take the same step, so start and end times snap to the chosen
			// increment.
			_control.StartTime.IntervalMinutes = Convert.ToInt32( _control.TimeIncrements.SelectedValue );
			_control.EndTime.IntervalMinutes = Convert.ToInt32( _control.TimeIncrements.SelectedValue );
		}


		[BG.Browsable( false )]
		public W.DataView OptionsData
		{
			get { return this._options; }
			set 
			{ 
				// The field is replaced even on null, but a null leaves the earlier bindings and
				// control states as they were.
				_options = value;
				if (value != null)
				{
					BindData();
					BindUpsell();
				}
			}
		}

		private W.DataView _options;

        private bool _appointmentRemindersEnabled;
	    private int practiceId;
	}
}
