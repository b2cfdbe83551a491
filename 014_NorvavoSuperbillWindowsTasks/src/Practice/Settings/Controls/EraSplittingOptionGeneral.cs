/*
 * A designer-built editor with a checkbox that shows or hides a panel. The panel holds the
 * claim-count spin box, its range hint and a hidden error label, and a Learn More link sits beside
 * the checkbox. The owning control reads and writes the internal fields directly and toggles
 * errorMessage itself.
 */
using System;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using System.ComponentModel;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Settings.Controls
{
  public class EraSplittingOptionGeneral : System.Windows.Forms.UserControl
  {
    private Label message;
    internal CheckBox chkEraSplitting;
    internal Panel pnlCloseOption;
    internal NumericUpDown claimsNumber;
    internal string learnMoreUrl;
    private LinkLabel learnMoreLink;
    private Label label1;
    internal Label errorMessage;
    private System.ComponentModel.Container components = null;

    public EraSplittingOptionGeneral()
    {
      InitializeComponent();
    }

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

    private void InitializeComponent()
    {
      this.chkEraSplitting = new System.Windows.Forms.CheckBox();
      this.message = new System.Windows.Forms.Label();
      this.pnlCloseOption = new System.Windows.Forms.Panel();
      this.errorMessage = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.claimsNumber = new System.Windows.Forms.NumericUpDown();
      this.learnMoreLink = new System.Windows.Forms.LinkLabel();
      this.pnlCloseOption.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.claimsNumber)).BeginInit();
      this.SuspendLayout();
      this.chkEraSplitting.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.chkEraSplitting.Location = new System.Drawing.Point(15, 5);
      this.chkEraSplitting.Name = "chkEraSplitting";
      this.chkEraSplitting.Size = new System.Drawing.Size(176, 20);
      this.chkEraSplitting.TabIndex = 0;
      this.chkEraSplitting.Text = "Enable automatic ERA Splitting";
      this.chkEraSplitting.CheckStateChanged += new System.EventHandler(this.chkEraSplitting_CheckStateChanged);
      // 
      // message
      // 
      this.message.Location = new System.Drawing.Point(17, 26);
      this.message.Name = "message";
      this.message.Size = new System.Drawing.Size(558, 18);
      this.message.TabIndex = 5;
      this.message.Text = "(Number must be between 50 and 450)";
      // 
      // pnlCloseOption
      // 
      this.pnlCloseOption.Controls.Add(this.errorMessage);
      this.pnlCloseOption.Controls.Add(this.label1);
      this.pnlCloseOption.Controls.Add(this.claimsNumber);
      this.pnlCloseOption.Controls.Add(this.message);
      this.pnlCloseOption.Location = new System.Drawing.Point(11, 23);
      this.pnlCloseOption.Name = "pnlCloseOption";
      this.pnlCloseOption.Size = new System.Drawing.Size(638, 190);
      this.pnlCloseOption.TabIndex = 6;
      this.pnlCloseOption.Visible = false;
      // 
      // errorMessage
      // 
      this.errorMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.errorMessage.ForeColor = System.Drawing.Color.DarkRed;
      this.errorMessage.Location = new System.Drawing.Point(17, 69);
      this.errorMessage.Name = "errorMessage";
      this.errorMessage.Size = new System.Drawing.Size(211, 18);
      this.errorMessage.TabIndex = 9;
      this.errorMessage.Text = "Please enter a number between 50 - 450";
      this.errorMessage.Visible = false;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(17, 8);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(222, 18);
      this.label1.TabIndex = 8;
      this.label1.Text = "Enter max number of claims per ERA report";
      // 
      // claimsNumber
      // 
      this.claimsNumber.Location = new System.Drawing.Point(17, 46);
      this.claimsNumber.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.claimsNumber.Name = "claimsNumber";
      this.claimsNumber.Size = new System.Drawing.Size(248, 20);
      this.claimsNumber.TabIndex = 6;
      // 
      // learnMoreLink
      // 
      this.learnMoreLink.AutoSize = true;
      this.learnMoreLink.Location = new System.Drawing.Point(197, 7);
      this.learnMoreLink.Name = "learnMoreLink";
      this.learnMoreLink.Size = new System.Drawing.Size(61, 13);
      this.learnMoreLink.TabIndex = 7;
      this.learnMoreLink.TabStop = true;
      this.learnMoreLink.Text = "Learn More";
      this.learnMoreLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LearnMoreLink_LinkClicked);
      // 
      // EraSplittingOptionGeneral
      // 
      this.Controls.Add(this.pnlCloseOption);
      this.Controls.Add(this.chkEraSplitting);
      this.Controls.Add(this.learnMoreLink);
      this.Name = "EraSplittingOptionGeneral";
      this.Size = new System.Drawing.Size(685, 216);
      this.pnlCloseOption.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.claimsNumber)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private void chkEraSplitting_CheckStateChanged(object sender, EventArgs e)
    {
      if (chkEraSplitting.Checked)
      {
        pnlCloseOption.Visible = true;
      }
      else
      {
        pnlCloseOption.Visible = false;
      }
    }

    private void LearnMoreLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      this.learnMoreLink.LinkVisited = true;
      // Opens learnMoreUrl through the shell, so the owner must set it through HelpLink before the
      // link is clicked.
      System.Diagnostics.Process.Start(learnMoreUrl);
    }
  }
}
