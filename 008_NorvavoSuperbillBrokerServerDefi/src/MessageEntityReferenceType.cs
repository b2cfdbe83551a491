/*
 * Kinds of entity a message can refer to, numbered from 1.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
	public enum MessageEntityReferenceType
	{
		Patient = 1,
		Encounter = 2,
		Document = 3,
	}
}
