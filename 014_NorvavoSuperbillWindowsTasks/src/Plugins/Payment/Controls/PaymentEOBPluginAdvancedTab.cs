/*
 * Shows items of type EOBInfoItem in a read-only MultilineGrid built in code, inside a user
 * control whose posting panel can be shown or hidden. The constructor runs the designer setup and
 * then Init, which puts the grid into gridPanel. When the customer setting for contracts and fees
 * is on, the expected reimbursement labels are hidden. In that case a "What is this?" tooltip is
 * also placed just right of the expected allowed label, and that label's colour is checked again
 * whenever its text or size changes or new grid data arrives.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Helper;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    public partial class PaymentEOBPluginAdvancedTab : UserControl
    {
        #region accessors

        public object DataSource
        {
            get;
            set;
        }

        /// <summary>
        /// Grid DataSource property
        /// </summary>
        public object GridData
        {
            set
            {
                // SyncTooltip exists only when the constructor created it, and
                // validate_allowedValue_Changed moves it, so the check keeps the tooltip from
                // being used while it is null.
                _grid.DataSource = value;
                if (SyncTooltip != null)
                {
                    validate_allowedValue_Changed(this, EventArgs.Empty);
                }
            }
        }

        private IList<EOBInfoItem> ERAList
        {
            get
            {
                // If no source is bound or it is not an IList<EOBInfoItem>, an empty list is used,
                // so callers can loop over it without a null check.
                return _grid.DataSource as IList<EOBInfoItem> ?? new List<EOBInfoItem>();
            }
        }

        public System.Xml.XmlDocument GridColumns
        {
            set
            {
                _grid.Columns = value.SelectSingleNode("//grid/columns") as System.Xml.XmlElement;
            }
        }

        public MultilineGrid Grid
        {
            get { return _grid; }
        }

        #endregion

        #region instance variables

        private const string _ToggleHide = "Hide -";
        private const string _ToggleMore = "More +";
        public UI.Controls.UnderlinedTooltips SyncTooltip;

        #endregion

        #region member variables

        /// <summary>
        /// Created here rather than by the designer; Init sets it up and docks it into gridPanel.
        /// </summary>
        MultilineGrid _grid = new Windows.UI.Controls.MultilineGrid();

        #endregion

        #region constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public PaymentEOBPluginAdvancedTab()
        {
            InitializeComponent();
            Init();
            // The setting is read once, at construction, so the layout chosen here stays for the
            // life of the control.
            if (CustomerSettingsController.AreContractsFeesEnhancementsEnabled)
            {
                ExpectedReimbursedLabel.Visible = false;
                ExpectedReimbursed.Visible = false;
                createsTooltipItem();
                ExpectedAllowed.TextAlign = ContentAlignment.MiddleLeft;
                ExpectedAllowed.SizeChanged += validate_allowedValue_Changed;
                ExpectedAllowed.TextChanged += validate_allowedValue_Changed;
            }

        }
        #endregion

        #region Methods
        /// <summary>
        /// Takes the Amount of the first "Allowed" item and formats it with the invariant culture,
        /// then compares that text with the label's text. For example, if the amount formats as
        /// "80", a label of "80" or "-" stays black and a label of "80.00" turns red. With no
        /// Allowed item the expected text is empty, so an empty label also stays black.
        /// </summary>
        protected void validate_allowedValue_Changed(object obj, EventArgs e)
        {
            var allowedAmountFromServer = string.Empty;
            foreach (EOBInfoItem item in ERAList)
            {
                if (item.Type == "Allowed")
                {
                    allowedAmountFromServer = item.Amount.ToString(CultureInfo.InvariantCulture);
                    break;
                }
            }

            if (ExpectedAllowed.Text == allowedAmountFromServer || ExpectedAllowed.Text == "-")
            {
                ExpectedAllowed.ForeColor = Color.Black;
            }
            else
            {
                ExpectedAllowed.ForeColor = Color.Red;
            }

            // ExpectedAllowed auto-sizes, so its width changes with its text; moving the tooltip
            // here keeps it next to the label's right edge.
            SyncTooltip.Location = new Point(
                ExpectedAllowed.Location.X + ExpectedAllowed.Width,
                ExpectedAllowed.Location.Y);
        }

        /// <summary>
        /// The tooltip is added to topPanel, the label's parent, so both locations are in the same
        /// coordinates.
        /// </summary>
        public void createsTooltipItem()
        {
            SyncTooltip = new Windows.UI.Controls.UnderlinedTooltips
            {
                PipedText = "|(What is this?)|",
                AlternativeTitle = "Expected Allowed ",
                TooltipText = new[] {"This is the allowed amount per your contract with the insurance company. \r\n\r\n" +
                               "To populate this value, set up a Contract Rate in Contracts and Fees for this payer with the corresponding procedure codes and allowed amounts.\r\n\r\n" +
                               "Please note: The expected allowed amount may differ when posting secondary or tertiary insurance payments."}
            };

            SyncTooltip.Location = new Point(ExpectedAllowed.Location.X + ExpectedAllowed.Width,
                ExpectedAllowed.Location.Y);
            SyncTooltip.Visible = true;
            topPanel.Controls.Add(SyncTooltip);
            SyncTooltip.Show();
        }

        /// <summary>
        /// Refresh Grid rows
        /// </summary>
        public void RefreshGrid()
        {
            // Refreshes only when a source is bound; Init starts the grid with a null source.
            if (_grid.DataSource != null)
            {
                _grid.BindingManager.Refresh();
                _grid.RefreshRows();
            }
        }

        /// <summary>
        /// Only opens the panel; if it is already visible nothing changes, so the toggle text stays
        /// correct.
        /// </summary>
        public void ShowPostingPanel()
        {
            if (!postingPanel.Visible)
            {
                TogglePostingPanel();
            }
        }
        #endregion

        #region private methods
        private void Init()
        {
            // Every panel is suspended while the grid is set up and added, and then resumed in
            // reverse order, so layout runs once at the end.
            SuspendLayout();
            mainPanel.SuspendLayout();
            topPanel.SuspendLayout();
            gridPanel.SuspendLayout();
            postingPanel.SuspendLayout();
            bottomPanel.SuspendLayout();

            _grid.BackColor = SystemColors.Window;
            _grid.Dock = DockStyle.Fill;
            _grid.BoldField = "";
            _grid.DataSource = null;
            _grid.DisplayColumnHeaders = true;
            _grid.GridLineStyle = DataGridLineStyle.None;
            _grid.MaxRowScrollRegions = 10;
            _grid.MultilineSelectAllowed = false;
            _grid.Name = "_grid";
            _grid.ReadOnly = true;
            _grid.ReadOnlyForeColor = SystemColors.ControlText;
            _grid.TabIndex = 0;

            gridPanel.Controls.Add(_grid);

            // Replaces the designer's fixed date with today's date.
            AdjudicationDatePicker.ObjectValue = DateTime.Today;

            bottomPanel.ResumeLayout();
            postingPanel.ResumeLayout();
            gridPanel.ResumeLayout();
            topPanel.ResumeLayout();
            mainPanel.ResumeLayout();
            ResumeLayout();
        }
        #endregion

        #region EventHandlers
        private void ToggleButton_Click(object sender, EventArgs e)
        {
            TogglePostingPanel();
        }
        #endregion

        #region helper methods

        /// <summary>
        /// The button text is chosen from the current visibility before it is flipped, so it names
        /// what the next click will do: "Hide -" while the panel is open and "More +" while it is
        /// closed.
        /// </summary>
        private void TogglePostingPanel()
        {
            //Toggle button text
            if (postingPanel.Visible)
            {
                ToggleButton.Text = _ToggleMore;
            }
            else
            {
                ToggleButton.Text = _ToggleHide;
            }
            //Toggle region visiblity
            postingPanel.Visible = !postingPanel.Visible;
        }

        #endregion

    }
}
