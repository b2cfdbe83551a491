// Stands in for the broker server's BillBroker (serves IBillBroker from the in-memory Store).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// Bills: a batch (BILLBATCH) of paper claim forms ("P"), electronic claims ("E", each bill
    /// holding its 837 text) or patient statements ("S"); each bill (BILL, the printing screens'
    /// "document") covers claims (BILLCLAIM) of one patient, payer and encounter, or one patient's
    /// balance for a statement. Confirming a batch posts a "Billed" transaction to its claims.
    /// Clearinghouse reports (CLEARINGHOUSERESPONSE) are what the clearinghouse sent back; an ERA
    /// (ResponseType 33) holds its 835 text. Sending to the clearinghouse or a mailing house is an
    /// outside service: the stand-in keeps what would be sent and sends nothing.
    /// </summary>
    public class BillBroker : BrokerBase, IBillBroker
    {
        internal const string Batch = "BILLBATCH", Bill = "BILL", BillClaim = "BILLCLAIM", Response = "CLEARINGHOUSERESPONSE";
        private const int EraType = 33, ClaimForm = 1;

        private static readonly Dictionary<string, string[]> ResponseDomains = new Dictionary<string, string[]>
        {
            { "ClearinghouseResponseID", new[] { "ClearinghouseResponseID" } },
            { "SourceName", new[] { "SourceName" } },
            { "Notes", new[] { "Notes" } },
            { "ReceiveDate", new[] { "ReceiveDate" } },
            { "PracticeName", new[] { "PracticeName" } },
        };

        /// <summary>
        /// The claims a claim wizard picks: of the patient, payer scenario (of the claim's case)
        /// and insurance company when given (above 0), served in the date range.
        /// </summary>
        private static IEnumerable<DataRow> Pick(IEnumerable<DataRow> claims, int patientID, int payerScenarioID, int insuranceCompanyID, DateTime? startDate, DateTime? endDate)
        {
            return claims.Where(c => (patientID <= 0 || patientID.Equals(c["PatientID"])) && (insuranceCompanyID <= 0 || insuranceCompanyID.Equals(c["InsuranceCompanyID"]))
                && (payerScenarioID <= 0 || payerScenarioID.Equals(Store.Value("CASEDETAILS", c["PatientCaseID"] == DBNull.Value ? (object)0 : c["PatientCaseID"], "PayerScenarioID")))
                && (startDate == null || (c["DateOfService"] != DBNull.Value && (DateTime)c["DateOfService"] >= startDate.Value.Date))
                && (endDate == null || (c["DateOfService"] != DBNull.Value && (DateTime)c["DateOfService"] <= endDate.Value.Date)));
        }

        /// <summary>
        /// A new batch of the type with a bill per patient, plan and encounter of the claims (an
        /// electronic bill keeps its 837 text); answers the batch's id.
        /// </summary>
        private static int NewBatch(int practiceID, string type, IEnumerable<DataRow> claims)
        {
            int batchID = Store.Add(Batch, new { PracticeID = practiceID, BillBatchTypeCode = type, Status = "Prepared", CreatedDate = DateTime.Now });
            foreach (var group in claims.GroupBy(c => new { Patient = c["PatientID"], Plan = c["InsuranceCompanyPlanID"], Encounter = c["EncounterID"] }))
            {
                int billID = Store.Add(Bill, new { BillBatchID = batchID, PracticeID = practiceID, PatientID = group.Key.Patient, BillTypeCode = type, InsuranceCompanyPlanID = group.Key.Plan, PrintingFormID = ClaimForm, PrintingFormDetailsID = 1, Active = true, Balance = group.Sum(c => (decimal)c["Balance"]), Status = "Prepared", CreatedDate = DateTime.Now });
                foreach (DataRow claim in group)
                    Store.Add(BillClaim, new { BillID = billID, ClaimID = claim["ClaimID"] });
                if (type == "E")
                    Store.Update(Bill, Store.Eq("BillID", billID), new { FileContents = Ansi837(group.ToList(), billID) });
            }
            return batchID;
        }

        /// <summary>
        /// Confirms the batch: each of its bills (but those that failed) is billed, and its claims
        /// get a "Billed" transaction.
        /// </summary>
        private static void Confirm(int batchID, string status, ICollection<int> failedClaims = null)
        {
            Store.Update(Batch, Store.Eq("BillBatchID", batchID), new { Status = status, ConfirmedDate = DateTime.Now });
            foreach (DataRow bill in Store.Copy(Bill, Store.And(Store.Eq("BillBatchID", batchID), "Active = true")).Rows)
            {
                int[] claims = Store.Copy(BillClaim, Store.Eq("BillID", bill["BillID"])).Select().Select(b => (int)b["ClaimID"]).ToArray();
                bool failed = failedClaims != null && claims.Any(failedClaims.Contains);
                Store.Update(Bill, Store.Eq("BillID", bill["BillID"]), new { Status = failed ? "Failed" : status });
                if (!failed && (string)bill["BillTypeCode"] != "S")
                    foreach (int claim in claims)
                        ClaimBroker.Post(claim, "BLL", DateTime.Today, notes: (string)bill["BillTypeCode"] == "E" ? "Electronic claim" : "Paper claim", billID: (int)bill["BillID"]);
            }
        }

        public UpdateServiceResponse PrepareBillPrintingBatch(int practiceID, int patientID, int payerScenarioID, int insuranceCompanyID, DateTime? startDate, DateTime? endDate, bool includeSettledClaims)
        {
            Session();
            IEnumerable<DataRow> claims = ClaimBroker.Ready(practiceID, false);
            if (includeSettledClaims)
                claims = claims.Concat(ClaimBroker.Claims(Store.And(Store.Eq("PracticeID", practiceID), "ClaimStatusCode = 'C'", "AssignedInsurancePolicyID IS NOT NULL")).Select());
            return new UpdateServiceResponse(NewBatch(practiceID, "P", Pick(claims, patientID, payerScenarioID, insuranceCompanyID, startDate, endDate).ToList()));
        }

        public UpdateServiceResponse PrepareBillPrintingBatch(int practiceID, List<int> claimIDs)
        {
            Session();
            return new UpdateServiceResponse(NewBatch(practiceID, "P", ClaimBroker.Claims("ClaimID IN (" + string.Join(",", claimIDs.DefaultIfEmpty(0)) + ")").Select()));
        }

        public UpdateServiceResponse ConfirmBillPrintingBatch(int batchID)
        {
            Session();
            Confirm(batchID, "Printed");
            return new UpdateServiceResponse(batchID);
        }

        /// <summary>
        /// Confirms a printed batch, but for the claims whose forms failed; keeps its counts.
        /// </summary>
        public UpdateServiceResponse ConfirmBillPrintingBatch(int batchID, List<int> documentIDs, int totalForms, int totalFormsPrinted, DateTime startPrintDate, DateTime endPrintDate)
        {
            Session();
            Confirm(batchID, "Printed", documentIDs ?? new List<int>());
            Store.Update(Batch, Store.Eq("BillBatchID", batchID), new { TotalForms = totalForms, TotalFormsPrinted = totalFormsPrinted, StartPrintDate = startPrintDate, EndPrintDate = endPrintDate });
            return new UpdateServiceResponse(batchID);
        }

        public UpdateServiceResponse DenyBillPrintingBatch(int batchID)
        {
            Session();
            Store.Update(Batch, Store.Eq("BillBatchID", batchID), new { Status = "Denied" });
            Store.Update(Bill, Store.Eq("BillBatchID", batchID), new { Status = "Denied" });
            return new UpdateServiceResponse(batchID);
        }

        /// <summary>
        /// Batches the claims ready to send electronically (as the wizard picks them) and sends
        /// them, unless some were sent before: then nothing is sent and the answer (not a success)
        /// lists the batch's claims with IsPossibleDuplicate, for ConfirmAndAudit... to finish.
        /// </summary>
        public GenericResponse<DataTable> PrepareAndSubmitBillEDIBatch(int practiceID, int patientID, int payerScenarioID, int insuranceCompanyID, DateTime? startDate, DateTime? endDate, out int batchID)
        {
            Session();
            List<DataRow> claims = Pick(ClaimBroker.Ready(practiceID, true), patientID, payerScenarioID, insuranceCompanyID, startDate, endDate).ToList();
            batchID = -1;
            if (claims.Count == 0)
                return new GenericResponse<DataTable>(null, "There are no claims ready to send electronically.");
            batchID = NewBatch(practiceID, "E", claims);
            var listed = new DataTable("DUPLICATES");
            foreach (string column in new[] { "ClaimID:int", "BillID:int", "PatientName", "DateOfService:date", "ProcedureCode", "Balance:decimal", "IsPossibleDuplicate:bool" })
                listed.Columns.Add(column.Split(':')[0], column.EndsWith(":int") ? typeof(int) : column.EndsWith(":date") ? typeof(DateTime) : column.EndsWith(":decimal") ? typeof(decimal) : column.EndsWith(":bool") ? typeof(bool) : typeof(string));
            foreach (DataRow claim in claims)
            {
                bool sent = Store.Copy(ClaimBroker.Transactions, Store.And(Store.Eq("ClaimID", claim["ClaimID"]), "ClaimTransactionTypeCode = 'BLL'", "BillID IS NOT NULL")).Select().Any(t => "E".Equals(Store.Value(Bill, t["BillID"], "BillTypeCode")));
                object bill = Store.Copy(BillClaim, Store.Eq("ClaimID", claim["ClaimID"]), "BillClaimID DESC").Rows.Cast<DataRow>().Select(b => b["BillID"]).First();
                listed.Rows.Add(claim["ClaimID"], bill, claim["PatientName"], claim["DateOfService"], claim["ProcedureCode"], claim["Balance"], sent);
            }
            if (listed.Select("IsPossibleDuplicate = true").Length > 0)
                return new GenericResponse<DataTable>(null, "Some claims were sent before.") { Response = listed };
            Confirm(batchID, "Submitted");
            return new GenericResponse<DataTable>(null) { Success = true };
        }

        /// <summary>
        /// Sends the prepared batch, leaving out the claims of the rows given (ClaimID).
        /// </summary>
        public UpdateServiceResponse ConfirmAndAuditEDIBatchBizclaimsQueueing(int batchID, int practiceID, DataTable removeBillClaim)
        {
            Session();
            if (removeBillClaim != null)
                foreach (DataRow row in removeBillClaim.Rows)
                    foreach (DataRow billed in Store.Copy(BillClaim, Store.Eq("ClaimID", row["ClaimID"])).Select().Where(b => batchID.Equals(Store.Value(Bill, b["BillID"], "BillBatchID"))))
                        Store.Delete(BillClaim, (int)billed["BillClaimID"]);
            foreach (DataRow bill in Store.Copy(Bill, Store.Eq("BillBatchID", batchID)).Rows)
            {
                List<DataRow> claims = ClaimBroker.Claims("ClaimID IN (" + string.Join(",", Store.Copy(BillClaim, Store.Eq("BillID", bill["BillID"])).Select().Select(b => b["ClaimID"]).DefaultIfEmpty(0)) + ")").Select().ToList();
                Store.Update(Bill, Store.Eq("BillID", bill["BillID"]), claims.Count == 0 ? new { Active = false } : new { FileContents = Ansi837(claims, (int)bill["BillID"]) });
            }
            Confirm(batchID, "Submitted");
            return new UpdateServiceResponse(batchID);
        }

        /// <summary>
        /// GetEDIBillXML and GetStatementFormat always throw in this stub, where the broker server
        /// answers them with a query response.
        /// </summary>
        public QueryServiceResponse GetEDIBillXML(int billID) => throw Uncalled();
        public QueryServiceResponse GetStatementFormat(int formatID) => throw Uncalled();

        /// <summary>
        /// The practice's statement settings (PRACTICE's EStatements columns): minimum balance,
        /// days between statements, most statements per patient, days before the mailing drops,
        /// preferred format (else the first) and billing sequence (1, 2: paper and e-mail; 3 paper;
        /// 4 e-mail).
        /// </summary>
        private static Dictionary<string, object> Settings(int practiceID)
        {
            DataRow practice = Store.Copy("PRACTICE", Store.Eq("PracticeID", practiceID)).Select().FirstOrDefault();
            object Setting(string column, object none) => practice == null || practice[column] == DBNull.Value ? none : practice[column];
            int sequence = Convert.ToInt32(Setting("EStatementsBillingSequenceID", 3));
            return new Dictionary<string, object>
            {
                { "MinimumAllowableBalance", Convert.ToDecimal(Setting("EStatementsMinimumAllowableBalance", 0m)) },
                { "DaysBetweenStatements", Convert.ToInt32(Setting("EStatementsDaysBetweenStatements", 30)) },
                { "MaxStatementsSent", Convert.ToInt32(Setting("EStatementsMaxStatementsSent", 0)) },
                { "DaysBeforeDrop", Convert.ToInt32(Setting("EStatementsBillingDelay", 0)) },
                { "PreferredFormatId", Setting("EStatementsPreferredElectronicFormatID", Store.Copy("STATEMENTFORMAT", null, "PatientStatementsFormatID").Rows.Cast<DataRow>().Select(f => f["PatientStatementsFormatID"]).FirstOrDefault() ?? 0) },
                { "SendByPaper", sequence != 4 }, { "SendByEmail", sequence != 3 }, { "SendByText", false },
            };
        }

        public QueryServiceResponse GetStatementFormats(int practiceID, bool forElectronic)
        {
            Session();
            DataTable formats = Store.Copy("STATEMENTFORMAT", forElectronic ? "GoodForElectronic = true" : null, "FormatName");
            formats.Columns.Add("PreferredFormatId", typeof(int));
            foreach (DataRow format in formats.Rows)
                format["PreferredFormatId"] = Settings(practiceID)["PreferredFormatId"];
            return Query(formats);
        }

        public QueryServiceResponse PrepareStatementBatch(int practiceID, int formatID, int days, decimal minBalance, int maxStatements) => PrepareStatementBatch(practiceID, formatID, days, minBalance, maxStatements, 1);

        /// <summary>
        /// Billing sequences 1 and 2 mail and e-mail statements, 3 mails them, 4 e-mails them.
        /// </summary>
        public QueryServiceResponse PrepareStatementBatch(int practiceID, int formatID, int days, decimal minBalance, int maxStatements, int billingSequenceId)
        {
            Session();
            return Statements(practiceID, formatID, days, minBalance, maxStatements, billingSequenceId != 4, billingSequenceId <= 2 || billingSequenceId == 4, false, billingSequenceId);
        }

        public QueryServiceResponse PrepareStatementBatch(int practiceID, int days, decimal minBalance, int maxStatements, bool email, bool paper, bool text)
        {
            Session();
            return Statements(practiceID, Convert.ToInt32(Settings(practiceID)["PreferredFormatId"]), days, minBalance, maxStatements, paper, email, text, 0);
        }

        /// <summary>
        /// The patients a statement is due to: those of the practice owing a balance (on claims
        /// billed to them) of at least minBalance, last sent a statement more than days ago, at
        /// most maxStatements of them; each gets a statement (a bill with its text). Answers the
        /// batch (BatchID, DaysBeforeDrop, how it is sent) and the statements (BILL).
        /// </summary>
        private static QueryServiceResponse Statements(int practiceID, int formatID, int days, decimal minBalance, int maxStatements, bool paper, bool email, bool text, int billingSequenceID)
        {
            DataTable owing = ClaimBroker.Claims(Store.And(Store.Eq("PracticeID", practiceID), "AssignedInsurancePolicyID IS NULL", "ClaimStatusCode <> 'C'"));
            int batchID = Store.Add(Batch, new { PracticeID = practiceID, BillBatchTypeCode = "S", Status = "Prepared", FormatID = formatID, BillingSequenceID = billingSequenceID, SendByPaper = paper, SendByEmail = email, SendByText = text, CreatedDate = DateTime.Now });
            string delivery = paper ? "Paper" : email ? "Email" : "Text";
            foreach (var patient in owing.Select("Balance > 0").GroupBy(c => (int)c["PatientID"]).Where(p => p.Sum(c => (decimal)c["Balance"]) >= minBalance && LastStatement(p.Key) < DateTime.Today.AddDays(-days)).Take(maxStatements > 0 ? maxStatements : int.MaxValue))
            {
                var lines = new StringBuilder();
                lines.AppendLine(Convert.ToString(Store.Value("PRACTICE", practiceID, "Name"))).AppendLine("Statement of " + DateTime.Today.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)).AppendLine(patient.First()["PatientName"].ToString()).AppendLine();
                foreach (DataRow claim in patient)
                    lines.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0:MM/dd/yyyy}  {1,-8} {2,10:0.00} {3,10:0.00}", claim["DateOfService"], claim["ProcedureCode"], claim["Charges"], claim["Balance"]));
                decimal balance = patient.Sum(c => (decimal)c["Balance"]);
                lines.AppendLine().AppendLine(string.Format(CultureInfo.InvariantCulture, "Amount due: {0:0.00}", balance));
                int billID = Store.Add(Bill, new { BillBatchID = batchID, PracticeID = practiceID, PatientID = patient.Key, BillTypeCode = "S", Active = true, StatementDelivery = delivery, StatementType = "S", Balance = balance, FileContents = lines.ToString(), Status = "Prepared", CreatedDate = DateTime.Now });
                foreach (DataRow claim in patient)
                    Store.Add(BillClaim, new { BillID = billID, ClaimID = claim["ClaimID"] });
            }
            var batch = new DataTable("BATCH");
            batch.Columns.Add("BatchID", typeof(int));
            batch.Columns.Add("DaysBeforeDrop", typeof(int));
            batch.Columns.Add("SendByPaper", typeof(bool));
            batch.Columns.Add("SendByEmail", typeof(bool));
            batch.Columns.Add("SendByText", typeof(bool));
            batch.Rows.Add(batchID, Settings(practiceID)["DaysBeforeDrop"], paper, email, text);
            return Query(batch, StatementBills(batchID));
        }

        private static DateTime LastStatement(int patientID)
        {
            return Store.Copy(Bill, Store.And(Store.Eq("PatientID", patientID), "BillTypeCode = 'S'", "Status IN ('Submitted', 'Confirmed', 'Printed locally')"), "CreatedDate DESC").Rows.Cast<DataRow>().Select(b => (DateTime)b["CreatedDate"]).DefaultIfEmpty(DateTime.MinValue).First();
        }

        /// <summary>
        /// A batch's statements (BILL) with their patients' names (PatientDisplayName, as the
        /// statements wizard lists them) and e-mail addresses.
        /// </summary>
        private static DataTable StatementBills(int batchID)
        {
            DataTable bills = Store.Copy(Bill, Store.Eq("BillBatchID", batchID), "BillID");
            Store.Join(bills, "PATIENT", "PatientID", "FirstName", "MiddleName", "LastName", "EmailAddress");
            return Records.Fill(bills, "PatientDisplayName", typeof(string), r => Records.Name(r));
        }

        /// <summary>
        /// A statement batch's counts and balances by how it is sent, or (batch -1) the practice's
        /// patients owing a balance with its statement settings and last statement date.
        /// </summary>
        public QueryServiceResponse GetStatementBatchSummary(int batchID, int practiceID)
        {
            Session();
            DataRow batch = batchID > 0 ? Store.Copy(Batch, Store.Eq("BillBatchID", batchID)).Select().FirstOrDefault() : null;
            int practice = batch == null ? practiceID : (int)batch["PracticeID"];
            Dictionary<string, object> settings = Settings(practice);
            var summary = new DataTable("SUMMARY");
            foreach (string column in new[] { "PatientCount:int", "DateLastStatement:date", "MinimumAllowableBalance:decimal", "DaysBetweenStatements:int", "MaxStatementsSent:int", "BatchTotalBalance:decimal", "PatientEmailedCount:int", "PatientPaperCount:int", "PatientTextCount:int", "PatientPaperBalance:decimal", "PatientEmailBalance:decimal", "PatientTextBalance:decimal" })
                summary.Columns.Add(column.Split(':')[0], column.EndsWith(":int") ? typeof(int) : column.EndsWith(":date") ? typeof(DateTime) : typeof(decimal));
            DataRow[] bills = batch == null ? new DataRow[0] : Store.Copy(Bill, Store.And(Store.Eq("BillBatchID", batchID), "Active = true")).Select();
            int patients = batch != null ? bills.Length : ClaimBroker.Claims(Store.And(Store.Eq("PracticeID", practice), "AssignedInsurancePolicyID IS NULL", "ClaimStatusCode <> 'C'")).Select("Balance > 0").Select(c => c["PatientID"]).Distinct().Count();
            object last = Store.Copy(Bill, Store.And(Store.Eq("PracticeID", practice), "BillTypeCode = 'S'", "Status <> 'Prepared'"), "CreatedDate DESC").Rows.Cast<DataRow>().Select(b => b["CreatedDate"]).FirstOrDefault() ?? DBNull.Value;
            Func<string, IEnumerable<DataRow>> by = d => bills.Where(b => d.Equals(b["StatementDelivery"]));
            summary.Rows.Add(patients, last, settings["MinimumAllowableBalance"], settings["DaysBetweenStatements"], settings["MaxStatementsSent"], bills.Sum(b => ClaimBroker.Amount(b["Balance"])),
                by("Email").Count(), by("Paper").Count(), by("Text").Count(), by("Paper").Sum(b => ClaimBroker.Amount(b["Balance"])), by("Email").Sum(b => ClaimBroker.Amount(b["Balance"])), by("Text").Sum(b => ClaimBroker.Amount(b["Balance"])));
            return Query(summary);
        }

        /// <summary>
        /// Saves which statements are sent and how (BILL's Active and StatementDelivery).
        /// </summary>
        public UpdateServiceResponse UpdateStatementDetail(DataSet data)
        {
            Session();
            return Saved(data, Bill);
        }

        public QueryServiceResponse GetStatementBatchPrintData(int batchID, int formatID, int practiceID) => GetStatementBatchPrintData(batchID, formatID);

        /// <summary>
        /// The text of the batch's statements sent on paper, one after another (CONTENT).
        /// </summary>
        public QueryServiceResponse GetStatementBatchPrintData(int batchID, int formatID)
        {
            Session();
            var print = new DataTable("PRINTDATA");
            print.Columns.Add("CONTENT", typeof(string));
            print.Rows.Add(string.Join("\f", Store.Copy(Bill, Store.And(Store.Eq("BillBatchID", batchID), "Active = true", "StatementDelivery = 'Paper'"), "BillID").Rows.Cast<DataRow>().Select(b => (string)b["FileContents"])));
            return Query(print);
        }

        public UpdateServiceResponse SubmitStatementBatch(int practiceID, int batchID, int formatID, DateTime? dateToDrop, XmlDocument dropToPrint)
        {
            Session();
            Store.Update(Batch, Store.Eq("BillBatchID", batchID), new { Status = "Submitted", FormatID = formatID, DateToDrop = dateToDrop ?? (object)DBNull.Value });
            Store.Update(Bill, Store.And(Store.Eq("BillBatchID", batchID), "Active = true"), new { Status = "Submitted" });
            return new UpdateServiceResponse(batchID);
        }

        /// <summary>
        /// ConfirmStatementBatch always throws in this stub instead of confirming the batch as the
        /// broker server does.
        /// </summary>
        public UpdateServiceResponse ConfirmStatementBatch(int batchID) => throw Uncalled();

        /// <summary>
        /// The claims of the batch's statements that are sent (BillClaim: ClaimID, BillID,
        /// StatementType).
        /// </summary>
        public QueryServiceResponse GetPatientStatementBillsAndClaims(int batchID)
        {
            Session();
            var claims = new DataTable("BillClaim");
            claims.Columns.Add("ClaimID", typeof(int));
            claims.Columns.Add("BillID", typeof(int));
            claims.Columns.Add("StatementType", typeof(string));
            foreach (DataRow bill in Store.Copy(Bill, Store.And(Store.Eq("BillBatchID", batchID), "Active = true")).Rows)
                foreach (DataRow claim in Store.Copy(BillClaim, Store.Eq("BillID", bill["BillID"])).Rows)
                    claims.Rows.Add(claim["ClaimID"], bill["BillID"], bill["StatementType"]);
            return Query(claims);
        }

        public UpdateServiceResponse CreatePatientStatementTransaction(int batchID, int claimID, int billID, string statementType)
        {
            Session();
            if (Store.Value(ClaimBroker.Claim, claimID, "ClaimID") == null)
                return new UpdateServiceResponse(null, "This claim was deleted.");
            return new UpdateServiceResponse(ClaimBroker.Post(claimID, "SMT", DateTime.Today, notes: "Patient statement", billID: billID));
        }

        public UpdateServiceResponse ConfirmBillBatch(int batchID)
        {
            Session();
            Store.Update(Batch, Store.Eq("BillBatchID", batchID), new { Status = "Confirmed", ConfirmedDate = DateTime.Now });
            Store.Update(Bill, Store.And(Store.Eq("BillBatchID", batchID), "Active = true", "Status = 'Prepared'"), new { Status = "Confirmed" });
            return new UpdateServiceResponse(batchID);
        }

        public UpdateServiceResponse ConfirmBillBatchLocallyPrinted(int batchId, int practiceID)
        {
            Session();
            Store.Update(Batch, Store.Eq("BillBatchID", batchId), new { Status = "Printed locally", ConfirmedDate = DateTime.Now });
            Store.Update(Bill, Store.And(Store.Eq("BillBatchID", batchId), "Active = true"), new { Status = "Printed locally" });
            return new UpdateServiceResponse(batchId);
        }

        public UpdateServiceResponse BulkReviewClearinghouseResponses(IList<int> responseIDs)
        {
            Session();
            foreach (int id in responseIDs)
                Store.Update(Response, Store.Eq("ClearinghouseResponseID", id), new { ReviewedFlag = true });
            return new UpdateServiceResponse();
        }

        public UpdateServiceResponse ReviewClearinghouseResponse(int responseID) => BulkReviewClearinghouseResponses(new[] { responseID });
        /// <summary>
        /// PayClearinghouseResponse always throws in this stub; the broker server links the payment
        /// to the report instead.
        /// </summary>
        public UpdateServiceResponse PayClearinghouseResponse(int responseID, int paymentID) => throw Uncalled();

        /// <summary>
        /// The reports with what their browsers and detail screens read: ReceiveDate, the
        /// practice's name, the payment posted from an ERA (PaymentID), the file's text (an ERA's
        /// as its segments in XML).
        /// </summary>
        private static DataTable Responses(string filter, string name)
        {
            DataTable responses = Store.Join(Store.Copy(Response, filter, "FileReceiveDate DESC, ClearinghouseResponseID DESC", name), "PRACTICE", "PracticeID", "PracticeName=Name");
            responses.Columns.Add("ReceiveDate", typeof(DateTime), "FileReceiveDate");
            responses.Columns.Add("ClearinghouseReportID", typeof(int), "ClearinghouseResponseID");
            responses.Columns.Add("PaymentID", typeof(int));
            responses.Columns.Add("FileContents", typeof(string));
            // The report screens' heading and comments (the notes kept with the report).
            responses.Columns.Add("Title", typeof(string), "ResponseTypeName + ' - ' + FileName");
            responses.Columns.Add("Comments", typeof(string));
            foreach (DataRow response in responses.Rows)
            {
                response["Comments"] = response["Notes"];
                response["PaymentID"] = Store.Copy(PaymentBroker.Payment, Store.Eq("ClearinghouseResponseID", response["ClearinghouseResponseID"])).Select().Select(p => p["PaymentID"]).FirstOrDefault() ?? DBNull.Value;
                response["FileContents"] = (int)response["ResponseType"] == EraType ? Segments((string)response["X12Text"]) : response["X12Text"];
            }
            responses.AcceptChanges();
            return responses;
        }

        /// <summary>
        /// An X12 text as XML, an element per segment with its elements (ISA01, ...), as the ERA
        /// stylesheet reads it.
        /// </summary>
        internal static string Segments(string x12)
        {
            var document = new XmlDocument();
            XmlElement root = (XmlElement)document.AppendChild(document.CreateElement("x12"));
            foreach (string[] segment in x12.Split('~').Select(s => s.Trim()).Where(s => s.Length > 0).Select(s => s.Split('*')))
            {
                XmlElement element = (XmlElement)root.AppendChild(document.CreateElement(segment[0]));
                for (int i = 1; i < segment.Length; i++)
                    element.AppendChild(document.CreateElement(segment[0] + i.ToString("00"))).InnerText = segment[i];
            }
            return document.OuterXml;
        }

        /// <summary>
        /// The practice's reports (all for -1), reviewed, unreviewed or both, of the area the
        /// parameters name (QueryArea: ClaimProcessing, ERA, PatientStatements, OtherReports).
        /// </summary>
        public QueryServiceResponse GetClearinghouseResponseSummary(int practiceID, ClearinghouseResponseReviewedStatus status, ParameterizedSearchCriteria sc)
        {
            Session();
            string area;
            switch (sc.QueryParameters["QueryArea"] as string)
            {
                case "ClaimProcessing": area = "ResponseType = 1"; break;
                case "ERA": area = "ResponseType = " + EraType; break;
                case "PatientStatements": area = "ResponseType = 2"; break;
                case "OtherReports": area = "ResponseType NOT IN (1, 2, " + EraType + ")"; break;
                default: area = null; break;
            }
            string reviewed = status == ClearinghouseResponseReviewedStatus.Reviewed ? "ReviewedFlag = true" : status == ClearinghouseResponseReviewedStatus.Unreviewed ? "ReviewedFlag = false" : null;
            var criteria = new SearchCriteria { StartRecord = sc.StartRecord, MaxRecords = sc.MaxRecords, Query = sc.QueryParameters["Query"] as string, QueryDomain = sc.QueryParameters["QueryDomain"] as string };
            int total;
            DataTable page = Store.Search(Responses(practiceID > 0 ? Store.Eq("PracticeID", practiceID) : null, "CLEARINGHOUSERESPONSES"), criteria, Store.And(area, reviewed), "FileReceiveDate DESC, ClearinghouseResponseID DESC", ResponseDomains, out total);
            var data = new DataSet();
            data.Tables.Add(page);
            return new QueryServiceResponse(sc, data, total);
        }

        /// <summary>
        /// The report (ClearinghouseResponse), the practices it may move to (UserPracticeList: the
        /// customer's practice rows, whose address the practice picker shows), and the reason and
        /// remark code lists an ERA view reads (as XML).
        /// </summary>
        public QueryServiceResponse GetClearinghouseResponseDetail(int responseID)
        {
            Session();
            DataTable response = Responses(Store.Eq("ClearinghouseResponseID", responseID), "ClearinghouseResponse");
            if (response.Rows.Count == 0)
                return QueryRefused("The clearinghouse report no longer exists.");
            DataTable practices = Store.Copy("PRACTICE", Store.Eq("CustomerID", Session().CustomerId), "Name", "UserPracticeList");
            var reasons = new DataTable("AdjustmentReason");
            reasons.Columns.Add("Codes", typeof(string));
            reasons.Rows.Add(Codes("adjustmentReasons", "reason", Store.Copy("ADJUSTMENTREASONS"), "Code", "Description"));
            var remarks = new DataTable("RemittanceRemarks");
            remarks.Columns.Add("Codes", typeof(string));
            remarks.Rows.Add(Codes("remittanceRemarks", "remark", Store.Copy("RemittanceRemark"), "RemittanceCode", "RemittanceDescription"));
            return Query(response, practices, reasons, remarks);
        }

        /// <summary>
        /// A code list as the ERA view hands it to its stylesheet: &lt;list&gt;&lt;item code description /&gt;.
        /// </summary>
        private static string Codes(string list, string item, DataTable codes, string code, string description)
        {
            var document = new XmlDocument();
            XmlElement root = (XmlElement)document.AppendChild(document.CreateElement(list));
            foreach (DataRow row in codes.Rows)
            {
                var element = (XmlElement)root.AppendChild(document.CreateElement(item));
                element.SetAttribute("code", Convert.ToString(row[code]));
                element.SetAttribute("description", Convert.ToString(row[description]));
            }
            return document.OuterXml;
        }

        public QueryServiceResponse GetClearinghouseResponse835Text(int responseID)
        {
            Session();
            var file = new DataTable("PrefetchedFile");
            file.Columns.Add("data", typeof(string));
            object text = Store.Value(Response, responseID, "X12Text");
            if (text == null)
                return QueryRefused("The clearinghouse report no longer exists.");
            file.Rows.Add(text);
            return Query(file);
        }

        /// <summary>
        /// GetReadyClaimsList and SetClaimState always throw in this stub rather than serving the
        /// request as the broker server does.
        /// </summary>
        public QueryServiceResponse GetReadyClaimsList() => throw Uncalled();
        public void SetClaimState(string state, int billId) => throw Uncalled();

        /// <summary>
        /// The printing forms' layouts (PrintingFormDetails: SVG per detail), of the forms named
        /// or (none) all.
        /// </summary>
        private static DataTable Forms(IEnumerable<object> formIDs)
        {
            DataTable details = Store.Copy("PRINTINGFORMDETAILS", formIDs == null ? null : "PrintingFormID IN (" + string.Join(",", formIDs.Select(Convert.ToInt32).DefaultIfEmpty(0)) + ")", "PrintingFormID, PrintingFormDetailsID", "PrintingFormDetails");
            return Store.Join(details, "PRINTINGFORM", "PrintingFormID", "Name", "Description");
        }

        public QueryServiceResponse GetPrintingFormDetails(IList selections)
        {
            Session();
            return Query(Forms(selections.Cast<object>()));
        }

        /// <summary>
        /// The forms the batch's bills print on (PrintingFormID first, its Name and Description).
        /// </summary>
        public QueryServiceResponse GetDistinctPrintingFormsByBatch(int documentBatchID)
        {
            Session();
            object[] forms = Store.Copy(Bill, Store.Eq("BillBatchID", documentBatchID)).Select().Select(b => b["PrintingFormID"]).Distinct().ToArray();
            return Query(Store.Copy("PRINTINGFORM", "PrintingFormID IN (" + string.Join(",", forms.Select(Convert.ToInt32).DefaultIfEmpty(0)) + ")", "PrintingFormID", "PrintingFormDetails"));
        }

        public QueryServiceResponse GetDistinctPrintingForms()
        {
            Session();
            return Query(Store.Copy("PRINTINGFORM", "BatchPrint = true", "SortOrder", "PrintingFormDetails"));
        }

        /// <summary>
        /// The batch's documents (its active bills) with the patient's name parts, appointment,
        /// location and provider the printing screen shows (DocumentBatchDetail).
        /// </summary>
        public QueryServiceResponse GetDocumentsByBatch(int documentBatchID, int practiceID)
        {
            Session();
            DataTable documents = Store.Copy(Bill, Store.And(Store.Eq("BillBatchID", documentBatchID), "Active = true"), "BillID", "DocumentBatchDetail");
            documents.Columns.Add("DocumentID", typeof(int), "BillID");
            // The patient's name parts: the printing screen makes the name from them.
            Store.Join(documents, "PATIENT", "PatientID", "Prefix", "FirstName", "MiddleName", "LastName", "Suffix");
            foreach (string column in new[] { "ServiceLocationName", "ProviderName", "DocumentParameters" })
                documents.Columns.Add(column, typeof(string));
            documents.Columns.Add("AppointmentStartTime", typeof(DateTime));
            documents.Columns.Add("AppointmentEndTime", typeof(DateTime));
            foreach (DataRow document in documents.Rows)
            {
                DataRow claim = BillClaims((int)document["BillID"]).FirstOrDefault();
                if (claim == null)
                    continue;
                document["ProviderName"] = Store.Value("DOCTOR", claim["DoctorID"] == DBNull.Value ? (object)0 : claim["DoctorID"], "LastName") ?? "";
                document["ServiceLocationName"] = Store.Value("SERVICELOCATIONS", claim["ServiceLocationID"] == DBNull.Value ? (object)0 : claim["ServiceLocationID"], "Name") ?? "";
                document["AppointmentStartTime"] = document["AppointmentEndTime"] = claim["DateOfService"];
                document["DocumentParameters"] = "<parameters StartDate=\"" + Convert.ToDateTime(claim["DateOfService"]).ToString("s", CultureInfo.InvariantCulture) + "\" />";
            }
            documents.AcceptChanges();
            return Query(documents);
        }

        private static List<DataRow> BillClaims(int billID)
        {
            return ClaimBroker.Claims("ClaimID IN (" + string.Join(",", Store.Copy(BillClaim, Store.Eq("BillID", billID)).Select().Select(b => b["ClaimID"]).DefaultIfEmpty(0)) + ")").Select().ToList();
        }

        public QueryServiceResponse GetDocumentData(int documentID)
        {
            Session();
            List<DataRow> claims = BillClaims(documentID);
            return claims.Count == 0 ? QueryRefused("The document no longer exists.") : Query(Document(documentID, claims));
        }

        /// <summary>
        /// A claim's form printed again (its claims' current data).
        /// </summary>
        public QueryServiceResponse GetDocumentReprintData(int documentID)
        {
            Session();
            List<DataRow> claims = ClaimBroker.Claims(Store.Eq("ClaimID", documentID)).Select().ToList();
            return claims.Count == 0 ? QueryRefused("The claim no longer exists.") : Query(Document(documentID, claims));
        }

        /// <summary>
        /// A claim form's print data: the form it prints on (DocumentAssociation), whom it goes to
        /// (Recipients) and its fields as XML elements with ids (DocumentData), which the form's
        /// SVG names by valueSource.
        /// </summary>
        private static DataSet Document(int documentID, List<DataRow> claims)
        {
            DataRow first = claims[0];
            var data = new DataSet();
            DataTable recipients = data.Tables.Add("Recipients"), content = data.Tables.Add("DocumentData"), association = data.Tables.Add("DocumentAssociation");
            recipients.Columns.Add("RecipientID", typeof(int));
            recipients.Columns.Add("RecipientName", typeof(string));
            content.Columns.Add("DocumentDataID", typeof(int));
            content.Columns.Add("Data", typeof(string));
            foreach (string column in new[] { "DocumentID", "PrintingFormID", "PrintingFormDetailsID", "RecipientID", "DocumentDataID" })
                association.Columns.Add(column, typeof(int));
            recipients.Rows.Add(1, first["AssignedToDisplayName"]);

            var fields = new XmlDocument();
            XmlElement form = (XmlElement)fields.AppendChild(fields.CreateElement("claimForm"));
            var values = new Dictionary<string, object>
            {
                { "PayerName", first["PlanName"] }, { "PatientName", first["PatientName"] }, { "PracticeName", Store.Value("PRACTICE", first["PracticeID"], "Name") },
                { "PolicyNumber", Store.Value("INSURANCEPOLICIES", first["AssignedInsurancePolicyID"] == DBNull.Value ? (object)0 : first["AssignedInsurancePolicyID"], "PolicyNumber") },
                { "TotalCharge", claims.Sum(c => (decimal)c["Charges"]).ToString("0.00", CultureInfo.InvariantCulture) },
                { "AmountPaid", claims.Sum(c => (decimal)c["Receipts"]).ToString("0.00", CultureInfo.InvariantCulture) },
                { "BalanceDue", claims.Sum(c => (decimal)c["Balance"]).ToString("0.00", CultureInfo.InvariantCulture) },
            };
            for (int i = 0; i < claims.Count && i < 6; i++)
            {
                values["Line" + (i + 1) + "Date"] = Convert.ToDateTime(claims[i]["DateOfService"]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                values["Line" + (i + 1) + "Code"] = claims[i]["ProcedureCode"];
                values["Line" + (i + 1) + "Units"] = claims[i]["ServiceUnitCount"];
                values["Line" + (i + 1) + "Charge"] = ((decimal)claims[i]["Charges"]).ToString("0.00", CultureInfo.InvariantCulture);
            }
            foreach (KeyValuePair<string, object> value in values)
            {
                var element = (XmlElement)form.AppendChild(fields.CreateElement("field"));
                element.SetAttribute("id", value.Key);
                element.InnerText = Convert.ToString(value.Value, CultureInfo.InvariantCulture);
            }
            content.Rows.Add(1, fields.OuterXml);
            association.Rows.Add(documentID, Store.Value(Bill, documentID, "PrintingFormID") ?? ClaimForm, Store.Value(Bill, documentID, "PrintingFormDetailsID") ?? 1, 1, 1);
            data.Relations.Add("RecipientsToDocumentAssociation", recipients.Columns["RecipientID"], association.Columns["RecipientID"]);
            data.Relations.Add("DocumentDataToDocumentAssociationData", content.Columns["DocumentDataID"], association.Columns["DocumentDataID"]);
            return data;
        }

        /// <summary>
        /// The claims of the batch's documents (bills, by the ids the printing gave them) that
        /// failed to print (DOCUMENTS).
        /// </summary>
        public QueryServiceResponse GetDocumentPrintingDetails(int documentBatchID, List<int> failedDocuments)
        {
            Session();
            var documents = new DataTable("DOCUMENTS");
            foreach (string column in new[] { "DocumentID:int", "ClaimID:int", "PatientName", "DateOfService:date", "ProcedureCode", "Status" })
                documents.Columns.Add(column.Split(':')[0], column.EndsWith(":int") ? typeof(int) : column.EndsWith(":date") ? typeof(DateTime) : typeof(string));
            foreach (DataRow bill in Store.Copy(Bill, Store.Eq("BillBatchID", documentBatchID)).Select().Where(b => failedDocuments != null && failedDocuments.Contains((int)b["BillID"])))
                foreach (DataRow claim in BillClaims((int)bill["BillID"]))
                    documents.Rows.Add(bill["BillID"], claim["ClaimID"], claim["PatientName"], claim["DateOfService"], claim["ProcedureCode"], "Failed");
            return Query(documents);
        }

        public QueryServiceResponse GetStatementConfigData()
        {
            Session();
            return Query(Store.Copy("STATEMENTVENDOR", null, "VendorName", "StatementVendors"), Store.Copy("STATEMENTFORMAT", null, "FormatName", "StatementFormats"));
        }

        public QueryServiceResponse GetBillingSequences(int practiceID)
        {
            Session();
            return Query(Store.Copy("BILLINGSEQUENCE", null, "BillingSequenceID"));
        }

        /// <summary>
        /// Moves an ERA to another practice; refused once a payment was posted from it.
        /// </summary>
        public UpdateServiceResponse MoveERAToPractice(int documentID, int practiceID)
        {
            Session();
            if (Store.Copy(PaymentBroker.Payment, Store.Eq("ClearinghouseResponseID", documentID)).Rows.Count > 0)
                return new UpdateServiceResponse(null, "A payment was posted from this ERA.");
            Store.Update(Response, Store.Eq("ClearinghouseResponseID", documentID), new { PracticeID = practiceID });
            return new UpdateServiceResponse(documentID);
        }

        public UpdateServiceResponse UpdateCommentsForClearinghouseResponse(int responseID, string comments)
        {
            Session();
            return new UpdateServiceResponse(Store.Update(Response, Store.Eq("ClearinghouseResponseID", responseID), new { Notes = comments ?? "" }) == 0 ? 0 : responseID);
        }

        public UpdateServiceResponse CopyERAToPractice(int documentID, int practiceID)
        {
            Session();
            DataRow era = Store.Copy(Response, Store.Eq("ClearinghouseResponseID", documentID)).Select().FirstOrDefault();
            if (era == null)
                return new UpdateServiceResponse(null, "The ERA no longer exists.");
            Dictionary<string, object> copy = era.Table.Columns.Cast<DataColumn>().Where(c => c.ColumnName != "ClearinghouseResponseID").ToDictionary(c => c.ColumnName, c => era[c]);
            copy["PracticeID"] = practiceID;
            copy["ReviewedFlag"] = false;
            return new UpdateServiceResponse(Store.Add(Response, copy));
        }

        /// <summary>
        /// Whether the practice already holds this ERA (a report of the same file).
        /// </summary>
        public GenericResponse<bool> ClearinghouseResponseExists(int documentID, int practiceID)
        {
            Session();
            object file = Store.Value(Response, documentID, "FileName");
            return file != null && Store.Copy(Response, Store.And(Store.Eq("PracticeID", practiceID), Store.Eq("FileName", file))).Rows.Count > 0;
        }

        /// <summary>
        /// DropToPaper always throws in this stub, where the broker server answers with a response.
        /// </summary>
        public GenericResponse DropToPaper(int previousBillBatchID, string snapshot) => throw Uncalled();

        /// <summary>
        /// Online patient payments are a subscription the stand-in never grants.
        /// </summary>
        public GenericResponse<bool> GetPortalPaymentsOn(int practiceId)
        {
            Session();
            return false;
        }

        /// <summary>
        /// The bill's 837 as sent, or (fromCurrent) as its claims read now.
        /// </summary>
        public GenericResponse<string> Get837Ansi(int billId, bool fromCurrent)
        {
            Session();
            List<DataRow> claims = BillClaims(billId);
            if (claims.Count == 0)
                return new GenericResponse<string>(null, "The bill no longer exists.");
            return fromCurrent || Store.Value(Bill, billId, "FileContents") == null ? Ansi837(claims, billId) : (string)Store.Value(Bill, billId, "FileContents");
        }

        public GenericResponse<string> Get837AnsiFromClaim(int claimId, int encounterId)
        {
            Session();
            List<DataRow> claims = ClaimBroker.Claims(Store.Eq("ClaimID", claimId)).Select().ToList();
            return claims.Count == 0 ? new GenericResponse<string>(null, "The claim no longer exists.") : Ansi837(claims, 0);
        }

        /// <summary>
        /// An 837 professional claim (X12 segments, "~" between) for claims of one patient, payer
        /// and encounter: the practice as billing provider, the patient as subscriber, the payer,
        /// CLM for the encounter and a service line per claim (REF*6R: the claim's id).
        /// </summary>
        internal static string Ansi837(List<DataRow> claims, int billID)
        {
            DataRow first = claims[0];
            string now = DateTime.Now.ToString("yyMMdd*HHmm", CultureInfo.InvariantCulture), control = billID.ToString("000000000");
            object practice = first["PracticeID"];
            var segments = new List<string>
            {
                "ISA*00*          *00*          *ZZ*" + Convert.ToString(practice).PadRight(15) + "*ZZ*CLEARINGHOUSE  *" + now + "*^*00501*" + control + "*0*P*:",
                "GS*HC*" + practice + "*CLEARINGHOUSE*" + DateTime.Now.ToString("yyyyMMdd*HHmm", CultureInfo.InvariantCulture) + "*" + billID + "*X*005010X222A1",
                "ST*837*0001*005010X222A1",
                "BHT*0019*00*" + billID + "*" + DateTime.Now.ToString("yyyyMMdd*HHmm", CultureInfo.InvariantCulture) + "*CH",
                "NM1*85*2*" + Store.Value("PRACTICE", practice, "Name") + "*****XX*" + Store.Value("PRACTICE", practice, "NPI"),
                "SBR*P*18*******CI",
                "NM1*IL*1*" + first["PatientLastName"] + "*" + first["PatientFirstName"] + "****MI*" + Store.Value("INSURANCEPOLICIES", first["AssignedInsurancePolicyID"] == DBNull.Value ? (object)0 : first["AssignedInsurancePolicyID"], "PolicyNumber"),
                "NM1*PR*2*" + first["InsuranceCompanyName"] + "*****PI*" + Store.Value(InsurancePlanBroker.Company, first["InsuranceCompanyID"] == DBNull.Value ? (object)0 : first["InsuranceCompanyID"], "EDIPayerNumber"),
                "CLM*" + first["EncounterID"] + "*" + claims.Sum(c => (decimal)c["Charges"]).ToString("0.00", CultureInfo.InvariantCulture) + "***11:B:1*Y*A*Y*Y",
            };
            int line = 0;
            foreach (DataRow claim in claims)
            {
                segments.Add("LX*" + ++line);
                segments.Add("SV1*HC:" + claim["ProcedureCode"] + "*" + ((decimal)claim["Charges"]).ToString("0.00", CultureInfo.InvariantCulture) + "*UN*" + Convert.ToDecimal(claim["ServiceUnitCount"] == DBNull.Value ? 1m : claim["ServiceUnitCount"]).ToString("0.##", CultureInfo.InvariantCulture) + "***1");
                segments.Add("DTP*472*D8*" + Convert.ToDateTime(claim["DateOfService"]).ToString("yyyyMMdd", CultureInfo.InvariantCulture));
                segments.Add("REF*6R*" + claim["ClaimID"]);
            }
            segments.Add("SE*" + (segments.Count - 1) + "*0001");
            segments.Add("GE*1*" + billID);
            segments.Add("IEA*1*" + control);
            return string.Join("~\n", segments) + "~";
        }

        /// <summary>
        /// The practice's statement settings; card processors (IsStripeEnabled, IsInstamed) are
        /// subscriptions the stand-in never grants.
        /// </summary>
        public GenericResponse<DTO.PatientStatementsService.StatementsFilterSettings> GetPracticeStatementsDefaultFilters(int practiceId)
        {
            Session();
            Dictionary<string, object> settings = Settings(practiceId);
            return new DTO.PatientStatementsService.StatementsFilterSettings
            {
                PracticeName = Convert.ToString(Store.Value("PRACTICE", practiceId, "Name")), IsPaperEnabled = true, IsEmailEnabled = true, IsTextEnabled = false,
                MinBalance = (decimal)settings["MinimumAllowableBalance"], MaxStatements = (int)settings["MaxStatementsSent"], Days = (int)settings["DaysBetweenStatements"],
                SendByPaper = (bool)settings["SendByPaper"], SendByEmail = (bool)settings["SendByEmail"], SendByText = (bool)settings["SendByText"],
            };
        }
    }
}
