/*
 * Hosts a search box, a patients grid, an encounters grid and two service-line grids inside one
 * docked panel, and binds them to binding sources and XML column definitions that the host
 * supplies through properties. User input (keys, double-clicks, context menus, combo box changes)
 * becomes focus moves, binding-source position changes, or raised events that the host handles.
 * The only data the control changes itself is the INCLUDED column, which it toggles with Space.
 * Each grid's column definition must be set before its binding source, because the setters read
 * the definition at once. EncounterFilterDataView must be set before PaymentSource, because that
 * setter filters the filter rows and then picks one. ServiceLineByPayment only builds a text that
 * appears the next time the patient alert panel is refreshed.
 */
using System;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Xml;
using System.Data;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
	/// <summary>
	/// Acts as a view: it raises events and exposes grids and selections, and it leaves removing,
	/// searching and applying payments to event subscribers.
	/// </summary>
	public class PaymentNavigationPluginControl : TemplateFormControl
	{
		#region Fields

		/// <summary>
		/// Values accepted by SetFocusToControl, where None falls to the default case and moves no
		/// focus.
		/// </summary>
		public enum FocusedControl { None, SearchTextbox, PatientsGrid, EncountersGrid, ServiceLinesSimpleGrid, ServiceLinesExtendedGrid };

		/// <summary>
		/// The inner panel that owns every child control; created in the constructor, and every
		/// property and handler reaches the controls through it.
		/// </summary>
		private PaymentNavigationPluginGeneral _general;
		/// <summary>
		/// Each context menu gets a single "Remove" item in InitControls, and the popup handlers
		/// rely on it being item 0.
		/// </summary>
		private ContextMenu _patientsGridContextMenu = new ContextMenu();
		private ContextMenu _encountersGridContextMenu = new ContextMenu();
		/// <summary>
		/// Rows are expected to carry Name, Filter and Mode columns: Mode is filtered in
		/// RefreshEncounterFilters, Name is matched in SetCurrentEncounterFilter, and Filter is
		/// returned by CurrentEncounterDataFilter.
		/// </summary>
		private DataView _encounterFilterDataView;
		/// <summary>
		/// Each column definition document must contain a grid/columns element; the grid setters
		/// pass it in through SelectSingleNode("//grid/columns").
		/// </summary>
		private XmlDocument _patientsGridColumnDef;
		private XmlDocument _encountersGridColumnDef;
        private XmlDocument _serviceLinesSimpleGridColumnDef;
		private XmlDocument _serviceLinesExtendedGridColumnDef;
		private BindingSource _patientSearchModeBindingSource;
		private BindingSource _paymentBindingSource;
		private BindingSource _patientBindingSource;
		private BindingSource _encounterBindingSource;
        private BindingSource _serviceLineByEncounterBindingSource;
        private BindingSource _serviceLineByPatientBindingSource;
		private BindingSource _encounterFilterBindingSource;
		/// <summary>
		/// Holds the enum's default value until the PaymentSource setter runs.
		/// </summary>
		private PaymentSource _currentPaymentSource;
		/// <summary>
		/// True only while RefreshEncounterFilters changes the filter, so position shifts caused by
		/// the filter do not raise ShowOnlyFilterChanged.
		/// </summary>
		private bool _suspendEncounterFilterCurrentChangedEvent;
		private DataTable _serviceLineByPayment;
        /// <summary>
        /// Starts empty, so the alert text has no payment breakdown until ServiceLineByPayment is
        /// given rows.
        /// </summary>
        private string _recommendedMessage = "";
		#endregion

		#region Methods

		/// <summary>
		/// Handlers are wired once here, before the host has supplied any binding source, and the
		/// base button panel is hidden.
		/// </summary>
		public PaymentNavigationPluginControl()
		{
			//
			// Create General Panel
			//
			_general = new PaymentNavigationPluginGeneral();
			_general.Dock = DockStyle.Fill;

			this.AddControl(_general);
			this.ButtonPanelVisible = false;

			InitControls();
		}

		/// <summary>
		/// Write-only; the PaymentSource setter makes it true for Insurance and false for any other
		/// source.
		/// </summary>
		public bool ShowEncounters
		{
			set
			{
				_general.EncountersToServiceLinesGridPanel.Visible = value;
			}
		}

		/// <summary>
		/// Get the selected patient search mode Add Encounters or Add Patients
		/// </summary>
		public PatientSearchMode SelectedPatientSearchMode
		{
			get
			{
                // Defaults to AddEncounter, so a selection other than "E" or "P" also yields
                // AddEncounter. An unbound combo, whose null value converts to an empty string,
                // does the same.
                PatientSearchMode filterValue = PatientSearchMode.AddEncounter;
                if (Convert.ToString(_general.PatientSearchComboBox.SelectedValue) == "E")
                {
                    filterValue = PatientSearchMode.AddEncounter;
                }
                else if (Convert.ToString(_general.PatientSearchComboBox.SelectedValue) == "P")
                {
                    filterValue = PatientSearchMode.AddPatient;
                }
				return filterValue;
			}
		}

		/// <summary>
		/// Gets or sets encounter search criteria
		/// </summary>
		public string SearchText
		{
			get
			{
				return _general.SearchTextBox.Text;
			}

			set
			{
				_general.SearchTextBox.Text = value;
			}
		}

        public XmlDocument PatientsGridColumnDef
        {
            get { return _patientsGridColumnDef; }
            set { _patientsGridColumnDef = value; }
        }

        public XmlDocument EncountersGridColumnDef
        {
            get { return _encountersGridColumnDef; }
            set { _encountersGridColumnDef = value; }
        }

        public XmlDocument ServiceLinesSimpleGridColumnDef
        {
            get { return _serviceLinesSimpleGridColumnDef; }
            set { _serviceLinesSimpleGridColumnDef = value; }
        }

        public XmlDocument ServiceLinesExtendedGridColumnDef
        {
            get { return _serviceLinesExtendedGridColumnDef; }
            set { _serviceLinesExtendedGridColumnDef = value; }
        }

		public BindingSource PaymentBindingSource
		{
			// Binding happens on every non-null assignment; assigning null only clears the field
			// and leaves any existing label bindings in place.
			set
			{
				_paymentBindingSource = value;
				if (_paymentBindingSource != null)
				{
					BindPaymentDetails();
				}
			}
		}

		public BindingSource PatientSearchModeBindingSource
		{
			get
			{
				return _patientSearchModeBindingSource;
			}

			set
			{
				_patientSearchModeBindingSource = value;
				if (_patientSearchModeBindingSource != null)
				{
					//
					// Bind the Patient Search combo box
					//
					_general.PatientSearchComboBox.DisplayMember = "Name";
					_general.PatientSearchComboBox.ValueMember = "Code";
					_general.PatientSearchComboBox.DataSource = _patientSearchModeBindingSource;
				}
			}
		}

		public DataView EncounterFilterDataView
		{
			get
			{
				return _encounterFilterDataView;
			}

			set
			{
				_encounterFilterDataView = value;
				if (_encounterFilterDataView != null)
				{
					//
					// release current binding context, if any
					if (_encounterFilterBindingSource != null)
					{
						_encounterFilterBindingSource.Sort = String.Empty;
						_encounterFilterBindingSource.DataSource = null;
						_encounterFilterBindingSource.Dispose();
					}

					_encounterFilterBindingSource = new BindingSource();
					_encounterFilterBindingSource.DataSource = _encounterFilterDataView;

					_general.EncounterFiltersComboBox.DisplayMember = "Name";
					_general.EncounterFiltersComboBox.ValueMember = "Filter";
					_general.EncounterFiltersComboBox.DataSource = _encounterFilterBindingSource;

					// Subscribed only after the source is filled and bound to the combo, so this
					// setup does not raise ShowOnlyFilterChanged through the handler.
					_encounterFilterBindingSource.CurrentChanged += new EventHandler(EncounterFilterBindingSource_CurrentChanged);
				}
			}
		}

		public BindingSource PatientBindingSource
		{
			get
			{
				return _patientBindingSource;
			}

			set
			{
				// Requires PatientsGridColumnDef to be set first. The alert panel refresh reads
				// the new source's current row, so it follows the grid binding.
				_patientBindingSource = value;
				if (_patientBindingSource != null)
				{
					BindPatientsGrid();
					UpdatePatientAlertPanel();
				}
			}
		}

		public BindingSource EncounterBindingSource
		{
			get
			{
				return _encounterBindingSource;
			}

			set
			{
				_encounterBindingSource = value;
				if (_encounterBindingSource != null)
				{
					// Requires EncountersGridColumnDef to be set first. If the grid/columns node
					// is missing or is not an element, the grid receives null columns.
					_general.EncountersGrid.Columns = _encountersGridColumnDef.SelectSingleNode("//grid/columns") as XmlElement;
					_general.EncountersGrid.DataSource = _encounterBindingSource;
				}
			}
		}

		public BindingSource ServiceLineByPatientBindingSource
		{
            get
            {
                return _serviceLineByPatientBindingSource;
            }

            set
            {
                _serviceLineByPatientBindingSource = value;
                if (_serviceLineByPatientBindingSource != null)
                {
                    // The extended grid lists service lines by patient and is driven by the
                    // INCLUDED toggling in ServiceLinesExtendedGrid_KeyDown and
                    // ColumnValueChanged.
                    _general.ServiceLinesExtendedGrid.Columns = _serviceLinesExtendedGridColumnDef.SelectSingleNode("//grid/columns") as XmlElement;
                    _general.ServiceLinesExtendedGrid.DataSource = _serviceLineByPatientBindingSource;
                }
            }
        }

        public BindingSource ServiceLineByEncounterBindingSource
        {
			get
			{
                return _serviceLineByEncounterBindingSource;
            }

            set
            {
                _serviceLineByEncounterBindingSource = value;
                if (_serviceLineByEncounterBindingSource != null)
                {
                    // The simple grid lists service lines by encounter; encounter double-click and
                    // Enter or Tab move focus here.
                    _general.ServiceLinesSimpleGrid.Columns = _serviceLinesSimpleGridColumnDef.SelectSingleNode("//grid/columns") as XmlElement;
                    _general.ServiceLinesSimpleGrid.DataSource = _serviceLineByEncounterBindingSource;
                }
            }
		}

		public MultilineGrid EncountersGrid
		{
			get
			{
				return _general.EncountersGrid;
			}
		}

		public MultilineGrid PatientsGrid
		{
			get
			{
				return _general.PatientsGrid;
			}
		}

		public PaymentSource PaymentSource
		{
			get
			{
				return _currentPaymentSource;
			}

			set
			{
                // The order matters. Visibility is set first. The filter rows are then limited to
                // the new source's Mode. Finally the row named "Selected" is made current. The
                // filter change is suppressed, but the position change in
                // SetCurrentEncounterFilter is not, so a subscriber to ShowOnlyFilterChanged can
                // be notified from here.
                _currentPaymentSource = value;
                //Encounter grid should be hidden and Other
                ShowEncounters = _currentPaymentSource == PaymentSource.Insurance;
                RefreshEncounterFilters();
				SetCurrentEncounterFilter("Selected");
			}
		}

		public string CurrentEncounterDataFilter
		{
			get
			{
				// Returns an empty string when the filter source has no current row, for example
				// when its filter leaves no rows.
				string encounterFilter = String.Empty;
				DataRowView currentDataView = _encounterFilterBindingSource.Current as DataRowView;
				if (currentDataView != null)
				{
					encounterFilter = Convert.ToString(currentDataView["Filter"]);
				}
				return encounterFilter;
			}
		}

        public DataTable ServiceLineByPayment
        {
            set
            {
                // Reset before rebuilding, so assigning null or an empty table removes any earlier
                // recommendation.
                _serviceLineByPayment = value;
                _recommendedMessage = "";
                if (_serviceLineByPayment != null)
                {
                    foreach (DataRow row in _serviceLineByPayment.Rows)
                    {
                        // Appends one sentence per row. A row with Amount 1234.5 gives "apply
                        // $1,234.50. ", because N2 adds group separators and two decimals under
                        // the current culture, and the date uses the culture's short format.
                        _recommendedMessage += String.Format("For service date {0}, apply ${1}. ",
                            Convert.ToDateTime(row["DateOfService"]).ToShortDateString(),
                            Convert.ToDecimal(row["Amount"]).ToString("N2"));
                    }
                }
            }
        }

		#endregion

		#region Event Handlers

		/// <summary>
		/// The menus are disposed whatever the value of disposing. The filter binding source is
		/// released after the base dispose, and the field is nulled so a second call skips it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			_patientsGridContextMenu.Dispose();
			_encountersGridContextMenu.Dispose();

			base.Dispose(disposing);

			if (_encounterFilterBindingSource != null)
			{
				_encounterFilterBindingSource.Sort = String.Empty;
				_encounterFilterBindingSource.DataSource = null;
				_encounterFilterBindingSource.Dispose();
				_encounterFilterBindingSource = null;
			}
		}

		/// <summary>
		/// A payment source of Other keeps filter rows whose Mode is Patient or Both. Any other
		/// source, Insurance included, keeps Insurance or Both.
		/// </summary>
		private void RefreshEncounterFilters()
		{
			_suspendEncounterFilterCurrentChangedEvent = true;
			_encounterFilterBindingSource.Filter = _currentPaymentSource == PaymentSource.Other ?
				"[Mode] = 'Patient' OR [Mode] = 'Both'" :
				"[Mode] = 'Insurance' OR [Mode] = 'Both'";
			_suspendEncounterFilterCurrentChangedEvent = false;
		}

		private void EncounterFilterBindingSource_CurrentChanged(object sender, EventArgs e)
		{
			// Forwards selection changes from the filter combo to ShowOnlyFilterChanged unless
			// RefreshEncounterFilters is running.
			if (!_suspendEncounterFilterCurrentChangedEvent)
			{
				OnShowOnlyFilterChanged();
			}
		}

		/// <summary>
		/// Searches only the rows left visible by the current filter and compares names
		/// case-insensitively through ToUpper. The first match becomes current. With no match the
		/// position stays unchanged, so the previous filter remains selected.
		/// </summary>
		public void SetCurrentEncounterFilter(string filterName)
		{
			for (int index = 0; index < _encounterFilterBindingSource.Count; index++)
			{
				DataRowView row = _encounterFilterBindingSource[index] as DataRowView;
				if (Convert.ToString(row["Name"]).ToUpper() == filterName.ToUpper())
				{
					_encounterFilterBindingSource.Position = index;
					break;
				}
			}
		}

		public void UpdatePatientAlertPanel()
		{
			// Must be called again after the current patient or ServiceLineByPayment changes,
			// since the label is not bound and only updates here.
			DataRowView patient = _patientBindingSource.Current as DataRowView;
			if (patient != null)
			{
				_general.PatientAlertLabel.Text = CreatePatientAlertMessage(patient);

				// The tooltip mirrors the label text so that a long message stays readable. The
				// panel shows only when the text is non-empty.
				_general.MainToolTip.SetToolTip(_general.PatientAlertLabel, _general.PatientAlertLabel.Text);
				_general.PatientAlertPanel.Visible = _general.PatientAlertLabel.Text.Length > 0;
			}
			else
			{
				_general.PatientAlertLabel.Text = "";
				_general.MainToolTip.SetToolTip(_general.PatientAlertLabel, _general.PatientAlertLabel.Text);
				_general.PatientAlertPanel.Visible = false;
			}
		}

		/// <summary>
		/// Builds up to three parts in a fixed order, with a blank line between them only when text
		/// already precedes. For example, an empty patient alert, collection text "X" and a
		/// recommendation give "Collection Alert: X", a blank line, then the breakdown sentence.
		/// DBNull fields convert to empty strings and are skipped.
		/// </summary>
		private string CreatePatientAlertMessage(DataRowView patient)
		{
			string patientAlertText = Convert.ToString(patient["PatientAlertMessage"]).Trim();
			string categoryAlertMessageText = Convert.ToString(patient["PatientCollectionCategoryAlertMessage"]).Trim();
			String message = "";
			if (patientAlertText.Length > 0)
			{
				message = "Patient Alert: " + patientAlertText;
			}
			if (categoryAlertMessageText.Length > 0)
			{
				if ( message.Length > 0 )
				{
					message += "\n\n";
				}
				message += "Collection Alert: " + categoryAlertMessageText;
			}
            if (_recommendedMessage.Length > 0)
            {
                if (message.Length > 0)
                {
                    message += "\n\n";
                }
                message += "The payment balance breakdown indicated by the practice is: " + _recommendedMessage;
            }
			return message;
		}

		private void BindPatientsGrid()
		{
			// Columns are assigned before the data source, the same order the other grid setters
			// follow.
			_general.PatientsGrid.Columns = _patientsGridColumnDef.SelectSingleNode("//grid/columns") as XmlElement;
			_general.PatientsGrid.DataSource = _patientBindingSource;
		}

		#endregion

		#region Controls Event Handlers

		private void InitControls()
		{
			// Changing the search mode clears the search box. Enter in the box raises a search
			// event for the selected mode.
			_general.PatientSearchComboBox.SelectedIndexChanged += new EventHandler(PatientSearchComboBox_SelectedIndexChanged);
			_general.SearchTextBox.KeyDown += new KeyEventHandler(PatientSearchTextBox_KeyDown);
			_general.SearchTextBox.GotFocus += new EventHandler(PatientSearchTextBox_GotFocus);

			// Patients and encounters each get a Remove menu, a key handler and a delete-key
			// handler. Service-line grids get double-click and key handlers, and only the extended
			// grid reacts to column edits.
			_patientsGridContextMenu.MenuItems.Add(new MenuItem("Remove", new EventHandler(PatientsGridContextMenu_Click)));
			_patientsGridContextMenu.Popup += new EventHandler(PatientsGridContextMenu_Popup);
			_general.PatientsGrid.ContextMenu = _patientsGridContextMenu;
			_general.PatientsGrid.KeyDown += new KeyEventHandler(PatientsGrid_KeyDown);
			_general.PatientsGrid.DeleteKeyDown += new EventHandler(PatientsGrid_DeleteKeyDown);

			_encountersGridContextMenu.MenuItems.Add(new MenuItem("Remove", new EventHandler(EncountersGridContextMenu_Click)));
			_encountersGridContextMenu.Popup += new EventHandler(EncountersGridContextMenu_Popup);
			_general.EncountersGrid.ContextMenu = _encountersGridContextMenu;
			_general.EncountersGrid.KeyDown += new KeyEventHandler(EncountersGrid_KeyDown);
			_general.EncountersGrid.DoubleClick += new EventHandler(EncountersGrid_DoubleClick);
			_general.EncountersGrid.DeleteKeyDown += new EventHandler(EncountersGrid_DeleteKeyDown);

            _general.ServiceLinesExtendedGrid.DoubleClick += new EventHandler(ServiceLinesExtendedGrid_DoubleClick);
            _general.ServiceLinesExtendedGrid.KeyDown += new KeyEventHandler(ServiceLinesExtendedGrid_KeyDown);
            _general.ServiceLinesExtendedGrid.ColumnValueChanged += new ColumnEventHandler(ServiceLinesExtendedGrid_ColumnValueChanged);

            _general.ServiceLinesSimpleGrid.DoubleClick += new EventHandler(ServiceLinesSimpleGrid_DoubleClick);
            _general.ServiceLinesSimpleGrid.KeyDown += new KeyEventHandler(ServiceLinesSimpleGrid_KeyDown);
        }

		private void EncountersGrid_DeleteKeyDown(object sender, EventArgs e)
		{
			// RemoveEncounter is raised only when the current row's IsDeletable is true.
			// Afterwards focus returns to the search box.
			bool rowDeletable = false;
			if (_encounterBindingSource.Count > 0 )
			{
				DataRowView dataRowView = _encounterBindingSource.Current as DataRowView;
				if (dataRowView != null)
				{
					rowDeletable = Convert.ToBoolean(dataRowView["IsDeletable"]);
				}
			}
			if( rowDeletable)
			{
				if (RemoveEncounter != null)
				{
					RemoveEncounter(this, EventArgs.Empty);
				}

				_general.SearchTextBox.Select();
			}
		}

		private void PatientsGrid_DeleteKeyDown(object sender, EventArgs e)
		{ 
			// Also treats a DBNull IsDeletable as not deletable, so the patient is kept.
			bool rowDeletable = false;
			if (_patientBindingSource.Count > 0 )
			{
				DataRowView dataRowView = _patientBindingSource.Current as DataRowView;
				if (dataRowView != null && dataRowView["IsDeletable"] != DBNull.Value)
				{
					rowDeletable = Convert.ToBoolean(dataRowView["IsDeletable"]);
				}
			}
			if( rowDeletable)
			{
				if (RemovePatient != null)
				{
					RemovePatient(this, EventArgs.Empty);
				}

				_general.SearchTextBox.Select();
			}
		}

        private void ServiceLinesSimpleGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab is marked handled so focus does not leave by the normal tab order. The event is
            // raised with the grid as sender rather than this control.
            if (e.KeyCode == Keys.Tab)
            {
                e.Handled = true;
                if (ServiceLineGridTabbed != null)
                {
                    ServiceLineGridTabbed(sender, EventArgs.Empty);
                }
            }
        }
       
		private void EncountersGrid_DoubleClick(object sender, EventArgs e)
		{
            // Double-clicking an encounter moves into its service lines instead of raising an
            // event.
            SetFocusToControl(FocusedControl.ServiceLinesSimpleGrid);
		}

        private void ServiceLinesSimpleGrid_DoubleClick(object sender, EventArgs e)
        {
            OnServiceLinesGridDoubleClick();
        }

        private void ServiceLinesExtendedGrid_DoubleClick(object sender, EventArgs e)
        {
            OnServiceLinesGridDoubleClick();
        }

        /// <summary>
        /// Shared by both service-line grids, so a double-click on either raises the same
        /// ViewClaimDetail event.
        /// </summary>
        private void OnServiceLinesGridDoubleClick()
        {
            if (ViewClaimDetail != null)
            {
                ViewClaimDetail(this, EventArgs.Empty);
            }
        }

        private void ServiceLinesExtendedGrid_ColumnValueChanged(object sender, ColumnEventArgs args)
        {
            // The field name is compared case-insensitively. Checking a line raises
            // AutoApplyPayment and unchecking raises UnapplyPaymentsAndAdjustments.
            if (args.ColumnData.Field.ToUpper() == "INCLUDED")
            {
                OnServiceLineIncludedColumnChanged(Convert.ToBoolean(args.Value));
            }
        }

        private void OnServiceLineIncludedColumnChanged(bool included)
        {
            if (included)
            {
                OnAutoApplyPayment();
            }
            else
            {
                OnUnapplyPaymentsAndAdjustments();
            }
        }

        private void ServiceLinesExtendedGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are ignored until the host supplies the by-patient service-line source.
            if (_serviceLineByPatientBindingSource == null)
            {
                return;
            }

            // Up and Down move within bounds. At the last row Down falls through to the later
            // branches, which ignore it.
            if (e.KeyCode == Keys.Down &&
                _serviceLineByPatientBindingSource.Position < _serviceLineByPatientBindingSource.Count - 1)
            {
                _serviceLineByPatientBindingSource.Position++;
            }
            else if (e.KeyCode == Keys.Up && _serviceLineByPatientBindingSource.Position > 0)
            {
                _serviceLineByPatientBindingSource.Position--;
            }
            else if( e.KeyCode == Keys.Space)
            {
                DataRowView dataRowView = _serviceLineByPatientBindingSource.Current as DataRowView;
                if (dataRowView != null)
                {
                    // The value is cast straight to bool, so INCLUDED must hold a non-null
                    // boolean. EndEdit commits the toggle before the event reads it back. For
                    // example, false becomes true and raises AutoApplyPayment.
                    dataRowView["INCLUDED"] = !((bool)dataRowView["INCLUDED"]);
                    dataRowView.EndEdit();

                    OnServiceLineIncludedColumnChanged(Convert.ToBoolean(dataRowView["INCLUDED"]));
                }
            }
            else if (e.KeyCode == Keys.Tab)
            {
                e.Handled = true;
                if (ServiceLineGridTabbed != null)
                {
                    ServiceLineGridTabbed(sender, EventArgs.Empty);
                }
            }
        }

		private void OnAutoApplyPayment()
		{
			// Raised both from a checkbox edit in the extended grid and from the Space key.
			if (AutoApplyPayment != null)
			{
				AutoApplyPayment(this, new EventArgs());
			}
		}

		private void OnUnapplyPaymentsAndAdjustments()
		{
			// Counterpart of OnAutoApplyPayment, raised when a line is unchecked.
			if (UnapplyPaymentsAndAdjustments != null)
			{
                UnapplyPaymentsAndAdjustments(this, new EventArgs());
            }
		}

		private void PatientSearchComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Clear the text box so the AddEncounter() won't get the pervious patient search string.
			_general.SearchTextBox.Text = String.Empty;
		}

        public void SetFocusToControl(FocusedControl control)
        {
            // Only moves keyboard focus; it does not change any binding-source position.
            switch(control)
            {
                case FocusedControl.EncountersGrid:
                    _general.EncountersGrid.Focus();
                    break;
                case FocusedControl.PatientsGrid:
                    _general.PatientsGrid.Focus();
                    break;
                case FocusedControl.SearchTextbox:
                    _general.SearchTextBox.Focus();
                    break;
                case FocusedControl.ServiceLinesSimpleGrid:
                    _general.ServiceLinesSimpleGrid.Focus();
                    break;
                case FocusedControl.ServiceLinesExtendedGrid:
                    _general.ServiceLinesExtendedGrid.Focus();
                    break;
                default:
                    break;
            }
        }

		private void PatientSearchTextBox_GotFocus(object sender, EventArgs e)
		{
			// When the search text box receives the selection. Calling SelectAll() will cause a problem.
			// SelectionStart property also need to be reset.
			if (_general.SearchTextBox.Text.Length > 0)
			{
				_general.SearchTextBox.SelectionStart = 0;
				_general.SearchTextBox.SelectionLength = _general.SearchTextBox.Text.Length;
			}
		}

		private void PatientSearchTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// If Enter key was pressed, AddPatient/Encounter handler will try to retrieve patients/encounters.
			if (e.KeyCode == Keys.Return)
			{
				// "P" raises SearchPatient and "E" raises SearchEncounter. Any other value, or a
				// null selection, raises nothing.
				if ("P" == (string)_general.PatientSearchComboBox.SelectedValue)
				{
					// Retrieve Patients
					if (SearchPatient != null)
					{
						SearchPatient(this, new EventArgs());
					}
				}
				else if ("E" == (string)_general.PatientSearchComboBox.SelectedValue)
				{
					// Retrieve Encounters
					if (SearchEncounter != null)
					{
						SearchEncounter(this, new EventArgs());
					}
				}
			}
		}

		private void PatientsGrid_KeyDown(object sender, KeyEventArgs e)
		{
			// Delete needs only a current row. It raises RemovePatient and then calls UpdateSelect
			// on the grid, and it does both only when the event has a subscriber.
			if (e.KeyCode == Keys.Delete && _patientBindingSource.Position > -1)
			{
				if (RemovePatient != null)
				{
					RemovePatient(this, EventArgs.Empty);
					_general.PatientsGrid.UpdateSelect();
				}
			}
			else if (e.KeyCode == Keys.Down && _patientBindingSource.Position < _patientBindingSource.Count - 1)
			{
				_patientBindingSource.Position += 1;
			}
			else if (e.KeyCode == Keys.Up && _patientBindingSource.Position > 0)
			{
				_patientBindingSource.Position -= 1;
			}
			else if (e.KeyCode == Keys.Return  || e.KeyCode == Keys.Tab)
			{
				//
				// If Enter is pressed or TAB is used to navigate away from here,
				// focus on encounters grid.
				if (_patientBindingSource.Position > -1)
				{
					SetFocusToControl(FocusedControl.EncountersGrid);
				}
				// Enter and Tab are always marked handled, so focus stays put when there is no
				// current patient.
				e.Handled = true;
			}
		}

		private void PatientsGridContextMenu_Click(object sender, EventArgs e)
		{
			//
			// Remove the selected patient
			//
			if (RemovePatient != null)
			{
				RemovePatient(this, EventArgs.Empty);
			}

			// Focus returns to the search box even when no subscriber removed anything.
			_general.SearchTextBox.Select();
		}

		private void PatientsGridContextMenu_Popup(object sender, EventArgs e)
		{
			// The Remove item is disabled first and is enabled only when the current patient is
			// explicitly deletable; a missing source, an empty list or DBNull keeps it disabled.
			_patientsGridContextMenu.MenuItems[0].Enabled = false;
			if (_patientBindingSource == null)
			{
				return;
			}

			if (_patientBindingSource.Count > 0)
			{
				bool rowDeletable = false;
				DataRowView dataRowView = _patientBindingSource.Current as DataRowView;
				if (dataRowView != null && dataRowView["IsDeletable"] != DBNull.Value)
				{
					rowDeletable = Convert.ToBoolean(dataRowView["IsDeletable"]);
				}
				_patientsGridContextMenu.MenuItems[0].Enabled = rowDeletable;
			}
		}	

		private void EncountersGrid_KeyDown(object sender, KeyEventArgs e)
		{
			// Same navigation as the patients grid, but Enter and Tab move focus to the simple
			// service-line grid.
			if (e.KeyCode == Keys.Delete && _encounterBindingSource.Position > -1)
			{
				if (RemoveEncounter != null)
				{
					RemoveEncounter(this, EventArgs.Empty);
					_general.EncountersGrid.UpdateSelect();
				}
			}
			else if (e.KeyCode == Keys.Down && _encounterBindingSource.Position < _encounterBindingSource.Count - 1)
			{
				_encounterBindingSource.Position += 1;
			}
			else if (e.KeyCode == Keys.Up && _encounterBindingSource.Position > 0)
			{
				_encounterBindingSource.Position -= 1;
			}
            else if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Tab)
			{
				//
				// If Enter is pressed or TAB is used to navigate away from here,
				// focus on service line grid.
				if (_encounterBindingSource.Position > -1)
				{
                    SetFocusToControl(FocusedControl.ServiceLinesSimpleGrid);
				}
				e.Handled = true;
			}
		}

		/// <summary>
		/// Raises RemoveEncounter for the current encounter, then returns focus to the search box.
		/// </summary>
		private void EncountersGridContextMenu_Click(object sender, EventArgs e)
		{
			// Remove the selected encounter
			if (RemoveEncounter != null)
			{
				RemoveEncounter(this, EventArgs.Empty);
			}

			_general.SearchTextBox.Select();
		}

		private void EncountersGridContextMenu_Popup(object sender, EventArgs e)
		{
			// The Remove item is disabled first and is enabled only when the current encounter's
			// IsDeletable is true.
			_encountersGridContextMenu.MenuItems[0].Enabled = false;

			if (_encounterBindingSource.Count > 0)
			{
				bool rowDeletable = false;
				DataRowView dataRowView = _encounterBindingSource.Current as DataRowView;
				if (dataRowView != null)
				{
					rowDeletable = Convert.ToBoolean(dataRowView["IsDeletable"]);
				}
				_encountersGridContextMenu.MenuItems[0].Enabled = rowDeletable;
			}
		}

		private void BindPaymentDetails()
		{
			// Both labels bind one-way for display. The Format handlers turn the stored amounts
			// into label text, and the Parse handlers convert text back, through ConversionUtil.
			Binding paymentAmountBinding = AddBinding(_general.PaymentAmountLabel, "Text", _paymentBindingSource, "PaymentAmount");
			paymentAmountBinding.Format += ConversionUtil.FormatCurrencyDecimalPlaces;
			paymentAmountBinding.Parse += ConversionUtil.ParseCurrency;

			Binding unappliedPaymentAmountBinding = AddBinding(_general.UnappliedPaymentAmountLabel, "Text", _paymentBindingSource, "TotalUnappliedAmount");
			unappliedPaymentAmountBinding.Format += ConversionUtil.FormatCurrencyDecimalPlaces;
			unappliedPaymentAmountBinding.Parse += ConversionUtil.ParseCurrency;
		}
        
		/// <summary>
		/// Reached only through the filter combo's CurrentChanged handler while the suppress flag
		/// is false.
		/// </summary>
		private void OnShowOnlyFilterChanged()
		{
			//
			// Fire the event to retrieve encounters associated with the current payment source.
			if (ShowOnlyFilterChanged != null)
			{
				ShowOnlyFilterChanged(this, EventArgs.Empty);
			}
		}

		private void OnClearFilterChanged()
		{
			// Raises ClearFilterChanged to any subscriber, in the same pattern as the other On
			// methods.
			if (ClearFilterChanged != null)
			{
				ClearFilterChanged(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Events
		/// <summary>
		/// Fires when the user wants to remove the selected encounter.
		/// </summary>
		public event EventHandler RemoveEncounter;

		/// <summary>
		/// Fires when the user wants to remove the selected patient.
		/// </summary>
		public event EventHandler RemovePatient;

		/// <summary>
		/// Fires when the user wants to search an encounter.
		/// </summary>
		public event EventHandler SearchEncounter;

		/// <summary>
		/// Fires when the user wants to search a patient.
		/// </summary>
		public event EventHandler SearchPatient;

		/// <summary>
		/// Fires when payment are to be (re)applied to the encounters
		/// </summary>
		public event EventHandler AutoApplyPayment;

		/// <summary>
		/// Fires when payments and adjustments are to be unapplied from encounters
		/// </summary>
		public event EventHandler UnapplyPaymentsAndAdjustments;

		/// <summary>
		/// Fires when the displayed encounters need updating
		/// </summary>
		public event EventHandler ShowOnlyFilterChanged;

		/// <summary>
		/// Fires when the Clear button is pressed on a patient or encounter
		/// </summary>
		public event EventHandler ClearFilterChanged;

        /// <summary>
        /// Fires when the user double-clicks a service line to see the claim detail.
        /// </summary>
        public event EventHandler ViewClaimDetail;

		/// <summary>
		/// Fires when service line grid is tabbed.
		/// </summary>
        public event EventHandler ServiceLineGridTabbed;        

		#endregion
	}
}
