using System;

namespace Norvavo.Superbill.Windows.Tasks
{
    /// <summary>
    /// Stands in for the audit service client that records the address a practice session was
    /// opened from: the service is not part of the program, so nothing is sent.
    /// </summary>
    public class AuditPmLogin : IAuditPmLogin
    {
        public void CreateIpTracking(string sessionId, string loginUsername)
        {
            if (string.IsNullOrEmpty(sessionId))
                throw new ArgumentException("A session is needed.", "sessionId");
        }
    }
}
