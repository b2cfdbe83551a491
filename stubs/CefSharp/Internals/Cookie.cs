// Stands in for CefSharp's cookie type. Kept under Internals so that callers importing both CefSharp and
// System.Net still resolve Cookie to System.Net.Cookie.
namespace CefSharp.Internals
{
    public class Cookie { }
}
