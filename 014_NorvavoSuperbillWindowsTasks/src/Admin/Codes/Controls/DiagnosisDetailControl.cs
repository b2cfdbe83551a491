/*
 * Edits one diagnosis code row from a DataView by binding its columns to the text boxes and check
 * box of a DiagnosisDetailGeneral child, with Save and Cancel buttons in the inherited button
 * area. Assigning DataSource takes the view's CurrencyManager and adds the bindings;
 * SaveDiagnosisDetail commits the current edit through it and the Cancel button rolls it back.
 * EnforceSecurity maps UseSharedData, Editing, the permission checks and the SetReadOnly flag onto
 * ReadOnly and the Save button. UseSharedData and Editing should be set before DataSource, because
 * the local-override unlock is decided only once, when the data is bound.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls
{
    public class DiagnosisDetailControl : TemplateFormMessagePanelControl
    {
        #region Member Variables

        private DiagnosisDetailGeneral _general;
        private SaveButton _saveButton;
        private Button _cancelButton;

        private DataView _diagnosisDV;
        /// <summary>
        /// Taken from BindingContext for _diagnosisDV and null until DataSource gets a non-null
        /// view; every commit and rollback of field edits goes through it.
        /// </summary>
        private CurrencyManager _diagnosisCM;

        private bool _useSharedData;
        /// <summary>
        /// Only SetReadOnly sets it, and nothing in this class clears it; it forces ReadOnly for
        /// practice-local codes whatever the add or edit permission says.
        /// </summary>
        private bool _setReadOnly;

        #endregion Member Variables

        #region Properties
        /// <summary>Gets or sets boolean whether or not the data has been shared among practices</summary>
        public bool UseSharedData
        {
            get { return _useSharedData; }
            set { _useSharedData = value; }
        }

        public DataView DataSource
        {
            set
            {
                _diagnosisDV = value;

                if (_diagnosisDV != null)
                {
                    _diagnosisCM = (CurrencyManager)BindingContext[_diagnosisDV];
                    BindData();
                }
            }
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
                // While an existing code is edited its code box is read-only;
                // DiagnosisDetailGeneral reads this on Load to decide which box gets focus.
                _general._codeBox.ReadOnly = value;
            }
        }

        public bool AllowOverrideOfLocalData
        {
            get
            {
                // True only for a practice-local code that already exists; BindData uses it to
                // unlock the local name and Active fields.
                return ((!_useSharedData) && (Editing));
            }
        }
        #endregion
        public DiagnosisDetailControl()
        {
            _general = new DiagnosisDetailGeneral();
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
        /// <summary>
        /// Shows the message, latches the flag and re-runs the security check at once, so the new
        /// state applies immediately.
        /// </summary>
        public void SetReadOnly(string displayMessage)
        {
            DisplayMessage = displayMessage;
            _setReadOnly = true;
            EnforceSecurity();
        }

        protected override void EnforceSecurity()
        {
            // Shared codes depend only on the system-level add or edit permission; the SetReadOnly
            // flag does not enter this branch.
            if (_useSharedData)
            {
                if (Editing)
                {
                    ReadOnly = !SystemSettingsController.HasPermission(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.DiagnosisCodeEditSystem);
                }
                else
                {
                    ReadOnly = !SystemSettingsController.HasPermission(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.DiagnosisCodeAddSystem);
                }
                _saveButton.Enabled = !ReadOnly;
            }
            else
            {
                // Example: editing a local code with DiagnosisCodeEdit granted after SetReadOnly
                // gives ReadOnly = false || true = true, while the edit branch below still enables
                // Save.
                if (Editing)
                    ReadOnly = !SystemSettingsController.HasPermission(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.DiagnosisCodeEdit) || _setReadOnly;
                else
                    ReadOnly = !SystemSettingsController.HasPermission(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.DiagnosisCodeAdd) || _setReadOnly;

                if (Editing)
                {
                    // When editing a local code, Save is enabled by the DiagnosisCodeEdit
                    // permission, separately from the ReadOnly value computed above.
                    _saveButton.Enabled = SystemSettingsController.HasPermission(Norvavo.Superbill.BrokerServer.Definition.SecurityPermission.DiagnosisCodeEdit);
                }
                else
                {
                    // When adding, Save follows ReadOnly, so a missing DiagnosisCodeAdd permission
                    // or an earlier SetReadOnly call each disable it.
                    _saveButton.Enabled = !ReadOnly;
                }
            }
            base.EnforceSecurity();
        }

        private void BindData()
        {
            AddBinding(_general._codeBox, "Text", _diagnosisDV, "DiagnosisCode");
            AddBinding(_general._officialNameBox, "Text", _diagnosisDV, "DiagnosisName");
            AddBinding(_general._localNameBox, "Text", _diagnosisDV, "Description");
            AddBinding(_general.Active, "Checked", _diagnosisDV, "Active");

            // This only unlocks; when the condition is false both controls keep whatever state
            // they already had.
            if (AllowOverrideOfLocalData)
            {
                _general._localNameBox.ReadOnly = false;
                _general.Active.Enabled = true;
            }
        }

        public void SaveDiagnosisDetail()
        {
            // Pushes the pending control values into the current row; it needs a non-null
            // DataSource assigned first, since _diagnosisCM is null until then.
            _diagnosisCM.EndCurrentEdit();
        }

        #region Events
        #region Save
        public event EventHandler Save;
        private void Event_Save(object sender, EventArgs args)
        {
            if (Save != null)
                Save(this, EventArgs.Empty);
        }
        #endregion

        #region Cancel
        public event EventHandler Cancel;
        private void Event_Cancel(object sender, EventArgs args)
        {
            // The row is rolled back before Cancel is raised, so handlers see the restored values.
            _diagnosisCM.CancelCurrentEdit();

            if (Cancel != null)
                Cancel(this, EventArgs.Empty);
        }
        #endregion
        #endregion
    }
}
