/*
 * Holds configurable password rules, renders them as numbered text through a pluggable
 * IPolicyTextAppender, and checks a candidate password against the length, letter-and-digit,
 * mixed-case and non-alphanumeric rules. The defaults are a 5-character minimum and no other rule.
 */
using System;

namespace Norvavo.Superbill.Security
{
	[Serializable]
	public class PasswordPolicy
	{
		#region public members

		public readonly string DefaultValidationError =
			   "Sorry, your new password does not satisfy the minimum requirements set forth by the password policy.\n" +
			   "Please review the password policy and enter a new password to continue.";
		#endregion

		private bool _policyAlphaNumeric = false;
		private bool _policyMixedCase = false;
		private bool _policyNonAlphaNumeric = false;
		private bool _policyRequireDifferent = false;
		private int _policyDifferentPasswordNumber = 0;
		private int _policyMinLength = 5;
		/// <summary>
		/// Shared by every read of Text; replace it through TextAppender to change the output
		/// format.
		/// </summary>
		private IPolicyTextAppender _appender = new TextAppender();

		public PasswordPolicy() 
		{
		}

		public IPolicyTextAppender TextAppender
		{
			set {_appender = value;}
			get {return _appender;}

		}

		public bool RequireDifferent
		{
			get {return _policyRequireDifferent;}
			set {_policyRequireDifferent = value;}
		}

		public int DifferentPasswordNumber
		{
			get {return _policyDifferentPasswordNumber;}
			set {_policyDifferentPasswordNumber = value;}
		}

		public int MinLength
		{
			get {return _policyMinLength;}
			set {_policyMinLength = value;}
		}

		public bool IncludeAlphaNumeric
		{
			get {return _policyAlphaNumeric;}
			set {_policyAlphaNumeric = value;}
		}

		public bool IncludeMixedCase
		{
			get {return _policyMixedCase;}
			set {_policyMixedCase = value;}
		}
		public bool IncludeNonAlphaNumeric
		{
			get {return _policyNonAlphaNumeric;}
			set {_policyNonAlphaNumeric = value;}
		}

		public string Text
		{
			get 
			{
				// Clearing first stops repeated reads of Text from appending the rules twice, and
				// it restarts numbering at 1.
				_appender.Clear();
								
				_appender.AddText("In order to protect sensitive medical and financial information, new passwords must satisfy the following requirements:");
				_appender.AddBlankLine();
				
				_appender.AddRule(String.Format("Minimum {0} characters in length", _policyMinLength));
				
				if (_policyAlphaNumeric)
					_appender.AddRule("Alphabetic and numeric characters (a,b,.. and 1,2,..)");
					
				if (_policyMixedCase) 
					_appender.AddRule("Upper and lower case alphabetic characters (a,b,.. and A,B,..)");

				if (_policyNonAlphaNumeric) 
					_appender.AddRule("At least one non-alphanumeric character (!,*,&,..)");

				if (_policyRequireDifferent)
					_appender.AddRule(string.Format("Must be different than the last {0} password{1}", _policyDifferentPasswordNumber, _policyDifferentPasswordNumber == 1 ? "" : "s"));

				return _appender.PolicyString;
			}
		}

		public PasswordPolicyValidationResult ValidatePassword(String password)
		{
			string errorMessage = DefaultValidationError;

			// Length counts UTF-16 chars; a null password throws here.
			if (password.Length < MinLength)
			{
				return new PasswordPolicyValidationResult(errorMessage);
			}

			bool hasAlphaNumeric = false;
			bool hasAlpha = false;
			bool hasNumeric = false;
			bool hasNonAlpha = false;
			bool hasLowerAlpha = false;
			bool hasUpperAlpha = false;

			// One pass collects every character class, and each later check reads only these
			// flags.
			foreach(char c in password)
			{
				if (Char.IsLetterOrDigit(c))
				{
					hasAlphaNumeric = true;
				}

				if (Char.IsLetter(c))
				{
					hasAlpha = true;
				}

				// IsNumber also accepts Unicode numerals such as fractions that IsLetterOrDigit
				// rejects, so such a character counts as both numeric and non-alphanumeric; spaces
				// and punctuation count only as non-alphanumeric.
				if (Char.IsNumber(c))
				{
					hasNumeric = true;
				}

				if (!(Char.IsLetterOrDigit(c)))
				{
					hasNonAlpha = true;
				}

				if (Char.IsUpper(c))
				{
					hasUpperAlpha = true;
				}
				
				if (Char.IsLower(c))
				{
					hasLowerAlpha = true;
				}
			}
			
			if (IncludeAlphaNumeric)
			{
				// Needs at least one letter and one numeric character: with MinLength 5, "abc12"
				// passes and "abcde" fails.
				if (!hasAlphaNumeric || !hasAlpha || !hasNumeric)
				{
					return new PasswordPolicyValidationResult(errorMessage);
				}
			}

			if (IncludeMixedCase)
			{
				// IsUpper and IsLower ignore digits and symbols, so "abc12" fails this rule and
				// "aBc12" passes.
				if (!hasUpperAlpha || !hasLowerAlpha)
				{
					return new PasswordPolicyValidationResult(errorMessage);
				}
			}

			if (IncludeNonAlphaNumeric && !hasNonAlpha)
			{
				return new PasswordPolicyValidationResult(errorMessage);
			}

			// Reached only when every enabled rule held.
			return new PasswordPolicyValidationResult();
		}
	}
}
