/*
 * Lays out the hospitalization, claim and ambulance fields, adds the child controls and Load
 * handler, then ends initialization.
 */
namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailGeneral
    {         
   
        private void InitializeComponentPart6()
        {
			//
			// HospitalizationStartDateLayoutItem
			//
			this.HospitalizationStartDateLayoutItem.Control = this.edtHospDTStart1;
			this.HospitalizationStartDateLayoutItem.CustomizationFormText = "Start Date:";
			this.HospitalizationStartDateLayoutItem.Location = new System.Drawing.Point(0, 0);
			this.HospitalizationStartDateLayoutItem.Name = "HospitalizationStartDateLayoutItem";
			this.HospitalizationStartDateLayoutItem.Size = new System.Drawing.Size(494, 25);
			this.HospitalizationStartDateLayoutItem.Text = "Start Date:";
			this.HospitalizationStartDateLayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.HospitalizationStartDateLayoutItem.TextToControlDistance = 5;
			//
			// HospitalizationEndDateLayoutItem
			//
			this.HospitalizationEndDateLayoutItem.Control = this.edtHospDTEnd1;
			this.HospitalizationEndDateLayoutItem.CustomizationFormText = "End Date";
			this.HospitalizationEndDateLayoutItem.Location = new System.Drawing.Point(494, 0);
			this.HospitalizationEndDateLayoutItem.Name = "HospitalizationEndDateLayoutItem";
			this.HospitalizationEndDateLayoutItem.Size = new System.Drawing.Size(494, 25);
			this.HospitalizationEndDateLayoutItem.Text = "End Date:";
			this.HospitalizationEndDateLayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.HospitalizationEndDateLayoutItem.TextToControlDistance = 5;
			//
			// miscCMSControlGroup
			//
			this.miscCMSControlGroup.CustomizationFormText = "Miscellaneous CMS";
			this.miscCMSControlGroup.ExpandButtonVisible = true;
			this.miscCMSControlGroup.ExpandOnDoubleClick = true;
			this.miscCMSControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
									this.SubmitReasonLayoutItem,
									this.DocumentCtrlNumberCMS1500,
									this.LocalUseBox10dLayoutItem,
									this.LocalUseBox19LayoutItem,
									this.layoutControlItem23,
									this.layoutControlItem24});
			this.miscCMSControlGroup.Location = new System.Drawing.Point(0, 705);
			this.miscCMSControlGroup.Name = "miscCMSControlGroup";
			this.miscCMSControlGroup.OptionsItemText.TextToControlDistance = 5;
			this.miscCMSControlGroup.Size = new System.Drawing.Size(986, 156);
			this.miscCMSControlGroup.Text = "Miscellaneous CMS";
			//
			// miscUB04ControlGroup
			//
			this.miscUB04ControlGroup.CustomizationFormText = "Miscellaneous UB";
			this.miscUB04ControlGroup.ExpandButtonVisible = true;
			this.miscUB04ControlGroup.ExpandOnDoubleClick = true;
			this.miscUB04ControlGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
									this.EDIClaimNoteTypeUB04LayoutItem,
									this.EDIClaimNoteUB04LayoutItem});
			this.miscUB04ControlGroup.Location = new System.Drawing.Point(0, 706);
			this.miscUB04ControlGroup.Name = "miscUB04ControlGroup";
			this.miscUB04ControlGroup.OptionsItemText.TextToControlDistance = 5;
			this.miscUB04ControlGroup.Size = new System.Drawing.Size(986, 156);
			this.miscUB04ControlGroup.Text = "Miscellaneous";
			//
			// layoutControlItem19
			//
			this.layoutControlItem19.Control = this.edtDontSendElectronically;
			this.layoutControlItem19.CustomizationFormText = "layoutControlItem19";
			this.layoutControlItem19.Location = new System.Drawing.Point(491, 75);
			this.layoutControlItem19.Name = "layoutControlItem19";
			this.layoutControlItem19.Padding = new DevExpress.XtraLayout.Utils.Padding(129, 5, 2, 3);
			this.layoutControlItem19.Size = new System.Drawing.Size(310, 20);
			this.layoutControlItem19.Text = "layoutControlItem19";
			this.layoutControlItem19.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem19.TextToControlDistance = 0;
			this.layoutControlItem19.TextVisible = false;
			//
			// SubmitReasonLayoutItem
			//
			this.SubmitReasonLayoutItem.Control = this.SubmitReasonEditCMS1500;
			this.SubmitReasonLayoutItem.CustomizationFormText = "Submit Reason";
			this.SubmitReasonLayoutItem.Location = new System.Drawing.Point(0, 0);
			this.SubmitReasonLayoutItem.Name = "SubmitReasonLayoutItem";
			this.SubmitReasonLayoutItem.Size = new System.Drawing.Size(492, 25);
			this.SubmitReasonLayoutItem.Text = "Submit Reason:";
			this.SubmitReasonLayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.SubmitReasonLayoutItem.TextToControlDistance = 5;
			//
			// SubmitReasonUB04LayoutItem
			//
			this.SubmitReasonUB04LayoutItem.Control = this.SubmitReasonEditUB04;
			this.SubmitReasonUB04LayoutItem.CustomizationFormText = "Submit Reason UB04";
			this.SubmitReasonUB04LayoutItem.Location = new System.Drawing.Point(0, 0);
			this.SubmitReasonUB04LayoutItem.Name = "SubmitReasonUB04LayoutItem";
			this.SubmitReasonUB04LayoutItem.Size = new System.Drawing.Size(492, 25);
			this.SubmitReasonUB04LayoutItem.Text = "Submit Reason UB04:";
			this.SubmitReasonUB04LayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.SubmitReasonUB04LayoutItem.TextToControlDistance = 5;
			//
			// layoutControlItem20
			//
			this.layoutControlItem20.Control = this.edtDontSendElectronicallySecondary;
			this.layoutControlItem20.CustomizationFormText = "layoutControlItem20";
			this.layoutControlItem20.Location = new System.Drawing.Point(492, 175);
			this.layoutControlItem20.Name = "layoutControlItem20";
			this.layoutControlItem20.Padding = new DevExpress.XtraLayout.Utils.Padding(129, 5, 2, 3);
			this.layoutControlItem20.Size = new System.Drawing.Size(310, 20);
			this.layoutControlItem20.Text = "layoutControlItem20";
			this.layoutControlItem20.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem20.TextToControlDistance = 0;
			this.layoutControlItem20.TextVisible = false;
			//
			// DocumentCtrlNumberCMS1500
			//
			this.DocumentCtrlNumberCMS1500.Control = this.DocumentCtrlNumberEditCMS1500;
			this.DocumentCtrlNumberCMS1500.CustomizationFormText = "Payer Doc Ctrl #";
			this.DocumentCtrlNumberCMS1500.Location = new System.Drawing.Point(0, 25);
			this.DocumentCtrlNumberCMS1500.Name = "DocumentCtrlNumberCMS1500";
			this.DocumentCtrlNumberCMS1500.Size = new System.Drawing.Size(492, 25);
			this.DocumentCtrlNumberCMS1500.Text = "Payer Doc Ctrl #";
			this.DocumentCtrlNumberCMS1500.TextSize = new System.Drawing.Size(118, 13);
			this.DocumentCtrlNumberCMS1500.TextToControlDistance = 5;
			//
			// DocumentCtrlNumberUB04
			//
			this.DocumentCtrlNumberUB04.Control = this.DocumentCtrlNumberEditUB04;
			this.DocumentCtrlNumberUB04.CustomizationFormText = "Payer Doc Ctrl #";
			this.DocumentCtrlNumberUB04.Location = new System.Drawing.Point(0, 25);
			this.DocumentCtrlNumberUB04.Name = "DocumentCtrlNumberUB04";
			this.DocumentCtrlNumberUB04.Size = new System.Drawing.Size(492, 25);
			this.DocumentCtrlNumberUB04.Text = "Payer Doc Ctrl #";
			this.DocumentCtrlNumberUB04.TextSize = new System.Drawing.Size(118, 13);
			this.DocumentCtrlNumberUB04.TextToControlDistance = 5;
			//
			// LocalUseBox10dLayoutItem
			//
			this.LocalUseBox10dLayoutItem.Control = this.edtBox10d;
			this.LocalUseBox10dLayoutItem.CustomizationFormText = "Claim Code (Box 10d)";
			this.LocalUseBox10dLayoutItem.Location = new System.Drawing.Point(0, 50);
			this.LocalUseBox10dLayoutItem.Name = "LocalUseBox10dLayoutItem";
			this.LocalUseBox10dLayoutItem.Size = new System.Drawing.Size(492, 25);
			this.LocalUseBox10dLayoutItem.Text = "Claim Code (Box 10d):";
			this.LocalUseBox10dLayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.LocalUseBox10dLayoutItem.TextToControlDistance = 5;
			//
			// LocalUseBox19LayoutItem
			//
			this.LocalUseBox19LayoutItem.Control = this.edtBox19;
			this.LocalUseBox19LayoutItem.CustomizationFormText = "Add\'l Claim Info (Box 19)";
			this.LocalUseBox19LayoutItem.Location = new System.Drawing.Point(0, 75);
			this.LocalUseBox19LayoutItem.Name = "LocalUseBox19LayoutItem";
			this.LocalUseBox19LayoutItem.Size = new System.Drawing.Size(492, 56);
			this.LocalUseBox19LayoutItem.Text = "Add\'l Claim Info (Box 19):";
			this.LocalUseBox19LayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.LocalUseBox19LayoutItem.TextToControlDistance = 5;
			//
			// layoutControlItem23
			//
			this.layoutControlItem23.Control = this.EDIClaimNoteTypeCMS1500;
			this.layoutControlItem23.CustomizationFormText = "E-Claim Note Type:";
			this.layoutControlItem23.Location = new System.Drawing.Point(492, 50);
			this.layoutControlItem23.Name = "layoutControlItem23";
			this.layoutControlItem23.Size = new System.Drawing.Size(492, 26);
			this.layoutControlItem23.Text = "E-Claim Note Type:";
			this.layoutControlItem23.TextSize = new System.Drawing.Size(118, 13);
			this.layoutControlItem23.TextToControlDistance = 5;
			//
			// EDIClaimNoteTypeUB04LayoutItem
			//
			this.EDIClaimNoteTypeUB04LayoutItem.Control = this.EDIClaimNoteTypeUB04;
			this.EDIClaimNoteTypeUB04LayoutItem.CustomizationFormText = "E-Claim Note Type:";
			this.EDIClaimNoteTypeUB04LayoutItem.Location = new System.Drawing.Point(492, 50);
			this.EDIClaimNoteTypeUB04LayoutItem.Name = "EDIClaimNoteTypeUB04LayoutItem";
			this.EDIClaimNoteTypeUB04LayoutItem.Size = new System.Drawing.Size(492, 26);
			this.EDIClaimNoteTypeUB04LayoutItem.Text = "E-Claim Note Type:";
			this.EDIClaimNoteTypeUB04LayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.EDIClaimNoteTypeUB04LayoutItem.TextToControlDistance = 5;
			//
			// layoutControlItem24
			//
			this.layoutControlItem24.AppearanceItemCaption.Options.UseTextOptions = true;
			this.layoutControlItem24.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.layoutControlItem24.Control = this.EDIClaimNoteCMS1500;
			this.layoutControlItem24.CustomizationFormText = "E-Claim Note:";
			this.layoutControlItem24.Location = new System.Drawing.Point(492, 76);
			this.layoutControlItem24.Name = "layoutControlItem24";
			this.layoutControlItem24.Size = new System.Drawing.Size(492, 55);
			this.layoutControlItem24.Text = "E-Claim Note:";
			this.layoutControlItem24.TextSize = new System.Drawing.Size(118, 13);
			this.layoutControlItem24.TextToControlDistance = 5;
			//
			// EDIClaimNoteUB04LayoutItem
			//
			this.EDIClaimNoteUB04LayoutItem.AppearanceItemCaption.Options.UseTextOptions = true;
			this.EDIClaimNoteUB04LayoutItem.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.EDIClaimNoteUB04LayoutItem.Control = this.EDIClaimNoteUB04;
			this.EDIClaimNoteUB04LayoutItem.CustomizationFormText = "E-Claim Note:";
			this.EDIClaimNoteUB04LayoutItem.Location = new System.Drawing.Point(492, 76);
			this.EDIClaimNoteUB04LayoutItem.Name = "EDIClaimNoteUB04LayoutItem";
			this.EDIClaimNoteUB04LayoutItem.Size = new System.Drawing.Size(492, 55);
			this.EDIClaimNoteUB04LayoutItem.Text = "E-Claim Note:";
			this.EDIClaimNoteUB04LayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.EDIClaimNoteUB04LayoutItem.TextToControlDistance = 5;
			//
			// AmbulanceLayoutGroup
			//
			this.AmbulanceLayoutGroup.CustomizationFormText = "Ambulance";
			this.AmbulanceLayoutGroup.ExpandButtonVisible = true;
			this.AmbulanceLayoutGroup.ExpandOnDoubleClick = true;
			this.AmbulanceLayoutGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
									this.layoutControlItem13,
									this.PatientWeightLayoutItem,
									this.TransportDistanceLayoutItem,
									this.TransportCodeLayoutItem,
									this.TransportReasonCodeLayoutItem,
									this.layoutControlItem21,
									this.layoutControlItem22,
									this.TransportToLayoutItem,
									this.TimeOfServiceFromLayoutItem,
									this.AmbulanceCertification1LayoutItem,
									this.layoutControlItem14,
									this.layoutControlItem16,
									this.layoutControlItem15,
									this.emptySpaceItem2,
									this.TimeOfServiceToLayoutItem,
									this.FromAddressLayoutItem,
									this.ToAddressLayoutItem});
			this.AmbulanceLayoutGroup.Location = new System.Drawing.Point(0, 861);
			this.AmbulanceLayoutGroup.Name = "AmbulanceLayoutGroup";
			this.AmbulanceLayoutGroup.OptionsItemText.TextToControlDistance = 5;
			this.AmbulanceLayoutGroup.Size = new System.Drawing.Size(986, 538);
			this.AmbulanceLayoutGroup.Spacing = new DevExpress.XtraLayout.Utils.Padding(0, 0, 0, 5);
			this.AmbulanceLayoutGroup.Text = "Ambulance";
			//
			// layoutControlItem13
			//
			this.layoutControlItem13.Control = this.IsEmergencyCheckbox;
			this.layoutControlItem13.CustomizationFormText = "Emergency?";
			this.layoutControlItem13.Location = new System.Drawing.Point(0, 0);
			this.layoutControlItem13.Name = "layoutControlItem13";
			this.layoutControlItem13.Size = new System.Drawing.Size(493, 23);
			this.layoutControlItem13.Text = "Emergency?";
			this.layoutControlItem13.TextSize = new System.Drawing.Size(118, 13);
			this.layoutControlItem13.TextToControlDistance = 5;
			//
			// PatientWeightLayoutItem
			//
			this.PatientWeightLayoutItem.Control = this.mtxtAmbWeight;
			this.PatientWeightLayoutItem.CustomizationFormText = "Patient Weight";
			this.PatientWeightLayoutItem.Location = new System.Drawing.Point(0, 23);
			this.PatientWeightLayoutItem.Name = "PatientWeightLayoutItem";
			this.PatientWeightLayoutItem.Size = new System.Drawing.Size(493, 25);
			this.PatientWeightLayoutItem.Text = "Patient Weight:";
			this.PatientWeightLayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.PatientWeightLayoutItem.TextToControlDistance = 5;
			//
			// TransportDistanceLayoutItem
			//
			this.TransportDistanceLayoutItem.Control = this.mtxtDistance;
			this.TransportDistanceLayoutItem.CustomizationFormText = "Transport Distance";
			this.TransportDistanceLayoutItem.Location = new System.Drawing.Point(0, 48);
			this.TransportDistanceLayoutItem.Name = "TransportDistanceLayoutItem";
			this.TransportDistanceLayoutItem.Size = new System.Drawing.Size(493, 25);
			this.TransportDistanceLayoutItem.Text = "Transport Distance:";
			this.TransportDistanceLayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.TransportDistanceLayoutItem.TextToControlDistance = 5;
			//
			// TransportCodeLayoutItem
			//
			this.TransportCodeLayoutItem.Control = this.cmbAmbTransCode;
			this.TransportCodeLayoutItem.CustomizationFormText = "Transport Code";
			this.TransportCodeLayoutItem.Location = new System.Drawing.Point(0, 73);
			this.TransportCodeLayoutItem.Name = "TransportCodeLayoutItem";
			this.TransportCodeLayoutItem.Size = new System.Drawing.Size(493, 26);
			this.TransportCodeLayoutItem.Text = "Transport Code:";
			this.TransportCodeLayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.TransportCodeLayoutItem.TextToControlDistance = 5;
			//
			// TransportReasonCodeLayoutItem
			//
			this.TransportReasonCodeLayoutItem.Control = this.cmbAmbTransReasonCode;
			this.TransportReasonCodeLayoutItem.CustomizationFormText = "Transport Reason Code";
			this.TransportReasonCodeLayoutItem.Location = new System.Drawing.Point(0, 99);
			this.TransportReasonCodeLayoutItem.Name = "TransportReasonCodeLayoutItem";
			this.TransportReasonCodeLayoutItem.Size = new System.Drawing.Size(493, 26);
			this.TransportReasonCodeLayoutItem.Text = "Transport Reason Code:";
			this.TransportReasonCodeLayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.TransportReasonCodeLayoutItem.TextToControlDistance = 5;
			//
			// layoutControlItem21
			//
			this.layoutControlItem21.AppearanceItemCaption.Options.UseTextOptions = true;
			this.layoutControlItem21.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.layoutControlItem21.AppearanceItemCaption.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.layoutControlItem21.Control = this.txtAmbRoundTrip;
			this.layoutControlItem21.CustomizationFormText = "Round Trip Description:";
			this.layoutControlItem21.Location = new System.Drawing.Point(493, 0);
			this.layoutControlItem21.Name = "layoutControlItem21";
			this.layoutControlItem21.Size = new System.Drawing.Size(491, 147);
			this.layoutControlItem21.Text = "Round Trip Description:";
			this.layoutControlItem21.TextSize = new System.Drawing.Size(118, 13);
			this.layoutControlItem21.TextToControlDistance = 5;
			//
			// layoutControlItem22
			//
			this.layoutControlItem22.AppearanceItemCaption.Options.UseTextOptions = true;
			this.layoutControlItem22.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.layoutControlItem22.Control = this.txtStretcherPurpose;
			this.layoutControlItem22.CustomizationFormText = "Stretcher Purpose:";
			this.layoutControlItem22.Location = new System.Drawing.Point(493, 147);
			this.layoutControlItem22.Name = "layoutControlItem22";
			this.layoutControlItem22.Size = new System.Drawing.Size(491, 198);
			this.layoutControlItem22.Text = "Stretcher Purpose:";
			this.layoutControlItem22.TextSize = new System.Drawing.Size(118, 13);
			this.layoutControlItem22.TextToControlDistance = 5;
			//
			// TransportToLayoutItem
			//
			this.TransportToLayoutItem.Control = this.txtDropOff;
			this.TransportToLayoutItem.CustomizationFormText = "Transport To2";
			this.TransportToLayoutItem.Location = new System.Drawing.Point(0, 200);
			this.TransportToLayoutItem.Name = "TransportToLayoutItem";
			this.TransportToLayoutItem.Size = new System.Drawing.Size(493, 25);
			this.TransportToLayoutItem.Text = "Drop Off Location:";
			this.TransportToLayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.TransportToLayoutItem.TextToControlDistance = 5;
			//
			// TimeOfServiceFromLayoutItem
			//
			this.TimeOfServiceFromLayoutItem.Control = this.StartTimePicker;
			this.TimeOfServiceFromLayoutItem.CustomizationFormText = "Time of Service From";
			this.TimeOfServiceFromLayoutItem.Location = new System.Drawing.Point(0, 295);
			this.TimeOfServiceFromLayoutItem.Name = "TimeOfServiceFromLayoutItem";
			this.TimeOfServiceFromLayoutItem.Size = new System.Drawing.Size(493, 25);
			this.TimeOfServiceFromLayoutItem.Text = "Time of Service:";
			this.TimeOfServiceFromLayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.TimeOfServiceFromLayoutItem.TextToControlDistance = 5;
			//
			// AmbulanceCertification1LayoutItem
			//
			this.AmbulanceCertification1LayoutItem.Control = this.listCRC3Codes;
			this.AmbulanceCertification1LayoutItem.CustomizationFormText = "Ambulance Certification";
			this.AmbulanceCertification1LayoutItem.Location = new System.Drawing.Point(0, 345);
			this.AmbulanceCertification1LayoutItem.Name = "AmbulanceCertification1LayoutItem";
			this.AmbulanceCertification1LayoutItem.Size = new System.Drawing.Size(451, 153);
			this.AmbulanceCertification1LayoutItem.Text = "Ambulance Certification:";
			this.AmbulanceCertification1LayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.AmbulanceCertification1LayoutItem.TextToControlDistance = 5;
			//
			// layoutControlItem14
			//
			this.layoutControlItem14.Control = this.listCRC3CodesSelected;
			this.layoutControlItem14.CustomizationFormText = "layoutControlItem14";
			this.layoutControlItem14.Location = new System.Drawing.Point(493, 345);
			this.layoutControlItem14.Name = "layoutControlItem14";
			this.layoutControlItem14.Size = new System.Drawing.Size(491, 153);
			this.layoutControlItem14.Text = "layoutControlItem14";
			this.layoutControlItem14.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem14.TextToControlDistance = 0;
			this.layoutControlItem14.TextVisible = false;
			//
			// layoutControlItem16
			//
			this.layoutControlItem16.Control = this._crcRemove;
			this.layoutControlItem16.CustomizationFormText = "layoutControlItem16";
			this.layoutControlItem16.Location = new System.Drawing.Point(451, 345);
			this.layoutControlItem16.Name = "layoutControlItem16";
			this.layoutControlItem16.Size = new System.Drawing.Size(42, 75);
			this.layoutControlItem16.Text = "layoutControlItem16";
			this.layoutControlItem16.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem16.TextToControlDistance = 0;
			this.layoutControlItem16.TextVisible = false;
			//
			// layoutControlItem15
			//
			this.layoutControlItem15.Control = this._crcAdd;
			this.layoutControlItem15.CustomizationFormText = "layoutControlItem15";
			this.layoutControlItem15.Location = new System.Drawing.Point(451, 420);
			this.layoutControlItem15.Name = "layoutControlItem15";
			this.layoutControlItem15.Size = new System.Drawing.Size(42, 78);
			this.layoutControlItem15.Text = "layoutControlItem15";
			this.layoutControlItem15.TextSize = new System.Drawing.Size(0, 0);
			this.layoutControlItem15.TextToControlDistance = 0;
			this.layoutControlItem15.TextVisible = false;
			//
			// emptySpaceItem2
			//
			this.emptySpaceItem2.CustomizationFormText = "emptySpaceItem2";
			this.emptySpaceItem2.Location = new System.Drawing.Point(0, 498);
			this.emptySpaceItem2.Name = "emptySpaceItem2";
			this.emptySpaceItem2.Size = new System.Drawing.Size(984, 10);
			this.emptySpaceItem2.Text = "emptySpaceItem2";
			this.emptySpaceItem2.TextSize = new System.Drawing.Size(0, 0);
			//
			// TimeOfServiceToLayoutItem
			//
			this.TimeOfServiceToLayoutItem.Control = this.EndTimePicker;
			this.TimeOfServiceToLayoutItem.CustomizationFormText = "Time of Service To";
			this.TimeOfServiceToLayoutItem.Location = new System.Drawing.Point(0, 320);
			this.TimeOfServiceToLayoutItem.Name = "TimeOfServiceToLayoutItem";
			this.TimeOfServiceToLayoutItem.Size = new System.Drawing.Size(493, 25);
			this.TimeOfServiceToLayoutItem.Text = "to:";
			this.TimeOfServiceToLayoutItem.TextSize = new System.Drawing.Size(118, 13);
			this.TimeOfServiceToLayoutItem.TextToControlDistance = 5;
			//
			// FromAddressLayoutItem
			//
			this.FromAddressLayoutItem.Control = this.FromAddressControl;
			this.FromAddressLayoutItem.CustomizationFormText = "Pick Up Address";
			this.FromAddressLayoutItem.Location = new System.Drawing.Point(0, 125);
			this.FromAddressLayoutItem.Name = "FromAddressLayoutItem";
			this.FromAddressLayoutItem.Size = new System.Drawing.Size(493, 75);
			this.FromAddressLayoutItem.Text = "FromAddressLayoutItem";
			this.FromAddressLayoutItem.TextSize = new System.Drawing.Size(0, 0);
			this.FromAddressLayoutItem.TextToControlDistance = 0;
			this.FromAddressLayoutItem.TextVisible = false;
			//
			// ToAddressLayoutItem
			//
			this.ToAddressLayoutItem.Control = this.ToAddressControl;
			this.ToAddressLayoutItem.CustomizationFormText = "Drop Off Address";
			this.ToAddressLayoutItem.Location = new System.Drawing.Point(0, 225);
			this.ToAddressLayoutItem.MaxSize = new System.Drawing.Size(493, 70);
			this.ToAddressLayoutItem.MinSize = new System.Drawing.Size(493, 70);
			this.ToAddressLayoutItem.Name = "ToAddressLayoutItem";
			this.ToAddressLayoutItem.Size = new System.Drawing.Size(493, 70);
			this.ToAddressLayoutItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType.Custom;
			this.ToAddressLayoutItem.Text = "ToAddressLayoutItem";
			this.ToAddressLayoutItem.TextSize = new System.Drawing.Size(0, 0);
			this.ToAddressLayoutItem.TextToControlDistance = 0;
			this.ToAddressLayoutItem.TextVisible = false;
			//
			// layoutControlItem1
			//
			this.layoutControlItem1.Control = this.lblPaymentID;
			this.layoutControlItem1.CustomizationFormText = "layoutControlItem1";
			this.layoutControlItem1.Location = new System.Drawing.Point(0, 650);
			this.layoutControlItem1.Name = "layoutControlItem1";
			this.layoutControlItem1.Size = new System.Drawing.Size(986, 25);
			this.layoutControlItem1.Text = "layoutControlItem1";
			this.layoutControlItem1.TextSize = new System.Drawing.Size(118, 13);
			this.layoutControlItem1.TextToControlDistance = 5;
			this.layoutControlItem1.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
			//
			// ClaimTypeLayoutItem
			//
			this.ClaimTypeLayoutItem.AllowHide = false;
			this.ClaimTypeLayoutItem.Control = this.ClaimTypeEdit;
			this.ClaimTypeLayoutItem.CustomizationFormText = "Bill Primary As";
			this.ClaimTypeLayoutItem.Location = new System.Drawing.Point(0, 50);
			this.ClaimTypeLayoutItem.Name = "ClaimTypeLayoutItem";
			this.ClaimTypeLayoutItem.Size = new System.Drawing.Size(489, 25);
			this.ClaimTypeLayoutItem.Text = "Bill Primary As:";
			this.ClaimTypeLayoutItem.TextSize = new System.Drawing.Size(120, 13);
			this.ClaimTypeLayoutItem.TextToControlDistance = 5;
			//
			// columnHeader2
			//
			this.columnHeader2.Text = "";
			this.columnHeader2.Width = 278;
			//
			// label26
			//
			this.label26.Location = new System.Drawing.Point(0, 0);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(100, 23);
			this.label26.TabIndex = 0;
			//
			// ProceduresHeader
			//
			this.ProceduresHeader.DescriptionMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.ProceduresHeader.DescriptionText = "";
			this.ProceduresHeader.Location = new System.Drawing.Point(0, 0);
			this.ProceduresHeader.Name = "ProceduresHeader";
			this.ProceduresHeader.Size = new System.Drawing.Size(504, 16);
			this.ProceduresHeader.TabIndex = 0;
			//
			// pnlAddOn
			//
			this.pnlAddOn.Controls.Add(this.addOnsControl);
			this.pnlAddOn.Location = new System.Drawing.Point(30, 1171);
			this.pnlAddOn.Name = "pnlAddOn";
			this.pnlAddOn.Size = new System.Drawing.Size(932, 80);
			this.pnlAddOn.TabIndex = 103;
			this.pnlAddOn.Visible = false;
			//
			// addOnsControl
			//
			this.addOnsControl.BackColor = System.Drawing.SystemColors.Window;
			this.addOnsControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.addOnsControl.EditValue = ((long)(0));
			this.addOnsControl.Location = new System.Drawing.Point(0, 0);
			this.addOnsControl.Name = "addOnsControl";
			this.addOnsControl.Size = new System.Drawing.Size(932, 80);
			this.addOnsControl.TabIndex = 0;
			this.addOnsControl.Visible = false;
			//
			// DocumetCtrlNumber
			//
			this.DocumetCtrlNumber.CustomizationFormText = "item0";
			this.DocumetCtrlNumber.Location = new System.Drawing.Point(0, 0);
			this.DocumetCtrlNumber.Name = "DocumetCtrlNumber";
			this.DocumetCtrlNumber.Size = new System.Drawing.Size(0, 0);
			this.DocumetCtrlNumber.Text = "DocumetCtrlNumber";
			this.DocumetCtrlNumber.TextSize = new System.Drawing.Size(50, 20);
			this.DocumetCtrlNumber.TextToControlDistance = 5;
			//
			// layoutControlGroup3
			//
			this.layoutControlGroup3.CustomizationFormText = "Bill Type Group";
			this.layoutControlGroup3.Location = new System.Drawing.Point(0, 297);
			this.layoutControlGroup3.Name = "layoutControlGroup3";
			this.layoutControlGroup3.OptionsItemText.TextToControlDistance = 5;
			this.layoutControlGroup3.Size = new System.Drawing.Size(743, 68);
			this.layoutControlGroup3.Text = "Bill Type";
			this.layoutControlGroup3.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
									this.SubmitReasonUB04LayoutItem,
									this.DocumentCtrlNumberUB04});
			//
			// layoutControlItem5
			//
			this.layoutControlItem5.CustomizationFormText = "item0";
			this.layoutControlItem5.Location = new System.Drawing.Point(0, 0);
			this.layoutControlItem5.Name = "layoutControlItem5";
			this.layoutControlItem5.Size = new System.Drawing.Size(0, 0);
			this.layoutControlItem5.Text = "layoutControlItem5";
			this.layoutControlItem5.TextSize = new System.Drawing.Size(50, 20);
			this.layoutControlItem5.TextToControlDistance = 5;
			//
			// SupervisingProviderLayoutItem
			//
			this.SupervisingProviderLayoutItem.CustomizationFormText = "Supervising Provider";
			this.SupervisingProviderLayoutItem.Location = new System.Drawing.Point(0, 55);
			this.SupervisingProviderLayoutItem.Name = "SupervisingProviderLayoutItem";
			this.SupervisingProviderLayoutItem.Size = new System.Drawing.Size(500, 25);
			this.SupervisingProviderLayoutItem.Text = "Supervising Provider:";
			this.SupervisingProviderLayoutItem.TextSize = new System.Drawing.Size(102, 13);
			this.SupervisingProviderLayoutItem.TextToControlDistance = 5;
			//
			// layoutControlItem3
			//
			this.layoutControlItem3.CustomizationFormText = "item0";
			this.layoutControlItem3.Location = new System.Drawing.Point(0, 0);
			this.layoutControlItem3.Name = "layoutControlItem3";
			this.layoutControlItem3.Size = new System.Drawing.Size(0, 0);
			this.layoutControlItem3.Text = "layoutControlItem3";
			this.layoutControlItem3.TextSize = new System.Drawing.Size(50, 20);
			this.layoutControlItem3.TextToControlDistance = 5;
			//
			// layoutControlItem2
			//
			this.layoutControlItem2.CustomizationFormText = "item0";
			this.layoutControlItem2.Location = new System.Drawing.Point(0, 0);
			this.layoutControlItem2.Name = "layoutControlItem2";
			this.layoutControlItem2.Size = new System.Drawing.Size(0, 0);
			this.layoutControlItem2.Text = "layoutControlItem2";
			this.layoutControlItem2.TextSize = new System.Drawing.Size(50, 20);
			this.layoutControlItem2.TextToControlDistance = 5;
			//
			// item0
			//
			this.item0.CustomizationFormText = "item0";
			this.item0.Location = new System.Drawing.Point(0, 0);
			this.item0.Name = "item0";
			this.item0.Size = new System.Drawing.Size(0, 0);
			this.item0.Text = "item0";
			this.item0.TextSize = new System.Drawing.Size(50, 20);
			this.item0.TextToControlDistance = 5;
 			this.defaultLookAndFeel.LookAndFeel.SkinName = "Norvavo";
			// 
			// edtPriorAuthorization
			// 
			this.edtPriorAuthorization.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.edtPriorAuthorization.Location = new System.Drawing.Point(782, 1120);
			this.edtPriorAuthorization.Name = "edtPriorAuthorization";
			this.edtPriorAuthorization.Size = new System.Drawing.Size(108, 21);
			this.edtPriorAuthorization.TabIndex = 4;
			this.edtPriorAuthorization.Visible = false;
			//
			// modeLayoutControlItem
			//
			this.modeLayoutControlItem.Control = this.modeComboBox;
			this.modeLayoutControlItem.CustomizationFormText = "Encounter Mode";
			this.modeLayoutControlItem.Location = new System.Drawing.Point(491, 75);
			this.modeLayoutControlItem.Name = "modeLayoutControlItem";
			this.modeLayoutControlItem.Size = new System.Drawing.Size(493, 25);
			this.modeLayoutControlItem.Text = "Encounter Mode:";
			this.modeLayoutControlItem.TextSize = new System.Drawing.Size(118, 13);
			this.modeLayoutControlItem.TextToControlDistance = 5;
			// 
			// modeComboBox
			// 
			this.modeComboBox.Location = new System.Drawing.Point(620, 75);
			this.modeComboBox.Name = "modeComboBox";
			this.modeComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.modeComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name")});
			this.modeComboBox.Properties.ImmediatePopup = true;
			this.modeComboBox.Properties.NullText = "In-Office";
			this.modeComboBox.Properties.NullValuePromptShowForEmptyValue = true;
			this.modeComboBox.Size = new System.Drawing.Size(360, 20);
			this.modeComboBox.StyleController = this.LayoutControl;
			this.modeComboBox.TabIndex = 119;
			//
			// layoutControlGroup1
			//
			this.layoutControlGroup1.CustomizationFormText = "Bill Type";
			this.layoutControlGroup1.Location = new System.Drawing.Point(0, 297);
			this.layoutControlGroup1.Name = "layoutControlGroup1";
			this.layoutControlGroup1.OptionsItemText.TextToControlDistance = 5;
			this.layoutControlGroup1.Size = new System.Drawing.Size(743, 68);
			this.layoutControlGroup1.Text = "Bill Type";
			
			//
			// layoutControlItem4
			//
			this.layoutControlItem4.CustomizationFormText = "item0";
			this.layoutControlItem4.Location = new System.Drawing.Point(0, 0);
			this.layoutControlItem4.Name = "layoutControlItem4";
			this.layoutControlItem4.Size = new System.Drawing.Size(0, 0);
			this.layoutControlItem4.Text = "layoutControlItem4";
			this.layoutControlItem4.TextSize = new System.Drawing.Size(50, 20);
			this.layoutControlItem4.TextToControlDistance = 5;
			//
			// layoutControlGroup4
			//
			this.layoutControlGroup4.CustomizationFormText = "Bill Type Group";
			this.layoutControlGroup4.Location = new System.Drawing.Point(0, 297);
			this.layoutControlGroup4.Name = "layoutControlGroup4";
			this.layoutControlGroup4.OptionsItemText.TextToControlDistance = 5;
			this.layoutControlGroup4.Size = new System.Drawing.Size(721, 50);
			this.layoutControlGroup4.Text = "Bill Type";
			//
			// layoutControlItem6
			//
			this.layoutControlItem6.CustomizationFormText = "item0";
			this.layoutControlItem6.Location = new System.Drawing.Point(0, 0);
			this.layoutControlItem6.Name = "layoutControlItem6";
			this.layoutControlItem6.Size = new System.Drawing.Size(0, 0);
			this.layoutControlItem6.Text = "layoutControlItem6";
			this.layoutControlItem6.TextSize = new System.Drawing.Size(50, 20);
			this.layoutControlItem6.TextToControlDistance = 5;
			//
			// layoutControlItem8
			//
			this.layoutControlItem8.AppearanceItemCaption.Options.UseTextOptions = true;
			this.layoutControlItem8.AppearanceItemCaption.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.layoutControlItem8.AppearanceItemCaption.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
			this.layoutControlItem8.Control = this.txtAmbRoundTrip;
			this.layoutControlItem8.CustomizationFormText = "Round Trip Description:";
			this.layoutControlItem8.Location = new System.Drawing.Point(493, 0);
			this.layoutControlItem8.Name = "layoutControlItem21";
			this.layoutControlItem8.Size = new System.Drawing.Size(491, 99);
			this.layoutControlItem8.Text = "Round Trip Description:";
			this.layoutControlItem8.TextSize = new System.Drawing.Size(118, 13);
			this.layoutControlItem8.TextToControlDistance = 5;
			// 
			// EncounterDetailGeneral
			// 
			this.AutoScroll = true;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.LayoutControl);
			this.Controls.Add(this.pnlAddOn);
			this.Controls.Add(this.edtPriorAuthorization);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "EncounterDetailGeneral";
			this.Size = new System.Drawing.Size(1003, 1254);
			this.Load += new System.EventHandler(this.EncounterDetailGeneral_Load);
			((System.ComponentModel.ISupportInitialize)(this.edtBox10d.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.LayoutControl)).EndInit();
			this.LayoutControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.DischargeHourEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AdmissionHourEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SubmitReasonEditCMS1500.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SubmitReasonEditUB04.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DocumentCtrlNumberEditCMS1500.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DocumentCtrlNumberEditUB04.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.HealthGrid)).EndInit();
			this.HealthInformationGridMenu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.TypeRepositoryItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.CodeRepositoryItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DateRepositoryItem.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DateRepositoryItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AmountRepositoryItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DiagnosisRepositoryItem)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.HealthGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RemarksEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OtherProviderEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OperatingProviderEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AdminNotesEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PracticeNotesEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AmountPaidEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ClaimTypeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AdmissionDischargeStatusEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PointOfOriginEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AdmissionTypeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DRGEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AdmissionDateEdit.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AdmissionDateEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PrincipalProcedureDate.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PrincipalProcedureDate.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PrincipalProcedureEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AdmittingDiagnosis.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PrincipalDiagnosisEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edtHospDTEnd1.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edtHospDTEnd1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edtHospDTStart1.Properties.VistaTimeProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edtHospDTStart1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edtBox19.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edtDontSendElectronicallySecondary.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PaymentCategory1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edtPaymentMethod1.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.POSEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ICDModeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.IsEmergencyCheckbox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edtDontSendElectronically.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ServiceLocationEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.RenderingProviderEdit.Properties)).EndInit();

        }

    }
}
