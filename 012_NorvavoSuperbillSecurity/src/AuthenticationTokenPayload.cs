/*
 * Formats a customer id, a user id and a timestamp as one pipe-separated string and parses it
 * back, turning any mismatch or bad number or date into FormatException.
 */
using System;
using System.Text.RegularExpressions;

namespace Norvavo.Superbill.Security
{
    public struct AuthenticationTokenPayload
    {
        public int CustomerID;
        public int UserID;
        public DateTime Timestamp;
        /// <summary>
        /// The groups are greedy, so "1|2|3|4" puts "1|2" in customer, which then fails
        /// Int32.Parse.
        /// </summary>
        static readonly Regex ReParser = new Regex(@"(?<customer>.*)\|(?<user>.*)\|(?<ts>.*)", RegexOptions.Compiled);

        public override string ToString()
        {
            // The "s" specifier writes the sortable yyyy-MM-ddTHH:mm:ss form, which DateTime.Parse
            // reads back.
            return string.Format("{0}|{1}|{2:s}", CustomerID, UserID, Timestamp);
        }

        public static AuthenticationTokenPayload Parse(String data)
        {
            var match = ReParser.Match(data);
            if (!match.Success) throw new FormatException();

            AuthenticationTokenPayload payload;
            try
            {
                payload = new AuthenticationTokenPayload
                {
                    CustomerID = Int32.Parse(match.Groups["customer"].Value),
                    UserID = Int32.Parse(match.Groups["user"].Value),
                    Timestamp = DateTime.Parse(match.Groups["ts"].Value)
                };
            }
            catch
            {
                throw new FormatException();
            }
            return payload;
        }
    }
}
