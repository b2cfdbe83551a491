/*
 * Turns claim rejection text into rejection results and renders them as inline HTML.
 * GetClaimRejectionMessages either has the claim broker parse the text on the server, or fetches
 * the full support URL list from the broker and parses the text locally with the support library's
 * helper. ClaimRejectionErrorMessagesToHtml then replaces each matched message in the raw error
 * text with a link that carries a blue help icon. The static constructor encodes that icon to
 * base64 once, and it is embedded in each link as a PNG data URI.
 */
using ClaimRejectionCodeSupport.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Norvavo.Superbill.BrokerServer.Definition;

namespace Norvavo.Superbill.Windows.Tasks.Practice.Claims.Helper
{
    public class ClaimRejectionHelper
    {
        /// <summary>
        /// Filled by the static constructor before the type is first used. Every call to
        /// ClaimRejectionErrorMessagesToHtml embeds this same string.
        /// </summary>
        public static string BlueHelpIconAsBase64String;

        /// <summary>
        /// Placeholders: {0} is the link target, {1} is the base64 PNG drawn at 14x14, and {2} is
        /// the message text shown after the icon.
        /// </summary>
        private const string ClaimRejectionCodeHtmlFormat = @"<a href='{0}'
                target='_blank'
                style='color: #3a87db; text-decoration: none;'
                title='Help me fix this rejection'
              ><img src='data:image/png;base64,{1}'
                    height='14'
                    width='14'
                    style='border: none; vertical-align: bottom;' /> {2}</a>";

        static ClaimRejectionHelper()
        {            
            BlueHelpIconAsBase64String = GetImageAsBase64String(Properties.Resources.question_blue);
        }

        /// <summary>
        /// Get list of rejection messages from text
        /// </summary>
        public static IEnumerable<ClaimRejectionResult> GetClaimRejectionMessages(
            IClaimBroker claimBroker,
            bool isServerSideParsingEnabled,
            string text,
            ClaimRejectionSource claimRejectionSource = ClaimRejectionSource.ClaimTransaction)
        {
            if (isServerSideParsingEnabled)
            {
                // Server path: the broker receives the text and source, and its Response is
                // returned directly.
                return claimBroker.GetClaimRejectionMessages(text, claimRejectionSource).Response;
            }
            else
            {
                // Local path: the URL list is fetched from the broker on every call before
                // parsing.
                var claimRejectionCodeSupportUrls = claimBroker.GetAllClaimRejectionCodeSupportURLs().Response;
                return
                    ClaimRejectionCodeSupport.ClaimRejectionHelper.GetClaimRejectionMessages(text, claimRejectionCodeSupportUrls, claimRejectionSource);
            }
        }

        /// <summary>
        /// Given a UI's claim rejection error message and claim rejections, returns an string containing the inline html
        /// </summary>
        /// <remarks>
        /// 1. Replace claim rejection messages in the user interface with inline html containing hyperlink and a blue help icon            
        /// </remarks>
        public static string ClaimRejectionErrorMessagesToHtml(
            ClaimRejectionResult claimRejections)
        {
            var errorMessagesWithInlineHtml = claimRejections.ErrorMessages; // starts first copy of error messages with raw text

            // Messages are applied in list order, and each one searches the string as already
            // modified by the earlier ones.
            foreach (var claimRejection in claimRejections.ClaimRejectionMessages)
            {
                                
                var claimRejectionHtml = string.Format(
                    ClaimRejectionCodeHtmlFormat,
                    claimRejection.URL,
                    BlueHelpIconAsBase64String,
                    claimRejection.Message);

                // Only the first occurrence is replaced, and the match is case-insensitive.
                // Example: the message "Invalid NPI" found at index 10 in "Rejected: INVALID NPI"
                // removes 11 characters and inserts the anchor there. The inserted anchor shows
                // the message's own casing.
                var indexOfClaimRejectionMessage = errorMessagesWithInlineHtml.IndexOf(claimRejection.Message, StringComparison.OrdinalIgnoreCase);
                // A message that is not found leaves the text unchanged.
                if (indexOfClaimRejectionMessage >= 0)
                {
                    errorMessagesWithInlineHtml = errorMessagesWithInlineHtml.Remove(indexOfClaimRejectionMessage, claimRejection.Message.Length)
                                 .Insert(indexOfClaimRejectionMessage, claimRejectionHtml);
                }
            }

            return errorMessagesWithInlineHtml;
        }

        private static string GetImageAsBase64String(Bitmap image)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                // ToArray copies the whole written buffer, whatever the stream's position is.
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}
