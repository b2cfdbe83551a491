/*
 * Checks the shared conversion, licensing, configuration and patient-alert helpers the screens
 * call, feeding each a known input and asserting its exact output. Binding conversions are driven
 * through a ConvertEventArgs the way Windows Forms data binding raises them, and each handler's
 * result is read back from the event's Value. The licensing and alert tests sign a session in
 * first and work on the practice and patient data that sign-in makes available. The configuration
 * test reads the current client configuration section.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.Tasks.Configuration;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using Xunit;

/// <summary>
/// Rules of the shared code the screens rest on.
/// </summary>
public class SharedRuleTests
{
    /// <summary>
    /// Runs a binding handler as data binding would: the value goes in as the event's Value with
    /// string as the desired type, the handler rewrites Value in place, and that Value is returned.
    /// The sender is null, so these handlers are expected to work without one.
    /// </summary>
    private static object Convert(ConvertEventHandler handler, object value)
    {
        var e = new ConvertEventArgs(value, typeof(string));
        handler(null, e);
        return e.Value;
    }

    [Fact]
    public void BindingConversions()
    {
        // Ten phone digits gain parentheses, a space and a dash, and parsing strips them again. A
        // nine-digit zip gains a dash after five digits, while a five-digit zip is left as it is.
        Assert.Equal("(217) 555-0100", Convert(ConversionUtil.FormatPhoneNumber, "2175550100"));
        Assert.Equal("2175550100", Convert(ConversionUtil.ParsePhoneNumber, "(217) 555-0100"));
        Assert.Equal("62704-1234", Convert(ConversionUtil.FormatZipCode, "627041234"));
        Assert.Equal("62704", Convert(ConversionUtil.FormatZipCode, "62704"));
        Assert.Equal("123456789", Convert(ConversionUtil.ParseSSN, "123-45-6789"));
        // DBNull formats to an empty string. A parenthesized amount parses as negative, the
        // positive-only parser turns -5 into 0, and text that is not a number passes through
        // unchanged instead of failing.
        Assert.Equal("", Convert(ConversionUtil.FormatSSN, DBNull.Value));
        Assert.Equal(-5m, Convert(ConversionUtil.ParseCurrency, "(5.00)"));
        Assert.Equal(0m, Convert(ConversionUtil.ParseCurrencyPositive, "-5"));
        Assert.Equal("abc", Convert(ConversionUtil.ParseCurrency, "abc"));
        // FormatReverseBool yields the negation of the bound flag.
        Assert.Equal(false, Convert(ConversionUtil.FormatReverseBool, true));
    }

    [Fact]
    public void ValueConversions()
    {
        int id, day;
        // The ticket number splits at the dash: "4742-15" gives id 15 and day 4742, the order the
        // array below checks.
        ConversionUtil.ParseAppointmentTicketNumber("4742-15", out id, out day);
        Assert.Equal(new[] { 15, 4742 }, new[] { id, day });
        // Text with no dash-separated number pair leaves id at 0 instead of throwing.
        ConversionUtil.ParseAppointmentTicketNumber("Smith", out id, out day);
        Assert.Equal(0, id);
        // The asterisk and the line break leave two spaces between "check" and "left", and the
        // outer spaces and the trailing tilde are trimmed away.
        Assert.Equal("Wound check  left arm", ConversionUtil.ParseEDINote(" Wound check*\r\nleft arm~ "));
        // Periods and commas are removed and trailing whitespace is trimmed, while the spaces
        // between words stay.
        Assert.Equal("ABC Health Inc", ConversionUtil.RemoveSpecialCharacters("A.B.C Health, Inc. "));
        // Surrounding whitespace does not stop a string from counting as a valid integer.
        Assert.True(ConversionUtil.IsValidInteger(" 42 "));
        // ParseEnum maps the integer value back to its enum member.
        Assert.Equal(SecurityPermission.EmployerRead, ConversionUtil.ParseEnum<SecurityPermission>((int)SecurityPermission.EmployerRead));
    }

    /// <summary>The stand-in's practice has no licensed software feature: each one is refused, alone or in a group.</summary>
    [Fact]
    public void UnlicensedFeaturesAreRefused()
    {
        // Signing in supplies Session.PracticeId, which the controller is built for.
        Session.SignIn();
        var features = new SoftwareFeatureController(Session.PracticeId);

        Assert.False(features.AllowFeature(SoftwareFeature.Documents));
        // A pipe-separated group is checked as one request, and the refusal is reported as
        // ExcludedHidden.
        Assert.Equal(SoftwareFeatureAction.ActionType.ExcludedHidden, features.CheckFeature("Documents|Encounters").Action);
    }

    [Fact]
    public void ClientSectionFromConfiguration()
    {
        PMClientSection config = PMClientSection.CurrentConfiguration;

        // Help URLs are looked up by key among the configured elements. Single throws unless
        // exactly one entry carries the MFA key.
        Assert.Equal("/mfa", config.HelpUrls.OfType<HelpUrlElement>().Single(h => h.HelpUrlKey == "MFA").HelpUrlValue);
        // Restricted upload extensions come back in configuration order, each with its leading
        // dot.
        Assert.Equal(new[] { ".exe", ".html" }, config.UploadDocument.RestrictedExtensions.OfType<UploadDocumentRestrictedElement>().Select(e => e.Extension).ToArray());
        Assert.False(config.CustomizeTlsVersion);
        Assert.Equal("CefSharp.BrowserSubprocess.exe", config.CefSharp.BrowserSubprocessPath);
    }

    /// <summary>
    /// A minimal sink for the alert helper: it records only whether the banner should show and what
    /// text it shows.
    /// </summary>
    private class AlertBanner : IPatientAlertDetailControl
    {
        public bool DisplayAlertMessage { get; set; }
        public string AlertMessage { get; set; }
    }

    /// <summary>The seeded patient's alert shows on the screens its flags name, and not on the others.</summary>
    [Fact]
    public void PatientAlertsShowOnTheirScreens()
    {
        Session.SignIn();
        var appointment = new AlertBanner();
        // Patient 1 on the appointment screen: the banner starts hidden and is expected to be
        // switched on.
        PatientAlertHelper.DisplayPatientAlerts(1, appointment, PatientAlertSource.Appointment);
        // The claim banner starts shown, so the assertion below proves the helper actively hides
        // it rather than just leaving it off.
        var claim = new AlertBanner { DisplayAlertMessage = true };
        PatientAlertHelper.DisplayPatientAlerts(1, claim, PatientAlertSource.Claim);

        Assert.True(appointment.DisplayAlertMessage);
        // StartsWith leaves room for the helper to append further alert text after the first
        // alert.
        Assert.StartsWith("Allergic to penicillin", appointment.AlertMessage);
        Assert.False(claim.DisplayAlertMessage);
    }
}
