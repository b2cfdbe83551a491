namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraLayout;
    using Norvavo.Superbill.Windows.UI.Controls;

    public partial class EncounterDetailGeneral : System.Windows.Forms.UserControl
    {
        private void InitializeComponentPart5()
        {
            this.AdmissionsDischargeStatusLayoutItem.Text = "Discharge Status:";
            this.AdmissionsDischargeStatusLayoutItem.TextSize = new System.Drawing.Size(85, 13);
            this.AdmissionsDischargeStatusLayoutItem.TextToControlDistance = 5;
            this.AdmissionDateLayoutItem.Control = this.AdmissionDateEdit;
            this.AdmissionDateLayoutItem.CustomizationFormText = "Admission Date";
            this.AdmissionDateLayoutItem.Location = new System.Drawing.Point(500, 24);
            this.AdmissionDateLayoutItem.Name = "AdmissionDateLayoutItem";
            this.AdmissionDateLayoutItem.Size = new System.Drawing.Size(501, 24);
            this.AdmissionDateLayoutItem.Text = "Date:";
            this.AdmissionDateLayoutItem.TextSize = new System.Drawing.Size(85, 13);
            this.AdmissionDateLayoutItem.TextToControlDistance = 5;
            this.AdmissionDischargeHourLayoutItem.Control = this.DischargeHourEdit;
            this.AdmissionDischargeHourLayoutItem.CustomizationFormText = "Admission Discharge Hour";
            this.AdmissionDischargeHourLayoutItem.Location = new System.Drawing.Point(500, 48);
            this.AdmissionDischargeHourLayoutItem.Name = "AdmissionDischargeHourLayoutItem";
            this.AdmissionDischargeHourLayoutItem.Size = new System.Drawing.Size(501, 24);
            this.AdmissionDischargeHourLayoutItem.Text = "Discharge Hour:";
            this.AdmissionDischargeHourLayoutItem.TextSize = new System.Drawing.Size(85, 13);
            this.AdmissionDischargeHourLayoutItem.TextToControlDistance = 5;
            this.AdmissionPointOfOriginLayoutItem.Control = this.PointOfOriginEdit;
            this.AdmissionPointOfOriginLayoutItem.CustomizationFormText = "Admission Point of Origin";
            this.AdmissionPointOfOriginLayoutItem.Location = new System.Drawing.Point(500, 72);
            this.AdmissionPointOfOriginLayoutItem.Name = "AdmissionPointOfOriginLayoutItem";
            this.AdmissionPointOfOriginLayoutItem.Size = new System.Drawing.Size(501, 24);
            this.AdmissionPointOfOriginLayoutItem.Text = "Point of Origin:";
            this.AdmissionPointOfOriginLayoutItem.TextSize = new System.Drawing.Size(85, 13);
            this.AdmissionPointOfOriginLayoutItem.TextToControlDistance = 5;
            this.ProncipalProcedureGroup.CustomizationFormText = "Principal Procedure Group";
            this.ProncipalProcedureGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.PrincipalProcedureLayoutItem,
            this.PrincipalProcedureDateLayoutItem,
            this.emptySpaceItem4,
            this.DRGLayoutItem});
            this.ProncipalProcedureGroup.Location = new System.Drawing.Point(0, 421);
            this.ProncipalProcedureGroup.Name = "ProncipalProcedureGroup";
            this.ProncipalProcedureGroup.OptionsItemText.TextToControlDistance = 5;
            this.ProncipalProcedureGroup.Size = new System.Drawing.Size(1027, 92);
            this.ProncipalProcedureGroup.Text = "Principal Procedure";
            this.PrincipalProcedureLayoutItem.Control = this.PrincipalProcedureEdit;
            this.PrincipalProcedureLayoutItem.CustomizationFormText = "Principal Procedure";
            this.PrincipalProcedureLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.PrincipalProcedureLayoutItem.Name = "PrincipalProcedureLayoutItem";
            this.PrincipalProcedureLayoutItem.Size = new System.Drawing.Size(500, 24);
            this.PrincipalProcedureLayoutItem.Text = "Principal Procedure:";
            this.PrincipalProcedureLayoutItem.TextSize = new System.Drawing.Size(95, 13);
            this.PrincipalProcedureLayoutItem.TextToControlDistance = 5;
            this.PrincipalProcedureDateLayoutItem.Control = this.PrincipalProcedureDate;
            this.PrincipalProcedureDateLayoutItem.CustomizationFormText = "Principal Procedure Date";
            this.PrincipalProcedureDateLayoutItem.Location = new System.Drawing.Point(0, 24);
            this.PrincipalProcedureDateLayoutItem.Name = "PrincipalProcedureDateLayoutItem";
            this.PrincipalProcedureDateLayoutItem.Size = new System.Drawing.Size(500, 24);
            this.PrincipalProcedureDateLayoutItem.Text = "Date:";
            this.PrincipalProcedureDateLayoutItem.TextSize = new System.Drawing.Size(95, 13);
            this.PrincipalProcedureDateLayoutItem.TextToControlDistance = 5;
            this.emptySpaceItem4.CustomizationFormText = "emptySpaceItem4";
            this.emptySpaceItem4.Location = new System.Drawing.Point(500, 24);
            this.emptySpaceItem4.Name = "emptySpaceItem4";
            this.emptySpaceItem4.Size = new System.Drawing.Size(501, 24);
            this.emptySpaceItem4.Text = "emptySpaceItem4";
            this.emptySpaceItem4.TextSize = new System.Drawing.Size(0, 0);
            this.DRGLayoutItem.Control = this.DRGEdit;
            this.DRGLayoutItem.CustomizationFormText = "Principal Procedure DRG";
            this.DRGLayoutItem.Location = new System.Drawing.Point(500, 0);
            this.DRGLayoutItem.Name = "DRGLayoutItem";
            this.DRGLayoutItem.Size = new System.Drawing.Size(501, 24);
            this.DRGLayoutItem.Text = "DRG:";
            this.DRGLayoutItem.TextSize = new System.Drawing.Size(95, 13);
            this.DRGLayoutItem.TextToControlDistance = 5;
            this.BillTypeGroup.CustomizationFormText = "Bill Type Group";
            this.BillTypeGroup.Location = new System.Drawing.Point(0, 421);
            this.BillTypeGroup.Name = "BillTypeGroup";
            this.BillTypeGroup.OptionsItemText.TextToControlDistance = 5;
            this.BillTypeGroup.Size = new System.Drawing.Size(1003, 49);
            this.BillTypeGroup.Text = "Bill Type";
            this.PTAProviderLayoutItem.Control = this.PTAProviderEdit;
            this.PTAProviderLayoutItem.CustomizationFormText = "Assistant Provider";
            this.PTAProviderLayoutItem.Location = new System.Drawing.Point(491, 25);
            this.PTAProviderLayoutItem.Name = "PTAProviderLayoutItem";
            this.PTAProviderLayoutItem.Size = new System.Drawing.Size(493, 25);
            this.PTAProviderLayoutItem.Text = "Assistant Provider:";
            this.PTAProviderLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.PTAProviderLayoutItem.TextToControlDistance = 5;
            this.MainGroup.CustomizationFormText = "Main Group";
            this.MainGroup.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.MainGroup.GroupBordersVisible = false;
            this.MainGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ProviderGroup,
            this.DatesGroup,
            this.MedicalOfficeNotesGroup,
            this.BusinessOfficeNotesGroup,
            this.layoutControlGroup5,
            this.PaymentGroup,
            this.PatientGroup,
            this.PrimaryInsuranceGroup,
            this.SecondaryInsuranceGroup,
            this.HospitalizationDatesGroup,
            this.AmbulanceLayoutGroup,
            this.layoutControlItem1,
            this.miscCMSControlGroup,
            this.miscUB04ControlGroup,
            this.layoutControlGroup3,
            this.orphanDXCodesControlGroup});
            this.MainGroup.Location = new System.Drawing.Point(0, 0);
            this.MainGroup.Name = "Root";
            this.MainGroup.OptionsItemText.TextToControlDistance = 5;
            this.MainGroup.Padding = new DevExpress.XtraLayout.Utils.Padding(0, 0, 8, 8);
            this.MainGroup.Size = new System.Drawing.Size(986, 1564);
            this.MainGroup.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 0);
            this.MainGroup.Text = "Main Group";
            this.MainGroup.TextVisible = false;
            this.ProviderGroup.CustomizationFormText = "Provider";
            this.ProviderGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.SchedulingProviderLayoutItem,
            this.RenderingProviderLayoutItem,
            this.layoutControlItem10,
            this.PlaceOfServiceLayoutItem,
            this.modeLayoutControlItem,
            this.ReferringProviderLayoutItem,
            this.SupervisingProviderLayoutItem1});
            this.ProviderGroup.Location = new System.Drawing.Point(0, 198);
            this.ProviderGroup.Name = "ProviderGroup";
            this.ProviderGroup.OptionsItemText.TextToControlDistance = 5;
            this.ProviderGroup.Size = new System.Drawing.Size(986, 99);
            this.ProviderGroup.Text = "Provider";
            this.SchedulingProviderLayoutItem.Control = this.SchedulingProviderEdit;
            this.SchedulingProviderLayoutItem.CustomizationFormText = "Scheduling Provider:";
            this.SchedulingProviderLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.SchedulingProviderLayoutItem.Name = "SchedulingProviderLayoutItem";
            this.SchedulingProviderLayoutItem.Size = new System.Drawing.Size(491, 25);
            this.SchedulingProviderLayoutItem.Text = "Scheduling Provider:";
            this.SchedulingProviderLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.SchedulingProviderLayoutItem.TextToControlDistance = 5;
            this.RenderingProviderLayoutItem.AllowHide = false;
            this.RenderingProviderLayoutItem.Control = this.RenderingProviderEdit;
            this.RenderingProviderLayoutItem.CustomizationFormText = "Rendering Provider";
            this.RenderingProviderLayoutItem.Location = new System.Drawing.Point(0, 25);
            this.RenderingProviderLayoutItem.Name = "RenderingProviderLayoutItem";
            this.RenderingProviderLayoutItem.Size = new System.Drawing.Size(491, 25);
            this.RenderingProviderLayoutItem.Text = "Rendering Provider:";
            this.RenderingProviderLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.RenderingProviderLayoutItem.TextToControlDistance = 5;
            this.layoutControlItem10.AllowHide = false;
            this.layoutControlItem10.Control = this.ServiceLocationEdit;
            this.layoutControlItem10.CustomizationFormText = "Location:";
            this.layoutControlItem10.Location = new System.Drawing.Point(491, 25);
            this.layoutControlItem10.Name = "layoutControlItem10";
            this.layoutControlItem10.Size = new System.Drawing.Size(493, 25);
            this.layoutControlItem10.Text = "Location:";
            this.layoutControlItem10.TextSize = new System.Drawing.Size(118, 13);
            this.layoutControlItem10.TextToControlDistance = 5;
            this.PlaceOfServiceLayoutItem.Control = this.POSEdit;
            this.PlaceOfServiceLayoutItem.CustomizationFormText = "Place Of Service";
            this.PlaceOfServiceLayoutItem.Location = new System.Drawing.Point(491, 50);
            this.PlaceOfServiceLayoutItem.Name = "PlaceOfServiceLayoutItem";
            this.PlaceOfServiceLayoutItem.Size = new System.Drawing.Size(493, 25);
            this.PlaceOfServiceLayoutItem.Text = "Place Of Service:";
            this.PlaceOfServiceLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.PlaceOfServiceLayoutItem.TextToControlDistance = 5;
            this.ReferringProviderLayoutItem.Control = this.ReferingProviderLookupBox;
            this.ReferringProviderLayoutItem.CustomizationFormText = "Referring Provider";
            this.ReferringProviderLayoutItem.Location = new System.Drawing.Point(491, 0);
            this.ReferringProviderLayoutItem.Name = "ReferringProviderLayoutItem";
            this.ReferringProviderLayoutItem.Size = new System.Drawing.Size(493, 25);
            this.ReferringProviderLayoutItem.Text = "Referring Provider:";
            this.ReferringProviderLayoutItem.TextSize = new System.Drawing.Size(0, 0);
            this.ReferringProviderLayoutItem.TextToControlDistance = 0;
            this.ReferringProviderLayoutItem.TextVisible = false;
            this.SupervisingProviderLayoutItem1.Control = this.SupervisingProviderEdit;
            this.SupervisingProviderLayoutItem1.CustomizationFormText = "Supervising Provider";
            this.SupervisingProviderLayoutItem1.Location = new System.Drawing.Point(0, 50);
            this.SupervisingProviderLayoutItem1.Name = "SupervisingProviderLayoutItem1";
            this.SupervisingProviderLayoutItem1.Size = new System.Drawing.Size(491, 25);
            this.SupervisingProviderLayoutItem1.Text = "Supervising Provider:";
            this.SupervisingProviderLayoutItem1.TextSize = new System.Drawing.Size(0, 0);
            this.SupervisingProviderLayoutItem1.TextToControlDistance = 0;
            this.SupervisingProviderLayoutItem1.TextVisible = false;
            this.DatesGroup.CustomizationFormText = "Dates";
            this.DatesGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.PostDateLayoutItem,
            this.BatchNumLayoutItem,
            this.ToDateLayoutItem,
            this.ServiceDateLayoutItem});
            this.DatesGroup.Location = new System.Drawing.Point(0, 124);
            this.DatesGroup.Name = "DatesGroup";
            this.DatesGroup.OptionsItemText.TextToControlDistance = 5;
            this.DatesGroup.Size = new System.Drawing.Size(986, 74);
            this.DatesGroup.Text = "Dates";
            this.PostDateLayoutItem.AllowHide = false;
            this.PostDateLayoutItem.Control = this.edtPostDate1;
            this.PostDateLayoutItem.CustomizationFormText = "Post Date";
            this.PostDateLayoutItem.Location = new System.Drawing.Point(491, 0);
            this.PostDateLayoutItem.Name = "PostDateLayoutItem";
            this.PostDateLayoutItem.Size = new System.Drawing.Size(493, 25);
            this.PostDateLayoutItem.Text = "Post Date:";
            this.PostDateLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.PostDateLayoutItem.TextToControlDistance = 5;
            this.BatchNumLayoutItem.Control = this.txtBatchID1;
            this.BatchNumLayoutItem.CustomizationFormText = "Batch #";
            this.BatchNumLayoutItem.Location = new System.Drawing.Point(491, 25);
            this.BatchNumLayoutItem.Name = "BatchNumLayoutItem";
            this.BatchNumLayoutItem.Size = new System.Drawing.Size(493, 25);
            this.BatchNumLayoutItem.Text = "Batch #:";
            this.BatchNumLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.BatchNumLayoutItem.TextToControlDistance = 5;
            this.ToDateLayoutItem.Control = this.edtDateOfServiceToEdit;
            this.ToDateLayoutItem.CustomizationFormText = "Through Date";
            this.ToDateLayoutItem.Location = new System.Drawing.Point(0, 25);
            this.ToDateLayoutItem.Name = "ToDateLayoutItem";
            this.ToDateLayoutItem.Size = new System.Drawing.Size(491, 25);
            this.ToDateLayoutItem.Text = "Through Date:";
            this.ToDateLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.ToDateLayoutItem.TextToControlDistance = 5;
            this.ServiceDateLayoutItem.AllowHide = false;
            this.ServiceDateLayoutItem.Control = this.DateOfServiceEdit;
            this.ServiceDateLayoutItem.CustomizationFormText = "From Date";
            this.ServiceDateLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.ServiceDateLayoutItem.Name = "ServiceDateLayoutItem";
            this.ServiceDateLayoutItem.Size = new System.Drawing.Size(491, 25);
            this.ServiceDateLayoutItem.Text = "From Date:";
            this.ServiceDateLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.ServiceDateLayoutItem.TextToControlDistance = 5;
            this.MedicalOfficeNotesGroup.CustomizationFormText = "Medical Office Notes";
            this.MedicalOfficeNotesGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.MedicalOfficeLayoutItem});
            this.MedicalOfficeNotesGroup.Location = new System.Drawing.Point(0, 1399);
            this.MedicalOfficeNotesGroup.Name = "MedicalOfficeNotesGroup";
            this.MedicalOfficeNotesGroup.OptionsItemText.TextToControlDistance = 5;
            this.MedicalOfficeNotesGroup.Size = new System.Drawing.Size(492, 149);
            this.MedicalOfficeNotesGroup.Text = "Medical Office Notes";
            this.MedicalOfficeLayoutItem.Control = this.PracticeNotesEdit;
            this.MedicalOfficeLayoutItem.CustomizationFormText = "Medical Office Notes";
            this.MedicalOfficeLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.MedicalOfficeLayoutItem.MaxSize = new System.Drawing.Size(0, 125);
            this.MedicalOfficeLayoutItem.MinSize = new System.Drawing.Size(20, 125);
            this.MedicalOfficeLayoutItem.Name = "MedicalOfficeLayoutItem";
            this.MedicalOfficeLayoutItem.Size = new System.Drawing.Size(490, 125);
            this.MedicalOfficeLayoutItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.MedicalOfficeLayoutItem.Text = "Medical Office Notes:";
            this.MedicalOfficeLayoutItem.TextSize = new System.Drawing.Size(0, 0);
            this.MedicalOfficeLayoutItem.TextToControlDistance = 0;
            this.MedicalOfficeLayoutItem.TextVisible = false;
            this.BusinessOfficeNotesGroup.CustomizationFormText = "Business Office Notes";
            this.BusinessOfficeNotesGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.BusinessOfficeNotesLayoutItem});
            this.BusinessOfficeNotesGroup.Location = new System.Drawing.Point(492, 1399);
            this.BusinessOfficeNotesGroup.Name = "BusinessOfficeNotesGroup";
            this.BusinessOfficeNotesGroup.OptionsItemText.TextToControlDistance = 5;
            this.BusinessOfficeNotesGroup.Size = new System.Drawing.Size(494, 149);
            this.BusinessOfficeNotesGroup.Text = "Business Office Notes";
            this.BusinessOfficeNotesLayoutItem.Control = this.AdminNotesEdit;
            this.BusinessOfficeNotesLayoutItem.CustomizationFormText = "Business Office Notes";
            this.BusinessOfficeNotesLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.BusinessOfficeNotesLayoutItem.MaxSize = new System.Drawing.Size(0, 125);
            this.BusinessOfficeNotesLayoutItem.MinSize = new System.Drawing.Size(20, 125);
            this.BusinessOfficeNotesLayoutItem.Name = "BusinessOfficeNotesLayoutItem";
            this.BusinessOfficeNotesLayoutItem.Size = new System.Drawing.Size(492, 125);
            this.BusinessOfficeNotesLayoutItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
            this.BusinessOfficeNotesLayoutItem.Text = "Business Office Notes:";
            this.BusinessOfficeNotesLayoutItem.TextSize = new System.Drawing.Size(0, 0);
            this.BusinessOfficeNotesLayoutItem.TextToControlDistance = 0;
            this.BusinessOfficeNotesLayoutItem.TextVisible = false;
            this.layoutControlGroup5.CustomizationFormText = "Payment";
            this.layoutControlGroup5.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.PaymentMethodLayoutItem,
            this.CopayDueLayoutItem,
            this.MemoLayoutItem,
            this.ReferenceLayoutItem,
            this.PaymentAmountLayoutItem,
            this.PaymentCategoryLayoutItem});
            this.layoutControlGroup5.Location = new System.Drawing.Point(0, 297);
            this.layoutControlGroup5.Name = "layoutControlGroup5";
            this.layoutControlGroup5.OptionsItemText.TextToControlDistance = 5;
            this.layoutControlGroup5.Size = new System.Drawing.Size(986, 124);
            this.layoutControlGroup5.Text = "Payment";
            this.PaymentMethodLayoutItem.Control = this.edtPaymentMethod1;
            this.PaymentMethodLayoutItem.CustomizationFormText = "Method:";
            this.PaymentMethodLayoutItem.Location = new System.Drawing.Point(0, 50);
            this.PaymentMethodLayoutItem.Name = "PaymentMethodLayoutItem";
            this.PaymentMethodLayoutItem.Size = new System.Drawing.Size(491, 25);
            this.PaymentMethodLayoutItem.Text = "Method:";
            this.PaymentMethodLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.PaymentMethodLayoutItem.TextToControlDistance = 5;
            this.PaymentMethodLayoutItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            this.CopayDueLayoutItem.Control = this.CopayExpectedLabel;
            this.CopayDueLayoutItem.CustomizationFormText = "Copay Due";
            this.CopayDueLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.CopayDueLayoutItem.Name = "CopayDueLayoutItem";
            this.CopayDueLayoutItem.Size = new System.Drawing.Size(491, 25);
            this.CopayDueLayoutItem.Text = "Copay Due:";
            this.CopayDueLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.CopayDueLayoutItem.TextToControlDistance = 5;
            this.MemoLayoutItem.AppearanceItemCaption.Options.UseTextOptions = true;
            this.MemoLayoutItem.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.MemoLayoutItem.Control = this.txtPaymentDesc;
            this.MemoLayoutItem.CustomizationFormText = "Memo";
            this.MemoLayoutItem.Location = new System.Drawing.Point(491, 25);
            this.MemoLayoutItem.Name = "MemoLayoutItem";
            this.MemoLayoutItem.Size = new System.Drawing.Size(493, 75);
            this.MemoLayoutItem.Text = "Memo:";
            this.MemoLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.MemoLayoutItem.TextToControlDistance = 5;
            this.ReferenceLayoutItem.Control = this.edtReference;
            this.ReferenceLayoutItem.CustomizationFormText = "Reference #";
            this.ReferenceLayoutItem.Location = new System.Drawing.Point(491, 0);
            this.ReferenceLayoutItem.Name = "ReferenceLayoutItem";
            this.ReferenceLayoutItem.Size = new System.Drawing.Size(493, 25);
            this.ReferenceLayoutItem.Text = "Reference #:";
            this.ReferenceLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.ReferenceLayoutItem.TextToControlDistance = 5;
            this.PaymentAmountLayoutItem.Control = this.AmountPaidEdit;
            this.PaymentAmountLayoutItem.CustomizationFormText = "Payment Amount";
            this.PaymentAmountLayoutItem.Location = new System.Drawing.Point(0, 25);
            this.PaymentAmountLayoutItem.Name = "PaymentAmountLayoutItem";
            this.PaymentAmountLayoutItem.Size = new System.Drawing.Size(491, 25);
            this.PaymentAmountLayoutItem.Text = "Payment Amount:";
            this.PaymentAmountLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.PaymentAmountLayoutItem.TextToControlDistance = 5;
            this.PaymentCategoryLayoutItem.Control = this.PaymentCategory1;
            this.PaymentCategoryLayoutItem.CustomizationFormText = "Category:";
            this.PaymentCategoryLayoutItem.Location = new System.Drawing.Point(0, 75);
            this.PaymentCategoryLayoutItem.Name = "PaymentCategoryLayoutItem";
            this.PaymentCategoryLayoutItem.Size = new System.Drawing.Size(491, 25);
            this.PaymentCategoryLayoutItem.Text = "Category:";
            this.PaymentCategoryLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.PaymentCategoryLayoutItem.TextToControlDistance = 5;
            this.PaymentCategoryLayoutItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            this.PaymentGroup.CustomizationFormText = "Procedures Group";
            this.PaymentGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.ICDModeLayoutItem,
            this.ICDModeLayoutItemIndicator,
            this.ChargesLayoutItem});
            this.PaymentGroup.Location = new System.Drawing.Point(0, 421);
            this.PaymentGroup.Name = "PaymentGroup";
            this.PaymentGroup.OptionsItemText.TextToControlDistance = 5;
            this.PaymentGroup.Size = new System.Drawing.Size(986, 269);
            this.PaymentGroup.Text = "Procedures";
            this.ChargesLayoutItem.AllowHide = false;
            this.ChargesLayoutItem.Control = this.encounterChargesControl;
            this.ChargesLayoutItem.CustomizationFormText = "Charges";
            this.ChargesLayoutItem.Location = new System.Drawing.Point(0, 40);
            this.ChargesLayoutItem.Name = "ChargesLayoutItem";
            this.ChargesLayoutItem.Size = new System.Drawing.Size(984, 205);
            this.ChargesLayoutItem.Text = "Charges:";
            this.ChargesLayoutItem.TextSize = new System.Drawing.Size(0, 0);
            this.ChargesLayoutItem.TextToControlDistance = 0;
            this.ChargesLayoutItem.TextVisible = false;
            this.ICDModeLayoutItem.Control = this.ICDModeEdit;
            this.ICDModeLayoutItem.CustomizationFormText = "ICD Mode";
            this.ICDModeLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.ICDModeLayoutItem.Name = "ICDModeLayoutItem";
            this.ICDModeLayoutItem.Size = new System.Drawing.Size(493, 25);
            this.ICDModeLayoutItem.Text = "Mode:";
            this.ICDModeLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.ICDModeLayoutItem.TextToControlDistance = 5;
            this.customizationLayoutControlItem.AllowHide = true;
            this.customizationLayoutControlItem.Control = this.customizeButton;
            this.customizationLayoutControlItem.CustomizationFormText = "Customization";
            this.customizationLayoutControlItem.Location = new System.Drawing.Point(539, 0);
            this.customizationLayoutControlItem.Name = "customizationLayoutControlItem";
            this.customizationLayoutControlItem.Size = new System.Drawing.Size(274, 25);
            this.customizationLayoutControlItem.Text = "Customization";
            this.customizationLayoutControlItem.TextSize = new System.Drawing.Size(0, 0);
            this.customizationLayoutControlItem.TextToControlDistance = 0;
            this.customizationLayoutControlItem.TextVisible = false;
            this.customizationLayoutControlItem.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Always;
            this.ICDModeLayoutItemIndicator.Control = this.ICDModeIndicator;
            this.ICDModeLayoutItemIndicator.CustomizationFormText = "ICD Mode Alignment";
            this.ICDModeLayoutItemIndicator.Location = new System.Drawing.Point(491, 0);
            this.ICDModeLayoutItemIndicator.Name = "ICDModeLayoutItemIndicator";
            this.ICDModeLayoutItemIndicator.Size = new System.Drawing.Size(493, 25);
            this.ICDModeLayoutItemIndicator.TextSize = new System.Drawing.Size(118, 13);
            this.ICDModeLayoutItemIndicator.TextToControlDistance = 5;
            this.lblSecondaryInsurance.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblSecondaryInsurance.Location = new System.Drawing.Point(0, 0);
            this.lblSecondaryInsurance.Name = "lblSecondaryInsurance";
            this.lblSecondaryInsurance.Size = new System.Drawing.Size(380, 25);
            this.lblSecondaryInsurance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSecondaryInsurance.Click += new System.EventHandler(this.lblSecondaryInsurance_Click);
            this.lblSecondaryInsurance.MouseHover += new System.EventHandler(this.lblSecondaryInsurance_MouseHover);
            this.secondaryInsuranceLayoutItem.Control = this.lblSecondaryInsurance;
            this.secondaryInsuranceLayoutItem.CustomizationFormText = "Secondary Insurance";
            this.secondaryInsuranceLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.secondaryInsuranceLayoutItem.Name = "secondaryInsuranceLayoutItem";
            this.secondaryInsuranceLayoutItem.Size = new System.Drawing.Size(380, 25);
            this.secondaryInsuranceLayoutItem.Text = "Secondary Insurance:";
            this.secondaryInsuranceLayoutItem.TextSize = new System.Drawing.Size(118, 13);
            this.secondaryInsuranceLayoutItem.TextToControlDistance = 5;
            this.lblSecondaryICDCode.Enabled = false;
            this.lblSecondaryICDCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSecondaryICDCode.Location = new System.Drawing.Point(380, 0);
            this.lblSecondaryICDCode.Name = "lblSecondaryICDCode";
            this.lblSecondaryICDCode.Size = new System.Drawing.Size(50, 25);
            this.lblSecondaryICDCode.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSecondaryICDCode.FlatAppearance.BorderSize = 1;
            this.lblSecondaryICDCode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.secondaryClaimTypeEdit.Location = new System.Drawing.Point(491, 150);
            this.secondaryClaimTypeEdit.Name = "secondaryClaimTypeEdit";
            this.secondaryClaimTypeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                    new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.secondaryClaimTypeEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
                    new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Caption", "Claim Type")});
            this.secondaryClaimTypeEdit.Properties.DropDownRows = 2;
            this.secondaryClaimTypeEdit.Properties.ImmediatePopup = true;
            this.secondaryClaimTypeEdit.Properties.NullText = "";
            this.secondaryClaimTypeEdit.Size = new System.Drawing.Size(491, 20);
            this.secondaryClaimTypeEdit.StyleController = this.LayoutControl;
            this.secondaryClaimTypeEdit.TabIndex = 140;
            this.secondaryClaimTypeLayoutItem.AllowHide = false;
            this.secondaryClaimTypeLayoutItem.Control = this.secondaryClaimTypeEdit;
            this.secondaryClaimTypeLayoutItem.CustomizationFormText = "Bill Secondary As";
            this.secondaryClaimTypeLayoutItem.Location = new System.Drawing.Point(491, 150);
            this.secondaryClaimTypeLayoutItem.Name = "secondaryClaimTypeLayoutItem";
            this.secondaryClaimTypeLayoutItem.Size = new System.Drawing.Size(491, 25);
            this.secondaryClaimTypeLayoutItem.Text = "Bill Secondary As:";
            this.secondaryClaimTypeLayoutItem.TextToControlDistance = 5;
            this.PatientGroup.CustomizationFormText = "Patient";
            this.PatientGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.AppointmentLayoutItem,
            this.PatientLayoutItem,
            this.CaseLayoutItem,
            this.PrimaryInsuranceGroup,
            this.AuthorizationLayoutItem});
            this.PatientGroup.Location = new System.Drawing.Point(0, 0);
            this.PatientGroup.Name = "PatientGroup";
            this.PatientGroup.OptionsItemText.TextToControlDistance = 5;
            this.PatientGroup.Size = new System.Drawing.Size(986, 200);
            this.PatientGroup.Text = "Patient";
            this.SecondaryInsuranceGroup.CustomizationFormText = "Secondary Insurance Group";
            this.SecondaryInsuranceGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem20,
            this.secondaryEligibilityLayoutItem,
            this.secondaryEligibilityCheckLayoutItem,
            this.secondaryEligibilityReportLayoutItem,
            this.secondaryInsurancePolicyCheckboxLayoutItem,
            this.layoutControlItemSecondaryICDLabel,
            this.layoutControlItemSecondaryICDAlignment,
            this.secondaryClaimTypeLayoutItem,
            this.secondaryInsuranceLayoutItem});
            this.SecondaryInsuranceGroup.Location = new System.Drawing.Point(491, 103);
            this.SecondaryInsuranceGroup.Name = "SecondaryInsuranceGroup";
            this.SecondaryInsuranceGroup.OptionsItemText.TextToControlDistance = 5;
            this.SecondaryInsuranceGroup.Size = new System.Drawing.Size(491, 50);
            this.SecondaryInsuranceGroup.Text = "Secondary Insurance Group";
            this.PrimaryInsuranceGroup.CustomizationFormText = "Primary Insurance Group";
            this.PrimaryInsuranceGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem9,
            this.layoutControlItem19,
            this.layoutControlPrimaryEligibilityAlignment,
            this.primaryEligibilityLayoutItem,
            this.primaryEligibilityCheckLayoutItem,
            this.primaryEligibilityReportLayoutItem,
            this.primaryInsurancePolicyCheckboxLayoutItem,
            this.layoutControlItemPrimaryICDLabel,
            this.layoutControlItemPrimaryICDAlignment,
            this.layoutControlSecondaryEligibilityAlignment,
            this.ClaimTypeLayoutItem});
            this.PrimaryInsuranceGroup.Location = new System.Drawing.Point(491, 0);
            this.PrimaryInsuranceGroup.Name = "PrimaryInsuranceGroup";
            this.PrimaryInsuranceGroup.OptionsItemText.TextToControlDistance = 5;
            this.PrimaryInsuranceGroup.Size = new System.Drawing.Size(491, 25);
            this.PrimaryInsuranceGroup.Text = "Primary Insurance Group";
            this.AppointmentLayoutItem.Control = this.AppointmentEdit;
            this.AppointmentLayoutItem.CustomizationFormText = "Appointment";
            this.AppointmentLayoutItem.Location = new System.Drawing.Point(0, 0);
            this.AppointmentLayoutItem.Name = "AppointmentLayoutItem";
            this.AppointmentLayoutItem.Size = new System.Drawing.Size(491, 25);
            this.AppointmentLayoutItem.Text = "Appointment";
            this.AppointmentLayoutItem.TextSize = new System.Drawing.Size(0, 0);
            this.AppointmentLayoutItem.TextToControlDistance = 0;
            this.AppointmentLayoutItem.TextVisible = false;
            this.PatientLayoutItem.AllowHide = false;
            this.PatientLayoutItem.Control = this.PatientEdit;
            this.PatientLayoutItem.CustomizationFormText = "Patient";
            this.PatientLayoutItem.Location = new System.Drawing.Point(0, 25);
            this.PatientLayoutItem.Name = "PatientLayoutItem";
            this.PatientLayoutItem.Size = new System.Drawing.Size(491, 25);
            this.PatientLayoutItem.Text = "Patient:";
            this.PatientLayoutItem.TextSize = new System.Drawing.Size(0, 0);
            this.PatientLayoutItem.TextToControlDistance = 0;
            this.PatientLayoutItem.TextVisible = false;
            this.CaseLayoutItem.AllowHide = false;
            this.CaseLayoutItem.Control = this.CaseLookupEdit;
            this.CaseLayoutItem.CustomizationFormText = "Case";
            this.CaseLayoutItem.Location = new System.Drawing.Point(0, 50);
            this.CaseLayoutItem.Name = "CaseLayoutItem";
            this.CaseLayoutItem.Size = new System.Drawing.Size(491, 25);
            this.CaseLayoutItem.Text = "Case:";
            this.CaseLayoutItem.TextSize = new System.Drawing.Size(0, 0);
            this.CaseLayoutItem.TextToControlDistance = 0;
            this.CaseLayoutItem.TextVisible = false;
            this.layoutControlItem9.Control = this.lblPrimaryInsurance;
            this.layoutControlItem9.CustomizationFormText = "Primary Insurance";
            this.layoutControlItem9.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem9.Name = "layoutControlItem9";
            this.layoutControlItem9.Size = new System.Drawing.Size(370, 20);
            this.layoutControlItem9.Text = "Primary Insurance:";
            this.layoutControlItem9.TextToControlDistance = 5;
            this.layoutControlItemPrimaryICDLabel.Control = this.lblPrimaryICDCode;
            this.layoutControlItemPrimaryICDLabel.CustomizationFormText = "Display IDC Code";
            this.layoutControlItemPrimaryICDLabel.Location = new System.Drawing.Point(370, 0);
            this.layoutControlItemPrimaryICDLabel.Name = "layoutControlItemPrimaryICDLabel";
            this.layoutControlItemPrimaryICDLabel.Size = new System.Drawing.Size(50, 20);
            this.layoutControlItemPrimaryICDLabel.TextVisible = false;
            this.layoutControlItemPrimaryICDLabel.Control.MinimumSize = new System.Drawing.Size(50, 20);
            this.layoutControlItemPrimaryICDAlignment.Control = this.lblprimaryICDAdjustWidth;
            this.layoutControlItemPrimaryICDAlignment.CustomizationFormText = "Display IDC Code";
            this.layoutControlItemPrimaryICDAlignment.Location = new System.Drawing.Point(421, 0);
            this.layoutControlItemPrimaryICDAlignment.Name = "layoutControlItemPrimaryICDAlignment";
            this.layoutControlItemPrimaryICDAlignment.Size = new System.Drawing.Size(70, 20);
            this.layoutControlItemPrimaryICDAlignment.TextVisible = false;
            this.layoutControlItemSecondaryICDAlignment.Control = this.lblsecondaryICDAdjustWidth;
            this.layoutControlItemSecondaryICDAlignment.CustomizationFormText = "Display IDC Code";
            this.layoutControlItemSecondaryICDAlignment.Location = new System.Drawing.Point(421, 0);
            this.layoutControlItemSecondaryICDAlignment.Name = "layoutControlItemSecondaryICDAlignment";
            this.layoutControlItemSecondaryICDAlignment.Size = new System.Drawing.Size(70, 25);
            this.layoutControlItemSecondaryICDAlignment.TextVisible = false;
            this.layoutControlItemSecondaryICDLabel.Control = this.lblSecondaryICDCode;
            this.layoutControlItemSecondaryICDLabel.CustomizationFormText = "Display IDC Code";
            this.layoutControlItemSecondaryICDLabel.Location = new System.Drawing.Point(380, 0);
            this.layoutControlItemSecondaryICDLabel.Name = "layoutControlItemSecondaryICDLabel";
            this.layoutControlItemSecondaryICDLabel.Size = new System.Drawing.Size(50, 20);
            this.layoutControlItemSecondaryICDLabel.TextVisible = false;
            this.layoutControlItemSecondaryICDLabel.Control.MinimumSize = new System.Drawing.Size(50, 20);
            this.AuthorizationLayoutItem.Control = this.AuthorizationEdit;
            this.AuthorizationLayoutItem.CustomizationFormText = "Prior Authorization";
            this.AuthorizationLayoutItem.Location = new System.Drawing.Point(0, 75);
            this.AuthorizationLayoutItem.Name = "AuthorizationLayoutItem";
            this.AuthorizationLayoutItem.Size = new System.Drawing.Size(491, 25);
            this.AuthorizationLayoutItem.Text = "Prior Authorization:";
            this.AuthorizationLayoutItem.TextSize = new System.Drawing.Size(0, 0);
            this.AuthorizationLayoutItem.TextToControlDistance = 0;
            this.AuthorizationLayoutItem.TextVisible = false;
            this.HospitalizationDatesGroup.CustomizationFormText = "Hospitalization Dates";
            this.HospitalizationDatesGroup.ExpandButtonVisible = true;
            this.HospitalizationDatesGroup.Expanded = false;
            this.HospitalizationDatesGroup.ExpandOnDoubleClick = true;
            this.HospitalizationDatesGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.HospitalizationStartDateLayoutItem,
            this.HospitalizationEndDateLayoutItem});
            this.HospitalizationDatesGroup.Location = new System.Drawing.Point(0, 675);
            this.HospitalizationDatesGroup.Name = "HospitalizationDatesGroup";
            this.HospitalizationDatesGroup.OptionsItemText.TextToControlDistance = 5;
            this.HospitalizationDatesGroup.Size = new System.Drawing.Size(986, 30);
            this.HospitalizationDatesGroup.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 5);
            this.HospitalizationDatesGroup.Text = "Hospitalization Dates";
        }
    }
}
