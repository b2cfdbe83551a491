/*
 * Edits one procedure modifier row by binding a code box and a name box, both built in the
 * constructor, to the ProcedureModifierCode and ModifierName columns of a DataView, with Save and
 * Cancel buttons in the inherited button area. Assigning ProcedureModifierDataSource takes the
 * view's CurrencyManager and adds the bindings; SaveModifierDetail commits the current edit
 * through it and the Cancel button rolls it back. Setting Editing disables the code box, and
 * EnforceSecurity maps shared or local data, add or edit mode, the permissions and the SetReadOnly
 * flag onto ReadOnly and the Save button. A resize passes from the control to _mainPanel and then
 * on to the text box widths.
 */
using System;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Admin.Codes.Controls
{
    public class ModifierDetailControl : TemplateFormMessagePanelControl
    {
        #region Constants
        private const string _MODIFIER_TABLE = ("PROCEDUREMODIFIER");
        #endregion Constants

        #region Variables

        #region Controls
        private System.Windows.Forms.Label _codeLabel;
        private System.Windows.Forms.TextBox _codeBox;
        private System.Windows.Forms.Label _nameLabel;
        private System.Windows.Forms.TextBox _nameBox;

        private SaveButton _saveButton;
        private Button _cancelButton;
        #endregion Controls
        #region Binding
        private DataView _procedureModifierDV;
        /// <summary>
        /// Null until ProcedureModifierDataSource receives a non-null view; SaveModifierDetail and
        /// the Cancel handler both depend on it being set.
        /// </summary>
        private CurrencyManager _procedureModifierCM;
        #endregion Binding

        private bool _useSharedData;
        /// <summary>
        /// Only SetReadOnly sets it, and nothing in this class clears it; it affects only
        /// practice-local modifiers.
        /// </summary>
        private bool _setReadOnly;

        #endregion Variables

        #region Properties
        /// <summary>Gets or sets boolean whether or not the data has been shared among practices</summary>
        public bool UseSharedData
        {
            get { return _useSharedData; }
            set { _useSharedData = value; }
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
                // Re-applies the code box's enabled state each time the mode changes, in either
                // direction.
                UpdateControls();
            }
        }

        public DataView ProcedureModifierDataSource
        {
            set
            {
                _procedureModifierDV = value;

                if (_procedureModifierDV != null)
                {
                    _procedureModifierCM = (CurrencyManager)BindingContext[_procedureModifierDV];
                    BindData();
                }
            }
        }
        #endregion

        #region Constructor
        public ModifierDetailControl()
        {
            #region Manually Constructed Controls
            _codeLabel = new Label();
            _codeBox = new TextBox();
            _nameLabel = new Label();
            _nameBox = new TextBox();
            // Layout is suspended while the four controls are sized and added to the inherited
            // _mainPanel, then resumed and performed once.
            SuspendLayout();

            _codeLabel.Text = "Code:";
            _codeLabel.Size = new System.Drawing.Size(39, 20);
            _codeLabel.Location = new System.Drawing.Point(5, 5);
            _codeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            _codeBox.Size = new System.Drawing.Size(400, 20);
            _codeBox.Location = new System.Drawing.Point(45, 5);
            _codeBox.TabIndex = 0;

            _nameLabel.Text = "Name:";
            _nameLabel.Size = new System.Drawing.Size(39, 20);
            _nameLabel.Location = new System.Drawing.Point(5, 30);
            _nameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            _nameBox.Size = new System.Drawing.Size(400, 20);
            _nameBox.Location = new System.Drawing.Point(45, 30);
            _nameBox.TabIndex = 1;

            // Hooked before any later width change, so every resize of _mainPanel re-runs the
            // width rule in Event_Resize.
            _mainPanel.Resize += new EventHandler(Event_Resize);
            _mainPanel.Controls.Add(_codeLabel);
            _mainPanel.Controls.Add(_codeBox);
            _mainPanel.Controls.Add(_nameLabel);
            _mainPanel.Controls.Add(_nameBox);

            _mainPanel.AutoSize = true;
            ResumeLayout(false);
            PerformLayout();
            #endregion

            #region Controller Buttons
            _saveButton = new SaveButton();
            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(Event_Save);

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(Event_Cancel);

            AddButton(_saveButton);
            AddButton(_cancelButton);
            #endregion

            // Applies the code box state for the starting Editing value, which covers the case
            // where the Editing setter is never called.
            UpdateControls();

            Load += new EventHandler(ModifierDetailControl_Load);
        }
        #endregion

        #region Events
        protected override void OnResize(EventArgs e)
        {
            ResizePanels();

            base.OnResize(e);
        }
        #endregion


        #region Methods
        private void ResizePanels()
        {
            SuspendLayout();

            // Changing the panel's width raises its Resize event, which runs Event_Resize to
            // recompute the box widths; the panel's height is left to its AutoSize setting.
            _mainPanel.Width = Width;

            ResumeLayout(true);
        }

        public void SetReadOnly(string displayMessage)
        {
            DisplayMessage = displayMessage;
            _setReadOnly = true;
            EnforceSecurity();
        }

        protected override void EnforceSecurity()
        {
            // Shared modifiers depend only on the system-level add or edit permission; the
            // SetReadOnly flag is not consulted in this branch.
            if (_useSharedData)
            {
                if (Editing)
                {
                    ReadOnly = !SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.ModifierCodeEditSystem);
                }
                else
                {
                    ReadOnly = !SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.ModifierCodeAddSystem);
                }
            }
            else
            {
                if (Editing)
                    ReadOnly = !SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.ModifierCodeEdit) || _setReadOnly;
                else
                    ReadOnly = !SystemSettingsController.HasPermission(BrokerServer.Definition.SecurityPermission.ModifierCodeAdd) || _setReadOnly;
            }
            // Save mirrors ReadOnly in every branch. Example: adding a local modifier without
            // ModifierCodeAdd gives ReadOnly true and a disabled Save.
            _saveButton.Enabled = !ReadOnly;
            base.EnforceSecurity();
        }

        private void BindData()
        {
            //ProcedureModifier
            AddBinding(_codeBox, "Text", _procedureModifierDV, "ProcedureModifierCode");
            AddBinding(_nameBox, "Text", _procedureModifierDV, "ModifierName");
        }

        private void UpdateControls()
        {
            // The code box is disabled while editing and enabled again when switched back to
            // adding.
            _codeBox.Enabled = !Editing;
        }

        private void ModifierDetailControl_Load(object sender, EventArgs e)
        {
            // When adding, the code box gets focus; when editing, UpdateControls has disabled the
            // code box so it cannot take focus, and the name box gets it instead.
            if (!Editing)
            {
                _codeBox.Focus();
                _codeBox.SelectionLength = 0;
            }
            else
            {
                _nameBox.Focus();
                _nameBox.SelectionLength = 0;
            }
        }

        public void SaveModifierDetail()
        {
            _procedureModifierCM.EndCurrentEdit();
        }
        #endregion

        #region Events

        #region Event_Resize
        private void Event_Resize(Object sender, EventArgs args)
        {
            // Each box takes half the panel width minus its label width and a 10 pixel gap. For a
            // 752 pixel panel: 752 / 2 = 376, minus the 39 pixel label is 337, minus 10 gives 327.
            // Integer division drops an odd pixel.
            _codeBox.Width = ((_mainPanel.Width / 2) - _codeLabel.Width) - 10;
            _nameBox.Width = ((_mainPanel.Width / 2) - _nameLabel.Width) - 10;
        }
        #endregion

        #region Save
        public event EventHandler Save;
        private void Event_Save(object sender, EventArgs args)
        {
            if (Save != null)
                Save(this, EventArgs.Empty);
        }
        #endregion Save

        #region Cancel
        public event EventHandler Cancel;
        private void Event_Cancel(object sender, EventArgs args)
        {
            // The row is rolled back to its values from before the edit before Cancel is raised,
            // so handlers see the restored data.
            _procedureModifierCM.CancelCurrentEdit();

            if (Cancel != null)
                Cancel(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Location = new System.Drawing.Point(0, 624);
            this._buttonPanel.Size = new System.Drawing.Size(752, 16);
            // 
            // _mainPanel
            // 
            this._mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._mainPanel.Dock = System.Windows.Forms.DockStyle.None;
            this._mainPanel.Location = new System.Drawing.Point(0, 0);
            this._mainPanel.Size = new System.Drawing.Size(752, 623);
            // 
            // ModifierDetailControl
            // 
            this.Name = "ModifierDetailControl";
            this.ResumeLayout(false);
        }
        #endregion Cancel
        #endregion
    }
}
