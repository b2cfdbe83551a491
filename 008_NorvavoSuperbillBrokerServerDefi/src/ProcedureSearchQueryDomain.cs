/*
 * Selects which procedure field a search matches against; each member carries an EnumDescription
 * label, such as Type Of Service Code for TypeOfServiceCode.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a procedure query.
    /// </summary>
    public enum ProcedureSearchQueryDomain
    {
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Code")]
                ProcedureCode = 1,
        [EnumDescription("Official Name")]
                OfficialName = 2,
        [EnumDescription("Local Name")]
                LocalName = 3,
        [EnumDescription("Type Of Service Code")]
        TypeOfServiceCode = 4
    }
}
