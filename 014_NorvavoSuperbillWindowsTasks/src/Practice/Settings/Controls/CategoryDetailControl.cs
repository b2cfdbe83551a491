/*
 * Edits one category record: a general-fields panel is bound to the current row of a supplied
 * DataView, and Save and Cancel buttons report back to the owner through events. The record-type
 * list comes from a separate view, and choosing a type is locked while editing an existing record.
 * Data must be set before Cancel or SaveCategoryDetail runs, because both use the CurrencyManager
 * that setting it creates. Permissions decide whether the panel is read-only.
 */
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using System;
using System.Data;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class CategoryDetailControl : TemplateFormMessagePanelControl
    {
        private CategoryDetailGeneral _general = null;
        private SaveButton _saveButton = null;
        private Button _cancelButton = null;

        private DataView _categoryDV = null;
        private CurrencyManager _categoryCM = null;

        /// <summary>
        /// Setting Editing to true disables the record-type choice, so a type can only be picked
        /// when adding a category.
        /// </summary>
        public override bool Editing
        {
            get { return base.Editing; }
            set
            {
                base.Editing = value;

                _general.CategoryRecordType.Enabled = !value;
            }
        }

        public DataView RecordTypeData
        {
            set
            {
                _general.CategoryRecordType.DataSource = value;
                _general.CategoryRecordType.DisplayMember = "Name";
                _general.CategoryRecordType.ValueMember = "CategoryRecordTypeID";
            }
        }

        public DataView Data
        {
            set
            {
                _categoryDV = value;

                if (_categoryDV != null)
                {
                    // This CurrencyManager tracks the bound row and its pending edit; a null view
                    // leaves it unset.
                    _categoryCM = (CurrencyManager)BindingContext[_categoryDV];

                    BindData();
                }
            }
        }

        public CategoryDetailControl()
            : base()
        {
            _general = new CategoryDetailGeneral();
            _general.Dock = DockStyle.Fill;

            AddControl(_general);

            _saveButton = new UI.Controls.SaveButton();
            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(Event_Save);

            AddButton(_saveButton);

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(Event_Cancel);

            AddButton(_cancelButton);
        }

        protected override void EnforceSecurity()
        {
            if (Editing)
            {
                // Editing an existing category needs the edit permission, while adding one needs
                // the add permission; the Save button follows the resulting ReadOnly.
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.EditDataCollectionCategories);
            }
            else
            {
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.AddDataCollectionCategories);
            }

            _saveButton.Enabled = !ReadOnly;

            base.EnforceSecurity();
        }

        private void BindData()
        {
            if (_categoryDV != null)
            {
                AddBinding(_general.CategoryName, "Text", _categoryDV, "Name");
                AddBinding(_general.Description, "Text", _categoryDV, "Description");
                AddBinding(_general.CategoryRecordType, "SelectedValue", _categoryDV, "CategoryRecordTypeID");
            }

            if (Editing)
            {
                _general.CategoryRecordType.Enabled = false;
            }
        }

        public void SaveCategoryDetail()
        {
            // Commits the bound controls' values into the current row only; persisting them is
            // left to the caller.
            _categoryCM.EndCurrentEdit();
        }

        private void Event_Save(object sender, EventArgs args)
        {
            // Save only notifies subscribers and does not commit the row itself.
            if (Save != null)
            {
                Save(this, EventArgs.Empty);
            }
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            // Pending changes are discarded before Cancel is raised, so subscribers see the row's
            // original values.
            _categoryCM.CancelCurrentEdit();

            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }

        public event EventHandler Save;
        public event EventHandler Cancel;
    }
}
