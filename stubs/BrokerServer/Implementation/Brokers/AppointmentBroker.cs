// Stands in for the broker server's AppointmentBroker (serves IAppointmentBroker from the in-memory Store).
using Norvavo.Superbill.BrokerServer.Definition.DTO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;
using DTO = Norvavo.Superbill.BrokerServer.Definition.DTO;

namespace Norvavo.Superbill.BrokerServer.Implementation
{
    public class AppointmentBroker : BrokerBase, IAppointmentBroker
    {
        private const string Appointment = "Appointment", Reasons = "AppointmentDetailReason", Resources = "AppointmentDetailResource";
        private const string Recurrence = "AppointmentRecurrence", Skipped = "AppointmentRecurrenceException", Reason = "AppointmentReason";
        private const string ReasonResource = "AppointmentReasonDefaultResource", Status = "AppointmentConfirmationStatus", Options = "CALENDAROPTIONS";
        private const string Timeblock = "Timeblock", TimeblockRecurrence = "TimeblockRecurrence", TimeblockSkipped = "TimeblockRecurrenceException";
        private const string TimeblockLocations = "TimeblockToServiceLocation", TimeblockReasons = "TimeblockToAppointmentReason";

        /// <summary>
        /// The columns each AppointmentSearchQueryDomain searches.
        /// </summary>
        private static readonly Dictionary<string, string[]> Domains = new Dictionary<string, string[]>
        {
            { "Id", new[] { "AppointmentID" } },
            { "Patient", new[] { "FullName", "PatientLastName", "PatientFirstName" } },
            { "Subject", new[] { "Subject" } },
            { "Location", new[] { "ServiceLocationName" } },
            { "Notes", new[] { "Notes" } },
            { "Resource", new[] { "ResourceNames" } },
            { "Reason", new[] { "ReasonNames" } },
            { "Status", new[] { "StatusName" } },
            { "TicketNumber", new[] { "TicketNumber" } },
        };

        private static readonly Dictionary<string, string[]> ReasonDomains = new Dictionary<string, string[]>
        {
            { "Name", new[] { "Name" } },
            { "DurationMinutes", new[] { "DefaultDurationMinutes" } },
            { "ResourceCount", new[] { "ResourceCount" } },
            { "Description", new[] { "Description" } },
        };

        private static UpdateServiceResponse Answer(string refused)
        {
            return refused == null ? new UpdateServiceResponse() : new UpdateServiceResponse(null, refused);
        }

        /// <summary>
        /// The new ids of a save, with the record's own id first (UpdateServiceResponse.GeneratedID
        /// reads the first).
        /// </summary>
        internal static IDictionary<string, int> First(IDictionary<string, int> ids, string key, int id)
        {
            var answer = new Dictionary<string, int> { { key, id } };
            foreach (var other in ids.Where(i => i.Key != key))
                answer[other.Key] = other.Value;
            return answer;
        }

        /// <summary>
        /// The range a dates table names (StartDate, EndDate; an end at midnight takes in that day).
        /// </summary>
        private static void Range(DataTable dates, out DateTime from, out DateTime to)
        {
            DataRow row = dates.Rows[0];
            from = Convert.ToDateTime(row["StartDate"]);
            to = dates.Columns.Contains("EndDate") && row["EndDate"] != DBNull.Value ? Convert.ToDateTime(row["EndDate"]) : from;
            if (to.TimeOfDay == TimeSpan.Zero)
                to = to.AddDays(1);
        }

        private static string Text(object value) => value == null || value == DBNull.Value ? "" : Convert.ToString(value);
        private static int Number(object value, int fallback) => value == null || value == DBNull.Value ? fallback : Convert.ToInt32(value);

        /// <summary>
        /// Whether the day matches a recurrence (Type D daily, W weekly, M monthly, Y yearly) of a
        /// series that starts on the first day.
        /// </summary>
        private static bool Matches(DataRow r, DateTime first, DateTime day)
        {
            switch (Text(r["Type"]))
            {
                case "D":
                    return Text(r["DailyType"]) == "W" ? day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday
                        : (day - first).Days % Math.Max(1, Number(r["DailyNumDays"], 1)) == 0;
                case "W":
                    string[] flags = { "WeeklyOnSunday", "WeeklyOnMonday", "WeeklyOnTuesday", "WeeklyOnWednesday", "WeeklyOnThursday", "WeeklyOnFriday", "WeeklyOnSaturday" };
                    bool any = flags.Any(f => true.Equals(r[f]));
                    int week = (day - first.AddDays(-(int)first.DayOfWeek)).Days / 7;
                    return week % Math.Max(1, Number(r["WeeklyNumWeeks"], 1)) == 0 && (any ? true.Equals(r[flags[(int)day.DayOfWeek]]) : day.DayOfWeek == first.DayOfWeek);
                case "M":
                    int months = (day.Year - first.Year) * 12 + day.Month - first.Month;
                    if (months % Math.Max(1, Number(r["MonthlyNumMonths"], 1)) != 0)
                        return false;
                    return Text(r["MonthlyType"]) == "T" ? Ordinal(day, Text(r["MonthlyWeekTypeOfMonth"]), Text(r["MonthlyTypeOfDay"]))
                        : day.Day == Math.Min(Number(r["MonthlyDayOfMonth"], first.Day), DateTime.DaysInMonth(day.Year, day.Month));
                case "Y":
                    if (day.Month != Number(r["YearlyMonth"], first.Month))
                        return false;
                    return Text(r["YearlyType"]) == "T" ? Ordinal(day, Text(r["YearlyDayTypeOfMonth"]), Text(r["YearlyTypeOfDay"]))
                        : day.Day == Math.Min(Number(r["YearlyDayOfMonth"], first.Day), DateTime.DaysInMonth(day.Year, day.Month));
                default:
                    return day == first;
            }
        }

        /// <summary>
        /// Whether the day is the nth (1-4, L last) day of the kind (D day, K weekday, E weekend day,
        /// S M T W R F A a weekday by name) in its month.
        /// </summary>
        private static bool Ordinal(DateTime day, string ordinal, string kind)
        {
            Func<DateTime, bool> isKind = d => kind == "D" || (kind == "K" ? d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday
                : kind == "E" ? d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday : "SMTWRFA".IndexOf(kind) == (int)d.DayOfWeek);
            if (!isKind(day))
                return false;
            DateTime[] days = Enumerable.Range(1, DateTime.DaysInMonth(day.Year, day.Month)).Select(n => new DateTime(day.Year, day.Month, n)).Where(isKind).ToArray();
            int index = ordinal == "L" ? days.Length - 1 : Number(ordinal, 1) - 1;
            return index >= 0 && index < days.Length && days[index] == day.Date;
        }

        /// <summary>
        /// The rows of a series table (appointments or time blocks) that fall in the range, one per
        /// occurrence: a recurring series is expanded by its recurrence (less the days taken out
        /// of it), each occurrence with its own dates and UniqueID ("id-date").
        /// </summary>
        private static DataTable Expand(DataTable series, string key, string recurrence, string skipped, DateTime from, DateTime to)
        {
            DataTable rows = Store.Loose(series.Clone());
            if (!rows.Columns.Contains("UniqueID"))
                rows.Columns.Add("UniqueID", typeof(string));
            lock (Store.Sync)
            {
                foreach (DataRow row in series.Rows)
                {
                    DateTime start = (DateTime)row["StartDate"], end = (DateTime)row["EndDate"];
                    DataRow rule = true.Equals(row["IsRecurring"]) ? Store.Table(recurrence).Select(Store.Eq(key, row[key])).FirstOrDefault() : null;
                    if (rule == null)
                    {
                        if (start < to && end > from)
                            rows.ImportRow(row);
                        continue;
                    }
                    var taken = new HashSet<DateTime>(Store.Table(skipped).Select(Store.Eq(key, row[key])).Select(s => ((DateTime)s["ExceptionDate"]).Date));
                    DateTime? until = rule["RangeEndDate"] as DateTime?;
                    int count = Number(rule["RangeEndOccurrences"], 0), seen = 0;
                    string range = Text(rule["RangeType"]);
                    for (DateTime day = start.Date; day < to && day <= start.Date.AddYears(10); day = day.AddDays(1))
                    {
                        if (range == "D" && until != null && day > until.Value.Date)
                            break;
                        if (!Matches(rule, start.Date, day))
                            continue;
                        if (range == "O" && count > 0 && ++seen > count)
                            break;
                        DateTime occurrence = day + start.TimeOfDay;
                        if (taken.Contains(day) || occurrence >= to || occurrence + (end - start) <= from)
                            continue;
                        rows.ImportRow(row);
                        DataRow added = rows.Rows[rows.Rows.Count - 1];
                        added["StartDate"] = occurrence;
                        added["EndDate"] = occurrence + (end - start);
                        added["UniqueID"] = row[key] + "-" + day.ToShortDateString();
                    }
                }
            }
            rows.AcceptChanges();
            return rows;
        }

        /// <summary>
        /// The practice's resources to book (AppointmentResource): its active providers (type 1)
        /// and its other resources (type 2, PRACTICERESOURCES).
        /// </summary>
        private static DataTable ResourceList(int practiceID, string filter = null)
        {
            var resources = new DataTable("AppointmentResource");
            resources.Columns.Add("AppointmentResourceTypeID", typeof(int));
            resources.Columns.Add("ResourceID", typeof(int));
            resources.Columns.Add("Name", typeof(string));
            resources.Columns.Add("DefaultEncounterTemplateID", typeof(int));
            lock (Store.Sync)
            {
                foreach (DataRow doctor in Store.Table("DOCTOR").Select(Store.And(Store.Eq("PracticeID", practiceID), "External = false AND Active = true"), "LastName, FirstName"))
                    resources.Rows.Add(1, doctor["DoctorID"], Records.DoctorName(doctor), doctor["DefaultEncounterTemplateID"]);
                foreach (DataRow resource in Store.Table("PRACTICERESOURCES").Select(Store.Eq("PracticeID", practiceID), "ResourceName"))
                    resources.Rows.Add(2, resource["PracticeResourceID"], resource["ResourceName"], null);
            }
            DataTable answer = resources.Clone();
            foreach (DataRow row in resources.Select(filter))
                answer.ImportRow(row);
            return answer;
        }

        /// <summary>
        /// A calendar that names no resource (its first load, with no resource saved) shows its
        /// default one, the first it lists.
        /// </summary>
        private static void DefaultResource(int practiceID, ref int appointmentResourceTypeID, ref int resourceID)
        {
            DataRow first = ResourceList(practiceID).Rows.Cast<DataRow>().FirstOrDefault();
            if (resourceID > 0 || first == null)
                return;
            appointmentResourceTypeID = (int)first["AppointmentResourceTypeID"];
            resourceID = (int)first["ResourceID"];
        }

        /// <summary>
        /// A resource's name and default encounter template (inside lock).
        /// </summary>
        private static object[] ResourceOf(object type, object id)
        {
            DataRow doctor = Number(type, 0) == 1 ? Records.Find("DOCTOR", id) : null;
            DataRow other = Number(type, 0) == 2 ? Records.Find("PRACTICERESOURCES", id) : null;
            return new[] { doctor != null ? Records.DoctorName(doctor) : other?["ResourceName"], doctor?["DefaultEncounterTemplateID"] };
        }

        /// <summary>
        /// Adds to resource rows (of an appointment, reason or time block) the resource's name and
        /// default encounter template.
        /// </summary>
        private static DataTable ResourceColumns(DataTable rows)
        {
            Records.Fill(rows, "Name", typeof(string), r => ResourceOf(r["AppointmentResourceTypeID"], r["ResourceID"])[0]);
            return Records.Fill(rows, "DefaultEncounterTemplateID", typeof(int), r => ResourceOf(r["AppointmentResourceTypeID"], r["ResourceID"])[1]);
        }

        private static DataTable ReasonColumns(DataTable rows)
        {
            return Store.Join(rows, Reason, "AppointmentReasonID", "Name", "DefaultDurationMinutes", "DefaultColorCode");
        }

        /// <summary>
        /// The columns the calendar and the appointment screens show from other records: the
        /// patient's name parts, case, payer scenario and authorization, the primary reason and
        /// its colour, the status name, resources and reasons as text, and the ticket number.
        /// </summary>
        private static DataTable AppointmentColumns(DataTable rows)
        {
            Store.Join(rows, "PATIENT", "PatientID", "PatientPrefix=Prefix", "PatientFirstName=FirstName", "PatientMiddleName=MiddleName",
                "PatientLastName=LastName", "PatientSuffix=Suffix");
            Records.Fill(rows, "FullName", typeof(string), r => string.Join(" ", new[] { r["PatientFirstName"], r["PatientMiddleName"], r["PatientLastName"] }.Select(Text).Where(n => n.Length > 0)));
            Store.Join(rows, "CASEDETAILS", "PatientCaseID", "PatientCaseName=Name", "PayerScenarioID");
            Store.Join(rows, "INSURANCEPOLICYAUTHORIZATIONS", "InsurancePolicyAuthorizationID", "AuthorizationNumber");
            Store.Join(rows, "ELIGIBILITYCHECKHISTORY", "EligibilityHistoryID", "EligibilityStatus");
            Store.Join(rows, "SERVICELOCATIONS", "ServiceLocationID", "ServiceLocationName=Name");
            Store.Join(rows, Status, "AppointmentConfirmationStatusCode", "StatusName=Name");
            Func<DataRow, DataRow> primary = r => Store.Table(Reasons).Select(Store.Eq("AppointmentID", r["AppointmentID"]), "PrimaryAppointment DESC")
                .Select(x => Records.Find(Reason, x["AppointmentReasonID"])).FirstOrDefault(x => x != null);
            Records.Fill(rows, "PrimaryReason", typeof(string), r => primary(r)?["Name"]);
            Records.Fill(rows, "Color", typeof(int), r => primary(r)?["DefaultColorCode"]);
            Records.Fill(rows, "ReasonNames", typeof(string), r => string.Join(", ", Store.Table(Reasons).Select(Store.Eq("AppointmentID", r["AppointmentID"]))
                .Select(x => Text(Records.Find(Reason, x["AppointmentReasonID"])?["Name"]))));
            Records.Fill(rows, "ResourceNames", typeof(string), r => string.Join(", ", Store.Table(Resources).Select(Store.Eq("AppointmentID", r["AppointmentID"]))
                .Select(x => Text(ResourceOf(x["AppointmentResourceTypeID"], x["ResourceID"])[0]))));
            Records.Fill(rows, "HasDefaultEncounterTemplate", typeof(bool), r => Store.Table(Resources).Select(Store.Eq("AppointmentID", r["AppointmentID"]))
                .Any(x => ResourceOf(x["AppointmentResourceTypeID"], x["ResourceID"])[1] != null && ResourceOf(x["AppointmentResourceTypeID"], x["ResourceID"])[1] != DBNull.Value));
            Records.Fill(rows, "AppointmentTypeDescription", typeof(string), r => r["AppointmentType"]);
            Records.Fill(rows, "TicketNumber", typeof(string), r => Convert.ToString(r["AppointmentID"]));
            if (!rows.Columns.Contains("UniqueID"))
                rows.Columns.Add("UniqueID", typeof(string));
            return rows;
        }

        /// <summary>
        /// The appointments that book one of the resource (type 1 provider) during the occurrence
        /// and are not this one; an overbooking message (a question: the client may save anyway).
        /// </summary>
        private static string Overbooked(int practiceID, object appointmentID, DateTime start, DateTime end, IEnumerable<DataRow> resources)
        {
            foreach (DataRow resource in resources.Where(r => Number(r["AppointmentResourceTypeID"], 0) == 1))
            {
                DataTable others = Store.Copy(Appointment, Store.And(Store.Eq("PracticeID", practiceID), "AppointmentID <> " + Number(appointmentID, 0),
                    Records.In("AppointmentID", Store.Copy(Resources, Store.And("AppointmentResourceTypeID = 1", Store.Eq("ResourceID", resource["ResourceID"])))
                        .Rows.Cast<DataRow>().Select(r => r["AppointmentID"]))));
                if (Expand(others, "AppointmentID", Recurrence, Skipped, start, end).Rows.Count > 0)
                {
                    lock (Store.Sync)
                        return Text(ResourceOf(1, resource["ResourceID"])[0]) + " already has an appointment at that time. Do you want to save it anyway?";
                }
            }
            return null;
        }

        private static string UserName()
        {
            lock (Store.Sync)
            {
                DataRow user = Records.Find("USERS", Session().UserId);
                return user == null ? "" : user["FirstName"] + " " + user["LastName"];
            }
        }

        /// <summary>
        /// The appointment's documents copied to another appointment (DocumentToRecordAssociation).
        /// </summary>
        private static void CopyDocuments(int from, int to)
        {
            lock (Store.Sync)
                foreach (DataRow link in Store.Table("DocumentToRecordAssociation").Select(Store.And("RecordTypeID = 3", Store.Eq("RecordID", from))))
                    Store.Add("DocumentToRecordAssociation", new { DMSDocumentID = link["DMSDocumentID"], RecordTypeID = 3, RecordID = to, IncludeWithClaim = link["IncludeWithClaim"] });
        }

        private static bool HasDocuments(int appointmentID)
        {
            return Store.Copy("DocumentToRecordAssociation", Store.And("RecordTypeID = 3", Store.Eq("RecordID", appointmentID))).Rows.Count > 0;
        }

        private const string DocumentsQuestion = "The appointment has documents attached. Do you want to copy the documents to the new appointment?";

        /// <summary>
        /// A new appointment like the stored one (its reasons and resources, no recurrence) at the
        /// dates, on the destination resource instead of the original one when they are given;
        /// answers its id.
        /// </summary>
        private static int Duplicate(int appointmentID, DateTime start, DateTime end, bool allDay, DataRow move)
        {
            DataSet copy = Store.Get(Appointment, appointmentID, Reasons, Resources);
            copy.AcceptChanges();
            foreach (DataTable table in copy.Tables)
            {
                string key = Store.Key(table.TableName);
                int next = -1;
                foreach (DataRow row in table.Rows)
                {
                    row.SetAdded();
                    row[key] = next--;
                    row["AppointmentID"] = -1;
                }
            }
            DataRow appointment = copy.Tables[Appointment].Rows[0];
            appointment["StartDate"] = start;
            appointment["EndDate"] = end;
            appointment["AllDay"] = allDay;
            appointment["IsRecurring"] = false;
            appointment["CreatedDate"] = appointment["ModifiedDate"] = DateTime.Now;
            appointment["CreatedUser"] = appointment["ModifiedUser"] = UserName();
            if (move != null)
                Move(copy.Tables[Resources], move);
            return Store.Save(copy, Appointment, Reasons, Resources)["AppointmentID"];
        }

        /// <summary>
        /// Puts the destination resource of a calendar move (AppointmentResourceTypeID, ResourceID)
        /// in place of the original one (Original...) among the resource rows.
        /// </summary>
        private static void Move(DataTable resources, DataRow move)
        {
            if (!move.Table.Columns.Contains("ResourceID") || Number(move["ResourceID"], -1) <= 0)
                return;
            if (Number(move["OriginalResourceID"], -1) == Number(move["ResourceID"], -1) && Number(move["OriginalAppointmentResourceTypeID"], -1) == Number(move["AppointmentResourceTypeID"], -1))
                return;
            foreach (DataRow row in resources.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted
                && Number(r["ResourceID"], 0) == Number(move["OriginalResourceID"], -1) && Number(r["AppointmentResourceTypeID"], 0) == Number(move["OriginalAppointmentResourceTypeID"], -1)))
            {
                row["AppointmentResourceTypeID"] = move["AppointmentResourceTypeID"];
                row["ResourceID"] = move["ResourceID"];
            }
        }

        private static void Skip(string table, string key, int id, DateTime day)
        {
            var values = new Dictionary<string, object> { { key, id }, { "ExceptionDate", day.Date } };
            Store.Add(table, values);
        }

        /// <summary>
        /// The date of the occurrence a UniqueID ("id-date") names, else the fallback's date.
        /// </summary>
        private static DateTime Occurrence(DataRow row, DateTime fallback)
        {
            string unique = row.Table.Columns.Contains("UniqueID") ? Text(row["UniqueID"]) : "";
            DateTime day;
            return unique.Contains("-") && DateTime.TryParse(unique.Substring(unique.IndexOf('-') + 1), out day) ? day.Date : fallback.Date;
        }

        public UpdateServiceResponse DeleteAppointment(int appointmentID)
        {
            Session();
            lock (Store.Sync)
            {
                if (Store.Table("ENCOUNTER").Select(Store.Eq("AppointmentID", appointmentID)).Length > 0)
                    return Answer("The appointment cannot be deleted because an encounter was made from it.");
                foreach (string child in new[] { Reasons, Resources, Recurrence, Skipped })
                {
                    foreach (DataRow row in Store.Table(child).Select(Store.Eq("AppointmentID", appointmentID)))
                        row.Delete();
                    Store.Table(child).AcceptChanges();
                }
                foreach (DataRow task in Store.Table("DocumentToRecordAssociation").Select(Store.And("RecordTypeID = 3", Store.Eq("RecordID", appointmentID))))
                    task.Delete();
                Store.Table("DocumentToRecordAssociation").AcceptChanges();
                return Answer(Store.Delete(Appointment, appointmentID));
            }
        }

        /// <summary>
        /// Takes one occurrence (the day of StartDate) out of a recurring appointment.
        /// </summary>
        public UpdateServiceResponse DeleteRecurringAppointment(int appointmentID, DataTable startDateTable)
        {
            Session();
            if (Store.Value(Appointment, appointmentID, "AppointmentID") == null)
                return Answer("The appointment no longer exists.");
            Skip(Skipped, "AppointmentID", appointmentID, Convert.ToDateTime(startDateTable.Rows[0]["StartDate"]));
            return new UpdateServiceResponse();
        }

        /// <summary>
        /// A new appointment (Appointment, its reasons, resources and recurrence) with the lists the
        /// screen offers: reasons, resources, service locations and statuses.
        /// </summary>
        public CreateServiceResponse CreateAppointmentDetail(int practiceID)
        {
            Session();
            DataSet data = Store.Blank(Appointment, Reasons, Resources, Recurrence);
            AppointmentColumns(data.Tables[Appointment]);
            ReasonColumns(data.Tables[Reasons]);
            ResourceColumns(data.Tables[Resources]);
            // The screen blanks every column of the recurrence row before filling it in.
            Store.Loose(data.Tables[Recurrence]);
            Lists(data, practiceID);
            return new CreateServiceResponse(data);
        }

        private static void Lists(DataSet data, int practiceID)
        {
            data.Tables.Add(Store.Loose(Store.Copy(Reason, Store.Eq("PracticeID", practiceID), "Name")));
            data.Tables.Add(Store.Loose(ResourceList(practiceID)));
            data.Tables.Add(ServiceLocationBroker.LocationRows(practiceID));
            data.Tables.Add(Store.Loose(Store.Copy(Status)));
        }

        /// <summary>
        /// Makes an occurrence of a recurring appointment a standalone appointment at the dates
        /// given (and takes the day out of the series); answers the new appointment's id.
        /// </summary>
        public UpdateServiceResponse CreateAppointmentBasedOnRecurringAppointment(DataTable appointment, bool copyDocuments, bool checkForDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable)
        {
            Session();
            DataRow row = appointment.Rows[0];
            int seriesID = (int)row["AppointmentID"];
            if (Store.Value(Appointment, seriesID, "AppointmentID") == null)
                return Answer("The appointment no longer exists.");
            if (checkForDocuments && HasDocuments(seriesID))
                return Answer(DocumentsQuestion);
            DateTime start = Convert.ToDateTime(row["StartDate"]);
            int id = Duplicate(seriesID, start, Convert.ToDateTime(row["EndDate"]), true.Equals(row["AllDay"]), null);
            Skip(Skipped, "AppointmentID", seriesID, Occurrence(row, start));
            if (copyDocuments)
                CopyDocuments(seriesID, id);
            return new UpdateServiceResponse(id);
        }

        /// <summary>
        /// A new appointment reason of the practice, with the resources it may book by default.
        /// </summary>
        public CreateServiceResponse CreateAppointmentReasonDetail(int practiceID)
        {
            Session();
            DataSet data = Store.Blank(Reason, ReasonResource);
            data.Tables[Reason].Columns["PracticeID"].DefaultValue = practiceID;
            ResourceColumns(data.Tables[ReasonResource]);
            data.Tables.Add(Store.Loose(ResourceList(practiceID)));
            return new CreateServiceResponse(data);
        }

        /// <summary>
        /// The practice's appointments (APPOINTMENT, one row per occurrence) between the dates, of
        /// the type given (Patient, Other or all), that match the search.
        /// </summary>
        public QueryServiceResponse GetAppointmentSummary(int practiceID, DateTime startDate, DateTime endDate, SearchCriteria sc, string appointmentType)
        {
            Session();
            string type = appointmentType == "Patient" ? "AppointmentType = 'P'" : appointmentType == "Other" ? "AppointmentType <> 'P'" : null;
            DataTable rows = Expand(Store.Copy(Appointment, Store.And(Store.Eq("PracticeID", practiceID), type)), "AppointmentID", Recurrence, Skipped, startDate, endDate);
            rows.TableName = "APPOINTMENT";
            // The appointment selector's callers read the picked row's AppointmentID at column 1
            // (UserTaskDetailTask); the others read it by name.
            rows.Columns["AppointmentID"].SetOrdinal(1);
            return Store.Search(Store.Loose(AppointmentColumns(rows)), sc, null, "StartDate", Domains);
        }

        /// <summary>
        /// The calendar of a resource (all resources for defaultAllResources, its default one for -1) at a location
        /// (all for 0 or less) between the dates: the appointments, one per occurrence, their
        /// patients, resources and providers (with the relations the calendar follows), and when
        /// asked the lists the calendar offers (resources, service locations, statuses) and the
        /// resource's time blocks.
        /// </summary>
        public QueryServiceResponse GetAppointmentsByDate(int practiceID, int appointmentResourceTypeID, int resourceID, int serviceLocationID, DataTable dates, bool loadResources, bool defaultAllResources, bool loadTimeblocks)
        {
            Session();
            DateTime from, to;
            Range(dates, out from, out to);
            if (!defaultAllResources)
                DefaultResource(practiceID, ref appointmentResourceTypeID, ref resourceID);
            bool one = resourceID > 0 && !defaultAllResources;
            string booked = one ? Records.In("AppointmentID", Store.Copy(Resources, Store.And(Store.Eq("AppointmentResourceTypeID", appointmentResourceTypeID), Store.Eq("ResourceID", resourceID)))
                .Rows.Cast<DataRow>().Select(r => r["AppointmentID"])) : null;
            DataTable appointments = AppointmentColumns(Expand(Store.Copy(Appointment, Store.And(Store.Eq("PracticeID", practiceID), booked,
                serviceLocationID > 0 ? Store.Eq("ServiceLocationID", serviceLocationID) : null)), "AppointmentID", Recurrence, Skipped, from, to));
            var ids = appointments.Rows.Cast<DataRow>().Select(r => r["AppointmentID"]).Distinct().ToArray();
            DataTable patients = Store.Loose(Store.Copy("PATIENT", Records.In("PatientID", appointments.Rows.Cast<DataRow>().Where(r => r["PatientID"] != DBNull.Value).Select(r => r["PatientID"]).Distinct()), null, "Patient"));
            DataTable resources = Store.Loose(ResourceColumns(Store.Copy(Resources, Records.In("AppointmentID", ids))));
            Records.Fill(resources, "DoctorID", typeof(int), r => Number(r["AppointmentResourceTypeID"], 0) == 1 ? r["ResourceID"] : null);
            DataTable doctors = Store.Loose(Store.Copy("DOCTOR", Records.In("DoctorID", resources.Rows.Cast<DataRow>().Where(r => r["DoctorID"] != DBNull.Value).Select(r => r["DoctorID"]).Distinct()), null, "Doctors"));
            var data = new DataSet();
            data.Tables.Add(Store.Loose(appointments));
            data.Tables.Add(patients);
            data.Tables.Add(resources);
            data.Tables.Add(doctors);
            data.Relations.Add("PatientRelation", appointments.Columns["PatientID"], patients.Columns["PatientID"], false);
            data.Relations.Add("AppointmentToResourceRelation", appointments.Columns["AppointmentID"], resources.Columns["AppointmentID"], false);
            data.Relations.Add("DoctorRelation", resources.Columns["DoctorID"], doctors.Columns["DoctorID"], false);
            if (loadResources)
            {
                data.Tables.Add(Store.Loose(ResourceList(practiceID)));
                data.Tables.Add(ServiceLocationBroker.LocationRows(practiceID));
                data.Tables.Add(Store.Loose(Store.Copy(Status)));
            }
            if (loadTimeblocks)
                AddTimeblocks(data, practiceID, appointmentResourceTypeID, one ? resourceID : -1, from, to);
            return Query(data);
        }

        /// <summary>
        /// The appointment (its occurrence rows as the screen edits them) with its reasons,
        /// resources and recurrence and the lists the screen offers.
        /// </summary>
        public QueryServiceResponse GetAppointmentDetail(int appointmentID, int practiceID)
        {
            Session();
            DataSet data = Store.Get(Appointment, appointmentID, Reasons, Resources, Recurrence);
            if (data.Tables[Appointment].Rows.Count == 0)
                return QueryRefused("The appointment no longer exists.");
            AppointmentColumns(data.Tables[Appointment]);
            // The key of the calendar's entry for it (a single appointment's is its id), which the
            // calendar replaces once the screen has saved it.
            Records.Fill(data.Tables[Appointment], "UniqueID", typeof(string), r => Convert.ToString(r["AppointmentID"]));
            ReasonColumns(data.Tables[Reasons]);
            ResourceColumns(data.Tables[Resources]);
            Store.Editable(data);
            Store.Loose(data.Tables[Recurrence]);
            Lists(data, practiceID);
            return Query(data);
        }

        public QueryServiceResponse GetAppointmentEncounterTemplates(int[] appointments) => throw Uncalled();

        public QueryServiceResponse GetAppointmentReasonSummary(int practiceID, SearchCriteria sc)
        {
            Session();
            DataTable reasons = Store.Copy(Reason, Store.Eq("PracticeID", practiceID), "Name");
            Records.Fill(reasons, "ResourceCount", typeof(int), r => Store.Table(ReasonResource).Select(Store.Eq("AppointmentReasonID", r["AppointmentReasonID"])).Length);
            return Store.Search(Store.Loose(reasons), sc, null, "Name", ReasonDomains);
        }

        public QueryServiceResponse GetAppointmentReasonDetail(int practiceID, int appointmentReasonID)
        {
            Session();
            DataSet data = Store.Get(Reason, appointmentReasonID, ReasonResource);
            if (data.Tables[Reason].Rows.Count == 0)
                return QueryRefused("The appointment reason no longer exists.");
            ResourceColumns(data.Tables[ReasonResource]);
            Store.Editable(data);
            data.Tables.Add(Store.Loose(ResourceList(practiceID)));
            return Query(data);
        }

        /// <summary>
        /// Moves an appointment (a calendar drag): new dates, the destination resource for the
        /// original one; for a whole series with modifyTimeOnly, the series keeps its first day
        /// and takes the new times.
        /// </summary>
        public UpdateServiceResponse UpdateAppointmentDate(DataTable data, bool modifyTimeOnly, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable)
        {
            Session();
            DataRow move = data.Rows[0];
            int id = (int)move["AppointmentID"];
            DataSet stored = Store.Get(Appointment, id, Resources);
            if (stored.Tables[Appointment].Rows.Count == 0)
                return Answer("The appointment no longer exists.");
            DataRow appointment = stored.Tables[Appointment].Rows[0];
            DateTime start = Convert.ToDateTime(move["StartDate"]), end = Convert.ToDateTime(move["EndDate"]);
            if (modifyTimeOnly && true.Equals(appointment["IsRecurring"]))
            {
                DateTime first = ((DateTime)appointment["StartDate"]).Date;
                end = first + start.TimeOfDay + (end - start);
                start = first + start.TimeOfDay;
            }
            Move(stored.Tables[Resources], move);
            if (!forceSaveWithOverbooking)
            {
                string question = Overbooked((int)appointment["PracticeID"], id, start, end, stored.Tables[Resources].Rows.Cast<DataRow>());
                if (question != null)
                    return Answer(question);
            }
            appointment["StartDate"] = start;
            appointment["EndDate"] = end;
            appointment["AllDay"] = move.Table.Columns.Contains("AllDay") && true.Equals(move["AllDay"]);
            if (move.Table.Columns.Contains("AppointmentConfirmationStatusCode") && move["AppointmentConfirmationStatusCode"] != DBNull.Value)
                appointment["AppointmentConfirmationStatusCode"] = move["AppointmentConfirmationStatusCode"];
            appointment["ModifiedDate"] = DateTime.Now;
            appointment["ModifiedUser"] = UserName();
            Store.Save(stored, Appointment, Resources);
            return new UpdateServiceResponse(id);
        }

        public UpdateServiceResponse UpdateAppointmentStatus(int appointmentID, string appointmentConfirmationStatusCode)
        {
            Session();
            return Store.Update(Appointment, Store.Eq("AppointmentID", appointmentID), new { AppointmentConfirmationStatusCode = appointmentConfirmationStatusCode, ModifiedDate = DateTime.Now }) == 0
                ? Answer("The appointment no longer exists.") : new UpdateServiceResponse(appointmentID);
        }

        /// <summary>
        /// Saves an occurrence of a recurring appointment, edited on its own, as a new standalone
        /// appointment and takes its day out of the series; answers the new id.
        /// </summary>
        public UpdateServiceResponse AddAppointmentFromRecurringDetail(DataSet data, bool copyDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable)
        {
            Session();
            DataRow row = data.Tables[Appointment].Rows[0];
            int seriesID = (int)row["AppointmentID", row.RowState == DataRowState.Added ? DataRowVersion.Current : DataRowVersion.Original];
            DataSet copy = data.Copy();
            copy.AcceptChanges();
            if (copy.Tables.Contains(Recurrence))
                copy.Tables[Recurrence].Clear();
            foreach (string name in new[] { Appointment, Reasons, Resources })
            {
                DataTable table = copy.Tables[name];
                if (table == null)
                    continue;
                string key = Store.Key(name);
                table.Columns[key].ReadOnly = false;
                table.Columns[key].AutoIncrement = false;
                int next = -1;
                foreach (DataRow added in table.Rows)
                {
                    added.SetAdded();
                    added[key] = next--;
                    added["AppointmentID"] = -1;
                }
            }
            DataRow appointment = copy.Tables[Appointment].Rows[0];
            appointment["IsRecurring"] = false;
            if (!forceSaveWithOverbooking && copy.Tables.Contains(Resources))
            {
                string question = Overbooked((int)appointment["PracticeID"], seriesID, (DateTime)appointment["StartDate"], (DateTime)appointment["EndDate"], copy.Tables[Resources].Rows.Cast<DataRow>());
                if (question != null)
                    return Answer(question);
            }
            appointment["CreatedDate"] = appointment["ModifiedDate"] = DateTime.Now;
            appointment["CreatedUser"] = appointment["ModifiedUser"] = UserName();
            int id = Store.Save(copy, Appointment, Reasons, Resources)["AppointmentID"];
            Skip(Skipped, "AppointmentID", seriesID, Occurrence(row, (DateTime)row["StartDate"]));
            if (copyDocuments)
                CopyDocuments(seriesID, id);
            return new UpdateServiceResponse(id);
        }

        /// <summary>
        /// Saves an appointment with its reasons, resources and recurrence (a series when it has
        /// one); asks before overbooking a provider. Answers the appointment's id first.
        /// </summary>
        public UpdateServiceResponse UpdateAppointmentDetail(DataSet data, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable)
        {
            Session();
            DataRow appointment = data.Tables[Appointment].Rows[0];
            if (!forceSaveWithOverbooking && data.Tables.Contains(Resources))
            {
                string question = Overbooked((int)appointment["PracticeID"], appointment["AppointmentID"], (DateTime)appointment["StartDate"], (DateTime)appointment["EndDate"],
                    data.Tables[Resources].Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted));
                if (question != null)
                    return Answer(question);
            }
            string user = UserName();
            if (appointment.RowState == DataRowState.Added)
            {
                appointment["CreatedDate"] = DateTime.Now;
                appointment["CreatedUser"] = user;
            }
            appointment["ModifiedDate"] = DateTime.Now;
            appointment["ModifiedUser"] = user;
            appointment["IsRecurring"] = data.Tables.Contains(Recurrence) && data.Tables[Recurrence].Rows.Cast<DataRow>().Any(r => r.RowState != DataRowState.Deleted);
            IDictionary<string, int> ids = Store.Save(data, Appointment, Reasons, Resources, Recurrence);
            return new UpdateServiceResponse(First(ids, "AppointmentID", (int)appointment["AppointmentID"]));
        }

        public UpdateServiceResponse UpdateAppointmentReasonDetail(DataSet data)
        {
            Session();
            IDictionary<string, int> ids = Store.Save(data, Reason, ReasonResource);
            DataRow reason = data.Tables[Reason].Rows.Cast<DataRow>().FirstOrDefault(r => r.RowState != DataRowState.Deleted);
            return new UpdateServiceResponse(reason == null ? ids : First(ids, "AppointmentReasonID", (int)reason["AppointmentReasonID"]));
        }

        /// <summary>
        /// The practice's calendar options (table Practice).
        /// </summary>
        public QueryServiceResponse GetCalendarOptions(int practiceID)
        {
            Session();
            DataTable options = Store.Copy(Options, Store.Eq("PracticeID", practiceID), null, "Practice");
            return options.Rows.Count == 0 ? QueryRefused("The practice has no calendar options.") : Query(options);
        }

        public UpdateServiceResponse UpdateCalendarOptions(DataSet data)
        {
            Session();
            if (data.Tables.Contains("Practice"))
                data.Tables["Practice"].TableName = Options;
            return new UpdateServiceResponse(Store.Save(data, Options));
        }

        /// <summary>
        /// Deletes a reason that no appointment books; its default resources and time block rules go.
        /// </summary>
        public UpdateServiceResponse DeleteAppointmentReason(int appointmentReasonID)
        {
            Session();
            lock (Store.Sync)
            {
                if (Store.Table(Reasons).Select(Store.Eq("AppointmentReasonID", appointmentReasonID)).Length > 0)
                    return Answer("The appointment reason cannot be deleted because appointments use it.");
                foreach (string child in new[] { ReasonResource, TimeblockReasons })
                {
                    foreach (DataRow row in Store.Table(child).Select(Store.Eq("AppointmentReasonID", appointmentReasonID)))
                        row.Delete();
                    Store.Table(child).AcceptChanges();
                }
                return Answer(Store.Delete(Reason, appointmentReasonID));
            }
        }

        /// <summary>
        /// Copies an appointment (a calendar copy and paste) to the dates and resource given;
        /// answers the copy's id.
        /// </summary>
        public UpdateServiceResponse CopyAppointment(DataTable appointment, bool copyDocuments, bool checkForDocuments, bool forceSaveWithOverbooking, bool forceSaveWithTimeblockViolation, DataTable clientDateTable)
        {
            Session();
            DataRow row = appointment.Rows[0];
            int sourceID = (int)row["AppointmentID"];
            DataSet source = Store.Get(Appointment, sourceID, Resources);
            if (source.Tables[Appointment].Rows.Count == 0)
                return Answer("The appointment no longer exists.");
            if (checkForDocuments && HasDocuments(sourceID))
                return Answer(DocumentsQuestion);
            DateTime start = Convert.ToDateTime(row["StartDate"]), end = Convert.ToDateTime(row["EndDate"]);
            if (!forceSaveWithOverbooking)
            {
                Move(source.Tables[Resources], row);
                string question = Overbooked((int)source.Tables[Appointment].Rows[0]["PracticeID"], -1, start, end, source.Tables[Resources].Rows.Cast<DataRow>());
                if (question != null)
                    return Answer(question);
            }
            int id = Duplicate(sourceID, start, end, true.Equals(row["AllDay"]), row);
            if (copyDocuments)
                CopyDocuments(sourceID, id);
            return new UpdateServiceResponse(id);
        }

        public QueryServiceResponse GetServiceLocations(int practiceID)
        {
            Session();
            return Query(ServiceLocationBroker.LocationRows(practiceID));
        }

        /// <summary>
        /// The time blocks of the resource (all for -1) in the range, one per occurrence, with the
        /// locations they allow (TimeblockToServiceLocationRelation) and their colour.
        /// </summary>
        private static void AddTimeblocks(DataSet data, int practiceID, int appointmentResourceTypeID, int resourceID, DateTime from, DateTime to)
        {
            DataTable blocks = Expand(Store.Copy(Timeblock, Store.And(Store.Eq("PracticeID", practiceID), resourceID > 0
                ? Store.And(Store.Eq("AppointmentResourceTypeID", appointmentResourceTypeID), Store.Eq("ResourceID", resourceID)) : null)), "TimeblockID", TimeblockRecurrence, TimeblockSkipped, from, to);
            Records.Fill(blocks, "Color", typeof(int), r => r["TimeblockColor"]);
            DataTable locations = Store.Loose(Store.Copy(TimeblockLocations, Records.In("TimeblockID", blocks.Rows.Cast<DataRow>().Select(r => r["TimeblockID"]).Distinct())));
            data.Tables.Add(blocks);
            data.Tables.Add(locations);
            data.Relations.Add("TimeblockToServiceLocationRelation", blocks.Columns["TimeblockID"], locations.Columns["TimeblockID"], false);
        }

        /// <summary>
        /// The names and colours of the resource's time blocks (TimeblockNames), for the legend.
        /// </summary>
        public QueryServiceResponse GetDistinctTimeblockNames(int practiceID, int resourceID, int appointmentResourceTypeID)
        {
            Session();
            var names = new DataTable("TimeblockNames");
            names.Columns.Add("TimeblockName", typeof(string));
            names.Columns.Add("TimeblockColor", typeof(int));
            foreach (var block in Store.Copy(Timeblock, Store.And(Store.Eq("PracticeID", practiceID), Store.Eq("ResourceID", resourceID), Store.Eq("AppointmentResourceTypeID", appointmentResourceTypeID)), "TimeblockName")
                .Rows.Cast<DataRow>().Select(r => new { Name = Text(r["TimeblockName"]), Color = r["TimeblockColor"] }).Distinct())
                names.Rows.Add(block.Name, block.Color);
            return Query(names);
        }

        /// <summary>
        /// The lists a time block screen offers: locations, reasons and the block's resource.
        /// </summary>
        private static DataSet TimeblockData(DataSet data, int practiceID, object type, object resource)
        {
            Store.Join(data.Tables[TimeblockLocations], "SERVICELOCATIONS", "ServiceLocationID", "Name");
            ReasonColumns(data.Tables[TimeblockReasons]);
            Store.Editable(data);
            // The screen blanks every column of the recurrence row before filling it in.
            Store.Loose(data.Tables[TimeblockRecurrence]);
            data.Tables.Add(ServiceLocationBroker.LocationRows(practiceID));
            data.Tables.Add(Store.Loose(Store.Copy(Reason, Store.Eq("PracticeID", practiceID), "Name")));
            data.Tables.Add(Store.Loose(ResourceList(practiceID, Store.And(Store.Eq("AppointmentResourceTypeID", type), Store.Eq("ResourceID", resource)))));
            return data;
        }

        public CreateServiceResponse CreateTimeblockDetail(int practiceID)
        {
            Session();
            DataSet data = Store.Blank(Timeblock, TimeblockRecurrence, TimeblockLocations, TimeblockReasons);
            data.Tables[Timeblock].Columns.Add("UniqueID", typeof(string));
            return new CreateServiceResponse(TimeblockData(data, practiceID, null, null));
        }

        public QueryServiceResponse GetTimeblockDetail(int timeblockID, int practiceID)
        {
            Session();
            DataSet data = Store.Get(Timeblock, timeblockID, TimeblockRecurrence, TimeblockLocations, TimeblockReasons);
            if (data.Tables[Timeblock].Rows.Count == 0)
                return QueryRefused("The time block no longer exists.");
            DataRow block = data.Tables[Timeblock].Rows[0];
            data.Tables[Timeblock].Columns.Add("UniqueID", typeof(string));
            return Query(TimeblockData(data, practiceID, block["AppointmentResourceTypeID"], block["ResourceID"]));
        }

        /// <summary>
        /// The time block calendar of a resource (its default one for -1) between the dates (table Timeblock, one row per
        /// occurrence) and, when asked, the resource list.
        /// </summary>
        public QueryServiceResponse GetTimeblocksByDate(int practiceID, int appointmentResourceTypeID, int resourceID, DataTable dates, bool loadResources)
        {
            Session();
            DateTime from, to;
            Range(dates, out from, out to);
            DefaultResource(practiceID, ref appointmentResourceTypeID, ref resourceID);
            var data = new DataSet();
            AddTimeblocks(data, practiceID, appointmentResourceTypeID, resourceID, from, to);
            if (loadResources)
                data.Tables.Add(Store.Loose(ResourceList(practiceID)));
            return Query(data);
        }

        /// <summary>
        /// Saves a time block with its recurrence, locations and reasons; answers its id first.
        /// </summary>
        public UpdateServiceResponse UpdateTimeblockDetail(DataSet data, bool forceSaveWithOverbooking, DataTable clientDateTable)
        {
            Session();
            DataRow block = data.Tables[Timeblock].Rows[0];
            block["IsRecurring"] = data.Tables.Contains(TimeblockRecurrence) && data.Tables[TimeblockRecurrence].Rows.Cast<DataRow>().Any(r => r.RowState != DataRowState.Deleted);
            IDictionary<string, int> ids = Store.Save(data, Timeblock, TimeblockRecurrence, TimeblockLocations, TimeblockReasons);
            return new UpdateServiceResponse(First(ids, "TimeblockID", (int)block["TimeblockID"]));
        }

        public UpdateServiceResponse DeleteTimeblock(int timeblockID)
        {
            Session();
            lock (Store.Sync)
            {
                foreach (string child in new[] { TimeblockRecurrence, TimeblockSkipped, TimeblockLocations, TimeblockReasons })
                {
                    foreach (DataRow row in Store.Table(child).Select(Store.Eq("TimeblockID", timeblockID)))
                        row.Delete();
                    Store.Table(child).AcceptChanges();
                }
                return Answer(Store.Delete(Timeblock, timeblockID));
            }
        }

        public UpdateServiceResponse DeleteRecurringTimeblock(int timeblockID, DataTable startDateTable)
        {
            Session();
            if (Store.Value(Timeblock, timeblockID, "TimeblockID") == null)
                return Answer("The time block no longer exists.");
            Skip(TimeblockSkipped, "TimeblockID", timeblockID, Convert.ToDateTime(startDateTable.Rows[0]["StartDate"]));
            return new UpdateServiceResponse();
        }

        /// <summary>
        /// Moves a time block (new dates, the destination resource); a whole series with
        /// modifyTimeOnly keeps its first day and takes the new times.
        /// </summary>
        public UpdateServiceResponse UpdateTimeblockDate(DataTable data, bool modifyTimeOnly, bool forceSaveWithOverbooking, DataTable clientDateTable)
        {
            Session();
            DataRow move = data.Rows[0];
            int id = (int)move["TimeblockID"];
            DataSet stored = Store.Get(Timeblock, id);
            if (stored.Tables[0].Rows.Count == 0)
                return Answer("The time block no longer exists.");
            DataRow block = stored.Tables[0].Rows[0];
            DateTime start = Convert.ToDateTime(move["StartDate"]), end = Convert.ToDateTime(move["EndDate"]);
            if (modifyTimeOnly && true.Equals(block["IsRecurring"]))
            {
                DateTime first = ((DateTime)block["StartDate"]).Date;
                end = first + start.TimeOfDay + (end - start);
                start = first + start.TimeOfDay;
            }
            block["StartDate"] = start;
            block["EndDate"] = end;
            if (move.Table.Columns.Contains("AllDay") && move["AllDay"] != DBNull.Value)
                block["AllDay"] = move["AllDay"];
            if (move.Table.Columns.Contains("ResourceID") && Number(move["ResourceID"], -1) > 0)
            {
                block["AppointmentResourceTypeID"] = move["AppointmentResourceTypeID"];
                block["ResourceID"] = move["ResourceID"];
            }
            Store.Save(stored, Timeblock);
            return new UpdateServiceResponse(id);
        }

        /// <summary>
        /// A new time block like the stored one (locations and reasons, no recurrence) at the dates
        /// and on the resource given; answers its id.
        /// </summary>
        private static int DuplicateTimeblock(int timeblockID, DataRow at)
        {
            DataSet copy = Store.Get(Timeblock, timeblockID, TimeblockLocations, TimeblockReasons);
            copy.AcceptChanges();
            foreach (DataTable table in copy.Tables)
            {
                string key = Store.Key(table.TableName);
                int next = -1;
                foreach (DataRow row in table.Rows)
                {
                    row.SetAdded();
                    row[key] = next--;
                    row["TimeblockID"] = -1;
                }
            }
            DataRow block = copy.Tables[Timeblock].Rows[0];
            block["StartDate"] = at["StartDate"];
            block["EndDate"] = at["EndDate"];
            block["IsRecurring"] = false;
            if (at.Table.Columns.Contains("AllDay") && at["AllDay"] != DBNull.Value)
                block["AllDay"] = at["AllDay"];
            if (at.Table.Columns.Contains("ResourceID") && Number(at["ResourceID"], -1) > 0)
            {
                block["AppointmentResourceTypeID"] = at["AppointmentResourceTypeID"];
                block["ResourceID"] = at["ResourceID"];
            }
            return Store.Save(copy, Timeblock, TimeblockLocations, TimeblockReasons)["TimeblockID"];
        }

        public UpdateServiceResponse CreateTimeblockBasedOnRecurringAppointment(DataTable timeblock, bool copyDocuments, bool checkForDocuments, bool forceSaveWithOverbooking, DataTable clientDateTable)
        {
            Session();
            DataRow row = timeblock.Rows[0];
            int seriesID = (int)row["TimeblockID"];
            if (Store.Value(Timeblock, seriesID, "TimeblockID") == null)
                return Answer("The time block no longer exists.");
            int id = DuplicateTimeblock(seriesID, row);
            Skip(TimeblockSkipped, "TimeblockID", seriesID, Convert.ToDateTime(row["StartDate"]));
            return new UpdateServiceResponse(id);
        }

        public UpdateServiceResponse CopyTimeblock(DataTable timeblock, bool copyDocuments, bool checkForDocuments, bool forceSaveWithOverbooking, DataTable clientDateTable)
        {
            Session();
            DataRow row = timeblock.Rows[0];
            int sourceID = (int)row["TimeblockID"];
            if (Store.Value(Timeblock, sourceID, "TimeblockID") == null)
                return Answer("The time block no longer exists.");
            return new UpdateServiceResponse(DuplicateTimeblock(sourceID, row));
        }

        /// <summary>
        /// Saves an occurrence of a recurring time block, edited on its own, as a new time block
        /// and takes its day out of the series; answers the new id.
        /// </summary>
        public UpdateServiceResponse AddTimeblockFromRecurringDetail(DataSet data, bool forceSaveWithOverbooking, DataTable clientDateTable)
        {
            Session();
            DataRow row = data.Tables[Timeblock].Rows[0];
            int seriesID = (int)row["TimeblockID", row.RowState == DataRowState.Added ? DataRowVersion.Current : DataRowVersion.Original];
            DataSet copy = data.Copy();
            copy.AcceptChanges();
            if (copy.Tables.Contains(TimeblockRecurrence))
                copy.Tables[TimeblockRecurrence].Clear();
            foreach (string name in new[] { Timeblock, TimeblockLocations, TimeblockReasons })
            {
                DataTable table = copy.Tables[name];
                if (table == null)
                    continue;
                string key = Store.Key(name);
                table.Columns[key].ReadOnly = false;
                table.Columns[key].AutoIncrement = false;
                int next = -1;
                foreach (DataRow added in table.Rows)
                {
                    added.SetAdded();
                    added[key] = next--;
                    added["TimeblockID"] = -1;
                }
            }
            copy.Tables[Timeblock].Rows[0]["IsRecurring"] = false;
            int id = Store.Save(copy, Timeblock, TimeblockLocations, TimeblockReasons)["TimeblockID"];
            Skip(TimeblockSkipped, "TimeblockID", seriesID, Occurrence(row, (DateTime)row["StartDate"]));
            return new UpdateServiceResponse(id);
        }

        private const string Batch = "ENCOUNTERFORMBATCH", BatchDocument = "ENCOUNTERFORMDOCUMENT";

        /// <summary>
        /// The patient appointments an encounter form batch covers: those of the parameters'
        /// practice between the dates, of the patient, payer scenario, location and resource when
        /// given, or the one appointment named; one row per occurrence with its provider and form.
        /// </summary>
        private static List<object[]> BatchAppointments(DataTable parameters)
        {
            var found = new List<object[]>();
            foreach (DataRow p in parameters.Rows)
            {
                DateTime from = Convert.ToDateTime(p["StartDate"]), to = p["EndDate"] == DBNull.Value ? from.AddDays(1) : Convert.ToDateTime(p["EndDate"]);
                if (to.TimeOfDay == TimeSpan.Zero)
                    to = to.AddDays(1);
                Func<string, object> value = c => p.Table.Columns.Contains(c) && p[c] != DBNull.Value && Convert.ToInt32(p[c]) > 0 ? p[c] : null;
                string booked = value("ResourceID") == null ? null : Records.In("AppointmentID", Store.Copy(Resources, Store.And(Store.Eq("AppointmentResourceTypeID", value("AppointmentResourceTypeID") ?? 1),
                    Store.Eq("ResourceID", value("ResourceID")))).Rows.Cast<DataRow>().Select(r => r["AppointmentID"]));
                DataTable appointments = AppointmentColumns(Expand(Store.Copy(Appointment, Store.And("AppointmentType = 'P'", Store.Eq("PracticeID", p["PracticeID"]), booked,
                    value("AppointmentID") == null ? null : Store.Eq("AppointmentID", value("AppointmentID")), value("PatientID") == null ? null : Store.Eq("PatientID", value("PatientID")),
                    value("ServiceLocationID") == null ? null : Store.Eq("ServiceLocationID", value("ServiceLocationID")))), "AppointmentID", Recurrence, Skipped, from, to));
                lock (Store.Sync)
                    foreach (DataRow a in appointments.Select(value("PayerScenarioID") == null ? null : Store.Eq("PayerScenarioID", value("PayerScenarioID")), "StartDate"))
                    {
                        DataRow doctor = Store.Table(Resources).Select(Store.And(Store.Eq("AppointmentID", a["AppointmentID"]), "AppointmentResourceTypeID = 1"))
                            .Select(r => Records.Find("DOCTOR", r["ResourceID"])).FirstOrDefault(d => d != null);
                        found.Add(new[] { a["AppointmentID"], a["StartDate"], a["EndDate"], doctor?["DoctorID"], value("EncounterTemplateID") ?? doctor?["DefaultEncounterTemplateID"], doctor });
                    }
            }
            return found;
        }

        /// <summary>
        /// The providers of the batch's appointments that have no encounter form to print.
        /// </summary>
        public QueryServiceResponse GetProvidersWithoutEncounterForms(DataTable parameter)
        {
            Session();
            DataTable doctors = Store.Copy("DOCTOR", Records.In("DoctorID", BatchAppointments(parameter).Where(a => a[3] != null && (a[4] == null || a[4] == DBNull.Value)).Select(a => a[3]).Distinct()), "LastName, FirstName", "DOCTORS");
            return Query(Store.Loose(doctors));
        }

        private static int NewBatch(IEnumerable<object[]> documents, int practiceID)
        {
            lock (Store.Sync)
            {
                int batch = Store.Add(Batch, new { PracticeID = practiceID, CreatedDate = DateTime.Now, CreatedUserID = Session().UserId });
                foreach (object[] d in documents)
                    Store.Add(BatchDocument, new { DocumentBatchID = batch, AppointmentID = d[0], StartDate = d[1], EndDate = d[2], DoctorID = d[3], EncounterTemplateID = d[4] });
                return batch;
            }
        }

        /// <summary>
        /// A batch of encounter forms, one per appointment the parameters cover whose provider has
        /// a form; answers the batch's id.
        /// </summary>
        public UpdateServiceResponse CreateAppointmentBatch(DataTable parameters, TimeZone clientTimezone)
        {
            Session();
            List<object[]> documents = BatchAppointments(parameters).Where(a => a[4] != null && a[4] != DBNull.Value).ToList();
            if (documents.Count == 0)
                return Answer("There are no appointments with encounter forms to print.");
            return new UpdateServiceResponse(NewBatch(documents, Convert.ToInt32(parameters.Rows[0]["PracticeID"])));
        }

        /// <summary>
        /// A batch of blank encounter forms, one per template.
        /// </summary>
        public UpdateServiceResponse CreateAppointmentBatchForTemplate(int[] encounterTemplates)
        {
            Session();
            DataTable templates = Store.Copy("EncounterTemplate", Records.In("EncounterTemplateID", encounterTemplates));
            if (templates.Rows.Count == 0)
                return Answer("The encounter forms no longer exist.");
            return new UpdateServiceResponse(NewBatch(templates.Rows.Cast<DataRow>().Select(t => new object[] { null, null, null, null, t["EncounterTemplateID"] }), (int)templates.Rows[0]["PracticeID"]));
        }

        public QueryServiceResponse GetAppointmentDocumentsByBatch(int documentBatchID, int practiceID) => GetAppointmentDocumentsByBatch(documentBatchID, practiceID, null);

        /// <summary>
        /// The batch's forms (DocumentBatchDetail) with the patient's and the provider's name parts
        /// (Provider...), of which the printing controller makes their names, the times, the
        /// location and the parameters of the appointment's selection (its start).
        /// </summary>
        public QueryServiceResponse GetAppointmentDocumentsByBatch(int documentBatchID, int practiceID, string orderByColumn)
        {
            Session();
            DataTable documents = Store.Copy(BatchDocument, Store.Eq("DocumentBatchID", documentBatchID), "StartDate, DocumentID", "DocumentBatchDetail");
            Store.Join(documents, Appointment, "AppointmentID", "PatientID", "ServiceLocationID");
            Store.Join(documents, "PATIENT", "PatientID", "Prefix", "FirstName", "MiddleName", "LastName", "Suffix");
            Store.Join(documents, "SERVICELOCATIONS", "ServiceLocationID", "ServiceLocationName=Name");
            Store.Join(documents, "DOCTOR", "DoctorID", "ProviderPrefix=Prefix", "ProviderFirstName=FirstName", "ProviderMiddleName=MiddleName", "ProviderLastName=LastName", "ProviderSuffix=Suffix", "ProviderDegree=Degree");
            Records.Fill(documents, "AppointmentStartTime", typeof(DateTime), r => r["StartDate"]);
            Records.Fill(documents, "AppointmentEndTime", typeof(DateTime), r => r["EndDate"]);
            Records.Fill(documents, "DocumentParameters", typeof(string), r => r["StartDate"] == DBNull.Value ? null
                : "<selection StartDate=\"" + ((DateTime)r["StartDate"]).ToString("s", CultureInfo.InvariantCulture) + "\" />");
            string sort = orderByColumn != null && orderByColumn.IndexOf("LastName", StringComparison.OrdinalIgnoreCase) >= 0 ? "LastName, FirstName, StartDate" : "StartDate, LastName, FirstName";
            DataTable answer = documents.Clone();
            foreach (DataRow row in documents.Select(null, sort))
                answer.ImportRow(row);
            return Query(Store.Loose(answer));
        }

        /// <summary>
        /// The forms of the batch (PrintingFormDetails: a form is an encounter template).
        /// </summary>
        public QueryServiceResponse GetDistinctPrintingFormsByBatch(int documentBatchID)
        {
            Session();
            return Query(Forms(Store.Copy(BatchDocument, Store.Eq("DocumentBatchID", documentBatchID)).Rows.Cast<DataRow>().Select(r => r["EncounterTemplateID"]).Distinct()));
        }

        /// <summary>
        /// The encounter forms' layouts: an SVG page per template, listing its procedures and
        /// diagnoses by category, with the fields a document's data fills in.
        /// </summary>
        private static DataTable Forms(IEnumerable<object> templateIDs)
        {
            DataTable forms = Store.Copy("EncounterTemplate", Records.In("EncounterTemplateID", templateIDs.Where(t => t != null && t != DBNull.Value)), "EncounterTemplateID", "PrintingFormDetails");
            Records.Fill(forms, "PrintingFormID", typeof(int), r => r["EncounterTemplateID"]);
            Records.Fill(forms, "PrintingFormDetailsID", typeof(int), r => r["EncounterTemplateID"]);
            Records.Fill(forms, "SVGDefinitionID", typeof(int), r => r["EncounterTemplateID"]);
            Records.Fill(forms, "SVGTransform", typeof(bool), r => false);
            return Store.Loose(Records.Fill(forms, "SVGDefinition", typeof(string), r => Svg((int)r["EncounterTemplateID"], null)));
        }

        private static string Escape(object text) => System.Security.SecurityElement.Escape(Text(text));

        /// <summary>
        /// An encounter form page: the template's name, the data fields (EncounterForm.1.id) and the
        /// template's procedure and diagnosis lines (inside lock).
        /// </summary>
        private static string Svg(int templateID, System.Xml.XmlDocument data)
        {
            var svg = new System.Text.StringBuilder("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"816\" height=\"1056\" viewBox=\"0 0 816 1056\">");
            Action<int, int, int, object> line = (x, y, size, text) => svg.AppendFormat("<text x=\"{0}\" y=\"{1}\" font-family=\"Arial\" font-size=\"{2}\">{3}</text>", x, y, size, Escape(text));
            line(40, 50, 18, Records.Find("EncounterTemplate", templateID)?["Name"]);
            int y = 80;
            if (data != null)
                foreach (System.Xml.XmlElement field in data.SelectNodes("formData/page/data"))
                    line(40, y += 18, 11, field.GetAttribute("label") + ": " + field.InnerText);
            int top = y + 30;
            y = top;
            foreach (var category in Store.Table("TemplateProcedures").Select(Store.Eq("EncounterTemplateID", templateID), "ProcedureCategoryID, TemplateProcedureID").GroupBy(p => Text(p["ProcedureCategoryName"])))
            {
                line(40, y += 24, 12, category.Key);
                foreach (DataRow p in category)
                    line(48, y += 16, 10, "[ ] " + p["ProcedureCode"] + "  " + p["ProcedureDescription"]);
            }
            y = top;
            foreach (var category in Store.Table("TEMPLATEDIAGNOSES").Select(Store.Eq("EncounterTemplateID", templateID), "DiagnosisCategoryID, TemplateDiagnosisID").GroupBy(d => Text(d["DiagnosisCategoryName"])))
            {
                line(430, y += 24, 12, category.Key);
                foreach (DataRow d in category)
                    line(438, y += 16, 10, "[ ] " + d["DiagnosisCode"] + "  " + d["DiagnosisDescription"]);
            }
            return svg.Append("</svg>").ToString();
        }

        /// <summary>
        /// A form's data (formData/page/data, one field per id) from its appointment.
        /// </summary>
        private static System.Xml.XmlDocument FormData(DataRow document)
        {
            var xml = new System.Xml.XmlDocument();
            xml.LoadXml("<formData><page /></formData>");
            DataTable appointment = AppointmentColumns(Store.Copy(Appointment, Store.Eq("AppointmentID", document["AppointmentID"] == DBNull.Value ? (object)0 : document["AppointmentID"])));
            DataRow a = appointment.Rows.Count == 0 ? null : appointment.Rows[0];
            DataRow patient = a == null ? null : Records.Find("PATIENT", a["PatientID"]);
            var fields = new[]
            {
                new[] { "PatientName", "Patient", Records.Name(patient) }, new[] { "PatientDOB", "Date of birth", patient?["DOB"] is DateTime ? ((DateTime)patient["DOB"]).ToString("MM/dd/yyyy") : "" },
                new[] { "AppDateTime1", "Appointment", document["StartDate"] is DateTime ? ((DateTime)document["StartDate"]).ToString("MM/dd/yyyy hh:mm tt") : "" },
                new[] { "Provider", "Provider", Records.DoctorName(Records.Find("DOCTOR", document["DoctorID"])) }, new[] { "Case", "Case", Text(a?["PatientCaseName"]) },
                new[] { "Reason", "Reason", Text(a?["PrimaryReason"]) }, new[] { "Location", "Location", Text(a?["ServiceLocationName"]) },
            };
            foreach (string[] field in fields)
            {
                System.Xml.XmlElement data = xml.CreateElement("data");
                data.SetAttribute("id", "EncounterForm.1." + field[0]);
                data.SetAttribute("label", field[1]);
                data.InnerText = field[2] ?? "";
                xml.DocumentElement.FirstChild.AppendChild(data);
            }
            return xml;
        }

        public QueryServiceResponse GetPrintingFormDetails(IList selections)
        {
            Session();
            lock (Store.Sync)
                return Query(Forms(selections.Cast<object>()));
        }

        /// <summary>
        /// A form's print data: its association with the form (DocumentAssociation), its data
        /// (DocumentData) and recipient (Recipients), related as the printing reads them.
        /// </summary>
        public QueryServiceResponse GetDocumentData(int documentID)
        {
            Session();
            DataTable documents = Store.Copy(BatchDocument, Store.Eq("DocumentID", documentID));
            if (documents.Rows.Count == 0)
                return QueryRefused("The document no longer exists.");
            DataRow document = documents.Rows[0];
            var data = new DataSet();
            DataTable association = data.Tables.Add("DocumentAssociation"), content = data.Tables.Add("DocumentData"), recipients = data.Tables.Add("Recipients");
            foreach (string column in new[] { "DocumentID", "PrintingFormID", "PrintingFormDetailsID", "DocumentDataID", "RecipientID" })
                association.Columns.Add(column, typeof(int));
            content.Columns.Add("DocumentDataID", typeof(int));
            content.Columns.Add("Data", typeof(string));
            recipients.Columns.Add("RecipientID", typeof(int));
            recipients.Columns.Add("RecipientName", typeof(string));
            lock (Store.Sync)
            {
                System.Xml.XmlDocument xml = FormData(document);
                association.Rows.Add(documentID, document["EncounterTemplateID"], document["EncounterTemplateID"], documentID, 1);
                content.Rows.Add(documentID, xml.OuterXml);
                recipients.Rows.Add(1, xml.SelectSingleNode("formData/page/data[@id=\"EncounterForm.1.PatientName\"]").InnerText);
            }
            data.Relations.Add("RecipientsToDocumentAssociation", recipients.Columns["RecipientID"], association.Columns["RecipientID"], false);
            data.Relations.Add("DocumentDataToDocumentAssociationData", content.Columns["DocumentDataID"], association.Columns["DocumentDataID"], false);
            return Query(data);
        }

        public GenericResponse<ICollection<DTO.FormSvgPagesToPrint>> GetDocumentToPrint(int documentId) => throw Uncalled();

        /// <summary>
        /// A form's pages as SVG, its data filled in and the values given (XPath: text) put in.
        /// </summary>
        public GenericResponse<ICollection<DTO.FormSvgPagesToPrint>> GetDocumentToPrintWithReplaceableValues(int documentId, IDictionary<string, string> valuesToReplace)
        {
            Session();
            DataTable documents = Store.Copy(BatchDocument, Store.Eq("DocumentID", documentId));
            if (documents.Rows.Count == 0)
                return new GenericResponse<ICollection<DTO.FormSvgPagesToPrint>>(null, "The document no longer exists.");
            DataRow document = documents.Rows[0];
            lock (Store.Sync)
            {
                System.Xml.XmlDocument xml = FormData(document);
                foreach (var value in valuesToReplace ?? new Dictionary<string, string>())
                    foreach (System.Xml.XmlNode node in xml.SelectNodes(value.Key))
                        node.InnerText = value.Value;
                int template = (int)document["EncounterTemplateID"];
                var page = new DTO.FormSvgPagesToPrint { FormId = template, FormName = Text(Records.Find("EncounterTemplate", template)?["Name"]), PageCollection = new List<string> { Svg(template, xml) } };
                return new GenericResponse<ICollection<DTO.FormSvgPagesToPrint>>(new List<DTO.FormSvgPagesToPrint> { page });
            }
        }
    }
}
