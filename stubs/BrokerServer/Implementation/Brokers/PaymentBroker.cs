// Stands in for the broker server's PaymentBroker (serves IPaymentBroker from the in-memory Store).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// A payment (PAYMENT) from a patient ("P"), an insurance plan ("I") or another payer ("O");
    /// the patients and encounters it is posted to (PAYMENTPATIENT, PAYMENTENCOUNTER), its claims
    /// with their EOBs (PAYMENTCLAIMS), and the payment and adjustment transactions it posted to
    /// them (CLAIMTRANSACTIONS with its PaymentID). Applied, refunded, capitated and unapplied
    /// amounts are computed from those records.
    /// </summary>
    public class PaymentBroker : BrokerBase, IPaymentBroker
    {
        internal const string Payment = "PAYMENT", PaymentClaims = "PAYMENTCLAIMS";

        /// <summary>
        /// The columns each PaymentSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "PaymentID", new[] { "PaymentID" } },
            { "Id", new[] { "PaymentID" } },
            { "PaymentNumber", new[] { "PaymentNumber" } },
            { "BatchID", new[] { "BatchID" } },
            { "PostingDate", new[] { "PostingDate" } },
            { "AdjudicationDate", new[] { "AdjudicationDate" } },
            { "PayerID", new[] { "PayerID" } },
            { "PayerName", new[] { "PayerName" } },
            { "PaymentCategoryName", new[] { "PaymentCategoryName" } },
        };

        /// <summary>
        /// The payments that match the filter with their payer (PayerID, PayerName "name (id)",
        /// PayerType, the patient's or plan's name) and amounts: applied (payment transactions),
        /// adjusted with it, refunded and capitated (with counts), and what is left unapplied.
        /// </summary>
        internal static DataTable Payments(string filter, string name = Payment)
        {
            DataTable payments = Store.Copy(Payment, filter, "PostingDate DESC, PaymentID DESC", name);
            Store.Join(payments, "PATIENT", "PatientPayerID", "PayerFirstName=FirstName", "PayerMiddleName=MiddleName", "PayerLastName=LastName");
            Store.Join(payments, InsurancePlanBroker.Plan, "InsurancePayerID", "InsurancePayerName=PlanName", "PayerCompanyID=InsuranceCompanyID");
            // The payer's company's default adjustment code, which the insurance payment screen keeps.
            Store.Join(payments, InsurancePlanBroker.Company, "PayerCompanyID", "DefaultAdjustmentCode");
            Store.Join(payments, "PAYMENTAUTHORIZATION", "PaymentAuthorizationID", "AuthorizationNumber", "Success");
            foreach (string column in new[] { "PatientPayerName", "PayerName", "PayerType", "PaymentCategoryName" })
                payments.Columns.Add(column, typeof(string));
            payments.Columns.Add("PayerID", typeof(int));
            foreach (string column in new[] { "AppliedPaymentAmount", "UnpostedAppliedPaymentAmount", "AdjustmentsTotalAmount", "RefundsTotalAmount", "CapitatedTotalAmount", "UnappliedAmount", "TotalUnappliedAmount" })
                payments.Columns.Add(column, typeof(decimal));
            payments.Columns.Add("RefundsCount", typeof(int));
            payments.Columns.Add("CapitatedCount", typeof(int));
            foreach (DataRow payment in payments.Rows)
            {
                string code = Convert.ToString(payment["PayerTypeCode"]);
                payment["PatientPayerName"] = payment["PayerLastName"] == DBNull.Value ? DBNull.Value : Records.Name(payment, "Payer");
                payment["PayerType"] = code == "P" ? "Patient" : code == "I" ? "Insurance" : "Other";
                payment["PayerID"] = code == "P" ? payment["PatientPayerID"] : code == "I" ? payment["InsurancePayerID"] : payment["OtherPayerID"];
                object payer = code == "P" ? payment["PatientPayerName"] : code == "I" ? payment["InsurancePayerName"] : payment["OtherPayerName"];
                payment["PayerName"] = code == "O" ? Convert.ToString(payer) : payer + " (" + payment["PayerID"] + ")";
                int id = (int)payment["PaymentID"];
                decimal applied = Store.Copy(ClaimBroker.Transactions, Store.And(Store.Eq("PaymentID", id), "ClaimTransactionTypeCode = 'PAY'")).Select().Sum(t => ClaimBroker.Amount(t["Amount"]));
                DataRow[] refunds = Store.Copy(RefundBroker.RefundPayments, Store.Eq("PaymentID", id)).Select();
                DataRow[] capitated = Store.Copy(CapitatedAccountBroker.AccountPayments, Store.Eq("PaymentID", id)).Select();
                decimal refunded = refunds.Sum(r => ClaimBroker.Amount(r["RefundAmount"])), capitation = capitated.Sum(r => ClaimBroker.Amount(r["CapitatedAmount"]));
                payment["AppliedPaymentAmount"] = applied;
                payment["AdjustmentsTotalAmount"] = Store.Copy(ClaimBroker.Transactions, Store.And(Store.Eq("PaymentID", id), "ClaimTransactionTypeCode = 'ADJ'")).Select().Sum(t => ClaimBroker.Amount(t["Amount"]));
                payment["UnpostedAppliedPaymentAmount"] = 0m;
                payment["RefundsTotalAmount"] = refunded;
                payment["RefundsCount"] = refunds.Length;
                payment["CapitatedTotalAmount"] = capitation;
                payment["CapitatedCount"] = capitated.Length;
                payment["UnappliedAmount"] = payment["TotalUnappliedAmount"] = ClaimBroker.Amount(payment["PaymentAmount"]) - applied - refunded - capitation;
            }
            payments.Columns.Remove("PayerFirstName");
            payments.Columns.Remove("PayerMiddleName");
            payments.Columns.Remove("PayerLastName");
            payments.Columns.Remove("PayerCompanyID");
            payments.AcceptChanges();
            return payments;
        }

        /// <summary>
        /// Adds to rows that name a payment (refund or capitated account payments) what their
        /// screens show of it, PaymentPostingDate its posting date.
        /// </summary>
        internal static DataTable WithPayment(DataTable rows)
        {
            DataTable payments = Payments(null);
            string[] columns = { "PaymentAmount", "PaymentMethodCode", "PayerTypeCode", "PayerType", "PayerName", "InsurancePayerID", "PatientPayerID", "InsurancePayerName", "PatientPayerName", "OtherPayerName", "PaymentNumber", "Description", "UnappliedAmount", "PostingDate" };
            foreach (string column in columns)
                rows.Columns.Add(column == "PostingDate" ? "PaymentPostingDate" : column, payments.Columns[column].DataType);
            foreach (DataRow row in rows.Rows)
            {
                DataRow payment = payments.Rows.Find(row["PaymentID"]);
                foreach (string column in columns)
                    row[column == "PostingDate" ? "PaymentPostingDate" : column] = payment == null ? DBNull.Value : payment[column];
            }
            rows.AcceptChanges();
            return Store.Growable(rows);
        }

        /// <summary>
        /// What the payment screen posts to: the patients and encounters (with the flags it keeps
        /// its edits in), their claims as SERVICELINES, the claims' payers, assignment options,
        /// details and transactions, the payment's EOBs for them (PAYMENTCLAIMS), each claim's
        /// latest transaction, and the server's date; related as the screen binds them.
        /// </summary>
        private static DataSet Posting(int paymentID, IEnumerable<int> patientIDs, IEnumerable<int> encounterIDs, DataTable payment = null)
        {
            var data = new DataSet();
            if (payment != null)
                data.Tables.Add(payment);
            DataTable patients = Flags(Store.Copy("PATIENT", "PatientID IN (" + string.Join(",", patientIDs.DefaultIfEmpty(0)) + ")", null, "PATIENTS"));
            Column(patients, "PaymentID", typeof(int)).DefaultValue = paymentID;
            patients.Columns.Add("PatientFullName", typeof(string));
            patients.Columns.Add("PatientAlertMessage", typeof(string));
            patients.Columns.Add("PatientCollectionCategoryAlertMessage", typeof(string));
            patients.Columns.Add("PaymentParticipatingAmount", typeof(decimal));
            foreach (DataRow patient in patients.Rows)
            {
                patient["PaymentID"] = paymentID;
                patient["PatientFullName"] = patient["LastName"] + ", " + patient["FirstName"];
                patient["PatientAlertMessage"] = patient["PatientCollectionCategoryAlertMessage"] = "";
            }
            DataTable encounters = Flags(Store.Copy("ENCOUNTER", "EncounterID IN (" + string.Join(",", encounterIDs.DefaultIfEmpty(0)) + ")", "DateOfService", "ENCOUNTERS"));
            Column(encounters, "PaymentID", typeof(int)).DefaultValue = paymentID;
            Column(encounters, "Visible", typeof(bool)).DefaultValue = true;
            Column(encounters, "PaymentRawEOBID", typeof(int));
            foreach (DataRow encounter in encounters.Rows)
            {
                encounter["PaymentID"] = paymentID;
                encounter["Visible"] = true;
            }
            DataTable claims = ClaimBroker.Claims("ClaimID IN (" + string.Join(",", ClaimIDs(encounterIDs).DefaultIfEmpty(0)) + ")");
            int[] claimIDs = claims.Select().Select(c => (int)c["ClaimID"]).ToArray();
            string ofClaims = "ClaimID IN (" + string.Join(",", claimIDs.DefaultIfEmpty(0)) + ")";
            data.Tables.AddRange(new[] { patients, encounters, ServiceLines(claims, paymentID), Detail(claims), Reversible(ClaimBroker.History(ofClaims)), Flags(Store.Copy(PaymentClaims, Store.And(Store.Eq("PaymentID", paymentID), ofClaims))), ClaimBroker.Options(claimIDs) });
            return Finish(data, claimIDs);
        }

        /// <summary>
        /// Adds the claims' PAYERS and latest transactions, the server date and the relations.
        /// </summary>
        private static DataSet Finish(DataSet data, int[] claimIDs)
        {
            DataTable options = data.Tables["CLAIMASSIGNMENTOPTIONS"];
            DataTable payers = options.DefaultView.ToTable("PAYERS", false, "ClaimID", "InsurancePolicyID", "InsuranceCompanyPlanID", "DisplayPrecedence", "PlanName", "InsuranceCompanyName");
            payers.Columns["DisplayPrecedence"].ColumnName = "Precedence";
            // As SERVICELINES: the reader's locale, not this process's.
            payers.Locale = null;
            foreach (DataRow patient in payers.Select("InsurancePolicyID IS NULL"))
                payers.Rows.Remove(patient);
            // For the EOB screen's payer list: the company's default adjustment, and what the
            // plan's contract expects to allow for the line (its fee times the units) and to pay
            // of it (less the policy's copay); for the transaction list, the payer's policy and kind.
            Store.Join(payers, InsurancePlanBroker.Plan, "InsuranceCompanyPlanID", "InsuranceCompanyID");
            Store.Join(payers, InsurancePlanBroker.Company, "InsuranceCompanyID", "DefaultAdjustmentCode");
            payers.Columns.Add("InsPolicyID", typeof(int), "InsurancePolicyID");
            payers.Columns.Add("Type", typeof(string), "'I'");
            payers.Columns.Add("ExpectedAllowed", typeof(decimal));
            payers.Columns.Add("ExpectedReimbursement", typeof(decimal));
            DataTable claims = ClaimBroker.Claims("ClaimID IN (" + string.Join(",", claimIDs.DefaultIfEmpty(0)) + ")");
            foreach (DataRow payer in payers.Rows)
            {
                DataRow claim = claims.Rows.Find(payer["ClaimID"]);
                decimal? fee = claim == null ? null : ContractFee(payer["InsuranceCompanyPlanID"], claim["ProcedureCodeDictionaryID"]);
                if (fee == null)
                    continue;
                decimal allowed = fee.Value * Math.Max(1m, ClaimBroker.Amount(claim["ServiceUnitCount"]));
                payer["ExpectedAllowed"] = allowed;
                payer["ExpectedReimbursement"] = Math.Max(0m, allowed - ClaimBroker.Amount(Store.Value("INSURANCEPOLICIES", payer["InsurancePolicyID"], "Copay")));
            }
            var last = new DataTable("LASTCLAIMTRANSACTIONIDS");
            last.Columns.Add("ClaimID", typeof(int));
            last.Columns.Add("ClaimTransactionID", typeof(int));
            last.Columns.Add("ClaimTransactionTypeCode", typeof(string));
            foreach (int claimID in claimIDs)
            {
                DataRow latest = Store.Copy(ClaimBroker.Transactions, Store.Eq("ClaimID", claimID), "ClaimTransactionID DESC").Rows.Cast<DataRow>().FirstOrDefault();
                if (latest != null)
                    last.Rows.Add(claimID, latest["ClaimTransactionID"], latest["ClaimTransactionTypeCode"]);
            }
            var date = new DataTable("SERVERDATE");
            date.Columns.Add("CURRENTSERVERDATE", typeof(DateTime));
            date.Rows.Add(DateTime.Now);
            data.Tables.AddRange(new[] { payers, last, date });
            if (data.Tables.Contains("PATIENTS") && data.Tables.Contains("ENCOUNTERS"))
            {
                DataTable patients = data.Tables["PATIENTS"], encounters = data.Tables["ENCOUNTERS"], lines = data.Tables["SERVICELINES"];
                data.Relations.Add("PatientsToEncounters", patients.Columns["PatientID"], encounters.Columns["PatientID"], false);
                data.Relations.Add("PatientsToServiceLines", patients.Columns["PatientID"], lines.Columns["PatientID"], false);
                data.Relations.Add("EncountersToServiceLines", encounters.Columns["EncounterID"], lines.Columns["EncounterID"], false);
                data.Relations.Add("ServiceLinesToAssignmentOptions", lines.Columns["ClaimID"], options.Columns["ClaimID"], false);
            }
            data.AcceptChanges();
            return data;
        }

        /// <summary>
        /// The fee of the procedure in the plan's active contract, if it has one.
        /// </summary>
        private static decimal? ContractFee(object planID, object procedureID)
        {
            foreach (DataRow link in Store.Copy("CONTRACTPLAN", Store.Eq("InsuranceCompanyPlanID", planID)).Rows)
            {
                if (!true.Equals(Store.Value("CONTRACT", link["ContractID"], "Active")))
                    continue;
                DataRow fee = Store.Copy("CONTRACTFEE", Store.And(Store.Eq("ContractID", link["ContractID"]), Store.Eq("ProcedureCodeDictionaryID", procedureID), "ISNULL(Modifier, '') = ''")).Rows.Cast<DataRow>().FirstOrDefault();
                if (fee != null)
                    return ClaimBroker.Amount(fee["StandardFee"]);
            }
            return null;
        }

        private static DataColumn Column(DataTable rows, string name, Type type)
        {
            return rows.Columns.Contains(name) ? rows.Columns[name] : rows.Columns.Add(name, type);
        }

        /// <summary>
        /// The payment screen's edit flags, all false.
        /// </summary>
        private static DataTable Flags(DataTable rows)
        {
            // The screen adds rows of its own (EOBs of new lines): never-null columns get defaults.
            Store.Growable(rows);
            Tables.SetNotNullableDefaults(rows);
            foreach (string flag in new[] { "IsNew", "IsModified", "IsDeleted", "IsSelected", "HasErrors" })
            {
                if (!rows.Columns.Contains(flag))
                    rows.Columns.Add(flag, typeof(bool)).DefaultValue = false;
                foreach (DataRow row in rows.Rows)
                    row[flag] = false;
            }
            return rows;
        }

        /// <summary>
        /// Marks the claims' payments, adjustments and patient responsibilities posted with a
        /// payment as Reversible, as the EOB screen's reversal reads them.
        /// </summary>
        private static DataTable Reversible(DataTable history)
        {
            history.Columns.Add("Reversible", typeof(bool)).DefaultValue = false;
            foreach (DataRow row in history.Rows)
                row["Reversible"] = row["PaymentID"] != DBNull.Value && new[] { "PAY", "ADJ", "PRC" }.Contains((string)row["ClaimTransactionTypeCode"]);
            history.AcceptChanges();
            return history;
        }

        private static IEnumerable<int> ClaimIDs(IEnumerable<int> encounterIDs)
        {
            return ClaimBroker.Claims(null).Select().Where(c => c["EncounterID"] != DBNull.Value && encounterIDs.Contains((int)c["EncounterID"])).Select(c => (int)c["ClaimID"]);
        }

        /// <summary>
        /// Claims as the payment screen lists them: a line per claim with its charge (OrigAmount),
        /// what was received and adjusted, the balance left, and what this payment paid of it
        /// (TotalPayment).
        /// </summary>
        private static DataTable ServiceLines(DataTable claims, int paymentID)
        {
            DataTable lines = Flags(claims.DefaultView.ToTable("SERVICELINES", false, "ClaimID", "PatientID", "EncounterID", "DateOfService", "Receipts", "Balance", "AssignedInsurancePolicyID", "InsuranceCompanyPlanID"));
            // ToTable gives its copy this process's locale as its own, which the answer carries to
            // the client; like the other tables it takes the reader's (a relation needs one locale).
            lines.Locale = null;
            // A line per claim, keyed so: the screen merges each answer into the lines it holds.
            lines.PrimaryKey = new[] { lines.Columns["ClaimID"] };
            lines.Columns.Add("ProcedureID", typeof(int));
            lines.Columns.Add("ProcedureCode", typeof(string));
            lines.Columns.Add("ProcedureModifier", typeof(string));
            lines.Columns.Add("ProcedureCodeDictionary", typeof(int));
            lines.Columns.Add("IsDraft", typeof(bool)).DefaultValue = false;
            foreach (string column in new[] { "OrigAmount", "Payment", "Adjustment", "OtherAdjustment", "ExternalPayment", "ExternalAdjustment", "PatRespAmount", "TotalPayment", "UnpostedPayment", "UnpostedAdjustment" })
                lines.Columns.Add(column, typeof(decimal)).DefaultValue = 0m;
            // Whether the payment's unposted amounts include the line (the screen keeps it).
            lines.Columns.Add("Included", typeof(bool)).DefaultValue = false;
            // The screen's "Show Only" lists: a settled line (its claim completed) is not offered
            // for posting (IsSelected false) unless this payment paid it (a saved payment's
            // Selected lines are those it was applied to); denials, reversals are what the EOB
            // rules mark.
            foreach (string flag in new[] { "IsSettled", "HasDenials", "IsReversed" })
                lines.Columns.Add(flag, typeof(bool)).DefaultValue = false;
            foreach (DataRow line in lines.Rows)
            {
                DataRow claim = claims.Rows.Cast<DataRow>().First(c => c["ClaimID"].Equals(line["ClaimID"]));
                line["ProcedureID"] = claim["EncounterProcedureID"];
                line["ProcedureCode"] = claim["ProcedureCode"] + " - " + claim["ProcedureName"];
                line["ProcedureCodeDictionary"] = claim["ProcedureCodeDictionaryID"];
                line["OrigAmount"] = claim["Charges"];
                line["ExternalPayment"] = claim["Receipts"];
                line["ExternalAdjustment"] = claim["Adjustments"];
                line["PatRespAmount"] = ClaimBroker.PatientShare(ClaimBroker.History(Store.Eq("ClaimID", claim["ClaimID"])), (decimal)claim["Charges"]);
                foreach (string column in new[] { "Payment", "Adjustment", "OtherAdjustment", "TotalPayment", "UnpostedPayment", "UnpostedAdjustment" })
                    line[column] = 0m;
                line["Included"] = false;
                line["TotalPayment"] = Store.Copy(ClaimBroker.Transactions, Store.And(Store.Eq("ClaimID", line["ClaimID"]), Store.Eq("PaymentID", paymentID), "ClaimTransactionTypeCode = 'PAY'")).Select().Sum(t => ClaimBroker.Amount(t["Amount"]));
                line["IsDraft"] = false;
                line["IsSettled"] = (string)claim["ClaimStatusCode"] == "C";
                line["IsSelected"] = !(bool)line["IsSettled"] || (decimal)line["TotalPayment"] != 0;
                line["HasDenials"] = line["IsReversed"] = false;
            }
            return lines;
        }

        /// <summary>
        /// The claims' details as the EOB screen reads them (CLAIM), with the name parts of the
        /// patient, the rendering provider and the referring provider.
        /// </summary>
        private static DataTable Detail(DataTable claims)
        {
            DataTable detail = claims.Copy();
            detail.TableName = "CLAIM";
            foreach (string column in new[] { "PatientName", "AssignedToDisplayName", "PayerType" })
                detail.Columns.Remove(column);
            Store.Join(detail, "PATIENT", "PatientID", "PatientPrefix=Prefix", "PatientSuffix=Suffix");
            Store.Join(detail, "DOCTOR", "DoctorID", "ProviderPrefix=Prefix", "ProviderFirstName=FirstName", "ProviderMiddleName=MiddleName", "ProviderLastName=LastName", "ProviderSuffix=Suffix", "ProviderDegree=Degree");
            foreach (string part in new[] { "Prefix", "FirstName", "MiddleName", "LastName", "Suffix", "Degree" })
                detail.Columns.Add("Referring" + part, typeof(string));
            // The line as the EOB screen's details show it, and the policy it is billed to.
            Store.Join(detail, "ENCOUNTERPROCEDURES", "EncounterProcedureID", "Modifier=ProcedureModifier1", "LineNote=EDIServiceNote", "EncounterDiagnosisID1", "EncounterDiagnosisID2", "EncounterDiagnosisID3", "EncounterDiagnosisID4");
            Store.Join(detail, "SERVICELOCATIONS", "ServiceLocationID", "Location=Name");
            Store.Join(detail, "INSURANCEPOLICIES", "AssignedInsurancePolicyID", "CopayAmount=Copay");
            detail.Columns.Add("SelectedInsPolicyID", typeof(int), "AssignedInsurancePolicyID");
            detail.Columns.Add("ServiceDate", typeof(DateTime), "DateOfService");
            detail.Columns.Add("Name", typeof(string), "ProcedureName");
            detail.Columns.Add("UnitCharge", typeof(decimal), "ServiceChargeAmount");
            detail.Columns.Add("TotalCharges", typeof(decimal), "Charges");
            detail.Columns.Add("Diagnoses", typeof(string));
            foreach (DataRow line in detail.Rows)
                line["Diagnoses"] = string.Join(", ", Enumerable.Range(1, 4).Select(i => Store.Value("ENCOUNTERDIAGNOSES", line["EncounterDiagnosisID" + i], "DiagnosisCode")).Where(c => c != null));
            detail.AcceptChanges();
            return detail;
        }

        /// <summary>
        /// The payment with its posting tables: the patients and encounters it was posted to,
        /// and those of the claims it paid or adjusted.
        /// </summary>
        private static QueryServiceResponse PaymentData(DataTable payment, int paymentID)
        {
            DataRow[] posted = ClaimBroker.Claims("ClaimID IN (" + string.Join(",", Store.Copy(ClaimBroker.Transactions, Store.Eq("PaymentID", paymentID)).Select().Select(t => t["ClaimID"]).Distinct().DefaultIfEmpty(0)) + ")").Select();
            int[] patients = Store.Copy("PAYMENTPATIENT", Store.Eq("PaymentID", paymentID)).Select().Select(r => (int)r["PatientID"]).Union(posted.Select(c => (int)c["PatientID"])).ToArray();
            int[] encounters = Store.Copy("PAYMENTENCOUNTER", Store.Eq("PaymentID", paymentID)).Select().Select(r => (int)r["EncounterID"]).Union(posted.Select(c => (int)c["EncounterID"])).ToArray();
            return Query(Posting(paymentID, patients, encounters, payment));
        }

        public QueryServiceResponse GetPaymentSummary(int practiceID, PaymentAppliedStatus appliedStatus, SearchCriteria sc) => GetPaymentSummary(practiceID, appliedStatus, sc, null, null, null);

        /// <summary>
        /// The practice's payments (PAYMENTS), all, applied (nothing left unapplied) or unapplied
        /// (Unapplied or UnappliedOnly: some amount left unapplied), taken in the office or online (onlineStatus "Online"/"Office", else both).
        /// </summary>
        public QueryServiceResponse GetPaymentSummary(int practiceID, PaymentAppliedStatus appliedStatus, SearchCriteria sc, string sortColumn, string sortOrder, string onlineStatus)
        {
            Session();
            DataTable payments = Payments(Store.And(Store.Eq("PracticeID", practiceID), onlineStatus == "Online" ? "Online = true" : onlineStatus == "Office" ? "Online = false" : null), "PAYMENTS");
            string applied = appliedStatus == PaymentAppliedStatus.Applied ? "UnappliedAmount <= 0" : appliedStatus == PaymentAppliedStatus.Unapplied || appliedStatus == PaymentAppliedStatus.UnappliedOnly ? "UnappliedAmount > 0" : null;
            string sort = !string.IsNullOrEmpty(sortColumn) && payments.Columns.Contains(sortColumn) ? sortColumn + (sortOrder != null && sortOrder.StartsWith("D", StringComparison.OrdinalIgnoreCase) ? " DESC" : "") : "PostingDate DESC, PaymentID DESC";
            return Store.Search(payments, sc, applied, sort, Domains);
        }

        public QueryServiceResponse GetPaymentDetail(int paymentID)
        {
            Session();
            DataTable payment = Payments(Store.Eq("PaymentID", paymentID));
            return payment.Rows.Count == 0 ? QueryRefused("The payment no longer exists.") : PaymentData(payment, paymentID);
        }

        /// <summary>
        /// An ERA (an 835 clearinghouse response) read as a new payment: the payer's check
        /// (Payment), and for each claim it pays (CLP: the encounter, REF*6R: the claim) the
        /// patient, the encounter and the claim lines with their segments as the raw EOB XML the
        /// payment screen parses; with what the payment screen reads of those claims.
        /// </summary>
        public QueryServiceResponse GetPaymentDetailFromERA(int clearinghouseResponseID)
        {
            Session();
            object text = Store.Value(BillBroker.Response, clearinghouseResponseID, "X12Text");
            if (text == null)
                return QueryRefused("The ERA no longer exists.");
            List<string[]> segments = ((string)text).Split('~').Select(s => s.Trim()).Where(s => s.Length > 0).Select(s => s.Split('*')).ToList();
            string Element(string name, int index) => segments.Where(s => s[0] == name && s.Length > index).Select(s => s[index]).FirstOrDefault();
            string payerName = segments.Where(s => s[0] == "N1" && s.Length > 2 && s[1] == "PR").Select(s => s[2]).FirstOrDefault() ?? "";
            DataRow plan = Store.Copy(InsurancePlanBroker.Plan).Select().FirstOrDefault(p => payerName.Equals((string)Store.Value(InsurancePlanBroker.Company, p["InsuranceCompanyID"], "InsuranceCompanyName"), StringComparison.OrdinalIgnoreCase));

            var era = new DataSet();
            DataTable payment = era.Tables.Add("Payment");
            foreach (string column in new[] { "PaymentAmount:decimal", "InsurancePayerID:int", "InsurancePayerName", "AdjudicationDate:date", "ClearinghouseResponseID:int", "ERAErrors", "PaymentNumber", "Description" })
                payment.Columns.Add(column.Split(':')[0], column.EndsWith(":decimal") ? typeof(decimal) : column.EndsWith(":int") ? typeof(int) : column.EndsWith(":date") ? typeof(DateTime) : typeof(string));
            string date = segments.Where(s => s[0] == "DTM" && s.Length > 2 && s[1] == "405").Select(s => s[2]).FirstOrDefault();
            payment.Rows.Add(Decimal(Element("BPR", 2)), plan == null ? DBNull.Value : plan["InsuranceCompanyPlanID"], plan == null ? payerName : plan["PlanName"],
                date == null ? DBNull.Value : DateTime.ParseExact(date, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture), clearinghouseResponseID, plan == null ? BillBroker.Segments((string)text) : DBNull.Value, Element("TRN", 2) ?? "", "ERA from " + payerName);

            var encounterIDs = new List<int>();
            DataTable lines = era.Tables.Add("Claims");
            foreach (string column in new[] { "ClaimID:int", "PatientID:int", "EncounterID:int", "DateOfService:date", "ProcedureCode", "OrigAmount:decimal", "Payment:decimal", "Adjustment:decimal", "OtherAdjustment:decimal", "ExternalPayment:decimal", "ExternalAdjustment:decimal", "Balance:decimal", "Receipts:decimal", "ProcedureModifier", "ProcedureCodeDictionary:int", "ClaimStatusCode", "RawEOBXml", "PaymentRawEOBID:int" })
                lines.Columns.Add(column.Split(':')[0], column.EndsWith(":decimal") ? typeof(decimal) : column.EndsWith(":int") ? typeof(int) : column.EndsWith(":date") ? typeof(DateTime) : typeof(string));
            var rawEncounters = new Dictionary<int, List<string[]>>();
            string[] clp = null;
            List<string[]> service = null;
            foreach (string[] segment in segments.Concat(new[] { new[] { "SE" } }))
            {
                if (segment[0] == "CLP" || segment[0] == "SVC" || segment[0] == "SE")
                {
                    AddLine(lines, clp, service);
                    service = segment[0] == "SVC" ? new List<string[]> { segment } : null;
                    if (segment[0] == "CLP")
                    {
                        clp = segment;
                        int encounter;
                        if (int.TryParse(segment[1], out encounter))
                        {
                            encounterIDs.Add(encounter);
                            rawEncounters[encounter] = new List<string[]>();
                        }
                    }
                }
                else if (service != null)
                    service.Add(segment);
                if (clp != null && int.TryParse(clp[1], out int current) && rawEncounters.ContainsKey(current) && segment[0] != "SE")
                    rawEncounters[current].Add(segment);
            }
            DataSet posting = Posting(0, Store.Copy("ENCOUNTER").Select().Where(e => encounterIDs.Contains((int)e["EncounterID"])).Select(e => (int)e["PatientID"]), encounterIDs);
            DataTable patients = posting.Tables["PATIENTS"].Copy(), encounters = posting.Tables["ENCOUNTERS"].Copy();
            patients.TableName = "Patients";
            encounters.TableName = "Encounters";
            encounters.Columns.Add("RawEOBXml", typeof(string));
            foreach (DataRow encounter in encounters.Rows)
                encounter["RawEOBXml"] = RawEOB(rawEncounters[(int)encounter["EncounterID"]]);
            era.Tables.Add(patients);
            era.Tables.Add(encounters);
            foreach (string table in new[] { "CLAIMTRANSACTIONS", "LASTCLAIMTRANSACTIONIDS", "PAYERS", "CLAIM", "CLAIMASSIGNMENTOPTIONS", PaymentClaims, "SERVERDATE" })
            {
                DataTable copy = posting.Tables[table].Copy();
                era.Tables.Add(copy);
            }
            return Query(era);
        }

        private static decimal Decimal(string value)
        {
            decimal amount;
            return decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out amount) ? amount : 0m;
        }

        /// <summary>
        /// An ERA service line (SVC and what follows it up to the next line, with its REF*6R claim
        /// number) as a claim line.
        /// </summary>
        private static void AddLine(DataTable lines, string[] clp, List<string[]> service)
        {
            if (clp == null || service == null)
                return;
            int claimID;
            string reference = service.Where(s => s[0] == "REF" && s.Length > 2 && s[1] == "6R").Select(s => s[2]).FirstOrDefault();
            if (!int.TryParse(reference, out claimID) || Store.Value(ClaimBroker.Claim, claimID, "ClaimID") == null)
                return;
            DataRow claim = ClaimBroker.Claims(Store.Eq("ClaimID", claimID)).Rows[0];
            string[] svc = service[0];
            decimal charge = Decimal(svc.Length > 2 ? svc[2] : null), paid = Decimal(svc.Length > 3 ? svc[3] : null);
            decimal adjusted = service.Where(s => s[0] == "CAS").Sum(s => Enumerable.Range(0, 6).Select(i => 3 + 3 * i).Where(i => i < s.Length).Sum(i => Decimal(s[i])));
            string[] code = (svc.Length > 1 ? svc[1] : "").Split(':');
            lines.Rows.Add(claimID, claim["PatientID"], claim["EncounterID"], claim["DateOfService"], code.Length > 1 ? code[1] : code[0], charge, paid, adjusted, 0m, claim["Receipts"], claim["Adjustments"],
                (decimal)claim["Balance"] - paid - adjusted, claim["Receipts"], code.Length > 2 ? code[2] : "", claim["ProcedureCodeDictionaryID"], clp.Length > 2 ? clp[2] : "", RawEOB(new[] { clp }.Concat(service)), DBNull.Value);
        }

        /// <summary>
        /// Segments as the raw EOB XML: rawEOB/nonreversal/loop/segment[@name] with an element
        /// per element (CLP01, CLP02, ...).
        /// </summary>
        private static string RawEOB(IEnumerable<string[]> segments)
        {
            var document = new XmlDocument();
            XmlElement loop = (XmlElement)document.AppendChild(document.CreateElement("rawEOB")).AppendChild(document.CreateElement("nonreversal")).AppendChild(document.CreateElement("loop"));
            foreach (string[] segment in segments)
            {
                XmlElement element = (XmlElement)loop.AppendChild(document.CreateElement("segment"));
                element.SetAttribute("name", segment[0]);
                for (int i = 1; i < segment.Length; i++)
                    element.AppendChild(document.CreateElement(segment[0] + i.ToString("00"))).InnerText = segment[i];
            }
            return document.OuterXml;
        }

        /// <summary>
        /// The claim as the EOB screen reads it for posting a payment of the plan to it.
        /// </summary>
        public QueryServiceResponse GetClaimDetailForPayment(int claimID, int insurancePlanID)
        {
            Session();
            DataTable claim = ClaimBroker.Claims(Store.Eq("ClaimID", claimID));
            if (claim.Rows.Count == 0)
                return QueryRefused("This claim was deleted.");
            var data = new DataSet();
            string ofClaim = Store.Eq("ClaimID", claimID);
            data.Tables.AddRange(new[] { ClaimBroker.Options(new[] { claimID }), Detail(claim), Reversible(ClaimBroker.History(ofClaim)), Flags(Store.Copy(PaymentClaims, ofClaim)) });
            return Query(Finish(data, new[] { claimID }));
        }

        public QueryServiceResponse GetPaymentRefundAmount(int paymentID)
        {
            Session();
            return Query(Payments(Store.Eq("PaymentID", paymentID)));
        }

        public QueryServiceResponse GetSelectedClaimsForPatient(int patientID, IList selections) => throw Uncalled();

        /// <summary>
        /// The patient's encounters that have claims with a balance, to post the payment to.
        /// </summary>
        public QueryServiceResponse GetEncounterServicesForPatient(int patientID, int paymentID)
        {
            Session();
            int[] encounters = ClaimBroker.Claims(Store.Eq("PatientID", patientID)).Select("Balance <> 0 OR ClaimStatusCode <> 'C'").Select(c => (int)c["EncounterID"]).Distinct().ToArray();
            return Query(Posting(paymentID, new[] { patientID }, encounters));
        }

        public QueryServiceResponse GetEncounterServicesForEncounter(int encounterID, int paymentID)
        {
            Session();
            object patient = Store.Value("ENCOUNTER", encounterID, "PatientID");
            return patient == null ? QueryRefused("The encounter no longer exists.") : Query(Posting(paymentID, new[] { (int)patient }, new[] { encounterID }));
        }

        public QueryServiceResponse GetPaymentClaimsForPatient(int patientID, int paymentID) => throw Uncalled();

        public QueryServiceResponse GetPaymentClaim(int claimID, int paymentID)
        {
            Session();
            return Query(Flags(Store.Copy(PaymentClaims, Store.And(Store.Eq("ClaimID", claimID), Store.Eq("PaymentID", paymentID)))));
        }

        public QueryServiceResponse GetPaymentClaimsForPatientCount(int patientID, int paymentID) => throw Uncalled();
        public QueryServiceResponse GetRelatedClaims(int claimID) => throw Uncalled();

        /// <summary>
        /// A new payment's schema (PAYMENT with its computed amounts) and the empty posting tables.
        /// </summary>
        public CreateServiceResponse CreatePaymentDetail()
        {
            Session();
            DataSet blank = Store.Blank(Payment);
            DataTable payment = blank.Tables[0];
            // A new payment is posted today unless the screen says otherwise.
            payment.Columns["PostingDate"].DefaultValue = DateTime.Today;
            blank.Tables.Remove(payment);
            DataTable computed = Payments("false");
            foreach (DataColumn column in computed.Columns)
                if (!payment.Columns.Contains(column.ColumnName))
                    payment.Columns.Add(column.ColumnName, column.DataType);
            return new CreateServiceResponse(Posting(0, new int[0], new int[0], payment));
        }

        public UpdateServiceResponse UpdatePaymentDetail(DataSet compressedData, string compressionKey, byte[] businessRuleLog) => throw Uncalled();

        /// <summary>
        /// Saves the payment screen's changes: names come back from the compression key; the
        /// payment row is saved (a new one gets its id, which replaces its negative id everywhere);
        /// patients and encounters marked new or deleted join or leave the payment; EOB rows and
        /// transactions marked new, changed or deleted are written (a new transaction is posted to
        /// its claim, moving its status). The business rule log is kept with the payment. Answers
        /// no draft (GeneratedID 0) and PaymentID.
        /// </summary>
        public UpdateServiceResponse UpdatePaymentDetailWithLog(DataSet compressedData, string compressionKey, byte[] businessRuleLog, DataSet extensionData)
        {
            Session();
            DataSet data = Expand(compressedData, compressionKey);
            DataTable payment = data.Tables[Payment];
            int paymentID = payment == null || payment.Rows.Count == 0 ? 0 : Convert.ToInt32(payment.Rows[0]["PaymentID", payment.Rows[0].RowState == DataRowState.Deleted ? DataRowVersion.Original : DataRowVersion.Current]);
            if (payment != null)
            {
                // A new payment (its id still negative) comes back from the screen's compressed
                // changes marked changed, not added: it is added, so it gets its id.
                foreach (DataRow row in payment.Rows)
                    if (row.RowState != DataRowState.Added && row.RowState != DataRowState.Deleted && row["PaymentID"] is int && (int)row["PaymentID"] < 0)
                    {
                        row.AcceptChanges();
                        row.SetAdded();
                    }
                IDictionary<string, int> ids = Store.Save(data, Payment);
                int saved;
                if (ids.TryGetValue("PaymentID", out saved))
                {
                    foreach (DataTable table in data.Tables)
                        if (table.Columns.Contains("PaymentID"))
                            foreach (DataRow row in table.Rows)
                                if (row.RowState != DataRowState.Deleted && row["PaymentID"] is int && (int)row["PaymentID"] == paymentID)
                                {
                                    table.Columns["PaymentID"].ReadOnly = false;
                                    row["PaymentID"] = saved;
                                }
                    paymentID = saved;
                }
            }
            Members(data.Tables["PATIENTS"], "PAYMENTPATIENT", "PatientID", paymentID);
            Members(data.Tables["ENCOUNTERS"], "PAYMENTENCOUNTER", "EncounterID", paymentID);
            if (data.Tables.Contains(PaymentClaims))
            {
                MarkStates(data.Tables[PaymentClaims]);
                Store.Save(data, PaymentClaims);
            }
            DataTable transactions = data.Tables[ClaimBroker.Transactions];
            if (transactions != null)
            {
                foreach (DataRow row in transactions.Select("IsNew = true AND ISNULL(IsDeleted, false) = false"))
                {
                    Post(row, paymentID);
                    transactions.Rows.Remove(row);
                }
                MarkStates(transactions);
                Store.Save(data, ClaimBroker.Transactions);
            }
            if (businessRuleLog != null && businessRuleLog.Length > 0)
                Store.Add("PAYMENTRULELOG", new { PaymentID = paymentID, CreatedDate = DateTime.Now, Log = Convert.ToBase64String(businessRuleLog) });
            return new UpdateServiceResponse(new Dictionary<string, int> { { "DraftModePaymentID", 0 }, { "PaymentID", paymentID } });
        }

        /// <summary>
        /// The DataSet with the names the compression key maps its short names back to.
        /// </summary>
        private static DataSet Expand(DataSet data, string key)
        {
            var names = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(key))
            {
                var document = new XmlDocument { XmlResolver = null };
                document.LoadXml(key);
                foreach (XmlElement item in document.GetElementsByTagName("elementitem"))
                    names[item.GetAttribute("id")] = item.GetAttribute("name");
            }
            string Name(string name) => names.TryGetValue(name, out string full) ? full : name;
            foreach (DataTable table in data.Tables)
            {
                table.TableName = Name(table.TableName);
                foreach (DataColumn column in table.Columns)
                    column.ColumnName = Name(column.ColumnName);
            }
            return data;
        }

        /// <summary>
        /// Turns the screen's IsNew/IsModified/IsDeleted flags into row states for Store.Save.
        /// </summary>
        private static void MarkStates(DataTable rows)
        {
            foreach (DataRow row in rows.Select())
            {
                bool isNew = true.Equals(row["IsNew"]), modified = true.Equals(row["IsModified"]), deleted = true.Equals(row["IsDeleted"]);
                int key = row[Store.Key(rows.TableName)] is int ? (int)row[Store.Key(rows.TableName)] : 0;
                row.AcceptChanges();
                if (deleted && !isNew && key > 0)
                    row.Delete();
                else if (deleted || (!isNew && !modified))
                    rows.Rows.Remove(row);
                else if (isNew || key <= 0)
                    row.SetAdded();
                else
                    row.SetModified();
            }
        }

        /// <summary>
        /// Patients or encounters marked new join the payment, those marked deleted leave it.
        /// </summary>
        private static void Members(DataTable rows, string table, string column, int paymentID)
        {
            if (rows == null)
                return;
            foreach (DataRow row in rows.Select())
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                string filter = Store.And(Store.Eq("PaymentID", paymentID), Store.Eq(column, row[column]));
                bool member = Store.Copy(table, filter).Rows.Count > 0;
                if (true.Equals(row["IsDeleted"]) && member)
                    foreach (DataRow old in Store.Copy(table, filter).Rows)
                        Store.Delete(table, (int)old[0]);
                else if (!true.Equals(row["IsDeleted"]) && !member)
                    Store.Add(table, new Dictionary<string, object> { { "PaymentID", paymentID }, { column, row[column] } });
            }
        }

        /// <summary>
        /// A transaction the payment screen added, posted to its claim.
        /// </summary>
        private static void Post(DataRow row, int paymentID)
        {
            object Field(string name) => row.Table.Columns.Contains(name) && row[name] != DBNull.Value ? row[name] : null;
            int claimID = Convert.ToInt32(row["ClaimID"]);
            if (Store.Value(ClaimBroker.Claim, claimID, "ClaimID") == null)
                return;
            ClaimBroker.Post(claimID, (string)row["ClaimTransactionTypeCode"], Field("PostingDate") as DateTime? ?? DateTime.Today, Field("Amount") == null ? (decimal?)null : Convert.ToDecimal(Field("Amount")),
                Field("Notes") as string, paymentID, Field("AdjustmentCode") as string, Field("AdjustmentReasonCode") as string,
                Field("InsurancePolicyID") == null ? (int?)null : Convert.ToInt32(Field("InsurancePolicyID")), quantity: Field("Quantity") == null ? (int?)null : Convert.ToInt32(Field("Quantity")));
        }

        /// <summary>
        /// Deletes the payment with what it posted (its transactions, EOBs, patients and
        /// encounters); refused while a refund or capitated account draws on it.
        /// </summary>
        public UpdateServiceResponse DeletePayment(int paymentID)
        {
            Session();
            if (Store.Copy(RefundBroker.RefundPayments, Store.Eq("PaymentID", paymentID)).Rows.Count > 0 || Store.Copy(CapitatedAccountBroker.AccountPayments, Store.Eq("PaymentID", paymentID)).Rows.Count > 0)
                return new UpdateServiceResponse(null, "The payment has refunds or capitated accounts; delete those first.");
            foreach (string table in new[] { ClaimBroker.Transactions, PaymentClaims, "PAYMENTPATIENT", "PAYMENTENCOUNTER", "PAYMENTRULELOG", "PAYMENTAUTHORIZATION" })
                foreach (DataRow row in Store.Copy(table, Store.Eq("PaymentID", paymentID)).Rows)
                    Store.Delete(table, (int)row[0]);
            return Deleted(Payment, paymentID);
        }

        /// <summary>
        /// The payment taken at the appointment (PaymentID 0 when none), with the encounter it was
        /// applied to (SourceEncounterID).
        /// </summary>
        public QueryServiceResponse GetPaymentDetailForAppointment(int appointmentID, DateTime appointmentStartDate, int encounterID)
        {
            Session();
            DataTable payment = Payments(Store.Eq("AppointmentID", appointmentID));
            if (payment.Rows.Count == 0)
            {
                Tables.SetNotNullableDefaults(payment);
                DataRow none = payment.NewRow();
                none["PaymentID"] = 0;
                payment.Rows.Add(none);
            }
            return Query(payment);
        }

        /// <summary>
        /// Card and e-check processing is an outside service: the stand-in records the attempt
        /// (no card or account numbers) and answers it declined.
        /// </summary>
        public GenericResponse<PaymentAuthorization> AuthorizePayment(int customerID, int practiceID, int paymentID, int patientID, decimal amount, bool isCreditCard, string cardholderName = "", string creditCardNumber = "", string expirationMonth = "", string expirationYear = "", string securityCode = "", string comment = "", string streetAddress = "", string zip = "", string track1 = "", string track2 = "", string accountNumber = "", string routingNumber = "", string accountType = "", string accountFirstName = "", string accountLastName = "", string checkNumber = "")
        {
            Session();
            int id = Store.Add("PAYMENTAUTHORIZATION", new { PaymentID = paymentID, PracticeID = practiceID, PatientID = patientID, Amount = amount, IsCheck = !isCreditCard, Success = false, AuthorizationNumber = "", Voided = false, Comment = comment ?? "", CreatedDate = DateTime.Now });
            return Authorization(id);
        }

        private static GenericResponse<PaymentAuthorization> Authorization(int id)
        {
            DataTable found = Store.Copy("PAYMENTAUTHORIZATION", Store.Eq("PaymentAuthorizationID", id));
            if (found.Rows.Count == 0)
                return new GenericResponse<PaymentAuthorization>(null, "The payment authorization no longer exists.");
            DataRow row = found.Rows[0];
            return new PaymentAuthorization { PaymentAuthorizationID = id, AuthorizationNumber = (string)row["AuthorizationNumber"], Amount = (decimal)row["Amount"], Success = (bool)row["Success"], IsCheck = (bool)row["IsCheck"] };
        }

        public GenericResponse<PaymentAuthorization> GetPaymentAuthorization(int paymentAuthorizationID)
        {
            Session();
            return Authorization(paymentAuthorizationID);
        }

        public GenericResponse<PaymentAuthorization> VoidPayment(int customerID, int practiceID, PaymentAuthorization authorization, bool cardPresent)
        {
            Session();
            Store.Update("PAYMENTAUTHORIZATION", Store.Eq("PaymentAuthorizationID", authorization.PaymentAuthorizationID), new { Voided = true, Success = false });
            return Authorization(authorization.PaymentAuthorizationID);
        }

        /// <summary>
        /// How the ERA's payer is routed (the response's IsPayerRoutedToTrizetto and
        /// IsERARestrictedToPostPayment).
        /// </summary>
        public QueryServiceResponse GetTrizettoERARestrictionOptionsForGivenERA(int clearinghouseResponseID)
        {
            Session();
            DataTable response = Store.Copy(BillBroker.Response, Store.Eq("ClearinghouseResponseID", clearinghouseResponseID));
            return response.Rows.Count == 0 ? QueryRefused("The clearinghouse report no longer exists.") : Query(response.DefaultView.ToTable("ERAOPTIONS", false, "IsPayerRoutedToTrizetto", "IsERARestrictedToPostPayment"));
        }
    }
}
