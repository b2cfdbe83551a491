/*
 * Validates one address at construction against a case-insensitive pattern and keeps the text with
 * the result.
 */
using System.Text.RegularExpressions;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class EmailAddress
    {
        #region Data
        private const string _ValidateEmailRegex = @"^[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,4}$";

        private Regex _regex;
        private string _mailbox;
        private bool _isValid;
        #endregion

        #region Properties
        public string Mailbox
        {
            get { return _mailbox; }
        }

        public bool IsValid
        {
            get { return _isValid; }
        }
        #endregion

        public EmailAddress(string emailAddy)
        {
            _regex = new Regex(_ValidateEmailRegex, RegexOptions.IgnoreCase);

            // If matching throws, as on a null input, the exception is swallowed, so IsValid stays
            // false and Mailbox stays null.
            try
            {
                this.Parse(emailAddy);
            }
            catch
            {
            }
        }

        private bool Parse(string email)
        {
            _isValid = _regex.IsMatch(email);

            // Stored even when the match fails, so Mailbox holds the raw input either way.
            this._mailbox = email;

            return IsValid;
        }
    }
}
