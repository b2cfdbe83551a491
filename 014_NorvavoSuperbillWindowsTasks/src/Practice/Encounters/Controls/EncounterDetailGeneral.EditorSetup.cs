/*
 * Configures the encounter detail editors: their positions, sizes, tab order, date masks, lookup
 * columns and the layout items for the additional diagnosis codes. Box 19's maximum length comes
 * from a customer feature flag at run time (71 when enabled, otherwise 51).
 */
#region Using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using DevExpress.Data.Mask;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using Infragistics.Win.UltraWinGrid;
using Norvavo.BusinessRule.Engine;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.DocumentManagementServer.Client;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.UI.Controllers;
using Norvavo.Windows.Tasks;
using ClaimRejectionCodeSupport.Models;
using Norvavo.Superbill.Windows.Tasks.Forms;
using Norvavo.Windows.UI.Controls;
using Norvavo.Superbill.Windows.Tasks.Properties;
using Norvavo.Windows.UI.Controls.Tasks;

#endregion


namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailGeneral : UserControl
    {
        /// <summary>
        /// Also wires the customize-button, checkbox and help-label handlers; the orphan diagnosis
        /// lookups write bound data on every property change.
        /// </summary>
        private void InitializeComponentPart3()
        {
            this.listCRC3CodesSelected.Location = new System.Drawing.Point(499, 1240);
            this.listCRC3CodesSelected.MaximumSize = new System.Drawing.Size(0, 148);
            this.listCRC3CodesSelected.MinimumSize = new System.Drawing.Size(0, 148);
            this.listCRC3CodesSelected.Multiple = System.Windows.Forms.SelectionMode.One;
            this.listCRC3CodesSelected.Name = "listCRC3CodesSelected";
            this.listCRC3CodesSelected.SelectedIndex = -1;
            this.listCRC3CodesSelected.SelectedValue = null;
            this.listCRC3CodesSelected.Size = new System.Drawing.Size(481, 148);
            this.listCRC3CodesSelected.TabIndex = 11;
            // 
            // txtStretcherPurpose
            // 
            this.txtStretcherPurpose.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                                                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStretcherPurpose.Location = new System.Drawing.Point(622, 1042);
            this.txtStretcherPurpose.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.txtStretcherPurpose.Multiline = true;
            this.txtStretcherPurpose.Name = "txtStretcherPurpose";
            this.txtStretcherPurpose.Size = new System.Drawing.Size(358, 193);
            this.txtStretcherPurpose.TabIndex = 9;
            // 
            // EndTimePicker
            // 
            this.EndTimePicker.Date = new System.DateTime(2005, 8, 4, 0, 0, 0, 0);
            this.EndTimePicker.DatePicker = null;
            this.EndTimePicker.Location = new System.Drawing.Point(129, 1215);
            this.EndTimePicker.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.EndTimePicker.MaximumSize = new System.Drawing.Size(0, 20);
            this.EndTimePicker.Name = "EndTimePicker";
            this.EndTimePicker.Size = new System.Drawing.Size(360, 20);
            this.EndTimePicker.TabIndex = 17;
            // 
            // StartTimePicker
            // 
            this.StartTimePicker.Date = new System.DateTime(2005, 8, 4, 0, 0, 0, 0);
            this.StartTimePicker.DatePicker = null;
            this.StartTimePicker.Location = new System.Drawing.Point(129, 1190);
            this.StartTimePicker.Margin = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.StartTimePicker.MaximumSize = new System.Drawing.Size(0, 20);
            this.StartTimePicker.Name = "StartTimePicker";
            this.StartTimePicker.Size = new System.Drawing.Size(360, 20);
            this.StartTimePicker.TabIndex = 15;
            // 
            // edtHospDTEnd1
            // 
            this.edtHospDTEnd1.DefaultToCurrentYear = true;
            this.edtHospDTEnd1.EditValue = null;
            this.edtHospDTEnd1.Location = new System.Drawing.Point(622, 685);
            this.edtHospDTEnd1.Name = "edtHospDTEnd1";
            this.edtHospDTEnd1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtHospDTEnd1.Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Optimistic;
            this.edtHospDTEnd1.Properties.Mask.EditMask = "(0?[1-9]|1[012])/([012]?[1-9]|[123]0|31)/([123][0-9])?[0-9][0-9]";
            this.edtHospDTEnd1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.edtHospDTEnd1.Properties.NullText = "None";
            this.edtHospDTEnd1.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edtHospDTEnd1.Size = new System.Drawing.Size(361, 20);
            this.edtHospDTEnd1.StyleController = this.LayoutControl;
            this.edtHospDTEnd1.TabIndex = 122;
            // 
            // txtAmbRoundTrip
            // 
            this.txtAmbRoundTrip.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                                                    | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAmbRoundTrip.Location = new System.Drawing.Point(622, 895);
            this.txtAmbRoundTrip.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.txtAmbRoundTrip.Multiline = true;
            this.txtAmbRoundTrip.Name = "txtAmbRoundTrip";
            this.txtAmbRoundTrip.Size = new System.Drawing.Size(358, 142);
            this.txtAmbRoundTrip.TabIndex = 7;
            // 
            // listCRC3Codes
            // 
            this.listCRC3Codes.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                                                    | System.Windows.Forms.AnchorStyles.Left)
                                                                   | System.Windows.Forms.AnchorStyles.Right)));
            this.listCRC3Codes.BackColor = System.Drawing.Color.White;
            this.listCRC3Codes.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.listCRC3Codes.Caption = "Available";
            this.listCRC3Codes.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 8.24F);
            this.listCRC3Codes.CaptionFontColor = System.Drawing.SystemColors.ControlText;
            this.listCRC3Codes.ItemsIdent = 9;
            this.listCRC3Codes.ItemsTop = 0;
            this.listCRC3Codes.ListFont = new System.Drawing.Font("Microsoft Sans Serif", 8.24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.listCRC3Codes.ListFontColor = System.Drawing.SystemColors.WindowText;
            this.listCRC3Codes.Location = new System.Drawing.Point(129, 1240);
            this.listCRC3Codes.MaximumSize = new System.Drawing.Size(0, 148);
            this.listCRC3Codes.MinimumSize = new System.Drawing.Size(0, 148);
            this.listCRC3Codes.Multiple = System.Windows.Forms.SelectionMode.One;
            this.listCRC3Codes.Name = "listCRC3Codes";
            this.listCRC3Codes.SelectedIndex = -1;
            this.listCRC3Codes.SelectedValue = null;
            this.listCRC3Codes.Size = new System.Drawing.Size(318, 148);
            this.listCRC3Codes.TabIndex = 10;
            // 
            // edtHospDTStart1
            // 
            this.edtHospDTStart1.DefaultToCurrentYear = true;
            this.edtHospDTStart1.EditValue = null;
            this.edtHospDTStart1.Location = new System.Drawing.Point(128, 685);
            this.edtHospDTStart1.Name = "edtHospDTStart1";
            this.edtHospDTStart1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtHospDTStart1.Properties.Mask.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Optimistic;
            this.edtHospDTStart1.Properties.Mask.EditMask = "(0?[1-9]|1[012])/([012]?[1-9]|[123]0|31)/([123][0-9])?[0-9][0-9]";
            this.edtHospDTStart1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.edtHospDTStart1.Properties.NullText = "None";
            this.edtHospDTStart1.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.edtHospDTStart1.Size = new System.Drawing.Size(361, 20);
            this.edtHospDTStart1.StyleController = this.LayoutControl;
            this.edtHospDTStart1.TabIndex = 121;
            // 
            // edtBox19
            // 
            this.edtBox19.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                               | System.Windows.Forms.AnchorStyles.Right)));
            this.edtBox19.Location = new System.Drawing.Point(129, 814);
            this.edtBox19.Name = "edtBox19";
            bool isBox19MaxLengthEnabled = CustomerSettingsController.IsFeatureEnabled("dark-feature.box19-maxlength");
            if(isBox19MaxLengthEnabled)
            {
                this.edtBox19.Properties.MaxLength = 71;
            }
            else
            {
                this.edtBox19.Properties.MaxLength = 51;  
            }
            this.edtBox19.Size = new System.Drawing.Size(359, 20);
            this.edtBox19.StyleController = this.LayoutControl;
            this.edtBox19.TabIndex = 1;
            // 
            // edtDontSendElectronicallySecondary
            // 
            this.edtDontSendElectronicallySecondary.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                                         | System.Windows.Forms.AnchorStyles.Right)));
            this.edtDontSendElectronicallySecondary.Location = new System.Drawing.Point(491, 175);
            this.edtDontSendElectronicallySecondary.Name = "edtDontSendElectronicallySecondary";
            this.edtDontSendElectronicallySecondary.Properties.AutoWidth = true;
            this.edtDontSendElectronicallySecondary.Properties.Caption = "Do not send electronically to secondaries";
            this.edtDontSendElectronicallySecondary.Size = new System.Drawing.Size(310, 20);
            this.edtDontSendElectronicallySecondary.StyleController = this.LayoutControl;
            this.edtDontSendElectronicallySecondary.TabIndex = 3;
            this.edtDontSendElectronicallySecondary.MinimumSize = new System.Drawing.Size(90, 20);
            // 
            // PaymentCategory1
            // 
            this.PaymentCategory1.Location = new System.Drawing.Point(129, 405);
            this.PaymentCategory1.Name = "PaymentCategory1";
            this.PaymentCategory1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.PaymentCategory1.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 90, "Category")});
            this.PaymentCategory1.Properties.ImmediatePopup = true;
            this.PaymentCategory1.Properties.NullText = "None";
            this.PaymentCategory1.Size = new System.Drawing.Size(358, 20);
            this.PaymentCategory1.StyleController = this.LayoutControl;
            this.PaymentCategory1.TabIndex = 120;
            // 
            // txtDropOff
            // 
            this.txtDropOff.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                          | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDropOff.Location = new System.Drawing.Point(129, 1095);
            this.txtDropOff.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.txtDropOff.Name = "txtDropOff";
            this.txtDropOff.Size = new System.Drawing.Size(360, 20);
            this.txtDropOff.TabIndex = 13;
            // 
            // _crcAdd
            // 
            this._crcAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._crcAdd.Location = new System.Drawing.Point(457, 1315);
            this._crcAdd.MinimumSize = new System.Drawing.Size(24, 0);
            this._crcAdd.Name = "_crcAdd";
            this._crcAdd.Size = new System.Drawing.Size(32, 73);
            this._crcAdd.TabIndex = 0;
            this._crcAdd.Text = ">";
            // 
            // edtPaymentMethod1
            // 
            this.edtPaymentMethod1.Location = new System.Drawing.Point(129, 380);
            this.edtPaymentMethod1.Name = "edtPaymentMethod1";
            this.edtPaymentMethod1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.edtPaymentMethod1.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", "Method")});
            this.edtPaymentMethod1.Properties.ImmediatePopup = true;
            this.edtPaymentMethod1.Properties.NullText = "Unknown";
            this.edtPaymentMethod1.Size = new System.Drawing.Size(358, 20);
            this.edtPaymentMethod1.StyleController = this.LayoutControl;
            this.edtPaymentMethod1.TabIndex = 119;
            // 
            // POSEdit
            // 
            this.POSEdit.Location = new System.Drawing.Point(620, 281);
            this.POSEdit.Name = "POSEdit";
            this.POSEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.POSEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("FullName", "FullName")});
            this.POSEdit.Properties.ImmediatePopup = true;
            this.POSEdit.Properties.NullText = "None";
            this.POSEdit.Size = new System.Drawing.Size(360, 20);
            this.POSEdit.StyleController = this.LayoutControl;
            this.POSEdit.TabIndex = 118;
            // 
            // ICDModeEdit
            // 
            this.ICDModeEdit.Location = new System.Drawing.Point(620, 330);
            this.ICDModeEdit.Name = "ICDModeEdit";
            this.ICDModeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ICDModeEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ICDMode", "ICDMode")});
            this.ICDModeEdit.Properties.ImmediatePopup = true;
            this.ICDModeEdit.Properties.NullText = "None";
            this.ICDModeEdit.Size = new System.Drawing.Size(360, 20);
            this.ICDModeEdit.StyleController = this.LayoutControl;
            this.ICDModeEdit.Properties.DropDownRows = 3;
            this.customizeButton.Appearance.Options.UseTextOptions = true;
            this.customizeButton.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.customizeButton.AutoWidthInLayoutControl = false;
            this.customizeButton.Location = new System.Drawing.Point(0, 0);
            this.customizeButton.Name = "customizeButton";
            this.customizeButton.Size = new System.Drawing.Size(80, 25);
            this.customizeButton.Text = "Customize";
            this.customizeButton.Visible = true;
            this.customizeButton.AutoSize = false;
            this.customizeButton.AutoWidthInLayoutControl = false;
            this.customizeButton.Click += new System.EventHandler(this.CustomizeButtonOnClick);

            // 
            // ICDModeIndicator
            // 
            this.ICDModeIndicator.Location = new System.Drawing.Point(620, 350);
            this.ICDModeIndicator.Name = "ICDModeIndicator";
            this.ICDModeIndicator.Size = new System.Drawing.Size(360, 20);
            this.ICDModeIndicator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ICDModeIndicator.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // 
            // cmbAmbTransReasonCode
            // 
            this.cmbAmbTransReasonCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbAmbTransReasonCode.DropDownWidth = 800;
            this.cmbAmbTransReasonCode.FormattingEnabled = true;
            this.cmbAmbTransReasonCode.Location = new System.Drawing.Point(129, 994);
            this.cmbAmbTransReasonCode.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.cmbAmbTransReasonCode.Name = "cmbAmbTransReasonCode";
            this.cmbAmbTransReasonCode.Size = new System.Drawing.Size(360, 21);
            this.cmbAmbTransReasonCode.TabIndex = 9;
            // 
            // IsEmergencyCheckbox
            // 
            this.IsEmergencyCheckbox.Location = new System.Drawing.Point(129, 895);
            
            this.IsEmergencyCheckbox.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.IsEmergencyCheckbox.Name = "IsEmergencyCheckbox";
            this.IsEmergencyCheckbox.Properties.AutoWidth = true;
            this.IsEmergencyCheckbox.Properties.Caption = "";
            this.IsEmergencyCheckbox.Size = new System.Drawing.Size(20, 18);
            this.IsEmergencyCheckbox.StyleController = this.LayoutControl;
            this.IsEmergencyCheckbox.TabIndex = 1;
            // 
            // edtDontSendElectronically
            // 
            this.edtDontSendElectronically.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                     | System.Windows.Forms.AnchorStyles.Right)));
            this.edtDontSendElectronically.Location = new System.Drawing.Point(491, 75);
            this.edtDontSendElectronically.Name = "edtDontSendElectronically";
            this.edtDontSendElectronically.Properties.Caption = "Do not send claim electronically";
            this.edtDontSendElectronically.Size = new System.Drawing.Size(310, 20);
            this.edtDontSendElectronically.StyleController = this.LayoutControl;
            this.edtDontSendElectronically.TabIndex = 2;
            this.edtDontSendElectronically.MinimumSize = new System.Drawing.Size(90, 20);
            // 
            // ServiceLocationEdit
            // 
            this.ServiceLocationEdit.Location = new System.Drawing.Point(620, 256);
            this.ServiceLocationEdit.Name = "ServiceLocationEdit";
            this.ServiceLocationEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ServiceLocationEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 90, "Name")});
            this.ServiceLocationEdit.Properties.ImmediatePopup = true;
            this.ServiceLocationEdit.Properties.NullText = "None";
            this.ServiceLocationEdit.Size = new System.Drawing.Size(360, 20);
            this.ServiceLocationEdit.StyleController = this.LayoutControl;
            this.ServiceLocationEdit.TabIndex = 117;

            // 
            // cmbAmbTransCode
            // 
            this.cmbAmbTransCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbAmbTransCode.FormattingEnabled = true;
            this.cmbAmbTransCode.Location = new System.Drawing.Point(129, 968);
            this.cmbAmbTransCode.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.cmbAmbTransCode.Name = "cmbAmbTransCode";
            this.cmbAmbTransCode.Size = new System.Drawing.Size(360, 21);
            this.cmbAmbTransCode.TabIndex = 7;
            // 
            // RenderingProviderEdit
            // 
            this.RenderingProviderEdit.Location = new System.Drawing.Point(129, 256);
            this.RenderingProviderEdit.Name = "RenderingProviderEdit";
            this.RenderingProviderEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.RenderingProviderEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 90, "Name")});
            this.RenderingProviderEdit.Properties.ImmediatePopup = true;
            this.RenderingProviderEdit.Properties.NullText = "None";
            this.RenderingProviderEdit.Size = new System.Drawing.Size(358, 20);
            this.RenderingProviderEdit.StyleController = this.LayoutControl;
            this.RenderingProviderEdit.TabIndex = 115;
            // 
            // mtxtDistance
            // 
            this.mtxtDistance.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                              | System.Windows.Forms.AnchorStyles.Right)));
            this.mtxtDistance.Location = new System.Drawing.Point(129, 943);
            this.mtxtDistance.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.mtxtDistance.Name = "mtxtDistance";
            this.mtxtDistance.Size = new System.Drawing.Size(360, 20);
            this.mtxtDistance.TabIndex = 5;
            // 
            // encounterChargesControl
            // 
            this.encounterChargesControl.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.None)));
            this.encounterChargesControl.ApplyPaymentAmount = new decimal(new int[] { 0, 0, 0, 0 });
            this.encounterChargesControl.ChargesGridIsEditable = true;
            this.encounterChargesControl.ColumnApplyPaymentIsEditable = true;
            this.encounterChargesControl.ColumnPatientResponsibilityIsEditable = true;
            this.encounterChargesControl.ColumnUnitChargeIsEditable = true;
            this.encounterChargesControl.ColumnUnitsIsEditable = true;
            this.encounterChargesControl.CurrentPaymentAppliedAmount = new decimal(new int[] { 0, 0, 0, 0 });
            this.encounterChargesControl.DataSource = null;
            this.encounterChargesControl.DefaultRevenueCodeID = 0;
            this.encounterChargesControl.DoctorsSource = null;
            this.encounterChargesControl.EncounterID = 0;
            this.encounterChargesControl.EncounterStatus = EncounterStatus.Unknown;
            this.encounterChargesControl.Location = new System.Drawing.Point(6, 484);
            this.encounterChargesControl.MaximumSize = new System.Drawing.Size(0, 200);
            this.encounterChargesControl.MinimumSize = new System.Drawing.Size(0, 200);
            this.encounterChargesControl.Name = "encounterChargesControl";
            this.encounterChargesControl.PatientResponsibilityAmount = new decimal(new int[] { 0, 0, 0, 0 });
            this.encounterChargesControl.PatientRespVisible = true;
            this.encounterChargesControl.PracticeID = 0;
            this.encounterChargesControl.ResidualPatientResp = new decimal(new int[] { 0, 0, 0, 0 });
            this.encounterChargesControl.ResolveDiagnDescription = true;
            this.encounterChargesControl.ResolveProcDescription = true;
            this.encounterChargesControl.Size = new System.Drawing.Size(974, 200);
            this.encounterChargesControl.TabIndex = 96;
            //
            // mtxtAmbWeight
            //
            this.mtxtAmbWeight.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)| AnchorStyles.Right)));
            this.mtxtAmbWeight.Location = new System.Drawing.Point(129, 918);
            this.mtxtAmbWeight.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.mtxtAmbWeight.Name = "mtxtAmbWeight";
            this.mtxtAmbWeight.Size = new System.Drawing.Size(360, 20);
            this.mtxtAmbWeight.TabIndex = 3;

            //
            //SchedulingProviderEdit
            // 
            this.SchedulingProviderEdit.Location = new System.Drawing.Point(129, 231);
            this.SchedulingProviderEdit.Name = "SchedulingProviderEdit";
            this.SchedulingProviderEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.SchedulingProviderEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", 90, "Name")});
            this.SchedulingProviderEdit.Properties.ImmediatePopup = true;
            this.SchedulingProviderEdit.Properties.NullText = "None";
            this.SchedulingProviderEdit.Size = new System.Drawing.Size(358, 20);
            this.SchedulingProviderEdit.StyleController = this.LayoutControl;
            this.SchedulingProviderEdit.TabIndex = 114;

            // 
            // orphanDXCodesControlGroup
            // 
            this.orphanDXCodesControlGroup.CustomizationFormText = "Additional Diagnosis Codes";
            this.orphanDXCodesControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.chkboxIncludeOrphaxDXCodesLayoutItem,this.includeOrphanDXCodesLayoutItem, this.orphanDXCodesHelpLayoutItem, this.orphanDXCodesLabelLayoutItem, this.orphanDXCodesEmptySpaceItem, this.orphanDiagCode1LayoutItem, this.orphanDiagCode2LayoutItem, this.orphanDiagCode3LayoutItem, this.orphanDiagCode4LayoutItem, this.orphanDiagCode5LayoutItem, this.orphanDiagCode6LayoutItem, this.orphanDiagCode7LayoutItem, this.orphanDiagCode8LayoutItem, this.orphanDiagCode9LayoutItem, this.orphanDiagCode10LayoutItem, this.orphanDiagCode11LayoutItem, this.orphanDiagCode12LayoutItem});
            this.orphanDXCodesControlGroup.Location = new System.Drawing.Point(0, 705);
            this.orphanDXCodesControlGroup.Name = "orphanDXCodesLayoutGroup";
            this.orphanDXCodesControlGroup.OptionsItemText.TextToControlDistance = 0;
            this.orphanDXCodesControlGroup.Size = new System.Drawing.Size(986, 156);
            this.orphanDXCodesControlGroup.Text = "";

            // 
            // chkboxIncludeOrphaxDXCodesLayoutItem
            // 
            this.chkboxIncludeOrphaxDXCodesLayoutItem.Control = this.chkboxIncludeOrphanDXCodes;
            this.chkboxIncludeOrphaxDXCodesLayoutItem.CustomizationFormText = "";
            this.chkboxIncludeOrphaxDXCodesLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.chkboxIncludeOrphaxDXCodesLayoutItem.Name = "chkboxIncludeOrphaxDXCodesLayoutItem";
            this.chkboxIncludeOrphaxDXCodesLayoutItem.Size = new System.Drawing.Size(30, 25);
            this.chkboxIncludeOrphaxDXCodesLayoutItem.Text = "";
            this.chkboxIncludeOrphaxDXCodesLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.chkboxIncludeOrphaxDXCodesLayoutItem.TextToControlDistance = 0;
            this.chkboxIncludeOrphaxDXCodesLayoutItem.MaxSize = new Size(30, 25);
            chkboxIncludeOrphaxDXCodesLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(0, -5, 2, 2);

            // 
            // includeOrphanDXCodesLayoutItem
            // 
            this.includeOrphanDXCodesLayoutItem.Control = this.lblIncludeOrphanDXCodes;
            this.includeOrphanDXCodesLayoutItem.CustomizationFormText = "";
            this.includeOrphanDXCodesLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.includeOrphanDXCodesLayoutItem.Name = "includeOrphanDXCodesLayoutItem";
            this.includeOrphanDXCodesLayoutItem.Size = new System.Drawing.Size(360, 25);
            this.includeOrphanDXCodesLayoutItem.Text = "";
            this.includeOrphanDXCodesLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.includeOrphanDXCodesLayoutItem.TextToControlDistance = 0;
            includeOrphanDXCodesLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(-12, 0, 4, 2);
            
            // 
            // orphanDXCodesHelpImageLayoutItem
            // 
            this.orphanDXCodesHelpImageLayoutItem.Control = this.lblOrphanDXCodesHelpImage;
            this.orphanDXCodesHelpImageLayoutItem.CustomizationFormText = "";
            this.orphanDXCodesHelpImageLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDXCodesHelpImageLayoutItem.Name = "orphanDXCodesHelpImageLayoutItem";
            this.orphanDXCodesHelpImageLayoutItem.Size = new System.Drawing.Size(15, 15);
            this.orphanDXCodesHelpImageLayoutItem.Text = "";
            this.orphanDXCodesHelpImageLayoutItem.TextSize = new System.Drawing.Size(15, 15);
            this.orphanDXCodesHelpImageLayoutItem.TextToControlDistance = 0;
            this.orphanDXCodesHelpImageLayoutItem.ImageAlignment = System.Drawing.ContentAlignment.BottomRight;

            // 
            // orphanDXCodesHelpLayoutItem
            // 
            this.orphanDXCodesHelpLayoutItem.Control = this.lblOrphanDXCodesHelp;
            this.orphanDXCodesHelpLayoutItem.CustomizationFormText = "";
            this.orphanDXCodesHelpLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDXCodesHelpLayoutItem.Name = "orphanDXCodesHelpLayoutItem";
            this.orphanDXCodesHelpLayoutItem.Size = new System.Drawing.Size(80, 25);
            this.orphanDXCodesHelpLayoutItem.Text = "";
            this.orphanDXCodesHelpLayoutItem.TextSize = new System.Drawing.Size(130, 13);
            this.orphanDXCodesHelpLayoutItem.TextToControlDistance = 0;
            orphanDXCodesHelpLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(-2, -10, 2, 0);
            this.orphanDXCodesHelpLayoutItem.MaxSize = new Size(80, 25);

            // 
            // orphanDXCodesLabelLayoutItem
            // 
            orphanDXCodesLabelLayoutItem.Control = this.lblorphanDXCodes;
            this.orphanDXCodesLabelLayoutItem.CustomizationFormText = "";
            this.orphanDXCodesLabelLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDXCodesLabelLayoutItem.Name = "lblOrphanDxCodesLayoutItem";
            this.orphanDXCodesLabelLayoutItem.Size = new System.Drawing.Size(100, 25);
            this.orphanDXCodesLabelLayoutItem.Text = "";
            this.orphanDXCodesLabelLayoutItem.TextSize = new System.Drawing.Size(140, 13);
            this.orphanDXCodesLabelLayoutItem.TextToControlDistance = 0;
            this.orphanDXCodesLabelLayoutItem.MinSize = new Size(90, 25);
            this.orphanDXCodesLabelLayoutItem.Padding = new DevExpress.XtraLayout.Utils.Padding(3, 0, 4, 0);
            this.orphanDXCodesLabelLayoutItem.ContentVisible = false;

            // 
            // orphanDXCodesEmptySpaceItem
            // 
            this.orphanDXCodesEmptySpaceItem.Control = this.lblorphanDXCodesEmptySpace;
            this.orphanDXCodesEmptySpaceItem.CustomizationFormText = "";
            this.orphanDXCodesEmptySpaceItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDXCodesEmptySpaceItem.Name = "orphanDXCodesEmptySpaceItem";
            this.orphanDXCodesEmptySpaceItem.Size = new System.Drawing.Size(100, 25);
            this.orphanDXCodesEmptySpaceItem.Text = "";
            this.orphanDXCodesEmptySpaceItem.TextSize = new System.Drawing.Size(140, 13);
            this.orphanDXCodesEmptySpaceItem.TextToControlDistance = 0;
            this.orphanDXCodesEmptySpaceItem.MinSize = new Size(90, 25);

            // 
            // orphanDiagCode1LayoutItem
            // 
            this.orphanDiagCode1LayoutItem.Control = this.orphanDiagCode1;
            this.orphanDiagCode1LayoutItem.CustomizationFormText = "";
            this.orphanDiagCode1LayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDiagCode1LayoutItem.Name = "orphanDiagCode1LayoutItem";
            this.orphanDiagCode1LayoutItem.Size = new System.Drawing.Size(60, 25);
            this.orphanDiagCode1LayoutItem.Text = "";
            this.orphanDiagCode1LayoutItem.TextSize = new System.Drawing.Size(70, 13);
            this.orphanDiagCode1LayoutItem.TextToControlDistance = 0;
            
            // 
            // orphanDiagCode2LayoutItem
            // 
            this.orphanDiagCode2LayoutItem.Control = this.orphanDiagCode2;
            this.orphanDiagCode2LayoutItem.CustomizationFormText = "";
            this.orphanDiagCode2LayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDiagCode2LayoutItem.Name = "orphanDiagCode2LayoutItem";
            this.orphanDiagCode2LayoutItem.Size = new System.Drawing.Size(60, 25);
            this.orphanDiagCode2LayoutItem.Text = "";
            this.orphanDiagCode2LayoutItem.TextSize = new System.Drawing.Size(70, 13);
            this.orphanDiagCode2LayoutItem.TextToControlDistance = 0;
            
            // 
            // orphanDiagCode3LayoutItem
            // 
            this.orphanDiagCode3LayoutItem.Control = this.orphanDiagCode3;
            this.orphanDiagCode3LayoutItem.CustomizationFormText = "";
            this.orphanDiagCode3LayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDiagCode3LayoutItem.Name = "orphanDiagCode3LayoutItem";
            this.orphanDiagCode3LayoutItem.Size = new System.Drawing.Size(60, 25);
            this.orphanDiagCode3LayoutItem.Text = "";
            this.orphanDiagCode3LayoutItem.TextSize = new System.Drawing.Size(70, 13);
            this.orphanDiagCode3LayoutItem.TextToControlDistance = 0;
            
            // 
            // orphanDiagCode4LayoutItem
            // 
            this.orphanDiagCode4LayoutItem.Control = this.orphanDiagCode4;
            this.orphanDiagCode4LayoutItem.CustomizationFormText = "";
            this.orphanDiagCode4LayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDiagCode4LayoutItem.Name = "orphanDiagCode4LayoutItem";
            this.orphanDiagCode4LayoutItem.Size = new System.Drawing.Size(60, 25);
            this.orphanDiagCode4LayoutItem.Text = "";
            this.orphanDiagCode4LayoutItem.TextSize = new System.Drawing.Size(70, 13);
            this.orphanDiagCode4LayoutItem.TextToControlDistance = 0;
            
            // 
            // orphanDiagCode5LayoutItem
            // 
            this.orphanDiagCode5LayoutItem.Control = this.orphanDiagCode5;
            this.orphanDiagCode5LayoutItem.CustomizationFormText = "";
            this.orphanDiagCode5LayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDiagCode5LayoutItem.Name = "orphanDiagCode5LayoutItem";
            this.orphanDiagCode5LayoutItem.Size = new System.Drawing.Size(60, 25);
            this.orphanDiagCode5LayoutItem.Text = "";
            this.orphanDiagCode5LayoutItem.TextSize = new System.Drawing.Size(70, 13);
            this.orphanDiagCode5LayoutItem.TextToControlDistance = 0;
            
            // 
            // orphanDiagCode6LayoutItem
            // 
            this.orphanDiagCode6LayoutItem.Control = this.orphanDiagCode6;
            this.orphanDiagCode6LayoutItem.CustomizationFormText = "";
            this.orphanDiagCode6LayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDiagCode6LayoutItem.Name = "orphanDiagCode6LayoutItem";
            this.orphanDiagCode6LayoutItem.Size = new System.Drawing.Size(60, 25);
            this.orphanDiagCode6LayoutItem.Text = "";
            this.orphanDiagCode6LayoutItem.TextSize = new System.Drawing.Size(70, 13);
            this.orphanDiagCode6LayoutItem.TextToControlDistance = 0;
            
            // 
            // orphanDiagCode7LayoutItem
            // 
            this.orphanDiagCode7LayoutItem.Control = this.orphanDiagCode7;
            this.orphanDiagCode7LayoutItem.CustomizationFormText = "";
            this.orphanDiagCode7LayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDiagCode7LayoutItem.Name = "orphanDiagCode7LayoutItem";
            this.orphanDiagCode7LayoutItem.Size = new System.Drawing.Size(60, 25);
            this.orphanDiagCode7LayoutItem.Text = "";
            this.orphanDiagCode7LayoutItem.TextSize = new System.Drawing.Size(70, 13);
            this.orphanDiagCode7LayoutItem.TextToControlDistance = 0;
            
            // 
            // orphanDiagCode8LayoutItem
            // 
            this.orphanDiagCode8LayoutItem.Control = this.orphanDiagCode8;
            this.orphanDiagCode8LayoutItem.CustomizationFormText = "";
            this.orphanDiagCode8LayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDiagCode8LayoutItem.Name = "orphanDiagCode8LayoutItem";
            this.orphanDiagCode8LayoutItem.Size = new System.Drawing.Size(60, 25);
            this.orphanDiagCode8LayoutItem.Text = "";
            this.orphanDiagCode8LayoutItem.TextSize = new System.Drawing.Size(70, 13);
            this.orphanDiagCode8LayoutItem.TextToControlDistance = 0;
            
            // 
            // orphanDiagCode9LayoutItem
            // 
            this.orphanDiagCode9LayoutItem.Control = this.orphanDiagCode9;
            this.orphanDiagCode9LayoutItem.CustomizationFormText = "";
            this.orphanDiagCode9LayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDiagCode9LayoutItem.Name = "orphanDiagCode9LayoutItem";
            this.orphanDiagCode9LayoutItem.Size = new System.Drawing.Size(60, 25);
            this.orphanDiagCode9LayoutItem.Text = "";
            this.orphanDiagCode9LayoutItem.TextSize = new System.Drawing.Size(70, 13);
            this.orphanDiagCode9LayoutItem.TextToControlDistance = 0;
            
            // 
            // orphanDiagCode10LayoutItem
            // 
            this.orphanDiagCode10LayoutItem.Control = this.orphanDiagCode10;
            this.orphanDiagCode10LayoutItem.CustomizationFormText = "";
            this.orphanDiagCode10LayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDiagCode10LayoutItem.Name = "orphanDiagCode10LayoutItem";
            this.orphanDiagCode10LayoutItem.Size = new System.Drawing.Size(60, 25);
            this.orphanDiagCode10LayoutItem.Text = "";
            this.orphanDiagCode10LayoutItem.TextSize = new System.Drawing.Size(70, 13);
            this.orphanDiagCode10LayoutItem.TextToControlDistance = 0;
            
            // 
            // orphanDiagCode11LayoutItem
            // 
            this.orphanDiagCode11LayoutItem.Control = this.orphanDiagCode11;
            this.orphanDiagCode11LayoutItem.CustomizationFormText = "";
            this.orphanDiagCode11LayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDiagCode11LayoutItem.Name = "orphanDiagCode11LayoutItem";
            this.orphanDiagCode11LayoutItem.Size = new System.Drawing.Size(60, 25);
            this.orphanDiagCode11LayoutItem.Text = "";
            this.orphanDiagCode11LayoutItem.TextSize = new System.Drawing.Size(70, 13);
            this.orphanDiagCode11LayoutItem.TextToControlDistance = 0;
            
            // 
            // orphanDiagCode12LayoutItem
            // 
            this.orphanDiagCode12LayoutItem.Control = this.orphanDiagCode12;
            this.orphanDiagCode12LayoutItem.CustomizationFormText = "";
            this.orphanDiagCode12LayoutItem.Location = new System.Drawing.Point(0, 0);
            this.orphanDiagCode12LayoutItem.Name = "orphanDiagCode12LayoutItem";
            this.orphanDiagCode12LayoutItem.Size = new System.Drawing.Size(60, 25);
            this.orphanDiagCode12LayoutItem.Text = "";
            this.orphanDiagCode12LayoutItem.TextSize = new System.Drawing.Size(70, 13);
            this.orphanDiagCode12LayoutItem.TextToControlDistance = 0;

            // 
            // IncludeOrphanDXCodesCheckBox
            // 
            this.chkboxIncludeOrphanDXCodes.Location = new System.Drawing.Point(129, 895);
            this.chkboxIncludeOrphanDXCodes.Margin = new System.Windows.Forms.Padding(3, 0, 3, 5);
            this.chkboxIncludeOrphanDXCodes.Name = "IncludeOrphanDXCodesCheckBox";
            this.chkboxIncludeOrphanDXCodes.Properties.AutoWidth = true;
            this.chkboxIncludeOrphanDXCodes.Properties.Caption = "";
            this.chkboxIncludeOrphanDXCodes.Size = new System.Drawing.Size(20, 18);
            this.chkboxIncludeOrphanDXCodes.StyleController = this.LayoutControl;
            chkboxIncludeOrphanDXCodes.Properties.Caption = "";
            chkboxIncludeOrphanDXCodes.Checked = false;
            chkboxIncludeOrphanDXCodes.CheckedChanged += chkboxIncludeOrphanDXCodes_CheckedChanged;
            chkboxIncludeOrphanDXCodes.Properties.FullFocusRect = true;
            
            // 
            // IncludeOrphanDXCodesLabel
            // 
            this.lblIncludeOrphanDXCodes.Enabled = true;
            this.lblIncludeOrphanDXCodes.Location = new System.Drawing.Point(0, 685);
            this.lblIncludeOrphanDXCodes.Name = "lblIncludeOrphanDXCodes";
            this.lblIncludeOrphanDXCodes.Size = new System.Drawing.Size(150, 20);
            this.lblIncludeOrphanDXCodes.Text = "Include additional diagnosis codes to submit with claim";
            lblIncludeOrphanDXCodes.MouseHover += lblIncludeOrphanDXCodes_MouseHover;
            lblIncludeOrphanDXCodes.Margin = new System.Windows.Forms.Padding(0, -2, 0, 0);
            // 
            // lblOrphanDXCodesHelpImage
            // 
            this.lblOrphanDXCodesHelpImage.Enabled = false;
            this.lblOrphanDXCodesHelpImage.Location = new System.Drawing.Point(0, 665);
            this.lblOrphanDXCodesHelpImage.Name = "lblOrphanDXCodesHelpImage";
            this.lblOrphanDXCodesHelpImage.Size = new System.Drawing.Size(15, 15);
            this.lblOrphanDXCodesHelpImage.MaximumSize = new System.Drawing.Size(15, 15);
            this.lblOrphanDXCodesHelpImage.TabStop = false;
            this.lblOrphanDXCodesHelpImage.Image = Resources.Question_Blue_Small;

            this.lblOrphanDXCodesHelp.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                    | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOrphanDXCodesHelp.Enabled = true;
            this.lblOrphanDXCodesHelp.Location = new System.Drawing.Point(0, 685);
            this.lblOrphanDXCodesHelp.Name = "lblOrphanDXCodesHelp";
            this.lblOrphanDXCodesHelp.Size = new System.Drawing.Size(100, 20);
            this.lblOrphanDXCodesHelp.Text = "What is this?";
            this.lblOrphanDXCodesHelp.Click += new System.EventHandler(this.lblOrphanDXCodesHelp_Click);
            this.lblOrphanDXCodesHelp.TextAlign = ContentAlignment.MiddleLeft;
            lblOrphanDXCodesHelp.TabStop = false;
            lblOrphanDXCodesHelp.Margin = new System.Windows.Forms.Padding(-2, 0, 0, 0);

            // 
            // lblOrphanDXCodesLabel
            // 
            this.lblorphanDXCodes.Enabled = true;
            this.lblorphanDXCodes.Location = new System.Drawing.Point(0, 685);
            this.lblorphanDXCodes.Name = "lblOrphanDXCodes";
            this.lblorphanDXCodes.Size = new System.Drawing.Size(100, 20);
            this.lblorphanDXCodes.Text = "Additional Diag Codes:";
            this.lblorphanDXCodes.MinimumSize = new Size(90, 25);
            this.lblorphanDXCodes.TextAlign = ContentAlignment.TopLeft;



            // 
            // lblOrphanDXCodesEmptySpace
            // 
            this.lblorphanDXCodesEmptySpace.Enabled = false;
            this.lblorphanDXCodesEmptySpace.Location = new System.Drawing.Point(0, 685);
            this.lblorphanDXCodesEmptySpace.Name = "lblorphanDXCodesEmptySpace";
            this.lblorphanDXCodesEmptySpace.Size = new System.Drawing.Size(100, 20);
            this.lblorphanDXCodesEmptySpace.Text = "";
            this.lblorphanDXCodesEmptySpace.MinimumSize = new Size(90, 25);

            // 
            // OrphanDiagCode1Edit
            // 
            this.orphanDiagCode1.Location = new System.Drawing.Point(155, 685);
            this.orphanDiagCode1.Name = "OrphanDiagCode1Edit";
            this.orphanDiagCode1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.orphanDiagCode1.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", 90, "")});
            this.orphanDiagCode1.Properties.ImmediatePopup = true;
            this.orphanDiagCode1.Properties.NullText = "";
            this.orphanDiagCode1.Size = new System.Drawing.Size(43, 20);
            this.orphanDiagCode1.StyleController = this.LayoutControl;
            this.orphanDiagCode1.TabIndex = 114;
            this.orphanDiagCode1.Properties.ShowHeader = false;
            this.orphanDiagCode1.DataBindings.DefaultDataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
            // 
            // OrphanDiagCode2Edit
            // 
            this.orphanDiagCode2.Location = new System.Drawing.Point(200, 685);
            this.orphanDiagCode2.Name = "orphanDiagCode2Edit";
            this.orphanDiagCode2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.orphanDiagCode2.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("DiagnosisCode", 90, "")});
            this.orphanDiagCode2.Properties.ImmediatePopup = true;
            this.orphanDiagCode2.Properties.NullText = "";
            this.orphanDiagCode2.Size = new System.Drawing.Size(43, 20);
            this.orphanDiagCode2.StyleController = this.LayoutControl;
            this.orphanDiagCode2.TabIndex = 115;
            this.orphanDiagCode2.Properties.ShowHeader = false;
            this.orphanDiagCode2.DataBindings.DefaultDataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
            // 
            // OrphanDiagCode3Edit
            // 
            this.orphanDiagCode3.Location = new System.Drawing.Point(245, 685);
            this.orphanDiagCode3.Name = "orphanDiagCode3Edit";
            this.orphanDiagCode3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
        }
    }
}
