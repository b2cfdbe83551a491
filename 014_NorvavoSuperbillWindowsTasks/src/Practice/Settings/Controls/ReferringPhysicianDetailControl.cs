/*
 * Hosts the referring physician editor inside the template form and adds Save and Cancel buttons.
 * It binds the editor's fields to the current row of a DataView. Setting DataSource creates the
 * bindings and keeps the row's CurrencyManager. Save commits the pending edit and then raises
 * Save. Cancel reverts the pending edit and then raises Cancel. Both buttons need DataSource to
 * have been set to a non-null view first.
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

	/// <summary>
	/// Referring physician detail control.
	/// </summary>
	public class ReferringPhysicianDetailControl: TemplateFormControl 
	{
		//sbi controls
		private ReferringPhysicianDetailGeneral _general;
		private Button _saveButton;
		private Button _cancelButton;

		/// <summary>
		/// The view being edited and its position manager; the manager is only assigned when a
		/// non-null view arrives.
		/// </summary>
		private DataView _referrerDV;
		private System.Windows.Forms.CurrencyManager _referrerCM;
		
		public DataView DataSource
		{
			set 
			{
				// Assigning null stores null but leaves any earlier manager and bindings in place.
				_referrerDV=value;
				if(_referrerDV!=null)
				{
					// The manager is kept so the Save and Cancel buttons can commit or revert
					// edits to the current row.
					_referrerCM = (CurrencyManager)this.BindingContext[_referrerDV];
					BindData();
				}
			}
		}
		
		public string ErrorMessage
		{
			get{return this._general.MessagePanel.Message;}
			set{this._general.MessagePanel.Message=value;}
		}

		public bool DisplayMessage
		{
			get{return this._general.MessagePanel.Visible;}
			set{this._general.MessagePanel.Visible=value;}
		}
		
		/// <summary>
		/// Trims and joins street lines and city, then adds the zip as is. For example, "  " + "" +
		/// "" + "" has length 0, so the result is true. A zip of " " gives length 1, so the result
		/// is false.
		/// </summary>
		public bool AddressIsEmpty()
		{
			return (_general.Address.AddressStreetLine1.Trim()+_general.Address.AddressStreetLine2.Trim()+_general.Address.AddressCity.Trim()+_general.Address.AddressZipCode).Length==0;			
		}

		public ReferringPhysicianDetailControl() 
		{
			// Negative left padding pulls the editor toward the left edge of the template area.
			base.MainDockPadding.Top = 5;
			base.MainDockPadding.Left = -5;
						
			// general
			_general = new ReferringPhysicianDetailGeneral();
			_general.Dock = DockStyle.Fill;
			base.AddControl(_general);
			
			// save button
			_saveButton = new Button();
			_saveButton.Text = "Save";
			_saveButton.Click += new EventHandler(Event_Save);
			base.AddButton(_saveButton);
			
			// cancel button
			_cancelButton = new Button();
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(Event_Cancel);
			base.AddButton(_cancelButton);
		}

		/// <summary>
		/// In edit mode the edit permission decides whether the form is read-only; otherwise the
		/// clone permission does. Save is disabled whenever the form is read-only.
		/// </summary>
		protected override void EnforceSecurity()
		{
			if (this.Editing)
			{
				ReadOnly = !SystemSettingsController.HasPermission (SecurityPermission.ReferringPhysiciansEdit);
			}
			else
			{
				ReadOnly = !SystemSettingsController.HasPermission (SecurityPermission.ReferringPhysiciansClone);
			}
			_saveButton.Enabled = !ReadOnly;
			base.EnforceSecurity ();
		}

		private void BindData()
		{
			//name
			base.AddBinding(_general.NameControl, "Prefix", _referrerDV, "Prefix");
			base.AddBinding(_general.NameControl, "FirstName", _referrerDV, "FirstName");
			base.AddBinding(_general.NameControl, "MiddleName", _referrerDV, "MiddleName");
			base.AddBinding(_general.NameControl, "LastName", _referrerDV, "LastName");
			base.AddBinding(_general.NameControl, "Suffix", _referrerDV, "Suffix");
			
			// Plain text boxes bind their Text straight to the column with the same meaning.
			base.AddBinding(_general.DegreeBox, "Text", _referrerDV, "Degree");
			base.AddBinding(_general.UpinBox, "Text", _referrerDV, "UPIN");
			
			Binding binding;
			binding=base.AddBinding(_general.WorkPhone, "Text", _referrerDV, "WorkPhone");
			// Format turns the stored number into display text, and Parse turns typed text back
			// into the stored form before it is written to the row.
			binding.Format+=new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
			binding.Parse+=new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
			base.AddBinding(_general.WorkPhoneExt, "Text", _referrerDV, "WorkPhoneExt");
			binding=base.AddBinding(_general.FaxPhone, "Text", _referrerDV, "FaxPhone");
			binding.Format+=new ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
			binding.Parse+=new ConvertEventHandler(ConversionUtil.ParsePhoneNumber);
			base.AddBinding(_general.FaxPhoneExt, "Text", _referrerDV, "FaxPhoneExt");

			// address
			base.AddBinding(_general.Address, "AddressStreetLine1", _referrerDV, "AddressLine1");
			base.AddBinding(_general.Address, "AddressStreetLine2", _referrerDV, "AddressLine2");
			base.AddBinding(_general.Address, "AddressCity", _referrerDV, "City");
			base.AddBinding(_general.Address, "AddressState", _referrerDV, "State");
			base.AddBinding(_general.Address, "AddressCountry", _referrerDV, "Country");
			// The zip code gets the same two-way conversion as the phones, using zip-code helpers.
			binding=base.AddBinding(_general.Address, "AddressZipCode", _referrerDV, "ZipCode");
			binding.Format+=new ConvertEventHandler(ConversionUtil.FormatZipCode);
			binding.Parse+=new ConvertEventHandler(ConversionUtil.ParseZipCode);
			base.AddBinding(_general.OtherID, "Text", _referrerDV, "OtherID");
		}

		public void SaveReferringPhysicianDetail()
		{
			// This pushes control values into the row and throws if DataSource was never set to a
			// non-null view.
			_referrerCM.EndCurrentEdit();
		}

		// save button
		public event EventHandler Save;

		// cancel button
		public event EventHandler Cancel;		
		
		/// <summary>
		/// Save request clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void Event_Save(object sender, EventArgs args) 
		{	
			// The edit is committed before Save is raised, so handlers see the updated row.
			this.SaveReferringPhysicianDetail();
			if(Save!=null)
				Save(this,EventArgs.Empty);
		}		
		
		/// <summary>
		/// Cancel request clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void Event_Cancel(object sender, EventArgs args) 
		{
			// Pending control edits are discarded before Cancel is raised, so listeners see the
			// row unchanged.
			_referrerCM.CancelCurrentEdit();
			if(Cancel!=null)
				Cancel(this,EventArgs.Empty);	
		}		
	}
}
