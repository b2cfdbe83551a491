/*
 * Builds the first page of the patient statement wizard. An HTML header is rendered into a
 * GenericHtmlControl inside topPanel, with the criteria text boxes (Balance, Days, Statements) and
 * the billing-sequence combo box laid out around it and exposed as public fields for the wizard to
 * read. The constructor calls InitializeComponent first, passing two flags that decide which setup
 * hint labels appear. It then picks one of two HTML templates by patient count. A resize handler
 * keeps the HTML control sized to mainPanel, and the text boxes select their whole contents when
 * focused or clicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.UI.Controls.Tasks;
using System.Linq;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Controls
{
    /// <summary>
    /// PatientStatementsSubmitWizardStep1 - used by the patient statement processing wizard.
    /// </summary>
    public class PatientStatementsSubmitWizardStep1 : UserControl
    {
        #region Variables

        /// <summary>
        /// Format arguments are {0} the style markup for the head, {1} the patient count and {2}
        /// the last statement date. The run of line breaks holds vertical space in the page below
        /// the criteria heading.
        /// </summary>
        private const string _step1HtmlFormat =
            "<html>" +
            "<head>{0}</head>" +
            "<body>" +
            "<div class=\"pagetext\"> " +
            "The last batch of <b>{1}</b> patient statements was sent on <b>{2}</b>." +
            "<br/><br/> " +
            "<b>Statement Criteria</b><br/><br/>Send new statements to patients that match the following general criteria:" +
            "<br/><br/><br/><br/><br/><br/><br/>" +
            "<br/>" +
            "<b>Statement Billing Sequence</b>" +
            "<br/><br/>Send new statements via the following methods:" +
            "<br/><br/>" +
            "</div>" +
            "</body>" +
            "</html>";

        /// <summary>
        /// Used when patientCount is 0; only {0} is filled, so the last statement date is not
        /// shown.
        /// </summary>
        private const string _step1NoPreviousBatchHtmlFormat =
            "<html>" +
            "<head>{0}</head>" +
            "<body>" +
            "<div class=\"pagetext\"> " +
            "<b>Statement Criteria</b><br/><br/> Send new statements to patients that match the following general criteria:" +
            "<br/><br/><br/><br/><br/><br/><br/>" +
            "<br/>" +
            "<b>Statement Billing Sequence</b>" +
            "<br/><br/>Send new statements via the following methods:" +
            "<br/><br/>" +
            "</div>" +
            "</body>" +
            "</html>";


        public GenericHtmlControl _htmlControl;
        private Panel mainPanel;
        private Label label2;
        private Label label3;
        public TextBox Balance;
        public TextBox Days;
        private Label label4;
        private Panel inputPanel;
        private Panel topPanel;
        private Label label6;
        private Label label7;
        private Label label8;
        public AutoCompleteComboBox billingSequenceComboBox;
        private Label label5;
        public TextBox Statements;
        private Label label1;
        private string _style = "";
        #endregion

        #region Overrides / Constructors

        public PatientStatementsSubmitWizardStep1(string style, int patientCount, string lastStatementDate, bool emailOptionEnabled, bool mailHouseOptionEnabled)
        {
            // This call is required by the Windows.Forms designer.
            InitializeComponent(emailOptionEnabled, mailHouseOptionEnabled);

            _style = style;
            _htmlControl = new GenericHtmlControl();
            // Together with the extra 30 by 20 pixels added in mainPanel_Resize, this negative
            // offset makes the HTML control overhang mainPanel on every side.
            _htmlControl.Location = new Point(-5, -5);

            if (patientCount == 0)
            {
                _htmlControl.RenderHtml(string.Format(_step1NoPreviousBatchHtmlFormat, _style));
            }
            else
            {
                _htmlControl.RenderHtml(string.Format(_step1HtmlFormat, _style, patientCount, lastStatementDate));

                // Makes room for the extra "last batch" sentence this template adds; for example,
                // inputPanel's top moves from 100 to 145.
                this.inputPanel.Top += 45; //shift dialog down a bit if previous statement was exists

            }



            // Added after the combo box and labels placed in InitializeComponent, so it sits
            // behind them in z-order and they stay visible over the page.
            this.topPanel.Controls.Add(_htmlControl);

        }

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent(bool emailOptionEnabled, bool mailHouseOptionEnabled)
        {
            this.mainPanel = new System.Windows.Forms.Panel();
            this.inputPanel = new System.Windows.Forms.Panel();
            this.billingSequenceComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Days = new System.Windows.Forms.TextBox();
            this.Balance = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.topPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.Statements = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.mainPanel.SuspendLayout();
            this.inputPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.inputPanel);
            this.mainPanel.Controls.Add(this.topPanel);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(5, 5);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(445, 255);
            this.mainPanel.TabIndex = 0;
            this.mainPanel.Resize += new System.EventHandler(this.mainPanel_Resize);
            // 
            // inputPanel
            // 
            this.inputPanel.Controls.Add(this.label5);
            this.inputPanel.Controls.Add(this.Statements);
            this.inputPanel.Controls.Add(this.label1);
            this.inputPanel.Controls.Add(this.label4);
            this.inputPanel.Controls.Add(this.Days);
            this.inputPanel.Controls.Add(this.Balance);
            this.inputPanel.Controls.Add(this.label3);
            this.inputPanel.Controls.Add(this.label2);
            this.inputPanel.Location = new System.Drawing.Point(5, 100);
            this.inputPanel.Name = "inputPanel";
            this.inputPanel.Size = new System.Drawing.Size(420, 111);
            this.inputPanel.TabIndex = 1;
            // 
            // billingSequenceComboBox
            // 
            this.billingSequenceComboBox.FormattingEnabled = true;
            this.billingSequenceComboBox.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.billingSequenceComboBox.Name = "BillingSequenceComboBox";
            this.billingSequenceComboBox.TabIndex = 0;
            this.billingSequenceComboBox.Location = new Point(25, 350);
            this.billingSequenceComboBox.Width = 250;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(350, 43);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(33, 23);
            this.label4.TabIndex = 5;
            this.label4.Text = "days";
            // 
            // Days
            // 
            this.Days.Location = new System.Drawing.Point(295, 42);
            this.Days.Name = "Days";
            this.Days.Size = new System.Drawing.Size(51, 20);
            this.Days.TabIndex = 4;
            this.Days.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.Days.Enter += new System.EventHandler(this.Textbox_Enter);
            this.Days.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Textbox_MouseUp);
            // 
            // Balance
            // 
            this.Balance.Location = new System.Drawing.Point(175, 1);
            this.Balance.Name = "Balance";
            this.Balance.Size = new System.Drawing.Size(70, 20);
            this.Balance.TabIndex = 3;
            this.Balance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.Balance.Enter += new System.EventHandler(this.Textbox_Enter);
            this.Balance.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Textbox_MouseUp);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(18, 43);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(285, 23);
            this.label3.TabIndex = 2;
            this.label3.Text = "That have not received a statement in the last";
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(18, 2);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(165, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "With balance greater than";
            // 
            // topPanel
            // 
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(445, 700);
            this.topPanel.TabIndex = 2;
            this.topPanel.Controls.Add(this.billingSequenceComboBox);
            if (!emailOptionEnabled)
            {
                this.topPanel.Controls.Add(this.label6);
            }

            if (!mailHouseOptionEnabled)
            {
                this.topPanel.Controls.Add(this.label7);
            }
            
            this.topPanel.Controls.Add(this.label8);
            this.topPanel.BorderStyle = BorderStyle.FixedSingle;


            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(18, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(188, 23);
            this.label1.TabIndex = 6;
            this.label1.Text = "and have received fewer than";
            // 
            // Statements
            // 
            this.Statements.Location = new System.Drawing.Point(197, 83);
            this.Statements.Name = "Statements";
            this.Statements.Size = new System.Drawing.Size(51, 20);
            this.Statements.TabIndex = 7;
            this.Statements.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(251, 84);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(95, 23);
            this.label5.TabIndex = 8;
            this.label5.Text = "statements";
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(25, 380);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(700, 50);
            this.label6.TabIndex = 8;
            this.label6.Text = "To enable emailed statements: Set up Portal (Settings > Patient Portal) and Patient Payments (Settings > Patient Payments)";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(25, 420);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(700, 50);
            this.label7.TabIndex = 8;
            this.label7.Text = "To enable statements sent via Norvavo's mailing house: Select Patient Statements from the Mailing House dropdown (Settings > Options > Patient Statement Options)";
            this.label7.BringToFront();
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(25, 500);
            this.label8.Name = "label7";
            this.label8.Size = new System.Drawing.Size(700, 50);
            this.label8.TabIndex = 8;
            this.label8.Text = "Click Show Patients to prepare the list of patients that match the general criteria specified above. You will have an opportunity to exclude one or more specific patients in the next step.";
            this.label8.BringToFront();
            // 
            // PatientStatementsSubmitWizardStep1
            // 
            this.Controls.Add(this.mainPanel);
            this.Name = "PatientStatementsSubmitWizardStep1";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(455, 265);
            this.mainPanel.ResumeLayout(false);
            this.inputPanel.ResumeLayout(false);
            this.inputPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code
        #endregion Dispose

        #endregion Overrides / Constructors

        #region Events / Window Procedures

        /// <summary>
        /// Keeps the HTML control 30 pixels wider and 20 taller than mainPanel; for example, 445 by
        /// 255 becomes 475 by 275.
        /// </summary>
        private void mainPanel_Resize(object sender, EventArgs e)
        {
            _htmlControl.Size = new System.Drawing.Size(mainPanel.Size.Width + 30, mainPanel.Size.Height + 20);
        }

        #endregion Events / Window Procedures

        private void Textbox_Enter(object sender, EventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// Selecting on mouse-up as well keeps the text selected after a click, which would
        /// otherwise leave only a caret after the Enter handler's selection.
        /// </summary>
        private void Textbox_MouseUp(object sender, MouseEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }
    }
}
