/*
 * Fields a template search can target, each tagged with EnumDescription text.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    public enum TemplateSearchQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Name")]
        TemplateName, //1
        [EnumDescription("Description")]
        Description //2
    }
}
