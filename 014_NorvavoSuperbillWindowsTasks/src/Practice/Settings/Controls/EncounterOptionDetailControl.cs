/*
 * A Windows Forms panel for editing one row of encounter options: it binds the provider, location,
 * time-format and checkbox columns of row 0 of the supplied DataView, and fills the lookup combos
 * from a DataSet and a revenue-code table. Encounter layouts appear as a checked list, and the
 * checked items are packed into a byte bitmask keyed by layout Id. Checking or unchecking a layout
 * adds or removes its name in the default-layout combo, and the captions of its claim types in the
 * default-print combo, keeping both combos sorted. Data must be set before RevenueCodesTable,
 * because that setter reads row 0, and layout and claim-type lists must be set before load.
 * SaveDetail commits the bound edits, then writes the derived values back into row 0.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition.DTO;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using System.Collections.Generic;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
	public class EncounterOptionDetailControl : TemplateFormMessagePanelControl
	{
		#region Declarations
		private EncounterOptionsDetailGeneral _general;
		private SaveButton _saveButton;
		private Button _cancelButton;

		private DataView _encounterOptionsDV;
		/// <summary>
		/// Taken from BindingContext for the view; SaveDetail calls EndCurrentEdit on it so values
		/// still pending in bound controls reach the row before the derived columns are written.
		/// </summary>
		private CurrencyManager _encounterOptionsCM;
		private DataSet _lookupData;
		private List<EncounterLayoutType> _encounterLayoutData;
		private List<ClaimTypeDto> _claimTypeData;
		private DataTable _revenueCodesTable;
		#endregion

		#region Properties
		/// <summary>
		/// Assigning null stores null but leaves the earlier currency manager and any bindings
		/// already added in place.
		/// </summary>
		public DataView Data
		{
			set 
			{
				_encounterOptionsDV = value;

				if(_encounterOptionsDV != null)
				{
					_encounterOptionsCM = (CurrencyManager) BindingContext[_encounterOptionsDV];
					BindData();
				}
			}
		}

		public DataSet LookupData
		{
			set 
			{
				_lookupData = value;
				BindLookupData();
			}
		}

        public List<EncounterLayoutType> EncounterLayoutTypes
		{
			set 
			{
                _encounterLayoutData = value;
                BindEncounterLayoutData();
			}
		}

		/// <summary>
		/// Only stored; it is read by the caption and Id lookups and by the combo updates during
		/// load and check events.
		/// </summary>
		public List<ClaimTypeDto> ClaimTypeData
		{
			set
			{
				_claimTypeData = value;
			}
		}

		public DataTable RevenueCodesTable
		{
			set
			{
				_revenueCodesTable = value;
				BindRevenueCodeTable();
			}
		}

        /// <summary>
        /// Each checked name is mapped to its layout Id, and the bit at that Id is set; with Ids 0
        /// and 2 checked the result is 1 | 4 = 5. An Id above 7 throws because a byte holds only
        /// eight bits, and a checked name missing from the layout list throws
        /// InvalidOperationException.
        /// </summary>
        public byte SelectedEncounterLayoutsBitmask
        {
            get
            {
				byte controlClaimTypesLayout = 0;
                int encounterLayoutId;
                foreach (string encounterLayoutName in _general.EncounterLayoutsCheckedListBox.CheckedItems)
                {
                    encounterLayoutId = GetEncounterLayoutTypeByName(encounterLayoutName).Id;
                    if (encounterLayoutId > 7) throw new Exception("Invalid ClaimTypeID. ClaimTypeID must be less than 8.");
                    controlClaimTypesLayout |= (byte)(1 << encounterLayoutId);
                }
                return controlClaimTypesLayout;
            }
        }

        /// <summary>
        /// Reads the selected layout name and maps it back to its Id; EncounterLayoutUpdate moves
        /// the selection to the first item whenever a change leaves this combo with no selection.
        /// </summary>
        public int SelectedEncounterLayoutDefaultId
        {
            get
            {
                string layoutName = _general.EncounterTypeDefaultComboBox.SelectedItem.ToString();
                return GetEncounterLayoutTypeByName(layoutName).Id;
            }
        }

        public int SelectedClaimTypeDefaultPrintingId
        {
            get
            {
                string claimCaption = _general.ClaimTypeDefaultPrintComboBox.SelectedItem.ToString();
                return GetClaimTypeByCaption(claimCaption).ClaimTypeId;
            }
        }

        /// <summary>
        /// Saved as the combo's position, not as an item value, so the order of the combo's items
        /// decides what each stored number means.
        /// </summary>
        public int SelectedClaimPrintingDefaultBackground
        {
            get
            {
                return _general.DefaultBackgroundPrintingComboBox.SelectedIndex;
            }
        }

		/// <summary>
		/// InitDefaultRevenueCode sets -1 when the row holds no default, and that sentinel is
		/// turned back into DBNull.Value here; the cast requires SelectedValue to be a boxed int.
		/// </summary>
		public object SelectedDefaultRevenueCodeId
		{
			get
			{
				object selectedRevenueCodeID = DBNull.Value;

				if ((int) _general.DefaultRevenueCodeAutoCompleteCB.SelectedValue != -1)
				{
					selectedRevenueCodeID = _general.DefaultRevenueCodeAutoCompleteCB.SelectedValue;
				}

				return selectedRevenueCodeID;
			}
		}

		public bool ClaimFormatsVisible
		{
			get
			{
				return _general.ClaimFormatsPanel.Visible;
			}
			set
			{
				_general.ClaimFormatsPanel.Visible = value;
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// practiceID is used only to look up whether background printing is enabled for the
		/// practice.
		/// </summary>
		public EncounterOptionDetailControl(int practiceID)
		{
			_general = new EncounterOptionsDetailGeneral();
			_general.Dock = DockStyle.Fill;

			AddControl( _general );

            _general.ShowDefaultBackgroundPrinting = CustomerSettingsController.IsFeatureEnabled(practiceID, "dark-feature.background-printing");

			_saveButton = new SaveButton();
			_saveButton.Text = "Save";
			_saveButton.Click +=new EventHandler(Event_Save);
			AddButton( _saveButton );

			_cancelButton = new Button();
			_cancelButton.Text = "Cancel";
			_cancelButton.Click +=new EventHandler(Event_Cancel);
			AddButton( _cancelButton );

            // Keeps the smart-check message visible exactly while automatic eligibility checking
            // is ticked.
            _general.cbAutoEligibilityCheck.CheckedChanged += new EventHandler(cbAutoEligibilityCheck_CheckedChanged);
		}
        #endregion

        private void cbAutoEligibilityCheck_CheckedChanged(object sender, EventArgs e)
        {
            _general.labelSmartCheckMessage.Visible = _general.cbAutoEligibilityCheck.Checked;
        }

        /// <summary>
        /// The control becomes read-only without the practice edit permission, and Save is disabled
        /// to match before the base class applies the rest.
        /// </summary>
        protected override void EnforceSecurity()
		{
            ReadOnly = ! SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.PracticeManagerPracticeAllowEdit);
			_saveButton.Enabled = ! ReadOnly;
			
			base.EnforceSecurity();
		}

		/// <summary>
		/// Claim-type controls are set up at load, after the setters have supplied the layout,
		/// claim-type and option data they read.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad( e );
            InitClaimTypeControls();
        }

		#region Private Methods
		/// <summary>
		/// Binds the columns of the current row to the controls on the general panel.
		/// </summary>
		private void BindData()
		{
			if(_encounterOptionsDV != null)
			{
				AddBinding(_general.edtSchedulingProvider,	"SelectedValue",	_encounterOptionsDV, "EOSchedulingProviderID");
				AddBinding(_general.edtRenderingProvider, "SelectedValue", 	_encounterOptionsDV, "EORenderingProviderID");
                AddBinding(_general.edtSupervisingProvider, "SelectedValue", 	_encounterOptionsDV, "EOSupervisingProviderID");
				AddBinding(_general.edtServiceLocation,		"SelectedValue",	_encounterOptionsDV, "EOServiceLocationID");
				AddBinding(_general.edtTimeFormat,			"SelectedValue",	_encounterOptionsDV, "EOTimeFormat");
                // The background column is bound only when row 0 holds a value; otherwise the
                // combo keeps its own index. An empty view makes this index throw.
                if (_encounterOptionsDV[0]["EOClaimPrintDefaultBackground"] != System.DBNull.Value)
                {
                    AddBinding(_general.DefaultBackgroundPrintingComboBox, "SelectedIndex", _encounterOptionsDV, "EOClaimPrintDefaultBackground");
                }

                AddBinding(_general.cbShowProcedureDescription, "Checked", _encounterOptionsDV, "EOShowProcedureDescription");
                AddBinding(_general.cbShowDiagnosisDescription, "Checked", _encounterOptionsDV, "EOShowDiagnosisDescription");
                AddBinding(_general.cbAutoCopay, "Checked", _encounterOptionsDV, "EOPopulateCopay");
                AddBinding(_general.cbShowAllEncounters, "Checked", _encounterOptionsDV, "EOShowAllEncounters");
                AddBinding(_general.cbEnableCheckCodesOnApproval, "Checked", _encounterOptionsDV, "EOCheckCodesOnApproval");
                AddBinding(_general.cbEnableCheckOrphanCodes, "Checked", _encounterOptionsDV, "EOShowOrphanDxCode");
                AddBinding(_general.cbShowEligibility, "Checked", _encounterOptionsDV, "EnableEligibilityInfoOnEncounter");
                AddBinding(_general.cbAutoEligibilityCheck, "Checked", _encounterOptionsDV, "EnableAutoEligibilityCheckOnEncounter");
                // Sets the message's initial visibility from the bound checkbox value.
                _general.labelSmartCheckMessage.Visible = _general.cbAutoEligibilityCheck.Checked;
            }
		}
        
		/// <summary>
		/// Each provider combo gets its own view of active doctors sorted by name, so each has its
		/// own currency position; a shared view would move all three together.
		/// </summary>
		private void BindLookupData()
		{
			_general.edtSchedulingProvider.DataSource = new DataView( _lookupData.Tables["Doctors"], "ActiveDoctor=1", "FullName", DataViewRowState.CurrentRows );
			_general.edtSchedulingProvider.DisplayMember = "FullName";                                                             
			_general.edtSchedulingProvider.ValueMember = "DoctorID"; 

			_general.edtRenderingProvider.DataSource = new DataView( _lookupData.Tables["Doctors"], "ActiveDoctor=1", "FullName", DataViewRowState.CurrentRows );
			_general.edtRenderingProvider.DisplayMember = "FullName";                                                             
			_general.edtRenderingProvider.ValueMember = "DoctorID";

            _general.edtSupervisingProvider.DataSource = new DataView(_lookupData.Tables["Doctors"], "ActiveDoctor=1", "FullName", DataViewRowState.CurrentRows);
            _general.edtSupervisingProvider.DisplayMember = "FullName";
            _general.edtSupervisingProvider.ValueMember = "DoctorID";

			// Service locations and time formats are bound directly to their tables, unfiltered.
			_general.edtServiceLocation.DataSource = _lookupData.Tables["ServiceLocations"];
			_general.edtServiceLocation.DisplayMember = "Name";                                                             
			_general.edtServiceLocation.ValueMember = "ServiceLocationID";

			_general.edtTimeFormat.DataSource = _lookupData.Tables["TimeFormats"];
			_general.edtTimeFormat.DisplayMember = "TimeFormat";
			_general.edtTimeFormat.ValueMember = "Id";
		}

        /// <summary>
        /// Items are appended on every assignment without clearing. The names become the keys for
        /// the later lookups, where the first match wins.
        /// </summary>
        private void BindEncounterLayoutData()
        {
            if (_encounterLayoutData != null)
            {
                foreach (EncounterLayoutType type in _encounterLayoutData)
                {
                    _general.EncounterLayoutsCheckedListBox.Items.Add(type.Name);
                }
            }
        }
      
		/// <summary>
		/// Adds a computed display column of the form "Code - StandardAbbrevation", then selects
		/// the saved default; that last step runs even when the table is null.
		/// </summary>
		private void BindRevenueCodeTable()
		{
			if (_revenueCodesTable != null)
			{
				const string fullNameColumn = "FullName";
				DataHelper.AddExpressionColumn(_revenueCodesTable, fullNameColumn, typeof(string), "Code + ' - ' + StandardAbbrevation");

				_general.DefaultRevenueCodeAutoCompleteCB.DataSource = this._revenueCodesTable;

				_general.DefaultRevenueCodeAutoCompleteCB.DisplayMember = fullNameColumn;
				_general.DefaultRevenueCodeAutoCompleteCB.ValueMember = "RevenueCodeID";
			}

			InitDefaultRevenueCode();
		}

        private void InitClaimTypeControls()
        {
            // The handler is attached before the saved layouts are checked, so each SetItemChecked
            // raises ItemCheck and fills the default combos; SelectDefaults can then select items
            // that are already present.
            _general.EncounterLayoutsCheckedListBox.ItemCheck += claimTypesCLB_ItemCheck;
            CheckActiveEncounterLayouts();
            SelectDefaults();
        }

		/// <summary>
		/// Uses -1 when the row holds no default revenue code, and SelectedDefaultRevenueCodeId
		/// reads that value back as "none".
		/// </summary>
		private void InitDefaultRevenueCode()
		{
			var defaultRevenueCodeID = -1;

			if (_encounterOptionsDV[0].Row["EODefaultRevenueCodeID"] != DBNull.Value)
			{
				defaultRevenueCodeID = (int) _encounterOptionsDV[0].Row["EODefaultRevenueCodeID"];
			}

			_general.DefaultRevenueCodeAutoCompleteCB.SelectedValue = defaultRevenueCodeID;
		}

        /// <summary>
        /// Walks bits 0 to 7 of the stored mask, and for each set bit checks the layout whose Id
        /// equals the bit position; a mask of 5 checks the layouts with Ids 0 and 2. A set bit with
        /// no matching layout Id throws, and a name missing from the list is skipped.
        /// </summary>
        private void CheckActiveEncounterLayouts()
        {
            CheckedListBox claimTypesCLB = _general.EncounterLayoutsCheckedListBox;

            // The unboxing cast requires the column to hold a byte value.
            byte controlClaimTypes = (byte)_encounterOptionsDV.Table.Rows[0]["EOClaimTypes"];
            // claimtype layout stored as a bitmask, mask against database encounter layout id
            for (int maskPosition = 0; maskPosition < 8; maskPosition++)
            {
                if ((controlClaimTypes & (1 << maskPosition)) > 0)
                {
                    string encounterLayoutTypeName = GetEncounterLayoutTypeById(maskPosition).Name;
                    int clbItemIndex = claimTypesCLB.FindStringExact(encounterLayoutTypeName);

                    if (clbItemIndex != -1)
                    {
                        claimTypesCLB.SetItemChecked(clbItemIndex, true);
                    }
                }
            }
        }

        private void SelectDefaults()
        {
            // The encounter default is stored as an encounter layout Id, and that layout's name is
            // selected in the combo box that holds layout names.
            int claimTypeDefaultId = (int)_encounterOptionsDV.Table.Rows[0]["EOClaimTypeDefaultID"];
            string encounterCaption = GetEncounterLayoutTypeById(claimTypeDefaultId).Name;

            if (!string.IsNullOrEmpty(encounterCaption))
            {
                _general.EncounterTypeDefaultComboBox.SelectedItem = encounterCaption;
            }

            // The print default is stored as a claim type Id and selected by its caption.
            int printDefaultID = (int)_encounterOptionsDV.Table.Rows[0]["EOClaimTypePrintDefaultID"];
            string printDefaultCaption = GetClaimTypeById(printDefaultID).Caption;

            if (!string.IsNullOrEmpty(printDefaultCaption))
            {
                _general.ClaimTypeDefaultPrintComboBox.SelectedItem = printDefaultCaption;
            }
        }

        /// <summary>
        /// Runs from ItemCheck before the check state changes, so e.NewValue is the state about to
        /// take effect. Checking a layout not yet listed adds its name, sorted by Id, and every
        /// claim type with that layout Id, sorted by SortOrder. Unchecking removes the name and
        /// those captions. An Indeterminate state changes neither list.
        /// </summary>
        private void EncounterLayoutUpdate(string claimCaption, ItemCheckEventArgs e)
        {
            ComboBox encounterTypeDefaultCB = _general.EncounterTypeDefaultComboBox;
            ComboBox claimTypeDefaultPrintCB = _general.ClaimTypeDefaultPrintComboBox;

            EncounterLayoutType encounterType = GetEncounterLayoutTypeByName(claimCaption);
            bool encounterTypeDefaultContains = encounterTypeDefaultCB.Items.Contains(claimCaption);
						
            if (e.NewValue == CheckState.Checked && !encounterTypeDefaultContains)
            {
                AddEncounterLayoutType(encounterType);
                foreach (ClaimTypeDto claimType in this._claimTypeData)
                {
                    if (claimType.EncounterLayoutTypeId == encounterType.Id)
                    {
                        AddClaimType(claimType);
                    }
                }
            }
            else if (e.NewValue == CheckState.Unchecked)
            {
                if (encounterTypeDefaultContains)
				{
                    encounterTypeDefaultCB.Items.Remove(claimCaption);
                    foreach (ClaimTypeDto claimType in _claimTypeData)
                    {
                        if (claimType.EncounterLayoutTypeId == encounterType.Id)
                        {
                            claimTypeDefaultPrintCB.Items.Remove(claimType.Caption);
                        }
                    }
                }
			}

            // Removing the selected item leaves an index of -1, so both combos fall back to their
            // first entry.
            if (encounterTypeDefaultCB.SelectedIndex < 0)
            {
                encounterTypeDefaultCB.SelectedIndex = 0;
            }
            if (claimTypeDefaultPrintCB.SelectedIndex < 0)
            {
                claimTypeDefaultPrintCB.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Skips a duplicate caption, then inserts by ascending SortOrder ahead of the first entry
        /// whose order is equal or higher. With existing orders [1,3,5], a new 4 gives positions 1,
        /// then 2, then breaks at 5, so it is inserted at index 2.
        /// </summary>
        private void AddClaimType(ClaimTypeDto claimType)
        {
            ComboBox claimTypeDefaultPrintCB = _general.ClaimTypeDefaultPrintComboBox;
            if (claimTypeDefaultPrintCB.Items.Contains(claimType.Caption)) return;

            int claimTypeSortOrder = claimType.SortOrder;
            int insertPosition = 0;
            for (int i = 0; i < claimTypeDefaultPrintCB.Items.Count; i++)
            {
                string printComboBoxClaimCaption = claimTypeDefaultPrintCB.Items[i].ToString();
                int printClaimSortOrder = GetClaimTypeByCaption(printComboBoxClaimCaption).SortOrder;
                if (claimTypeSortOrder <= printClaimSortOrder) break;
                insertPosition = i+1;
            }
            claimTypeDefaultPrintCB.Items.Insert(insertPosition, claimType.Caption);
        }

        /// <summary>
        /// Inserts the name by ascending layout Id after any entry with an equal Id; with Ids [0,3]
        /// listed, Id 2 is inserted at index 1.
        /// </summary>
        private void AddEncounterLayoutType(EncounterLayoutType layoutType)
        {
            ComboBox encounterTypeDefaultCB = _general.EncounterTypeDefaultComboBox;
            if (encounterTypeDefaultCB.Items.Contains(layoutType.Name)) return;

            int insertPosition = 0;
            for (int i = 0; i < encounterTypeDefaultCB.Items.Count; i++)
            {
                string encounterLayoutName = encounterTypeDefaultCB.Items[i].ToString();
                int comboBoxLayoutId = GetEncounterLayoutTypeByName(encounterLayoutName).Id;
                if (layoutType.Id < comboBoxLayoutId) break;
                insertPosition = i+1;
            }
            encounterTypeDefaultCB.Items.Insert(insertPosition, layoutType.Name);
        }

		/// <summary>
		/// Bound edits are committed first, then the derived values overwrite their columns. If the
		/// bitmask throws, no derived column is written, though the bound edits stay committed.
		/// </summary>
		public void SaveDetail()
		{
			_encounterOptionsCM.EndCurrentEdit();
            _encounterOptionsDV[0]["EOClaimTypes"] = SelectedEncounterLayoutsBitmask;
            _encounterOptionsDV[0]["EOClaimTypeDefaultID"] = SelectedEncounterLayoutDefaultId;
			_encounterOptionsDV[0]["EODefaultRevenueCodeID"] = SelectedDefaultRevenueCodeId;
			_encounterOptionsDV[0]["EOClaimTypePrintDefaultID"] = SelectedClaimTypeDefaultPrintingId;
            _encounterOptionsDV[0]["EOClaimPrintDefaultBackground"] = SelectedClaimPrintingDefaultBackground;
		}

        /// <summary>
        /// A linear search with exact, case-sensitive string equality; a name not found throws
        /// instead of returning null. The other three lookups follow the same pattern.
        /// </summary>
        private EncounterLayoutType GetEncounterLayoutTypeByName(string name)
        {
            foreach (EncounterLayoutType layoutType in _encounterLayoutData)
            {
                if (layoutType.Name.Equals(name)) return layoutType;
            }
            throw new InvalidOperationException(String.Format("EncounterLayout: {0} not found", name));
        }

        private ClaimTypeDto GetClaimTypeByCaption(string caption)
        {
            foreach (ClaimTypeDto type in _claimTypeData)
            {
                if (type.Caption.Equals(caption))
                    return type;
            }
            throw new InvalidOperationException(String.Format("ClaimType: {0} not found", caption));
        }

        public EncounterLayoutType GetEncounterLayoutTypeById(int id)
        {
            foreach (EncounterLayoutType layoutType in _encounterLayoutData)
            {
                if (layoutType.Id == id) return layoutType;
            }
            throw new InvalidOperationException(String.Format("EncounterLayoutId: {0} not found", id));
        }

        public ClaimTypeDto GetClaimTypeById(int id)
        {
            foreach (ClaimTypeDto type in _claimTypeData)
            {
                if (type.ClaimTypeId == id)
                    return type;
            }
            throw new InvalidOperationException(String.Format("ClaimTypeId: {0} not found", id));
        }
        #endregion

        #region Events

        /// <summary>
        /// Both events are raised with this control as sender and empty arguments; the control
        /// itself neither saves nor closes.
        /// </summary>
        public event EventHandler Save;
		public event EventHandler Cancel;

		private void Event_Save(Object sender, EventArgs args)
		{
			if (Save != null)
			{
				Save(this, EventArgs.Empty);
			}
		}
	
		private void Event_Cancel(Object sender, EventArgs args)
		{
			if (Cancel != null)
			{
				Cancel(this, EventArgs.Empty);
			}
		}

        /// <summary>
        /// ItemCheck fires before CheckedItems changes, so a count of 1 during an uncheck means the
        /// last checked layout is being cleared.
        /// </summary>
        private void claimTypesCLB_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // if the item is about to be unchecked and it is the only checked item, keep the first item checked
            CheckedListBox encounterLayoutsCLB = _general.EncounterLayoutsCheckedListBox;
            if (e.NewValue != CheckState.Checked &&
                encounterLayoutsCLB.CheckedItems.Count == 1)
            {
                // When the last checked item is the first one, the uncheck is cancelled;
                // EncounterLayoutUpdate then sees Checked with the name already listed and changes
                // nothing.
                if (e.Index == 0)
                {
                    // prevent deselecting the first item
                    e.NewValue = CheckState.Checked;
                }
                else
                {
                    // For any other item, the first item is checked before the requested uncheck
                    // goes ahead. That re-enters this handler for item 0 and adds its layout to
                    // the combos, so at least one layout stays checked.
                    encounterLayoutsCLB.SelectedIndex = 0;
                    encounterLayoutsCLB.SetItemChecked(0, true);
                }
            }

            // The item text is the layout name, which EncounterLayoutUpdate uses as its lookup
            // key.
            string claimCaption = encounterLayoutsCLB.Items[e.Index].ToString();
            EncounterLayoutUpdate(claimCaption, e);
        }
        #endregion
	}
}
