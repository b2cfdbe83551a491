/*
 * Holds the category name, counter names and enabled flag shared by the counter classes, and
 * creates or removes the Windows performance counter category. Initialize reads two app settings:
 * an optional override for the category name, and a switch that must parse as a positive integer.
 * Counters are enabled only when that switch is on and the category already exists.
 * SetupBrokerServerCounters toggles the category: it deletes an existing one and disables
 * counters, or creates all five counters and enables them. The help-text strings double as counter
 * names, so Counters opens its counters by these same strings.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Threading;

namespace Norvavo.Superbill.PerformanceCounters
{
    public static class BrokerServerPerformanceCounterSetup
    {
        /// <summary>
        /// Read before every update and by Counters; false until Initialize finds the switch on and
        /// the category present.
        /// </summary>
        public static bool CountersEnabled;
        public static string BrokerServerPerformanceCategory = "Broker Server";
        public static string TotalSecurityDecryptMessage = "Total number of times the security code is decrypted.";
        public static string TotalBokerCallsMessage = "Total number of calls executed in the Broker.";
        public static string TotalActiveCallsMessage = "Total Number of active calls in the Broker.";
        public static string TotalCallsRollingWindowMessage = "Total Number of calls executed in the Broker in the past # min.";
        public static string PercentDecryptedByTotalCallsMessage = "Percent of total calls decrypted per total calls";

        private const string CounterSwitchKey = "SETUP_COUNTERS_SWITCH";
        private const string BrokerPerformanceCategory = "BROKER_COUNTER_CATEGORY";

        public static void Initialize()
        {
            // The override must be applied before the existence check below, because that check
            // uses the category name.
            string otherCategory = ConfigurationManager.AppSettings[BrokerPerformanceCategory];
            if (!string.IsNullOrEmpty(otherCategory))
            {
                BrokerServerPerformanceCategory = otherCategory;
            }
            int switchValue;
            // A missing, non-numeric, zero or negative setting disables counters; "1" enables
            // them, while "0" or "yes" do not.
            if (Int32.TryParse(ConfigurationManager.AppSettings[CounterSwitchKey], out switchValue) && switchValue > 0)
            {
                try
                {
                    // Any exception from the existence check is swallowed and leaves
                    // CountersEnabled as it was; a missing category also leaves it unchanged.
                    if (PerformanceCounterCategory.Exists(
                        BrokerServerPerformanceCategory))
                    {
                        CountersEnabled = true;
                    }
                }
                catch
                {
                }
            }
            else
            {
                CountersEnabled = false;
            }
        }

        public static void DeletePerformanceCounter()
        {
            if (!PerformanceCounterCategory.Exists(
                BrokerServerPerformanceCategory))
            {
                Console.WriteLine("Counter category could not be deleted as it does not exists.");
                return;
            }
            PerformanceCounterCategory.Delete(BrokerServerPerformanceCategory);
            // Waits three seconds after the delete before returning, as the other create and
            // delete paths here also do.
            Thread.Sleep(TimeSpan.FromSeconds(3));
        }

        public static void SetupBrokerServerCounters()
        {
            try
            {
                Initialize();
                // An existing category is deleted and not rebuilt, so creating it fresh takes a
                // second call.
                if (PerformanceCounterCategory.Exists(
                    BrokerServerPerformanceCategory))
                {
                    PerformanceCounterCategory.Delete(BrokerServerPerformanceCategory);
                    Thread.Sleep(TimeSpan.FromSeconds(3));
                    CountersEnabled = false;
                }
                else
                {
                    var collection = new CounterCreationDataCollection();
                    // All five counters are NumberOfItems64, plain 64-bit values written through
                    // Increment, Decrement or RawValue; the percentage is stored as a whole
                    // number.
                    var totalSecDecrypt = new CounterCreationData
                        (TotalSecurityDecryptMessage, "", PerformanceCounterType.NumberOfItems64);
                    var totalActiveCalls = new CounterCreationData
                        (TotalActiveCallsMessage, "", PerformanceCounterType.NumberOfItems64);
                    var percentDecrypted = new CounterCreationData
                        (PercentDecryptedByTotalCallsMessage, "", PerformanceCounterType.NumberOfItems64);
                    var totalCallsRolling = new CounterCreationData
                        (TotalCallsRollingWindowMessage, "", PerformanceCounterType.NumberOfItems64);
                    var totalBrokerCalls = new CounterCreationData
                        (TotalBokerCallsMessage, "", PerformanceCounterType.NumberOfItems64);
                    collection.Add(totalBrokerCalls);
                    collection.Add(totalSecDecrypt);
                    collection.Add(totalActiveCalls);
                    collection.Add(percentDecrypted);
                    collection.Add(totalCallsRolling);
                    // Created as a single-instance category, so Counters opens each counter
                    // without an instance name.
                    PerformanceCounterCategory.Create
                        (BrokerServerPerformanceCategory, "",
                            PerformanceCounterCategoryType.SingleInstance, collection);
                    Thread.Sleep(TimeSpan.FromSeconds(3));
                    Console.WriteLine("Counters were created successfully.");
                    CountersEnabled = true;
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is printed, and counters end up disabled.
                Console.WriteLine("Counter creation failed with the following error: " + ex.StackTrace);
                CountersEnabled = false;
            }
        }
    }
}
