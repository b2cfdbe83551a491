/*
 * Tests the viewer behind CompatibleHtml5Control and its CefSharp browser, CefHtml5Control. Some
 * tests host the browser in a shown form and navigate for real. Others call the browser's handler
 * methods (OnBeforeBrowse, OnBeforePopup, OnProtocolExecution, OnLoadError) directly with
 * hand-built requests and null browser and frame arguments. Each then checks what the handler
 * returned and what the browser's events passed on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CefSharp;
using Norvavo.Windows.UI.Controls.Tasks;
using Xunit;

public class Html5Tests
{
    /// <summary>
    /// One class plays both roles of a request body: the outer object lists Elements, and each
    /// inner one carries Bytes.
    /// </summary>
    class Post : IPostData, IPostDataElement
    {
        public byte[] Bytes { get; set; }
        public IList<IPostDataElement> Elements { get; set; }
    }

    /// <summary>
    /// Each test sets only the request fields its case needs; the rest stay null or default.
    /// </summary>
    class Request : IRequest
    {
        public string Method { get; set; }
        public string Url { get; set; }
        public IPostData PostData { get; set; }
        public TransitionType TransitionType { get; set; }
    }

    /// <summary>
    /// The control is shown in a form before navigating; the caller disposes the returned form,
    /// which closes the browser along with it.
    /// </summary>
    static Form Host(Control control)
    {
        var form = new Form();
        form.Controls.Add(control);
        form.Show();
        return form;
    }

    [Theory]
    [InlineData(false, typeof(GenericHtmlControl))]
    [InlineData(true, typeof(CompatibleHtml5Control))]
    public void FeatureFlagChoosesTheViewer(bool html5, Type type)
    {
        // A false flag gives the plain GenericHtmlControl and true gives the HTML5 one, with
        // IsHtml5 echoing the flag either way.
        using (var control = CompatibleHtml5Control.NewInstance(html5))
        {
            Assert.IsType(type, control);
            Assert.Equal(html5, control.IsHtml5);
        }
    }

    [Fact]
    public void ShownBrowserInitializesOnceAndReportsLoadedPages()
    {
        var html = new CefHtml5Control();
        int initialized = 0;
        var loaded = new List<string>();
        html.OnInitalized += delegate { initialized++; };
        html.DocumentCompleted += (s, e) => loaded.Add(e.Url.ToString());
        using (Host(html))
        {
            html.Navigate("http://host/page");
            html.LoadLargeHtml("<p>big</p>");
            html.Navigate(null);
        }
        Assert.Equal(1, initialized);
        Assert.Equal(new[] { "http://host/page", "http://test/" }, loaded);
    }

    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 1)]
    public void BeforeBrowseAnswerTrueCancelsNavigation(bool cancel, int loads)
    {
        var html = new CefHtml5Control();
        int completed = 0;
        string asked = null;
        // The handler records the URL either way; returning true is expected to stop the load, so
        // no DocumentCompleted arrives.
        html.BeforeBrowse += (s, request, type, redirect) => { asked = request.Url; return cancel; };
        html.DocumentCompleted += delegate { completed++; };
        using (Host(html))
            html.Navigate("http://host/page");
        Assert.Equal("http://host/page", asked);
        Assert.Equal(loads, completed);
    }

    [Theory]
    [InlineData("redirect", "http://other/")]
    [InlineData("cancel", null)]
    [InlineData("", "http://host/page")]
    public void ResourceRequestCanBeRedirectedOrCancelled(string action, string loaded)
    {
        var html = new CefHtml5Control();
        string url = null;
        html.OnResourceRequested += (s, e) =>
        {
            if (action == "redirect") e.Data.Redirect("http://other/");
            if (action == "cancel") e.Data.Cancel();
        };
        html.DocumentCompleted += (s, e) => url = e.Url.ToString();
        using (Host(html))
            html.Navigate("http://host/page");
        Assert.Equal(loaded, url);
    }

    [Fact]
    public void RequestCarriesMethodAndJoinedPostBody()
    {
        var html = new CefHtml5Control();
        IHtml5Request seen = null;
        html.BeforeBrowse += (s, request, type, redirect) => { seen = request; return false; };
        // The two parts are expected to be joined in order with nothing between them, so "a=1" and
        // "&b=2" give "a=1&b=2".
        var body = new Post { Elements = new IPostDataElement[] { new Post { Bytes = Encoding.Default.GetBytes("a=1") }, new Post { Bytes = Encoding.Default.GetBytes("&b=2") } } };

        html.OnBeforeBrowse(null, null, null, new Request { Method = "POST", Url = "http://host/form", PostData = body }, true, false);

        Assert.Equal("POST", seen.Method);
        Assert.Equal("a=1&b=2", seen.Body);
    }

    [Theory]
    [InlineData(TransitionType.LinkClicked, true, true, "http://host/link")]
    [InlineData(TransitionType.LinkClicked, false, false, null)]
    [InlineData(TransitionType.FormSubmitted, true, false, null)]
    public void LinkClicksGoToTheLinkClickedHandler(TransitionType type, bool subscribed, bool answer, string heard)
    {
        // Only a link click with a subscribed handler that answers true returns true and passes on
        // the URL; with no handler, or for a form submission, the call returns false and nothing
        // is heard.
        var viewer = CompatibleHtml5Control.NewInstance(true);
        string url = null;
        if (subscribed) viewer.LinkClicked += u => { url = u; return true; };
        var browser = ((Control)viewer).Controls.OfType<CefHtml5Control>().Single();

        Assert.Equal(answer, browser.OnBeforeBrowse(null, null, null, new Request { Url = "http://host/link", TransitionType = type }, true, false));
        Assert.Equal(heard, url);
        viewer.Dispose();
    }

    [Theory]
    [InlineData("http://host/popup", true, "http://host/popup")]
    [InlineData("chrome-devtools://devtools/inspector.html", false, null)]
    public void PopupIsReportedInsteadOfOpenedExceptDevTools(string target, bool cancelled, string reported)
    {
        var html = new CefHtml5Control();
        string url = null;
        html.PopupClicked += (s, e) => url = (string)e.Data;
        bool noScript = false;
        IWebBrowser popup;

        // An ordinary popup is cancelled (true) and its URL reported through PopupClicked, while a
        // chrome-devtools target is let through (false) with nothing reported; no popup browser is
        // handed back in either case.
        Assert.Equal(cancelled, html.OnBeforePopup(null, null, null, target, null, default(WindowOpenDisposition), true, null, null, null, ref noScript, out popup));
        Assert.Null(popup);
        Assert.Equal(reported, url);
    }

    [Theory]
    [InlineData("mailto:office@lakeside.example", true)]
    [InlineData("tel:555-0100", false)]
    public void OnlyMailtoGoesToTheSystemHandler(string url, bool allowed)
    {
        // A mailto link returns true, while a tel link returns false.
        Assert.Equal(allowed, new CefHtml5Control().OnProtocolExecution(null, null, url));
    }

    [Fact]
    public void LoadErrorIsReportedWithCodeAndUrl()
    {
        var html = new CefHtml5Control();
        string error = null;
        html.OnBrowserError += (s, e) => error = e.Data;
        string text = "ignored";

        // The handler returns false and raises OnBrowserError with a message built from the error
        // code and the URL.
        Assert.False(html.OnLoadError(null, "http://host/x", -105, ref text));
        Assert.Equal("Error with Cef Browser: ErrorCode: -105, Url: http://host/x", error);
    }
}
