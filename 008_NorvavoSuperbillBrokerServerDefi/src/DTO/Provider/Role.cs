/*
 * Describes one role with its privileges and its pmRoleId.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    [Serializable]
    public class Role
    {
        public string name { get; set; }
        
        /// <summary>
        /// default is a C# keyword, so the property is named defaultAttr, and JsonProperty maps it
        /// to the JSON key default.
        /// </summary>
        [JsonProperty(PropertyName="default")]
        public bool defaultAttr { get; set; }
        
        public int id { get; set; }
        
        public string description { get; set; }
        
        public bool pmProvider { get; set; }
        
        public List<Privilege> privileges { get; set; }
        
        public int pmRoleId { get; set; }
    }
}
