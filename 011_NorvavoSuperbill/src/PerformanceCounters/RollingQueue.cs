/*
 * Counts events within a sliding time window. Each enqueue stores a UTC timestamp, then drops
 * entries from the front while they are older than the window. Timestamps are appended in time
 * order, so the oldest sit at the front and the queue holds only events from the last window.
 * GetRollingCount returns the count after its action; the Dequeue action changes nothing and just
 * reports the current count.
 */
using System;
using System.Collections.Generic;

namespace Norvavo.Superbill.PerformanceCounters
{
    public enum RollingQueueActionType
    {
        Enqueue,
        Dequeue
    }

    public class RollingQueue
    {
        public TimeSpan RollingWindow
        {
            get { return _rollingTime; }
            set { _rollingTime = value; }
        }

        public RollingQueue(TimeSpan rollingTime)
        {
            RollingWindow = rollingTime;
            _queueLock = new object();
            _queue = new Queue<RollingQueueEntry>();
        }

        private void UpdateRollingQueue()
        {
            DateTime currentTime = DateTime.UtcNow;
            lock (_queueLock)
            {
                // Called only right after an enqueue, so the queue is never empty here and Peek
                // cannot throw.
                RollingQueueEntry currentEntry = _queue.Peek(); //go through the queue until reach expiration or empty list
                // The test is strictly greater, so an entry exactly one window old is kept. With a
                // 5-minute window, entries at 10:00 and 10:04 checked at 10:06 leave only 10:04.
                while ((currentEntry != null) && ((currentTime - currentEntry.TimeStamp) > RollingWindow))
                {
                    _queue.Dequeue();
                    currentEntry = _queue.Count > 0 ? _queue.Peek() : null;
                }
            }
        }

        private void EnqueueEntry()
        {
            // UpdateRollingQueue re-enters this lock on the same thread, which the C# lock
            // statement allows.
            lock (_queueLock)
            {
                _queue.Enqueue(new RollingQueueEntry
                {
                    TimeStamp = DateTime.UtcNow,
                    EntryValue = 0
                });
                UpdateRollingQueue();
            }
        }

        //this is not needed at this time. dequeue entries when rolling window ends in the update rolling queue function
        private void DequeueEntry()
        {
        }

        public long GetRollingCount(RollingQueueActionType action)
        {
            switch (action)
            {
                case RollingQueueActionType.Enqueue:
                    EnqueueEntry();
                    break;
                case RollingQueueActionType.Dequeue:
                    DequeueEntry();
                    break;
            }

            // Count is read under the lock, so it reflects a finished enqueue and purge.
            lock (_queueLock)
            {
                return _queue.Count;
            }
        }

        #region private fields

        private readonly Queue<RollingQueueEntry> _queue;
        private readonly object _queueLock;
        private TimeSpan _rollingTime;

        #endregion
    }
}
