/*
 * A tabbed editor for one contract, with General, Insurance Plans, Fee Schedule, Providers and
 * Locations pages. The constructor builds the tab strip, the panels and child controls, and the
 * command buttons. Clicks and tab changes are passed on through public EventHandler fields to
 * outside code, which supplies the data in _generalDV and then calls BindGeneral. BindGeneral
 * reads the contract type and uses PlansTabVisible to drop the plans tab or rebuild the page
 * order. EnforceSecurity turns the add or save permission, chosen by Editing, into ReadOnly, and
 * that value enables or disables the editing buttons.
 */
#region

using System;
using System.Data;
using System.Windows.Forms;

using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;

using Norvavo.Windows.Forms;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
    #region ContractDetailControl

    public class ContractDetailControl : Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl
    {
        #region Constants

        /// <summary>
        /// Tab titles. PlansTabVisible uses them as keys to find pages in TabPages, and
        /// SelectFeesTab compares the upper-cased fee schedule title, so changing one of these
        /// strings changes those lookups.
        /// </summary>
        public const string _GENERAL_TAB_ = "General";
        public const string _INSURABCE_PLANS_TAB_ = "Insurance Plans";
        public const string _FEE_SCHEDULE_TAB_ = "Fee Schedule";
        public const string _LOCATION_TAB_ = "Locations";
        public const string _DOCTOR_TAB_ = "Providers";

        /// <summary>
        /// Caption given to the Remove button of the plans and locations lists once it has been
        /// moved into the hidden Edit button's place.
        /// </summary>
        private const string _REMOVE_BUTTON_TEXT = "Remove";

        #endregion 

        #region Variables

        private TabStrip _tabs;
        /// <summary>
        /// Each page reference holds the TabStripPage returned by AddTab. Setting PlansTabVisible
        /// to true assigns all four again, so a reference kept elsewhere from an earlier build may
        /// no longer be in the strip.
        /// </summary>
        internal TabStripPage pagePlans;
        internal TabStripPage pageFees;
        internal TabStripPage pageLocation;
        internal TabStripPage pageDoctor;

        /// <summary>
        /// Public so outside code can reach the child editors and their fields directly.
        /// </summary>
        public ContractDetailGeneral _cntrlGeneral;
        public ListDetailControl _cntrlPlans;
        public ContractFeeSchedule _cntrlFeeSchedule;
        public ListDetailControl _cntrlLocations;
        public ListDetailControl _cntrlDoctor;

        private Panel _pnlGeneral;
        internal Panel _pnlPlans;
        private Panel _pnlFeeSchedule;
        private Panel _pnlLocations;
        private Panel _pnlDoctor;
        private SaveButton _saveButton;
        private Button _cancelButton;
        private Button _printButton;
        private Button _importFeeSchedule;
        /// <summary>
        /// Must hold at least one row before BindGeneral runs, because that method reads row 0 for
        /// the contract type.
        /// </summary>
        public DataView _generalDV;
        public DataSet _data;

        private System.ComponentModel.Container components = null;

        #endregion 




        #region Constructor

        public ContractDetailControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // setup child controls created in code

            this._tabs = new TabStrip();
            // Tab changes are re-raised to subscribers through SelectTabPage.
            this._tabs.SelectionChanged += new EventHandler(this.Event_SelectTabPage);

            // The panels must exist before InitGeneral, which registers every tab with its panel.
            // The later Init methods fill those same panel objects, so their content appears on
            // tabs that are already registered.
            this._pnlGeneral = new Panel();
            this._pnlPlans = new Panel();
            this._pnlFeeSchedule = new Panel();
            this._pnlLocations = new Panel();
            this._pnlDoctor = new Panel();

            InitGeneral();
            InitPlans();
            InitFeeSchedule();
            InitLocation();
            InitDoctor();

            this._saveButton = new SaveButton();
            this._saveButton.Text = "Save";
            this._saveButton.Click += new System.EventHandler(this.Event_Save);

            this._cancelButton = new Button();
            this._cancelButton.Text = "Cancel";
            this._cancelButton.Click += new System.EventHandler(this.Event_Cancel);

            this._printButton = new Button();
            this._printButton.Text = "Print";
            this._printButton.Click += new System.EventHandler(this.Event_Print);

            this._importFeeSchedule = new Button();
            this._importFeeSchedule.Text = "Import Fee Schedule...";
            this._importFeeSchedule.Click += new EventHandler(this.Event_ImportFeeSchedule);

            // Buttons are added in this order: Save, Cancel, Print, Import.
            this.AddButton(this._saveButton);
            this.AddButton(this._cancelButton);
            this.AddButton(this._printButton);
            this.AddButton(this._importFeeSchedule);
        }

        #endregion



        #region Security
        protected override void EnforceSecurity()
        {
            // Print rights are checked on their own, separately from whether the control is in
            // edit mode.
            bool canPrint = SystemSettingsController.HasPermission(SecurityPermission.ContractGeneralPrint);

            // An existing contract (Editing) needs save permission; a new one needs add
            // permission. Either result sets ReadOnly.
            if (this.Editing)
            {
                this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.ContractSave);
            }
            else
            {
                this.ReadOnly = !SystemSettingsController.HasPermission(SecurityPermission.ContractAdd);
            }
            // One chained assignment: Save and the plans list's Add and Remove buttons are all
            // enabled only when the control is not ReadOnly.
            this._saveButton.Enabled = this._cntrlPlans.Add.Enabled = this._cntrlPlans.Remove.Enabled = !this.ReadOnly;

            this._printButton.Enabled = canPrint;

            // The base call runs after ReadOnly has been set, so base logic sees the new value.
            base.EnforceSecurity();
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not during
            // finalization.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Location = new System.Drawing.Point(0, 624);
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Size = new System.Drawing.Size(752, 16);
            // 
            // _mainPanel
            // 
            this._mainPanel.DockPadding.Left = 5;
            this._mainPanel.DockPadding.Right = 5;
            this._mainPanel.DockPadding.Top = 10;
            this._mainPanel.Name = "_mainPanel";
            this._mainPanel.Size = new System.Drawing.Size(752, 624);
            // 
            // ContractDetailControl
            // 
            this.Name = "ContractDetailControl";
            this.ResumeLayout(false);

        }
        #endregion

        public void InitGeneral()
        {
            _cntrlGeneral = new ContractDetailGeneral();
            _cntrlGeneral.Dock = DockStyle.Fill;

            _pnlGeneral.Controls.Add(_cntrlGeneral);

            // Registers all five tabs in the order General, Plans, Fees, Providers, Locations.
            // Only the General page's reference is discarded, because it is never removed.
            _tabs.AddTab(_GENERAL_TAB_, _pnlGeneral);
            pagePlans = _tabs.AddTab(_INSURABCE_PLANS_TAB_, _pnlPlans);
            pageFees = _tabs.AddTab(_FEE_SCHEDULE_TAB_, _pnlFeeSchedule);
            pageDoctor = _tabs.AddTab(_DOCTOR_TAB_, _pnlDoctor);
            pageLocation = _tabs.AddTab(_LOCATION_TAB_, _pnlLocations);

            _tabs.Dock = DockStyle.Fill;
            AddControl(_tabs);
        }

        public void InitPlans()
        {

            // The Edit button is hidden and Remove moves into its slot, so the list offers only
            // add and remove.
            _cntrlPlans = new ListDetailControl("Plans");
            _cntrlPlans.BindingContext = this.BindingContext;
            _cntrlPlans.Dock = DockStyle.Fill;
            _cntrlPlans.Edit.Visible = false;
            _cntrlPlans.Remove.Location = _cntrlPlans.Edit.Location;
            _cntrlPlans.Remove.Text = _REMOVE_BUTTON_TEXT;

            // A fixed hint label at (5,5), added to the panel before the list.
            Label l = new Label();
            l.Text = "Add the insurance plans that are associated with this contract.";
            l.Location = new System.Drawing.Point(5, 5);
            l.AutoSize = true;

            _pnlPlans.Controls.Add(l);
            _pnlPlans.Controls.Add(_cntrlPlans);

            // Only the plans list's Add and Remove are forwarded, as Plan_Add and Plan_Delete.
            _cntrlPlans.Add.Click += new System.EventHandler(this.Add_Click);
            _cntrlPlans.Remove.Click += new System.EventHandler(this.Remove_Click);
        }


        public void InitFeeSchedule()
        {
            _cntrlFeeSchedule = new ContractFeeSchedule();
            _cntrlFeeSchedule.BindingContext = this.BindingContext;
            _cntrlFeeSchedule.Dock = DockStyle.Fill;

            _pnlFeeSchedule.Controls.Add(_cntrlFeeSchedule);
        }

        public void InitLocation()
        {

            // Built like the plans list, but no click handlers are attached here.
            _cntrlLocations = new ListDetailControl(_LOCATION_TAB_);
            _cntrlLocations.BindingContext = this.BindingContext;
            _cntrlLocations.Dock = DockStyle.Fill;
            _cntrlLocations.Edit.Visible = false;
            _cntrlLocations.Remove.Location = _cntrlLocations.Edit.Location;
            _cntrlLocations.Remove.Text = _REMOVE_BUTTON_TEXT;

            Label l = new Label();
            l.Text = "Add the locations that are associated with this contract.";
            l.Location = new System.Drawing.Point(5, 5);
            l.AutoSize = true;

            _pnlLocations.Controls.Add(l);
            _pnlLocations.Controls.Add(_cntrlLocations);

        }

        public void InitDoctor()
        {

            // Hides Edit and moves Remove into its place like the other lists, but keeps the
            // list's own Remove caption.
            _cntrlDoctor = new ListDetailControl(_DOCTOR_TAB_);
            _cntrlDoctor.BindingContext = this.BindingContext;
            _cntrlDoctor.Dock = DockStyle.Fill;
            _cntrlDoctor.Edit.Visible = false;
            _cntrlDoctor.Remove.Location = _cntrlDoctor.Edit.Location;

            Label l = new Label();
            l.Text = "Add the providers that are associated with this contract.";
            l.Location = new System.Drawing.Point(5, 5);
            l.AutoSize = true;

            _pnlDoctor.Controls.Add(l);
            _pnlDoctor.Controls.Add(_cntrlDoctor);

        }

        /// <summary>
        /// Binds the General page editors to columns of _generalDV. Dates bind through ObjectValue,
        /// numbers through Value and the check box through Checked.
        /// </summary>
        public void BindGeneral()
        {
            AddBinding(_cntrlGeneral.edtName, "Text", _generalDV, "ContractName");
            AddBinding(_cntrlGeneral.edtDescription, "Text", _generalDV, "Description");
            AddBinding(_cntrlGeneral.edtNotes, "Text", _generalDV, "Notes");
            AddBinding(_cntrlGeneral.edtEffectiveStart, "ObjectValue", _generalDV, "EffectiveStartDate");
            AddBinding(_cntrlGeneral.edtEffectiveEnd, "ObjectValue", _generalDV, "EffectiveEndDate");
            AddBinding(_cntrlGeneral.edtPaperDays, "Value", _generalDV, "NoResponseTriggerPaper");
            AddBinding(_cntrlGeneral.edtElectronicDays, "Value", _generalDV, "NoResponseTriggerElectronic");
            AddBinding(_cntrlGeneral.cbCapiutated, "Checked", _generalDV, "Capitated");
            AddBinding(_cntrlGeneral.edtAnesthesiaTimeIncrement, "Value", _generalDV, "AnesthesiaTimeIncrement");

            // A type of "S" checks the standard option and removes the plans tab. Any other value,
            // including a null column (DBNull turns into an empty string here), checks the
            // specific option and rebuilds the tabs with plans shown.
            if (_generalDV[0]["ContractType"].ToString() == "S")
            {
                _cntrlGeneral.rbStd.Checked = true;
                this.PlansTabVisible = false;
            }
            else
            {
                _cntrlGeneral.rbSpecific.Checked = true;
                this.PlansTabVisible = true;
            }
        }



        #region Events

        /// <summary>
        /// The handlers are plain delegate fields that may have no subscriber, so each one is
        /// checked for null before it is invoked. Each re-raises the event with this control as
        /// sender and EventArgs.Empty.
        /// </summary>
        private void Event_Save(object sender, System.EventArgs e)
        {
            if (this.Save != null)
            {
                this.Save(this, EventArgs.Empty);
            }
        }

        private void Event_Cancel(object sender, System.EventArgs e)
        {
            if (this.Cancel != null)
            {
                this.Cancel(this, EventArgs.Empty);
            }
        }

        private void Event_Print(object sender, System.EventArgs e)
        {
            if (this.Print != null)
            {
                this.Print(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Unlike the other forwarders, this passes on the original sender (the import button) and
        /// its event arguments.
        /// </summary>
        private void Event_ImportFeeSchedule(object sender, EventArgs e)
        {
            if (this.ImportFeeSchedule != null)
            {
                this.ImportFeeSchedule(sender, e);
            }
        }

        private void Add_Click(object sender, System.EventArgs e)
        {
            if (this.Plan_Add != null)
            {
                this.Plan_Add(this, EventArgs.Empty);
            }
        }

        private void Remove_Click(object sender, System.EventArgs e)
        {
            if (this.Plan_Delete != null)
            {
                this.Plan_Delete(this, EventArgs.Empty);
            }
        }

        private void Event_SelectTabPage(object sender, EventArgs e)
        {
            if (this.SelectTabPage != null)
            {
                this.SelectTabPage(this, EventArgs.Empty);
            }
        }


        #endregion


        /// <summary>
        /// Public delegate fields rather than events, so outside code can assign or call them
        /// directly. The `new` on ImportFeeSchedule hides an inherited member with the same name.
        /// </summary>
        public EventHandler Save;
        public EventHandler Cancel;
        public EventHandler Print;
        public new EventHandler ImportFeeSchedule;
        public EventHandler Plan_Add;
        public EventHandler Plan_Delete;
        public EventHandler SelectTabPage;

        /// <summary>
        /// Returns the selected page's title, which a SelectTabPage subscriber can compare with the
        /// tab constants.
        /// </summary>
        public string GetTabPageTitle()
        {
            return this._tabs.SelectedTab.Title;
        }

        /// <summary>
        /// Matches by upper-cased title, for example "Fee Schedule" becomes "FEE SCHEDULE". If the
        /// page is not in the strip, nothing is selected.
        /// </summary>
        public void SelectFeesTab()
        {
            foreach (Crownwood.Magic.Controls.TabPage p in this._tabs.TabPages)
            {
                if (p.Title.ToUpper() == "FEE SCHEDULE")
                {
                    p.Selected = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Starts false even though the constructor adds the plans tab, so the getter reports only
        /// the last value set, not whether the tab is present.
        /// </summary>
        private bool _planstabvisible;

        public bool PlansTabVisible
        {
            get
            {
                return this._planstabvisible;
            }
            set
            {
                this._planstabvisible = value;
                // Hiding removes the plans page if its title is found, then brings page 0
                // (General) into view. Any exception in this branch is swallowed.
                if (!this._planstabvisible)
                {
                    try
                    {
                        if (this._tabs.TabPages[this.pagePlans.Title] != null)
                        {
                            this._tabs.RemoveTab(this.pagePlans);
                        }
                        this._tabs.MakePageVisible(0);
                    }
                    catch
                    { }
                }
                else
                {
                    // Showing removes every page after General that is present and re-adds all
                    // four, so Plans always sits right after General. For example, General, Fees,
                    // Providers, Locations becomes General, Plans, Fees, Providers, Locations.
                    this._tabs.MakePageVisible(0);

                    if (this._tabs.TabPages[this.pagePlans.Title] != null)
                    {
                        this._tabs.RemoveTab(this.pagePlans);
                    }
                    if (this._tabs.TabPages[this.pageFees.Title] != null)
                    {
                        this._tabs.RemoveTab(this.pageFees);
                    }
                    if (this._tabs.TabPages[this.pageDoctor.Title] != null)
                    {
                        this._tabs.RemoveTab(this.pageDoctor);
                    }
                    if (this._tabs.TabPages[this.pageLocation.Title] != null)
                    {
                        this._tabs.RemoveTab(this.pageLocation);
                    }

                    // The same panels and child controls are reused, so their state survives the
                    // rebuild, and the page fields now refer to the new pages.
                    pagePlans = _tabs.AddTab(_INSURABCE_PLANS_TAB_, _pnlPlans);
                    pageFees = _tabs.AddTab(_FEE_SCHEDULE_TAB_, _pnlFeeSchedule);
                    pageDoctor = _tabs.AddTab(_DOCTOR_TAB_, _pnlDoctor);
                    pageLocation = _tabs.AddTab(_LOCATION_TAB_, _pnlLocations);
                }
            }
        }

    }
    #endregion
}
