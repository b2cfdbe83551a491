/*
 * Edit form for one employer, with a name field and an address block bound to a DataView, a
 * message strip above them, and Save and Cancel buttons that only raise events for the owner to
 * handle. Countries must be set before Data so the country list gets filled. Setting Data binds
 * every field and captures the currency manager. SaveEmployerDetail later uses that manager to
 * push pending edits into the underlying row.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;

namespace Norvavo.Superbill.Windows.Tasks.Employers.Controls {
	public class EmployerDetailControl : TemplateFormControl {
		MessagePanel _errorMessage = new MessagePanel();

		#region Event Members
		public event EventHandler Save;
		public event EventHandler Cancel;
			#endregion

		#region Properties
			
		/// <summary>
		/// BindData reads this only at bind time, so assign it before Data; a later change does not
		/// reach the country list.
		/// </summary>
		public DataView Countries {
			get { return this._dvCountries; }
			set { this._dvCountries = value; }
		}

		/// <summary>
		/// Write-only; a null value is stored but triggers no binding, so the earlier binding
		/// manager, if any, stays in place.
		/// </summary>
		public DataView Data {
			set {
				_data = value;
				if (_data != null)				
					BindData(_data);
			}
		}

		/// <summary>
		/// Any non-empty text shows the panel with that message; an empty string only hides the
		/// panel and leaves the old text stored, so the getter can still return it.
		/// </summary>
		public string ErrorMessage {
			get { return this._errorMessage.Message; }
			set { 
				if (value.Length > 0) {
					this._errorMessage.Visible = true;
					this._errorMessage.Message = value;
				} else {
					this._errorMessage.Visible = false;
				}
			}
 		}

		protected bool Dirty {
			get { return _dirty; }
			set { _dirty = value; }
		}

			#endregion

		#region Member Variables
		bool _dirty;
		SaveButton _save;
		Button _cancel;
		DataView _data;
		CurrencyManager _bindingManager;		// Top level data binding manager for the data used by this package.

		EmployerDetailGeneral _detail;
		
		DataView _dvCountries;
		#endregion

		#region Constructors
		public EmployerDetailControl(bool editing) {
			_detail = new EmployerDetailGeneral();
			_detail.Dock = DockStyle.Fill;
			AddControl(_detail);

			_errorMessage.Dock = DockStyle.Top;
			AddControl(_errorMessage);
			// Starts with the message panel hidden until validation sets some text.
			ErrorMessage = string.Empty;

			_save = new SaveButton();
			_save.Text = "Save";
			_save.Click += new EventHandler(Save_Click);

			_cancel = new Button();
			_cancel.Text = "Cancel";
			_cancel.Click += new System.EventHandler(this.Cancel_Click);

			AddButton(_save);
			AddButton(_cancel);
		}
		#endregion

		#region Member Methods
		void BindData(DataView data) {
			DataTable table = data.Table;
			// Fetches the form's CurrencyManager for this exact DataView; SaveEmployerDetail calls
			// EndCurrentEdit on it to commit the fields bound to the same view.
			_bindingManager = (CurrencyManager)this.BindingContext[data];
			if(_dvCountries != null) {
				_detail.Address.CountryDataSource = _dvCountries;
				// Display and value both use LongName, so the Country column receives the long
				// country name as text.
				_detail.Address.CountryDisplayMember = "LongName";
				_detail.Address.CountryValueMember = "LongName";
			}
							
			AddBinding(_detail.EmployerName, "Text", data, "EmployerName");

			AddBinding(_detail.Address, "AddressStreetLine1", data, "AddressLine1");
			AddBinding(_detail.Address, "AddressStreetLine2", data, "AddressLine2");
			AddBinding(_detail.Address, "AddressCity", data, "City");
			AddBinding(_detail.Address, "AddressState", data, "State");
			
			// Only the zip code gets Format and Parse handlers, converting between the stored
			// column value and the shown text; the other fields bind directly.
			Binding binding = AddBinding(_detail.Address, "AddressZipCode", data, "ZipCode");
			binding.Format += new ConvertEventHandler(ConversionUtil.FormatZipCode);
			binding.Parse += new ConvertEventHandler(ConversionUtil.ParseZipCode);

			AddBinding(_detail.Address, "AddressCountry", data, "Country");

		}

		/// <summary>
		/// Raises Save with null event args, and only when a handler is attached; Cancel_Click
		/// below does the same.
		/// </summary>
		void Save_Click(object sender, System.EventArgs e) {
			if (Save != null)
				Save(this, null);
		}

		void Cancel_Click(object sender, System.EventArgs e) {
			if (Cancel != null)
				Cancel(this, null);
		}

		public void SaveEmployerDetail() {	// Commit this data to the underlying data set.
			// Without this, a value still being typed in a bound field may not reach the DataRow
			// before the owner validates and saves it.
			_bindingManager.EndCurrentEdit();
		}
		#endregion
	}
}
