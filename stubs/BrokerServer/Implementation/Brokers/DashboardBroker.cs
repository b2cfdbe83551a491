// Stands in for the broker server's DashboardBroker (serves IDashboardBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO.Dashboard;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    /// <summary>
    /// The home screens' to-do lists, key indicators and charts, counted from the records.
    /// </summary>
    public class DashboardBroker : BrokerBase, IDashboardBroker
    {
        private static string Day(DateTime day) => "#" + day.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + "#";

        private static int Count(string table, string filter) => Store.Copy(table, filter).Rows.Count;

        private static decimal Charges(int practiceID, DateTime from, DateTime to)
        {
            lock (Store.Sync)
                return Store.Table("ENCOUNTER").Select(Store.And(Store.Eq("PracticeID", practiceID), "EncounterStatusID IN (3, 5, 6)", "ServiceDate >= " + Day(from), "ServiceDate < " + Day(to)))
                    .SelectMany(e => Store.Table("ENCOUNTERPROCEDURES").Select(Store.Eq("EncounterID", e["EncounterID"])))
                    .Sum(l => Records.Sum(new[] { l }, x => x["ServiceChargeAmount"]) * Records.Sum(new[] { l }, x => x["ServiceUnitCount"]));
        }

        private static decimal Payments(int practiceID, DateTime from, DateTime to)
        {
            lock (Store.Sync)
                return Records.Sum(Store.Table("PAYMENT").Select(Store.And(Store.Eq("PracticeID", practiceID), "PostingDate >= " + Day(from), "PostingDate < " + Day(to))), p => p["PaymentAmount"]);
        }

        private static DataTable ToDo()
        {
            var list = new DataTable("ToDoList");
            list.Columns.Add("TodoType", typeof(string));
            list.Columns.Add("Count", typeof(int));
            list.Columns.Add("Show", typeof(bool));
            list.Columns.Add("StringValue", typeof(string));
            return list;
        }

        private static void Add(DataTable list, string type, int count, bool show = true, string text = null)
        {
            list.Rows.Add(type, count, show && count > 0, text);
        }

        /// <summary>
        /// The to-do items both home screens share: setup steps still open and the user's tasks.
        /// </summary>
        private static DataTable Shared(int practiceID, int userID)
        {
            DataTable list = ToDo();
            DataRow practice = Store.Copy("PRACTICE", Store.Eq("PracticeID", practiceID)).Rows.Cast<DataRow>().FirstOrDefault();
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_NEED_CONTACT_INFO, practice == null || Convert.ToString(practice["Phone"]).Length == 0 || Convert.ToString(practice["AddressLine1"]).Length == 0 ? 1 : 0);
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_NEED_PROVIDERS, Count("DOCTOR", Store.And(Store.Eq("PracticeID", practiceID), "External = false AND Active = true")) == 0 ? 1 : 0);
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_NEED_PROVIDER_NUMBERS, WithoutNumbers(practiceID).Rows.Count);
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_NEED_GROUP_NUMBER, Count("PRACTICEGROUPNUMBERS", Store.Eq("PracticeID", practiceID)) == 0 ? 1 : 0);
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_NEED_REVIEW_REPORTS, 0);
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_SHOW_KFAX_NUMBER, 0, false);
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_FLAGGED_MESSAGE_COUNT, 0);
            string mine = Store.And(Store.Eq("PracticeID", practiceID), Store.Eq("UserID", userID));
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_COUNT_OVERDUE_TASKS, Count("Task", Store.And(mine, TaskBroker.Due(1))));
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_COUNT_TODAY_TASKS, Count("Task", Store.And(mine, TaskBroker.Due(2))));
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_COUNT_DRAFT_ENCOUNTERS, Count("ENCOUNTER", Store.And(Store.Eq("PracticeID", practiceID), "EncounterStatusID = 1")));
            return list;
        }

        /// <summary>
        /// The key indicators of a period (KeyIndicators...: Indicator, Amount, PercentOfChange from
        /// the period before), charges and payments first, the period itself last.
        /// </summary>
        private static DataTable Indicators(string name, int practiceID, DateTime from, DateTime to, DateTime before)
        {
            var table = new DataTable(name);
            table.Columns.Add("Indicator", typeof(string));
            table.Columns.Add("Amount", typeof(decimal));
            table.Columns.Add("PercentOfChange", typeof(decimal));
            Action<string, decimal, decimal> add = (indicator, now, then) => table.Rows.Add(indicator, now, then == 0 ? DBNull.Value : Math.Round((now - then) * 100m / then, 1));
            add("Charges", Charges(practiceID, from, to), Charges(practiceID, before, from));
            add("Payments", Payments(practiceID, from, to), Payments(practiceID, before, from));
            add("Encounters", Count("ENCOUNTER", Store.And(Store.Eq("PracticeID", practiceID), "ServiceDate >= " + Day(from), "ServiceDate < " + Day(to))),
                Count("ENCOUNTER", Store.And(Store.Eq("PracticeID", practiceID), "ServiceDate >= " + Day(before), "ServiceDate < " + Day(from))));
            add("New patients", Count("PATIENT", Store.And(Store.Eq("PracticeID", practiceID), "CreatedDate >= " + Day(from), "CreatedDate < " + Day(to))),
                Count("PATIENT", Store.And(Store.Eq("PracticeID", practiceID), "CreatedDate >= " + Day(before), "CreatedDate < " + Day(from))));
            table.Rows.Add(from.ToString("d") + " - " + to.AddDays(-1).ToString("d"), (to - from).Days, DBNull.Value);
            return table;
        }

        private static DataSet KeyIndicators(int practiceID)
        {
            DateTime today = DateTime.Today, month = new DateTime(today.Year, today.Month, 1), quarter = new DateTime(today.Year, (today.Month - 1) / 3 * 3 + 1, 1), year = new DateTime(today.Year, 1, 1);
            var data = new DataSet();
            data.Tables.Add(Indicators("KeyIndicatorsMonth", practiceID, month, today.AddDays(1), month.AddMonths(-1)));
            data.Tables.Add(Indicators("KeyIndicatorsQuarter", practiceID, quarter, today.AddDays(1), quarter.AddMonths(-3)));
            data.Tables.Add(Indicators("KeyIndicatorsYear", practiceID, year, today.AddDays(1), year.AddYears(-1)));
            return data;
        }

        /// <summary>
        /// A bar chart (PNG) of the charges and payments of the last six months.
        /// </summary>
        private static byte[] Chart(int practiceID)
        {
            DateTime first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-5);
            decimal[][] months = Enumerable.Range(0, 6).Select(i => new[] { Charges(practiceID, first.AddMonths(i), first.AddMonths(i + 1)), Payments(practiceID, first.AddMonths(i), first.AddMonths(i + 1)) }).ToArray();
            decimal top = Math.Max(1m, months.SelectMany(m => m).Max());
            using (var bitmap = new Bitmap(360, 180))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (var font = new Font(FontFamily.GenericSansSerif, 8f))
            using (var stream = new MemoryStream())
            {
                graphics.Clear(Color.White);
                for (int i = 0; i < 6; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        int height = (int)(months[i][j] * 140m / top);
                        graphics.FillRectangle(j == 0 ? Brushes.SteelBlue : Brushes.SeaGreen, 12 + i * 58 + j * 20, 150 - height, 18, height);
                    }
                    graphics.DrawString(first.AddMonths(i).ToString("MMM", CultureInfo.InvariantCulture), font, Brushes.Black, 14 + i * 58, 156);
                }
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Days of revenue outstanding: what patients and payers still owe (charges less payments)
        /// over the average charges per day of the last 90 days.
        /// </summary>
        private static DataTable Outstanding(int practiceID)
        {
            var table = new DataTable("DaysRevenueOutstanding");
            table.Columns.Add("DaysRevenueOutstanding", typeof(int));
            table.Columns.Add("benchmarkDRO", typeof(int));
            DateTime today = DateTime.Today.AddDays(1);
            decimal owed = Charges(practiceID, DateTime.MinValue.AddYears(1), today) - Payments(practiceID, DateTime.MinValue.AddYears(1), today);
            decimal perDay = Charges(practiceID, today.AddDays(-90), today) / 90m;
            table.Rows.Add(perDay == 0 ? 0 : (int)Math.Round(Math.Max(0, owed) / perDay), 40);
            return table;
        }

        /// <summary>
        /// The practice's own active providers that have no provider number (general's
        /// PROVIDERNUMBERS).
        /// </summary>
        private static DataTable WithoutNumbers(int practiceID)
        {
            var table = new DataTable("ProvidersWithoutNumber");
            table.Columns.Add("ProviderID", typeof(int));
            table.Columns.Add("ProviderFullName", typeof(string));
            foreach (DataRow doctor in Store.Copy("DOCTOR", Store.And(Store.Eq("PracticeID", practiceID), "External = false AND Active = true"), "LastName").Rows)
                if (Count("PROVIDERNUMBERS", Store.Eq("DoctorID", doctor["DoctorID"])) == 0)
                    table.Rows.Add(doctor["DoctorID"], Records.DoctorName(doctor));
            return table;
        }

        /// <summary>
        /// The business manager's home screen: the shared items, encounters to review, claims to
        /// send, rejected, denied or unanswered, reports and ERAs to read, payments to apply and
        /// statements to send; the key indicators, the chart and the days outstanding.
        /// </summary>
        public DashboardBusinessManagerDto GetDashboardBusinessManager(int practiceId, int userID)
        {
            Session();
            DataTable list = Shared(practiceId, userID);
            string practice = Store.Eq("PracticeID", practiceId);
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_NEED_SERVICE_LOCATIONS, Count("SERVICELOCATIONS", practice) == 0 ? 1 : 0);
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_NEED_ENCOUNTER_FORM, Count("EncounterTemplate", practice) == 0 ? 1 : 0);
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_NEED_ELECTRONIC_CLAIM_CONFIGURE, 0);
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_NEED_PATIENT_STATEMENT_CONFIGURE, 0);
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_NEED_ADJUST_CLOSINGDATE, 0);
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_COUNT_REVIEW_ENCOUNTERS, Count("ENCOUNTER", Store.And(practice, "EncounterStatusID = 2")));
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_COUNT_CLAIMS_TO_SEND, Count("CLAIM", Store.And(practice, "ClaimStatusCode = 'R' AND AssignedInsurancePolicyID IS NOT NULL")));
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_COUNT_CLAIMS_REJECTED, Count("CLAIM", Store.And(practice, "ClearinghouseProcessingStatus = 'R'")));
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_COUNT_CLAIMS_DENIED, Count("CLAIM", Store.And(practice, "CurrentPayerProcessingStatusTypeCode = 'D'")));
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_COUNT_CLAIMS_NO_RESPONSE, Count("CLAIM", Store.And(practice, "ClaimStatusCode = 'P'", "LastBillDate < " + Day(DateTime.Today.AddDays(-30)))));
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_COUNT_CLEARINGHOUSE_REPORTS_TO_REVIEW, Count("CLEARINGHOUSERESPONSE", Store.And(practice, "ReviewedFlag = false")));
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_COUNT_ERA_TO_PROCESS, Count("CLEARINGHOUSERESPONSE", Store.And(practice, "ReviewedFlag = false AND ResponseType = 33")));
            lock (Store.Sync)
                Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_COUNT_PAYMENTS_TO_APPLY, Store.Table("PAYMENT").Select(practice).Count(p => Store.Table("PAYMENTCLAIMS").Select(Store.Eq("PaymentID", p["PaymentID"])).Length == 0));
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_ONLINE_PAYMENTS_TO_APPLY, 0);
            Add(list, DashboardBusinessManagerDto._DASHBOARD_TODO_COUNT_PATIENT_STATEMENTS_TO_SEND,
                Store.Copy("PATIENT", Store.And(practice, "Active = true")).Rows.Cast<DataRow>().Count(p => (decimal)new PatientBroker().GetPatientTotalBalance((int)p["PatientID"]).Data.Tables[0].Rows[0][0] > 0));
            DataSet indicators = KeyIndicators(practiceId);
            return new DashboardBusinessManagerDtoReadWrite
            {
                ToDoList = list, KeyIndicatorMonth = indicators.Tables[0].Copy(), KeyIndicatorQuarter = indicators.Tables[1].Copy(), KeyIndicatorYear = indicators.Tables[2].Copy(),
                DaysRevenueOutstanding = Outstanding(practiceId), ProvidersWithoutNumber = WithoutNumbers(practiceId), Graphic = Chart(practiceId), TimeDataLastCrunched = DateTime.Now,
            };
        }

        /// <summary>
        /// The medical office's home screen: the shared items, today's patient appointments,
        /// rejected and handheld encounters, whether the setup wizard is done; the indicators.
        /// </summary>
        public DashboardMedicalOfficeDto GetDashboardMedicalOffice(int practiceId, int userID)
        {
            Session();
            DataTable list = Shared(practiceId, userID);
            string practice = Store.Eq("PracticeID", practiceId);
            DateTime today = DateTime.Today;
            Add(list, DashboardMedicalOfficeDto._DASHBOARD_TODO_COUNT_PATIENT_SCHEDULED_FOR_APPOINTMENTS,
                new AppointmentBroker().GetAppointmentSummary(practiceId, today, today.AddDays(1), null, "Patient").Data.Tables[0].Rows.Count);
            Add(list, DashboardMedicalOfficeDto._DASHBOARD_TODO_COUNT_REJECTED_ENCOUNTERS, Count("ENCOUNTER", Store.And(practice, "EncounterStatusID = 4")));
            Add(list, DashboardMedicalOfficeDto._DASHBOARD_TODO_COUNT_MOBILE_ENCOUNTERS, Count("MOBILEENCOUNTER", Store.And(practice, "Status = 1")));
            Add(list, DashboardMedicalOfficeDto._DASHBOARD_TODO_HAS_COMPLETED_WIZARD, true.Equals(Store.Value("PRACTICE", practiceId, "WizardComplete")) ? 1 : 0);
            Add(list, DashboardMedicalOfficeDto._DASHBOARD_TODO_COUNT_EligibilityIssue_ENCOUNTERS, 0);
            Add(list, DashboardMedicalOfficeDto._DASHBOARD_TODO_COUNT_EligibilityIssue_CLAIMS, 0);
            DataSet indicators = KeyIndicators(practiceId);
            return new DashboardMedicalOfficeDtoReadWrite
            {
                ToDoList = list, KeyIndicatorMonth = indicators.Tables[0].Copy(), KeyIndicatorQuarter = indicators.Tables[1].Copy(), KeyIndicatorYear = indicators.Tables[2].Copy(),
                DaysRevenueOutstanding = Outstanding(practiceId), ProvidersWithoutNumber = WithoutNumbers(practiceId), Graphic = Chart(practiceId), TimeDataLastCrunched = DateTime.Now,
            };
        }

        public QueryServiceResponse GetBusinessManagerKeyIndicators(int practiceId)
        {
            Session();
            return Query(KeyIndicators(practiceId));
        }

        public QueryServiceResponse GetMedicalOfficeKeyIndicators(int practiceId)
        {
            Session();
            return Query(KeyIndicators(practiceId));
        }
    }
}
