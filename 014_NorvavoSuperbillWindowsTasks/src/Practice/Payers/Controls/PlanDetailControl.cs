/*
 * Edits one insurance plan row in a form with Save and Cancel buttons and a hidden alert panel.
 * Callers set PlanDataSource and ReviewCodesDataSource in either order. Binding runs once both are
 * present, wiring every field of the PlanDetailGeneral sub-control to the first row of the view
 * through its CurrencyManager. Three things decide whether the fields and Save are enabled: the
 * permission checks in EnforceSecurity, the read-only flag set by SetReadOnly, and the lock on
 * reviewed plans. Save checks the plan name before raising the Save event, Cancel discards pending
 * edits before raising Cancel, and the sub-control's events are re-raised from this control.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Payers.Controls
{
    public class PlanDetailControl : TemplateFormMessagePanelControl
    {
        #region Constants

        private const string Message_Readonly = "Because this payer has been approved for use by all practices, the payer detail information is locked and cannot be changed.";
        #endregion

        #region Class-Scope Declarations

        /// <summary>
        /// Holds the InsuranceCompanyPlanID of the bound row, or -1 until BindPlanData runs.
        /// </summary>
        private int _planID = -1;
        private PlanDetailGeneral _general;
        private SaveButton _saveButton;
        private System.Windows.Forms.Button _cancelButton;

        private DataSet _planDS;
        private DataView _planDV;

        private System.Windows.Forms.CurrencyManager _planCM;

        private object _reviewCodesData;

        /// <summary>
        /// Set only by SetReadOnly and never cleared in this class. It disables editing through
        /// UpdateEditableState, and in EnforceSecurity it forces ReadOnly only for plans that are
        /// not shared.
        /// </summary>
        private bool _setReadOnly;
        private bool _useSharedData;
        /// <summary>
        /// Starts true and becomes false only when BindPlanData finds a reviewed plan while
        /// LockReviewedPlans is on.
        /// </summary>
        private bool _editingEnabled = true;
        private bool _lockReviewedPlans;

        private MessagePanel _messagePanel;

        #endregion

        public DataView PlanDataSource
        {
            get { return _planDV; }
            set 
            {
                _planDV = value;
                if ( _planDV != null )
                {
                    // A DataView is a list source, so BindingContext returns a CurrencyManager for
                    // it; that manager later commits or cancels edits on row 0.
                    _planCM = (CurrencyManager)BindingContext[_planDV] ;
                    BindData();
                }
            }
        }

        public DataSet PlanDataSet
        {
            set { _planDS = value; }
        }

        /// <summary>
        /// locks/unlocks controls for editing. Displays a message if controls are lock.
        /// </summary>
        private bool EditingEnabled
        {
            // Every assignment re-applies the enabled state right away, even when the value does
            // not change.
            set
            {
                this._editingEnabled = value;
                UpdateEditableState();
            }
            get
            {
                return _editingEnabled;
            }
        }

        public CurrencyManager BindingManager
        {
            get { return _planCM; }
        }

        public bool UseSharedData
        {
            get { return this._useSharedData; }
            set { this._useSharedData = value; }
        }

        public bool LockReviewedPlans
        {
            get { return this._lockReviewedPlans; }
            set 
            { 
                // The flag affects locking only at the next BindPlanData; setting it after binding
                // only changes the layout.
                this._lockReviewedPlans = value;
                this._general.SuspendLayout();
                // Don't show review information
                this._general.panel6.Visible = // panelReview 
                    this._general.label10.Visible = // Review Code Label
                        this._general._reviewLabel.Visible = // Review Date Label 
                            this._general.ReviewCombo.Visible =
                                this._general.createdByLabel.Visible =
                                    this._general.CreatedBy.Visible = !value;
                // Hiding the review controls shrinks the top panel from 225 to 151 and moves the
                // notes up from 220 to 149. With panelMain 400 high, a locked layout gives the
                // notes a height of 400 - 149 - 7 = 244.
                this._general.panelTop.Height = value ? 151 : 225;
                this._general.panelNotes.Top = value ? 149 : 220;
                this._general.panelNotes.Height = this._general.panelMain.Height - this._general.panelNotes.Top - 7;
                this._general.ResumeLayout();
            }
        }

        public object ReviewCodesDataSource
        {
            set
            {
                _reviewCodesData = value;
                // Whichever of this setter and PlanDataSource runs second is the one that actually
                // binds, because BindData waits for both.
                BindData();
            }
        }

        public string DisplayErrorMessage
        {
            // Uses the inherited message area, which is separate from the alert panel used for
            // validation errors.
            get { return this.DisplayMessage; }
            set { this.DisplayMessage = value; }
        }

        public string AlertMessage
        {
            get { return _messagePanel.Message; }
            set { _messagePanel.Message = value; }
        }

        public bool DisplayAlertMessage
        {
            get { return _messagePanel.Visible; }
            set { _messagePanel.Visible = value; }
        }

        public PlanDetailControl() : base()
        {
            this.InitGeneral();
            this.AddControl(this._general);

            this._saveButton = new SaveButton();
            this._saveButton.Text = "Save";
            this._saveButton.Click += new EventHandler(Event_Save);
            this.AddButton(this._saveButton);

            this._cancelButton = new System.Windows.Forms.Button();
            this._cancelButton.Text = "Cancel";
            this._cancelButton.Click += new EventHandler(Event_Cancel);
            this.AddButton(this._cancelButton);

            this._messagePanel = new MessagePanel();
            this._messagePanel.Visible = false;
            this._messagePanel.Dock = DockStyle.Top;
            this._messagePanel.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.AddControl(this._messagePanel);
            
        }

        /// <summary>
        /// There are four cases. Shared plans check EditSharedPlans when editing and AddSharedPlans
        /// otherwise, and ignore _setReadOnly. Other plans check EditPlans or AddPlans and also
        /// turn read-only when _setReadOnly is true. For example, editing a non-shared plan with
        /// EditPlans granted and no forced read-only gives ReadOnly false and an enabled Save.
        /// </summary>
        protected override void EnforceSecurity()
        {
            if (_useSharedData)
            {
                if (this.Editing)
                {
                    this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.EditSharedPlans);
                }
                else
                {
                    this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.AddSharedPlans);
                }
            }
            else
            {
                if (this.Editing)
                {
                    this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.EditPlans) || this._setReadOnly;                
                }
                else
                {
                    this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.AddPlans) || this._setReadOnly;
                }
            }
            this._saveButton.Enabled = !this.ReadOnly;
            this._general.InsuranceCompanyButton.Enabled = !this.ReadOnly;

            // ReadOnly is settled before the base call, so the base logic sees the final value.
            base.EnforceSecurity();
        }


        #region Initializers

        private void InitGeneral()
        {
            this._general = new PlanDetailGeneral();
            this._general.Dock = DockStyle.Fill;

            this._general.SelectInsuranceCompany += new EventHandler(General_SelectInsuranceCompany);
            this._general.DeleteInsuranceCompany += new EventHandler(General_DeleteInsuranceCompany);
            this._general.ShowInsuranceCompany += new EventHandler(General_ShowInsuranceCompany);
            this._general.AddressValidated += new EventHandler(General_AddressValidated);
            this._general.InsuranceCompanyTextChanged += new EventHandler(General_InsuranceCompanyTextChanged);
        }

        #endregion

        #region Accessors

        public void SetFocusToPlanName()
        {
            this._general.SetFocusToPlanName();
        }

        public void SetFocusToAddress()
        {
            this._general.SetFocusToAddress();
        }

        /// <summary>
        /// This updates ReadOnly and Save at once. The sub-control is disabled the next time
        /// UpdateEditableState runs, which happens whenever BindPlanData assigns EditingEnabled.
        /// </summary>
        public void SetReadOnly(string displayMessage)
        {
            this.DisplayMessage = displayMessage;
            this._setReadOnly = true;
            this.EnforceSecurity();
        }

        #endregion

        #region Binding

        private void BindData()
        {
            // Both data setters call this method, so a null or missing source just postpones
            // binding.
            if((_planDV == null) || (_reviewCodesData == null)) return;
            // The review codes must be bound first so that ReviewCombo has its ValueMember before
            // its SelectedValue is bound to the plan row below.
            BindReviewCodesData();
            BindPlanData();
        }

        private void BindReviewCodesData()
        {
            _general.ReviewCombo.DisplayMember = "Name";
            _general.ReviewCombo.ValueMember = "Code";
            _general.ReviewCombo.DataSource = _reviewCodesData;
        }

        private void BindPlanData()
        {
            // Only row 0 is used. An empty view makes this indexer throw, and a DBNull ID fails
            // the int cast.
            _planID = (int)_planDV[0]["InsuranceCompanyPlanID"];
            // DBNull.ToString() gives an empty string, so a plan with no review code never counts
            // as reviewed.
            string reviewCode = _planDV[0]["ReviewCode"].ToString();

            // The plan locks only when both conditions hold. With the flag on and code "R" editing
            // turns off, while any other code, or the flag off, turns it back on.
            if ( _lockReviewedPlans && "R" ==  reviewCode )
            {
                EditingEnabled = false;
            }
            else
            {
                EditingEnabled = true;
            }

            AddBinding( _general.NameBox , "Text" , _planDV , "PlanName" );

            AddBinding( _general.AddressControl , "AddressStreetLine1" , _planDV , "AddressLine1" );
            AddBinding( _general.AddressControl , "AddressStreetLine2" , _planDV , "AddressLine2" );
            AddBinding( _general.AddressControl , "AddressCity" , _planDV , "City" );
            AddBinding( _general.AddressControl , "AddressState" , _planDV , "State" );
            System.Windows.Forms.Binding zipCodeBinding = AddBinding(_general.AddressControl, "AddressZipCode", _planDV, "ZipCode");
            // Format changes the stored value for display and Parse converts the typed text back
            // before it is written to the row.
            zipCodeBinding.Format += new System.Windows.Forms.ConvertEventHandler(ConversionUtil.FormatZipCode);
            zipCodeBinding.Parse += new System.Windows.Forms.ConvertEventHandler(ConversionUtil.ParseZipCode);
            AddBinding( _general.AddressControl , "AddressCountry" , _planDV , "Country" );

            AddBinding(_general.ContactName, "Prefix", _planDV, "ContactPrefix");
            AddBinding(_general.ContactName, "FirstName", _planDV, "ContactFirstName");
            AddBinding(_general.ContactName, "MiddleName", _planDV, "ContactMiddleName");
            AddBinding(_general.ContactName, "LastName", _planDV, "ContactLastName");
            AddBinding(_general.ContactName, "Suffix", _planDV, "ContactSuffix");

            System.Windows.Forms.Binding phoneBinding = AddBinding(_general.ContactPhone, "Text", _planDV, "Phone");
            phoneBinding.Format += new System.Windows.Forms.ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            phoneBinding.Parse += new System.Windows.Forms.ConvertEventHandler(ConversionUtil.ParsePhoneNumber);

            AddBinding( _general.ContactPhoneExt , "Text" , _planDV , "PhoneExt" );

            System.Windows.Forms.Binding faxBinding = AddBinding(_general.ContactFax, "Text", _planDV, "Fax");
            faxBinding.Format += new System.Windows.Forms.ConvertEventHandler(ConversionUtil.FormatPhoneNumber);
            faxBinding.Parse += new System.Windows.Forms.ConvertEventHandler(ConversionUtil.ParsePhoneNumber);

            AddBinding( _general.ContactFaxExt , "Text" , _planDV , "FaxExt" );

            AddBinding( _general.NotesBox , "Text" , _planDV , "Notes" );

            AddBinding( _general.InsuranceCompanyLinkEdit , "Text" , _planDV , "InsuranceCompanyName" );

            AddBinding( _general.ReviewCombo , "SelectedValue" , _planDV , "ReviewCode" );

            AddBinding( _general.CreatedBy , "Text" , _planDV , "CreatorPractice" );
        }

        public void SavePlanDetail()
        {
            // This writes pending control values into the current DataRowView; nothing in this
            // class sends them to storage.
            _planCM.EndCurrentEdit();
        }

        /// <summary>
        /// Determine if the practice has acess to change the scope of the plan
        /// </summary>
        public void ToggleScope(bool canChangeScope)
        {
            // This only enables or disables the combo itself. While _general is disabled by
            // UpdateEditableState, the combo stays unusable whatever is passed here.
            _general.ReviewCombo.Enabled = canChangeScope;
        }

        #endregion

        #region Events

        private event EventHandler _save;
        public event EventHandler Save
        {
            add { _save += value; }
            remove { _save -= value; }
        }
        private void Event_Save(object sender, EventArgs args)
        {
            ArrayList errorMessages;

            // The validator returns true when it found errors. In that case the alert panel shows
            // them and the Save event is not raised.
            if (ValidatePatientData(out errorMessages))
            {
                AlertMessage = SpecialCharactersHelper.ToErrorMessage(errorMessages); 
                DisplayAlertMessage = true;
                return;
            }
                
            if (_save != null)
            {
                _save(this, EventArgs.Empty);
            }
        }

        private event EventHandler _cancel;
        public event EventHandler Cancel
        {
            add { _cancel += value; }
            remove { _cancel -= value; }
        }
        private void Event_Cancel(object sender, EventArgs args)
        {
            // Pending edits on the bound row are rolled back before Cancel listeners run, so they
            // see the original values.
            _planCM.CancelCurrentEdit();

            if (_cancel != null)
            {
                _cancel(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Data Validation

        /// <summary>
        /// Validates that the Patient object conforms to business rules.
        /// </summary>
        /// <param name="errorMessages"></param>
        /// <returns></returns>
        private bool ValidatePatientData(out ArrayList errorMessages)
        {
            // Only PlanName is checked. The non-breaking space keeps "Plan's Name" from wrapping
            // across lines in the message.
            bool errorFlag = false;
            errorMessages = new ArrayList();
            
            string patientFirstName = _planDV[0]["PlanName"].ToString();
            if (SpecialCharactersHelper.HasInvalidCharacters(patientFirstName))
            {
                errorMessages.Add(SpecialCharactersHelper.ToErrorMessage("Plan's\u00A0Name",true));
                errorFlag = true;
            }
            return errorFlag;
        }

        #endregion

        #region Class-Scope Methods

        /// <summary>
        /// This is added so we can get the None item displayed on code list that
        /// doesn't allow null in the key field, we can always add the/ <none> item
        /// if he choose it we can save it as DBNull if allowed or an empty string if not allowed
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private DataView GetDataViewWithNullValueItem(DataTable source)
        {
            DataTable dt = source.Copy();
            // TypeID has to allow nulls so the "None" row can hold DBNull.
            dt.Columns["TypeID"].AllowDBNull = true;

            dt.Columns.Add("ORDER", typeof(int));
            dt.Columns["ORDER"].DefaultValue = 0;

            //Create Empty Item
            DataRow appNew;
            appNew = dt.NewRow();
            appNew["TypeName"] = "None";
            appNew["TypeID"] = System.DBNull.Value;
            // The None row gets ORDER 1 and the view sorts ORDER descending, so it sorts above
            // every copied row.
            appNew["ORDER"] = 1;

            dt.Rows.Add(appNew);
            DataView dv = new DataView(dt);

            dv.Sort = "ORDER DESC";
            return dv;
        }

        #endregion

        private void UpdateEditableState()
        {
            // The review-lock message is shown only when SetReadOnly has not already supplied its
            // own message.
            if (!EditingEnabled && !_setReadOnly)
            {
                DisplayMessage = Message_Readonly;
            }
            _general.Enabled = EditingEnabled && !_setReadOnly;
            // Save needs all three conditions: the review lock is off, the read-only flag is not
            // set, and the permission check passed.
            this._saveButton.Enabled = EditingEnabled && !_setReadOnly && !ReadOnly;
        }

        #region Child control event handlers

        private event EventHandler _selectInsuranceCompany;
        public event EventHandler SelectInsuranceCompany
        {
            add { _selectInsuranceCompany += value; }
            remove { _selectInsuranceCompany -= value; }
        }
        private void General_SelectInsuranceCompany(object sender, EventArgs e)
        {
            if (_selectInsuranceCompany != null)
            {
                // Child events are re-raised with this control as sender and null event args, so
                // handlers must not read e.
                _selectInsuranceCompany(this, null);
            }
        }

        private event EventHandler _deleteInsuranceCompany;
        public event EventHandler DeleteInsuranceCompany
        {
            add { _deleteInsuranceCompany += value; }
            remove { _deleteInsuranceCompany -= value; }
        }
        private void General_DeleteInsuranceCompany(object sender, EventArgs e)
        {
            if (_deleteInsuranceCompany != null)
            {
                _deleteInsuranceCompany(this, null);
            }
        }

        private event EventHandler _showInsuranceCompany;
        public event EventHandler ShowInsuranceCompany
        {
            add { _showInsuranceCompany += value; }
            remove { _showInsuranceCompany -= value; }
        }
        private void General_ShowInsuranceCompany(object sender, EventArgs e)
        {
            if (_showInsuranceCompany != null)
            {
                _showInsuranceCompany(this, null);
            }
        }

        private event EventHandler _insuranceCompanyTextChanged;
        public event EventHandler InsuranceCompanyTextChanged
        {
            add { _insuranceCompanyTextChanged += value; }
            remove { _insuranceCompanyTextChanged -= value; }
        }
        private void General_InsuranceCompanyTextChanged(object sender, EventArgs e)
        {
            if (_insuranceCompanyTextChanged != null)
            {
                _insuranceCompanyTextChanged(this, null);
            }
        }

        private event EventHandler _addressValidated;
        public event EventHandler AddressValidated
        {
            add { _addressValidated += value; }
            remove { _addressValidated -= value; }
        }
        private void General_AddressValidated(object sender, EventArgs e)
        {
            if (_addressValidated != null)
            {
                _addressValidated(this, null);
            }
        }

        #endregion

    }
}
