#region

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

#endregion

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment.Controls
{
    public partial class PaymentNavigationPluginGeneral
    {
        private void InitializeComponent()
        {
            this.TopPanel = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.SearchTextBox = new System.Windows.Forms.TextBox();
            this.UnappliedPaymentAmountLabel = new System.Windows.Forms.Label();
            this.PaymentAmountLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.PatientSearchComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.EncounterFiltersComboBox = new Norvavo.Superbill.Windows.UI.Controls.AutoCompleteComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BottomPanel = new System.Windows.Forms.Panel();
            this.EncountersAndChargesPanel = new System.Windows.Forms.Panel();
            this.EncountersPanel = new System.Windows.Forms.Panel();
            this.EncounterDetailsPanel = new System.Windows.Forms.Panel();
            this.EncountersToServiceLinesGridPanel = new System.Windows.Forms.Panel();
            this.ServiceLinesSimpleGridPanel = new System.Windows.Forms.Panel();
            this.EncountersGridPanel = new System.Windows.Forms.Panel();
            this.ServiceLinesExtendedGridPanel = new System.Windows.Forms.Panel();
            this.PatientAlertPanel = new System.Windows.Forms.Panel();
            this.SelectPatientPanel = new System.Windows.Forms.Panel();
            this.PatientsPanel = new System.Windows.Forms.Panel();
            this.TopPanel.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            this.EncountersAndChargesPanel.SuspendLayout();
            this.EncountersPanel.SuspendLayout();
            this.EncounterDetailsPanel.SuspendLayout();
            this.EncountersToServiceLinesGridPanel.SuspendLayout();
            this.SelectPatientPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // TopPanel
            // 
            this.TopPanel.Controls.Add(this.label5);
            this.TopPanel.Controls.Add(this.SearchTextBox);
            this.TopPanel.Controls.Add(this.UnappliedPaymentAmountLabel);
            this.TopPanel.Controls.Add(this.PaymentAmountLabel);
            this.TopPanel.Controls.Add(this.label2);
            this.TopPanel.Controls.Add(this.PatientSearchComboBox);
            this.TopPanel.Controls.Add(this.EncounterFiltersComboBox);
            this.TopPanel.Controls.Add(this.label1);
            this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopPanel.Location = new System.Drawing.Point(0, 0);
            this.TopPanel.Margin = new System.Windows.Forms.Padding(0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(802, 31);
            this.TopPanel.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(662, 8);
            this.label5.Margin = new System.Windows.Forms.Padding(0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(58, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Unapplied:";
            // 
            // SearchTextBox
            // 
            this.SearchTextBox.Location = new System.Drawing.Point(110, 5);
            this.SearchTextBox.Margin = new System.Windows.Forms.Padding(5);
            this.SearchTextBox.MaxLength = 50;
            this.SearchTextBox.Name = "SearchTextBox";
            this.SearchTextBox.Size = new System.Drawing.Size(90, 20);
            this.SearchTextBox.TabIndex = 1;
            // 
            // UnappliedPaymentAmountLabel
            // 
            this.UnappliedPaymentAmountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.UnappliedPaymentAmountLabel.Location = new System.Drawing.Point(723, 8);
            this.UnappliedPaymentAmountLabel.Name = "UnappliedPaymentAmountLabel";
            this.UnappliedPaymentAmountLabel.Size = new System.Drawing.Size(76, 13);
            this.UnappliedPaymentAmountLabel.TabIndex = 7;
            this.UnappliedPaymentAmountLabel.Text = "$0,000,000.00";
            this.UnappliedPaymentAmountLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // PaymentAmountLabel
            // 
            this.PaymentAmountLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PaymentAmountLabel.Location = new System.Drawing.Point(515, 8);
            this.PaymentAmountLabel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.PaymentAmountLabel.Name = "PaymentAmountLabel";
            this.PaymentAmountLabel.Size = new System.Drawing.Size(76, 13);
            this.PaymentAmountLabel.TabIndex = 5;
            this.PaymentAmountLabel.Text = "$0,000,000.00";
            this.PaymentAmountLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(463, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Amount:";
            // 
            // PatientSearchComboBox
            // 
            this.PatientSearchComboBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.PatientSearchComboBox.FormattingEnabled = true;
            this.PatientSearchComboBox.Location = new System.Drawing.Point(5, 5);
            this.PatientSearchComboBox.Margin = new System.Windows.Forms.Padding(5);
            this.PatientSearchComboBox.Name = "PatientSearchComboBox";
            this.PatientSearchComboBox.Size = new System.Drawing.Size(95, 21);
            this.PatientSearchComboBox.TabIndex = 0;
            // 
            // EncounterFiltersComboBox
            // 
            this.EncounterFiltersComboBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.EncounterFiltersComboBox.FormattingEnabled = true;
            this.EncounterFiltersComboBox.Location = new System.Drawing.Point(281, 5);
            this.EncounterFiltersComboBox.Margin = new System.Windows.Forms.Padding(5);
            this.EncounterFiltersComboBox.MaxDropDownItems = 10;
            this.EncounterFiltersComboBox.Name = "EncounterFiltersComboBox";
            this.EncounterFiltersComboBox.Size = new System.Drawing.Size(125, 21);
            this.EncounterFiltersComboBox.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(210, 8);
            this.label1.Margin = new System.Windows.Forms.Padding(5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Show Only:";
            // 
            // BottomPanel
            // 
            this.BottomPanel.Controls.Add(this.EncountersAndChargesPanel);
            this.BottomPanel.Controls.Add(this.SelectPatientPanel);
            this.BottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BottomPanel.Location = new System.Drawing.Point(0, 31);
            this.BottomPanel.Name = "BottomPanel";
            this.BottomPanel.Size = new System.Drawing.Size(802, 327);
            this.BottomPanel.TabIndex = 3;
            // 
            // EncountersAndChargesPanel
            // 
            this.EncountersAndChargesPanel.Controls.Add(this.EncountersPanel);
            this.EncountersAndChargesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EncountersAndChargesPanel.Location = new System.Drawing.Point(205, 0);
            this.EncountersAndChargesPanel.Margin = new System.Windows.Forms.Padding(0);
            this.EncountersAndChargesPanel.Name = "EncountersAndChargesPanel";
            this.EncountersAndChargesPanel.Size = new System.Drawing.Size(597, 327);
            this.EncountersAndChargesPanel.TabIndex = 3;
            // 
            // EncountersPanel
            // 
            this.EncountersPanel.Controls.Add(this.EncounterDetailsPanel);
            this.EncountersPanel.Controls.Add(this.PatientAlertPanel);
            this.EncountersPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EncountersPanel.Location = new System.Drawing.Point(0, 0);
            this.EncountersPanel.Name = "EncountersPanel";
            this.EncountersPanel.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.EncountersPanel.Size = new System.Drawing.Size(597, 327);
            this.EncountersPanel.TabIndex = 2;
            // 
            // EncounterDetailsPanel
            // 
            this.EncounterDetailsPanel.Controls.Add(this.EncountersToServiceLinesGridPanel);
            this.EncounterDetailsPanel.Controls.Add(this.ServiceLinesExtendedGridPanel);
            this.EncounterDetailsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EncounterDetailsPanel.Location = new System.Drawing.Point(0, 31);
            this.EncounterDetailsPanel.Name = "EncounterDetailsPanel";
            this.EncounterDetailsPanel.Size = new System.Drawing.Size(597, 296);
            this.EncounterDetailsPanel.TabIndex = 1;
            // 
            // EncountersToServiceLinesGridPanel
            // 
            this.EncountersToServiceLinesGridPanel.Controls.Add(this.ServiceLinesSimpleGridPanel);
            this.EncountersToServiceLinesGridPanel.Controls.Add(this.EncountersGridPanel);
            this.EncountersToServiceLinesGridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EncountersToServiceLinesGridPanel.Location = new System.Drawing.Point(0, 0);
            this.EncountersToServiceLinesGridPanel.Name = "EncountersToServiceLinesGridPanel";
            this.EncountersToServiceLinesGridPanel.Size = new System.Drawing.Size(597, 296);
            this.EncountersToServiceLinesGridPanel.TabIndex = 3;
            // 
            // ServiceLinesSimpleGridPanel
            // 
            this.ServiceLinesSimpleGridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ServiceLinesSimpleGridPanel.Location = new System.Drawing.Point(155, 0);
            this.ServiceLinesSimpleGridPanel.Margin = new System.Windows.Forms.Padding(5);
            this.ServiceLinesSimpleGridPanel.Name = "ServiceLinesSimpleGridPanel";
            this.ServiceLinesSimpleGridPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.ServiceLinesSimpleGridPanel.Size = new System.Drawing.Size(442, 296);
            this.ServiceLinesSimpleGridPanel.TabIndex = 2;
            // 
            // EncountersGridPanel
            // 
            this.EncountersGridPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.EncountersGridPanel.Location = new System.Drawing.Point(0, 0);
            this.EncountersGridPanel.Margin = new System.Windows.Forms.Padding(3, 3, 4, 3);
            this.EncountersGridPanel.Name = "EncountersGridPanel";
            this.EncountersGridPanel.Padding = new System.Windows.Forms.Padding(0, 0, 8, 5);
            this.EncountersGridPanel.Size = new System.Drawing.Size(155, 296);
            this.EncountersGridPanel.TabIndex = 1;
            // 
            // ServiceLinesExtendedGridPanel
            // 
            this.ServiceLinesExtendedGridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ServiceLinesExtendedGridPanel.Location = new System.Drawing.Point(0, 0);
            this.ServiceLinesExtendedGridPanel.Name = "ServiceLinesExtendedGridPanel";
            this.ServiceLinesExtendedGridPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.ServiceLinesExtendedGridPanel.Size = new System.Drawing.Size(597, 296);
            this.ServiceLinesExtendedGridPanel.TabIndex = 2;
            // 
            // PatientAlertPanel
            // 
            this.PatientAlertPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.PatientAlertPanel.Location = new System.Drawing.Point(0, 5);
            this.PatientAlertPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.PatientAlertPanel.Name = "PatientAlertPanel";
            this.PatientAlertPanel.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.PatientAlertPanel.Size = new System.Drawing.Size(597, 26);
            this.PatientAlertPanel.TabIndex = 0;
            // 
            // SelectPatientPanel
            // 
            this.SelectPatientPanel.Controls.Add(this.PatientsPanel);
            this.SelectPatientPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.SelectPatientPanel.Location = new System.Drawing.Point(0, 0);
            this.SelectPatientPanel.Margin = new System.Windows.Forms.Padding(0);
            this.SelectPatientPanel.Name = "SelectPatientPanel";
            this.SelectPatientPanel.Size = new System.Drawing.Size(205, 327);
            this.SelectPatientPanel.TabIndex = 2;
            // 
            // PatientsPanel
            // 
            this.PatientsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PatientsPanel.Location = new System.Drawing.Point(5, 5);
            this.PatientsPanel.Margin = new System.Windows.Forms.Padding(5);
            this.PatientsPanel.Name = "PatientsPanel";
            this.PatientsPanel.Size = new System.Drawing.Size(195, 317);
            this.PatientsPanel.TabIndex = 2;
            // 
            // PaymentNavigationPluginGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.BottomPanel);
            this.Controls.Add(this.TopPanel);
            this.Name = "PaymentNavigationPluginGeneral";
            this.Size = new System.Drawing.Size(802, 358);
            this.TopPanel.ResumeLayout(false);
            this.TopPanel.PerformLayout();
            this.BottomPanel.ResumeLayout(false);
            this.EncountersAndChargesPanel.ResumeLayout(false);
            this.EncountersPanel.ResumeLayout(false);
            this.EncounterDetailsPanel.ResumeLayout(false);
            this.EncountersToServiceLinesGridPanel.ResumeLayout(false);
            this.SelectPatientPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Private Class Fields

        private IContainer components;
        private Panel TopPanel;
        private Label label5;
        internal TextBox SearchTextBox;
        internal Label UnappliedPaymentAmountLabel;
        internal Label PaymentAmountLabel;
        private Label label2;
        internal AutoCompleteComboBox PatientSearchComboBox;
        internal AutoCompleteComboBox EncounterFiltersComboBox;
        private Label label1;
        private Panel BottomPanel;
        private Panel EncountersAndChargesPanel;
        private Panel EncountersPanel;
        private Panel EncounterDetailsPanel;
        internal Panel EncountersToServiceLinesGridPanel;
        private Panel ServiceLinesSimpleGridPanel;
        private Panel EncountersGridPanel;
        internal Panel ServiceLinesExtendedGridPanel;
        internal Panel PatientAlertPanel;
        private Panel SelectPatientPanel;
        private Panel PatientsPanel;

        #endregion
    }
}
