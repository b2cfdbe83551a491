/*
 * Runs duplicate checks for queued items on a single BackgroundWorker and raises DuplicateDetected
 * when a check finds matches. CheckForDuplicateAsync validates an item and queues it if no equal
 * item is waiting. It starts the worker on first use and signals a manual-reset event. The worker
 * loop waits on that event, dequeues under the shared lock and calls the subclass's
 * CheckForDuplicate outside the lock. It passes positive counts through ReportProgress, so the
 * event is raised from the worker's ProgressChanged. Dispose cancels the worker and closes the
 * event, which ends the loop.
 */
using System.ComponentModel;
using System;
using System.Threading;
using System.Collections.Generic;

namespace Norvavo.Windows.UI.Controls.Tasks
{
    public abstract class DuplicateChecker<T>:IDisposable where T : class
    {
        //default setting for 5 pages to scan
        const int _maxPagesToScan=5;

        //lock for synchronization
        private object _lock = new object();

        /// <summary>
        /// _checkPending is true only while a CheckForDuplicate call runs on the worker; the
        /// finally block clears it even when the check throws.
        /// </summary>
        private bool _disposed, _checkPending;
        private int _practiceID;
        private Queue<T> _fieldsToCheckQueue;
        /// <summary>
        /// Stays signalled while the queue has items and is reset by the worker once the queue is
        /// empty, so the worker idles between requests.
        /// </summary>
        private ManualResetEvent _queueActive;
        private BackgroundWorker _worker;

        public event EventHandler<DuplicateEventArgs<T>> DuplicateDetected;

        public DuplicateChecker(int practiceID)
        {
            _practiceID = practiceID;
            _fieldsToCheckQueue = new Queue<T>();
            _queueActive = new ManualResetEvent(false);
        }

        protected int PracticeID
        {
            get { return _practiceID; }
        }

        /// <summary>
        /// Reads the worker's flag, so it only works once StartWorker has created the worker;
        /// CheckForDuplicate runs on that worker and can poll it to stop early.
        /// </summary>
        protected bool CancellationPending
        {
            get { return _worker.CancellationPending; }
        }

        /// <summary>
        /// A return value above zero is reported through DuplicateDetected; zero or a negative
        /// count raises nothing.
        /// </summary>
        public abstract int CheckForDuplicate(T fields);

        protected abstract bool ValidateFields(T fields);

        protected virtual int MaxPagesToScan
        {
            get { return _maxPagesToScan; }
        }

        public void CheckForDuplicateAsync(T fields)
        {
            // Invalid fields are dropped silently: nothing is queued and no event follows.
            if (!ValidateFields(fields))
            {
                return;
            }

            lock (_lock)
            {
                // Only items still waiting are compared through Equals. An item equal to one
                // already dequeued or being checked is queued again.
                if (!FieldsExists(fields))
                {
                    _fieldsToCheckQueue.Enqueue(fields);
                }

                if (_worker == null)
                {
                    StartWorker();
                }

                // Signals even when the item was a queued duplicate, which just wakes the worker
                // to drain the queue.
                _queueActive.Set();
            }
        }

        public void AbortPendingItems()
        {
            lock (_lock)
            {
                _fieldsToCheckQueue.Clear();
                // Reset throws once Dispose has closed the handle; the empty catch makes this call
                // harmless after disposal.
                try
                {
                    _queueActive.Reset();
                }
                catch {}
            }
        }

        private bool FieldsExists(T fields)
        {
            foreach (T existingFields in _fieldsToCheckQueue)
            {
                if (existingFields.Equals(fields))
                {
                    return true;
                }
            }
            return false;
        }

        private void StartWorker()
        {
            _worker = new BackgroundWorker();
            _worker.DoWork += new System.ComponentModel.DoWorkEventHandler(_worker_DoWork);
            _worker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(_worker_ProgressChanged);
            _worker.WorkerReportsProgress = true;
            _worker.WorkerSupportsCancellation = true;
            _worker.RunWorkerAsync();
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!_worker.CancellationPending)
            {
                // The one-second timeout lets the loop recheck CancellationPending when no signal
                // arrives.
                _queueActive.WaitOne(TimeSpan.FromSeconds(1), false);

                T checkFields = null;
                lock (_lock)
                {
                    // Dispose closes the event under the same lock, so this check stops the loop
                    // right after disposal.
                    if (_queueActive.SafeWaitHandle.IsClosed || _queueActive.SafeWaitHandle.IsInvalid)
                    {
                        break;
                    }

                    //take the next fields to check, if any
                    if (_fieldsToCheckQueue.Count > 0)
                    {
                        checkFields = _fieldsToCheckQueue.Dequeue();
                    }
                    
                    // The event is reset only when the queue is empty, so remaining items are
                    // taken on the next pass without waiting.
                    if (_fieldsToCheckQueue.Count == 0)
                    {
                        _queueActive.Reset();
                    }

                    if (checkFields == null)
                    {
                        continue;
                    }

                    _checkPending = true;
                }

                try
                {
                    // Runs outside the lock, so callers can keep queueing while a slow check is in
                    // progress.
                    int dupCount = CheckForDuplicate(checkFields);
                    if (dupCount > 0 && !_worker.CancellationPending)
                    {
                        DuplicateEventArgs<T> args = new DuplicateEventArgs<T>(dupCount, checkFields);
                        // The percentage is unused; the args travel in UserState and are read back
                        // in _worker_ProgressChanged.
                        _worker.ReportProgress(0, args);
                    }
                }
                finally
                {
                    _checkPending = false;
                }
            }
        }

        private void _worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            DuplicateEventArgs<T> args = e.UserState as DuplicateEventArgs<T>;

            OnDuplicateDetected(args);
        }

        protected virtual void OnDuplicateDetected(DuplicateEventArgs<T> args)
        {
            if (DuplicateDetected != null)
            {
                DuplicateDetected(this, args);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose does any work, and only once.
            if (disposing && !_disposed)
            {
                lock (_lock)
                {
                    if (_worker != null)
                    {
                        // CancelAsync only sets the cancellation flag; the loop ends at its next
                        // check or within the one-second wait.
                        _worker.CancelAsync();
                        _worker.Dispose();
                    }
                    if (_queueActive != null)
                    {
                        _queueActive.Close();
                    }
                    _disposed = true;
                }
            }
        }
    }
}
