/*
 * Holds a user's basic identity: numeric id, login name, name parts from prefix to suffix, email,
 * and a Guid that, unlike the Guid? in PracticeUser, is not nullable.
 */
using System;

namespace Norvavo.Superbill.BrokerServer.Definition.DTO.Provider
{
    public class User
    { 
        public long id { get; set; }

        public string userName { get; set; }
        

        public string prefix { get; set; }
        

        public string firstName { get; set; }
        

        public string middleName { get; set; }
        

        public string lastName { get; set; }
        

        public string suffix { get; set; }

        public string email { get; set; }

        public Guid guid { get; set; }
    }
}
