/*
 * Printable forms; values are explicit and not consecutive.
 */
namespace Norvavo.Superbill.BrokerServer.Definition
{
    public enum PrintingFormList
    {
        Cms1500_0805 = 19,
        Cms1500_0805_Background = 22,
        Ub04 = 25,
        Cms1500_0212 = 26
    }
}
