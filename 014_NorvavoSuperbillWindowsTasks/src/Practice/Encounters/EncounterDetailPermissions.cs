/*
 * Works out which actions the encounter detail screen may offer by combining the user's security
 * rights from SystemSettingsController with state read from the owning control and its current
 * data row. The constructor stores the control and computes every flag once. The properties only
 * return those cached flags, so SetPermissions must be called again whenever the control's current
 * row, read-only state, editing state or status changes.
 */
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    public class EncounterDetailPermissions
    {
        #region Private Fields

        /// <summary>
        /// Supplies ReadOnly, Editing, EncounterStatus, the closing-the-books date and the binding
        /// source whose current row narrows the security-based flags.
        /// </summary>
        private readonly EncounterDetailControl _encounterDetailControl;
        private bool _findPatientPermission;
        private bool _rebillEncounterPermission;
        private bool _approvePermission;
        private bool _rejectPermission;
        private bool _submitPermission;
        private bool _savePermission;
        private bool _saveForReviewPermission;
        private bool _saveAsDraftPermission;
        private bool _unapprovePermission;
        private bool _performCodeCheck;
        #endregion

        #region Public Properties
        public bool FindPatientPermission
        {
            get { return _findPatientPermission; }
        }

        public bool RebillEncounterPermission
        {
            get { return _rebillEncounterPermission; }
        }
        
        public bool ApprovePermission
        {
            get { return _approvePermission; }
        }

        public bool RejectPermission
        {
            get { return _rejectPermission; }
        }

        public bool SubmitPermission
        {
            get { return _submitPermission; }
        }

        public bool SavePermission
        {
            get { return _savePermission; }
        }

        public bool SaveForReviewPermission
        {
            get { return _saveForReviewPermission; }
        }

        public bool SaveAsDraftPermission
        {
            get { return _saveAsDraftPermission; }
        }

        public bool UnapprovePermission
        {
            get { return _unapprovePermission; }
        }

        public bool PerformCodeCheck => _performCodeCheck;
        #endregion

        #region Constructor

        public EncounterDetailPermissions(EncounterDetailControl encounterDetailControl)
        {
            _encounterDetailControl = encounterDetailControl;
            // Flags are computed here, so the control must already expose its binding source and
            // state when this object is built.
            SetPermissions();
        }
        #endregion

        #region Public Methods
        public void SetPermissions()
        {
            _findPatientPermission = SystemSettingsController.HasPermission(SecurityPermission.FRONT_END_SEARCH);

            // Rebilling needs both the rebill and claim-creation rights, and a control that is not
            // read-only, before the row's REBILLABLE column is applied below.
            _rebillEncounterPermission = SystemSettingsController.HasPermission(SecurityPermission.REBILL_ENCOUNTER) &&
                                         SystemSettingsController.HasPermission(SecurityPermission.CAN_CREATE_CLAIM)
                                     && !_encounterDetailControl.ReadOnly;
            // Approval is checked as a single SecurityPermissions set built from APPROVE and
            // AUTO_APPROVE, not as two separate calls.
            _approvePermission = SystemSettingsController.HasPermission(
                new SecurityPermissions(SecurityPermission.APPROVE, SecurityPermission.AUTO_APPROVE));

            _rejectPermission = SystemSettingsController.HasPermission(SecurityPermission.REJECT);
            _submitPermission = SystemSettingsController.HasPermission(SecurityPermission.SAVE_AND_SUBMIT);
            // Saving starts from the control's read-only state alone; no security right is
            // consulted for it.
            _savePermission = !_encounterDetailControl.ReadOnly;
            // Uses the same SAVE_AND_SUBMIT right as submit, but the row check below narrows it by
            // Editable rather than SUBMITTABLE.
            _saveForReviewPermission = SystemSettingsController.HasPermission(SecurityPermission.SAVE_AND_SUBMIT);
            _saveAsDraftPermission = SystemSettingsController.HasPermission(SecurityPermission.SAVE_DRAFT);
            // Unapproval also requires the control to be in editing mode.
            _unapprovePermission =
                SystemSettingsController.HasPermission(SecurityPermission.UNAPPROVE) &&
                _encounterDetailControl.Editing;
            _performCodeCheck = SystemSettingsController.HasPermission(SecurityPermission.PERFORM_CODE_CHECK);

            var dataRowView = _encounterDetailControl._encounterBM.Current as DataRowView;
            // With no current row, or one that is not a DataRowView, the flags keep their
            // security-only values. The row columns are cast straight to bool, so a DBNull in any
            // of them throws.
            if (dataRowView != null)
            {
                _savePermission &= (bool) dataRowView["Editable"];
                _saveForReviewPermission &= (bool) dataRowView["Editable"];
                _saveAsDraftPermission &= (bool) dataRowView["Editable"];
                _submitPermission &= (bool) dataRowView["SUBMITTABLE"];
                _approvePermission &= (bool) dataRowView["APPROVABLE"];
                _unapprovePermission &= (bool) dataRowView["UNAPPROVABLE"];

                _rejectPermission &= ((bool) dataRowView["REJECTABLE"] ||
                                        _encounterDetailControl.EncounterStatus == EncounterStatus.SAVED_AS_DRAFT);

                // Draft saving needs Editable and also REJECTABLE, a draft status or a problematic
                // status. An editable row that is not rejectable and has any other status loses
                // it.
                _saveAsDraftPermission &= ((bool)dataRowView["REJECTABLE"] || 
                    _encounterDetailControl.EncounterStatus == EncounterStatus.SAVED_AS_DRAFT ||
                    _encounterDetailControl.EncounterStatus == EncounterStatus.NOT_APPROVED_MARKED_AS_PROBLEMATIC);

                _rebillEncounterPermission &= (bool)dataRowView["REBILLABLE"];

                // The closed-period check runs only when unapproval is still granted, a closing
                // date is set and the row has a first claim date.
                if (_unapprovePermission && _encounterDetailControl.ClosingTheBooksDate.isSet && dataRowView["FirstClaimCreatedDate"] != System.DBNull.Value)
                {
                    // Dates are compared without time. If the first claim falls after the closing
                    // date, unapproval stays allowed. If it falls on or before that date, both
                    // ALLOW_EDIT_CLOSED_PERIOD and MODIFY_CLOSED_PERIOD are required.
                    _unapprovePermission = System.Convert.ToDateTime(dataRowView["FirstClaimCreatedDate"]).Date > _encounterDetailControl.ClosingTheBooksDate.Date.Date ||
                        (System.Convert.ToDateTime(dataRowView["FirstClaimCreatedDate"]).Date <= _encounterDetailControl.ClosingTheBooksDate.Date.Date &&
                         SystemSettingsController.HasPermission(SecurityPermission.ALLOW_EDIT_CLOSED_PERIOD) && SystemSettingsController.HasPermission(SecurityPermission.MODIFY_CLOSED_PERIOD));
                }
            }

        }
        #endregion
    }
}
