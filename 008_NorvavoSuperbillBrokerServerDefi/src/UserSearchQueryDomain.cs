/*
 * Fields a user search can target; All is zero, so it is the default value.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    public enum UserSearchQueryDomain
    {
        [EnumDescription("All fields")]
        All = 0,
        [EnumDescription("Name")]
        UserName, //1
        [EnumDescription("Primary Phone")]
        UserPrimaryPhone, //2
        [EnumDescription("Secondary Phone")]
        UserSecondaryPhone, //3
        [EnumDescription("Email")]
        UserEmail, //4
        /// <summary>
        /// AllCustomerUsers alone has no EnumDescription and is pinned to 5.
        /// </summary>
        AllCustomerUsers = 5
    }
}
