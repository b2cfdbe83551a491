/*
 * Names one privilege by int id and name, together with its AccessType.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    [Serializable]
    public class Privilege
    {        
        public int id { get; set; }
        
        public string privilegeName { get; set; }
        
        public AccessType accessType { get; set; }
    }
}
