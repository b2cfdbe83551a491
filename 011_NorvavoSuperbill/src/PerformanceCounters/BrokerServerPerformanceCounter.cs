/*
 * Keeps the Broker Server Windows performance counters up to date through static calls. The static
 * constructor first runs the setup's Initialize and only then creates Counters, which opens its
 * counters only when setup has enabled them. It also creates a rolling queue with a five-minute
 * window. IncrementCounter and DecrementCounter do nothing when counters are disabled and
 * serialise updates on one lock. After changing the total-calls or decrypt count, they recompute
 * the decrypt percentage. Each increment of total calls also timestamps the call in the rolling
 * queue and publishes how many calls fall within the window; update exceptions are swallowed.
 */
using System;

namespace Norvavo.Superbill.PerformanceCounters
{
    /// <summary>
    /// Selects the counter an update applies to; the percentage and rolling members are derived
    /// values with no branch of their own in the update methods.
    /// </summary>
    public enum BrokerCounterType
    {
        TotalBrokerCallsCounter,
        TotalSecurityDecryptCounter,
        ActiveBrokerCallsCounter,
        PercentOfTotalSecurityDecrypPerTotalCallsCounter,
        TotalBrokerCallsRollingCounter
    }

    public static class BrokerServerPerformanceCounter
    {
        static BrokerServerPerformanceCounter()
        {
            _updateCounterLockObject = new object();
            _instanceLock = new object();
            BrokerServerPerformanceCounterSetup.Initialize();
            _counters = new Counters();
            _totalBrokerCallsRollingQueue = new RollingQueue(new TimeSpan(0, 5, 0)); //initialize to 5 minutes
        }

        /// <summary>
        /// Write-only: setting it changes the rolling window length and zeroes every counter's raw
        /// value; queued timestamps are purged against the new window on the next enqueue.
        /// </summary>
        public static TimeSpan CreateBrokerServerPerformanceCounter
        {
            set
            {
                lock (_instanceLock)
                {
                    _totalBrokerCallsRollingQueue.RollingWindow = value;
                    _counters.ResetRawValues();
                }
            }
        }

        /// <summary>
        /// Releases the PerformanceCounter objects held by Counters.
        /// </summary>
        public static void Dispose()
        {
            _counters.Dispose();
        }

        public static void DecrementCounter(BrokerCounterType counterType)
        {
            try
            {
                // Checked before taking the lock; when counters are disabled, the Counters
                // properties are null and must not be touched.
                if (!BrokerServerPerformanceCounterSetup.CountersEnabled)
                {
                    return;
                }
                lock (_updateCounterLockObject)
                {
                    switch (counterType)
                    {
                        case BrokerCounterType.ActiveBrokerCallsCounter:
                            _counters.ActiveBrokerCallsCounter.Decrement();
                            break;
                        case BrokerCounterType.TotalBrokerCallsCounter:
                            _counters.TotalBrokerCallsCounter.Decrement();
                            // Recomputed after every change to either input, so the percentage
                            // follows the current raw values.
                            _counters.PercentOfTotalSecurityDecrypPerTotalCallsCounter.RawValue =
                                CalculatePercent(
                                    BrokerCounterType.PercentOfTotalSecurityDecrypPerTotalCallsCounter);
                            break;
                        case BrokerCounterType.TotalSecurityDecryptCounter:
                            _counters.TotalSecurityDecryptCounter.Decrement();
                            _counters.PercentOfTotalSecurityDecrypPerTotalCallsCounter.RawValue =
                                CalculatePercent(
                                    BrokerCounterType.PercentOfTotalSecurityDecrypPerTotalCallsCounter);
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only the decrypt-per-call percentage is derived; any other type yields 0.
        /// </summary>
        private static long CalculatePercent(BrokerCounterType currentType)
        {
            long percentValue = 0;
            switch (currentType)
            {
                case BrokerCounterType.PercentOfTotalSecurityDecrypPerTotalCallsCounter:
                    percentValue = GetPercentValue(_counters.TotalSecurityDecryptCounter.RawValue,
                        _counters.TotalBrokerCallsCounter.RawValue);
                    break;
            }

            return percentValue;
        }

        /// <summary>
        /// Returns numerator/denominator*100 truncated toward zero, or 0 when either value is zero
        /// or negative, which also rules out dividing by zero. For example, 3 decrypts over 8 calls
        /// gives 37.5, stored as 37.
        /// </summary>
        private static long GetPercentValue(long totalNumerator, long totalDenominator)
        {
            var numerator = (double) totalNumerator;
            var denominator = (double) totalDenominator;
            long percentValue = 0;
            if ((numerator > 0) && (denominator > 0))
            {
                percentValue = (long) ((numerator/denominator)*100);
            }
            return percentValue;
        }

        public static void IncrementCounter(BrokerCounterType counterType)
        {
            try
            {
                if (!BrokerServerPerformanceCounterSetup.CountersEnabled)
                {
                    return;
                }
                lock (_updateCounterLockObject)
                {
                    switch (counterType)
                    {
                        case BrokerCounterType.ActiveBrokerCallsCounter:
                            _counters.ActiveBrokerCallsCounter.Increment();
                            break;
                        case BrokerCounterType.TotalBrokerCallsCounter:
                            _counters.TotalBrokerCallsCounter.Increment();
                            _counters.PercentOfTotalSecurityDecrypPerTotalCallsCounter.RawValue =
                                CalculatePercent(
                                    BrokerCounterType.PercentOfTotalSecurityDecrypPerTotalCallsCounter);
                            // The Enqueue action adds this call's timestamp, drops entries older
                            // than the window and returns the remaining count. The counter
                            // therefore shows calls in the last window, not all time.
                            _counters.TotalBrokerCallsRolling.RawValue =
                                _totalBrokerCallsRollingQueue.GetRollingCount(RollingQueueActionType.Enqueue);
                            break;
                        case BrokerCounterType.TotalSecurityDecryptCounter:
                            _counters.TotalSecurityDecryptCounter.Increment();
                            _counters.PercentOfTotalSecurityDecrypPerTotalCallsCounter.RawValue =
                                CalculatePercent(
                                    BrokerCounterType.PercentOfTotalSecurityDecrypPerTotalCallsCounter);
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Guards every counter update in IncrementCounter and DecrementCounter.
        /// </summary>
        private static readonly object _updateCounterLockObject;
        private static readonly Counters _counters;
        /// <summary>
        /// Guards changes to the rolling window together with the counter reset.
        /// </summary>
        private static readonly object _instanceLock;
        private static readonly RollingQueue _totalBrokerCallsRollingQueue;
    }
}
