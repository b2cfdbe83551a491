
/*
 * Selects which doctor field a search matches against; every member carries an EnumDescription
 * label shorter than its name, such as DoctorUPIN shown as UPIN.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a doctor query.
    /// </summary>
    public enum OutsideDoctorSearchQueryDomain
    {
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Name")]
                DoctorName = 1,
        [EnumDescription("Address")]
                DoctorAddress = 2,
        [EnumDescription("Phone")]
                DoctorWorkPhone = 3,
        [EnumDescription("Fax")]
                DoctorFaxPhone = 4,
        [EnumDescription("UPIN")]
                DoctorUPIN = 5
    }
}
