/*
 * Holds one rolling-queue event's UTC timestamp; EntryValue is always set to 0.
 */
using System;

namespace Norvavo.Superbill.PerformanceCounters
{
    public class RollingQueueEntry
    {
        public long EntryValue { get; set; }
        public DateTime TimeStamp { get; set; }
    }
}
