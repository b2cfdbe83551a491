/*
 * Selects which procedure macro field a search matches against; every member carries an
 * EnumDescription label matching its name, except All, which is labeled All fields.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    /// <summary>
    /// A domain for a procedure macro query.
    /// </summary>
    public enum ProcedureMacrosSearchQueryDomain
    {
        [EnumDescription("All fields")]
                All = 0,
        [EnumDescription("Name")]
                Name = 1,
        [EnumDescription("Procedures")]
                Procedures = 2,
        [EnumDescription("Active")]
                Active = 3,
        [EnumDescription("Description")]
                Description = 4
    }
}
