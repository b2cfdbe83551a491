/*
 * Carries one progress report for a transfer: the total length and the progress so far are fixed
 * at construction, and a ContentName can be set afterwards. For example, 20480 of 40960 is half
 * done.
 */
using System;

namespace Norvavo.Superbill.DocumentManagementServer.Client
{
    public class TransferProgressEventArgs : EventArgs
    {
        private long _contentLength;
        public long ContentLength
        {
            get { return _contentLength; }
        }

        private long _progressLength;
        public long ProgressLength
        {
            get { return _progressLength; }
        }
        
        public string ContentName { get; set; }

        public TransferProgressEventArgs(long contentLength, long progressLength)
        {
            _contentLength = contentLength;
            _progressLength = progressLength;
        }
    }
}
