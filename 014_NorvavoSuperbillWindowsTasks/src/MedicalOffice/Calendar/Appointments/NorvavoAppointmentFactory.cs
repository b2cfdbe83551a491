/*
 * Turns one appointment row of a DataSet into a patient or subject appointment for a given
 * calendar resource. The row's type column picks the subclass, and the shared fields are then read
 * with null columns mapped to defaults. Providers and practice resources come from
 * AppointmentToResourceRelation child rows or, failing that, from a direct query on the
 * AppointmentDetailResource table. Patient rows also take name and ID from a PatientRelation child
 * when present, plus an eligibility status derived from the payer scenario or the
 * EligibilityStatus column.
 */
using System;
using System.Data;
using System.Xml;
using Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Controls;
using Norvavo.Superbill.Windows.Tasks.Data;

namespace Norvavo.Superbill.Windows.Tasks.MedicalOffice.Calendar.Appointments {
    public class NorvavoAppointmentFactory : INorvavoAppointmentFactory {
        private const string _AppointmentDetailResource = "AppointmentDetailResource";
        private const string _PatientFlag = "P";
        private const string _AppointmentType = "AppointmentType";
        private const string _AppointmentID = "AppointmentID";
        private const string _IsRecurring = "IsRecurring";
        private const string _UniqueID = "UniqueID";
        private const string _StatusCode = "AppointmentConfirmationStatusCode";
        private const string _StartDate = "StartDate";
        private const string _EndDate = "EndDate";
        private const string _AllDay = "AllDay";
        private const string _Color = "Color";
        private const string _Notes = "Notes";
        private const string _PrimaryReason = "PrimaryReason";
        private const string _DoctorID = "DoctorID";
        private const string _DoctorName = "Name";
        private const string _ServiceLocationID = "ServiceLocationID";
        private const string _DefaultEncounterTemplateID = "DefaultEncounterTemplateID";
        private const string _PatientName = "PatientName";
        private const string _PatientID = "PatientID";
        private const string _PatientCaseID = "PatientCaseID";
        private const string _Subject = "Subject";

        public NorvavoAppointmentBase CreateAppointment(DataRow row, ResourceInfo resource) {
            var appointmentID = (int)row[_AppointmentID];

            NorvavoAppointment a;

            // Exact match on "P": a lower-case or padded type falls to the subject branch, though
            // the raw type string is still stored on the appointment.
            if (Convert.ToString(row[_AppointmentType]) == _PatientFlag) 
                a = CreatePatientAppointment(row, appointmentID);
            else 
                a = CreateSubjectAppointment(row);

            a.ID = appointmentID;
            a.AppointmentType = Convert.ToString(row[_AppointmentType]);
            // Null IsRecurring and AllDay read as false.
            a.RecurringAppointment = row[_IsRecurring] != DBNull.Value && Convert.ToBoolean(row[_IsRecurring]);
            // Without a UniqueID, the appointment ID as text serves in its place.
            a.UniqueID = Convert.ToString(row[_UniqueID] == DBNull.Value ? row[_AppointmentID] : row[_UniqueID]);
            a.ConfirmationStatusCode = Convert.ToString(row[_StatusCode]);
            a.StartDate = Convert.ToDateTime(row[_StartDate]);
            a.EndDate = Convert.ToDateTime(row[_EndDate]);
            a.AllDayEvent = row[_AllDay] != DBNull.Value && Convert.ToBoolean(row[_AllDay]);
            // Color is stored as a packed ARGB integer; null gives white.
            a.Color = row[_Color] != DBNull.Value ? System.Drawing.Color.FromArgb(Convert.ToInt32(row[_Color])) : System.Drawing.Color.White;
            // Convert.ToString turns a null column into an empty string, so HasNotes is false for
            // both null and empty notes.
            a.HasNotes = Convert.ToString(row[_Notes]) != "";
            a.PrimaryReason = Convert.ToString(row[_PrimaryReason]);
            a.ServiceLocationID = Convert.ToInt32(Convert.IsDBNull(row[_ServiceLocationID]) ? 0 : row[_ServiceLocationID]);
            a.Resource = resource;

            AddResources(a, row);

            return a;
        }

        private static NorvavoPatientAppointment CreatePatientAppointment(DataRow row, int appointmentID) {
            var ap = new NorvavoPatientAppointment();
            var patient = GetChildRow(row, "PatientRelation") ?? row; // If no child patient, we're dealing with a special export format that flattens the expected data tables
            ap.PatientName = Convert.ToString(patient[_PatientName]);
            ap.PatientID = (int)patient[_PatientID];
            // Case ID comes from the appointment row itself, not the patient child row, and stays
            // unset when null.
            Object patientCaseID =  row[_PatientCaseID];
            if(patientCaseID != null && patientCaseID != DBNull.Value)
            ap.PatientCaseID = Convert.ToInt32(patientCaseID);

            AssignEligibilityStatus(ap, row);

            // Patient appointments carry the same status code twice: here for the calendar's tint
            // and icon, and in ConfirmationStatusCode for the status word.
            ap.AppointmentStatusCode = row[_StatusCode].ToString();
            return ap;
        }

        private static void AssignEligibilityStatus(NorvavoPatientAppointment appointment, DataRow row)
        {
            // Compares the first character of the trimmed, upper-cased type with P.
            var status = (row[_AppointmentType].ToString().ToUpper().Trim())[0];
            if (status != _PatientFlag[0]) { // Not all appointments provide an EligibilityStatus - therefore we just return Null
                return;
            }

            // Both columns are optional: a missing column and a null value both give no number,
            // and XmlConvert parses the text culture-independently.
            var payerScenarioId = row.Table.Columns.Contains("PayerScenarioID") ? row["PayerScenarioID"] : null;
            int? iPayerScenarioId = payerScenarioId == null ? null : (payerScenarioId == DBNull.Value ? (int?) null : XmlConvert.ToInt32(payerScenarioId.ToString()));

            // Payer scenario 11 wins over the EligibilityStatus column: a row with PayerScenarioID
            // 11 and EligibilityStatus 1 becomes SelfPay.
            if ((iPayerScenarioId == 11) && iPayerScenarioId.HasValue)
            {
                // Self Pay is mapped directly from the payer scenario id.
                appointment.EligibilityStatus = EligibilityStatus.SelfPay;
                return;
            }

            var rawEligibilityStatus = row.Table.Columns.Contains("EligibilityStatus") ? row["EligibilityStatus"] : null;
            int? eligibilityStatus = rawEligibilityStatus == null ? null : (rawEligibilityStatus == DBNull.Value ? (int?) null : XmlConvert.ToInt32(rawEligibilityStatus.ToString()));
            if (!eligibilityStatus.HasValue)
                return;

            // The integer is cast unchecked, so a value outside the named statuses is stored as is
            // and makes the calendar copy throw.
            appointment.EligibilityStatus = (EligibilityStatus)eligibilityStatus.Value;
        }

        private static NorvavoSubjectAppointment CreateSubjectAppointment(DataRow row) {
            return new NorvavoSubjectAppointment() { Subject = Convert.ToString(row[_Subject]) };
        }

        /// <summary>
        /// Relation rows, when present, supply only providers, keyed by DoctorID; the fallback
        /// fills both providers and practice resources, keyed by ResourceID. A provider repeated
        /// under one appointment makes Dictionary.Add throw.
        /// </summary>
        private void AddResources(NorvavoAppointment a, DataRow row) {
            var childRows = row.GetChildRows("AppointmentToResourceRelation");
            if (childRows.Length == 0) { // No relations found, try old school
                // Fallback runs only when the table has no constraint of that name and the dataset
                // holds the detail-resource table; otherwise the appointment keeps no providers.
                if (!(row.Table.Constraints.Contains("AppointmentToResourceRelation")) && row.Table.DataSet.Tables.Contains(_AppointmentDetailResource)) { // Old school, fill in the off-the-scene relations dynamically
                    // 1 is providers
                    var resources = row.Table.DataSet.Tables[_AppointmentDetailResource].Select("AppointmentResourceTypeID = 1 AND " + _AppointmentID + " = " + a.ID);
                    foreach (var r in resources) {
                        // A null template becomes -1, so HasDefaultEncounterTemplate, which needs
                        // a value above 0, reads false.
                        var encounterTemplateID = r[_DefaultEncounterTemplateID] == DBNull.Value ? -1 : (int)r[_DefaultEncounterTemplateID];
                        var provider = new AppointmentProvider(Convert.ToString(r[_DoctorName]), encounterTemplateID);
                        a.Providers.Add((int)r["ResourceID"], provider);
                    }
                    // 2 is practice resources
                    resources = row.Table.DataSet.Tables[_AppointmentDetailResource].Select("AppointmentResourceTypeID = 2 AND " + _AppointmentID + " = " + a.ID);
                    foreach (var r in resources) {
                        a.PracticeResources.Add((int)r["ResourceID"], Convert.ToString(r[_DoctorName]));
                    }
                }
            }
            else {
                DataRow doctorRow = null;
                foreach (var r in childRows) {
                    // Child rows with no DoctorRelation match are skipped.
                    doctorRow = GetChildRow(r, "DoctorRelation");
                    if (doctorRow != null) {
                        var encounterTemplateID = doctorRow[_DefaultEncounterTemplateID] == DBNull.Value ? -1 : (int)doctorRow[_DefaultEncounterTemplateID];
                        var provider = new AppointmentProvider(Convert.ToString(doctorRow[_DoctorName]), encounterTemplateID);
                        a.Providers.Add((int)doctorRow[_DoctorID], provider);
                    }
                }
            }
        }

        /// <summary>
        /// Only the first child counts; further children are ignored.
        /// </summary>
        private static DataRow GetChildRow(DataRow row, string relation) {
            DataRow child = null;
            var childRows = row.GetChildRows(relation);
            if (childRows.Length > 0)
                child = childRows[0];
            return child;
        }
    }
}
