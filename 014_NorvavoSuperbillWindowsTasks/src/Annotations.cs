/*
 * Holds small shared declarations: log levels, delegates for UI enable notices and practice start
 * requests, audit website URL formats, and contracts for login IP tracking and for software
 * feature groups checked by a validator delegate.
 */
using System;

namespace Norvavo.Superbill.Windows.Tasks
{
    public enum LogLevel
    {
        Error = 1, Warning = 2, Info = 3, Info2 = 4, Info3 = 5
    }

    public delegate void UINotification(bool enable);

    public delegate void PracticeStartRequestedHandler(int id, string taskName, Norvavo.Windows.Tasks.ParametersObject paramObj);

    public static class AuditHelper
    {
        public const string AUDIT_WEBSITE_LOGIN_FORMAT = "/login/index?Token={0}&Redirect={1}";
        public const string AUDIT_WEBSITE_STARTPAGE_FORMAT = "/audit/page/{0}/{1}/{2}/{3}?TimeZone={4}";
        /// <summary>
        /// Everything from the # on, including the TimeZone query, is a URL fragment, which
        /// browsers keep and do not send to the server.
        /// </summary>
        public const string AUDIT_WEBSITE_MASTERPAGE_FORMAT = "/audit/MasterPage/#{0}/{1}?TimeZone={2}";
    }

    public interface IAuditPmLogin
    {
        void CreateIpTracking(string sessionId, string loginUsername);
    }
}

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public interface ISoftwareFeatureGroup
    {
        void Add(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature feature);

        SoftwareFeatureAction Validate(SoftwareFeatureActionDelegate validator);
    }

    public delegate SoftwareFeatureAction SoftwareFeatureActionDelegate(Norvavo.Superbill.BrokerServer.Definition.SoftwareFeature value);
}
