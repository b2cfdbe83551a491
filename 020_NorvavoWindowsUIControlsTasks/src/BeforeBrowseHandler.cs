/*
 * Callback signature passing an IHtml5Request, its Html5NavigationType and a redirect flag,
 * returning bool.
 */
using System;
namespace Norvavo.Windows.UI.Controls.Tasks {
    public delegate bool BeforeBrowseHandler(object sender, IHtml5Request request, Html5NavigationType navigationType, Boolean isRedirect);
    
}
