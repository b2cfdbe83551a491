/*
 * Holds six product flags. Each is a non-nullable bool, so an unset flag reads false.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    [Serializable]
    public class Product
    {        
        public bool hasNorvavoEhr { get; set; }
        
        public bool hasNorvavoOffice { get; set; }
        
        public bool hasWellalix { get; set; }
        
        public bool hasWellalixFreeScheduler { get; set; }

        public bool hasRCM { get; set; }

        public bool hasPM { get; set; }
    }
}
