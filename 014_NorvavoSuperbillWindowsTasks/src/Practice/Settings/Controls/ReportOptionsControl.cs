/*
 * Edits the report closing date through a single date picker bound to the
 * MedicalOfficeReportMaxDate column. The Save and Cancel buttons only forward their click as
 * events. Committing happens when a caller invokes SaveReportOptions, which looks up the view's
 * CurrencyManager and ends the current edit. ReportOptionsData must be set first.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls 
{
	using System;
	using System.Data;
	using System.Windows.Forms;
	using Norvavo.Windows.UI.Controls.Tasks;
	using Norvavo.Superbill.BrokerServer.Definition;
	using Norvavo.Superbill.Windows.Tasks.Controllers;
	using Norvavo.Superbill.Windows.UI.Controls;

	public class ReportOptionsControl : TemplateFormControl 
	{
		//sbi controls
		private ReportOptionsGeneral _control;
		private SaveButton _saveButton;
		private Button _cancelButton;

		// data members
		private DataView _reportOptions;

		public event EventHandler Cancel; 

		public event EventHandler Save; 

		public DataView ReportOptionsData 
		{
			get { return _reportOptions; }
			set 
			{ 
				_reportOptions = value; 
				if (_reportOptions != null) 
				{
					BindData(); 
				}
			}
		}

		public ReportOptionsControl() 
		{

			_control = new ReportOptionsGeneral();
			_control.Dock = DockStyle.Fill;
			base.AddControl(_control);

			_saveButton = new SaveButton();
			_saveButton.Text = "Save";
			_saveButton.Click += new EventHandler(Event_Save_Click);
			base.AddButton(_saveButton);

			_cancelButton = new Button();
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(Event_Cancel_Click);
			base.AddButton(_cancelButton);
			// Called directly so the save button state is set at construction.
			EnforceSecurity();
		}

		protected override void EnforceSecurity()
		{
			// No permission check is made here; the form is always editable and Save stays
			// enabled.
			ReadOnly = false;
			this._saveButton.Enabled = !ReadOnly;
			base.EnforceSecurity ();
		}

		private void BindData()
		{
			base.AddBinding(_control.ClosingDate, "ObjectValue", 
				_reportOptions, "MedicalOfficeReportMaxDate");
		}

		public void SaveReportOptions()
		{
			// The manager is fetched on each call, so this throws if ReportOptionsData is still
			// null.
			CurrencyManager cm = (CurrencyManager) this.BindingContext[this._reportOptions];
			cm.EndCurrentEdit();
		}

		private void Event_Save_Click ( object sender, EventArgs e ) 
		{
			if (this.Save != null ) 
			{
				// The original click arguments are passed through unchanged.
				this.Save ( this, e );
			}
		}

		private void Event_Cancel_Click ( object sender, EventArgs e ) 
		{
			if (this.Cancel != null ) 
			{
				this.Cancel ( this, e );
			}
		}

	}
}
