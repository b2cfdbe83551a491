/*
 * Provides the form for one adjustment code: a general panel holding code, description and reason
 * fields, plus Save and Cancel buttons that only raise events for the owner to handle. The owner
 * fills the reason list through AdjustmentReasonData and the record through Data, whose
 * "ADJUSTMENT" table is bound field by field. The Editing flag locks the code field and decides
 * whether the update or the create permission governs read-only mode.
 */
using System;
using System.Windows.Forms;
using System.Data;

using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;

using Norvavo.Superbill.Windows.UI.Controls;

using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls
{
    public class AdjustmentDetailControl : TemplateFormControl
    {
        /// <summary>
        /// Data binds only when its DataSet contains a table with exactly this name; otherwise
        /// nothing is bound.
        /// </summary>
        private const string _AdjustmentTable = "ADJUSTMENT";
        private AdjustmentDetailGeneral _general = new AdjustmentDetailGeneral();
        private Button _saveButton = null;
        private Button _cancelButton = null;

        // Define the Save event.
        public event EventHandler Save;

        // Define the Cancel event.
        public event EventHandler Cancel;


        #region Public properties

        /// <summary>
        /// Setting true disables the code field so an existing code cannot be changed; setting
        /// false leaves that field's Enabled state as it was.
        /// </summary>
        public override bool Editing
        {
            get
            {
                return base.Editing;
            }
            set
            {
                base.Editing = value;

                if (value == true)
                    _general.AdjustmentCode.Enabled = false;
            }
        }

        /// <summary>
        /// Write-only setter; null is ignored and leaves any previous reason list in place.
        /// </summary>
        public DataView AdjustmentReasonData
        {
            set
            {
                if (value == null)
                    return;

                this.BindGeneralData(value);
            }
        }
        
        public DataSet Data
        {
            set
            {
                if (value == null)
                    return;

                if (value.Tables.Contains(_AdjustmentTable))
                {
                    BindAdjustmentData(value.Tables[_AdjustmentTable].DefaultView);
                }
            }
        }
		#endregion 

		public AdjustmentDetailControl()
		{
			_general.Dock = DockStyle.Fill;
            this.AddControl(_general);

            _saveButton = new SaveButton();
            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(Event_Save);
            this.AddButton(_saveButton);

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(Event_Cancel);
            this.AddButton(_cancelButton);

            this.Load += new EventHandler(AdjustmentDetailControl_Load);
		}

        /// <summary>
        /// Editing requires UpdateCodesAdjustments and a new record requires
        /// CreateCodesAdjustments. Without the needed permission the whole panel and the Save
        /// button are disabled before the base enforcement runs.
        /// </summary>
        protected override void EnforceSecurity()
        {
            if (Editing)
            {
                ReadOnly = (!SystemSettingsController.HasPermission(SecurityPermission.UpdateCodesAdjustments));
            }
            else
            {
                ReadOnly = (!SystemSettingsController.HasPermission(SecurityPermission.CreateCodesAdjustments));
            }
            _general.Enabled = (!ReadOnly);
            _saveButton.Enabled = (!ReadOnly);
            base.EnforceSecurity();
        }

		/// <summary>
		/// With ValueMember "Code", the combo's SelectedValue is the reason code, which is the
		/// value BindAdjustmentData binds to DefaultAdjustmentReasonCode.
		/// </summary>
		private void BindGeneralData(DataView value)
		{
            _general.AdjustmentReason.DataSource = value;
            _general.AdjustmentReason.DisplayMember = "DisplayName";
            _general.AdjustmentReason.ValueMember = "Code";
		}

        private void BindAdjustmentData(DataView data)
        {
            this.AddBinding(_general.AdjustmentCode, "Text", data, "AdjustmentCode");
            this.AddBinding(_general.Description, "Text", data, "Description");
            this.AddBinding(_general.AdjustmentReason, "SelectedValue", data, "DefaultAdjustmentReasonCode");
        }

        /// <summary>
        /// A new record starts on the code field; when editing, the code field is disabled, so
        /// focus goes to the description instead.
        /// </summary>
        private void AdjustmentDetailControl_Load(object sender, EventArgs e)
        {
            if (Editing == false)
            {
                _general.AdjustmentCode.Focus();
                _general.AdjustmentCode.SelectionLength = 0;
            }
            else
            {
                _general.Description.Focus();
                _general.Description.SelectionLength = 0;
            }
        }

        /// <summary>
        /// Cancel and Save do no work themselves; each raises its event only if something has
        /// subscribed.
        /// </summary>
        private void Event_Cancel(object sender, EventArgs args)
        {
            if (Cancel != null)
                Cancel(this, EventArgs.Empty);
        }

        private void Event_Save(object sender, EventArgs args)
        {
            if (Save != null)
                Save(this, EventArgs.Empty);
        }
    }
}
