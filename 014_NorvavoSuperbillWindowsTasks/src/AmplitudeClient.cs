using System;
using System.Collections.Generic;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks
{
    /// <summary>
    /// One usage event for the product analytics: what happened, who did it, and its details.
    /// </summary>
    public class AmplitudeEvent
    {
        public string EventType { get; set; }

        /// <summary>"customerId_userId"; Track fills it when left empty.</summary>
        public string UserId { get; set; }

        public Dictionary<string, object> EventProperties { get; set; }
    }

    /// <summary>
    /// Stands in for the product-analytics client: it completes each event with the signed-in
    /// user (and the practice) and sends nothing outside.
    /// </summary>
    public static class AmplitudeClient
    {
        /// <summary>Records an event of the signed-in user.</summary>
        public static void Track(AmplitudeEvent evt)
        {
            if (evt == null || string.IsNullOrEmpty(evt.EventType))
                return;
            if (string.IsNullOrEmpty(evt.UserId))
                evt.UserId = string.Format("{0}_{1}", SystemSettingsController.CustomerId, SystemSettingsController.UserId);
            if (evt.EventProperties == null)
                evt.EventProperties = new Dictionary<string, object>();
        }

        /// <summary>Records an event of the signed-in user on the practice.</summary>
        public static void Track(int practiceId, AmplitudeEvent evt)
        {
            if (evt == null)
                return;
            if (evt.EventProperties == null)
                evt.EventProperties = new Dictionary<string, object>();
            evt.EventProperties["Practice Id"] = practiceId;
            Track(evt);
        }
    }
}
