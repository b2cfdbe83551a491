/*
 * Fields a workers' comp contact search can target, each tagged with EnumDescription text.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    public enum WorkersCompContactSearchQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("ID")]
        ID, //1
        [EnumDescription("Office Name")]
        OfficeName, //2
        [EnumDescription("Address")]
        Address, //3
        /// <summary>
        /// The trailing comma is allowed and adds no member.
        /// </summary>
        [EnumDescription("Phone")]
        Phone, //4
    }
}
