// Stands in for the broker server's ClaimBroker (serves IClaimBroker from the in-memory Store).
using ClaimRejectionCodeSupport.Models;
using Norvavo.Superbill.BrokerServer.Definition.DTO;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// A claim is one procedure line of an encounter (CLAIM.EncounterProcedureID), billed to the
    /// insurance policy it is assigned to (none: the patient); its history is CLAIMTRANSACTIONS,
    /// and its charges, receipts, adjustments and balance are computed from the line and that
    /// history.
    /// </summary>
    public class ClaimBroker : BrokerBase, IClaimBroker
    {
        internal const string Claim = "CLAIM", Transactions = "CLAIMTRANSACTIONS";

        /// <summary>
        /// The display names of the transaction type codes.
        /// </summary>
        internal static readonly Dictionary<string, string> TypeNames = new Dictionary<string, string>
        {
            { "PAY", "Payment" }, { "ADJ", "Adjustment" }, { "PRC", "Transfer" }, { "ASN", "Transfer" }, { "RAS", "Re-Billed" },
            { "ACR", "Auto-Crossover" }, { "MEM", "Note" }, { "END", "Settled" }, { "XXX", "Void" }, { "REO", "Reopen" },
            { "FUP", "Follow-Up" }, { "BLL", "Billed" }, { "CST", "Created" }, { "EDI", "Claim Processed" },
            { "RJT", "Clearinghouse Rejection" }, { "CLS", "Settled" }, { "RES", "Response" }, { "DEN", "Denial" },
            { "UCL", "Uncollectible" }, { "CLL", "Collectible" }, { "RFD", "Refund" },
        };

        /// <summary>
        /// The columns each ClaimSearchQueryParameter searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "EncounterID", new[] { "EncounterID" } },
            { "ClaimID", new[] { "ClaimID" } },
            { "DateOfService", new[] { "DateOfService" } },
            { "ProcedureCode", new[] { "ProcedureCode" } },
            { "PatientName", new[] { "PatientName" } },
            { "PatientID", new[] { "PatientID" } },
            { "AssignedToDisplayName", new[] { "AssignedToDisplayName" } },
            { "ClearinghouseTrackingNumber", new[] { "ClearinghouseTrackingNumber" } },
            { "PayerTrackingNumber", new[] { "PayerTrackingNumber" } },
            { "IssueType", new[] { "IssueType" } },
            { "PayerType", new[] { "PayerType" } },
        };

        /// <summary>
        /// The claims that match the filter, with what browsers, reports and statements read of
        /// them: the line (EncounterID, procedure, units, charge), the encounter (case, provider,
        /// location, service date), the patient's name, the payer billed (AssignedToDisplayName,
        /// PayerType, the plan and company), and the amounts (Charges, Receipts with the patient's
        /// and insurance's parts, Adjustments, Balance) and ClaimCount (claims of the encounter).
        /// </summary>
        internal static DataTable Claims(string filter, string name = "CLAIMS")
        {
            DataTable claims = Store.Copy(Claim, filter, "ClaimID", name);
            Store.Join(claims, "ENCOUNTERPROCEDURES", "EncounterProcedureID", "EncounterID", "ProcedureCodeDictionaryID", "ProcedureDateOfService", "ServiceUnitCount", "ServiceChargeAmount");
            Store.Join(claims, "ENCOUNTER", "EncounterID", "PatientCaseID", "DoctorID", "ServiceLocationID", "DateOfService");
            Store.Join(claims, "PROCEDURECODEDICTIONARY", "ProcedureCodeDictionaryID", "ProcedureCode", "ProcedureName");
            Store.Join(claims, "PATIENT", "PatientID", "PatientFirstName=FirstName", "PatientMiddleName=MiddleName", "PatientLastName=LastName");
            Store.Join(claims, "INSURANCEPOLICIES", "AssignedInsurancePolicyID", "InsuranceCompanyPlanID", "Precedence");
            Store.Join(claims, InsurancePlanBroker.Plan, "InsuranceCompanyPlanID", "PlanName", "InsuranceCompanyID");
            Store.Join(claims, InsurancePlanBroker.Company, "InsuranceCompanyID", "InsuranceCompanyName", "ClearinghousePayerID", "EClaimsAccepts");
            foreach (string column in new[] { "Charges", "Receipts", "PatientPayments", "InsurancePayments", "Adjustments", "Balance" })
                claims.Columns.Add(column, typeof(decimal));
            claims.Columns.Add("ClaimCount", typeof(int));
            claims.Columns.Add("IssueType", typeof(string));
            claims.Columns.Add("EligibilityIssueTypeID", typeof(int));
            claims.Columns.Add("PatientName", typeof(string), "ISNULL(PatientLastName, '') + ', ' + ISNULL(PatientFirstName, '')");
            claims.Columns.Add("AssignedToDisplayName", typeof(string), "IIF(AssignedInsurancePolicyID IS NULL, 'Patient', ISNULL(PlanName, ''))");
            claims.Columns.Add("PayerType", typeof(string), "IIF(AssignedInsurancePolicyID IS NULL, 'Patient', IIF(ISNULL(Precedence, 1) = 1, 'Primary', IIF(Precedence = 2, 'Secondary', 'Tertiary')))");
            lock (Store.Sync)
            {
                ILookup<int, DataRow> history = Store.Table(Transactions).Select().ToLookup(t => (int)t["ClaimID"]);
                ILookup<object, DataRow> encounters = Store.Table(Claim).Select().ToLookup(c => Store.Value("ENCOUNTERPROCEDURES", c["EncounterProcedureID"], "EncounterID"));
                foreach (DataRow claim in claims.Rows)
                {
                    decimal charges = Amount(claim["ServiceUnitCount"]) * Amount(claim["ServiceChargeAmount"]);
                    DataRow[] paid = history[(int)claim["ClaimID"]].Where(t => (string)t["ClaimTransactionTypeCode"] == "PAY").ToArray();
                    decimal patient = paid.Where(t => "P".Equals(Store.Value(PaymentBroker.Payment, t["PaymentID"], "PayerTypeCode"))).Sum(t => Amount(t["Amount"]));
                    decimal receipts = paid.Sum(t => Amount(t["Amount"]));
                    decimal adjustments = history[(int)claim["ClaimID"]].Where(t => (string)t["ClaimTransactionTypeCode"] == "ADJ").Sum(t => Amount(t["Amount"]));
                    claim["Charges"] = charges;
                    claim["Receipts"] = receipts;
                    claim["PatientPayments"] = patient;
                    claim["InsurancePayments"] = receipts - patient;
                    claim["Adjustments"] = adjustments;
                    claim["Balance"] = charges - receipts - adjustments;
                    claim["ClaimCount"] = encounters[claim["EncounterID"]].Count();
                }
            }
            claims.AcceptChanges();
            return claims;
        }

        internal static decimal Amount(object value) => value == null || value == DBNull.Value ? 0m : Convert.ToDecimal(value);

        /// <summary>
        /// The transactions that match the filter, as the claim and payment screens list them.
        /// </summary>
        internal static DataTable History(string filter)
        {
            DataTable history = Store.Growable(Store.Copy(Transactions, filter, "PostingDate, ClaimTransactionID"));
            history.Columns.Add("RID", typeof(int), "ClaimTransactionID");
            history.Columns.Add("TransactionTypeDisplayName", typeof(string));
            history.Columns.Add("TransactionDescription", typeof(string));
            foreach (string flag in new[] { "IsNew", "IsModified", "IsDeleted", "IsReversed" })
                history.Columns.Add(flag, typeof(bool)).DefaultValue = false;
            history.Columns.Add("IsPosted", typeof(bool)).DefaultValue = true;
            history.Columns.Add("IsDeletable", typeof(bool), "ClaimTransactionTypeCode <> 'CST'");
            // What the transaction descriptions name: the claim's encounter and case, the payer
            // (its kind, precedence, plan and company), the kind of batch billed in and the ERA
            // a payment came from.
            Store.Join(history, Claim, "ClaimID", "EncounterProcedureID");
            Store.Join(history, "ENCOUNTERPROCEDURES", "EncounterProcedureID", "EncounterID");
            Store.Join(history, "ENCOUNTER", "EncounterID", "PatientCaseID");
            Store.Join(history, "INSURANCEPOLICIES", "InsurancePolicyID", "InsuranceCompanyPlanID", "Precedence");
            Store.Join(history, InsurancePlanBroker.Plan, "InsuranceCompanyPlanID", "PlanName", "InsuranceCompanyID");
            Store.Join(history, InsurancePlanBroker.Company, "InsuranceCompanyID", "InsuranceCompanyName");
            Store.Join(history, BillBroker.Bill, "BillID", "BillBatchID");
            Store.Join(history, BillBroker.Batch, "BillBatchID", "BatchType=BillBatchTypeCode");
            Store.Join(history, PaymentBroker.Payment, "PaymentID", "PayerTypeCode", "ClearinghouseResponseID");
            history.Columns.Add("InsPolicyID", typeof(int), "InsurancePolicyID");
            history.Columns.Add("Type", typeof(string), "IIF(PayerTypeCode IS NOT NULL AND ClaimTransactionTypeCode <> 'ASN', PayerTypeCode, IIF(InsurancePolicyID IS NULL, 'P', 'I'))");
            foreach (DataRow row in history.Rows)
            {
                string name;
                TypeNames.TryGetValue((string)row["ClaimTransactionTypeCode"], out name);
                row["TransactionTypeDisplayName"] = name ?? row["ClaimTransactionTypeCode"];
                row["TransactionDescription"] = (name ?? "") + (row["Amount"] == DBNull.Value ? "" : " " + ((decimal)row["Amount"]).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)) + (row["Notes"] == DBNull.Value || (string)row["Notes"] == "" ? "" : ": " + row["Notes"]);
                row["IsNew"] = row["IsModified"] = row["IsDeleted"] = row["IsReversed"] = false;
                row["IsPosted"] = true;
            }
            history.AcceptChanges();
            return history;
        }

        /// <summary>
        /// Adds PatResp to the claim's history (History's rows, in posting order): the patient's
        /// share after each transaction, as the client's ClaimTransactionInfo reads a history. Until
        /// a transfer (ASN) assigns the claim, or while the last one assigns it to the patient, the
        /// patient owes all of the balance; assigned to insurance, the partial transfers (PRC: the
        /// copay) less the patient's payments. Answers the share after the last.
        /// </summary>
        internal static decimal PatientShare(DataTable history, decimal charges)
        {
            history.Columns.Add("PatResp", typeof(decimal));
            decimal balance = charges, copay = 0m, paid = 0m, patient = 0m;
            object payer = "P";
            foreach (DataRow t in history.Rows)
            {
                string code = (string)t["ClaimTransactionTypeCode"];
                decimal amount = Amount(t["Amount"]);
                if (code == "PAY" || code == "ADJ")
                    balance -= amount;
                if (code == "ASN")
                    payer = t["Type"];
                else if (code == "PRC")
                    copay += amount;
                else if (code == "PAY" && "P".Equals(t["Type"]))
                    paid += amount;
                t["PatResp"] = patient = "P".Equals(payer) ? balance : "I".Equals(payer) ? copay - paid : 0m;
            }
            history.AcceptChanges();
            return patient;
        }

        /// <summary>
        /// Adds a transaction to the claim and moves the claim's status as the transaction says
        /// (billed, assigned, settled, reopened, voided, denied, rejected, (un)collectible).
        /// </summary>
        internal static int Post(int claimID, string code, DateTime postingDate, decimal? amount = null, string notes = null, int? paymentID = null, string adjustmentCode = null, string reasonCode = null, int? policyID = null, int? billID = null, int? quantity = null)
        {
            lock (Store.Sync)
            {
                DataRow claim = Store.Table(Claim).Rows.Find(claimID);
                int id = Store.Add(Transactions, new Dictionary<string, object>
                {
                    { "ClaimID", claimID }, { "PracticeID", claim["PracticeID"] }, { "PatientID", claim["PatientID"] }, { "ClaimTransactionTypeCode", code },
                    { "PostingDate", postingDate }, { "Amount", amount }, { "Quantity", quantity }, { "AdjustmentCode", adjustmentCode }, { "AdjustmentReasonCode", reasonCode },
                    { "PaymentID", paymentID > 0 ? paymentID : null }, { "InsurancePolicyID", policyID == 0 || code == "ASN" && policyID == null ? null : policyID ?? (claim["AssignedInsurancePolicyID"] == DBNull.Value ? null : claim["AssignedInsurancePolicyID"]) },
                    { "BillID", billID }, { "Notes", notes ?? "" }, { "CreatedDate", DateTime.Now },
                });
                bool insurance = claim["AssignedInsurancePolicyID"] != DBNull.Value;
                switch (code)
                {
                    case "CST": case "RAS": case "REO": case "ACR":
                        Status(claim, "R", insurance ? "Ready to Send" : "Pending Patient"); break;
                    case "ASN":
                        claim["AssignedInsurancePolicyID"] = policyID > 0 ? (object)policyID.Value : DBNull.Value;
                        Status(claim, "R", policyID > 0 ? "Ready to Send" : "Pending Patient"); break;
                    case "BLL":
                        claim["FirstBillDate"] = claim["FirstBillDate"] == DBNull.Value ? postingDate : claim["FirstBillDate"];
                        claim["LastBillDate"] = postingDate;
                        Status(claim, "P", insurance ? "Pending Insurance" : "Pending Patient"); break;
                    case "END": case "CLS": Status(claim, "C", "Completed"); break;
                    case "XXX": Status(claim, "C", "Voided"); break;
                    case "DEN": Status(claim, "P", "Denied"); break;
                    case "RJT": Status(claim, "R", "Rejected"); break;
                    case "UCL": claim["Uncollectible"] = true; break;
                    case "CLL": claim["Uncollectible"] = false; break;
                }
                claim.Table.AcceptChanges();
                return id;
            }
        }

        private static void Status(DataRow claim, string code, string status)
        {
            claim["ClaimStatusCode"] = code;
            claim["Status"] = status;
        }

        /// <summary>
        /// Gives each procedure line of the encounter that has no claim yet its claim, billed to
        /// the primary policy of the encounter's case (none: the patient), with its "Created"
        /// transaction; billed to the policy, the transfer that assigns it there and the line's
        /// patient responsibility (the copay) transferred to the patient; answers the new claims' ids.
        /// </summary>
        internal static List<int> CreateClaims(int encounterID)
        {
            var created = new List<int>();
            lock (Store.Sync)
            {
                DataRow encounter = Store.Table("ENCOUNTER").Rows.Find(encounterID);
                DataRow policy = Store.Table("INSURANCEPOLICIES").Select(Store.And(Store.Eq("PatientCaseID", encounter["PatientCaseID"]), "Active = true"), "Precedence").FirstOrDefault();
                foreach (DataRow line in Store.Table("ENCOUNTERPROCEDURES").Select(Store.Eq("EncounterID", encounterID)))
                {
                    if (Store.Table(Claim).Select(Store.Eq("EncounterProcedureID", line["EncounterProcedureID"])).Length > 0)
                        continue;
                    int id = Store.Add(Claim, new { PracticeID = encounter["PracticeID"], EncounterProcedureID = line["EncounterProcedureID"], PatientID = encounter["PatientID"], AssignedInsurancePolicyID = policy == null ? DBNull.Value : policy["InsurancePolicyID"], CreatedDate = DateTime.Now });
                    Post(id, "CST", DateTime.Today, Amount(line["ServiceUnitCount"]) * Amount(line["ServiceChargeAmount"]));
                    if (policy != null)
                        Post(id, "ASN", DateTime.Today, policyID: (int)policy["InsurancePolicyID"]);
                    if (policy != null && Amount(line["PatientResp"]) > 0)
                        Post(id, "PRC", DateTime.Today, Amount(line["PatientResp"]));
                    created.Add(id);
                }
            }
            return created;
        }

        /// <summary>
        /// Unapproving an encounter removes the claims its charges made, with their transactions,
        /// the payments applied to them and their places in bills.
        /// </summary>
        internal static void RemoveClaims(int encounterID)
        {
            lock (Store.Sync)
            {
                object[] lines = Store.Table("ENCOUNTERPROCEDURES").Select(Store.Eq("EncounterID", encounterID)).Select(l => l["EncounterProcedureID"]).ToArray();
                object[] claims = Store.Table(Claim).Select(Records.In("EncounterProcedureID", lines)).Select(c => c["ClaimID"]).ToArray();
                foreach (string table in new[] { "CLAIMTRANSACTIONS", "PAYMENTCLAIMS", "BILLCLAIM", Claim })
                {
                    foreach (DataRow row in Store.Table(table).Select(Records.In("ClaimID", claims)))
                        row.Delete();
                    Store.Table(table).AcceptChanges();
                }
            }
        }

        /// <summary>
        /// A claim status bucket's filter (the ClaimStatus names the claim status menu passes;
        /// "All" or any other keeps every claim).
        /// </summary>
        private static string Bucket(string claimStatusQueryFilter)
        {
            const string insurance = "ClaimStatusCode = 'R' AND AssignedInsurancePolicyID IS NOT NULL";
            switch (claimStatusQueryFilter)
            {
                case "ReadyForInsurance": return insurance;
                case "ReadyForInsuranceElectronicOnly": return insurance + " AND ClearinghousePayerID IS NOT NULL AND EClaimsAccepts = true AND NonElectronicOverrideFlag = false";
                case "ReadyForPatient": return "AssignedInsurancePolicyID IS NULL AND ClaimStatusCode <> 'C'";
                case "Pending": return "ClaimStatusCode = 'P'";
                case "Completed": return "ClaimStatusCode = 'C'";
                default: return null;
            }
        }

        public QueryServiceResponse GetClaimSummary(int practiceID, string claimStatusQueryFilter, SearchCriteria sc, string sortColumn, string sortOrder)
        {
            Session();
            DataTable claims = Claims(Store.Eq("PracticeID", practiceID));
            string sort = !string.IsNullOrEmpty(sortColumn) && claims.Columns.Contains(sortColumn) ? sortColumn + (sortOrder != null && sortOrder.StartsWith("D", StringComparison.OrdinalIgnoreCase) ? " DESC" : "") : "ClaimID DESC";
            return Store.Search(claims, sc, Bucket(claimStatusQueryFilter), sort, Domains);
        }

        /// <summary>
        /// Rebills the practice's pending claims last billed more than maxAgedDays ago; answers
        /// how many.
        /// </summary>
        public UpdateServiceResponse RebillAgedClaimsForPractice(int practiceId, int maxAgedDays)
        {
            Session();
            DataRow[] aged = Store.Copy(Claim, Store.And(Store.Eq("PracticeID", practiceId), "ClaimStatusCode = 'P'", "LastBillDate < " + "#" + DateTime.Today.AddDays(-maxAgedDays).ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) + "#")).Select();
            foreach (DataRow claim in aged)
                Post((int)claim["ClaimID"], "RAS", DateTime.Today, notes: "Rebilled by age");
            return new UpdateServiceResponse(aged.Length);
        }

        public QueryServiceResponse GetClaimDetail(int claimID) => GetClaimDetail(claimID, 0);

        /// <summary>
        /// CLAIM, its CLAIMTRANSACTIONS (with the patient's share after each), its ENCOUNTER and
        /// procedure line (ENCOUNTERPROCEDURE) with the names and amounts the claim screen shows,
        /// and the CLEARINGHOUSES its tracking numbers may come from.
        /// </summary>
        public QueryServiceResponse GetClaimDetail(int claimID, int practiceID)
        {
            Session();
            DataTable claim = Claims(Store.Eq("ClaimID", claimID), Claim);
            if (claim.Rows.Count == 0)
                return QueryRefused("This claim was deleted.");
            DataRow row = claim.Rows[0];
            DataTable history = History(Store.Eq("ClaimID", claimID));
            PatientShare(history, (decimal)row["Charges"]);

            DataTable encounter = Store.Copy("ENCOUNTER", Store.Eq("EncounterID", row["EncounterID"]));
            Store.Join(encounter, "PATIENT", "PatientID", "PatientFirstName=FirstName", "PatientLastName=LastName", "PatientDOB=DOB");
            Store.Join(encounter, "CASEDETAILS", "PatientCaseID", "PatientCaseName=Name");
            Put(encounter, "PatientDisplayName", typeof(string), e => e["PatientLastName"] + ", " + e["PatientFirstName"]);

            DataTable line = Store.Copy("ENCOUNTERPROCEDURES", Store.Eq("EncounterProcedureID", row["EncounterProcedureID"]), null, "ENCOUNTERPROCEDURE");
            Put(line, "ProcedureCode", typeof(string), l => row["ProcedureCode"]);
            for (int i = 1; i <= 8; i++)
            {
                string diagnosis = "EncounterDiagnosisID" + i;
                Put(line, "DiagnosisCode" + i, typeof(string), l => l.Table.Columns.Contains(diagnosis) && l[diagnosis] != DBNull.Value ? Store.Value("ENCOUNTERDIAGNOSES", l[diagnosis], "DiagnosisCode") : null);
            }
            Put(line, "DiagnosisMapSource", typeof(bool), l => false);
            foreach (string column in new[] { "Adjustments", "Receipts", "InsurancePayments", "PatientPayments" })
                Put(line, column, typeof(decimal), l => row[column]);

            DataTable clearinghouses = Store.Copy("CLEARINGHOUSES", null, "ClearinghouseName");
            foreach (string column in new[] { "Charges", "Receipts", "PatientPayments", "InsurancePayments", "Adjustments", "Balance", "ClaimCount", "IssueType", "EligibilityIssueTypeID", "PatientName", "AssignedToDisplayName", "PayerType" })
                claim.Columns.Remove(column);
            return Query(claim, history, encounter, line, clearinghouses);
        }

        /// <summary>
        /// Sets a column of every row (added when the rows lack it): the claim screen's names and
        /// amounts beside the encounter's and line's stored columns.
        /// </summary>
        private static void Put(DataTable rows, string column, Type type, Func<DataRow, object> value)
        {
            if (!rows.Columns.Contains(column))
                rows.Columns.Add(column, type);
            rows.Columns[column].ReadOnly = false;
            foreach (DataRow row in rows.Rows)
                row[column] = value(row) ?? DBNull.Value;
            rows.AcceptChanges();
        }

        /// <summary>
        /// Saves the claim, its encounter and its procedure line as edited on the claim screen.
        /// </summary>
        public UpdateServiceResponse UpdateClaimDetail(DataSet data, bool reassignClaim)
        {
            Session();
            if (data.Tables.Contains("ENCOUNTERPROCEDURE"))
                data.Tables["ENCOUNTERPROCEDURE"].TableName = "ENCOUNTERPROCEDURES";
            return Saved(data, Claim, "ENCOUNTER", "ENCOUNTERPROCEDURES");
        }

        /// <summary>
        /// Posts the transactions to each claim (a rebill, collectible or uncollectible one for a
        /// whole encounter to each of its claims); answers RebillResults, UncollectibleResults and
        /// CollectibleResults (ClaimID and 1 where the claim took it, 0 where it could not).
        /// </summary>
        public QueryServiceResponse ProcessClaimTransactions(List<int> claimIDs, ClaimTransaction[] ct)
        {
            Session();
            DataTable rebill = Results("RebillResults", "Rebillable"), uncollectible = Results("UncollectibleResults", "UncollectibleStatus"), collectible = Results("CollectibleResults", "CollectibleStatus");
            foreach (ClaimTransaction transaction in ct)
            {
                List<int> encounters = (transaction as ClaimRebillTransaction)?.RebillEncounter == true ? ((ClaimRebillTransaction)transaction).EncounterIDs
                    : (transaction as ClaimCollectibleTransaction)?.CollectibleEncounter == true ? ((ClaimCollectibleTransaction)transaction).EncounterIDs
                    : (transaction as ClaimUncollectibleTransaction)?.UncollectibleEncounter == true ? ((ClaimUncollectibleTransaction)transaction).EncounterIDs : null;
                IEnumerable<int> ids = encounters == null ? claimIDs
                    : claimIDs.Union(Claims(null).Select().Where(c => encounters.Contains(Convert.ToInt32(c["EncounterID"]))).Select(c => (int)c["ClaimID"]));
                foreach (int claimID in ids.Distinct().ToArray())
                {
                    if (Store.Value(Claim, claimID, "ClaimID") == null)
                        continue;
                    bool closed = "C".Equals(Store.Value(Claim, claimID, "ClaimStatusCode"));
                    DateTime date = transaction.PostingDate == DateTime.MinValue ? DateTime.Today : transaction.PostingDate;
                    switch (transaction)
                    {
                        case ClaimPaymentTransaction pay: Post(claimID, "PAY", date, pay.PaymentAmount, pay.Notes, pay.PaymentReferenceID, quantity: pay.PaidUnits); break;
                        case ClaimAdjustmentTransaction adj: Post(claimID, "ADJ", date, adj.AdjustmentAmount, adj.Notes, adj.PaymentReferenceID, adj.AdjustmentCode, adj.AdjustmentReasonCode, quantity: adj.AdjustedUnits); break;
                        case ClaimPRCopayTransferTransaction prc: Post(claimID, "PRC", date, prc.Amount, prc.Notes, prc.PaymentReferenceID); break;
                        case ClaimAssignmentTransaction asn: Post(claimID, "ASN", date, notes: asn.Notes, policyID: asn.AssignedInsurancePolicyID); break;
                        case ClaimAutoBillTransaction bill: Post(claimID, "ASN", date, notes: bill.Notes, policyID: bill.AssignedInsurancePolicyID); break;
                        case ClaimSettleTransaction end: Post(claimID, "END", date, notes: end.Notes, reasonCode: end.SettlementReasonCode); break;
                        case ClaimRebillTransaction _:
                            if (!closed)
                                Post(claimID, "RAS", date, notes: transaction.Notes);
                            rebill.Rows.Add(claimID, closed ? 0 : 1);
                            break;
                        case ClaimCollectibleTransaction cll:
                            Post(claimID, "CLL", date, notes: cll.Notes, adjustmentCode: cll.CollectibleReasonCode);
                            collectible.Rows.Add(claimID, 1);
                            break;
                        case ClaimUncollectibleTransaction ucl:
                            if (!closed)
                                Post(claimID, "UCL", date, notes: ucl.Notes, adjustmentCode: ucl.UncollectibleReasonCode);
                            uncollectible.Rows.Add(claimID, closed ? 0 : 1);
                            break;
                        case ClaimFollowUpTransaction fup:
                            Store.Update(Transactions, Store.Eq("ClaimTransactionID", Post(claimID, "FUP", date, notes: fup.Notes)), new { FollowUpDate = fup.FollowUpDate });
                            Store.Update(Claim, Store.Eq("ClaimID", claimID), new { FollowUpDate = fup.FollowUpDate });
                            break;
                        case ClaimMemoTransaction _: Post(claimID, "MEM", date, notes: transaction.Notes); break;
                        case ClaimReopenTransaction _: Post(claimID, "REO", date, notes: transaction.Notes); break;
                        case ClaimVoidTransaction _: Post(claimID, "XXX", date, notes: transaction.Notes); break;
                    }
                }
            }
            return Query(rebill, uncollectible, collectible);
        }

        private static DataTable Results(string name, string flag)
        {
            var results = new DataTable(name);
            results.Columns.Add("ClaimID", typeof(int));
            results.Columns.Add(flag, typeof(int));
            return results;
        }

        /// <summary>
        /// Deletes a transaction; a claim's "Created" one stays.
        /// </summary>
        public UpdateServiceResponse DeleteTransaction(int transactionID)
        {
            Session();
            if ("CST".Equals(Store.Value(Transactions, transactionID, "ClaimTransactionTypeCode")))
                return new UpdateServiceResponse(null, "A claim's Created transaction cannot be deleted.");
            return Deleted(Transactions, transactionID);
        }

        public QueryServiceResponse GetPatientStatementDetail(int billID)
        {
            Session();
            DataTable statement = Store.Copy(BillBroker.Bill, Store.Eq("BillID", billID), null, "PATIENTSTATEMENT");
            return statement.Rows.Count == 0 ? QueryRefused("The statement no longer exists.") : Query(Store.Join(statement, "PATIENT", "PatientID", "Prefix", "FirstName", "MiddleName", "LastName", "Suffix"));
        }

        /// <summary>
        /// The practice's claims ready to send to insurance on paper (a payer with no electronic
        /// connection, or the claim kept off electronic billing), in "cnt".
        /// </summary>
        public QueryServiceResponse GetClaimPrintCount(int practiceID)
        {
            Session();
            return Count(Ready(practiceID, false).Length);
        }

        public QueryServiceResponse GetSubmitEclaimsCount(int practiceID)
        {
            Session();
            return Count(Ready(practiceID, true).Length);
        }

        /// <summary>
        /// The practice's claims ready to send to insurance, electronically or on paper.
        /// </summary>
        internal static DataRow[] Ready(int practiceID, bool electronic)
        {
            string paper = "ClearinghousePayerID IS NULL OR EClaimsAccepts = false OR NonElectronicOverrideFlag = true";
            return Claims(Store.And(Store.Eq("PracticeID", practiceID), "ClaimStatusCode = 'R'", "AssignedInsurancePolicyID IS NOT NULL"))
                .Select(electronic ? "NOT (" + paper + ")" : paper);
        }

        private static QueryServiceResponse Count(int count)
        {
            var table = new DataTable("COUNT");
            table.Columns.Add("cnt", typeof(int));
            table.Rows.Add(count);
            return Query(table);
        }

        /// <summary>
        /// For each claim, the payers it may be transferred to: the policies of its encounter's
        /// case (AssignmentCode the policy's id) and the patient (code "0").
        /// </summary>
        public QueryServiceResponse GetClaimsAssignmentOptions(List<int> claimIDs)
        {
            Session();
            return Query(Options(claimIDs));
        }

        internal static DataTable Options(IEnumerable<int> claimIDs)
        {
            var options = new DataTable("CLAIMASSIGNMENTOPTIONS");
            foreach (string column in new[] { "ClaimID:int", "AssignmentCode", "AssignmentName", "TransferOptionName", "TransferOption:bool", "InsurancePolicyID:int", "InsuranceCompanyPlanID:int", "DisplayPrecedence:int", "PlanName", "InsuranceCompanyName" })
                options.Columns.Add(column.Split(':')[0], column.EndsWith(":int") ? typeof(int) : column.EndsWith(":bool") ? typeof(bool) : typeof(string));
            foreach (DataRow claim in Claims("ClaimID IN (" + string.Join(",", claimIDs.DefaultIfEmpty(0)) + ")").Rows)
            {
                DataTable policies = Store.Copy("INSURANCEPOLICIES", Store.And(Store.Eq("PatientCaseID", claim["PatientCaseID"]), "Active = true"), "Precedence");
                Store.Join(policies, InsurancePlanBroker.Plan, "InsuranceCompanyPlanID", "PlanName", "InsuranceCompanyID");
                Store.Join(policies, InsurancePlanBroker.Company, "InsuranceCompanyID", "InsuranceCompanyName");
                foreach (DataRow policy in policies.Rows)
                {
                    string name = policy["PlanName"] + " (" + Ordinal(policy["Precedence"]) + ")";
                    options.Rows.Add(claim["ClaimID"], policy["InsurancePolicyID"].ToString(), name, name, !policy["InsurancePolicyID"].Equals(claim["AssignedInsurancePolicyID"]), policy["InsurancePolicyID"], policy["InsuranceCompanyPlanID"], policy["Precedence"], policy["PlanName"], policy["InsuranceCompanyName"]);
                }
                options.Rows.Add(claim["ClaimID"], "0", "Patient", "Patient", claim["AssignedInsurancePolicyID"] != DBNull.Value, DBNull.Value, DBNull.Value, 0, "", "");
            }
            // Where a payment or an adjustment may leave the claim: with any of its payers.
            options.Columns.Add("PaymentOption", typeof(bool)).DefaultValue = true;
            options.Columns.Add("AdjustmentOption", typeof(bool)).DefaultValue = true;
            foreach (DataRow option in options.Rows)
                option["PaymentOption"] = option["AdjustmentOption"] = true;
            return options;
        }

        private static string Ordinal(object precedence)
        {
            int value = precedence == DBNull.Value ? 1 : Convert.ToInt32(precedence);
            return value == 1 ? "Primary" : value == 2 ? "Secondary" : value == 3 ? "Tertiary" : "Precedence " + value;
        }

        public GenericResponse<List<ClaimProcedure>> GetClaimsProceduresForEncounter(int encounterId)
        {
            Session();
            return Claims(null).Select(Store.Eq("EncounterID", encounterId)).Select(c => new ClaimProcedure { ClaimId = (int)c["ClaimID"], ProcedureCode = Convert.ToString(c["ProcedureCode"]) }).ToList();
        }

        /// <summary>
        /// The claims served in the date range (either end open) billed to the insurance company
        /// (any for -1, as the 837 export asks for all, or null), of the practice (any for null),
        /// with their latest bill; a claim not billed yet has no 837 to export and is left out.
        /// One entry per bill (its first claim): the export takes each entry as a bill's 837.
        /// </summary>
        public GenericResponse<List<ClaimSummary>> GetClaimsInDateRangeForInsurance(DateTime? startDate, DateTime? endDate, int? insuranceCompanyId, int? practiceId = null)
        {
            Session();
            return Claims(practiceId == null ? null : Store.Eq("PracticeID", practiceId.Value)).Select()
                .Where(c => c["DateOfService"] != DBNull.Value && (startDate == null || (DateTime)c["DateOfService"] >= startDate.Value.Date) && (endDate == null || (DateTime)c["DateOfService"] <= endDate.Value.Date))
                .Where(c => insuranceCompanyId == null || insuranceCompanyId == -1 || insuranceCompanyId.Value.Equals(c["InsuranceCompanyID"]))
                .Select(c => new ClaimSummary
                {
                    ClaimId = (int)c["ClaimID"], PracticeId = (int)c["PracticeID"], PatientId = c["PatientID"] as int?, EncounterProcedureId = c["EncounterProcedureID"] as int?,
                    BillId = Store.Copy(Transactions, Store.And(Store.Eq("ClaimID", c["ClaimID"]), "BillID IS NOT NULL"), "ClaimTransactionID DESC").Rows.Cast<DataRow>().Select(t => (int)t["BillID"]).FirstOrDefault(),
                }).Where(c => c.BillId != 0).GroupBy(c => c.BillId).Select(b => b.First()).ToList();
        }

        public GenericResponse<List<ClaimSummary>> GetClaimsInDateRangeForInsurance(DateTime? startDate, DateTime? endDate, int? insuranceCompanyId) => GetClaimsInDateRangeForInsurance(startDate, endDate, insuranceCompanyId, null);

        public QueryServiceResponse GetClaimTransactions(int claimID)
        {
            Session();
            return Query(History(Store.Eq("ClaimID", claimID)));
        }

        /// <summary>
        /// The rejection codes the text names, with their support pages (CLAIMREJECTIONCODESUPPORTURL),
        /// found by part 001's parser as the client's own fallback does.
        /// </summary>
        public GenericResponse<IEnumerable<ClaimRejectionResult>> GetClaimRejectionMessages(string text, ClaimRejectionSource claimRejectionSource)
        {
            Session();
            return new GenericResponse<IEnumerable<ClaimRejectionResult>>(ClaimRejectionCodeSupport.ClaimRejectionHelper.GetClaimRejectionMessages(text, SupportUrls(), claimRejectionSource).ToList());
        }

        public GenericResponse<List<ClaimRejectionCodeSupportURL>> GetAllClaimRejectionCodeSupportURLs()
        {
            Session();
            return SupportUrls();
        }

        private static List<ClaimRejectionCodeSupportURL> SupportUrls()
        {
            return Store.Copy("CLAIMREJECTIONCODESUPPORTURL").Select()
                .Select(r => new ClaimRejectionCodeSupportURL { ClaimRejectionCodeSupportUrlID = (int)r["ClaimRejectionCodeSupportUrlID"], Code = (string)r["Code"], URL = (string)r["URL"] }).ToList();
        }
    }
}
