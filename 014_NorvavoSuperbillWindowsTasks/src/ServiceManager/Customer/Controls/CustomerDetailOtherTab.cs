/*
 * Shows a button for choosing a clearinghouse connection and a read-only link showing the chosen
 * connection's name with a delete option. The control neither picks nor removes a connection
 * itself. It turns the button's Click into the SelectClearinghouseConnection event and the link's
 * DeleteEvent into the DeleteClearinghouseConnection event, and the hosting code handles both and
 * fills the internal link field. Both events pass null as their EventArgs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Norvavo.Superbill.Windows.Tasks.ServiceManager.Customer.Controls
{
    
    
    public class CustomerDetailOtherTab : UserControl
    {
        private Panel _mainPanel;
        internal System.Windows.Forms.Button btnClearinghouseConnection;
        internal Norvavo.Windows.Forms.LinkEditDeletable ClearinghouseConnectionName1;
        private Label label1;
        private Container components;

        /// <summary>
        /// Occurs when the clearinghouse connection button is clicked
        /// </summary>
        public event EventHandler SelectClearinghouseConnection;

        /// <summary>
        /// Occurs when the 'delete' link for a connection name is clicked
        /// </summary>
        public event EventHandler DeleteClearinghouseConnection;

        /// <summary>
        /// Constructor
        /// </summary>
        public CustomerDetailOtherTab()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._mainPanel = new Panel();
            this.label1 = new Label();
            this.ClearinghouseConnectionName1 = new Norvavo.Windows.Forms.LinkEditDeletable();
            this.btnClearinghouseConnection = new System.Windows.Forms.Button();
            this._mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _mainPanel
            // 
            this._mainPanel.Controls.Add(this.label1);
            this._mainPanel.Controls.Add(this.ClearinghouseConnectionName1);
            this._mainPanel.Controls.Add(this.btnClearinghouseConnection);
            this._mainPanel.Location = new Point(5, 5);
            this._mainPanel.Name = "_mainPanel";
            this._mainPanel.Size = new Size(515, 180);
            this._mainPanel.TabIndex = 4;
            // 
            // label1
            // 
            this.label1.Location = new Point(10, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(495, 23);
            this.label1.TabIndex = 15;
            this.label1.Text = "Please click the Clearinghouse Connection... to select Clearinghouse Connection " +
                "for this customer.";
            // 
            // ClearinghouseConnectionName1
            // 
            this.ClearinghouseConnectionName1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Underline, GraphicsUnit.Point, byte.MinValue);
            this.ClearinghouseConnectionName1.ForeColor = SystemColors.HotTrack;
            this.ClearinghouseConnectionName1.HighlightText = true;
            this.ClearinghouseConnectionName1.LinkText = "";
            this.ClearinghouseConnectionName1.Location = new Point(190, 45);
            this.ClearinghouseConnectionName1.Name = "ClearinghouseConnectionName1";
            this.ClearinghouseConnectionName1.ReadOnly = true;
            this.ClearinghouseConnectionName1.RespondToDoubleClick = false;
            this.ClearinghouseConnectionName1.Size = new Size(315, 23);
            this.ClearinghouseConnectionName1.TabIndex = 14;
            this.ClearinghouseConnectionName1.TabStop = false;
            this.ClearinghouseConnectionName1.DeleteEvent += new EventHandler(this.ClearinghouseConnectionName1_DeleteEvent);
            // 
            // btnClearinghouseConnection
            // 
            this.btnClearinghouseConnection.FlatStyle = FlatStyle.Flat;
            this.btnClearinghouseConnection.Location = new Point(10, 45);
            this.btnClearinghouseConnection.Name = "btnClearinghouseConnection";
            this.btnClearinghouseConnection.Size = new Size(170, 23);
            this.btnClearinghouseConnection.TabIndex = 3;
            this.btnClearinghouseConnection.Text = "Clearinghouse Connection...";
            this.btnClearinghouseConnection.Click += new EventHandler(this.btnClearinghouseConnection_Click);
            // 
            // CustomerDetailOtherTab
            // 
            this.Controls.Add(this._mainPanel);
            this.Name = "CustomerDetailOtherTab";
            this.Size = new Size(530, 190);
            this._mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void OnResize(System.EventArgs e)
        {
            ResizePanels();

            base.OnResize(e);
        }

        private void ResizePanels()
        {
            SuspendLayout();

            // Only the width follows the control; the height stays at the designer's 180.
            _mainPanel.Width = Width - 10;

            ResumeLayout(true);
        }

        private void OnSelectClearinghouseConnection()
        {
            // With no subscribers the click does nothing, and handlers receive null rather than
            // EventArgs.Empty as e.
            if(SelectClearinghouseConnection != null)
            {
                SelectClearinghouseConnection(this, null);
            }
        }

        private void btnClearinghouseConnection_Click(object sender, EventArgs e)
        {
            OnSelectClearinghouseConnection();
        }

        /// <summary>
        /// Passes on the link's delete request; this method does not change LinkText itself.
        /// </summary>
        private void ClearinghouseConnectionName1_DeleteEvent(object sender, EventArgs e)
        {
            if(DeleteClearinghouseConnection != null)
            {
                DeleteClearinghouseConnection(this, null);
            }
        }
    }
}
