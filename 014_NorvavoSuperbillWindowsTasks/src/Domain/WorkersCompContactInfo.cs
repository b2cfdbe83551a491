/*
 * Column names for workers' compensation contact details tied to a patient case, with phone, fax
 * and audit columns.
 */
namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class WorkersCompContactInfo
    {
        public const string WorkersCompContactInfoID = "WorkersCompContactInfoID";
        /// <summary>
        /// WorkersCompOfficeName and OfficeName are two separate column names.
        /// </summary>
        public const string WorkersCompOfficeName = "WorkersCompOfficeName";
        public const string PatientCaseID = "PatientCaseID";
        public const string OfficeName = "OfficeName";
        public const string CaseNumber = "CaseNumber";
        public const string AddressLine1 = "AddressLine1";
        public const string AddressLine2 = "AddressLine2";
        public const string City = "City";
        public const string State = "State";
        public const string Country = "Country";
        public const string ZipCode = "ZipCode";
        public const string WorkPhone = "WorkPhone";
        public const string WorkPhoneExt = "WorkPhoneExt";
        public const string FaxPhone = "FaxPhone";
        public const string FaxPhoneExt = "FaxPhoneExt";
        public const string CreatedDate = "CreatedDate";
        public const string CreatedUserID = "CreatedUserID";
        public const string ModifiedDate = "ModifiedDate";
        public const string ModifiedUserID = "ModifiedUserID";
        /// <summary>
        /// Column name for an alternate name, listed after the audit columns.
        /// </summary>
        public const string Synonym = "Synonym";
    }
}
