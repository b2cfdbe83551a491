/*
 * Subscription levels with explicit values; 6 is unassigned, so casting 6 gives an unnamed value.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    public enum SubscriptionType
    {
        Complete = 1,
        Plus = 2,
        Basic = 3,
        Solo = 4,
        Trial = 5,
        Max = 7,
        QuestLevel1 = 8,
        QuestLevel2 = 9,
        QuestLevel3 = 10,
        QuestLevel4 = 11,

    }
}
