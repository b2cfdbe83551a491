/*
 * Edits a single collection category row from a DataView inside a message panel that has Save,
 * Cancel and Set As Default buttons. Setting CollectionCategoryDataSource takes the view's
 * CurrencyManager from the control's BindingContext and binds the fields of the embedded general
 * control to the view's columns. SaveCollectionCategoryDetail later commits pending edits through
 * that manager. The Save and Cancel buttons only raise events, so the container does the actual
 * saving or discarding. EnforceSecurity checks update or create permission depending on Editing,
 * and SetReadOnly can force read-only mode on top of that.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.UI.Controls.Tasks;
using Infragistics.Win.UltraWinGrid;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class CollectionCategoryDetailControl : TemplateFormMessagePanelControl
    {
        /// <summary>
        /// The view being edited. Only its first row is read or written directly, for the default
        /// flag.
        /// </summary>
        private DataView _CollectionCategoryDV = null;
        /// <summary>
        /// Stays null until a non-null data source is assigned, so calling
        /// SaveCollectionCategoryDetail before that throws a NullReferenceException.
        /// </summary>
        private CurrencyManager _CollectionCategoryCM = null;
        private System.ComponentModel.IContainer components;

        public System.Data.DataView CollectionCategoryDataSource
        {
            set
            {
                _CollectionCategoryDV = value;
                // Assigning null stores null and skips binding, and the previous currency manager
                // is left as it was.
                if (_CollectionCategoryDV != null)
                {
                    // The manager is taken before BindData so that SaveCollectionCategoryDetail
                    // can end the current edit on this view.
                    _CollectionCategoryCM = (CurrencyManager)BindingContext[_CollectionCategoryDV];
                    BindData();
                }
            }
        }

        public override bool Editing
        {
            set
            {
                base.Editing = value;
            }

            get
            {
                return base.Editing;
            }
        }

        /// <summary>
        /// _useSharedData is never set to true within this class, so this property equals Editing.
        /// </summary>
        public bool AllowOverrideOfLocalData
        {
            get
            {
                return (!_useSharedData && Editing);
            }
        }

        private bool _useSharedData = false;
        /// <summary>
        /// Once SetReadOnly sets this, nothing in this class clears it, so later EnforceSecurity
        /// calls keep the control read-only.
        /// </summary>
        private bool _setReadOnly = false;
        private CollectionCategoryDetailGeneral _general = new CollectionCategoryDetailGeneral();
        private SaveButton _saveButton = new SaveButton();
        private Button _cancelButton = new System.Windows.Forms.Button();
        private Button _saveAsDefault = new System.Windows.Forms.Button();
        
        public CollectionCategoryDetailControl() 
        {
            _general.Dock = DockStyle.Fill;
            AddControl(_general);

            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(Event_Save);

            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(Event_Cancel);

            this.AddButton(_saveButton);
            this.AddButton(_cancelButton);

            _saveAsDefault.Text = "Set As Default";
            _saveAsDefault.Click += _saveAsDefault_Click;
            this.AddButton(new Norvavo.Windows.UI.Controls.Tasks.Separator());
            this.AddButton(_saveAsDefault);
        }

        void _saveAsDefault_Click(object sender, EventArgs e)
        {
            // The row is changed only when the user answers Yes.
            if (DialogResult.Yes == MessageBox.Show("Are you sure you want to set this Collection Category as the default?",AppearanceManager.Strings["application.name"],MessageBoxButtons.YesNo))
            {
                _CollectionCategoryDV[0]["IsDefaultCategory"] = true;
                // The label is bound to the DefaultYesNo column, not to IsDefaultCategory, so it
                // is updated by hand here to reflect the new flag.
                _general.LabelDefaultYesNo.Text = "Yes";
            }
        }

        /// <summary>
        /// Sets this control to readonly regardless of the user's permissions.
        /// </summary>
        /// <param name="displayMessage">The message to display.</param>
        public void SetReadOnly(string displayMessage)
        {
            // The flag is set before EnforceSecurity runs, so that call already sees the forced
            // read-only state.
            this.DisplayMessage = displayMessage;
            _setReadOnly = true;
            this.EnforceSecurity();
        }

        /// <summary>
        /// Controls are released based on their permission.
        /// </summary>
        protected override void EnforceSecurity()
        {
            // Editing true means an existing category is being updated and the update permission
            // applies. Otherwise the create permission applies.
            if (this.Editing)
            {
                this.ReadOnly = (!SystemSettingsController.HasPermission(SecurityPermission.Providers_Update_CollectionCategory_Allow) || _setReadOnly);
                // Enabling Save depends on the permission alone. _setReadOnly does not disable it.
                _saveButton.Enabled = SystemSettingsController.HasPermission(SecurityPermission.Providers_Update_CollectionCategory_Allow);
            }
            else
            {
                this.ReadOnly = (!SystemSettingsController.HasPermission(SecurityPermission.Providers_Create_CollectionCategory_Allow) || _setReadOnly);
                _saveButton.Enabled = SystemSettingsController.HasPermission(SecurityPermission.Providers_Create_CollectionCategory_Allow);
            }

            base.EnforceSecurity();
        }

        /// <summary>
        /// Binds the data for this form based on the data bound to this form.
        /// </summary>
        private void BindData()
        {
            if (_CollectionCategoryDV != null)
            {
                BindCollectionCategoryData();
            }
        }

        /// <summary>
        /// Binds the data for this form based on the data bound to this form.
        /// </summary>
        private void BindCollectionCategoryData()
        {
            // Each call ties a control property to a column of the view. For example, the Checked
            // property of CheckBoxSendStatement follows the SendStatement column.
            AddBinding(_general.CollectionCategoryName, "Text", _CollectionCategoryDV, "CollectionCategoryName");
            AddBinding(_general.Description, "Text", _CollectionCategoryDV, "Description");
            AddBinding(_general.LabelDefaultYesNo, "Text", _CollectionCategoryDV, "DefaultYesNo");
            AddBinding(_general.CollectionCategoryDunningMessages, "Text", _CollectionCategoryDV, "DunningMessage");
            AddBinding(_general.CollectionCategoryNotes, "Text", _CollectionCategoryDV, "Notes");
            AddBinding(_general.CheckBoxSendStatement, "Checked", _CollectionCategoryDV, "SendStatement");
            AddBinding(_general.ShowAutomaticAlertCheckbox, "Checked", _CollectionCategoryDV, "ShowAlert");
            AddBinding(_general.AlertMessageTextbox, "Text", _CollectionCategoryDV, "AlertMessage");

            // Set As Default is disabled when row 0 is already the default. An empty view makes
            // the index throw, and a DBNull value makes Convert.ToBoolean throw
            // InvalidCastException.
            _saveAsDefault.Enabled = !Convert.ToBoolean(_CollectionCategoryDV[0]["IsDefaultCategory"]);
        }

        /// <summary>
        /// Commits pending edits of the collection category.
        /// </summary>
        public void SaveCollectionCategoryDetail()
        {
            // Pushes the values currently in the bound controls into the current row of the view.
            _CollectionCategoryCM.EndCurrentEdit();
        }

        private void Event_Save(object sender, EventArgs args)
        {

            // Without subscribers, the click does nothing.
            if (Save != null)
            {
                Save(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Calls Cancel event when Cancel button is clicked
        /// </summary>
        /// <param name="sender">The System.object that sent the event.</param>
        /// <param name="args">Event Arguement.</param>
        private void Event_Cancel(object sender, EventArgs args)
        {
            // As with Save, the click only notifies the container and changes no data here.
            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Indicates, to this object's container, that the Save button has been clicked.
        /// </summary>
        public event EventHandler Save;

        /// <summary>
        /// Indicates, to this object's container, that the Cancel button has been clicked.
        /// </summary>
        public event EventHandler Cancel;

        /// <summary>
        /// Creates the components container and sets font-based autoscaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
