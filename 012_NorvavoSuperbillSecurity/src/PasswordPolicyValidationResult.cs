/*
 * Carries the outcome of a password check: either success with an empty error, or failure with the
 * message given.
 */
using System;

namespace Norvavo.Superbill.Security
{
    public class PasswordPolicyValidationResult
    {
        public bool Success;
        public String ValidationError = string.Empty;

        public PasswordPolicyValidationResult()
        {
            Success = true;
        }

        public PasswordPolicyValidationResult(String errorMessage)
        {
            ValidationError = errorMessage;
            Success = false;
        }
    }
}
