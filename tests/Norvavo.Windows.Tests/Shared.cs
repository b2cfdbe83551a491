/*
 * Log keeps reported exceptions in a list instead of showing a dialog, and Xml parses a string and
 * returns its root element. The assembly attribute runs the tests one at a time, since they show
 * forms and change static appearance strings.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Norvavo.Windows.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

class Log : ILogHelper
{
    public readonly List<Exception> Errors = new List<Exception>();
    public void ShowExceptionDialogAndLogError(Exception e) { Errors.Add(e); }
}

static class Xml
{
    public static XmlElement Of(string xml)
    {
        var doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc.DocumentElement;
    }
}
