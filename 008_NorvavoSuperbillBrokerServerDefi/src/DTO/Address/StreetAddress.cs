/*
 * Carries a postal address as six free-text string fields. It is marked Serializable so runtime
 * serializers can persist or copy it.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Address
{
    [Serializable]
    public class StreetAddress
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
        public string Addressee { get; set; }
    }
}
