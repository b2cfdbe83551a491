using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Xml;
using Norvavo.BusinessRule.Engine;
using Norvavo.IO.OpenPackaging;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.Windows.Tasks.Domain;
using Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls;
using static Norvavo.Superbill.Windows.Tasks.Practice.Encounters.Controls.EncounterDetailGeneral;
using Norvavo.Superbill.Windows.UI.Controls;
using Norvavo.Windows.Forms;
using Norvavo.Windows.Tasks;
using ClaimRejectionCodeSupport;
using Infragistics.Win.UltraWinGrid;
using Norvavo.Superbill.Exceptions;
using Norvavo.Windows.Styling;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors;


namespace Norvavo.Superbill.Windows.Tasks.Practice.Encounters
{
    public partial class EncounterDetailTaskController : GenericDetailTaskController, IDisposable
    {
        private void DetailShowProcedureSelector_Result(object sender, ResultEventArgs e)
        {
            Blocked = false;
            DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
            if ( (null != result) && result.Success )
            {
                object procedureCodeDictionaryID;
                try
                {
                    procedureCodeDictionaryID = result.DataRowView["ProcedureCodeDictionaryID"];
                }
                catch (Exception)
                {
                    procedureCodeDictionaryID = DBNull.Value;
                }
                // remote call
                _detail._generalView.encounterChargesControl.SetCurrentValue(procedureCodeDictionaryID);
            }
        }

        private int Detail_SelectDiagnosis(object sender, EventArgs e)
        {
            if (Blocked)
            {
#if DEBUG
                System.Diagnostics.Trace.WriteLine("Blocked");
#endif
                return 0;
            }

            TaskRequest taskRequest = new TaskRequest();

            if (_detail._generalView.ICDModeEdit.EditValue.ToString() == "ICD-10")
            {
                taskRequest.TaskName = "Diagnosis Selector ICD10";
            }
            else
            {
                taskRequest.TaskName = "Diagnosis Selector";
            }

            taskRequest.RequestMode = RequestMode.Popup;

            taskRequest.Parameters =
                new InitialStringSelectorParameters(
                    _practiceID,
                    "",
                    TaskName,
                    _encounterID
                    );

            taskRequest.ResultHandler = DetailShowDiagnosisSelector_Result;

            bool launched = OnSwitchTo(taskRequest);

            if (launched)
            {
                Blocked = true;
                BlockReason = "Please close the Select Diagnosis window first";
                BlockTask = taskRequest.RunningTask;
            }

            return 0;
        }

        private void DetailShowDiagnosisSelector_Result(object sender, ResultEventArgs e)
        {
            Blocked = false;

            DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
            if (null != result)
            {
                if (result.Success)
                {
                    object diagnosisCodeDictionaryID;
                    try
                    {
                        diagnosisCodeDictionaryID = result.DataRowView["DiagnosisCodeDictionaryID"];
                    }
                    catch (Exception)
                    {
                        diagnosisCodeDictionaryID = DBNull.Value;
                    }
                    // remote call
                    _detail._generalView.encounterChargesControl.SetCurrentValue(diagnosisCodeDictionaryID);
                }
            }
        }

        private void Detail_ShowReferringPhysicianDetail(object sender, EventArgs e)
        {
            DataRow dr = null;
            int id = 0;
            if (_encounterData.Tables[_EncounterTable].Rows.Count > 0)
            {
                dr = _encounterData.Tables[_EncounterTable].Rows[0];
                if (dr["ReferringPhysicianID"] != DBNull.Value)
                {
                    id = Convert.ToInt32(dr["ReferringPhysicianID"]);
                }
            }

            LaunchProviderDetails(id, Detail_ShowReferringPhysicianDetail_Result);
        }

        private void Detail_ShowSupervisingPhysicianDetail(object sender, EventArgs e)
        {
            DataRow dr = null;
            int id = 0;
            if (_encounterData.Tables[_EncounterTable].Rows.Count > 0)
            {
                dr = _encounterData.Tables[_EncounterTable].Rows[0];
                if (dr["SupervisingProviderID"] != DBNull.Value)
                {
                    id = Convert.ToInt32(dr["SupervisingProviderID"]);
                }
            }
            
            LaunchProviderDetails(id, Detail_ShowSupervisingPhysicianDetail_Result);
        }

        private void LaunchProviderDetails(int id, TaskResultHandler handler)
        {
            // launch the Provider detail task
            if (id > 0)
            {
                TaskRequest request = new TaskRequest("Provider Detail");
                request.RequestMode = RequestMode.Modal;
                GeneralParameters parameters = new GeneralParameters();
                parameters.Add("ProviderID", id);
                parameters.Add("Editing", true);
                request.Parameters = parameters;
                request.ResultHandler = handler;

                OnSwitchTo(request);
            }        
        }

        private void Detail_ShowReferringPhysicianDetail_Result(object sender, ResultEventArgs e)
        {
            DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
            if ((null != result) && result.Success)
            {
                _detail.UpdateReferrer(result.DataRowView);
            }
            _setFocusTo = EncounterDetailControl.FocusedControl.ServiceLocation;
        }

        private void Detail_ShowSupervisingPhysicianDetail_Result(object sender, ResultEventArgs e)
        {
            DataRowViewResultObject result = e.ResultObject as DataRowViewResultObject;
            if ((null != result) && result.Success)
            {
            }
        }

        private void Detail_ShowAppointmentDetail_Result(object sender, ResultEventArgs e)
        {
            try
            {
                HashtableResultObject resultObject = e.ResultObject as HashtableResultObject;
                if (null == resultObject)
                {
    #if DEBUG
                    MessageBox.Show("Could not get result object");
    #endif
                    return;
                }

                if (!resultObject.Success)
                {
                    // the user cancelled out of the Appointment Detail
    #if DEBUG
                    MessageBox.Show("Could not get selected appointment");
    #endif
                    return;
                }

                DataSet ds = resultObject.Hashtable["Data"] as DataSet;
                bool recurring = (bool)resultObject.Hashtable["Recurring"];
                
                if (ds == null)
                {
    #if DEBUG
                    MessageBox.Show("Could not get DataSet");
    #endif
                    return;
                }

                if (ds.Tables["Appointment"].Rows.Count > 0)
                {
                    //Update PatientID in Encounter if it's not the same as the appointment's PatientID
                    DataRow dr = ds.Tables["Appointment"].Rows[0];
                    // compare to the current PatientID

                    int appointmentPatientID = 0;
                    int.TryParse(Convert.ToString(dr["PatientID"]), out appointmentPatientID);
                    
                    if (appointmentPatientID != _patientID)
                    {
                        if (!Confirm(PROMPT_CHANGE_PATIENT_FOR_APPOINTMENT))
                        {
                            ResetAppointmentData();
                            return;
                        }

                        // update all related encounter's information
                        UpdateAppointment(
                            (int)dr["AppointmentID"],
                            (DateTime)dr["StartDate"],
                            (DateTime)dr["EndDate"],
                            recurring);

                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                // Restore the focus on the Case button.
                _setFocusTo = EncounterDetailControl.FocusedControl.CaseBtn;
            }
        }

        private void ResetAppointmentData()
        {
            _detail._generalView.PaymentVisible = PaymentVisibilityLevel.No;
            _detail.TogglePaymentFields();
            _appointmentID = -1;
            _appointmentStartDate = System.DateTime.Now;
            _appointmentEndDate = System.DateTime.Now;
            _isRecurringAppointment = false;

            if (_encounterData.Tables[_EncounterTable].Rows.Count > 0)
            {
                DataRow drCurrent = _encounterData.Tables[_EncounterTable].Rows[0];
                drCurrent["TicketNumber"] = "";
                drCurrent["AppointmentID"] = System.DBNull.Value;
                drCurrent["AppointmentStartDate"] = System.DBNull.Value;
            }
        }

        public override void ModifyLayout(bool enable)
        {
            if (enable == true) // show customization form
                _detail._generalView.LayoutControl.ShowCustomizationForm();

            else // hide customization form
            {
                if (_detail._generalView.LayoutControl.CustomizationForm != null)
                {
                    if (_detail._generalView.LayoutControl.CustomizationForm.Visible == true)
                    {
                        _detail._generalView.LayoutControl.RestoreDefaultLayout();
                        _detail._generalView.LayoutControl.HideCustomizationForm();

                        // DEVEXPRESS SPECIFIC: Work around for XtraEditors bug that causes the visual focus issue
                        _detail._generalView.LayoutControl.FocusHelper.FocusFirst();
                    }
                }
            }
        }

        private DataSet GetEncounterValidationRelatedInfo()
        {
            DataSet supplementalData = null;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                DataRow drEncounter = _encounterData.Tables[_EncounterTable].Rows[0];

                // rendering provider for the switching
                int renderingProviderID = (int)drEncounter["RenderingProviderID"];

                // remote server call
                IEncounterBroker broker = BrokerFactory.GetEncounterBroker();
                QueryServiceResponse response = broker.GetEncounterValidationRelatedInfo(
                    _practiceID,
                    _patientID,
                    renderingProviderID,
                    (int)_detail._generalView.ServiceLocationEdit.EditValue
                    );
                    
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }

                supplementalData = response.Data;
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

            return supplementalData;
        }

        private XmlDocument GetCodeCorrectResult(DataSet input)
        {
            try
            {
                var inputCopy = input.Copy();
                inputCopy.AcceptChanges();

                Cursor.Current = Cursors.WaitCursor;
                // remote server call
                ISharedGeneralBroker broker = BrokerFactory.GetSharedGeneralBroker();
                QueryServiceResponse response = broker.GetCodeCorrectResult(inputCopy);
                if (!response.Success)
                {
                    ExceptionHandler.HandleServiceResponseError(response);
                    return null;
                }
                return response.XmlDocument;
            }
            catch (Exception)
            {
                DisplayErrors(new ArrayList { "Code check is not available at the time. Please try again later." });
                return null;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private bool PerformCodeCheck(out ArrayList errorMessages)
        {
            errorMessages = new ArrayList();

            DataSet encounterValidationRelatedInfo = GetEncounterValidationRelatedInfo();
            if (encounterValidationRelatedInfo == null)
            {
                return false;
            }

            DataTable dtRevenueCodes = _detail.RevenueCodes;

            AddProcedureCodes(_encounterData.Tables[_ProceduresTable], _profLookupData.Tables["PROCEDURECODEDICTIONARY"]);
            int claimTypeID = Convert.ToInt32(_encounterData.Tables[_EncounterTable].Rows[0]["ClaimTypeID"]);
            object secondaryClaimTypeID = _encounterData.Tables[_EncounterTable].Rows[0]["SecondaryClaimTypeID"];
            int secntryClaimTypeID = (secondaryClaimTypeID == DBNull.Value) ? -1 : Convert.ToInt32(secondaryClaimTypeID);
            bool considersSecondaryAsClaimType = secntryClaimTypeID >= 0 && (claimTypeID != secntryClaimTypeID);

            if (claimTypeID == (int)ClaimTypeID.UB04 || considersSecondaryAsClaimType)
            {
                AddRevenueCodes(_encounterData.Tables[_ProceduresTable], dtRevenueCodes);
                if (_detail._generalView.ICDModeEdit.ItemIndex == 1) // ICD 10
                {
                    AddDiagnosisCodesForUB04(
                        _encounterData.Tables[_EncounterTable],
                        _encounterData.Tables["ENCOUNTERHEALTHINFO"],
                        _profLookupData.Tables["ICD10DIAGNOSISCODEDICTIONARY"]
                        );
                }
                else if (_detail._generalView.ICDModeEdit.ItemIndex == 0) // ICD 9
                {
                    AddDiagnosisCodesForUB04(
                        _encounterData.Tables[_EncounterTable],
                        _encounterData.Tables["ENCOUNTERHEALTHINFO"],
                        _profLookupData.Tables["DIAGNOSISCODEDICTIONARY"]       
                        );
                }
              }
            else
            {
              _encounterData.Tables[_EncounterTable].Rows[0]["DiagnosisMapSource"] = _detail._generalView.ICDModeEdit.ItemIndex;
              errorMessages.AddRange(
                      AddDiagnosisCodesForCMS1500(
                        _encounterData.Tables[_ProceduresTable],
                        _profLookupData.Tables["DIAGNOSISCODEDICTIONARY"],
                        _profLookupData.Tables["ICD10DIAGNOSISCODEDICTIONARY"]));
            }

            DataSet dsInput = new DataSet();
            dsInput.Tables.Add(_encounterData.Tables[_EncounterTable].Copy());
            dsInput.Tables.Add(_encounterData.Tables[_ProceduresTable].Copy());
            dsInput.Tables.Add(encounterValidationRelatedInfo.Tables[0].Copy());
            if (CustomerSettingsController.IsFeatureEnabled("dark-feature.code-check-orphan-codes"))
            {
                dsInput.Tables.Add(GetOrphanCodes());
            }

            XmlDocument result = GetCodeCorrectResult(dsInput);
            if (result == null)
            {
                return false;
            }

            XmlNodeList errors = result.SelectNodes("Errors/Error");
            foreach (XmlNode error in errors)
            {
                errorMessages.Add(error.InnerText);
            }

            return errorMessages.Count == 0;
        }

        private DataTable GetOrphanCodes()
        {
            DataTable orphanCodes = new DataTable("ORPHANCODES");
            orphanCodes.Columns.Add("Code", typeof(string));

            for (int i = 1; i <= (int) NorvavoConsts.ReportConsts.ConstDiagCode.MAXDIAGS; i++)
            {
                string code;
                // Populating diagnosis codes
                var diagId = string.Format("Icd10OrphanDiagCode{0}", i);
                var orphanDiagId =_encounterData.Tables[_OrphanDxCodesTable].Rows.OfType<DataRow>().Select(row => row[diagId]).FirstOrDefault();
                if (orphanDiagId != null && !DBNull.Value.Equals(orphanDiagId) && !string.IsNullOrEmpty(orphanDiagId.ToString()))
                {
                    code = _detail.ICD10DiagnosesData.Rows.OfType<DataRow>().Where(row =>
                        row["DiagnosisCodedictionaryID"].ToString() == orphanDiagId.ToString())
                             .Select(row => row["DiagnosisCode"].ToString()).FirstOrDefault();
                    orphanCodes.Rows.Add(code);
                }
            }

            return orphanCodes;
        }

        private void AddRevenueCodes(DataTable encounterProcedures, DataTable revCodes)
        {
            if (!encounterProcedures.Columns.Contains("RevenueCode"))
            {
                encounterProcedures.Columns.Add("RevenueCode");
            }

            foreach (DataRow dr in encounterProcedures.Rows)
            {
                if (dr.RowState != DataRowState.Deleted)
                {
                    try
                    {
                        if (!Convert.IsDBNull(dr["RevenueCodeID"]))
                        {
                            dr["RevenueCode"] =
                                revCodes.Select("RevenueCodeID" + @"=" + dr["RevenueCodeID"].ToString())[0]["Code"];
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
        }

        private void AddProcedureCodes(DataTable encounterProcedures, DataTable procedureCodeDictionary)
        {
            if (!encounterProcedures.Columns.Contains("ProcedureCode"))
            {
                encounterProcedures.Columns.Add("ProcedureCode");
            }

            foreach (DataRow dr in encounterProcedures.Rows)
            {
                if (dr.RowState != DataRowState.Deleted)
                {
                    try
                    {
                        dr["ProcedureCode"] =
                            procedureCodeDictionary.Select("ProcedureCodeDictionaryID" + @"=" + dr["ProcedureCodeDictionaryID"].ToString())[0]["ProcedureCode"];
                    }
                    catch (Exception)
                    { }
                }
            }
        }

        private void AddDiagnosisCodesForUB04(DataTable encounter, DataTable additionalCodes, DataTable diagnosisCodeDictionary)
        {

            int i = 0;
            if (encounter.Rows[0].RowState != DataRowState.Deleted)
            {
                if (encounter.Columns.Contains("PrincipalDiagnosisCodeDictionaryID") &&
                    !(Convert.IsDBNull(encounter.Rows[0]["PrincipalDiagnosisCodeDictionaryID"])))
                {
                    if (!encounter.Columns.Contains("DiagnosisCode1")) encounter.Columns.Add("DiagnosisCode1");

                    encounter.Rows[0]["DiagnosisCode1"] =
                        diagnosisCodeDictionary.Select("DiagnosisCodedictionaryID" + @"=" + encounter.Rows[0]["PrincipalDiagnosisCodeDictionaryID"].ToString())[0]["DiagnosisCode"];
                    i++;
                }

                if (encounter.Columns.Contains("AdmittingDiagnosisCodeDictionaryID") &&
                    !(Convert.IsDBNull(encounter.Rows[0]["AdmittingDiagnosisCodeDictionaryID"])))
                {
                    if (!encounter.Columns.Contains("DiagnosisCode2")) encounter.Columns.Add("DiagnosisCode2");

                    encounter.Rows[0]["DiagnosisCode2"] =
                        diagnosisCodeDictionary.Select("DiagnosisCodedictionaryID" + @"=" + encounter.Rows[0]["AdmittingDiagnosisCodeDictionaryID"].ToString())[0]["DiagnosisCode"];
                    i++;
                }
            }

            i++; // Accounting for Principal Diagnosis

            foreach (DataRow dr in additionalCodes.Rows)
            {
                if (dr.RowState != DataRowState.Deleted)
                {
                    if (Convert.ToString(dr["HealthCodeTypeID"]) == "4")
                    {
                        if (!encounter.Columns.Contains("DiagnosisCode" + (i).ToString())) encounter.Columns.Add("DiagnosisCode" + (i).ToString());
                        encounter.Rows[0]["DiagnosisCode" + (i).ToString()] =
                            diagnosisCodeDictionary.Select("DiagnosisCodedictionaryID" + @"=" + dr["HealthCodeID"].ToString())[0]["DiagnosisCode"];
                        i++;
                    }
                }
            }

        }

        private ArrayList AddDiagnosisCodesForCMS1500(DataTable encounterProcedures, DataTable diagnosisCodeDictionaryIcd9, DataTable diagnosisCodeDictionaryIcd10)
        {
            ArrayList errorList = new ArrayList();

            foreach (DataRow dr in encounterProcedures.Rows)
            {
                if (dr.RowState != DataRowState.Deleted)
                {
                    AddDiagnosisCodeToDataTable(dr, encounterProcedures, diagnosisCodeDictionaryIcd9, "1", "1", "ICD-9", errorList);
                    AddDiagnosisCodeToDataTable(dr, encounterProcedures, diagnosisCodeDictionaryIcd9, "2", "2", "ICD-9", errorList);
                    AddDiagnosisCodeToDataTable(dr, encounterProcedures, diagnosisCodeDictionaryIcd9, "3", "3", "ICD-9", errorList);
                    AddDiagnosisCodeToDataTable(dr, encounterProcedures, diagnosisCodeDictionaryIcd9, "4", "4", "ICD-9", errorList);

                    AddDiagnosisCodeToDataTable(dr, encounterProcedures, diagnosisCodeDictionaryIcd10, "5", "1", "ICD-10", errorList);
                    AddDiagnosisCodeToDataTable(dr, encounterProcedures, diagnosisCodeDictionaryIcd10, "6", "2", "ICD-10", errorList);
                    AddDiagnosisCodeToDataTable(dr, encounterProcedures, diagnosisCodeDictionaryIcd10, "7", "3", "ICD-10", errorList);
                    AddDiagnosisCodeToDataTable(dr, encounterProcedures, diagnosisCodeDictionaryIcd10, "8", "4", "ICD-10", errorList);
                }
            }

            return errorList;
        } 

        private void AddDiagnosisCodeToDataTable(DataRow dr, DataTable encounterProcedures, DataTable diagnosisCodeDictionary, string diagnosisCodeId, string currentColumn, string icdMode, ArrayList errorList)
        {
            if (encounterProcedures.Columns.Contains("EncounterDiagnosisID" + diagnosisCodeId) &&
                !(Convert.IsDBNull(dr["EncounterDiagnosisID" + diagnosisCodeId])))
            {
                if ( !encounterProcedures.Columns.Contains("DiagnosisCode" + diagnosisCodeId) )
                {
                    encounterProcedures.Columns.Add("DiagnosisCode" + diagnosisCodeId);
                }
                
                var results = diagnosisCodeDictionary.Select("DiagnosisCodedictionaryID" + @"=" + dr["EncounterDiagnosisID" + diagnosisCodeId]);
                if (results.Length > 0)
                {
                    bool isActiveDiag = (bool)results[0]["Active"];
                    dr["DiagnosisCode" + diagnosisCodeId] = results[0]["DiagnosisCode"];
                    if (!isActiveDiag)
                    {
                        errorList.Add("For procedure " + dr["ProcedureCode"] + ", Diag " + currentColumn + " appears empty because " + icdMode + " diagnosis code '" + results[0]["DiagnosisCode"] + "' is inactive. To change it, please enter the new code. To remove it, please enter any code, and then delete it.");
                    }
                }
                else
                {
                    errorList.Add("For procedure " + dr["ProcedureCode"] + ", Diag " + currentColumn + " appears empty because " + icdMode + " diagnosis code is invalid. To change it, please enter the new code. To remove it, please enter any code, and then delete it.");
                }
            }
        }

        private void GetEncounterProcedureValidationResults(ArrayList messages, XmlDocument doc, int i, string nodeName, string nodeDescription)
        {
            foreach (XmlNode item in doc.SelectNodes(string.Format("//Packet/item/uniqueid[@Value='{0}']/../{1}", i, nodeName)))
            {
                XmlDocument itemNodeDoc = new XmlDocument();
                itemNodeDoc.LoadXml(item.OuterXml);

                string uniqueId = item.Attributes["Value"].Value;
                
                //get all unsuccessful values
                XmlNodeList badResults = itemNodeDoc.SelectNodes("//*[@success='false']");

                //build messages from bad codes
                foreach (XmlNode bad in badResults)
                {
                    var description = bad.Attributes["description"] != null ? bad.Attributes["description"].Value : "";
                    var resultDescription = bad.Attributes["resultDescription"] != null ? bad.Attributes["resultDescription"].Value : "";
                    var rowNumber = (i+1).ToString();
                    if ("" != description && "" != resultDescription)
                    {
                        messages.Add(String.Format("Procedure {0} ({1} {2}) - {3} ({4})", rowNumber, nodeDescription, uniqueId, description, resultDescription));
                    }
                    else if ("" != description || "" != resultDescription)
                    {
                        description = resultDescription == "" ? description : resultDescription;
                        messages.Add(String.Format("Procedure {0} ({1} {2}) - {3}", rowNumber, nodeDescription, uniqueId, description));
                    }
                }
            }
        }

        private void UpdateEncounterData()
        {
            // remote server call
            IEncounterBroker encounterBroker = BrokerFactory.GetEncounterBroker(_futureBrokerFactory);
            QueryServiceResponse response = encounterBroker.GetEncounterDetail(_encounterID);

            _encounterData = FetchEncounterData(response, _encounterID);
            SetPatientMappingInEncounterData();
            _checkingDuplicate = true;
            _detail.Data = _encounterData;
        }

        public partial class EncounterOptions
        {
            #region Properties
            public bool EOCheckCodesOnApproval
            {
                get { return _eOCheckCodesOnApproval; }
                set { _eOCheckCodesOnApproval = value; }
            }
            public object SchedulingProviderID
            {
                get { return _schedulingProviderID; }
                set { _schedulingProviderID = value; }
            }
            public object RenderingProviderID
            {
                get { return _renderingProviderID; }
                set { _renderingProviderID = value; }
            }
            public object SupervisingProviderID
            {
                get { return _supervisingProviderID; }
                set { _supervisingProviderID = value; }
            }
            public string SupervisingProviderDisplayName { get; set; }
            public object ServiceLocationID
            {
                get { return _serviceLocationID; }
                set { _serviceLocationID = value; }
            }
            public object ServiceLocationTypeCode
            {
                get { return _serviceLocationTypeCode; }
                set { _serviceLocationTypeCode = value; }
            }
            public bool ShowProcedureDescription
            {
                get { return _showProcedureDescription; }
                set { _showProcedureDescription = value; }
            }
            public bool ShowDiagnosisDescription
            {
                get { return _showDiagnosisDescription; }
                set { _showDiagnosisDescription = value; }
            }
            public bool AutopopulateCopay
            {
                get { return _autopopulateCopay; }
                set { _autopopulateCopay = value; }
            }
            public bool EnableEligibilityInfoOnEncounter
            {
                get { return _enableEligibilityInfoOnEncounter; }
                set { _enableEligibilityInfoOnEncounter = value; }
            }
            public bool EnableAutoEligibilityCheckOnEncounter
            {
                get { return _enableAutoEligibilityCheckOnEncounter; }
                set { _enableAutoEligibilityCheckOnEncounter = value; }
            }
            public int DashboardTypeID
            {
                get { return _dashboardTypeID; }
                set { _dashboardTypeID = value; }
            }
            public int DefaultClaimTypeID
            {
                get { return _defaultClaimTypeID; }
                set { _defaultClaimTypeID = value; }
            }
            public int EOTimeFormat
            {
                get { return _eoTimeFormat; }
                set { _eoTimeFormat = value; }
            }
            public bool ShowOrphanDxCodes
            {
                get { return _showOrphanDxCodes; }
                set { _showOrphanDxCodes = value; }
            }
            #endregion

            #region Fields
            private int _defaultClaimTypeID;
            private bool _claimTypeVisible;
            private bool _eOCheckCodesOnApproval;
            private int _eoTimeFormat;
            private bool _showOrphanDxCodes;
            #endregion
        }

        private class PersistentSessionData
        {
            public object BatchID
            {
                get { return _batchID; }
                set { _batchID = value; }
            }

            public object PostingDate
            {
                get { return _postingDate; }
                set
                {
                    if (DBNull.Value != value)
                    {
                        _postingDate = value;
                    }
                }
            }

            public object ServiceDateFrom
            {
                get { return _serviceDateFrom; }
                set
                {
                    if (DBNull.Value != value)
                    {
                        _serviceDateFrom = value;
                    }
                }
            }

            public object ServiceDateTo
            {
                get { return _serviceDateTo; }
                set
                {
                    if (DBNull.Value != value)
                    {
                        _serviceDateTo = value;
                    }
                }
            }

            public bool IsPostingDateSet
            {
                get { return (null != _postingDate); }
            }

            public bool IsServiceDateFromSet
            {
                get { return (null != _serviceDateFrom); }
            }

            public bool IsServiceDateToSet
            {
                get { return (null != _serviceDateTo); }
            }

            public bool IsBatchIDSet
            {
                get { return (null != _batchID); }
            }

            #region Private Members
            private object _serviceDateTo;
            private object _serviceDateFrom;
            private object _postingDate;
            private object _batchID;
            #endregion
        }

        public void Dispose()
        {
            _detail?.Dispose();
            _documentContainer?.Dispose();
            _userTaskContainer?.Dispose();

            if (_encounterData != null)
            {
                _encounterData.Reset();
                _encounterData.Dispose();
            }
            if (_generalData != null)
            {
                _generalData.Reset();
                _generalData.Dispose();
            }
        }

        private void RequestEligibilityReportViewTask(int precedence)
        {
            DataSet patients = new DataSet();

            patients.Tables.Add(ConstsOld.TABLE_PATIENT);

            patients.Tables[ConstsOld.TABLE_PATIENT].Columns.Add(ConstsOld.COLUMN_PATIENTID, typeof(int));
            patients.Tables[ConstsOld.TABLE_PATIENT].Columns.Add(ConstsOld.COLUMN_FULLNAME, typeof(string));
            patients.Tables[ConstsOld.TABLE_PATIENT].Columns.Add(NorvavoConsts.Eligibility.REQUESTID, typeof(int));

            // refer to the current patient's detail
            DataRow drEncounter = _encounterData.Tables[_EncounterTable].Rows[0];
            string fullName = (string)drEncounter[ConstsOld.COLUMN_PATIENTDISPLAYNAME];
            PatientID = (int)drEncounter[NorvavoConsts.Encounter.ELEMENT_PATIENTID];

            DataRow drPatient = patients.Tables[ConstsOld.TABLE_PATIENT].NewRow();
            
            drPatient[ConstsOld.COLUMN_PATIENTID] = _patientID;
            drPatient[ConstsOld.COLUMN_FULLNAME] = _encounterData.Tables[_EncounterTable].Rows[0][NorvavoConsts.Encounter.ELEMENT_PATIENTDISPLAYNAME];
            drPatient[NorvavoConsts.Eligibility.REQUESTID] = EncounterDetailControl.eligibilitySummaries[precedence].RequestID;

            patients.Tables[ConstsOld.TABLE_PATIENT].Rows.Add(drPatient);

            // Setup the input parameter bundle
            GeneralParameters ghp = new GeneralParameters();
            ghp.Add(NorvavoConsts.Task.PARAMETER_UNIQUE, Guid.NewGuid());
            ghp.Add(NorvavoConsts.Task.PARAMETER_DATA, drPatient.Table.DefaultView[0]);

            TaskRequest request = new TaskRequest();

            request.TaskName = "Eligibility Report View Task";
            request.Parameters = ghp;
            OnSwitchTo(request);
        }
    }
}
