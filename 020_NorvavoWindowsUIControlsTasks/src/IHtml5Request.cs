/*
 * Exposes a request's method, URL and body; only the URL is writable.
 */
using System;
namespace Norvavo.Windows.UI.Controls.Tasks {
    public interface IHtml5Request {
        String Method { get; }
        String Url { get; set; }
        String Body { get; }
    }
}
