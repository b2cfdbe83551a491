/*
 * Opens the five Broker Server counters in writable mode and zeroes them, taking the category and
 * counter names from the setup class. If counters are disabled at construction, the constructor
 * returns early and every property stays null. Dispose and ResetRawValues check the same flag at
 * call time before touching the counters.
 */
using System;
using System.Diagnostics;

namespace Norvavo.Superbill.PerformanceCounters
{
    public class Counters : IDisposable
    {
        public Counters()
        {
            if (!BrokerServerPerformanceCounterSetup.CountersEnabled)
            {
                return;
            }
            // The false argument opens the counter writable, which Increment, Decrement and
            // RawValue writes require.
            TotalBrokerCallsCounter = new PerformanceCounter(
                BrokerServerPerformanceCounterSetup.BrokerServerPerformanceCategory,
                BrokerServerPerformanceCounterSetup.TotalBokerCallsMessage, false);

            TotalSecurityDecryptCounter = new PerformanceCounter(
                BrokerServerPerformanceCounterSetup.BrokerServerPerformanceCategory,
                BrokerServerPerformanceCounterSetup.TotalSecurityDecryptMessage, false);

            ActiveBrokerCallsCounter = new PerformanceCounter(
                BrokerServerPerformanceCounterSetup.BrokerServerPerformanceCategory,
                BrokerServerPerformanceCounterSetup.TotalActiveCallsMessage, false);

            PercentOfTotalSecurityDecrypPerTotalCallsCounter = new PerformanceCounter(
                BrokerServerPerformanceCounterSetup.BrokerServerPerformanceCategory,
                BrokerServerPerformanceCounterSetup.PercentDecryptedByTotalCallsMessage, false);

            TotalBrokerCallsRolling = new PerformanceCounter(
                BrokerServerPerformanceCounterSetup.BrokerServerPerformanceCategory,
                BrokerServerPerformanceCounterSetup.TotalCallsRollingWindowMessage, false);

            // Zeroes all five so counts start from zero whatever the shared counters held before.
            ResetRawValues();
        }

        public PerformanceCounter TotalBrokerCallsCounter { get; private set; }
        public PerformanceCounter TotalSecurityDecryptCounter { get; private set; }
        public PerformanceCounter ActiveBrokerCallsCounter { get; private set; }
        public PerformanceCounter PercentOfTotalSecurityDecrypPerTotalCallsCounter { get; private set; }
        public PerformanceCounter TotalBrokerCallsRolling { get; private set; }


        public void Dispose()
        {
            if (!BrokerServerPerformanceCounterSetup.CountersEnabled)
            {
                return;
            }
            TotalBrokerCallsCounter.Dispose();
            TotalSecurityDecryptCounter.Dispose();
            ActiveBrokerCallsCounter.Dispose();
            PercentOfTotalSecurityDecrypPerTotalCallsCounter.Dispose();
            TotalBrokerCallsRolling.Dispose();
        }

        public void ResetRawValues()
        {
            if (!BrokerServerPerformanceCounterSetup.CountersEnabled)
            {
                return;
            }
            // The chained assignment sets all five raw values to 0; it also runs when the broker's
            // rolling window is changed.
            TotalBrokerCallsCounter.RawValue = TotalSecurityDecryptCounter.RawValue =
                PercentOfTotalSecurityDecrypPerTotalCallsCounter.RawValue =
                    TotalBrokerCallsRolling.RawValue = ActiveBrokerCallsCounter.RawValue = 0;
        }
    }
}
