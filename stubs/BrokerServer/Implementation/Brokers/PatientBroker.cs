// Stands in for the broker server's PatientBroker (serves IPatientBroker from the in-memory Store).
using ClaimRejectionCodeSupport.Models;
using Norvavo.Superbill.AuditLog;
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
    /// Helpers the patient, encounter and appointment brokers share: display names and the columns
    /// an answer takes from other records.
    /// </summary>
    internal static class Records
    {
        /// <summary>
        /// "Last, First Middle" from the row's name columns (with the prefix, as "Patient").
        /// </summary>
        public static string Name(DataRow row, string prefix = "")
        {
            if (row == null)
                return null;
            string first = (Convert.ToString(row[prefix + "FirstName"]) + " " + Convert.ToString(row[prefix + "MiddleName"])).Trim();
            return (Convert.ToString(row[prefix + "LastName"]) + (first.Length > 0 ? ", " + first : "")).Trim();
        }

        /// <summary>
        /// "First Middle Last, Degree" of a provider row.
        /// </summary>
        public static string DoctorName(DataRow row)
        {
            if (row == null)
                return null;
            string name = string.Join(" ", new[] { row["Prefix"], row["FirstName"], row["MiddleName"], row["LastName"], row["Suffix"] }
                .Select(Convert.ToString).Where(s => s.Length > 0));
            return Convert.ToString(row["Degree"]).Length > 0 ? name + ", " + row["Degree"] : name;
        }

        /// <summary>
        /// The stored record with the id (null for none); use inside lock (Store.Sync).
        /// </summary>
        public static DataRow Find(string table, object id)
        {
            return id == null || id == DBNull.Value ? null : Store.Table(table).Rows.Find(id);
        }

        /// <summary>
        /// Adds the column (when missing) and sets it in every row from the value function.
        /// </summary>
        public static DataTable Fill(DataTable rows, string column, Type type, Func<DataRow, object> value)
        {
            if (!rows.Columns.Contains(column))
                rows.Columns.Add(column, type);
            rows.Columns[column].ReadOnly = false;
            lock (Store.Sync)
                foreach (DataRow row in rows.Rows)
                    if (row.RowState != DataRowState.Deleted)
                        row[column] = value(row) ?? DBNull.Value;
            rows.AcceptChanges();
            return rows;
        }

        /// <summary>
        /// The name parts of the provider that the id column names, as columns named with the prefix
        /// (PrimaryProviderFirstName, ...), and the provider's display name as prefix + "DisplayName".
        /// </summary>
        public static DataTable DoctorColumns(DataTable rows, string idColumn, string prefix, bool displayName = false)
        {
            Store.Join(rows, "DOCTOR", idColumn, prefix + "Prefix=Prefix", prefix + "FirstName=FirstName", prefix + "MiddleName=MiddleName",
                prefix + "LastName=LastName", prefix + "Suffix=Suffix", prefix + "Degree=Degree");
            return displayName ? Fill(rows, prefix + "DisplayName", typeof(string), r => DoctorName(Find("DOCTOR", r[idColumn]))) : rows;
        }

        /// <summary>
        /// A filter term: the column holds one of the ids.
        /// </summary>
        public static string In(string column, IEnumerable ids)
        {
            string list = string.Join(",", ids.Cast<object>().Select(Convert.ToInt32));
            return list.Length == 0 ? "false" : "[" + column + "] IN (" + list + ")";
        }

        /// <summary>
        /// A sort expression from a column and an order ("ASC"/"DESC", "Ascending"/"Descending")
        /// the client sends, when the rows have that column; else the default.
        /// </summary>
        public static string Sort(DataTable rows, string column, string order, string fallback)
        {
            if (string.IsNullOrEmpty(column) || !rows.Columns.Contains(column))
                return fallback;
            return "[" + column + "]" + (order != null && order.StartsWith("desc", StringComparison.OrdinalIgnoreCase) ? " DESC" : "");
        }

        /// <summary>
        /// The case's active insurance policies in precedence order (stored rows; inside lock).
        /// </summary>
        public static DataRow[] Policies(object patientCaseID, DateTime? on = null)
        {
            if (patientCaseID == null || patientCaseID == DBNull.Value)
                return new DataRow[0];
            return Store.Table("INSURANCEPOLICIES").Select(Store.And(Store.Eq("PatientCaseID", patientCaseID), "Active = true",
                on == null ? null : "PolicyEndDate IS NULL OR PolicyEndDate >= " + "#" + on.Value.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#"), "Precedence");
        }

        /// <summary>
        /// The plan's (or its company's) column of a policy row; null when missing (inside lock).
        /// </summary>
        public static object Plan(DataRow policy, string column)
        {
            DataRow plan = policy == null ? null : Find("INSURANCEPLAN", policy["InsuranceCompanyPlanID"]);
            if (plan != null && plan.Table.Columns.Contains(column))
                return plan[column];
            DataRow company = plan == null ? null : Find("INSURANCECOMPANY", plan["InsuranceCompanyID"]);
            return company != null && company.Table.Columns.Contains(column) ? company[column] : null;
        }

        /// <summary>
        /// Adds to policy rows the plan's name, address and phone and its company's name and program.
        /// </summary>
        public static DataTable PolicyColumns(DataTable policies)
        {
            Store.Join(policies, "INSURANCEPLAN", "InsuranceCompanyPlanID", "InsuranceCompanyID", "PlanName", "AddressLine1", "AddressLine2", "City",
                "State", "ZipCode", "Country", "Phone", "PhoneExt", "Fax", "FaxExt");
            return Store.Join(policies, "INSURANCECOMPANY", "InsuranceCompanyID", "InsuranceCompanyName", "InsuranceProgramCode");
        }

        /// <summary>
        /// The sum of a column over rows (0 for none).
        /// </summary>
        public static decimal Sum(IEnumerable<DataRow> rows, Func<DataRow, object> value)
        {
            return rows.Select(r => value(r)).Where(v => v != null && v != DBNull.Value).Sum(v => Convert.ToDecimal(v));
        }
    }

    public class PatientBroker : BrokerBase, IPatientBroker
    {
        private const string Patient = "PATIENT", Guarantor = "PATIENTGUARANTOR", Alerts = "PATIENTALERTS", Notes = "PatientJournalNote";
        private const string Case = "CASEDETAILS", Policy = "INSURANCEPOLICIES", Authorization = "INSURANCEPOLICYAUTHORIZATIONS";
        private const string CaseDates = "PATIENTCASEDATES", CaseAttorney = "ATTORNEYDETAILS", Attorney = "ATTORNEY", Eligibility = "ELIGIBILITYCHECKHISTORY";
        private const string PayerScenario = "PAYERSCENARIO", ReferralSource = "PatientReferralSource";

        /// <summary>
        /// The columns each PatientSearchQueryDomain searches (DisplayName is "Last, First Middle").
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "PatientID", new[] { "PatientID" } },
            { "PatientName", new[] { "DisplayName" } },
            { "DisplayName", new[] { "DisplayName" } },
            { "PatientAddress", new[] { "AddressLine1", "AddressLine2", "City", "State", "ZipCode" } },
            { "DOB", new[] { "DOB" } },
            { "PatientSSN", new[] { "SSN" } },
            { "SSN", new[] { "SSN" } },
            { "PatientPhone", new[] { "HomePhone" } },
            { "PatientMobile", new[] { "MobilePhone" } },
            { "PatientNotes", new[] { "StatementNote" } },
            { "MedicalRecordNumber", new[] { "MedicalRecordNumber" } },
            { "GuarantorName", new[] { "GuarantorName" } },
        };

        private static readonly Dictionary<string, string[]> CaseDomains = new Dictionary<string, string[]>
        {
            { "CaseName", new[] { "Name" } },
            { "CasePayerScenario", new[] { "PayerScenarioName" } },
            { "CasePrimaryInsurance", new[] { "PrimaryInsuranceName" } },
            { "CaseSecondaryInsurance", new[] { "SecondaryInsuranceName" } },
        };

        private static readonly Dictionary<string, string[]> AttorneyDomains = new Dictionary<string, string[]>
        {
            { "Name", new[] { "FirstName", "LastName", "CompanyName" } },
            { "Address", new[] { "AddressLine1", "AddressLine2", "City", "State", "ZipCode" } },
            { "Phone", new[] { "WorkPhone" } },
        };

        private static readonly Dictionary<string, string[]> PayerScenarioDomains = new Dictionary<string, string[]>
        {
            { "Name", new[] { "Name" } },
            { "Description", new[] { "Description" } },
        };

        private static readonly Dictionary<string, string[]> ReferralSourceDomains = new Dictionary<string, string[]>
        {
            { "Name", new[] { "PatientReferralSourceCaption" } },
        };

        private static UpdateServiceResponse Deleted(string table, int id)
        {
            string refused = Store.Delete(table, id);
            return refused == null ? new UpdateServiceResponse() : new UpdateServiceResponse(null, refused);
        }

        /// <summary>
        /// The patient rows that match the filter, with DisplayName and the guarantor's name.
        /// </summary>
        private static DataTable PatientRows(string filter, string name)
        {
            DataTable rows = Store.Copy(Patient, filter, null, name);
            Records.Fill(rows, "DisplayName", typeof(string), r => Records.Name(r));
            Records.Fill(rows, "FullName", typeof(string), r => string.Join(" ", new[] { r["FirstName"], r["MiddleName"], r["LastName"] }.Select(Convert.ToString).Where(n => n.Length > 0)));
            return Records.Fill(rows, "GuarantorName", typeof(string), r => Records.Name(Store.Table(Guarantor).Select(Store.Eq("PatientID", r["PatientID"])).FirstOrDefault()));
        }

        /// <summary>
        /// The patient row as the detail screens read it: with the name parts of its providers.
        /// </summary>
        private static DataTable PatientDetailRows(DataTable patients)
        {
            Records.DoctorColumns(patients, "PrimaryCarePhysicianID", "PrimaryCarePhysician");
            Records.DoctorColumns(patients, "ReferringPhysicianID", "ReferringPhysician");
            return Records.DoctorColumns(patients, "PrimaryProviderID", "PrimaryProvider");
        }

        /// <summary>
        /// A patient's cases as the case screens list them: with the payer scenario and the primary
        /// and secondary policies' plans, numbers, dates, program, ICD-10 date and copay, and
        /// whether it may go.
        /// </summary>
        private static DataTable CaseRows(string filter, string name)
        {
            DataTable cases = Store.Copy(Case, filter, "Name", name);
            Store.Join(cases, PayerScenario, "PayerScenarioID", "PayerScenarioName=Name", "PayerScenarioTypeID");
            Records.DoctorColumns(cases, "ReferringPhysicianID", "ReferringPhysician", true);
            Store.Join(cases, "WorkersCompContactInfo", "WorkersCompContactInfoID", "WorkersCompOfficeName=OfficeName");
            Func<DataRow, int, DataRow> policy = (r, i) => Records.Policies(r["PatientCaseID"]).Skip(i).FirstOrDefault();
            Records.Fill(cases, "PrimaryInsuranceName", typeof(string), r => Records.Plan(policy(r, 0), "PlanName"));
            Records.Fill(cases, "PrimaryInsuranceProgramCode", typeof(string), r => Records.Plan(policy(r, 0), "InsuranceProgramCode"));
            Records.Fill(cases, "PrimaryInsuranceICD10Date", typeof(DateTime), r => Records.Plan(policy(r, 0), "ICD10Date"));
            Records.Fill(cases, "SecondaryInsuranceName", typeof(string), r => Records.Plan(policy(r, 1), "PlanName"));
            Records.Fill(cases, "SecondaryInsuranceICD10Date", typeof(DateTime), r => Records.Plan(policy(r, 1), "ICD10Date"));
            Records.Fill(cases, "PrimaryPolicyNumber", typeof(string), r => policy(r, 0)?["PolicyNumber"]);
            Records.Fill(cases, "PrimaryStartDate", typeof(DateTime), r => policy(r, 0)?["PolicyStartDate"]);
            Records.Fill(cases, "PrimaryEndDate", typeof(DateTime), r => policy(r, 0)?["PolicyEndDate"]);
            Records.Fill(cases, "SecondaryPolicyNumber", typeof(string), r => policy(r, 1)?["PolicyNumber"]);
            Records.Fill(cases, "SecondaryStartDate", typeof(DateTime), r => policy(r, 1)?["PolicyStartDate"]);
            Records.Fill(cases, "SecondaryEndDate", typeof(DateTime), r => policy(r, 1)?["PolicyEndDate"]);
            Records.Fill(cases, "Copay", typeof(decimal), r => policy(r, 0) == null ? null : policy(r, 0)["Copay"]);
            // A case that an encounter or appointment names stays.
            Records.Fill(cases, "Deletable", typeof(bool), r => !new[] { "ENCOUNTER", "APPOINTMENT" }.Any(t => Store.Table(t).Select(Store.Eq("PatientCaseID", r["PatientCaseID"])).Length > 0));
            return Records.Fill(cases, "IsPrimaryPayerSupportAttachedDocuments", typeof(bool), r => false);
        }

        /// <summary>
        /// A case with its patient and everything the case screens edit: policies (with their
        /// plans), authorizations (with their policy's plan name, PlanName, which the authorization
        /// screen sets; not saved), dates, attorneys and the policies' eligibility checks.
        /// </summary>
        private static DataSet CaseData(DataTable cases, int patientID)
        {
            int[] caseIDs = cases.Rows.Cast<DataRow>().Select(r => (int)r["PatientCaseID"]).ToArray();
            var data = new DataSet();
            data.Tables.Add(cases);
            data.Tables.Add(PatientDetailRows(PatientRows(Store.Eq("PatientID", patientID), Patient)));
            data.Tables.Add(Store.Copy(Guarantor, Store.Eq("PatientID", patientID)));
            DataTable policies = Records.PolicyColumns(Store.Copy(Policy, Records.In("PatientCaseID", caseIDs), "Precedence"));
            data.Tables.Add(policies);
            data.Tables.Add(Records.Fill(Store.Copy(Authorization, Records.In("PatientCaseID", caseIDs)), "PlanName", typeof(string),
                r => Records.Plan(Records.Find(Policy, r["InsurancePolicyID"]), "PlanName")));
            DataTable dates = Store.Copy(CaseDates, Records.In("PatientCaseID", caseIDs));
            Store.Join(dates, "PATIENTCASEDATETYPES", "PatientCaseDateTypeID", "Name");
            data.Tables.Add(Store.Join(dates, Case, "PatientCaseID", "PracticeID"));
            DataTable attorneys = Store.Copy(CaseAttorney, Records.In("PatientCaseID", caseIDs));
            Store.Join(attorneys, Attorney, "AttorneyID", "Prefix", "FirstName", "MiddleName", "LastName", "Suffix", "AddressLine1", "AddressLine2",
                "City", "State", "ZipCode", "Country", "WorkPhone", "WorkPhoneExt");
            Store.Join(attorneys, Policy, "InsurancePolicyID", "InsuranceCompanyPlanID");
            data.Tables.Add(Records.Fill(attorneys, "InsuranceCompanyName", typeof(string), r => Records.Plan(r, "InsuranceCompanyName")));
            data.Tables.Add(Store.Copy(Eligibility, Records.In("InsurancePolicyID", policies.Rows.Cast<DataRow>().Select(r => r["InsurancePolicyID"])), "RequestDate DESC"));
            return Store.Editable(data);
        }

        /// <summary>
        /// Adds a note to the patient's journal (noteTypeCode bit 1) and makes it the note on the
        /// patient's statements (bit 2; an empty note clears it).
        /// </summary>
        public void CreatePatientJournalNote(int patientID, string noteMessage, int noteTypeCode)
        {
            var session = Session();
            lock (Store.Sync)
            {
                if ((noteTypeCode & 1) != 0)
                {
                    DataRow user = Records.Find("USERS", session.UserId);
                    Store.Add(Notes, new { PatientID = patientID, CreatedDate = DateTime.Now, UserName = user == null ? "Unknown User" : user["FirstName"] + " " + user["LastName"],
                        SoftwareApplicationID = "P", NoteMessage = noteMessage, Hidden = false });
                }
                if ((noteTypeCode & 2) != 0)
                    Store.Update(Patient, Store.Eq("PatientID", patientID), new { StatementNote = noteMessage });
            }
        }

        /// <summary>
        /// Whether the plan's payer takes electronic eligibility requests (its company's flag).
        /// </summary>
        public QueryServiceResponse GetSupportEligibilityCheckForInsurancePlan(int insurancePlanID)
        {
            Session();
            var flag = new DataTable("SUPPORTELIGIBILITYCHECKFLAG");
            flag.Columns.Add("SupportsPatientEligibilityRequests", typeof(bool));
            lock (Store.Sync)
            {
                DataRow plan = Records.Find("INSURANCEPLAN", insurancePlanID);
                DataRow company = plan == null ? null : Records.Find("INSURANCECOMPANY", plan["InsuranceCompanyID"]);
                if (company != null)
                    flag.Rows.Add(company["SupportsPatientEligibilityRequests"]);
            }
            return Query(flag);
        }

        public QueryServiceResponse GetEligibilityCheckHistoryForInsurancePolicy(int insurancePolicyID)
        {
            Session();
            var data = new DataSet();
            data.Tables.Add(Store.Copy(Eligibility, Store.Eq("InsurancePolicyID", insurancePolicyID), "RequestDate DESC"));
            return Query(Store.Editable(data));
        }

        /// <summary>
        /// One row per policy of each of the patient's cases (a case without policies gives one row
        /// with no policy), with the insured person; and the payers' service type codes.
        /// </summary>
        public QueryServiceResponse GetEligibilityRequestDataForPatient(int patientID)
        {
            Session();
            var rows = new DataTable("ELIGIBILITYREQUESTDATA");
            foreach (string column in new[] { "PatientDisplayName", "CaseName", "InsuranceCompanyName", "InsuredName", "PolicyNumber", "Relation", "PayerNumber" })
                rows.Columns.Add(column, typeof(string));
            foreach (string column in new[] { "PatientID", "PrimaryProviderID", "PatientCaseID", "Precedence", "InsurancePolicyID", "InsuranceCompanyPlanID", "ClearinghouseID" })
                rows.Columns.Add(column, typeof(int));
            rows.Columns.Add("CaseActive", typeof(bool));
            rows.Columns.Add("DOB", typeof(DateTime));
            lock (Store.Sync)
            {
                DataRow patient = Records.Find(Patient, patientID);
                if (patient == null)
                    return QueryRefused("The patient no longer exists.");
                foreach (DataRow patientCase in Store.Table(Case).Select(Store.Eq("PatientID", patientID)))
                {
                    DataRow[] policies = Store.Table(Policy).Select(Store.Eq("PatientCaseID", patientCase["PatientCaseID"]), "Precedence");
                    foreach (DataRow policy in policies.DefaultIfEmpty())
                    {
                        bool self = policy == null || Convert.ToString(policy["InsuredLastName"]).Length == 0;
                        rows.Rows.Add(Records.Name(patient), patientCase["Name"], Records.Plan(policy, "InsuranceCompanyName"),
                            policy == null ? null : self ? Records.Name(patient) : Records.Name(policy, "Insured"), policy?["PolicyNumber"],
                            policy == null ? null : self ? "Self" : policy["RelationToInsured"], Records.Plan(policy, "EDIPayerNumber"),
                            patientID, patient["PrimaryProviderID"], patientCase["PatientCaseID"], policy?["Precedence"], policy?["InsurancePolicyID"],
                            policy?["InsuranceCompanyPlanID"], Records.Plan(policy, "ClearinghouseID"), patientCase["Active"],
                            policy == null ? null : self ? patient["DOB"] : policy["InsuredDOB"]);
                    }
                }
            }
            var serviceTypes = new DataTable("PAYERSERVICETYPECODES");
            serviceTypes.Columns.Add("ClearinghouseID", typeof(int));
            serviceTypes.Columns.Add("PayerNumber", typeof(string));
            serviceTypes.Columns.Add("ServiceTypeCode", typeof(string));
            return Query(rows, serviceTypes);
        }

        public QueryServiceResponse GetEligibilityCheckRecord(int requestID)
        {
            Session();
            DataTable check = Store.Copy(Eligibility, Store.Eq("RequestID", requestID));
            return check.Rows.Count == 0 ? QueryRefused("The eligibility check no longer exists.") : Query(check);
        }

        public CreateServiceResponse CreateEligibilityCheckRecord(DataSet eligibilityData)
        {
            Session();
            foreach (DataRow row in eligibilityData.Tables[Eligibility].Rows)
                if (row.RowState == DataRowState.Added)
                    row["CreatedDate"] = DateTime.Now;
            Store.Save(eligibilityData, Eligibility);
            return new CreateServiceResponse(eligibilityData);
        }

        public QueryServiceResponse GetPatientSummary(int practiceID, SearchCriteria sc) => GetPatientSummary(practiceID, sc, null, null, false);
        public QueryServiceResponse GetPatientSummary(int practiceID, SearchCriteria sc, string sortColumn, string sortOrder) => GetPatientSummary(practiceID, sc, sortColumn, sortOrder, false);

        /// <summary>
        /// The practice's patients (PATIENTS) that match the search, active ones unless showInactive.
        /// </summary>
        public QueryServiceResponse GetPatientSummary(int practiceID, SearchCriteria sc, string sortColumn, string sortOrder, bool showInactive)
        {
            Session();
            DataTable rows = PatientRows(Store.And(Store.Eq("PracticeID", practiceID), showInactive ? null : "Active = true"), "PATIENTS");
            return Store.Search(Store.Loose(rows), sc, null, Records.Sort(rows, sortColumn, sortOrder, "DisplayName"), Domains);
        }

        /// <summary>
        /// The patient's cases (PATIENTCASES) that match the search.
        /// </summary>
        public QueryServiceResponse GetPatientCaseSummary(int patientID, SearchCriteria sc)
        {
            Session();
            return Store.Search(Store.Loose(CaseRows(Store.Eq("PatientID", patientID), "PATIENTCASES")), sc, null, "Active DESC, Name", CaseDomains);
        }

        /// <summary>
        /// The patient (PATIENT, with its providers' names and guids and whether its practice
        /// offers phone call reminders), alerts, guarantor, journal, prior addresses and names.
        /// </summary>
        public QueryServiceResponse GetPatientDetail(int patientID, int practiceID)
        {
            Session();
            DataTable patient = PatientDetailRows(PatientRows(Store.And(Store.Eq("PatientID", patientID), Store.Eq("PracticeID", practiceID)), Patient));
            if (patient.Rows.Count == 0)
                return QueryRefused("The patient no longer exists.");
            Store.Join(patient, "DOCTOR", "PrimaryProviderID", "PrimaryProviderGuid=DoctorGuid");
            Store.Join(patient, "DOCTOR", "PrimaryCarePhysicianID", "PrimaryCarePhysicianGuid=DoctorGuid");
            Store.Join(patient, "CALENDAROPTIONS", "PracticeID", "EnablePhonecallRemindersOption");
            var data = new DataSet();
            data.Tables.Add(patient);
            foreach (string child in new[] { Alerts, Guarantor, Notes, "PRIORADDRESSINFO", "PREVIOUSNAMEINFO" })
                data.Tables.Add(Store.Copy(child, Store.Eq("PatientID", patientID)));
            return Query(Store.Editable(data));
        }

        /// <summary>
        /// The patient's cases with their policies and the rest of the case data.
        /// </summary>
        public QueryServiceResponse GetPatientCaseDetail(int patientID, int practiceID)
        {
            Session();
            return Query(CaseData(CaseRows(Store.And(Store.Eq("PatientID", patientID), Store.Eq("PracticeID", practiceID)), Case), patientID));
        }

        /// <summary>
        /// The patient's activity summary (PATIENTACTIVITYSUMMARY: guarantor, employer, last visit,
        /// diagnosis and payment, collection category, statement note) and, when asked, the cases.
        /// </summary>
        public QueryServiceResponse GetPatientHistoryDetail(int patientID, bool includeCaseInfo)
        {
            Session();
            DataTable summary = PatientRows(Store.Eq("PatientID", patientID), "PATIENTACTIVITYSUMMARY");
            if (summary.Rows.Count == 0)
                return QueryRefused("The patient no longer exists.");
            Func<DataRow, DataRow> lastVisit = r => Store.Table("ENCOUNTER").Select(Store.Eq("PatientID", r["PatientID"]), "ServiceDate DESC").FirstOrDefault();
            Records.Fill(summary, "Guarantor", typeof(string), r => Convert.ToString(r["GuarantorName"]).Length > 0 ? r["GuarantorName"] : r["DisplayName"]);
            Records.Fill(summary, "Employer", typeof(string), r => r["EmployerName"]);
            Records.Fill(summary, "LastVisit", typeof(DateTime), r => lastVisit(r)?["ServiceDate"]);
            Records.Fill(summary, "LastDiagnosis", typeof(string), r => lastVisit(r) == null ? null
                : Store.Table("ENCOUNTERDIAGNOSES").Select(Store.Eq("EncounterID", lastVisit(r)["EncounterID"]), "ListSequence").Select(d => d["DiagnosisCode"]).FirstOrDefault());
            Records.Fill(summary, "LastStatement", typeof(DateTime), r => null);
            Records.Fill(summary, "LastPaymentPostingDate", typeof(DateTime), r => PatientPayments(r["PatientID"]).Select(p => p["PostingDate"]).Max());
            Records.Fill(summary, "UnappliedPayments", typeof(decimal), r => 0m);
            Store.Join(summary, "CollectionCategory", "CollectionCategoryID", "CollectionCategoryName");
            Records.Fill(summary, "LastPatientStatementNotes", typeof(string), r => r["StatementNote"]);
            var data = new DataSet();
            data.Tables.Add(summary);
            if (includeCaseInfo)
                data.Tables.Add(Store.Loose(CaseRows(Store.Eq("PatientID", patientID), Case)));
            return Query(data);
        }

        /// <summary>
        /// The payments the patient made (claims' PAYMENT rows with payer type P); inside lock.
        /// </summary>
        private static DataRow[] PatientPayments(object patientID)
        {
            return Store.Table("PAYMENT").Select(Store.And(Store.Eq("PayerTypeCode", "P"), Store.Eq("PatientPayerID", patientID)));
        }

        public QueryServiceResponse GetPatientNames(IList claimIds) => throw Uncalled();

        public QueryServiceResponse GetPatientsById(IList patientIds)
        {
            Session();
            return Query(PatientRows(Records.In("PatientID", patientIds), Patient));
        }

        /// <summary>
        /// The case's policies with their plans, in precedence order.
        /// </summary>
        public QueryServiceResponse GetInsurancePoliciesByPatientCase(int patientCaseID)
        {
            Session();
            return Query(Records.PolicyColumns(Store.Copy(Policy, Store.Eq("PatientCaseID", patientCaseID), "Precedence")));
        }

        /// <summary>
        /// The case (CASEDETAILS first) with its patient, policies and the rest of the case data.
        /// </summary>
        public QueryServiceResponse GetPatientCaseDetail(int patientCaseID)
        {
            Session();
            DataTable cases = CaseRows(Store.Eq("PatientCaseID", patientCaseID), Case);
            if (cases.Rows.Count == 0)
                return QueryRefused("The case no longer exists.");
            return Query(CaseData(cases, (int)cases.Rows[0]["PatientID"]));
        }

        /// <summary>
        /// For each active policy of the case (precedence order): its guid, the provider's and the
        /// user's guids, as an eligibility check names them.
        /// </summary>
        public QueryServiceResponse GetEligibilitySummaryInputs(int patientCaseID, int doctorID, int userID)
        {
            Session();
            var inputs = new DataTable("ELIGIBILITYSUMMARYINPUTS");
            inputs.Columns.Add("InsurancePolicyID", typeof(int));
            inputs.Columns.Add("InsurancePolicyGuid", typeof(Guid));
            inputs.Columns.Add("ProviderGuid", typeof(Guid));
            inputs.Columns.Add("UserGuid", typeof(Guid));
            lock (Store.Sync)
            {
                object provider = Records.Find("DOCTOR", doctorID)?["DoctorGuid"], user = Records.Find("USERS", userID)?["UserGUID"];
                foreach (DataRow policy in Records.Policies(patientCaseID, DateTime.Today))
                    inputs.Rows.Add(policy["InsurancePolicyID"], policy["InsurancePolicyGuid"], provider ?? Guid.Empty, user ?? Guid.Empty);
            }
            return Query(inputs);
        }

        /// <summary>
        /// A new patient (PATIENT, active, with its providers' name columns), with a guarantor, a
        /// default case, journal notes and alerts to fill in, and the practice's SERVICELOCATIONS.
        /// </summary>
        public CreateServiceResponse CreatePatientDetail(int practiceID)
        {
            Session();
            DataSet data = Store.Blank(Patient, Guarantor, Case, Notes, Alerts);
            PatientDetailRows(data.Tables[Patient]);
            data.Tables[Patient].Columns["Active"].DefaultValue = true;
            data.Tables[Patient].Columns["PracticeID"].DefaultValue = practiceID;
            // The practice's service locations, to choose the patient's default one from.
            data.Tables.Add(ServiceLocationBroker.LocationRows(practiceID));
            return new CreateServiceResponse(data);
        }

        /// <summary>
        /// A new case of the patient: the case's tables with no rows (and the columns the case
        /// screens show from other records), with the patient's row and guarantor (the client
        /// copies the patient's referring provider to the case).
        /// </summary>
        public CreateServiceResponse CreatePatientCaseDetail(int patientID)
        {
            Session();
            DataSet data = CaseData(CaseRows("false", Case), patientID);
            return data.Tables[Patient].Rows.Count == 0 ? new CreateServiceResponse(null, "The patient no longer exists.") : new CreateServiceResponse(data);
        }

        /// <summary>
        /// Saves a new patient with its guarantor, journal, alerts and case; a patient saved without
        /// a case gets a "Default Case". Answers the new PatientID and PatientCaseID.
        /// </summary>
        public UpdateServiceResponse UpdateNewPatientDetail(DataSet data)
        {
            Session();
            DataTable patient = data.Tables[Patient], cases = data.Tables[Case];
            if (patient == null || patient.Rows.Count == 0)
                return new UpdateServiceResponse(null, "There is no patient to save.");
            DataRow row = patient.Rows[0];
            row["CreatedDate"] = DateTime.Now;
            if (row["PatientGuid"] == DBNull.Value)
                row["PatientGuid"] = Guid.NewGuid();
            if (cases != null && cases.Rows.Cast<DataRow>().All(r => r.RowState == DataRowState.Deleted))
            {
                DataRow defaultCase = cases.NewRow();
                defaultCase["PatientID"] = row["PatientID"];
                defaultCase["PracticeID"] = row["PracticeID"];
                defaultCase["Name"] = "Default Case";
                defaultCase["Active"] = true;
                defaultCase["StatementActive"] = true;
                cases.Rows.Add(defaultCase);
            }
            if (cases != null)
                foreach (DataRow added in cases.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added))
                    added["CreatedDate"] = DateTime.Now;
            if (data.Tables.Contains(Notes))
                foreach (DataRow note in data.Tables[Notes].Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added))
                    note["CreatedDate"] = DateTime.Now;
            return new UpdateServiceResponse(Store.Save(data, Patient, Guarantor, Case, Notes, Alerts));
        }

        public UpdateServiceResponse UpdatePatientDetail(DataSet data, bool includeCase)
        {
            Session();
            if (data.Tables.Contains(Notes))
                foreach (DataRow note in data.Tables[Notes].Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added))
                    note["CreatedDate"] = DateTime.Now;
            return new UpdateServiceResponse(includeCase ? Store.Save(data, Patient, Guarantor, Notes, Alerts, Case, Policy, Authorization, CaseDates, CaseAttorney)
                : Store.Save(data, Patient, Guarantor, Notes, Alerts));
        }

        /// <summary>
        /// Saves a case with its policies, authorizations, dates and attorneys; answers the case's id
        /// first. A case whose payer scenario no longer takes attorneys or workers' compensation
        /// loses them.
        /// </summary>
        public UpdateServiceResponse UpdatePatientCaseDetail(DataSet data)
        {
            Session();
            DataTable cases = data.Tables[Case];
            if (cases != null)
                foreach (DataRow added in cases.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added))
                    added["CreatedDate"] = DateTime.Now;
            DataTable policies = data.Tables[Policy];
            if (policies != null)
                foreach (DataRow added in policies.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added && r["InsurancePolicyGuid"] == DBNull.Value))
                    added["InsurancePolicyGuid"] = Guid.NewGuid();
            IDictionary<string, int> ids = Store.Save(data, Case, Policy, Authorization, CaseDates, CaseAttorney);
            DataRow saved = cases == null ? null : cases.Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted);
            if (saved == null)
                return new UpdateServiceResponse(ids);
            int caseID = (int)saved["PatientCaseID"];
            lock (Store.Sync)
            {
                DataRow scenario = Records.Find(PayerScenario, Store.Value(Case, caseID, "PayerScenarioID"));
                int type = scenario == null || scenario["PayerScenarioTypeID"] == DBNull.Value ? 0 : (int)scenario["PayerScenarioTypeID"];
                if (type != 3 && type != 4)
                {
                    foreach (DataRow attorney in Store.Table(CaseAttorney).Select(Store.Eq("PatientCaseID", caseID)))
                        attorney.Delete();
                    Store.Table(CaseAttorney).AcceptChanges();
                }
                if (type != 4)
                    Store.Update(Case, Store.Eq("PatientCaseID", caseID), new { WorkersCompContactInfoID = (object)null });
            }
            var answer = new Dictionary<string, int> { { "PatientCaseID", caseID } };
            foreach (var id in ids.Where(i => i.Key != "PatientCaseID"))
                answer[id.Key] = id.Value;
            return new UpdateServiceResponse(answer);
        }

        public UpdateServiceResponse UpdatePatients(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, Patient));
        }

        /// <summary>
        /// Deletes a patient with its guarantor, alerts, journal, prior addresses and names and its
        /// cases, unless other records (encounters, appointments, claims, payments, ...) name it.
        /// </summary>
        public UpdateServiceResponse DeletePatient(int patientID)
        {
            Session();
            string[] own = { Patient, Guarantor, Alerts, Notes, Case, "PRIORADDRESSINFO", "PREVIOUSNAMEINFO" };
            lock (Store.Sync)
            {
                if (Store.Names().Except(own).Any(t => Store.Table(t).Columns.Contains("PatientID") && Store.Table(t).Select(Store.Eq("PatientID", patientID)).Length > 0))
                    return new UpdateServiceResponse(null, "The patient cannot be deleted because encounters, appointments, claims or payments name the patient.");
                foreach (DataRow patientCase in Store.Table(Case).Select(Store.Eq("PatientID", patientID)))
                    DeletePatientCase((int)patientCase["PatientCaseID"]);
                foreach (string child in own.Skip(1))
                {
                    foreach (DataRow row in Store.Table(child).Select(Store.Eq("PatientID", patientID)))
                        row.Delete();
                    Store.Table(child).AcceptChanges();
                }
                return Deleted(Patient, patientID);
            }
        }

        /// <summary>
        /// Deletes a case that no encounter or appointment names, with its policies and other rows.
        /// </summary>
        public UpdateServiceResponse DeletePatientCase(int patientCaseID)
        {
            Session();
            lock (Store.Sync)
            {
                if (Store.Table("ENCOUNTER").Select(Store.Eq("PatientCaseID", patientCaseID)).Length > 0
                    || Store.Table("Appointment").Select(Store.Eq("PatientCaseID", patientCaseID)).Length > 0)
                    return new UpdateServiceResponse(null, "The case cannot be deleted because encounters or appointments use it.");
                foreach (DataRow policy in Store.Table(Policy).Select(Store.Eq("PatientCaseID", patientCaseID)))
                {
                    foreach (DataRow check in Store.Table(Eligibility).Select(Store.Eq("InsurancePolicyID", policy["InsurancePolicyID"])))
                        check.Delete();
                    policy.Delete();
                }
                foreach (string child in new[] { Authorization, CaseDates, CaseAttorney, Policy })
                {
                    foreach (DataRow row in Store.Table(child).Select(Store.Eq("PatientCaseID", patientCaseID)))
                        row.Delete();
                    Store.Table(child).AcceptChanges();
                }
                return Deleted(Case, patientCaseID);
            }
        }

        /// <summary>
        /// A patient history view (its stored procedure name, parameters "@Name"): the transactions
        /// (PatientHistoryTransactions: charges, payments, journal notes) of the patient, in a case,
        /// of a provider's encounters and in a date range when given.
        /// </summary>
        public QueryServiceResponse GetPatientHistoryData(string storedProcedure, Dictionary<string, string> parameters)
        {
            Session();
            if (storedProcedure != "PatientHistoryTransactions")
                return QueryRefused("The patient history view " + storedProcedure + " is not known.");
            Func<string, string> value = name => parameters.ContainsKey("@" + name) ? parameters["@" + name] : parameters.ContainsKey(name) ? parameters[name] : null;
            int patientID, caseID, providerID;
            DateTime from, to;
            int.TryParse(value("PatientID"), out patientID);
            bool byCase = int.TryParse(value("PatientCaseID"), out caseID) && caseID > 0;
            bool byProvider = int.TryParse(value("ProviderID"), out providerID) && providerID > 0;
            bool after = DateTime.TryParse(value("BeginDate"), out from), before = DateTime.TryParse(value("EndDate"), out to);
            var rows = new DataTable("PATIENTHISTORY");
            rows.Columns.Add("TransactionDate", typeof(DateTime));
            rows.Columns.Add("Type", typeof(string));
            rows.Columns.Add("RefID", typeof(int));
            rows.Columns.Add("PatientCaseID", typeof(int));
            rows.Columns.Add("Description", typeof(string));
            rows.Columns.Add("Amount", typeof(decimal));
            rows.Columns.Add("ClaimHasNotes", typeof(bool));
            lock (Store.Sync)
            {
                foreach (DataRow encounter in Store.Table("ENCOUNTER").Select(Store.And(Store.Eq("PatientID", patientID), byCase ? Store.Eq("PatientCaseID", caseID) : null,
                    byProvider ? Store.Eq("DoctorID", providerID) : null)))
                    foreach (DataRow line in Store.Table("ENCOUNTERPROCEDURES").Select(Store.Eq("EncounterID", encounter["EncounterID"])))
                    {
                        DataRow code = Records.Find("PROCEDURECODEDICTIONARY", line["ProcedureCodeDictionaryID"]);
                        rows.Rows.Add(line["ProcedureDateOfService"] == DBNull.Value ? encounter["ServiceDate"] : line["ProcedureDateOfService"], "Encounter",
                            encounter["EncounterID"], encounter["PatientCaseID"], "Charge " + (code == null ? "" : code["ProcedureCode"] + " " + code["ProcedureName"]),
                            Records.Sum(new[] { line }, l => l["ServiceChargeAmount"]) * Records.Sum(new[] { line }, l => l["ServiceUnitCount"]), false);
                    }
                foreach (DataRow payment in PatientPayments(patientID))
                    rows.Rows.Add(payment["PostingDate"], "Payment", payment["PaymentID"], null, "Patient payment", -Records.Sum(new[] { payment }, p => p["PaymentAmount"]), false);
                if (!byCase)
                    foreach (DataRow note in Store.Table(Notes).Select(Store.And(Store.Eq("PatientID", patientID), "Hidden = false")))
                        rows.Rows.Add(note["CreatedDate"], "Note", note["PatientJournalNoteID"], null, "Patient note: " + note["NoteMessage"], null, false);
            }
            DataTable answer = rows.Clone();
            foreach (DataRow row in rows.Select(Store.And(after ? "TransactionDate >= #" + from.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#" : null,
                before ? "TransactionDate < #" + to.Date.AddDays(1).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#" : null), "TransactionDate"))
                answer.ImportRow(row);
            return Query(answer);
        }

        /// <summary>
        /// The patient's balance (PATIENTTOTALBALANCE.balance): the charges of the patient's
        /// approved and billed encounters less the patient's payments.
        /// </summary>
        public QueryServiceResponse GetPatientTotalBalance(int patientID)
        {
            Session();
            var balance = new DataTable("PATIENTTOTALBALANCE");
            balance.Columns.Add("balance", typeof(decimal));
            lock (Store.Sync)
            {
                decimal charges = Store.Table("ENCOUNTER").Select(Store.And(Store.Eq("PatientID", patientID), "EncounterStatusID IN (3, 5, 6)"))
                    .SelectMany(e => Store.Table("ENCOUNTERPROCEDURES").Select(Store.Eq("EncounterID", e["EncounterID"])))
                    .Sum(l => Records.Sum(new[] { l }, x => x["ServiceChargeAmount"]) * Records.Sum(new[] { l }, x => x["ServiceUnitCount"]));
                balance.Rows.Add(charges - Records.Sum(PatientPayments(patientID), p => p["PaymentAmount"]));
            }
            return Query(balance);
        }

        /// <summary>
        /// The patient's case an appointment defaults to: the active case created last.
        /// </summary>
        public QueryServiceResponse GetDefaultPatientCase(int patientID)
        {
            Session();
            DataTable cases = CaseRows(Store.And(Store.Eq("PatientID", patientID), "Active = true"), Case);
            DataTable answer = cases.Clone();
            DataRow last = cases.Select(null, "CreatedDate DESC, PatientCaseID DESC").FirstOrDefault();
            if (last != null)
                answer.ImportRow(last);
            return Query(Store.Loose(answer));
        }

        /// <summary>
        /// The patient's alerts (PATIENTALERTS) with the flags naming the screens that show them.
        /// </summary>
        public QueryServiceResponse GetPatientAlert(int patientID)
        {
            Session();
            return Query(Store.Copy(Alerts, Store.Eq("PatientID", patientID)));
        }

        public QueryServiceResponse GetAttorneySummary(SearchCriteria sc)
        {
            Session();
            return Store.Search(Attorney, sc, null, "LastName, FirstName", AttorneyDomains);
        }

        public QueryServiceResponse GetAttorney(int AttorneyID)
        {
            Session();
            DataSet data = Store.Get(Attorney, AttorneyID);
            return data.Tables[0].Rows.Count == 0 ? QueryRefused("The attorney no longer exists.") : Query(data);
        }

        public UpdateServiceResponse UpdateAttorney(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, Attorney));
        }

        public CreateServiceResponse CreateAttorney()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(Attorney));
        }

        public UpdateServiceResponse DeleteAttorney(int AttorneyID)
        {
            Session();
            return Deleted(Attorney, AttorneyID);
        }

        public QueryServiceResponse GetPayerScenarioSummary(SearchCriteria sc)
        {
            Session();
            return Store.Search(PayerScenario, sc, null, "Name", PayerScenarioDomains);
        }

        public QueryServiceResponse GetPayerScenarioDetail(int payerScenarioID)
        {
            Session();
            DataSet data = Store.Get(PayerScenario, payerScenarioID);
            return data.Tables[0].Rows.Count == 0 ? QueryRefused("The payer scenario no longer exists.") : Query(data);
        }

        /// <summary>
        /// A new payer scenario: made by the practice (IsCustomMade).
        /// </summary>
        public CreateServiceResponse CreatePayerScenarioDetail()
        {
            Session();
            DataSet data = Store.Blank(PayerScenario);
            data.Tables[0].Columns["IsCustomMade"].DefaultValue = true;
            return new CreateServiceResponse(data);
        }

        public UpdateServiceResponse UpdatePayerScenarioDetail(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, PayerScenario));
        }

        /// <summary>
        /// Deletes a payer scenario the practice made; the standard ones stay.
        /// </summary>
        public UpdateServiceResponse DeletePayerScenario(int payerScenarioID)
        {
            Session();
            if (false.Equals(Store.Value(PayerScenario, payerScenarioID, "IsCustomMade")))
                return new UpdateServiceResponse(null, "A standard payer scenario cannot be deleted.");
            return Deleted(PayerScenario, payerScenarioID);
        }

        public UpdateServiceResponse SavePatientCollectionCategory(int patientID, int collectionCategoryID)
        {
            Session();
            return Store.Update(Patient, Store.Eq("PatientID", patientID), new { CollectionCategoryID = collectionCategoryID }) == 0
                ? new UpdateServiceResponse(null, "The patient no longer exists.") : new UpdateServiceResponse();
        }

        public UpdateServiceResponse UpdateInsurancePolicyAuthorizations(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, Authorization));
        }

        public UpdateServiceResponse UpdateInsurancePolicyStatus(int insurancePolicyID, bool status)
        {
            Session();
            return Store.Update(Policy, Store.Eq("InsurancePolicyID", insurancePolicyID), new { Active = status }) == 0
                ? new UpdateServiceResponse(null, "The insurance policy no longer exists.") : new UpdateServiceResponse();
        }

        /// <summary>
        /// A new referral source (PatientReferralSource).
        /// </summary>
        public CreateServiceResponse CreatePatientReferralSource()
        {
            Session();
            return new CreateServiceResponse(Store.Blank(ReferralSource));
        }

        public QueryServiceResponse GetPatientReferralSource(int patientReferralSourceID)
        {
            Session();
            DataTable source = Store.Copy(ReferralSource, Store.Eq("PatientReferralSourceID", patientReferralSourceID));
            return source.Rows.Count == 0 ? QueryRefused("The referral source no longer exists.") : Query(source);
        }

        public UpdateServiceResponse UpdatePatientReferralSource(DataSet data)
        {
            Session();
            return new UpdateServiceResponse(Store.Save(data, ReferralSource));
        }

        /// <summary>
        /// Deletes a referral source; patients that named it keep none.
        /// </summary>
        public UpdateServiceResponse DeletePatientReferralSource(int patientReferralSourceID)
        {
            Session();
            lock (Store.Sync)
            {
                Store.Update(Patient, Store.Eq("PatientReferralSourceID", patientReferralSourceID), new { PatientReferralSourceID = (object)null });
                return Deleted(ReferralSource, patientReferralSourceID);
            }
        }

        public QueryServiceResponse GetPatientReferralSourceSummary(int practiceID, SearchCriteria sc)
        {
            Session();
            return Store.Search(ReferralSource, sc, Store.Eq("PracticeID", practiceID), "PatientReferralSourceCaption", ReferralSourceDomains);
        }

        /// <summary>
        /// The id of the patient with the guid; refused for an unknown guid.
        /// </summary>
        public GenericResponse<int> TranslatePatientGuidToPmId(Guid patientGuid)
        {
            Session();
            DataTable found = Store.Copy(Patient, Store.Eq("PatientGuid", patientGuid));
            return found.Rows.Count == 0 ? new GenericResponse<int>(null, "The patient no longer exists.") : new GenericResponse<int>((int)found.Rows[0]["PatientID"]);
        }

        /// <summary>
        /// The patient's id in the clinical (EHR) records; refused for a patient that has none.
        /// </summary>
        public GenericResponse<int> TranslatePmPatientidToEhrId(int patientId)
        {
            Session();
            object ehr = Store.Value(Patient, patientId, "EhrPatientID");
            return ehr == null ? new GenericResponse<int>(null, "The patient has no clinical record.") : new GenericResponse<int>((int)ehr);
        }

        public QueryServiceResponse GetPronounList()
        {
            Session();
            return Query(Store.Copy("PRONOUNS"));
        }
    }
}
