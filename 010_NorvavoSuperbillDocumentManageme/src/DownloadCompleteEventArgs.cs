/*
 * Reports the end of a download: Completed is fixed by the constructor and cannot change, while an
 * Exception can be attached afterwards to carry an error.
 */
using System;

namespace Norvavo.Superbill.DocumentManagementServer.Client
{
    public class DownloadCompleteEventArgs
    {
        private bool _completed;
        public bool Completed
        {
            get
            {
                return _completed;
            }
        }

        private Exception _exception;
        public Exception Exception
        {
            set { _exception = value; }
            get { return _exception; }
        }

        public DownloadCompleteEventArgs(bool completed)
        {
            _completed = completed;
        }
    }
}
