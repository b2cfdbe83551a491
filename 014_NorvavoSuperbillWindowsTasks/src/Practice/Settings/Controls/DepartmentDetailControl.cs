/*
 * Edits one department's name and description by binding two text fields of a general panel to the
 * current row of a supplied DataView, with Save and Cancel buttons below. Data must be set before
 * Save can be committed or Cancel pressed, because both go through the CurrencyManager it creates.
 * The Save click only raises Save, and the host then calls SaveDepartmentDetail to push the
 * pending field values into the row. Cancel discards those values before raising Cancel.
 * EnforceSecurity picks the permission by whether the form is editing or creating.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.UI.Controls.Forms;
using Norvavo.Windows.Tasks;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class DepartmentDetailControl : TemplateFormMessagePanelControl
    {
        private DepartmentDetailGeneral _general;
        private SaveButton _saveButton;
        private Button _cancelButton;
        
        private DataView _departmentDV;
        /// <summary>
        /// Position manager for _departmentDV, taken from this control's BindingContext; it tracks
        /// the current row and holds the pending edit that EndCurrentEdit and CancelCurrentEdit act
        /// on.
        /// </summary>
        private CurrencyManager _departmentCM;
        
        #region Conrstructors
        public DepartmentDetailControl()
        {
            _general = new DepartmentDetailGeneral();
            _general.Dock = DockStyle.Fill;
            AddControl(_general);

            _saveButton = new SaveButton();
            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(Event_Save);
            AddButton(_saveButton);

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(Event_Cancel);
            AddButton(_cancelButton);
        }
        #endregion

        #region Protected Methods
        protected override void EnforceSecurity()
        {
            // An existing department needs ADD_EDIT_DEPT and a new one needs CREATE_DEPT; without
            // it the form becomes read-only and Save is disabled before the base class applies its
            // own handling.
            if (Editing)
            {
                ReadOnly = (!SystemSettingsController.HasPermission(SecurityPermission.ADD_EDIT_DEPT));
            }
            else
            {
                ReadOnly = (!SystemSettingsController.HasPermission(SecurityPermission.CREATE_DEPT));
            }
            _saveButton.Enabled = !ReadOnly;
            base.EnforceSecurity();
        }

        #endregion
        #region Properties
        public DataView Data
        {
            set
            {
                _departmentDV = value;
                // A null view is stored, but the previous currency manager and bindings stay in
                // place.
                if (_departmentDV != null)
                {
                    _departmentCM = (CurrencyManager)BindingContext[_departmentDV];
                    BindData();
                }
            }
        }
        #endregion

        #region Binding
        private void BindData()
        {
            if (_departmentDV != null)
            {
                AddBinding(_general.DepartmentName, "Text", _departmentDV, "Name");
                AddBinding(_general.Description, "Text", _departmentDV, "Description");
            }
        }
        #endregion

        #region Public Methods
        public void SaveDepartmentDetail()
        {
            // Commits the values typed into the bound fields to the current row; until then they
            // stay pending.
            _departmentCM.EndCurrentEdit();
        }
        #endregion
        
        #region Events
        public event EventHandler Save;
        public event EventHandler Cancel;
        
        private void Event_Save(object sender, EventArgs args)
        {
            if (Save != null)
            {
                Save(this, EventArgs.Empty);
            }
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            _departmentCM.CancelCurrentEdit();
            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
