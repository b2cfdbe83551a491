
/*
 * Selects which patient field a search matches against. Members 0 to 11 carry EnumDescription
 * labels, and members 12 to 17 carry none.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a Patient query.
    /// </summary>
    public enum PatientSearchQueryDomain
    {
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("ID")]
                PatientID = 1,
        [EnumDescription("Name")]
                PatientName = 2,
        [EnumDescription("Address")]
                PatientAddress = 3,
        [EnumDescription("DOB")]
                DOB = 4,
        [EnumDescription("SSN")]
        PatientSSN = 5,
        [EnumDescription("Home Phone")]
        PatientPhone = 6,
        [EnumDescription("Mobile Phone")]
        PatientMobile = 7,
        [EnumDescription("Notes")]
        PatientNotes = 8,
        [EnumDescription("Medical Record #")]
        MedicalRecordNumber = 9,
        [EnumDescription("Guarantor")]
        GuarantorName = 10,
        [EnumDescription("Active")]
        Active = 11,
        /// <summary>
        /// PatientId, 12, and SSN, 17, are values distinct from PatientID, 1, and PatientSSN, 5,
        /// despite the similar names, so code that switches on one does not match the other.
        /// </summary>
        PatientId = 12,
        DisplayName = 13,
        Name = 14,
        Patient = 15,
        CaseSensitiveFullNameMatch = 16,
        SSN = 17
    }
}
