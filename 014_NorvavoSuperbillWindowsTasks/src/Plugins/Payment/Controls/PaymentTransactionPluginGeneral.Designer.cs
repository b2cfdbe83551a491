namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    using System;
    using System.Windows.Forms;
    using Norvavo.Superbill.Windows.UI.Controls;

    public partial class PaymentTransactionPluginGeneral : UserControl
    {
        private const string BUTTON_TEXT_SHOW_EDIT_ITEM = "More +";
        private const string BUTTON_TEXT_HIDE_EDIT_ITEM = "Hide -";

        private bool _claimDetailMode;

        internal MultilineGrid TransactionsGrid = new MultilineGrid();
        private void ShowEditItemButton_Click(object sender, EventArgs e)
        {
            EditTransactionItemPanel.Visible = !EditTransactionItemPanel.Visible;

            //Change button's text
            this.ShowEditItemButton.Text = EditTransactionItemPanel.Visible ? BUTTON_TEXT_HIDE_EDIT_ITEM : BUTTON_TEXT_SHOW_EDIT_ITEM;

            //Set focus to first relevant control
            if (EditTransactionItemPanel.Visible)
            {
                this.TransactionTypes.Focus();
            }
        }

        internal ToolTip MainToolTip = new ToolTip();

        public PaymentTransactionPluginGeneral()
        {
            InitializeComponent();
            InitControls();
        }

        public bool ClaimDetailMode
        {
            get
            {
                return _claimDetailMode;
            }
            set
            {
                if (_claimDetailMode != value)
                {
                    _claimDetailMode = value;
                    this.BottomPanel.Visible = !_claimDetailMode;
                    if (_claimDetailMode)
                    {
                        this.TransactionsGridPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
                        this.mainPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
                    }
                }
            }
        }

        private void InitControls() {
            this.SuspendLayout();
            this.TransactionsGrid.SuspendLayout();
            // 
            // TransactionsGrid
            // 
            this.TransactionsGrid.AutoFitColumns = true;
            this.TransactionsGrid.BackColor = System.Drawing.SystemColors.Window;
            this.TransactionsGrid.AlternateRowBackColor = System.Drawing.SystemColors.ControlLight;
            this.TransactionsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TransactionsGrid.BoldField = "";
            this.TransactionsGrid.DataSource = null;
            this.TransactionsGrid.DisplayColumnHeaders = true;
            this.TransactionsGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.TransactionsGrid.MaxRowScrollRegions = 10;
            this.TransactionsGrid.MultilineSelectAllowed = false;
            this.TransactionsGrid.Name = "TransactionsGrid";
            this.TransactionsGrid.ReadOnly = true;
            this.TransactionsGrid.ReadOnlyForeColor = System.Drawing.SystemColors.ControlText;
            this.TransactionsGrid.TabIndex = 0;
            this.TransactionsGrid.ResumeLayout();
            this.TransactionsGridPanel.Controls.Add(this.TransactionsGrid);
            this.ResumeLayout();
            //
            // EditTransactionItemPanel
            //
            this.EditTransactionItemPanel.Visible = false;
            this.ShowEditItemButton.Text = BUTTON_TEXT_SHOW_EDIT_ITEM;
            //
            // MainToolTip
            //
            this.MainToolTip.AutoPopDelay = 5000;
            this.MainToolTip.InitialDelay = 1000;
            this.MainToolTip.ReshowDelay = 1000;
            this.MainToolTip.ShowAlways = true;
        }
    }
}
