/*
 * Describes a password policy as a set of switches and a minimum length, turns it into numbered
 * requirement text for the user, and checks a candidate password against it. ValidatePassword
 * checks the length first, then scans the characters once to set flags, then tests each enabled
 * rule, returning a PasswordPolicyValidationResult that carries DefaultValidationError on any
 * failure. RequireDifferent and DifferentPasswordNumber feed only Text; the validator does not
 * read them.
 */
#region

using System;
using System.Linq;
using System.Text;

#endregion

namespace Norvavo.Superbill.Windows.UI.Controls
{
    public class PasswordPolicy
    {
        private bool _policyAlphaNumeric;
        private bool _policyMixedCase;
        private bool _policyNonAlphaNumeric;
        private bool _policyRequireDifferent;
        private int _policyDifferentPasswordNumber;
        /// <summary>
        /// Defaults to 5 while every Include switch starts false, so a new policy accepts any
        /// password of five or more characters.
        /// </summary>
        private int _policyMinLength = 5;
		
        public bool RequireDifferent
        {
            get { return _policyRequireDifferent; }
            set { _policyRequireDifferent = value; }
        }

        public int DifferentPasswordNumber
        {
            get { return _policyDifferentPasswordNumber; }
            set { _policyDifferentPasswordNumber = value; }
        }

        public int MinLength
        {
            get { return _policyMinLength; }
            set { _policyMinLength = value; }
        }

        public bool IncludeAlphaNumeric
        {
            get { return _policyAlphaNumeric; }
            set { _policyAlphaNumeric = value; }
        }

        public bool IncludeMixedCase
        {
            get { return _policyMixedCase; }
            set { _policyMixedCase = value; }
        }

        public bool IncludeNonAlphaNumeric
        {
            get { return _policyNonAlphaNumeric; }
            set { _policyNonAlphaNumeric = value; }
        }

        public string Text
        {
            get
            {
                var sb = new StringBuilder();
                sb.Append(
                    "In order to protect sensitive medical and financial information, new passwords must satisfy the following requirements:\n\n");

                // Each enabled rule takes the next number, so with MinLength 8 and only mixed case
                // enabled the lines are "1. Minimum 8 characters in length" and "2. Upper and
                // lower case...".
                var i = 1;
                sb.AppendFormat("{0}. Minimum {1} characters in length\n", i++, _policyMinLength);

                if (_policyAlphaNumeric)
                    sb.AppendFormat("{0}. Alphabetic and numeric characters (a,b,.. and 1,2,..)\n", i++);

                if (_policyMixedCase)
                    sb.AppendFormat("{0}. Upper and lower case alphabetic characters (a,b,.. and A,B,..)\n", i++);

                if (_policyNonAlphaNumeric)
                    sb.AppendFormat("{0}. At least one non-alphanumeric character (!,*,&,..)\n", i++);

                if (_policyRequireDifferent)
                    sb.AppendFormat("{0}. Must be different than the last {1} password{2}\n", i++,
                                    _policyDifferentPasswordNumber, _policyDifferentPasswordNumber == 1 ? "" : "s");

                return sb.ToString();
            }
        }

        public readonly string DefaultValidationError = 
            "Sorry, your new password does not satisfy the minimum requirements set forth " +
            "by the password policy.\nPlease review the password policy and enter a new password to continue.";

        public PasswordPolicy()
        {
        }

        public PasswordPolicyValidationResult ValidatePassword(string password)
        {
            // Every failing rule returns this same message, so the result does not say which rule
            // failed.
            var sError = DefaultValidationError;

            // if less than min length is required the function will return a failed result
            if (password.Length < MinLength)
                return new PasswordPolicyValidationResult(sError);

            var bAlphaNum = false;
            var bAlpha = false;
            var bNum= false;
            var bNonAlphaNum = false;
            var bLower = false;
            var bUpper = false;

            // One pass records which kinds of character occur; the rule checks below only read
            // these flags. For "abc12", letters, digits and lower case are seen, while upper case
            // and non-alphanumeric are not.
            foreach (var c in password)
            {
                if (Char.IsLetterOrDigit(c)) bAlphaNum = true;
                if (Char.IsLetter(c)) bAlpha= true;
                if (Char.IsNumber(c)) bNum= true;
                if (!Char.IsLetterOrDigit(c)) bNonAlphaNum = true;
                if (Char.IsUpper(c)) bUpper = true;
                if (Char.IsLower(c)) bLower = true;
            }

            //check if at least alphanumeric is required and password satisfies the requirements
            if (_policyAlphaNumeric)
                if (!bAlphaNum || !bAlpha || !bNum)
                    return new PasswordPolicyValidationResult(sError);

            //check if mixed case letters are required and password satisfies the requirements
            if (_policyMixedCase)
                if (!bUpper || !bLower)
                    return new PasswordPolicyValidationResult(sError);

            //check if at least a non-alphanumeric letter is required and the password satisfies the requirements
            if (_policyNonAlphaNumeric)
                if (!bNonAlphaNum)
                    return new PasswordPolicyValidationResult(sError);


            // Reached only when the length and every enabled rule pass: "abc12" passes with
            // MinLength 5 and only IncludeAlphaNumeric on, but fails once IncludeMixedCase is also
            // on.
            return new PasswordPolicyValidationResult();
        }

    }

    /// <summary>
    /// Outcome of ValidatePassword: Success is true with an empty ValidationError, or false with
    /// the message passed to the second constructor.
    /// </summary>
    public class PasswordPolicyValidationResult
    {
        public bool Success;
        public string ValidationError = String.Empty;
        public PasswordPolicyValidationResult()
        {
            Success = true;
        }
        public PasswordPolicyValidationResult(string errorMessage)
        {
            ValidationError = errorMessage;
            Success = false;
        }
    }
}
