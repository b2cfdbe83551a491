/*
 * Serializable multifactor challenge result: a status string and the remaining attempts.
 */
using System;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    [Serializable]
    public class MultifactorChallengeResponse
    {
        public string Status { get; set; }

        public int TriesLeft { get; set; }
    }
}
