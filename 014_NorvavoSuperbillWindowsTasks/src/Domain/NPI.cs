/*
 * Checks and computes the Luhn check digit of a National Provider Identifier. Both methods accept
 * a ten-digit form, or a fifteen-digit form that starts with 80840. They walk the digits from the
 * right and double every second one.
 */
using System;

namespace Norvavo.Superbill.Windows.Tasks.Domain
{
    public class NPI
    {
        public static bool IsValid(string npi)
        {
            int j, checksum;
            int i = npi.Length;

            // The fifteen-digit form must begin with 80840, and those prefix digits go through the
            // loop, so the sum starts at zero.
            if (i == 15 && npi.IndexOf("80840", 0, 5) == 0)
            {
                checksum = 0;
            }
            else if (i == 10)
            {
                // 24 is what the 80840 prefix would add. From the right: 0, then 4 doubled to 8,
                // then 8, then 0 doubled, then 8, which gives 0+8+8+0+8.
                checksum = 24;
            }
            else
            {
                return false;
            }

            // k counts positions from the right. The check digit sits at k=0 and is added as it
            // is.
            for (int k = 0; i != 0; i--)
            {
                if (!Char.IsDigit(npi[i - 1]))
                {
                    return false;
                }

                j = npi[i - 1] - '0';

                if (k++ % 2 != 0)
                {
                    // A doubled digit above 9 has its two digits summed, so 7 becomes 14 and then
                    // 14-10+1 = 5.
                    if ((j <<= 1) > 9)
                    {
                        j -= 10;
                        j++;
                    }
                }

                checksum += j;
            }

            return (checksum % 10 == 0);
        }

        public static char CalculateCheckDigit(string npi9)
        {
            int j, checksum;
            int i = npi9.Length;

            if (i == 14 && npi9.IndexOf("80840", 0, 5) == 0)
            {
                checksum = 0;
            }
            else if (i == 9)
            {
                checksum = 24;
            }
            else
            {
                // '!' means the length is wrong or, in the loop below, a character is not a digit.
                return '!';
            }

            // k starts at 1 because the check digit will take position 0, so the rightmost given
            // digit is doubled.
            for (int k = 1; i != 0; i--)
            {
                if (!Char.IsDigit(npi9[i - 1]))
                {
                    return '!';
                }

                j = npi9[i - 1] - '0';

                if (k++ % 2 != 0)
                {
                    if ((j <<= 1) > 9)
                    {
                        j -= 10;
                        j++;
                    }
                }

                checksum += j;
            }

            // This is the digit that brings the sum to a multiple of ten: a sum of 67 gives 3, and
            // a sum of 70 gives 0 through the outer modulo.
            return (char)((10 - checksum % 10) % 10 + '0');
        }
    }
}
