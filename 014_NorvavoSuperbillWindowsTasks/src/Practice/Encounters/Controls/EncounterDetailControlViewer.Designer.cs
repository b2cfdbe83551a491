using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Facade;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.UI.Controls.DevExWrapper;
using CaptionListItem = Norvavo.Windows.Forms.CaptionedListControl.CaptionListItem;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls
{
    public partial class EncounterDetailControl :
        global::Norvavo.Windows.UI.Controls.Tasks.TemplateFormControl,
        Controllers.IPatientAlertDetailControl
    {
        #region Orphan Diagnosis Code Events

        /// <summary>
        /// Resolves the description for the selected Item and changes the Orphan Diagnosis to a ToolTip
        /// </summary>
        private void ResolveDescriptionsInOrphanChange(int? diagID, int index)
        {
            FutureBrokerFactory futureFactory = new FutureBrokerFactory();
            var diagDescData = ResolveDiagnosisDescription(diagID, futureFactory);

            switch (index)
            {
                case 1:
                    _generalView.orphanDiagCode1.ToolTip = diagDescData != null ? diagDescData.DescriptionRow["DisplayMember"].ToString().Contains(":") ? diagDescData.DescriptionRow["DisplayMember"].ToString()
                        : diagDescData.DescriptionRow["DisplayMember"].ToString() + " : " + diagDescData.Response.Data.Tables[0].Rows[0][0] : string.Empty;
                    break;
                case 2:
                    _generalView.orphanDiagCode2.ToolTip = diagDescData != null ? diagDescData.DescriptionRow["DisplayMember"].ToString().Contains(":") ? diagDescData.DescriptionRow["DisplayMember"].ToString()
                        : diagDescData.DescriptionRow["DisplayMember"].ToString() + " : " + diagDescData.Response.Data.Tables[0].Rows[0][0] : string.Empty;
                    break;
                case 3:
                    _generalView.orphanDiagCode3.ToolTip = diagDescData != null ? diagDescData.DescriptionRow["DisplayMember"].ToString().Contains(":") ? diagDescData.DescriptionRow["DisplayMember"].ToString()
                        : diagDescData.DescriptionRow["DisplayMember"].ToString() + " : " + diagDescData.Response.Data.Tables[0].Rows[0][0] : string.Empty;
                    break;
                case 4:
                    _generalView.orphanDiagCode4.ToolTip = diagDescData != null ? diagDescData.DescriptionRow["DisplayMember"].ToString().Contains(":") ? diagDescData.DescriptionRow["DisplayMember"].ToString()
                        : diagDescData.DescriptionRow["DisplayMember"].ToString() + " : " + diagDescData.Response.Data.Tables[0].Rows[0][0] : string.Empty;
                    break;
                case 5:
                    _generalView.orphanDiagCode5.ToolTip = diagDescData != null ? diagDescData.DescriptionRow["DisplayMember"].ToString().Contains(":") ? diagDescData.DescriptionRow["DisplayMember"].ToString()
                        : diagDescData.DescriptionRow["DisplayMember"].ToString() + " : " + diagDescData.Response.Data.Tables[0].Rows[0][0] : string.Empty;
                    break;
                case 6:
                    _generalView.orphanDiagCode6.ToolTip = diagDescData != null ? diagDescData.DescriptionRow["DisplayMember"].ToString().Contains(":") ? diagDescData.DescriptionRow["DisplayMember"].ToString()
                        : diagDescData.DescriptionRow["DisplayMember"].ToString() + " : " + diagDescData.Response.Data.Tables[0].Rows[0][0] : string.Empty;
                    break;
                case 7:
                    _generalView.orphanDiagCode7.ToolTip = diagDescData != null ? diagDescData.DescriptionRow["DisplayMember"].ToString().Contains(":") ? diagDescData.DescriptionRow["DisplayMember"].ToString()
                        : diagDescData.DescriptionRow["DisplayMember"].ToString() + " : " + diagDescData.Response.Data.Tables[0].Rows[0][0] : string.Empty;
                    break;
                case 8:
                    _generalView.orphanDiagCode8.ToolTip = diagDescData != null ? diagDescData.DescriptionRow["DisplayMember"].ToString().Contains(":") ? diagDescData.DescriptionRow["DisplayMember"].ToString()
                        : diagDescData.DescriptionRow["DisplayMember"].ToString() + " : " + diagDescData.Response.Data.Tables[0].Rows[0][0] : string.Empty;
                    break;
                case 9:
                    _generalView.orphanDiagCode9.ToolTip = diagDescData != null ? diagDescData.DescriptionRow["DisplayMember"].ToString().Contains(":") ? diagDescData.DescriptionRow["DisplayMember"].ToString()
                        : diagDescData.DescriptionRow["DisplayMember"].ToString() + " : " + diagDescData.Response.Data.Tables[0].Rows[0][0] : string.Empty;
                    break;
                case 10:
                    _generalView.orphanDiagCode10.ToolTip = diagDescData != null ? diagDescData.DescriptionRow["DisplayMember"].ToString().Contains(":") ? diagDescData.DescriptionRow["DisplayMember"].ToString()
                        : diagDescData.DescriptionRow["DisplayMember"].ToString() + " : " + diagDescData.Response.Data.Tables[0].Rows[0][0] : string.Empty;
                    break;
                case 11:
                    _generalView.orphanDiagCode11.ToolTip = diagDescData != null ? diagDescData.DescriptionRow["DisplayMember"].ToString().Contains(":") ? diagDescData.DescriptionRow["DisplayMember"].ToString()
                        : diagDescData.DescriptionRow["DisplayMember"].ToString() + " : " + diagDescData.Response.Data.Tables[0].Rows[0][0] : string.Empty;
                    break;
                case 12:
                    _generalView.orphanDiagCode12.ToolTip = diagDescData != null ? diagDescData.DescriptionRow["DisplayMember"].ToString().Contains(":") ? diagDescData.DescriptionRow["DisplayMember"].ToString()
                        : diagDescData.DescriptionRow["DisplayMember"].ToString() + " : " + diagDescData.Response.Data.Tables[0].Rows[0][0] : string.Empty;
                    break;
                default:
                    break;
            }

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) =>
                    {
                        object result = null;

                        if (diagDescData != null)
                        {
                            result = diagDescData.Response.Success;
                        }
                    };
            worker.RunWorkerCompleted += (sender, e) =>
                    {
                        if (diagDescData != null)
                            HandleResolveDiagnosisResponse(diagDescData.Response, diagDescData.DescriptionRow);
                        worker.Dispose();

                    };
            worker.RunWorkerAsync();
        }

        private ResolveDescriptionData ResolveDiagnosisDescription(int? diagnosisID,
            FutureBrokerFactory futureFactory)
        {
            if (diagnosisID.HasValue)
            {
                DataRow[] rows = _generalView.encounterChargesControl
                    .DiagnosesLookupDataSource.Select(
                        string.Format("DiagnosisCodeDictionaryID={0}",
                            diagnosisID));
                if (rows.Length > 0 && (!((bool) rows[0]["DescriptionResolved"])))
                {
                    var lookupBroker = BrokerServer.Definition.BrokerFactory
                        .GetLookupBroker(futureFactory);
                    if (_generalView.ICDModeEdit.EditValue.ToString() == "ICD-10")
                    {
                        return new ResolveDescriptionData()
                               {
                                   DescriptionRow = rows[0],
                                   Response = lookupBroker.ResolveICD10DiagnosisDescription(diagnosisID.Value)
                               };
                    }
                    return new ResolveDescriptionData()
                           {
                               DescriptionRow = rows[0],
                               Response = lookupBroker.ResolveDiagnosisDescription(diagnosisID.Value)
                           };
                }
                else if (rows.Length > 0 && (((bool) rows[0]["DescriptionResolved"])))
                {
                     return new ResolveDescriptionData()
                    {
                        DescriptionRow = rows[0]
                    };
                }
            }
            return null;
        }

        private void HandleResolveDiagnosisResponse(BrokerServer.Definition.QueryServiceResponse resp,
            DataRow row)
        {
            if (resp != null)
            {
                if (resp.Data.Tables.Count == 0 || resp.Data.Tables[0].Rows.Count == 0)
                    return;
                row["DisplayMember"] = row["DiagnosisCode"] + " : " +
                                       resp.Data.Tables[0].Rows[0][0];
            }
            row["DescriptionResolved"] = true;
        }

        #endregion Orphan Diagnosis Code Events

        private void ApplyVisibilityToClaimTypeDropdowns()
        {
            bool claimTypeVisible = _encounterOptions.ClaimTypeVisible;
            bool secondaryClaimTypeVisible = _selectedCase != null && _selectedCase["SecondaryInsuranceName"] != DBNull.Value;
            bool validSecondaryCase = claimTypeVisible && secondaryClaimTypeVisible;

            _generalView.ClaimTypeLayoutItem.Visibility = claimTypeVisible
                ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always
                : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            _generalView.secondaryClaimTypeLayoutItem.Visibility = validSecondaryCase
                ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always
                : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            _generalView.layoutControlItem20.Visibility = secondaryClaimTypeVisible
                ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always
                : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            _generalView.secondaryInsuranceLayoutItem.Visibility = secondaryClaimTypeVisible
                ? DevExpress.XtraLayout.Utils.LayoutVisibility.Always
                : DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
            DisplayICDButton(secondaryClaimTypeVisible, _generalView.lblSecondaryICDCode, _generalView.layoutControlItemSecondaryICDLabel,
                         true, false);

            if (ClaimType == (int)ClaimTypeEnum.CMS1500 || IsHybridMode)
            {
                if ((_generalView.HealthInformationGroup.ParentName == "Customization"))
                {
                    ClaimTypeEdit_EditValueChanged(null, null);
                }
            }

            if(SecondaryClaimType == (int)ClaimTypeEnum.CMS1500)
            {
                _generalView.edtDontSendElectronicallySecondary.Enabled = false;
                _generalView.edtDontSendElectronicallySecondary.Checked = true;
            }
            else
            {
                _generalView.edtDontSendElectronicallySecondary.Enabled = true;
            }
        }

        private void BindHoursEditor(LookUpEditEx editor)
        {
            List<HourItem> items = new List<HourItem>();
            items.Add(new HourItem { Value = DBNull.Value, Display = "" });
            for (int i = 0; i <= 23; i++)
            {
                string display = string.Format("{0:d2}", i);
                items.Add(new HourItem { Value = display, Display = display });
            }

            editor.Properties.DataSource = items;
            editor.Properties.DisplayMember = "Display";
            editor.Properties.ValueMember = "Value";
        }

        private void BindAmbulance(DataSet _data)
        {
            this._generalView.cmbAmbTransCode.DisplayMember = "CodeDefinition";
            this._generalView.cmbAmbTransCode.ValueMember = "CODE";
            this._generalView.cmbAmbTransCode.DataSource = this._ambulanceTransportCodeDV;

            this._generalView.cmbAmbTransReasonCode.DisplayMember = "CodeDefinition";
            this._generalView.cmbAmbTransReasonCode.ValueMember = "CODE";
            this._generalView.cmbAmbTransReasonCode.DataSource = this._ambulanceTransportReasonCodeDV;

            this.BindCRCData(this._ambulanceCertificationCodeDV, this._ambulanceCertificationInfoDV);

            AddBinding(this._generalView.mtxtAmbWeight, "Text", this._ambulanceTransportDV, "Weight", null, new ConvertEventHandler(mtxtAmbWeight_TextChanged));
            AddBinding(this._generalView.mtxtDistance, "Text", this._ambulanceTransportDV, "Miles", null, new ConvertEventHandler(mtxtDistance_TextChanged));
            AddBinding(this._generalView.txtAmbRoundTrip, "Text", this._ambulanceTransportDV, "RoundTripPurposeDescription");
            AddBinding(this._generalView.txtStretcherPurpose, "Text", this._ambulanceTransportDV, "StretcherPurposeDescription");
            AddBinding(this._generalView.txtDropOff, "Text", this._ambulanceTransportDV, "DropOff");
            AddBinding(this._generalView.cmbAmbTransCode, "SelectedValue", this._ambulanceTransportDV, "AmbulanceTransportCode");
            AddBinding(this._generalView.cmbAmbTransReasonCode, "SelectedValue", this._ambulanceTransportDV, "AmbulanceTransportReasonCode");

            AddBinding(this._generalView.FromAddressControl, "AddressStreetLine1", this._ambulanceTransportDV, "FromAddressLine1");
            AddBinding(this._generalView.FromAddressControl, "AddressStreetLine2", this._ambulanceTransportDV, "FromAddressLine2");
            AddBinding(this._generalView.FromAddressControl, "AddressCity", this._ambulanceTransportDV, "FromCity");
            AddBinding(this._generalView.FromAddressControl, "AddressState", this._ambulanceTransportDV, "FromState");
            AddBinding(this._generalView.FromAddressControl, "AddressCountry", this._ambulanceTransportDV, "FromCountry");

            AddBinding(this._generalView.ToAddressControl, "AddressStreetLine1", this._ambulanceTransportDV, "ToAddressLine1");
            AddBinding(this._generalView.ToAddressControl, "AddressStreetLine2", this._ambulanceTransportDV, "ToAddressLine2");
            AddBinding(this._generalView.ToAddressControl, "AddressCity", this._ambulanceTransportDV, "ToCity");
            AddBinding(this._generalView.ToAddressControl, "AddressState", this._ambulanceTransportDV, "ToState");
            AddBinding(this._generalView.ToAddressControl, "AddressCountry", this._ambulanceTransportDV, "ToCountry");

            AddBinding(this._generalView.FromAddressControl, "AddressZipCode", this._ambulanceTransportDV, "FromZipCode", ConversionUtil.FormatZipCode, ConversionUtil.ParseZipCode);
            AddBinding(this._generalView.ToAddressControl, "AddressZipCode", this._ambulanceTransportDV, "ToZipCode", ConversionUtil.FormatZipCode, ConversionUtil.ParseZipCode);

            if (this._ambulanceTransportDV.Count > 0)
            {
                DataRowView ambuRow = this._ambulanceTransportDV[0];

                if (ambuRow["StartTime"] == DBNull.Value)
                {
                    ambuRow["StartTime"] = DEFAULT_TIME_OF_SERVICE;
                }

                if (ambuRow["StopTime"] == DBNull.Value)
                {
                    ambuRow["StopTime"] = DEFAULT_TIME_OF_SERVICE;
                }

                if (ambuRow["IsEmergency"] == DBNull.Value)
                {
                    ambuRow["IsEmergency"] = false;
                }

            }

            if (PracticeController.EncounterTimeFormatFeatureEnabled &&
                _encounterOptions.EOTimeFormat == (int)TimeElementsFormat.TwentyFourHourFormat)
            {
                _generalView.StartTimePicker.Is24HourFormat = true;
                _generalView.EndTimePicker.Is24HourFormat = true;
            }
            else
            {
                _generalView.StartTimePicker.Is24HourFormat = false;
                _generalView.EndTimePicker.Is24HourFormat = false;
            }

            Binding timeButton = AddBinding(this._generalView.StartTimePicker, "Date", this._ambulanceTransportDV, "StartTime");
            timeButton.DataSourceNullValue = DEFAULT_TIME_OF_SERVICE;
            timeButton.NullValue = DEFAULT_TIME_OF_SERVICE;

            Binding timeButton2 = AddBinding(this._generalView.EndTimePicker, "Date", this._ambulanceTransportDV, "StopTime");
            timeButton2.DataSourceNullValue = (DEFAULT_TIME_OF_SERVICE);
            timeButton2.NullValue = (DEFAULT_TIME_OF_SERVICE);

            AddBinding(this._generalView.IsEmergencyCheckbox, "Checked", this._ambulanceTransportDV, "IsEmergency");
        }

        private void BindSchedulingDoctors()
        {
            this._generalView.SchedulingProviderEdit.Properties.DisplayMember = "Name";
            this._generalView.SchedulingProviderEdit.Properties.ValueMember = "DoctorID";
            this._generalView.SchedulingProviderEdit.Properties.DataSource = _schedulingDoctorListDV;
        }

        private void BindPTADoctors()
        {
            this._generalView.PTAProviderEdit.Properties.DisplayMember = "Name";
            this._generalView.PTAProviderEdit.Properties.ValueMember = "DoctorID";
            this._generalView.PTAProviderEdit.Properties.DataSource = _PTADoctorListDV;
        }

        private void BindDoctors()
        {
            this._generalView.RenderingProviderEdit.Properties.DisplayMember = "Name";
            this._generalView.RenderingProviderEdit.Properties.ValueMember = "DoctorID";
            this._generalView.RenderingProviderEdit.Properties.DataSource = FilterRenderingProviderView();
        }

        private void BindInstitutionalProviders()
        {
            this._generalView.OperatingProviderEdit.Properties.DisplayMember = "Name";
            this._generalView.OperatingProviderEdit.Properties.ValueMember = "DoctorID";
            this._generalView.OperatingProviderEdit.Properties.DataSource = Supervizing;

            this._generalView.OtherProviderEdit.Properties.DisplayMember = "Name";
            this._generalView.OtherProviderEdit.Properties.ValueMember = "DoctorID";
            this._generalView.OtherProviderEdit.Properties.DataSource = Supervizing;
        }

        private void BindServiceLocations()
        {
            this._generalView.ServiceLocationEdit.Properties.ValueMember = "ServiceLocationID";
            this._generalView.ServiceLocationEdit.Properties.DisplayMember = "Name";
            this._generalView.ServiceLocationEdit.Properties.DataSource = _serviceLocationsDV;
        }

        private void BindProcedureModifiers()
        {
            this._procedureModifiersDV.Table.Columns.Add("Name", typeof(string), "CODE + ' - ' + DESCRIPTION");
        }

        private void BindEncounterMode()
        {
            _generalView.modeComboBox.Properties.DisplayMember = "Name";
            _generalView.modeComboBox.Properties.ValueMember = "Code";
            _generalView.modeComboBox.Properties.DataSource = _encounterModesDv;
        }

        private void BindPOS()
        {
            _generalView.POSEdit.Properties.DisplayMember = "FullName";
            _generalView.POSEdit.Properties.ValueMember = "Code";
            _generalView.POSEdit.Properties.DataSource = _posDV;
        }

        private void BindICdMode()
        {
            _generalView.ICDModeEdit.Properties.DisplayMember = "ICDMode";
            _generalView.ICDModeEdit.Properties.ValueMember = "ICDMode";
            _generalView.ICDModeEdit.Properties.DataSource = _IDCMode;
        }

        private void BindPaymentMethod()
        {
            _generalView.edtPaymentMethod1.Properties.DisplayMember = "Description";
            _generalView.edtPaymentMethod1.Properties.ValueMember = "Code";
            _generalView.edtPaymentMethod1.Properties.DataSource = _paymentMethodsDV;
        }

        private void BindPaymentCategory()
        {
            _generalView.PaymentCategory1.Properties.DisplayMember = "Name";
            _generalView.PaymentCategory1.Properties.ValueMember = "CategoryID";
            _generalView.PaymentCategory1.Properties.DataSource = _paymentCategoryDV;
        }

        private void BindEDINoteReferenceTypes()
        {
            _generalView.EDIClaimNoteTypeCMS1500.DisplayMember = "Definition";
            _generalView.EDIClaimNoteTypeCMS1500.ValueMember = "Code";
            _generalView.EDIClaimNoteTypeCMS1500.DataSource = _ediNoteReferenceTypeDVCMS1500;
            _generalView.EDIClaimNoteTypeUB04.DisplayMember = "Definition";
            _generalView.EDIClaimNoteTypeUB04.ValueMember = "Code";
            _generalView.EDIClaimNoteTypeUB04.DataSource = _ediNoteReferenceTypeDVUB04;
        }

        /// <summary>
        /// Saves the encounter detail.
        /// </summary>
        public void SaveEncounterDetail()
        {
            UpdateDataSet();
        }

        #region EncounterDetailControlEvents

        private void Save_Click(object sender, EventArgs e)
        {
            if (this.Save != null)
            {
                this.Save(this, null);
            }
        }
        #endregion EncounterDetailControlEvents

        private void ConvertCodes_Click(object sender, EventArgs e)
        {
            if (this.ConvertCodes != null)
            {
                this.ConvertCodes(this, null);
            }
        }

        private void SaveAsDraft_Click(object sender, EventArgs e)
        {
            UpdateDataSet();
            if (this.SaveAsDraft != null)
            {
                this.SaveAsDraft(this, EventArgs.Empty);
            }
        }

        private void SaveForReview_Click(object senderm, EventArgs e)
        {
            UpdateDataSet();

            if (this.SaveForReview != null)
            {
                this.SaveForReview(this, EventArgs.Empty);
            }
        }

        private void UpdateAmbulanceInformation()
        {
            try
            {
                var uiRows = _data.Tables[_AmbulanceCertificationInformationTable].Clone();
                

                foreach (CaptionListItem item in _generalView.listCRC3CodesSelected.Items)
                {
                    DataRow row = uiRows.NewRow();
                    row["Code"] = item.ValueRow.Row["Code"];
                    row["Definition"] = item.ValueRow.Row["Definition"];

                    if (_editing)
                        row["EncounterID"] = _data.Tables[_EncounterTable].Rows[0]["EncounterID"];

                    uiRows.Rows.Add(row);
                }

                //AmbulanceCRC storage expects for the data row to have a valid ID. 
                //Since we cannot generate the ID's here, we will remove the rows and rebind, so the EO
                //holding on to these information would be updated to have the latest copy.
                //This will also synchronize the IDs generated by the EO holding data row.
                _data.Tables[_AmbulanceCertificationInformationTable].Clear();
                _data.Tables[_AmbulanceCertificationInformationTable].AcceptChanges();

                foreach(DataRow row in uiRows.Rows)
                {
                    //NOTE - Because we create a new ID for the table, its rows infos have to be copied over.
                    DataRow ambCRCRow = _data.Tables[_AmbulanceCertificationInformationTable].NewRow();
                    ambCRCRow["Code"] = row["Code"];
                    ambCRCRow["Definition"] = row["Definition"];
                    ambCRCRow["EncounterID"] = row["EncounterID"];

                    _data.Tables[_AmbulanceCertificationInformationTable].Rows.Add(ambCRCRow);
                }

                _data.Tables[_AmbulanceCertificationInformationTable].AcceptChanges();

            }
            catch (Exception) { }
        }

        private void Approve_Click(object sender, EventArgs e)
        {
            if (this.Approve != null)
                this.Approve(this, null);
        }

        private void Unapprove_Click(object sender, EventArgs args)
        {
            UpdateDataSet();
            if (this.Unapprove != null)
            {
                this.Unapprove(this, EventArgs.Empty);
            }
        }

        private void Reject_Click(object sender, EventArgs e)
        {
            UpdateDataSet();
            if (this.Reject != null)
                this.Reject(this, null);
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            if (this.Cancel != null)
                this.Cancel(this, null);
        }

        private void PerformCodeCheck_Click(object sender, EventArgs e)
        {
            UpdateDataSet();
            if (this.PerformCodeCheck != null)
                this.PerformCodeCheck(this, null);
        }

        /// <summary>
        /// Show Claims Page.
        /// </summary>
        private void ShowClaims_Click(object sender, System.EventArgs e)
        {
            if (this.ShowClaims != null)
                this.ShowClaims(this, null);
        }

        private void Export837_Click(object sender, EventArgs e)
        {
            //The EO has one claim
            if (_claimProcedures.Count == 1)
            {
                Save837ForClaims(_claimProcedures[0].ClaimId, 0);
            }
            //The EO has more than 1 claim, show a context menu to allow the user to choose the claim to export
            else
            {
                _export837ContextMenu.Show(_btnExport837.PointToScreen(new Point(0, -(_export837ContextMenu.Items.Count * 24))));
            }
        }

        /// <summary>
        /// Export selected ContextMenu item action.
        /// The ContextMenu is only displayed when there are multiple claims for export.
        /// </summary>
        private void Export837ContextMenu_Click(object sender, ToolStripItemClickedEventArgs e)
        {
            int target = Convert.ToInt32(e.ClickedItem.Tag);
            //A RebillClaimId of -1 indicates that all claims will be exported
            if (target == -1)
            {
                int encounterId = (Int32)EncounterDataSource[0]["EncounterID"];
                Save837ForClaims(0, encounterId);
            }
            //Export the currently selected claim only
            else
            {
                Save837ForClaims(target, 0);
            }
        }
    }
}
