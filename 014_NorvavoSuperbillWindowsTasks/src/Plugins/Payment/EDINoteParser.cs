/*
 * Parses a free-text note for an ERA report line and an error marker. The constructor sets every
 * property once, and ClaimID is derived from K9 each time it is read.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.Payment
{
    public class EDINoteParser
    {

        public bool IsERA { get; private set; }

        public bool IsError { get; private set; }
        public string K9 { get; private set; }

        public string ClaimPaid { get; private set; }

        public string ClaimCharged { get; private set; }

        /// <summary>
        /// Splits K9 on 'K' and converts the second piece, so "12K34" gives 34. An empty K9, or one
        /// with no K, gives 0.
        /// </summary>
        public int ClaimID
        {
            get
            {
                int claimID = 0;

                if (!string.IsNullOrEmpty(K9))
                {
                    string[] result = K9.Split('K');
                    if (result.Length > 1)
                    {
                        claimID = Convert.ToInt32(result[1]);
                    }
                }

                return claimID;
            }
        }

        public EDINoteParser(string note)
        {
            // Case-insensitive match. Each amount is either prefixed with $ or wrapped in
            // parentheses, and the lazy second group stops at the first " of ".
            Match match = Regex.Match(note, @"era report : (\w+) : (\$.*?|\(\$.*?\)) of (\$\S*|\(\$.*?\))", RegexOptions.IgnoreCase);

            if (match.Success)
            {
                IsERA = true;
                K9 = match.Groups[1].Value;
                ClaimPaid = match.Groups[2].Value;
                ClaimCharged = match.Groups[3].Value;
            }
            // Set whether or not the ERA pattern matched, and "REJ" must appear in upper case.
            IsError = note.StartsWith("Error", StringComparison.OrdinalIgnoreCase) && note.Contains("REJ");

        }
    }
}
