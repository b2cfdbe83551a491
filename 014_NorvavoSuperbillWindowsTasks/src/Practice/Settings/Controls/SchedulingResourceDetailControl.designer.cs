using System.Windows.Forms;
namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    using System;
    using Norvavo.Superbill.BrokerServer.Definition;
    using Norvavo.Superbill.BrokerServer.Facade;
    using Norvavo.Superbill.Windows.UI.Controls;
    using Norvavo.Superbill.Windows.Tasks.Controllers;
    using Norvavo.Windows.UI.Controls.Tasks;
    using System.Data;
    using System.Windows.Forms;

    public class SchedulingResourceDetailControl : TemplateFormControl
    {
        private SchedulingResourceDetailGeneral _general;
        private SaveButton _saveButton;
        private Button _cancelButton;
        private DataView _resourcesDV;
        private CurrencyManager _resourcesCM;
        private DataView _resourceTypeDV;

        public event EventHandler Save;
        public event EventHandler Cancel;

        public DataView ResourcesDataSource
        {
            set
            {
                _resourcesDV = value;
                if (_resourcesDV != null)
                {
                    _resourcesCM = (CurrencyManager)BindingContext[_resourcesDV];
                    BindResourceData();
                }
            }
        }
        public DataView ResourceTypeDataSource
        {
            set
            {
                _resourceTypeDV = value;
                BindResourceTypeData();
            }
        }

        public SchedulingResourceDetailControl()
        {
            _general = new SchedulingResourceDetailGeneral();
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

        protected override void EnforceSecurity()
        {
            if (Editing)
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.PracticeResourceAdmin);
            else
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.PracticeResourceList);

            _saveButton.Enabled = !ReadOnly;
            base.EnforceSecurity();
        }

        private void BindData()
        {
            if (_resourcesDV != null)
            {
                BindResourceTypeData();
                BindResourceData();
            }
        }

        private void BindResourceTypeData()
        {
            _general.ResourceType.DataSource = _resourceTypeDV;
            _general.ResourceType.DisplayMember = "TypeName";
            _general.ResourceType.ValueMember = "TypeID";
        }

        private void BindResourceData()
        {
            AddBinding(_general.ResourceType, "SelectedValue", _resourcesDV, "PracticeResourceTypeID");
            AddBinding(_general.ResourceName, "Text", _resourcesDV, "ResourceName");
            _general.ResourceName.MaxLength = _resourcesDV.Table.Columns["ResourceName"].MaxLength;
        }

        public void SaveSchedulingResourceDetail()
        {
            _resourcesCM.EndCurrentEdit();
        }

        private void Event_Save(object sender, EventArgs args)
        {
            if (Save != null)
            {
                Save(this, EventArgs.Empty);
            }
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            _resourcesCM.CancelCurrentEdit();
            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }
    }
}
