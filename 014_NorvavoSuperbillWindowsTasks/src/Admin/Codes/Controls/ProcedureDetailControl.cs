/*
 * A WinForms panel for editing one procedure code. It binds the fields of a hosted detail control
 * to row 0 of a procedure DataView, and fills lookup lists for type of service and revenue codes,
 * plus units of measure when the NDC phase 1 feature flag is on. Each data source setter stores
 * its value and calls BindData. BindData binds nothing until every source it needs is set, so the
 * setters can run in any order. EnforceSecurity sets ReadOnly and the Save button from permissions
 * that depend on shared versus local data and on Editing. Save and Cancel clicks are forwarded as
 * events, and SaveProcedureDetail commits the pending edit and the revenue code choice to the row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls
{
   public  class ProcedureDetailControl : TemplateFormMessagePanelControl
	  {
		   /// <summary>
		   /// The procedure being edited; every read and write in this control goes through row 0
		   /// only.
		   /// </summary>
		   private DataView _procedureDV;
		   /// <summary>
		   /// Taken from this control's BindingContext for the procedure view; SaveProcedureDetail
		   /// calls EndCurrentEdit on it to push control values into the row.
		   /// </summary>
		   private CurrencyManager _procedureCM;
		   private DataTable _unitOfMeasureDt;
		   /// <summary>
		   /// True for company-shared codes: selects the shared-code permissions in EnforceSecurity
		   /// and turns off local overrides.
		   /// </summary>
		   private bool _useSharedData;
         private DataView _tosDV;
		   private DataTable _revenueCodeDT;
		   /// <summary>
		   /// Set by SetReadOnly; EnforceSecurity honours it only for local (non-shared) data.
		   /// </summary>
		   private bool _setReadOnly;
		   private ProcedureDetailGeneral _general = new ProcedureDetailGeneral();
         private SaveButton _saveButton = new SaveButton();
         private Button _cancelButton = new Button();

         /// <summary>
         /// Read from customer settings in the constructor; decides whether the unit of measure and
         /// unit count controls exist, get bound, and are required by BindData.
         /// </summary>
         public bool IsDarkFeatureNdcPhase1Enabled { get; set; }
	
		 public bool UseSharedData
		 {
			 get { return _useSharedData; }
			 set { _useSharedData = value; }
		 }

		 /// <summary>
		 /// Clears the existing binding before adding it again, so the category text shows the
		 /// row's current name after it changes outside the binding. The box is read-only, so the
		 /// category changes only through the select button or the delete event.
		 /// </summary>
		 public void RebindProcedureCodeCategory()
		 {
            _general.ProcedureCategory.DataBindings.Clear();
            this.AddBinding(_general.ProcedureCategory, "Text", this._procedureDV, "ProcedureCodeCategoryName");
            _general.ProcedureCategory.ReadOnly = true;
            _general.ProcedureCategory.Enabled = true;
		 }
	
		  public DataView ProcedureDataSource
          {
              set { _procedureDV = value;
              if (_procedureDV != null)
              {
                  _procedureCM = (CurrencyManager)this.BindingContext[_procedureDV];
                  BindData();
              }
              }
          }

          public DataView TypeOfServiceDataSource
          {
              set
              {
                  _tosDV = value;
                  if (_tosDV != null)
                  {
                      // Adds a computed display column to the underlying table, so Code "01" with
                      // Description "Surgery" shows as "01 - Surgery".
                      _tosDV.Table.Columns.Add(new DataColumn("DescAndCode", typeof(string), "CODE + ' - ' + DESCRIPTION"));
                      BindData();
                  }
              }
          }

          public DataTable RevenueCodeDataTable
          {
              set
              {
                  _revenueCodeDT = value;
                  if (_revenueCodeDT != null)
                  {
                      BindData();
                  }
              }
          }

          public DataTable UnitOfMeasureDataTable
          {
              set
              {
                  _unitOfMeasureDt = value;
                  if (_unitOfMeasureDt != null)
                  {
                    BindData();
                  }
              }
          }

          /// <summary>
          /// While editing an existing procedure the procedure code box is read-only; a new
          /// procedure leaves it editable.
          /// </summary>
          public override bool Editing
          {
              get { return base.Editing; }
              set
              {
                  base.Editing = value;
                  _general.ProcedureCodeText.ReadOnly = this.Editing;
              }
          }

          public event EventHandler ProcedureCategorySelect;

          /// <summary>
          /// Local override fields are unlocked only when editing a procedure that is not shared.
          /// </summary>
          public bool AllowOverrideOfLocalData
          {
              get { return (!_useSharedData && Editing); }
          }

          public bool DefaultRevenueCodeVisible
          {
              get { return _general.DefaultRevenueCodeAutoCompleteCB.Visible; }
              set
              {
                  // Compares against the label rather than the combo box; both are set together on
                  // the next line, so they stay in step.
                  if (_general.DefaultRevenueCodeLabel.Visible == value)
                  {
                      return; // avoid running the logic below when the value didn't change.
                  }

                  _general.DefaultRevenueCodeAutoCompleteCB.Visible = _general.DefaultRevenueCodeLabel.Visible = value;

                  // The controls laid out below the revenue code row; the unit controls are
                  // included only with the flag on, because otherwise the constructor removed
                  // them.
                  Control[] controls;
                  if (IsDarkFeatureNdcPhase1Enabled)
                  {
                       controls = new Control[]
                      {
                          _general.CustomPCCheckBox,
                          _general.ProcedureIsUsedCheckBox,
                          _general.DrugInformationLabel,
                          _general.DrugInformationSeparatorLabel,
                          _general.DrugNameLabel,
                          _general.DrugNameText,
                          _general.NDCNumberLabel,
                          _general.NDCNumberText,
                          _general.UnitCountText,
                          _general.UnitCountLabel,
                          _general.UnitOfMeasureComboBox,
                          _general.UnitOfMeasureLabel,
                      };
                  }
                  else
                  {
                       controls = new Control[]
                      {
                          _general.CustomPCCheckBox,
                          _general.ProcedureIsUsedCheckBox,
                          _general.DrugInformationLabel,
                          _general.DrugInformationSeparatorLabel,
                          _general.DrugNameLabel,
                          _general.DrugNameText,
                          _general.NDCNumberLabel,
                          _general.NDCNumberText                        
                      };
                  }

                  // Showing the revenue code row moves these controls down 30 pixels and hiding it
                  // moves them up 30, so toggles cancel out. The early return above stops the same
                  // state from shifting them twice.
                  int moveOffset = -30;
                  if (value)
                  {
                      moveOffset = -moveOffset;
                  }

                  foreach (Control control in controls)
                  {
                      control.Location = new System.Drawing.Point(control.Location.X, control.Location.Y + moveOffset);
                  }
              }
          }
        
          /// <summary>
          /// Docks the detail control to fill the panel and wires the buttons and category events.
          /// With the flag off it removes the unit of measure and unit count controls. With the
          /// flag on, leaving the NDC box moves focus to Save.
          /// </summary>
          public ProcedureDetailControl(  ) : base()
          {
            
             _general.Dock = DockStyle.Fill;

             this.AddControl(_general);

             _saveButton.Text = "Save";
             _saveButton.Click += new EventHandler(Event_Save);

             _cancelButton.Text = "Cancel";
             _cancelButton.Click += new EventHandler(Event_Cancel);
             // Leaving Cancel sends focus back to the procedure code box, so tabbing wraps around
             // within the panel.
             _cancelButton.Leave +=new EventHandler(Event_CancelButton_Leave);

             this.AddButton(_saveButton);
             this.AddButton(_cancelButton);

             this.Load += new EventHandler(ProcedureDetailControl_Load);
             _general._selectProcedureCategory.Click += new EventHandler(SelectProcedureCategory_Click);
             _general.ProcedureCategory.DeleteEvent += new EventHandler(ProcedureCategory_DeleteEvent);

             IsDarkFeatureNdcPhase1Enabled = CustomerSettingsController.IsFeatureEnabled("dark-feature.ndc-phase-1");
             if (!IsDarkFeatureNdcPhase1Enabled)
             {
                 this._general.Controls.Remove(this._general.UnitOfMeasureLabel);
                 this._general.Controls.Remove(this._general.UnitOfMeasureComboBox);
                 this._general.Controls.Remove(this._general.UnitCountLabel);
                 this._general.Controls.Remove(this._general.UnitCountText);
             }
             else
             {
                 this._general.NDCNumberText.Leave +=NDCNumberText_Leave;
             }
          }
		  /// <summary>
		  /// Clears both the category ID and the name on row 0, then rebinds so the read-only box
		  /// shows the empty name.
		  /// </summary>
		  private void ProcedureCategory_DeleteEvent(object sender, EventArgs e)
		  {
			  _procedureDV[0]["ProcedureCodeCategoryID"] = DBNull.Value;
              _procedureDV[0]["ProcedureCodeCategoryName"] = DBNull.Value;
			  this.RebindProcedureCodeCategory();
		  }
		    
		   /// <summary>
		   /// Passes the select button, not this control, as the sender to ProcedureCategorySelect
		   /// subscribers.
		   /// </summary>
		   private void SelectProcedureCategory_Click(object sender, EventArgs e)
		   {
			   if (ProcedureCategorySelect != null)
			   {
				   ProcedureCategorySelect(_general._selectProcedureCategory, EventArgs.Empty);
			   }
		   }
		   private void Event_CancelButton_Leave(object sender, EventArgs e)
		   {
			   _general.ProcedureCodeText.Focus();
		   }
          private void NDCNumberText_Leave(object sender, EventArgs e)
          {
              _saveButton.Focus();
          }

          /// <summary>
          /// Shows the message and forces read-only, then reapplies security right away so the
          /// change takes effect.
          /// </summary>
          public void SetReadOnly(string displayMessage)
		   {
			   this.DisplayMessage =  displayMessage;
			   _setReadOnly = true;
			   this.EnforceSecurity();
		   }
		   /// <summary>
		   /// Shared data checks the modify permission when editing and the add permission
		   /// otherwise, and Save is enabled only when not read-only. For local data _setReadOnly
		   /// also forces read-only. When editing, Save follows the modify permission alone, so it
		   /// can stay enabled while ReadOnly is true. base.EnforceSecurity runs last, after
		   /// ReadOnly has been set.
		   /// </summary>
		   protected  override  void EnforceSecurity()
		   {

			   if (_useSharedData)
			   {
				   if (Editing)
				   {
	  					 ReadOnly = !SystemSettingsController.HasPermission(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.ModifyCompanySharedCodesPT);
				   }
				   else
				   {
					   ReadOnly = !SystemSettingsController.HasPermission(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.AddCompanySharedCodesPT);
				   }

                   _saveButton.Enabled = !ReadOnly;
			   }
			   else
			   {
				   if (Editing)
				   {
	  					 ReadOnly = !SystemSettingsController.HasPermission(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.ModifyLocalPracticeCodesPT) ||  this._setReadOnly;
                         _saveButton.Enabled = SystemSettingsController.HasPermission(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.ModifyLocalPracticeCodesPT);
				   }
				   else
				   {
					   ReadOnly = !SystemSettingsController.HasPermission(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.AddLocalPracticeCodesPT)|| this._setReadOnly ;
                       _saveButton.Enabled = !ReadOnly;
				   }


			   }
		   
				base.EnforceSecurity();


		   }
		  
		  /// <summary>
		  /// For example, with the flag on and the procedure, type of service and revenue sources
		  /// set but units of measure still null, allowBind is false. Nothing binds until
		  /// UnitOfMeasureDataTable is assigned.
		  /// </summary>
		  private void BindData()
          {
              bool allowBind = true;
              if (IsDarkFeatureNdcPhase1Enabled)
              {
                  allowBind = (this._unitOfMeasureDt != null);
              }

              if ((null != _procedureDV) && (null != this._tosDV) && (null != this._revenueCodeDT) && allowBind)
              {
                 // The lookup lists get their data sources before the procedure bindings, so the
                 // combo boxes already hold their value lists when SelectedValue is bound.
                 BindTOSData();
                 BindDefaultRevenueCodeData();
                 BindProcedureData(); 
                 if (IsDarkFeatureNdcPhase1Enabled) { 
                 BindUnitOfMeasure();
                 }
                 // Unlocks the fields a practice may override on a local code it is editing.
                 if (AllowOverrideOfLocalData)
                  {
                       _general.ProcedureCodeCPTTextBox.ReadOnly = false;
                      _general.CustomPCCheckBox.Enabled = true;
                      _general.LocalNameText.ReadOnly = false;
                      _general.DefaultUnitText.ReadOnly = false;
                      _general.DrugNameText.ReadOnly = false;
                      _general.NDCNumberText.ReadOnly = false;
                      _general.ProcedureIsUsedCheckBox.Enabled = true;
                      if (IsDarkFeatureNdcPhase1Enabled) { 
                      _general.UnitCountText.ReadOnly = false;
                      _general.UnitOfMeasureComboBox.Enabled = true;
                       string selectedUnitOfMeasure = string.Empty;
                       // Preselects the procedure's stored unit, or row 0's code when none is stored.
                       // BindUnitOfMeasure has already cleared that row's name, so row 0 acts as the blank entry.
                       if (DBNull.Value != _procedureDV[0]["CodeNdcUnitOfMeasure"])
                       {
                           selectedUnitOfMeasure = _procedureDV[0]["CodeNdcUnitOfMeasure"].ToString();
                       }
                       else if (DBNull.Value != _unitOfMeasureDt.Rows[0]["Code"])
                       {
                           selectedUnitOfMeasure = _unitOfMeasureDt.Rows[0]["Code"].ToString();
                       }
                       _general.UnitOfMeasureComboBox.SelectedValue = selectedUnitOfMeasure;
                      }
                  }

                    // The revenue code combo box is not data-bound; it is set by hand here. -1
                    // stands for "none" when the row holds DBNull, and SaveProcedureDetail turns
                    // -1 back into DBNull.
                    int id = -1;
                    if (DBNull.Value != _procedureDV[0].Row["DefaultRevenueCodeID"])
                    {
                    id = (int)_procedureDV[0].Row["DefaultRevenueCodeID"];
                     }
                    _general.DefaultRevenueCodeAutoCompleteCB.SelectedValue = id;


              }
          }

          private void BindProcedureData()
          {
              this.AddBinding(_general.ProcedureCodeText, "Text", _procedureDV, "ProcedureCode");
              this.AddBinding(_general.ProcedureCodeCPTTextBox, "Text", _procedureDV, "BillableCode");
              // Length limits applied to the bound text boxes; the NDC ones are set only when the
              // flag is on.
              _general.ProcedureCodeCPTTextBox.MaxLength = 5;
              this.AddBinding(_general.CustomPCCheckBox, "Checked", _procedureDV, "CustomCode");
              this.AddBinding(_general.OfficialNameText, "Text", this._procedureDV, "ProcedureName");
              this.AddBinding(_general.LocalNameText, "Text", this._procedureDV, "Description");
              this.AddBinding(_general.TOSCodeList, "SelectedValue", this._procedureDV, "TypeOfServiceCode");
              _general.TOSCodeList.Enabled = true;
              this.AddBinding(_general.DefaultUnitText, "Text", this._procedureDV, "DefaultUnits");
              this.AddBinding(_general.ProcedureIsUsedCheckBox, "Checked", _procedureDV, "Active");
              this.AddBinding(_general.DrugNameText, "Text", _procedureDV, "DrugName");
              this.AddBinding(_general.NDCNumberText, "Text", _procedureDV, "NDC");
              this.AddBinding(_general.ProcedureCategory, "Text", this._procedureDV, "ProcedureCodeCategoryName");
              _general.ProcedureCategory.Enabled = true;
              if(IsDarkFeatureNdcPhase1Enabled)
              {
                  this.AddBinding(_general.UnitOfMeasureComboBox, "SelectedValue", _procedureDV, "CodeNdcUnitOfMeasure");
                  // Unit count gets a parse handler so a blank entry can be stored as DBNull.
                  this.AddBinding(_general.UnitCountText, "Text", _procedureDV, "NdcUnitCount", null, new ConvertEventHandler(UnitCountParseHandler));
                  _general.UnitCountText.MaxLength = 12;
                  _general.NDCNumberText.MaxLength = 11;
              }

              _general.DefaultUnitText.MaxLength = 20;
              _general.ProcedureCategory.Enabled = true;
          }

          /// <summary>
          /// When the typed text is blank or whitespace, it writes DBNull straight into row 0 and
          /// leaves e.Value as it is.
          /// </summary>
          private void UnitCountParseHandler(object sender, ConvertEventArgs e)
          {
              if (string.IsNullOrWhiteSpace(e.Value.ToString()))
              {
                  _procedureDV[0]["NdcUnitCount"] = DBNull.Value;
              }
          }

          private void BindTOSData()
          {
              // Values come from the Code column and the text from the DescAndCode column added by
              // TypeOfServiceDataSource.
              _general.TOSCodeList.DataSource = _tosDV;
              _general.TOSCodeList.DisplayMember = "DescAndCode";
              _general.TOSCodeList.ValueMember = "Code";
          }

          private void BindDefaultRevenueCodeData()
          {
              string FullName = "FullName";
              // Adds a display column so each revenue code shows as its Code followed by " - " and
              // its StandardAbbrevation; the combo box value is RevenueCodeId.
              DataHelper.AddExpressionColumn(_revenueCodeDT, FullName, typeof(string), "Code + ' - ' + StandardAbbrevation");
              _general.DefaultRevenueCodeAutoCompleteCB.DataSource = _revenueCodeDT;
              _general.DefaultRevenueCodeAutoCompleteCB.DisplayMember = FullName;
              _general.DefaultRevenueCodeAutoCompleteCB.ValueMember = "RevenueCodeId";
          }

          /// <summary>
          /// Allows nulls in Name and clears row 0's name, which makes that row act as the blank
          /// choice. It then adds a "Code - Name" display column and binds the combo box by Code.
          /// </summary>
          private void BindUnitOfMeasure()
          {
              this._unitOfMeasureDt.Columns["Name"].AllowDBNull = true;
              this._unitOfMeasureDt.Rows[0]["Name"] = DBNull.Value;
              DataHelper.AddExpressionColumn(this._unitOfMeasureDt, "FullName", typeof(string), "Code + ' - ' + Name");
              this._general.UnitOfMeasureComboBox.DataSource = this._unitOfMeasureDt;
              this._general.UnitOfMeasureComboBox.DisplayMember = "FullName";
              this._general.UnitOfMeasureComboBox.ValueMember = "Code";
          }

          /// <summary>
          /// EndCurrentEdit first commits the bound fields to the row. The revenue code is then
          /// copied by hand: a selection of -1 stores DBNull, and any other value, such as 7, is
          /// stored as is. The int cast expects SelectedValue to hold an int.
          /// </summary>
          public void SaveProcedureDetail()
          {
              _procedureCM.EndCurrentEdit();
              object nullOrId = DBNull.Value;
              if (((int)_general.DefaultRevenueCodeAutoCompleteCB.SelectedValue != -1))
              {
                  nullOrId = _general.DefaultRevenueCodeAutoCompleteCB.SelectedValue;
              }
              _procedureDV[0].Row["DefaultRevenueCodeID"] = nullOrId;
          }



          /** Events and Event Handlers 
          ============================= **/
		      private void  Event_Save(object sender, EventArgs args)
		      {
			      // Raised with this control as the sender rather than the Save button.
			      if ( Save!=null)
			      {
				     Save(this, EventArgs.Empty);
			      }
		      }
          public event EventHandler Save;
		      /// <summary>
		      /// Raised with this control as the sender rather than the Cancel button.
		      /// </summary>
		      private void  Event_Cancel(object sender, EventArgs args)
		      {
			      if ( Cancel!=null)
			      {
				     Cancel(this, EventArgs.Empty);
			      }
		      }
          public event EventHandler Cancel;

          /// <summary>
          /// A new procedure starts in the procedure code box. When editing, that box is read-only,
          /// so focus goes to the CPT box instead.
          /// </summary>
          private void ProcedureDetailControl_Load(object sender, EventArgs e)
          {
              if (!Editing)
              {
                  this._general.ProcedureCodeText.Focus();
              }
              else
              {
                  this._general.ProcedureCodeCPTTextBox.Focus();
              }
          }
	  }
}
