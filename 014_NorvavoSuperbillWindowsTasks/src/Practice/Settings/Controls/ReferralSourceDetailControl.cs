/*
 * Provides a panel for editing a single referral source row. BindData wraps the DataSet's
 * "PatientReferralSource" table in a DataView, binds the caption and description editors to it,
 * and opens an edit on row 0. Save ends that edit and then raises SaveButtonClicked, while Cancel
 * only raises CancelButtonClicked. The caption editor raises CaptionChanged when it loses focus,
 * so the host can read Caption. BindData must run before Caption or Save is used, because both
 * read row 0 of the view.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Data;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;

using DevExpress.XtraLayout;
using DevExpress.XtraEditors;

using Norvavo.Windows.UI.Controls.Tasks;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class ReferralSourceDetailControl : TemplateFormControl
    {
        /// <summary>
        /// Inner layout holding the two editors; it is created in InitGeneral and placed in
        /// MainPanel.
        /// </summary>
        private ReferralSourceDetailGeneral _general;
        private DataSet         _data;
        private DataView        _view;
        private bool            _newRecord;
        private MessagePanel    _messagePanel;
        private Button          _saveButton;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The order matters: InitGeneral must run before anything touches _general, and
        /// InitButtons runs while _newRecord is still false, so the Save button starts out
        /// following the Edit permission.
        /// </summary>
        public ReferralSourceDetailControl() : base()
        {
            InitializeComponent();
            InitGeneral();
            InitButtons();
            
            // This panel is separate from the hidden MessagePanel inside _general; ErrorMessage
            // and DisplayErrorMessage act only on this one.
            _messagePanel = new MessagePanel();
            _messagePanel.Visible = false;
            _messagePanel.Dock = DockStyle.Top;
            _messagePanel.Padding = new Padding(5, 0, 5, 5);

            this.AddControl(_messagePanel);
        }

        ///
        /// Class members functions
        ///
        public void SelectFirst()
        {
            // Moves focus into the inner layout, so it needs the constructor to have built
            // _general.
            _general.LayoutControl.FocusHelper.FocusFirst();
        }

        /// <summary>
        /// Only row 0 of the view is ever bound for editing, so an empty table makes _view[0] throw
        /// here.
        /// </summary>
        public void BindData(DataSet data)
        {
            _data = data;
            _view = new DataView(_data.Tables["PatientReferralSource"]);

            _general.ReferralSourceEdit.DataBindings.Add("EditValue", _view, "PatientReferralSourceCaption");
            _general.DescriptionEdit.DataBindings.Add("EditValue", _view, "Description");

            // Opening the edit keeps the values typed through the bindings as proposed changes
            // until saveButton_Click calls EndEdit.
            _view[0].BeginEdit();
        }

        /// <summary>
        /// Sets the error text on the caption editor itself, not the message panel at the top.
        /// </summary>
        public void SetReferralValidationMsg(string msg)
        {
            _general.ReferralSourceEdit.ErrorText = msg;
        }

        #region Properties
        public bool NewRecord
        {
            get
            {
                return _newRecord;
            }
            // Changing the flag re-checks permissions: true requires the Add permission and false
            // requires the Edit permission to enable Save.
            set
            {
                _newRecord = value;
                _saveButton.Enabled = SystemSettingsController.HasPermission(_newRecord 
                                    ? SecurityPermission.PracticeAppointmentReferralSourceAdd 
                                    : SecurityPermission.PracticeAppointmentReferralSourceEdit
                                );
            }
        }

        public string Caption
        {
            get
            {
                // When the editor is blank, the caption is read from the bound row instead, so the
                // host never gets an empty string merely because the field was cleared.
                if (_general.ReferralSourceEdit.Text == string.Empty)
                {
                    return _view[0]["PatientReferralSourceCaption"].ToString();
                }
                return _general.ReferralSourceEdit.Text;
            }
        }

        /// <summary>
        /// Reads and writes the text of the top message panel; showing the panel is done separately
        /// through DisplayErrorMessage.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _messagePanel.Message;
            }
            set
            {
                _messagePanel.Message = value;
            }
        }

        public bool DisplayErrorMessage
        {
            get
            {
                return _messagePanel.Visible;
            }
            set
            {
                _messagePanel.Visible = value;
            }
        }
        #endregion

        #region Events
        public event EventHandler SaveButtonClicked;
        public event EventHandler CancelButtonClicked;
        /// <summary>
        /// This event is raised when the caption editor loses focus, not on each keystroke.
        /// </summary>
        public event EventHandler CaptionChanged;
        #endregion

        ///
        /// Private method group
        ///
        private void InitGeneral()
        {
            _general = new ReferralSourceDetailGeneral();
            _general.Dock = DockStyle.Fill;
            // The caption is limited to 65 characters and the description to 128.
            _general.ReferralSourceEdit.Properties.MaxLength = 65;
            _general.DescriptionEdit.Properties.MaxLength = 128;

            
            // Despite the handler's name, it is attached to LostFocus.
            _general.ReferralSourceEdit.LostFocus += ReferralSourceEdit_EditValueChanged;
            
            // add the general control to the main panel
            this.MainPanel.Controls.Add(_general);
        }

        private void InitButtons()
        {
            Button saveButton = new Button();
            saveButton.Text = "Save";
            saveButton.Click += saveButton_Click;
            _saveButton = saveButton;
            // The permission is read here, using whatever _newRecord holds at the time this runs.
            // Setting NewRecord afterwards reads it again and updates whether the button is enabled.
            saveButton.Enabled = SystemSettingsController.HasPermission(_newRecord 
                                    ? SecurityPermission.PracticeAppointmentReferralSourceAdd 
                                    : SecurityPermission.PracticeAppointmentReferralSourceEdit
                                );

            this.AddButton(saveButton);

            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.Click += cancelButton_Click;
            this.AddButton(cancelButton);   
        }

        private void ReferralSourceEdit_EditValueChanged(object sender, EventArgs e)
        {
            if (CaptionChanged != null)
            {
                CaptionChanged(this, EventArgs.Empty);
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            // Commits the proposed values into the row first, so SaveButtonClicked handlers read
            // the edited data from the DataSet.
            _view[0].EndEdit();

            if (SaveButtonClicked != null)
            {
                SaveButtonClicked(this, e);
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Only forwards the click; the row is left as it is.
            if (CancelButtonClicked != null)
            {
                CancelButtonClicked(this, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
