/*
 * Serializable form id and name with a collection of page strings to print. PageCollection is null
 * until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO
{
    [Serializable]
    public class FormSvgPagesToPrint
    {
        public int FormId { get; set; }
        public string FormName { get; set; }
        public ICollection<string> PageCollection { get; set; }   
    }
}
