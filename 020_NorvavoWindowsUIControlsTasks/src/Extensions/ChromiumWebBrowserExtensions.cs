using System;
using System.Text;
using CefSharp;

namespace Norvavo.Windows.UI.Controls.Tasks.Extensions
{
    public static class ChromiumWebBrowserExtensions
    {
        /// <summary>
        /// LoadHtml wrongfully caps maximum size.  This uses a data URI that is base64 encoded instead.
        ///
        /// See here for more info https://en.wikipedia.org/wiki/Data_URI_scheme#Specification
        /// </summary>
        /// <param name="browser"></param>
        /// <param name="html"></param>
        /// <example>
        /// chromiumWebBrowser.LoadLargeHtml(html)
        /// </example>
        public static void LoadLargeHtml(this IWebBrowser browser, string html)
        {
            // UTF-8 first, so non-ASCII text survives. Base64 then grows the payload by 4/3: 3
            // bytes become 4 characters.
            var html64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(html));
            browser.Load("data:text/html;base64," + html64);
        }
    }
}
