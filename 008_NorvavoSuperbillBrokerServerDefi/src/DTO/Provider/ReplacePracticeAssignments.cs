/*
 * Names a customer, a user and a list of practice ids for that user.
 */
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    public class ReplacePracticeAssignments
    {
        public int CustomerId { get; set; }

        public List<int> PracticeIds { get; set; }

        public int UserId { get; set; }
    }
}
