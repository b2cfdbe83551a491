/*
 * Hosts a fee schedule editor with two parts: a name and a description bound to a schedules view,
 * and a grid of fees bound to a fees view. It also has find controls and Save, Cancel, Add Code
 * and Remove Code buttons. Setting each data view looks up its currency manager in the form's
 * binding context and binds the matching controls. Setting the fees view also applies permissions.
 * Find, Show All, Save and Cancel first commit or discard pending edits in the bound rows, and
 * every action then raises a matching public event. Searching, saving and adding or removing codes
 * are left to the subscribers of those events.
 */
using System;
using System.Configuration.Assemblies;
using System.Xml;
using System.Windows.Forms;
using System.Data;
using Norvavo.Superbill.Windows.UI.Controls;

using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    public class FeeScheduleDetailControl : TemplateFormControl
    {
        private const int _pageSize = 20;

        /// <summary>
        /// Holds the actual name box, description box, find control and grid; this class only wires
        /// data, permissions and events onto them.
        /// </summary>
        private FeeScheduleDetailGeneral _general;

        private Button _saveButton;
        private Button _cancelButton;
        private Button _addCodeButton;
        private Button _removeCodeButton;

        private XmlDocument _gridSetupData;

        /// <summary>
        /// Supplies the schedule's name and description. Its currency manager is what Save and
        /// Cancel use to commit or discard edits typed into the two text boxes.
        /// </summary>
        DataView _schedulesDV;
        CurrencyManager _schedulesCM;

        /// <summary>
        /// Supplies the fee rows shown in the grid. Its currency manager commits or discards grid
        /// edits before Find, Show All, Save and Cancel raise their events.
        /// </summary>
        DataView _feesDV;
        CurrencyManager _feesCM;

        /// <summary>
        /// Sets the schedules data view.
        /// </summary>
        /// <value>The schedules data view.</value>
        public DataView SchedulesDataView
        {
            set
            {
                _schedulesDV = value;

                if (_schedulesDV != null)
                {
                    // Looking up a DataView in BindingContext returns the CurrencyManager that
                    // tracks the current row and its pending edit for that list, so the cast
                    // holds. A null value is stored but looks up and binds nothing.
                    _schedulesCM = (CurrencyManager)BindingContext[_schedulesDV];
                    BindScheduleData();
                }
            }
        }

        /// <summary>
        /// Sets the fees data view.
        /// </summary>
        /// <value>The fees data view.</value>
        public DataView FeesDataView
        {
            set
            {
                _feesDV = value;

                if (_feesDV != null)
                {
                    // Permissions are applied only here, once the fees grid has its data source;
                    // setting the schedules view does not call EnforceSecurity.
                    _feesCM = (CurrencyManager)BindingContext[_feesDV];
                    BindFeeData();
                    EnforceSecurity();
                }
            }
        }

        /// <summary>
        /// Gets or sets the grid setup data.
        /// </summary>
        /// <value>The grid setup data.</value>
        public XmlDocument GridSetupData
        {
            get
            {
                return _gridSetupData;
            }
            set
            {
                // The document must not be null, because SetupGridData reads from it at once.
                _gridSetupData = value;
                SetupGridData();
            }
        }

        private void SetupGridData()
        {
            // The leading // makes each XPath match the first such element anywhere in the
            // document. A missing node, or one that is not an element, hands the grid null for
            // that part.
            _general.Grid.Columns = _gridSetupData.SelectSingleNode("//grid/columns") as XmlElement;
            _general.Grid.Groups = _gridSetupData.SelectSingleNode("//grid/groups") as XmlElement;
            _general.Grid.Footer = _gridSetupData.SelectSingleNode("//grid/footer") as XmlElement;
        }

        /// <summary>
        /// Gets or sets the find query.
        /// </summary>
        /// <value>The find query.</value>
        public string FindQuery
        {
            get
            {
                return _general.FindControl.SearchText;
            }

            set
            {
                _general.FindControl.SearchText = value;
            }
        }

        internal GroupingGridWithID Grid
        {
            get
            {
                return _general.Grid;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FeeScheduleDetailControl()
        {
            _general = new FeeScheduleDetailGeneral();
            // Find Now and Show All are routed through handlers that commit the pending fee edit
            // before raising FindFees or ShowAllFees.
            _general.FindControl.FindNowClicked += new EventHandler(Event_Find);
            _general.FindControl.ShowAllClicked += new EventHandler(Event_ShowAll);
            _general.Dock = DockStyle.Fill;
            AddControl(_general);

            _saveButton = new Button();
            _saveButton.Text = "Save";
            _saveButton.Click += new EventHandler(Event_Save);
            AddButton(_saveButton);

            _cancelButton = new Button();
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(Event_Cancel);
            AddButton(_cancelButton);

            _addCodeButton = new Button();
            _addCodeButton.Text = "Add Code";
            _addCodeButton.Click += new EventHandler(Event_AddCode);
            AddButton(_addCodeButton);

            _removeCodeButton = new Button();
            _removeCodeButton.Text = "Remove Code";
            _removeCodeButton.Click += new EventHandler(Event_RemoveCode);
            AddButton(_removeCodeButton);
        }

        /// <summary>
        /// Allows the remove.
        /// </summary>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        internal void AllowRemove(bool allow)
        {
            // Lets the owner enable or disable Remove Code directly. A later EnforceSecurity call
            // sets the button again from ReadOnly.
            if (_removeCodeButton != null)
            {
                _removeCodeButton.Enabled = allow;
            }
        }

        #region Security

        /// <summary>
        /// Enforces the security.
        /// </summary>
        protected override void EnforceSecurity()
        {
            // The find permission gates only the Add Code button, not the find controls
            // themselves.
            bool allowFindNowShowAll = SystemSettingsController.HasPermission(SecurityPermission.ver3_FindCPTCodes);

            // When Editing is true, the Save permission decides whether the control is read-only;
            // otherwise the Create permission decides.
            if (Editing)
            {
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.ver3_SaveFeeSchedule);
            }
            else
            {
                ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.ver3_CreateFeeSchedule);
            }

            _saveButton.Enabled = (ReadOnly == false);
            // Example: a user with write permission but without the find permission gets Save and
            // Remove Code enabled, while Add Code stays disabled.
            _addCodeButton.Enabled = (!ReadOnly && allowFindNowShowAll);
            _removeCodeButton.Enabled = (ReadOnly == false);

            // In read-only mode every column entry the grid enumerates is also marked read-only,
            // so cells can't be edited even though the data is bound.
            if (ReadOnly)
            {
                foreach (System.Collections.DictionaryEntry entry in _general.Grid)
                {
                    GroupingGrid.ColumnData columnData = entry.Value as GroupingGrid.ColumnData;
                    columnData.ReadOnly = true;
                }
            }

            // The base version runs after ReadOnly and the buttons have been set here.
            base.EnforceSecurity();
        }

        #endregion

        private void BindScheduleData()
        {
            AddBinding(_general._nameBox, "Text", _schedulesDV, "ScheduleName");
            AddBinding(_general._descriptionBox, "Text", _schedulesDV, "Description");
        }

        private void BindFeeData()
        {
            _general.Grid.DataSource = _feesDV;
        }

        #region Button Events

        private void Event_Find(object sender, EventArgs args)
        {
            // Commits any value still being edited in the current fee row before control passes to
            // the subscriber.
            _feesCM.EndCurrentEdit();

            if (FindFees != null)
            {
                FindFees(this, EventArgs.Empty);
            }
        }

        private void Event_ShowAll(object sender, EventArgs args)
        {
            _feesCM.EndCurrentEdit();

            if (ShowAllFees != null)
            {
                ShowAllFees(this, EventArgs.Empty);
            }
        }

        private void Event_Save(object sender, EventArgs args)
        {
            // Both views must already be set, because both currency managers are used here.
            // Pending text-box and grid edits are committed so that Save subscribers see current
            // values.
            _schedulesCM.EndCurrentEdit();
            _feesCM.EndCurrentEdit();

            if (Save != null)
            {
                Save(this, EventArgs.Empty);
            }
        }

        private void Event_Cancel(object sender, EventArgs args)
        {
            // Discards only the uncommitted edit on each view's current row. Rows already
            // committed are left as they are.
            _schedulesCM.CancelCurrentEdit();
            _feesCM.CancelCurrentEdit();

            if (Cancel != null)
            {
                Cancel(this, EventArgs.Empty);
            }
        }

        private void Event_AddCode(object sender, EventArgs args)
        {
            // Add Code and Remove Code do not touch pending edits; they only raise their events.
            if (AddCode != null)
            {
                AddCode(this, EventArgs.Empty);
            }
        }

        private void Event_RemoveCode(object sender, EventArgs args)
        {
            if (RemoveCode != null)
            {
                RemoveCode(this, EventArgs.Empty);
            }
        }
        #endregion // button events

        #region Events
        /// <summary>
        /// Event handler for FindFees.
        /// </summary>
        public event EventHandler FindFees;

        /// <summary>
        /// Event handler for ShowAllFees.
        /// </summary>
        public event EventHandler ShowAllFees;

        /// <summary>
        /// Event handler for Save.
        /// </summary>
        public event EventHandler Save;

        /// <summary>
        /// Event handler for Cancel.
        /// </summary>
        public event EventHandler Cancel;

        /// <summary>
        /// Event handler for AddCode.
        /// </summary>
        public event EventHandler AddCode;

        /// <summary>
        /// Event handler for RemoveCode.
        /// </summary>
        public event EventHandler RemoveCode;
        #endregion // events
    }
}
