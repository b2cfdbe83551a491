// Stands in for the broker server's EncounterBroker (serves IEncounterBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// Every public call runs Session() first. Reads copy Store tables and add display columns
    /// through Records.Fill and Store.Join; status changes go through Move, which checks the
    /// allowed source statuses and creates claims on approval or removes them when leaving
    /// approved. Saves funnel into the five-argument UpdateEncounterDetail, which under
    /// lock(Store.Sync) fills DoctorID, LocationID and DateOfService, points added child rows at
    /// the encounter, numbers new diagnoses and remaps charge pointers, then saves the Saved tables
    /// parent first. Converted handheld encounters and clones are built as added rows with negative
    /// ids and saved through that same path.
    /// </summary>
    public class EncounterBroker : BrokerBase, IEncounterBroker
    {
        private const string Encounter = "ENCOUNTER", Diagnoses = "ENCOUNTERDIAGNOSES", Procedures = "ENCOUNTERPROCEDURES", Health = "ENCOUNTERHEALTHINFO";
        private const string Orphans = "ORPHANDXCODES", Transport = "AMBULANCETRANSPORTINFORMATION", Certification = "AMBULANCECERTIFICATIONINFORMATION";
        private const string Mobile = "MOBILEENCOUNTER", MobileProcedures = "MOBILEENCOUNTERPROCEDURES", MobileDiagnoses = "MOBILEENCOUNTERDIAGNOSES";
        private const string Macro = "PROCEDUREMACRO", MacroDetail = "PROCEDUREMACRODETAIL", Option = "EncounterOption";

        /// <summary>
        /// The tables an encounter saves, parent first.
        /// </summary>
        private static readonly string[] Saved = { Encounter, Diagnoses, Procedures, Health, Orphans, Transport, Certification };

        /// <summary>
        /// Encounter status ids (EncounterStatus 1-7) and their names.
        /// </summary>
        private static readonly string[] StatusNames = { "", "Draft", "Review", "Approved", "Rejected", "Billed", "Collected", "Unpayable" };

        /// <summary>
        /// The columns each EncounterSearchQueryDomain (and MobileEncounterSearchQueryDomain) searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "EncounterID", new[] { "EncounterID" } },
            { "EncounterDate", new[] { "ServiceDate" } },
            { "DoctorName", new[] { "RENDERINGPROVIDERFirstName", "RENDERINGPROVIDERLastName" } },
            { "PatientName", new[] { "PATIENTFirstName", "PATIENTLastName" } },
            { "PrimaryInsurancePlan", new[] { "PrimaryInsurance" } },
            { "PrimaryInsurance", new[] { "PrimaryInsurance" } },
            { "PatientID", new[] { "PatientID" } },
            { "SSN", new[] { "SSN" } },
            { "BatchID", new[] { "BatchID" } },
            { "IssueType", new[] { "IssueType" } },
        };

        private static readonly Dictionary<string, string[]> MacroDomains = new Dictionary<string, string[]>
        {
            { "Name", new[] { "Name" } },
            { "Procedures", new[] { "Procedures" } },
            { "Active", new[] { "Active" } },
        };

        private static UpdateServiceResponse Answer(string refused)
        {
            return refused == null ? new UpdateServiceResponse() : new UpdateServiceResponse(null, refused);
        }

        private static object Or(object value) => value ?? DBNull.Value;

        /// <summary>
        /// The columns the encounter screen shows from other records: the patient's name, date of
        /// birth, SSN and pronoun, the case, the providers' and location's names, the
        /// authorization, the posting date of the payment taken at its appointment (as the screen
        /// shows it: one no other encounter took) and the date the first claim was made.
        /// </summary>
        private static DataTable EncounterColumns(DataTable rows)
        {
            Records.Fill(rows, "PATIENTDISPLAYNAME", typeof(string), r => Records.Name(Records.Find("PATIENT", r["PatientID"])));
            Store.Join(rows, "PATIENT", "PatientID", "patientDOB=DOB", "SSN", "Pronoun=PronounCode");
            Store.Join(rows, "CASEDETAILS", "PatientCaseID", "PatientCaseName=Name");
            Records.Fill(rows, "ReferringPhysicianDisplayName", typeof(string), r => Records.DoctorName(Records.Find("DOCTOR", r["ReferringPhysicianID"])));
            Records.Fill(rows, "SupervisingProviderDisplayName", typeof(string), r => Records.DoctorName(Records.Find("DOCTOR", r["SupervisingProviderID"])));
            Records.Fill(rows, "RENDERINGPROVIDERDISPLAYNAME", typeof(string), r => Records.DoctorName(Records.Find("DOCTOR", r["RenderingProviderID"])));
            Store.Join(rows, "SERVICELOCATIONS", "FacilityID", "FacilityName=Name");
            Store.Join(rows, "INSURANCEPOLICYAUTHORIZATIONS", "AuthorizationID", "AuthorizationNumber");
            ActionFlags(rows);
            Records.Fill(rows, "PaymentAppliedAmount", typeof(decimal), r => Records.Sum(Store.Table(Procedures).Select(Store.Eq("EncounterID", r["EncounterID"])),
                l => l["ApplyPayment"] == DBNull.Value ? 0m : Convert.ToDecimal(l["ApplyPayment"])));
            Records.Fill(rows, "PaymentPostingDate", typeof(DateTime), r => r["AppointmentID"] == DBNull.Value ? null : Store.Table("PAYMENT").Select(Store.And(Store.Eq("AppointmentID", r["AppointmentID"]),
                "SourceEncounterID IS NULL OR " + Store.Eq("SourceEncounterID", r["EncounterID"]))).Select(p => p["PostingDate"]).FirstOrDefault());
            return Records.Fill(rows, "FirstClaimCreatedDate", typeof(DateTime), r => Claims(r["EncounterID"]).Select(c => c.Table.Columns.Contains("CreatedDate") ? c["CreatedDate"] : null)
                .Where(d => d != null && d != DBNull.Value).OrderBy(d => d).FirstOrDefault());
        }

        /// <summary>
        /// What the screen may do with each encounter, by its status (0 new, 1 draft, 2 review,
        /// 3 approved, 4 rejected, 5 billed, 7 unpayable): edit and save it until approved,
        /// submit it for review from draft or rejected, approve it until approved, reject it
        /// under review, unapprove or rebill it once approved. A new row takes the new ones.
        /// </summary>
        private static void ActionFlags(DataTable rows)
        {
            var flags = new Dictionary<string, int[]>
            {
                { "Editable", new[] { 0, 1, 2, 4, 7 } }, { "SUBMITTABLE", new[] { 0, 1, 4 } }, { "APPROVABLE", new[] { 0, 1, 2, 4, 7 } },
                { "UNAPPROVABLE", new[] { 3 } }, { "REJECTABLE", new[] { 2 } }, { "REBILLABLE", new[] { 3, 5 } },
            };
            foreach (KeyValuePair<string, int[]> flag in flags)
            {
                Records.Fill(rows, flag.Key, typeof(bool), r => flag.Value.Contains((int)r["EncounterStatusID"]));
                rows.Columns[flag.Key].DefaultValue = flag.Value.Contains(0);
            }
        }

        /// <summary>
        /// The claims made for the encounter's charge lines (claims' CLAIM rows; inside lock).
        /// </summary>
        private static DataRow[] Claims(object encounterID)
        {
            return Store.Table("CLAIM").Select(Records.In("EncounterProcedureID", Store.Table(Procedures).Select(Store.Eq("EncounterID", encounterID)).Select(l => l["EncounterProcedureID"])));
        }

        /// <summary>
        /// The charge lines with their code and name, their total (charge times units: the charge
        /// grid's Total Charge column, which the copay split reads back), their times as text and
        /// their claim.
        /// </summary>
        private static DataTable ProcedureColumns(DataTable lines)
        {
            Store.Join(lines, "PROCEDURECODEDICTIONARY", "ProcedureCodeDictionaryID", "ProcedureCode", "ProcedureName");
            Records.Fill(lines, "TotalCharge", typeof(decimal), r => r["ServiceChargeAmount"] == DBNull.Value ? null
                : Convert.ToDecimal(r["ServiceChargeAmount"]) * (r["ServiceUnitCount"] == DBNull.Value ? 1m : Convert.ToDecimal(r["ServiceUnitCount"])));
            Records.Fill(lines, "StartTimeText", typeof(string), r => r["StartTime"] is DateTime ? ((DateTime)r["StartTime"]).ToString("HHmm") : null);
            Records.Fill(lines, "EndTimeText", typeof(string), r => r["EndTime"] is DateTime ? ((DateTime)r["EndTime"]).ToString("HHmm") : null);
            return Records.Fill(lines, "ClaimID", typeof(int), r => Store.Table("CLAIM").Select(Store.Eq("EncounterProcedureID", r["EncounterProcedureID"])).Select(c => c["ClaimID"]).FirstOrDefault());
        }

        /// <summary>
        /// An encounter's data set: the encounter, diagnoses, charges, institutional and ambulance
        /// rows (with one orphan-code row), the ambulance code lists and its appointment.
        /// </summary>
        private static DataSet EncounterData(string filter)
        {
            var data = new DataSet();
            DataTable encounter = EncounterColumns(Store.Copy(Encounter, filter));
            int[] ids = encounter.Rows.Cast<DataRow>().Select(r => (int)r["EncounterID"]).ToArray();
            data.Tables.Add(encounter);
            data.Tables.Add(Store.Copy(Diagnoses, Records.In("EncounterID", ids), "ListSequence"));
            data.Tables.Add(ProcedureColumns(Store.Copy(Procedures, Records.In("EncounterID", ids), "Precedence")));
            foreach (string child in new[] { Health, Orphans, Transport, Certification })
                data.Tables.Add(Store.Copy(child, Records.In("EncounterID", ids)));
            Store.Editable(data);
            if (data.Tables[Orphans].Rows.Count == 0)
                data.Tables[Orphans].Rows.Add(data.Tables[Orphans].NewRow());
            foreach (string list in new[] { "AMBULANCETRANSPORTCODE", "AMBULANCETRANSPORTREASONCODE", "AMBULANCECERTIFICATIONCODE" })
                data.Tables.Add(Store.Loose(Store.Copy(list)));
            DataTable appointment = Store.Copy("Appointment", Records.In("AppointmentID", encounter.Rows.Cast<DataRow>().Where(r => r["AppointmentID"] != DBNull.Value).Select(r => r["AppointmentID"])), null, "APPOINTMENT");
            data.Tables.Add(Store.Loose(appointment));
            return data;
        }

        /// <summary>
        /// A new encounter's data set; with a patient, one encounter row for the patient's case
        /// (the given one, else the active one made last), its referring provider, the patient's
        /// provider and location, today as the date of service.
        /// </summary>
        private static DataSet NewEncounter(int patientID, int patientCaseID)
        {
            DataSet data = EncounterData("false");
            if (patientID <= 0)
                return data;
            DataTable encounter = data.Tables[Encounter];
            lock (Store.Sync)
            {
                DataRow patient = Records.Find("PATIENT", patientID);
                if (patient == null)
                    return null;
                DataRow patientCase = patientCaseID > 0 ? Records.Find("CASEDETAILS", patientCaseID)
                    : Store.Table("CASEDETAILS").Select(Store.And(Store.Eq("PatientID", patientID), "Active = true"), "CreatedDate DESC, PatientCaseID DESC").FirstOrDefault();
                DataRow row = encounter.NewRow();
                row["EncounterGuid"] = Guid.NewGuid();
                row["PracticeID"] = patient["PracticeID"];
                row["PatientID"] = patientID;
                row["PatientCaseID"] = Or(patientCase?["PatientCaseID"]);
                row["ReferringPhysicianID"] = patientCase != null && patientCase["ReferringPhysicianID"] != DBNull.Value ? patientCase["ReferringPhysicianID"] : patient["ReferringPhysicianID"];
                row["RenderingProviderID"] = patient["PrimaryProviderID"];
                row["FacilityID"] = patient["DefaultServiceLocationID"];
                row["PlaceOfServiceCode"] = Or(Records.Find("SERVICELOCATIONS", patient["DefaultServiceLocationID"])?["PlaceOfServiceCode"]);
                row["ServiceDate"] = DateTime.Today;
                row["DateOfServiceTo"] = DateTime.Today;
                row["EncounterStatusID"] = 1;
                encounter.Rows.Add(row);
            }
            return Added(data);
        }

        /// <summary>
        /// Fills the new encounter row's display columns; it stays a row to add.
        /// </summary>
        private static DataSet Added(DataSet data)
        {
            EncounterColumns(data.Tables[Encounter]);
            foreach (DataRow row in data.Tables[Encounter].Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Unchanged))
                row.SetAdded();
            return data;
        }

        private static CreateServiceResponse Created(DataSet data)
        {
            return data == null ? new CreateServiceResponse(null, "The patient no longer exists.") : new CreateServiceResponse(data);
        }

        /// <summary>
        /// The practice's encounters as the browsers list them (ENCOUNTERS): status name, the
        /// patient's and rendering provider's name parts (PATIENT..., RENDERINGPROVIDER...: the
        /// browser makes its PatientName and ProviderName columns of them), primary plan, location
        /// and total charges.
        /// </summary>
        private static DataTable EncounterRows(string filter)
        {
            DataTable rows = Store.Copy(Encounter, filter, "ServiceDate DESC, EncounterID DESC", "ENCOUNTERS");
            Records.Fill(rows, "Status", typeof(string), r => StatusNames[Math.Min(Math.Max((int)r["EncounterStatusID"], 0), StatusNames.Length - 1)]);
            Store.Join(rows, "PATIENT", "PatientID", "PATIENTPrefix=Prefix", "PATIENTFirstName=FirstName", "PATIENTMiddleName=MiddleName", "PATIENTLastName=LastName", "PATIENTSuffix=Suffix", "SSN");
            Store.Join(rows, "CASEDETAILS", "PatientCaseID", "PatientCaseName=Name");
            Store.Join(rows, "DOCTOR", "RenderingProviderID", "RENDERINGPROVIDERPrefix=Prefix", "RENDERINGPROVIDERFirstName=FirstName", "RENDERINGPROVIDERMiddleName=MiddleName",
                "RENDERINGPROVIDERLastName=LastName", "RENDERINGPROVIDERSuffix=Suffix", "RENDERINGPROVIDERDegree=Degree");
            Records.Fill(rows, "PrimaryInsurance", typeof(string), r => Records.Plan(Records.Policies(r["PatientCaseID"]).FirstOrDefault(), "PlanName"));
            Store.Join(rows, "SERVICELOCATIONS", "FacilityID", "ServiceLocationName=Name");
            return Store.Loose(Records.Fill(rows, "TotalCharges", typeof(decimal), r => Records.Sum(Store.Table(Procedures).Select(Store.Eq("EncounterID", r["EncounterID"])),
                l => Convert.ToDecimal(l["ServiceChargeAmount"] == DBNull.Value ? 0m : l["ServiceChargeAmount"]) * Convert.ToDecimal(l["ServiceUnitCount"] == DBNull.Value ? 1m : l["ServiceUnitCount"]))));
        }

        /// <summary>
        /// The number of the practice's encounters in each status (ENCOUNTERSTATISTICS).
        /// </summary>
        public QueryServiceResponse GetEncounterStatistics(int practiceID)
        {
            Session();
            var counts = new DataTable("ENCOUNTERSTATISTICS");
            string[] columns = { "TOTALCOUNT", "INPROGRESSCOUNT", "SUBMITTEDCOUNT", "APPROVEDCOUNT", "REJECTEDCOUNT", "UNPAYABLECOUNT" };
            foreach (string column in columns)
                counts.Columns.Add(column, typeof(int));
            DataRow[] all = Store.Copy(Encounter, Store.Eq("PracticeID", practiceID)).Select();
            Func<int, int> count = status => all.Count(r => (int)r["EncounterStatusID"] == status);
            counts.Rows.Add(all.Length, count(1), count(2), count(3), count(4), count(7));
            return Query(counts);
        }

        /// <summary>
        /// The practice's encounters in the status (all for All, None or another value) that match
        /// the search, in the order the browser asks.
        /// </summary>
        public QueryServiceResponse GetEncounterSummary(int practiceID, EncounterStatus status, SearchCriteria sc, string sortColumn, string sortOrder)
        {
            Session();
            int id = (int)status;
            DataTable rows = EncounterRows(Store.And(Store.Eq("PracticeID", practiceID), id >= 1 && id <= 7 ? "EncounterStatusID = " + id : null));
            return Store.Search(rows, sc, null, Records.Sort(rows, sortColumn, sortOrder, "ServiceDate DESC, EncounterID DESC"), Domains);
        }

        public QueryServiceResponse GetEncounterDetail(int encounterID)
        {
            Session();
            DataSet data = EncounterData(Store.Eq("EncounterID", encounterID));
            return data.Tables[Encounter].Rows.Count == 0 ? QueryRefused("The encounter no longer exists.") : Query(data);
        }

        public CreateServiceResponse CreateEncounterDetail()
        {
            Session();
            return Created(NewEncounter(0, 0));
        }

        /// <summary>
        /// A new encounter for an appointment's occurrence: its patient, case, location and first
        /// provider, the occurrence's day, and the appointment as its ticket.
        /// </summary>
        public CreateServiceResponse CreateEncounterDetailFromAppointment(int appointmentID, DateTime startDate, bool isRecurring)
        {
            Session();
            DataRow appointment = Store.Copy("Appointment", Store.Eq("AppointmentID", appointmentID)).Rows.Cast<DataRow>().FirstOrDefault();
            if (appointment == null)
                return new CreateServiceResponse(null, "The appointment no longer exists.");
            DataSet data = NewEncounter(appointment["PatientID"] == DBNull.Value ? 0 : (int)appointment["PatientID"], appointment["PatientCaseID"] == DBNull.Value ? 0 : (int)appointment["PatientCaseID"]);
            if (data == null || data.Tables[Encounter].Rows.Count == 0)
                return new CreateServiceResponse(null, "The appointment has no patient.");
            DataRow row = data.Tables[Encounter].Rows[0];
            lock (Store.Sync)
            {
                object provider = Store.Table("AppointmentDetailResource").Select(Store.And(Store.Eq("AppointmentID", appointmentID), "AppointmentResourceTypeID = 1"))
                    .Select(r => r["ResourceID"]).FirstOrDefault();
                row["AppointmentID"] = appointmentID;
                row["AppointmentStartDate"] = startDate;
                row["TicketNumber"] = appointmentID.ToString();
                row["SchedulingProviderID"] = Or(provider);
                if (provider != null)
                    row["RenderingProviderID"] = provider;
                if (appointment["ServiceLocationID"] != DBNull.Value)
                {
                    row["FacilityID"] = appointment["ServiceLocationID"];
                    row["PlaceOfServiceCode"] = Or(Records.Find("SERVICELOCATIONS", appointment["ServiceLocationID"])?["PlaceOfServiceCode"]);
                }
                row["AuthorizationID"] = appointment["InsurancePolicyAuthorizationID"];
                row["ServiceDate"] = row["DateOfServiceTo"] = startDate.Date;
            }
            Added(data);
            data.Tables.Remove("APPOINTMENT");
            DataTable occurrence = Store.Loose(Store.Copy("Appointment", Store.Eq("AppointmentID", appointmentID), null, "APPOINTMENT"));
            foreach (DataRow r in occurrence.Rows)
            {
                r["EndDate"] = startDate + ((DateTime)r["EndDate"] - (DateTime)r["StartDate"]);
                r["StartDate"] = startDate;
            }
            data.Tables.Add(occurrence);
            return new CreateServiceResponse(data);
        }

        public CreateServiceResponse CreateEncounterDetailFromPatient(int patientID)
        {
            Session();
            return Created(NewEncounter(patientID, 0));
        }

        public CreateServiceResponse CreateEncounterDetailFromPatientCase(int patientID, int patientCaseID)
        {
            Session();
            return Created(NewEncounter(patientID, patientCaseID));
        }

        public UpdateServiceResponse UpdateEncounterDetail(DataSet data, bool reassignClaims, bool overrideDuplicate) => UpdateEncounterDetail(data, reassignClaims, overrideDuplicate, EncounterStatus.None, null);
        public UpdateServiceResponse UpdateEncounterDetail(DataSet data, bool reassignClaims, EncounterStatus status, string validationErrors) => UpdateEncounterDetail(data, reassignClaims, true, status, validationErrors);
        public UpdateServiceResponse UpdateEncounterDetail(DataSet data, bool reassignClaims, bool overrideDuplicate, EncounterStatus status) => UpdateEncounterDetail(data, reassignClaims, overrideDuplicate, status, null);

        /// <summary>
        /// Saves an encounter with its diagnoses, charges and the rest (new diagnoses get their ids
        /// first, so the charges' pointers name them), in the status given (1-7; else it keeps its
        /// own, a new one is a draft). Answers the encounter's id first.
        /// </summary>
        public UpdateServiceResponse UpdateEncounterDetail( DataSet data, bool reassignClaims, bool overrideDuplicate, EncounterStatus status, string validationErrors)
        {
            Session();
            DataRow encounter = data.Tables[Encounter].Rows[0];
            int wanted = (int)status;
            if (!overrideDuplicate && encounter.RowState == DataRowState.Added && encounter["PatientID"] != DBNull.Value && encounter["ServiceDate"] != DBNull.Value)
            {
                UpdateServiceResponse duplicate = CheckDuplicateEncounter((int)encounter["PatientID"], (DateTime)encounter["ServiceDate"]);
                if (!duplicate.Success)
                    return new UpdateServiceResponse(null, duplicate.BusinessViolation + "^OVERRIDE");
            }
            lock (Store.Sync)
            {
                if (encounter["EncounterGuid"] == DBNull.Value)
                    encounter["EncounterGuid"] = Guid.NewGuid();
                if (encounter.RowState == DataRowState.Added)
                    encounter["DateCreated"] = DateTime.Now;
                if (wanted >= 1 && wanted <= 7)
                    encounter["EncounterStatusID"] = wanted;
                else if (encounter.RowState == DataRowState.Added && (encounter["EncounterStatusID"] == DBNull.Value || (int)encounter["EncounterStatusID"] == 0))
                    encounter["EncounterStatusID"] = 1;
                if (validationErrors != null)
                    encounter["ValidationErrors"] = validationErrors;
                encounter["DoctorID"] = encounter["RenderingProviderID"];
                encounter["LocationID"] = encounter["ServiceLocationID"] = encounter["FacilityID"];
                encounter["DateOfService"] = encounter["ServiceDate"];
                foreach (string child in Saved.Skip(1).Where(data.Tables.Contains))
                    foreach (DataRow row in data.Tables[child].Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added))
                        row["EncounterID"] = encounter["EncounterID"];
                NumberDiagnoses(data);
                IDictionary<string, int> ids = Store.Save(data, Saved);
                if (wanted == 3)
                    ClaimBroker.CreateClaims((int)encounter["EncounterID"]);
                return new UpdateServiceResponse(AppointmentBroker.First(ids, "EncounterID", (int)encounter["EncounterID"]));
            }
        }

        /// <summary>
        /// Gives the new diagnoses their ids and list order before the save, and puts the ids in
        /// the charges' pointers (EncounterDiagnosisID1-8) that named them; inside lock.
        /// </summary>
        private static void NumberDiagnoses(DataSet data)
        {
            DataTable diagnoses = data.Tables[Diagnoses];
            if (diagnoses == null)
                return;
            int next = Store.Table(Diagnoses).Rows.Cast<DataRow>().Select(r => (int)r["EncounterDiagnosisID"]).DefaultIfEmpty(0).Max() + 1, sequence = 1;
            var ids = new Dictionary<int, int>();
            diagnoses.Columns["EncounterDiagnosisID"].ReadOnly = false;
            foreach (DataRow row in diagnoses.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList())
            {
                if (row.RowState == DataRowState.Added && (row["EncounterDiagnosisID"] == DBNull.Value || (int)row["EncounterDiagnosisID"] <= 0))
                {
                    if (row["EncounterDiagnosisID"] != DBNull.Value)
                        ids[(int)row["EncounterDiagnosisID"]] = next;
                    row["EncounterDiagnosisID"] = next++;
                }
                if (row["ListSequence"] == DBNull.Value)
                    row["ListSequence"] = sequence;
                sequence = Math.Max(sequence, (int)row["ListSequence"]) + 1;
            }
            DataTable lines = data.Tables[Procedures];
            if (lines == null)
                return;
            foreach (DataRow line in lines.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted))
                for (int i = 1; i <= 8; i++)
                {
                    object pointer = line["EncounterDiagnosisID" + i];
                    if (pointer is int && ids.ContainsKey((int)pointer))
                        line["EncounterDiagnosisID" + i] = ids[(int)pointer];
                }
        }

        /// <summary>
        /// Records the code check errors the user chose to pass by.
        /// </summary>
        public GenericResponse<bool> TrackBypassingCodeCheckErrors(CodeCheckErrorDiagnosis codeCheckErrorDetails)
        {
            Session();
            Store.Add("CODECHECKBYPASS", new { PracticeID = codeCheckErrorDetails.PracticeId, UserID = codeCheckErrorDetails.UserId, CreatedDate = DateTime.Now,
                ErrorMessages = codeCheckErrorDetails.ErrorMessage == null ? "" : string.Join("\n", codeCheckErrorDetails.ErrorMessage.Cast<object>()) });
            return new GenericResponse<bool>(true);
        }

        public UpdateServiceResponse UpdateEncounterProcedure(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, Procedures));
        }

        /// <summary>
        /// Keeps the ICD mode (DiagnosisMapSource) of the encounter rows given.
        /// </summary>
        public UpdateServiceResponse UpdateEncounterDiagnosisMapSource(DataTable data)
        {
            Session();
            foreach (DataRow row in data.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && r["EncounterID"] is int && (int)r["EncounterID"] > 0))
                Store.Update(Encounter, Store.Eq("EncounterID", row["EncounterID"]), new { DiagnosisMapSource = row["DiagnosisMapSource"] });
            return new UpdateServiceResponse();
        }

        /// <summary>
        /// Refused (with the encounter found) when the patient has an encounter on that day.
        /// </summary>
        public UpdateServiceResponse CheckDuplicateEncounter(int patientID, DateTime dateOfService)
        {
            Session();
            DataRow found = Store.Copy(Encounter, Store.And(Store.Eq("PatientID", patientID), Store.Eq("ServiceDate", dateOfService.Date))).Rows.Cast<DataRow>().FirstOrDefault();
            return found == null ? new UpdateServiceResponse()
                : Answer(string.Format("The patient already has encounter #{0} on {1:d}.", found["EncounterID"], dateOfService));
        }

        /// <summary>
        /// Deletes an encounter that has no claims, with its diagnoses, charges and other rows.
        /// </summary>
        public UpdateServiceResponse DeleteEncounter(int encounterID)
        {
            Session();
            lock (Store.Sync)
            {
                if (Records.Find(Encounter, encounterID) == null)
                    return Answer("The encounter no longer exists.");
                if (Claims(encounterID).Length > 0)
                    return Answer(string.Format("Encounter #{0} cannot be deleted because it has claims.", encounterID));
                foreach (string child in Saved.Skip(1))
                {
                    foreach (DataRow row in Store.Table(child).Select(Store.Eq("EncounterID", encounterID)))
                        row.Delete();
                    Store.Table(child).AcceptChanges();
                }
                Store.Update(Mobile, Store.Eq("EncounterID", encounterID), new { EncounterID = (object)null, Status = 1 });
                return Answer(Store.Delete(Encounter, encounterID));
            }
        }

        /// <summary>
        /// Moves the encounter to the status when it is in one of the statuses it may come from;
        /// refused ("encounter is not in the proper state") otherwise.
        /// </summary>
        private static UpdateServiceResponse Move(int encounterID, int status, string verb, params int[] from)
        {
            lock (Store.Sync)
            {
                DataRow encounter = Records.Find(Encounter, encounterID);
                if (encounter == null)
                    return Answer(string.Format("Encounter #{0} no longer exists.", encounterID));
                if (!from.Contains((int)encounter["EncounterStatusID"]))
                    return Answer(string.Format("Encounter #{0} cannot be {1}; encounter is not in the proper state.", encounterID, verb));
                if (status == 2 || status == 1 && Claims(encounterID).Length > 0)
                {
                    if (status == 1)
                        return Answer(string.Format("Encounter #{0} cannot be {1} because it has claims.", encounterID, verb));
                    encounter["SUBMITTEDDATE"] = DateTime.Now;
                }
                encounter["EncounterStatusID"] = status;
                Store.Table(Encounter).AcceptChanges();
                if (status == 3)
                    ClaimBroker.CreateClaims(encounterID);
                else if (from.SequenceEqual(new[] { 3 }))
                    ClaimBroker.RemoveClaims(encounterID);
                return new UpdateServiceResponse(encounterID);
            }
        }

        private static UpdateServiceResponse Each(IList<int> encounterIDs, Func<int, UpdateServiceResponse> move)
        {
            string[] refused = encounterIDs.Select(move).Where(r => !r.Success).Select(r => r.BusinessViolation).ToArray();
            return refused.Length == 0 ? new UpdateServiceResponse() : Answer(string.Join("\n", refused));
        }

        public UpdateServiceResponse SubmitEncounter(int encounterID) { Session(); return Move(encounterID, 2, "submitted", 1, 4); }
        public UpdateServiceResponse ApproveEncounter(int encounterID) { Session(); return Move(encounterID, 3, "approved", 1, 2, 4); }
        public UpdateServiceResponse UnapproveEncounter(int encounterID) { Session(); return Move(encounterID, 2, "unapproved", 3); }
        public UpdateServiceResponse RejectEncounter(int encounterID) { Session(); return Move(encounterID, 4, "rejected", 2); }
        public UpdateServiceResponse UpdateEncounterToDraft(int encounterID) { Session(); return Move(encounterID, 1, "made a draft", 2, 4); }
        public UpdateServiceResponse SubmitEncounters(IList<int> encounterIDs) { Session(); return Each(encounterIDs, id => Move(id, 2, "submitted", 1, 4)); }
        public UpdateServiceResponse ApproveEncounters(IList<int> encounterIDs) { Session(); return Each(encounterIDs, id => Move(id, 3, "approved", 1, 2, 4)); }
        public UpdateServiceResponse UnapproveEncounters(IList<int> encounterIDs) => throw Uncalled();
        public UpdateServiceResponse RejectEncounters(IList<int> encounterIDs) { Session(); return Each(encounterIDs, id => Move(id, 4, "rejected", 2)); }
        public UpdateServiceResponse UpdateEncountersToDraft(IList<int> encounterIDs) { Session(); return Each(encounterIDs, id => Move(id, 1, "made a draft", 2, 4)); }
        public UpdateServiceResponse DeleteEncounters(IList<int> encounterIDs) { Session(); return Each(encounterIDs, DeleteEncounter); }

        public QueryServiceResponse GetEncounterGuidFromEncounterID(int encounterID)
        {
            Session();
            var guid = new DataTable("ENCOUNTERGUID");
            guid.Columns.Add("EncounterGuid", typeof(Guid));
            object value = Store.Value(Encounter, encounterID, "EncounterGuid");
            if (value == null)
                return QueryRefused("The encounter no longer exists.");
            guid.Rows.Add(value);
            return Query(guid);
        }

        public QueryServiceResponse GetEncounterProcedureIDFromEncounterID(int encounterID) => throw Uncalled();
        public UpdateServiceResponse GetIsTafRequiredForEncounter(int encounterID) => throw Uncalled();

        /// <summary>
        /// The number of the practice's handheld encounters to review and processed.
        /// </summary>
        public QueryServiceResponse GetMobileEncounterStatistics(int practiceID)
        {
            Session();
            var counts = new DataTable("MOBILEENCOUNTERSTATISTICS");
            foreach (string column in new[] { "TOTALCOUNT", "FORREVIEWCOUNT", "PROCESSEDCOUNT" })
                counts.Columns.Add(column, typeof(int));
            DataRow[] all = Store.Copy(Mobile, Store.Eq("PracticeID", practiceID)).Select();
            counts.Rows.Add(all.Length, all.Count(r => (int)r["Status"] == 1), all.Count(r => (int)r["Status"] == 2));
            return Query(counts);
        }

        private static DataTable MobileRows(string filter)
        {
            DataTable rows = Store.Copy(Mobile, filter, "SERVICEDATE DESC", "MOBILEENCOUNTERS");
            Records.Fill(rows, "RENDERINGPROVIDERDISPLAYNAME", typeof(string), r => Records.DoctorName(Records.Find("DOCTOR", r["DoctorID"])));
            Records.Fill(rows, "DoctorName", typeof(string), r => r["RENDERINGPROVIDERDISPLAYNAME"]);
            Records.Fill(rows, "PatientName", typeof(string), r => r["PATIENTDISPLAYNAME"]);
            Store.Join(rows, "SERVICELOCATIONS", "FacilityID", "FacilityName=Name");
            Store.Join(rows, "INSURANCEPOLICYAUTHORIZATIONS", "AuthorizationID", "AuthorizationNumber");
            Records.Fill(rows, "EncounterID", typeof(int), r => r["EncounterID"]);
            return Records.Fill(rows, "Editable", typeof(bool), r => (int)r["Status"] == 1);
        }

        public QueryServiceResponse GetMobileEncounterSummary(int practiceID, MobileEncounterStatus status, SearchCriteria sc)
        {
            Session();
            var domains = new Dictionary<string, string[]> { { "EncounterID", new[] { "HandheldEncounterID" } }, { "EncounterDate", new[] { "SERVICEDATE" } },
                { "DoctorName", new[] { "DoctorName" } }, { "PatientName", new[] { "PatientName" } }, { "SSN", new[] { "SSN" } } };
            return Store.Search(Store.Loose(MobileRows(Store.And(Store.Eq("PracticeID", practiceID), status == MobileEncounterStatus.All ? null : "Status = " + (int)status))),
                sc, null, "SERVICEDATE DESC", domains);
        }

        /// <summary>
        /// A handheld encounter (MOBILEENCOUNTER) with its diagnoses and charges (answered as
        /// ENCOUNTERDIAGNOSES and ENCOUNTERPROCEDURES).
        /// </summary>
        public QueryServiceResponse GetMobileEncounterDetail(int encounterID)
        {
            Session();
            var data = new DataSet();
            data.Tables.Add(MobileRows(Store.Eq("HandheldEncounterID", encounterID)));
            if (data.Tables[0].Rows.Count == 0)
                return QueryRefused("The handheld encounter no longer exists.");
            data.Tables[0].TableName = Mobile;
            data.Tables.Add(Store.Copy(MobileDiagnoses, Store.Eq("HandheldEncounterID", encounterID), "ListSequence"));
            data.Tables.Add(Store.Copy(MobileProcedures, Store.Eq("HandheldEncounterID", encounterID)));
            Store.Editable(data);
            data.Tables[MobileDiagnoses].TableName = Diagnoses;
            data.Tables[MobileProcedures].TableName = Procedures;
            return Query(data);
        }

        public UpdateServiceResponse UpdateMobileEncounterDetail(DataSet data)
        {
            Session();
            if (data.Tables.Contains(Diagnoses))
                data.Tables[Diagnoses].TableName = MobileDiagnoses;
            if (data.Tables.Contains(Procedures))
                data.Tables[Procedures].TableName = MobileProcedures;
            return new UpdateServiceResponse(Store.Save(data, Mobile, MobileDiagnoses, MobileProcedures));
        }

        public UpdateServiceResponse DeleteMobileEncounter(int encounterID)
        {
            Session();
            lock (Store.Sync)
            {
                foreach (string child in new[] { MobileDiagnoses, MobileProcedures })
                {
                    foreach (DataRow row in Store.Table(child).Select(Store.Eq("HandheldEncounterID", encounterID)))
                        row.Delete();
                    Store.Table(child).AcceptChanges();
                }
                return Answer(Store.Delete(Mobile, encounterID));
            }
        }

        /// <summary>
        /// Makes a draft encounter from a handheld one: its patient, provider, location, date,
        /// diagnoses and charges (at the codes as given). Answers the encounter (ENCOUNTER) made.
        /// </summary>
        public CreateServiceResponse ConvertMobileEncounter(int mobileEncounterID)
        {
            Session();
            DataRow mobile = Store.Copy(Mobile, Store.Eq("HandheldEncounterID", mobileEncounterID)).Rows.Cast<DataRow>().FirstOrDefault();
            if (mobile == null || mobile["PatientID"] == DBNull.Value)
                return new CreateServiceResponse(null, "The handheld encounter has no patient.");
            DataSet data = NewEncounter((int)mobile["PatientID"], 0);
            if (data == null)
                return new CreateServiceResponse(null, "The patient no longer exists.");
            DataRow encounter = data.Tables[Encounter].Rows[0];
            encounter["RenderingProviderID"] = mobile["DoctorID"];
            encounter["FacilityID"] = mobile["FacilityID"];
            encounter["ServiceDate"] = encounter["DateOfServiceTo"] = encounter["PostingDate"] = mobile["SERVICEDATE"];
            encounter["PracticeNotes"] = mobile["PracticeNotes"];
            encounter["AuthorizationID"] = mobile["AuthorizationID"];
            encounter["ClaimTypeID"] = 0;
            encounter["DiagnosisMapSource"] = 1;
            int diagnosis = -1, precedence = 1;
            foreach (DataRow code in Store.Copy(MobileDiagnoses, Store.Eq("HandheldEncounterID", mobileEncounterID), "ListSequence").Rows)
                data.Tables[Diagnoses].Rows.Add(diagnosis--, encounter["EncounterID"], code["DiagnosisCodeDictionaryID"], code["DiagnosisCode"], code["DiagnosisName"], code["ListSequence"]);
            foreach (DataRow charge in Store.Copy(MobileProcedures, Store.Eq("HandheldEncounterID", mobileEncounterID)).Rows)
            {
                DataRow line = data.Tables[Procedures].NewRow();
                line["EncounterID"] = encounter["EncounterID"];
                line["ProcedureCodeDictionaryID"] = charge["ProcedureCodeDictionaryID"];
                line["ProcedureDateOfService"] = line["ServiceEndDate"] = mobile["SERVICEDATE"];
                line["ServiceUnitCount"] = charge["ServiceUnitCount"];
                line["ServiceChargeAmount"] = charge["ServiceChargeAmount"];
                line["Precedence"] = precedence++;
                line["EncounterDiagnosisID1"] = diagnosis < -1 ? (object)(-1) : DBNull.Value;
                data.Tables[Procedures].Rows.Add(line);
            }
            UpdateServiceResponse saved = UpdateEncounterDetail(data, false, true, EncounterStatus.InProgress, null);
            if (!saved.Success)
                return new CreateServiceResponse(null, saved.BusinessViolation);
            return new CreateServiceResponse(EncounterData(Store.Eq("EncounterID", saved.GeneratedID)));
        }

        public UpdateServiceResponse MarkConvertedMobileEncounter(int mobileEncounterID, int convertedEncounterID)
        {
            Session();
            return Store.Update(Mobile, Store.Eq("HandheldEncounterID", mobileEncounterID), new { Status = 2, EncounterID = convertedEncounterID }) == 0
                ? Answer("The handheld encounter no longer exists.") : new UpdateServiceResponse(mobileEncounterID);
        }

        /// <summary>
        /// The practice's procedure macros (Active as Yes/No, Procedures: their codes) that match
        /// the search.
        /// </summary>
        public QueryServiceResponse GetProcedureMacrosSummary(int PracticeID, SearchCriteria sc)
        {
            Session();
            DataTable macros = Store.Loose(Store.Copy(Macro, Store.Eq("PracticeID", PracticeID), "Name"));
            Records.Fill(macros, "Procedures", typeof(string), r => string.Join(", ", Store.Table(MacroDetail).Select(Store.Eq("ProcedureMacroID", r["ProcedureMacroID"]))
                .Select(d => Convert.ToString(Records.Find("PROCEDURECODEDICTIONARY", d["ProcedureCodeDictionaryID"])?["ProcedureCode"]))));
            Records.Fill(macros, "ActiveText", typeof(string), r => true.Equals(r["Active"]) ? "Yes" : "No");
            macros.Columns.Remove("Active");
            macros.Columns["ActiveText"].ColumnName = "Active";
            return Store.Search(macros, sc, null, "Name", MacroDomains);
        }

        /// <summary>
        /// A procedure macro with its lines (PROCEDUREMACRO, PROCEDUREMACRODETAIL).
        /// </summary>
        public QueryServiceResponse GetProcedureMacro(int ProcedureMacroID)
        {
            Session();
            DataSet data = Store.Get(Macro, ProcedureMacroID, MacroDetail);
            if (data.Tables[Macro].Rows.Count == 0)
                return QueryRefused("The procedure macro no longer exists.");
            Store.Join(data.Tables[MacroDetail], "PROCEDURECODEDICTIONARY", "ProcedureCodeDictionaryID", "ProcedureCode");
            return Query(Store.Editable(data));
        }

        public QueryServiceResponse GetEncounterProcedure(int EncounterID)
        {
            Session();
            var data = new DataSet();
            data.Tables.Add(ProcedureColumns(Store.Copy(Procedures, Store.Eq("EncounterID", EncounterID), "Precedence")));
            return Query(Store.Editable(data));
        }

        public QueryServiceResponse GetRevenueCodes()
        {
            Session();
            return Query(Store.Loose(Store.Copy("REVENUECODE", "Active = true", "Code", "RevenueCode")));
        }

        /// <summary>
        /// The lines of a macro, as the charges screen adds them.
        /// </summary>
        public QueryServiceResponse GetProcedureMacroDetail(int ProcedureMacroID)
        {
            Session();
            DataTable lines = Store.Copy(MacroDetail, Store.Eq("ProcedureMacroID", ProcedureMacroID), "ProcedureMacroDetailID");
            return Query(Store.Loose(Store.Join(lines, "PROCEDURECODEDICTIONARY", "ProcedureCodeDictionaryID", "ProcedureCode")));
        }

        public UpdateServiceResponse UpdateProcedureMacro(DataSet procedureMacro)
        {
            Session();
            IDictionary<string, int> ids = Store.Save(procedureMacro, Macro, MacroDetail);
            DataRow macro = procedureMacro.Tables[Macro].Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted);
            return new UpdateServiceResponse(macro == null ? ids : AppointmentBroker.First(ids, "ProcedureMacroID", (int)macro["ProcedureMacroID"]));
        }

        public CreateServiceResponse CreateProcedureMacro()
        {
            Session();
            DataSet data = Store.Blank(Macro, MacroDetail);
            data.Tables[MacroDetail].Columns.Add("ProcedureCode", typeof(string));
            return new CreateServiceResponse(data);
        }

        public UpdateServiceResponse DeleteProcedureMacro(int macroID)
        {
            Session();
            lock (Store.Sync)
            {
                foreach (DataRow line in Store.Table(MacroDetail).Select(Store.Eq("ProcedureMacroID", macroID)))
                    line.Delete();
                Store.Table(MacroDetail).AcceptChanges();
                return Answer(Store.Delete(Macro, macroID));
            }
        }

        /// <summary>
        /// The diagnoses of the patient's last encounter in the case: the code's id and its ICD
        /// mode (DiagnosisMapSource 1: ICD-9), in list order.
        /// </summary>
        public QueryServiceResponse GetPreviousDiagnoses(int PatientID, int PatientCaseID)
        {
            Session();
            var codes = new DataTable("PREVIOUSDIAGNOSES");
            codes.Columns.Add("Code", typeof(int));
            codes.Columns.Add("DiagnosisMapSource", typeof(int));
            lock (Store.Sync)
            {
                DataRow last = Store.Table(Encounter).Select(Store.And(Store.Eq("PatientID", PatientID), Store.Eq("PatientCaseID", PatientCaseID)), "ServiceDate DESC, EncounterID DESC").FirstOrDefault();
                if (last != null)
                    foreach (DataRow diagnosis in Store.Table(Diagnoses).Select(Store.Eq("EncounterID", last["EncounterID"]), "ListSequence"))
                        codes.Rows.Add(diagnosis["DiagnosisCodeDictionaryID"], Convert.ToInt32(last["DiagnosisMapSource"] == DBNull.Value ? 1 : last["DiagnosisMapSource"]) == 0 ? 1 : 2);
            }
            return Query(codes);
        }

        /// <summary>
        /// The encounter screen's provider and location lists (DOCTORS: the practice's own
        /// providers; SERVICELOCATIONS).
        /// </summary>
        public QueryServiceResponse GetEncounterAuxData(int PracticeID)
        {
            Session();
            return Query(DoctorBroker.DoctorRows(PracticeID, "Internal", "All"), ServiceLocationBroker.LocationRows(PracticeID));
        }

        /// <summary>
        /// The code check's facts about the encounter's people and place: the patient's sex and
        /// birth date, the provider's NPI and taxonomy, the location's place of service and state.
        /// </summary>
        public QueryServiceResponse GetEncounterValidationRelatedInfo(int practiceID, int patientID, int providerID, int serviceLocationID)
        {
            Session();
            var info = new DataTable("ENCOUNTERVALIDATIONINFO");
            foreach (string column in new[] { "PatientGender", "ProviderNPI", "ProviderTaxonomyCode", "ProviderSpecialtyName", "ServiceLocationPlaceOfServiceCode", "ServiceLocationState" })
                info.Columns.Add(column, typeof(string));
            info.Columns.Add("PatientDOB", typeof(DateTime));
            lock (Store.Sync)
            {
                DataRow patient = Records.Find("PATIENT", patientID), doctor = Records.Find("DOCTOR", providerID), location = Records.Find("SERVICELOCATIONS", serviceLocationID);
                info.Rows.Add(patient?["Gender"], doctor?["NPI"], doctor?["TaxonomyCode"], Records.Find("TAXONOMYCODE", doctor?["TaxonomyCode"])?["TaxonomySpecialtyName"],
                    location?["PlaceOfServiceCode"], location?["State"], patient?["DOB"]);
            }
            return Query(info);
        }

        /// <summary>
        /// The practice's encounter options (EncounterOption) with the place of service of its
        /// default location, the default supervising provider's name, the user's dashboard and the
        /// practice's eligibility settings.
        /// </summary>
        public QueryServiceResponse GetEncounterOption(int practiceID)
        {
            var session = Session();
            DataTable options = Store.Copy(Option, Store.Eq("PracticeID", practiceID));
            if (options.Rows.Count == 0)
                return QueryRefused("The practice has no encounter options.");
            Store.Join(options, "SERVICELOCATIONS", "EOServiceLocationID", "PlaceOfServiceCode");
            Records.Fill(options, "SupervisingProviderDisplayName", typeof(string), r => Records.DoctorName(Records.Find("DOCTOR", r["EOSupervisingProviderID"])));
            Records.Fill(options, "DashboardTypeID", typeof(int), r => Records.Find("USERS", session.UserId)?["DashboardTypeID"] ?? 1);
            Store.Join(options, "PRACTICE", "PracticeID", "EnableEligibilityInfoOnEncounter", "EnableAutoEligibilityCheckOnEncounter");
            return Query(options);
        }

        public UpdateServiceResponse UpdateEncounterOption(DataSet data)
        {
            Session();
            foreach (DataTable table in data.Tables)
                if (table.TableName != Option && table.Columns.Contains("EOTimeFormat"))
                    table.TableName = Option;
            return new UpdateServiceResponse(Store.Save(data, Option));
        }

        /// <summary>
        /// The claim types (ClaimType: ClaimTypeID, Caption), in order.
        /// </summary>
        public QueryServiceResponse GetClaimTypes()
        {
            Session();
            return Query(Store.Loose(Store.Copy("CLAIMTYPE", null, "SortOrder", "ClaimType")));
        }

        public GenericResponse<List<ClaimTypeDto>> GetAllClaimTypes()
        {
            Session();
            return new GenericResponse<List<ClaimTypeDto>>(Store.Copy("CLAIMTYPE", null, "SortOrder").Rows.Cast<DataRow>().Select(r => new ClaimTypeDto
            {
                ClaimTypeId = (int)r["ClaimTypeID"], Caption = (string)r["Caption"], PrintingFormId = Convert.ToInt32(r["PrintingFormID"]),
                SortOrder = Convert.ToInt32(r["SortOrder"]), EncounterLayoutTypeId = Convert.ToInt32(r["EncounterLayoutTypeID"]),
            }).ToList());
        }

        public QueryServiceResponse GetBillTypes()
        {
            Session();
            return Query(Store.Loose(Store.Copy("BILLTYPE", null, "Code", "BillType")));
        }

        public QueryServiceResponse GetSubmitReasons()
        {
            Session();
            return Query(Store.Loose(Store.Copy("SUBMITREASON", null, "Code", "SubmitReason")));
        }

        /// <summary>
        /// The institutional (UB-04) encounter's code lists.
        /// </summary>
        public QueryServiceResponse GetInstitutionalEncounterLookups()
        {
            Session();
            var names = new Dictionary<string, string>
            {
                { "ADMISSIONTYPECODE", "AdmissionTypeCode" }, { "DISCHARGESTATUSCODE", "DischargeStatusCode" }, { "POINTOFORIGINCODE", "PointOfOriginCode" },
                { "DRGCODE", "DRGCode" }, { "HEALTHCODETYPE", "HealthCodeType" }, { "HEALTHCODE", "HealthCode" }, { "UNITOFMEASURE", "UnitOfMeasure" },
            };
            return Query(names.Select(n => Store.Loose(Store.Copy(n.Key, null, null, n.Value))).ToArray());
        }

        public GenericResponse<List<EncounterLayoutType>> GetEncounterLayoutTypes()
        {
            Session();
            return new GenericResponse<List<EncounterLayoutType>>(Store.Copy("ENCOUNTERLAYOUTTYPE", null, "EncounterLayoutTypeID").Rows.Cast<DataRow>()
                .Select(r => new EncounterLayoutType { Id = (int)r["EncounterLayoutTypeID"], Name = (string)r["Name"], Description = Convert.ToString(r["Description"]) }).ToList());
        }

        /// <summary>
        /// A copy of the encounter (a new draft with its diagnoses and charges, no appointment);
        /// answers its id.
        /// </summary>
        public GenericResponse<int> CloneEncounter(int encounterId)
        {
            Session();
            DataSet data = EncounterData(Store.Eq("EncounterID", encounterId));
            if (data.Tables[Encounter].Rows.Count == 0)
                return new GenericResponse<int>(null, "The encounter no longer exists.");
            var copy = new DataSet();
            foreach (string name in Saved)
                copy.Tables.Add(data.Tables[name].Copy());
            copy.AcceptChanges();
            foreach (DataTable table in copy.Tables)
            {
                string key = Store.Key(table.TableName);
                table.Columns[key].AutoIncrement = false;
                foreach (DataRow row in table.Rows)
                {
                    row.SetAdded();
                    if (table.TableName != Diagnoses)
                        row[key] = -(table.Rows.IndexOf(row) + 1);
                    else
                        row[key] = -(int)row[key];
                    row["EncounterID"] = -1;
                }
            }
            foreach (DataRow line in copy.Tables[Procedures].Rows)
                for (int i = 1; i <= 8; i++)
                    if (line["EncounterDiagnosisID" + i] is int)
                        line["EncounterDiagnosisID" + i] = -(int)line["EncounterDiagnosisID" + i];
            DataRow encounter = copy.Tables[Encounter].Rows[0];
            encounter["EncounterGuid"] = Guid.NewGuid();
            encounter["SourceEncounterID"] = encounterId;
            encounter["AppointmentID"] = encounter["AppointmentStartDate"] = encounter["TicketNumber"] = DBNull.Value;
            encounter["PostingDate"] = DateTime.Today;
            UpdateServiceResponse saved = UpdateEncounterDetail(copy, false, true, EncounterStatus.InProgress, null);
            return saved.Success ? new GenericResponse<int>(saved.GeneratedID) : new GenericResponse<int>(null, saved.BusinessViolation);
        }

        public UpdateServiceResponse CloneEncounters(IList<int> encounterIds)
        {
            Session();
            string[] refused = encounterIds.Select(CloneEncounter).Where(r => !r.Success).Select(r => r.BusinessViolation).ToArray();
            return refused.Length == 0 ? new UpdateServiceResponse() : Answer(string.Join("\n", refused));
        }

        public GenericResponse<int> TranslateEncounterGuidToPmId(Guid encounterGuid)
        {
            Session();
            DataRow found = Store.Copy(Encounter, Store.Eq("EncounterGuid", encounterGuid)).Rows.Cast<DataRow>().FirstOrDefault();
            return found == null ? new GenericResponse<int>(null, "The encounter no longer exists.") : new GenericResponse<int>((int)found["EncounterID"]);
        }
    }
}
