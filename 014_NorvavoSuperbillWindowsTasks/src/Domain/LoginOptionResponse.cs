/*
 * Serializable login reply saying whether multifactor authentication is needed and which methods
 * are offered.
 */
using Norvavo.Superbill.Windows.UI.Controls;
using System;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    [Serializable]
    public class LoginOptionResponse
    {
        public bool NeedMfa { get; set; }

        public MultifactorMethod[] MfaOptions { get; set; }
    }
}
