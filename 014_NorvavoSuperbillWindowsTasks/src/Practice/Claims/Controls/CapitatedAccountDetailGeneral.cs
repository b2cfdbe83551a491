/*
 * Lays out the fields that CapitatedAccountDetailControl binds and wires: account name and memo
 * text boxes at the top, a one-pixel separator line, a panel that holds the payments grid, and Add
 * and Delete buttons beside a total label anchored along the bottom. Members the owner reaches are
 * internal, so only code in this assembly can touch them. The grid is built in the constructor,
 * after InitializeComponent has created the panel it goes into.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Norvavo.Windows.UI.Controls.Tasks;
using Norvavo.Superbill.Windows.Tasks.Controllers;

using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Superbill.BrokerServer.Definition;





namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
	/// <summary>
	/// Summary description for CapitatedAccountDetailGeneral.
	/// </summary>
	public class CapitatedAccountDetailGeneral : System.Windows.Forms.UserControl
    {
		internal GroupingGridWithID PaymentsGrid;
		internal System.Windows.Forms.TextBox Memo;
        private System.Windows.Forms.Label _memo;
		private System.Windows.Forms.Panel _separatorPanel;
        private System.Windows.Forms.Label _accountName;
		private System.Windows.Forms.Panel paymentsPanel;
		internal System.Windows.Forms.Button AddPaymentButton;
		internal System.Windows.Forms.Button RemovePaymentButton;
        internal System.Windows.Forms.Label TotalCapitatedAccountAmountLabel;
        private System.Windows.Forms.Label label2;
        internal System.Windows.Forms.TextBox AccountName;
        
        
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        
		public CapitatedAccountDetailGeneral()
		{
			// This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Add grids to grid panels.
            PaymentsGrid = new GroupingGridWithID();
            // Docking to Fill lets the grid track paymentsPanel, which is anchored on all four
            // sides, so the fixed Location and Size only hold until layout runs.
            PaymentsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            PaymentsGrid.DataSource = null;
            PaymentsGrid.Location = new System.Drawing.Point(0, 0);
            PaymentsGrid.TabIndex = 22;
            PaymentsGrid.TabStop = true;
            PaymentsGrid.Name = "PaymentsGrid";
            // The grid starts read-only with no data until the owner assigns DataSource and runs
            // its security checks.
            PaymentsGrid.ReadOnly = true;
            PaymentsGrid.Size = new System.Drawing.Size(300, 300);
            // The grid is added to paymentsPanel rather than to this control, so it sits between
            // the separator and the bottom buttons.
            paymentsPanel.Controls.Add(PaymentsGrid);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Memo = new System.Windows.Forms.TextBox();            
            this._memo = new System.Windows.Forms.Label();
            this._accountName = new System.Windows.Forms.Label();            
            this._separatorPanel = new System.Windows.Forms.Panel();
			this.paymentsPanel = new System.Windows.Forms.Panel();           
            this.AddPaymentButton = new System.Windows.Forms.Button();
            this.RemovePaymentButton = new System.Windows.Forms.Button();            
            this.TotalCapitatedAccountAmountLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.AccountName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
			// 
			// Memo
			// 
            this.Memo.Location = new System.Drawing.Point(96, 34);
            this.Memo.Name = "Memo";
            this.Memo.Size = new System.Drawing.Size(344, 20);
            this.Memo.TabIndex = 9;
			// 
			// _memo
			// 
            this._memo.Location = new System.Drawing.Point(8, 31);
            this._memo.Name = "_memo";
            this._memo.Size = new System.Drawing.Size(43, 23);
            this._memo.TabIndex = 41;
            this._memo.Text = "Memo:";
            this._memo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
            // _AccountName
			// 
            this._accountName.Location = new System.Drawing.Point(8, 8);
            this._accountName.Name = "_accountName";
            this._accountName.Size = new System.Drawing.Size(88, 23);
            this._accountName.TabIndex = 37;
            this._accountName.Text = "Account Name:";
            this._accountName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// _separatorPanel
			//
            this._separatorPanel.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
            this._separatorPanel.BackColor = System.Drawing.SystemColors.ControlDark;
            this._separatorPanel.Location = new System.Drawing.Point(8, 62);
            this._separatorPanel.Name = "_separatorPanel";
            this._separatorPanel.Size = new System.Drawing.Size(784, 1);
            this._separatorPanel.TabIndex = 2;
			// 
			// paymentsPanel
			// 
            this.paymentsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.paymentsPanel.Location = new System.Drawing.Point(5, 69);
            this.paymentsPanel.Name = "paymentsPanel";
            this.paymentsPanel.Size = new System.Drawing.Size(787, 419);
            this.paymentsPanel.TabIndex = 15;
			// 
            // _addPaymentButton
			// 
            this.AddPaymentButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.AddPaymentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AddPaymentButton.Location = new System.Drawing.Point(8, 496);
            this.AddPaymentButton.Name = "AddPaymentButton";
            this.AddPaymentButton.Size = new System.Drawing.Size(75, 23);
            this.AddPaymentButton.TabIndex = 20;
            this.AddPaymentButton.Text = "Add...";
			// 
            // _removePaymentButton
			// 
            this.RemovePaymentButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.RemovePaymentButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.RemovePaymentButton.Location = new System.Drawing.Point(96, 496);
            this.RemovePaymentButton.Name = "RemovePaymentButton";
            this.RemovePaymentButton.Size = new System.Drawing.Size(75, 23);
            this.RemovePaymentButton.TabIndex = 22;
            this.RemovePaymentButton.Text = "Delete";            

            // 
            // totalCapitatedAccountAmountLabel
            // 
            this.TotalCapitatedAccountAmountLabel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.TotalCapitatedAccountAmountLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TotalCapitatedAccountAmountLabel.Location = new System.Drawing.Point(728, 496);
            this.TotalCapitatedAccountAmountLabel.Name = "TotalCapitatedAccountAmountLabel";
            this.TotalCapitatedAccountAmountLabel.Size = new System.Drawing.Size(64, 23);
            this.TotalCapitatedAccountAmountLabel.TabIndex = 52;
            this.TotalCapitatedAccountAmountLabel.Text = "$250.00";
            this.TotalCapitatedAccountAmountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.label2.Location = new System.Drawing.Point(600, 496);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(128, 23);
            this.label2.TabIndex = 53;
            this.label2.Text = "Total Capitated Amount:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

			// 
            // AccountName
			// 
            this.AccountName.Location = new System.Drawing.Point(96, 7);
            this.AccountName.Name = "AccountName";
            this.AccountName.Size = new System.Drawing.Size(152, 20);
            this.AccountName.TabIndex = 5;                                    

            //
            //CapitatedAccountDetailGeneral
            //            
            this.Controls.Add(this.AccountName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.TotalCapitatedAccountAmountLabel);
            this.Controls.Add(this.RemovePaymentButton);
            this.Controls.Add(this.AddPaymentButton);
            this.Controls.Add(this.paymentsPanel);
            this.Controls.Add(this._separatorPanel);            
            this.Controls.Add(this.Memo);            
			this.Controls.Add(this._memo);
			this.Controls.Add(this._accountName);
			this.Name = "CapitatedAccountDetailGeneral";
            this.Size = new System.Drawing.Size(800, 528);            
			this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
	}
}
