/*
 * Asks to assign one user, named by email and Guid, to a list of practices with a list of int role
 * ids, and records who made the assignment.
 */
using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    [Serializable]
    public class AssignPracticeUserRequest
    {
        public string email { get; set; }

        public Guid userGuid { get; set; }

        public List<Guid> practiceGuids { get; set; }

        public List<int> roles { get; set; }

        public Guid assignedByUserGuid { get; set; }

    }
}
