/*
 * Checks the street address, city and zip code columns of a data row. It appends one message to
 * the caller's list for each field that fails, and returns false if any check failed. Column names
 * default to AddressLine1, City and ZipCode when passed as null, and the warning flag puts
 * "Warning: " in front of each message. The zip rule depends on an optional country column:
 * Canadian codes only need six characters once spaces are removed, while all others must be five
 * or nine digits once dashes are removed.
 */
using System;
using System.Collections;
using System.Data;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Exceptions;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Windows.Forms;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks
{
	/// <summary>
	/// This class holds the helper functions used by tasks, that pertain to the Practice screens
	/// </summary>
	public class HelperPractice
	{
        private const string _ValidationError_LocationAddress = "Please provide a valid street address.";
        private const string _ValidationError_LocationAddressCity = "Please provide a valid city.";
        private const string _ValidationError_LocationAddressZipcode = "Please provide a valid zipcode.";
     
        /// <summary>
        /// Messages accumulate, so a row with an empty city and a bad zip adds two messages; the
        /// result stays true only when no check fails.
        /// </summary>
        public static bool validateAddressFields(DataRow row, ArrayList messages, string FieldAddressName, string FieldCityName, string FieldZipcodeName, bool warning)
        {
            bool successValue = true;
            string preWarningLabel = warning ? "Warning: " : "";

            // Location Address Line 1 is required
            object addressValue = row[FieldAddressName == null ? "AddressLine1" : FieldAddressName];
            // A DBNull value fails the string type test, so a database null counts as missing just
            // like an empty string.
            if (addressValue == null || addressValue.GetType() != typeof (string) || ((string)addressValue).Length < 1)
            {
                messages.Add(preWarningLabel + _ValidationError_LocationAddress);
                successValue = false;
            }
            // Location City is required
            addressValue = row[FieldCityName == null ? "City" : FieldCityName];
            if (addressValue == null || addressValue.GetType() != typeof (string) || ((string)addressValue).Length < 1)
            {
                messages.Add(preWarningLabel + _ValidationError_LocationAddressCity );
                successValue = false;
            }
            // Zip is required and must be numeric, optionally seperated by a dash, and either 5 or 9 digits long
            addressValue = row[FieldZipcodeName == null ? "ZipCode" : FieldZipcodeName];
            if (addressValue == null || addressValue.GetType() != typeof (string) || ((string)addressValue).Length < 1)
            {
                messages.Add(preWarningLabel + _ValidationError_LocationAddressZipcode);
                successValue = false;
            }
            else
            {
                try
                {
                    string countryString = null;
                    // The country column is optional; when it is absent or null, the zip is
                    // checked under the non-Canadian rule.
                    if (row != null && row.Table != null && row.Table.Columns.Contains("country") && !Convert.IsDBNull(row["country"]))
                    {
                        countryString = (string)row["country"];
                    }

                    bool isCanada = false;
                    if (!string.IsNullOrEmpty(countryString))
                    {
                        isCanada = string.Compare(countryString.Trim(), "canada", true) == 0;
                    }

                    if (!isCanada)
                    {
                        // Example: "12345-6789" becomes "123456789", which is nine characters and
                        // passes; "1234" fails the length check.
                        string zipCodeString = ((string)addressValue).Replace("-", "");
                        if (zipCodeString.Length != 5 && zipCodeString.Length != 9)
                        {
                            throw new Exception();
                        }

                        // The parsed number is discarded; the call only serves to throw on
                        // non-digit characters, which the catch below turns into the zip message.
                        Convert.ToInt64(zipCodeString);
                    }
                    else
                    {
                        // Example: "K1A 0B6" becomes "K1A0B6", which is six characters; letters
                        // and digits are not checked beyond the length.
                        string zipCodeString = ((string)addressValue).Replace(" ", "").Trim();

                        if (zipCodeString.Length != 6)
                        {
                            throw new Exception();
                        }
                    }
                }
                catch(Exception)
                {
                    // The length failures thrown above and the format exceptions from the numeric
                    // parse both land here and add the same zip message as an empty value.
                    messages.Add(preWarningLabel + _ValidationError_LocationAddressZipcode);
                    successValue = false;
                }
            }
            return successValue;
        }
	}
}
