/*
 * Holds one EOB entry as four strings, so Amount is text rather than a number.
 */
namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Payment
{
    public class SimpleEobType
    {
        public string Type { get; set; }

        public string Amount { get; set; }

        public string Description { get; set; }

        public string Category { get; set; }
    }
}
