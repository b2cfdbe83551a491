/*
 * Edits one appointment reason and the resources attached to it, hosting an
 * AppointmentReasonDetailsGeneral inside a TemplateFormControl with Save and Cancel buttons.
 * Callers hand in data views through the properties, and each setter binds its view when it is
 * non-null. The resources view feeds a combo box headed by a placeholder row. Adding moves the
 * chosen resource into the selected view and deletes it from the combo's source; deleting from the
 * grid, after confirmation, puts a copy back. Set ResourcesData before ResourcesSelectedData,
 * because only that order strips already-chosen resources from the combo.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls
{
	public class AppointmentReasonDetailsControl : TemplateFormControl
	{
		#region Field Declarations

		private const string _ResourceDisplay = "Name";
		private const string _ResourceID = "ResourceID";
		private const string _AppointmentResourceTypeID = "AppointmentResourceTypeID";
		/// <summary>
		/// The {0} slot receives the resource's Name column value.
		/// </summary>
		private const string _ConfirmDelete = "Are you sure you want to remove {0} from this appointment?";
		private const string _SelectResource = "Please select a resource -->";
		private const string _ResourceDataSortColumn = "DataViewSort";
		/// <summary>
		/// Sort key for real resources; the placeholder row gets 0, so sorting on this column first
		/// keeps the placeholder at index 0.
		/// </summary>
		private const int _ResourceDataSort = 1;

		private AppointmentReasonDetailsGeneral _control = null;
		private SaveButton _saveButton = null;
		private Button _cancelButton = null;
		private ContextMenu _resourcesContextMenu = null;
		private DataView _appointmentReasons = null;
		private DataView _resources = null;
		private DataView _resourcesSelected = null;
		private XmlDocument _resourcesGridSetupData = null;
		/// <summary>
		/// Written into the AppointmentReasonID column of every resource row added through the
		/// combo box.
		/// </summary>
		private int _appointmentReasonID = -1;

		#endregion

		#region Event Declarations

		public event EventHandler Cancel;
		public event EventHandler Save;

		#endregion

		#region Properties

		/// <summary>
		/// Assigning a non-null view binds the name, description, color and duration fields to it.
		/// </summary>
		public DataView AppointmentReasonsData
		{
			get { return _appointmentReasons; }
			set
			{
				_appointmentReasons = value;
				if (value != null)
				{
					BindReasonData();
				}
			}
		}

		public DataView ResourcesData
		{
			get { return _resources; }
			set
			{
				_resources = value;
				if (value != null)
				{
					BindResourcesData();
				}
			}
		}

		public DataView ResourcesSelectedData
		{
			get { return _resourcesSelected; }
			set
			{
				_resourcesSelected = value;
				if (value != null)
				{
					BindResourcesSelectedData();
				}
			}
		}

		/// <summary>
		/// Requires a non-null document, since the setter reads it at once; the grid takes its
		/// column layout from the first grid/columns element.
		/// </summary>
		public XmlDocument ResourcesGridSetupData
		{
			get { return _resourcesGridSetupData; }
			set
			{
				_resourcesGridSetupData = value;
				_control.ResourcesGrid.Columns = _resourcesGridSetupData.SelectSingleNode("//grid/columns") as XmlElement;
			}
		}

		/// <summary>
		/// Passes straight through to the duration spinner's Maximum, whose designer value is 1440.
		/// </summary>
		public decimal MaxMinutes
		{
			get { return _control.DurationMinutes.Maximum; }
			set { _control.DurationMinutes.Maximum = value; }
		}

		#endregion

		#region Public Methods

		public AppointmentReasonDetailsControl(int appointmentReasonID)
		{
			_appointmentReasonID = appointmentReasonID;

			_control = new AppointmentReasonDetailsGeneral();
			_control.Dock = DockStyle.Fill;
			AddControl(_control);

			_saveButton = new SaveButton();
			_saveButton.Text = "Save";
			_saveButton.Click += new EventHandler(Event_Save_Click);
			AddButton(_saveButton);

			_cancelButton = new Button();
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(Event_Cancel_Click);
			AddButton(_cancelButton);

			_control.ColorsButton.Click += new System.EventHandler(Event_ColorsButton_Click);
			_control.AddButton.Click += new EventHandler(Event_AddButton_Click);
			_control.ResourcesGrid.DeleteKeyDown += new EventHandler(Event_ResourcesGrid_Delete);
			_control.ResourcesGrid.MouseUp += new MouseEventHandler(Event_ResourcesGrid_MouseUp);
			_control.ResourcesComboBox.SelectedIndexChanged += new EventHandler(Event_ResourcesComboBox_SelectedIndexChanged);

			// necessary to process the control's EnabledChanged event
			_control.ColorsButton.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);
			_control.AddButton.EnabledChanged += new EventHandler(Event_Button_EnabledChanged);

			_resourcesContextMenu = CreateResourcesContextMenu();
		}

		#endregion

		#region Obscured Methods

		/// <summary>
		/// Editing decides whether the edit or the add permission applies. When read-only, the
		/// grid's Delete-key and right-click handlers are detached, so selected resources can't be
		/// removed.
		/// </summary>
		protected override void EnforceSecurity()
		{
			if (Editing)
			{
				ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.APPOINTMENT_REASON_EDIT);
			}
			else
			{
				ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.APPOINTMENT_REASON_ADD);
			}

			_saveButton.Enabled = !ReadOnly;
			_control.ColorsButton.Enabled = !ReadOnly;
			_control.ResourcesComboBox.Enabled = !ReadOnly;

			if (ReadOnly)
			{
				_control.ResourcesGrid.DeleteKeyDown -= new EventHandler(Event_ResourcesGrid_Delete);
				_control.ResourcesGrid.MouseUp -= new MouseEventHandler(Event_ResourcesGrid_MouseUp);
			}
			base.EnforceSecurity();
		}

		#endregion

		#region Private Methods

		private void Event_Cancel_Click(object sender, EventArgs e)
		{
			if (Cancel != null)
			{
				Cancel(this, e);
			}
		}

		/// <summary>
		/// Commits pending edits in the bound reason fields to the current row of
		/// AppointmentReasonsData, so the row holds what is on screen.
		/// </summary>
		public void SaveAppointmentReason()
		{
			((CurrencyManager)this.BindingContext[_appointmentReasons]).EndCurrentEdit();
		}

		private void Event_Save_Click(object sender, EventArgs e)
		{
			if (Save != null)
			{
				Save(this, e);
			}
		}

		private void Event_AddButton_Click(object sender, EventArgs e)
		{
			DataRowView drv = _control.ResourcesComboBox.SelectedItem as DataRowView;
			// The combo row is deleted after it is copied; the view's CurrentRows filter then
			// hides it from the list.
			AddSelectedResource(drv.Row, Convert.ToString(drv[_ResourceDisplay]));
			drv.Delete();
		}

		private void Event_ResourcesGrid_Delete(object sender, EventArgs e)
		{
			// A negative position means the grid has no current row, so there is nothing to
			// delete.
			if (_control.ResourcesGrid.BindingManager.Position < 0)
			{
				return;
			}

			DataRowView drv = _control.ResourcesGrid.BindingManager.Current as DataRowView;
			if (DialogResult.Yes != MessageBoxHelper.ShowQuestion(
				string.Format(_ConfirmDelete, Convert.ToString(drv[_ResourceDisplay]))))
			{
				return;
			}

			// add the selected resource back to the resources combo box
			DataRow row = _resources.Table.NewRow();
			row[_ResourceDisplay] = drv[_ResourceDisplay];
			row[_AppointmentResourceTypeID] = drv[_AppointmentResourceTypeID];
			row[_ResourceID] = drv[_ResourceID];
			// A re-added resource gets the normal sort key, so it sorts by name among the others
			// rather than above the placeholder.
			row[_ResourceDataSortColumn] = _ResourceDataSort;
			_resources.Table.Rows.Add(row);

			// delete the currently selected resource
			drv.Delete();
		}

		private void Event_ResourcesGrid_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				this._resourcesContextMenu.Show(sender as Control, new Point(e.X, e.Y));
			}
		}

		private void Event_ResourcesComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Index 0 is always the placeholder row, so Add stays disabled until a real resource
			// is chosen.
			_control.AddButton.Enabled = _control.ResourcesComboBox.SelectedIndex == 0 ? false : true;
		}

		private void BindReasonData()
		{
			AddBinding(_control.NameText, "Text", _appointmentReasons, _ResourceDisplay);
			AddBinding(_control.DescriptionText, "Text", _appointmentReasons, "Description");
			AddBinding(_control.ColorChosen, "Text", _appointmentReasons, "DefaultColorCode");
			AddBinding(_control.DurationMinutes, "Text", _appointmentReasons, "DefaultDurationMinutes");
		}

		private void BindResourcesData()
		{
			// Adds the sort column to the underlying table, so the table must not already have it.
			_resources.Table.Columns.Add(_ResourceDataSortColumn, Type.GetType("System.Int32"));
			foreach (DataRow row in _resources.Table.Rows)
			{
				row[_ResourceDataSortColumn] = _ResourceDataSort;
			}

			// add row to drive Select -->
			DataRow drow = _resources.Table.NewRow();
			drow[_ResourceDisplay] = _SelectResource;
			drow[_ResourceDataSortColumn] = 0;
			_resources.Table.Rows.InsertAt(drow, 0);
			// Deleted rows drop out of the view, which is how added resources vanish from the
			// combo.
			_resources.RowStateFilter = DataViewRowState.CurrentRows;
			// Example: "Room A" (1), "Dr B" (1) and the placeholder (0) sort to placeholder, "Dr
			// B", "Room A".
			_resources.Sort = _ResourceDataSortColumn + ", " + _ResourceDisplay;
			_control.ResourcesComboBox.DisplayMember = _ResourceDisplay;
			_control.ResourcesComboBox.DataSource = _resources;
		}

		private void BindResourcesSelectedData()
		{
			_control.ResourcesGrid.DataSource = _resourcesSelected;
			_control.ResourcesGrid.DisplayColumnHeaders = false;
			_control.ResourcesGrid.MaxRowScrollRegions = 1;

			// remove any resources that have already been selected
			if (_resources != null)
			{
				RemoveSelectedResources();
			}
		}

		private void RemoveSelectedResources()
		{
			foreach (DataRowView drv in _resourcesSelected)
			{
				// For type 2 and resource 7, the filter reads "AppointmentResourceTypeID = '2' and
				// ResourceID = 7": the type is compared as quoted text and the ID as a number.
				// Only the first match is deleted.
				DataRow[] rows = _resources.Table.Select(_AppointmentResourceTypeID + " = '" +
					Convert.ToString(drv[_AppointmentResourceTypeID]) + "' and " + _ResourceID + " = " +
					Convert.ToString(drv[_ResourceID]));
				if (rows.Length > 0)
				{
					rows[0].Delete();
				}
			}
		}

		// Add the currently selected resource to ResourcesSelectedData
		private void AddSelectedResource(DataRow resourceRow, string name)
		{
			DataRowView drv = _resourcesSelected.AddNew();
			drv["AppointmentReasonID"] = _appointmentReasonID;
			drv[_AppointmentResourceTypeID] = resourceRow[_AppointmentResourceTypeID];
			drv[_ResourceID] = resourceRow[_ResourceID];
			drv[_ResourceDisplay] = name;
			// EndEdit commits the new row into the view, so it shows in the grid.
			drv.EndEdit();
		}

		private ContextMenu CreateResourcesContextMenu()
		{
			// The menu's Delete item runs the same handler as the Delete key, including the
			// confirmation.
			return new ContextMenu() { MenuItems = { { "Delete", new EventHandler(Event_ResourcesGrid_Delete) } } };
		}

		private void Event_ColorsButton_Click(object sender, EventArgs e)
		{
			ColorDialog colorDlg = new ColorDialog();
			colorDlg.FullOpen = true;
			// The dialog opens on the swatch's current color.
			colorDlg.Color = _control.ColorChosen.BackColor;

			if (colorDlg.ShowDialog() == DialogResult.OK)
			{
				// datarowview is readonly; so changing it with color.text=  cannot work
				_appointmentReasons[0]["DefaultColorCode"] = colorDlg.Color.ToArgb();
				((CurrencyManager)this.BindingContext[_appointmentReasons]).EndCurrentEdit();
			}

			// Focus moves to the duration field whether or not a color was chosen.
			_control.DurationMinutes.Focus();
		}
		#endregion
	}
}
