/*
 * Edits a single user role (name, description and dashboard type) inside a message-panel form
 * template that carries Save and Cancel buttons. The caller assigns DashboardTypesDataSource to
 * fill the dashboard list and UserRoleDataSource to bind the three fields. Assigning
 * UserRoleDataSource also fetches the CurrencyManager that Save and Cancel use to commit or
 * discard the pending edit before raising their events. Whether the fields can be edited is
 * decided by EnforceSecurity, which combines role permissions with the flag that SetReadOnly
 * raises.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;


namespace Norvavo.Superbill.Windows.Tasks.Admin.Security.Controls
{
    public class UserRoleDetailControl : TemplateFormMessagePanelControl
    {
        #region Data Members

        /// <summary>
        /// Role rows being edited; the field bindings and _userRoleCM both follow this view's
        /// current position.
        /// </summary>
        private DataView _userRoleDV;
        /// <summary>
        /// Assigned only in the UserRoleDataSource setter, so that property must be set before
        /// Save, Cancel or SaveProcedureDetail run, or they dereference null.
        /// </summary>
        private CurrencyManager _userRoleCM;
        
        private bool _useSharedData;
        /// <summary>
        /// Raised by SetReadOnly and cleared by no code here, so once set it keeps ReadOnly on
        /// whatever the permissions.
        /// </summary>
        private bool _setReadOnly;

        private IContainer components;

        #endregion
        
        #region Properties
        
        public DataView UserRoleDataSource
        {
            set
            {
                _userRoleDV = value;
                
                // A null value only clears the field; the old manager and any bindings already
                // added stay in place.
                if (_userRoleDV != null)
                {
                    // Fetched from this control's BindingContext, which the child fields inherit,
                    // so EndCurrentEdit and CancelCurrentEdit act on the edits made through those
                    // fields.
                    _userRoleCM = (CurrencyManager)this.BindingContext[_userRoleDV];
                    
                    BindData();
                }
            }
        }

        private DataView _dashboardTypesDV;
        public DataView DashboardTypesDataSource
        {
            set
            {
                _dashboardTypesDV = value;

                if (_dashboardTypesDV != null)
                {
                    BindDashboardTypesData();
                }
            }
        }

        private void BindDashboardTypesData()
        {
            _general.DashboardTypeList.DisplayMember = "DashboardTypeName";
            _general.DashboardTypeList.ValueMember = "DashboardTypeID";
            _general.DashboardTypeList.DataSource = _dashboardTypesDV;
            // Set after DataSource because assigning a data source selects its first row; with -1
            // no dashboard is preselected until a bound DashboardTypeID picks one.
            _general.DashboardTypeList.SelectedIndex = -1;
        }

        public override bool Editing
        {
            get
            {
                return base.Editing;
            }
            set
            {
                base.Editing = value;
            }
        }

        public bool AllowOverrideOfLocalData
        {
            get
            {
                return !_useSharedData && Editing;
            }
        }
        
        #endregion
        
        #region Controls
        
        private UserRoleDetailGeneral _general = new UserRoleDetailGeneral();
        private Norvavo.Superbill.Windows.UI.Controls.SaveButton _saveButton = new Norvavo.Superbill.Windows.UI.Controls.SaveButton();
        private Button _cancelButton = new Button();
        
        #endregion
        
        #region Events

        private EventHandler _saveEvent;
        public event EventHandler Save { add { _saveEvent = (EventHandler)Delegate.Combine(_saveEvent, value); } remove { _saveEvent = (EventHandler)Delegate.Remove(_saveEvent, value); } }
        
        private EventHandler _cancelEvent;
        public event EventHandler Cancel { add { _cancelEvent = (EventHandler)Delegate.Combine(_cancelEvent, value); } remove { _cancelEvent = (EventHandler)Delegate.Remove(_cancelEvent, value); } }
        
        #endregion
        
        #region Constructor / Dispose

        public UserRoleDetailControl() 
        {
            _general.Dock = DockStyle.Fill;
            this.AddControl(_general);
            
            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(this.Event_Save);
            
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(this.Event_Cancel);
            
            this.AddButton(_saveButton);
            this.AddButton(_cancelButton);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Shows the message, then reruns EnforceSecurity so ReadOnly turns on at once, even for a
        /// user who holds the edit permission.
        /// </summary>
        public void SetReadOnly(string displayMessage)
        {
            this.DisplayMessage = displayMessage;

            _setReadOnly = true;

            this.EnforceSecurity();
        }
        
        protected override void EnforceSecurity()
        {
            // Editing picks the permission: AdminEditRole while editing, AdminViewRoles otherwise.
            // Save follows AdminEditRole alone in both modes, not _setReadOnly.
            if (this.Editing)
            {
                this.ReadOnly = (!SystemSettingsController.HasPermission(SecurityPermission.AdminEditRole)) || _setReadOnly;
                _saveButton.Enabled = SystemSettingsController.HasPermission(SecurityPermission.AdminEditRole);
            }
            else
            {
                this.ReadOnly = (!SystemSettingsController.HasPermission(SecurityPermission.AdminViewRoles)) || _setReadOnly;
                _saveButton.Enabled = SystemSettingsController.HasPermission(SecurityPermission.AdminEditRole);
            }
            
            base.EnforceSecurity();
        }
        
        private void BindData()
        {
            if (_userRoleDV != null)
            {
                BindUserRoleData();
            }
        }
        
        /// <summary>
        /// Binds the name and description text and the dashboard choice to the current row of
        /// _userRoleDV through the template's AddBinding.
        /// </summary>
        private void BindUserRoleData()
        {
            // Role
            this.AddBinding(_general.UserRoleName, "Text", _userRoleDV, "UserRoleName");
            this.AddBinding(_general.Description, "Text", _userRoleDV, "Description");
            // SelectedValue resolves through the ValueMember DashboardTypeID set in
            // BindDashboardTypesData, so the list shows the role's dashboard only once it has its
            // data source.
            this.AddBinding(_general.DashboardTypeList, "SelectedValue", _userRoleDV, "DashboardTypeID");
        }
        
        /// <summary>
        /// Pushes the field values into the current row of the view without raising Save.
        /// </summary>
        public void SaveProcedureDetail()
        {
            _userRoleCM.EndCurrentEdit();
        }
        
        #endregion
        
        #region Event Handlers

        private void Event_Save(object sender, EventArgs args)
        {
            // Ending the edit first writes the field values into the row, so Save handlers read
            // the edited data.
            _userRoleCM.EndCurrentEdit();
            
            if (_saveEvent != null) _saveEvent(this, EventArgs.Empty);
        }
        
        private void Event_Cancel(object sender, EventArgs args)
        {
            // Reverts the current row to its values from before the edit began, then notifies
            // Cancel handlers.
            _userRoleCM.CancelCurrentEdit();
            
            if (_cancelEvent != null) _cancelEvent(this, EventArgs.Empty);
        }
        
        #endregion

    }
    
}
