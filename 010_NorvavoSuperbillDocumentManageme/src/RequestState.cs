/*
 * Holds the state of one HTTP upload or download: the web request, its request and response
 * streams, one reusable byte buffer, and local source and target files that are opened on first
 * use. ReadDataFromFile fills Buffer from the source file, and AppendDataToFile writes the
 * caller's bytes from Buffer to the target file. CloseFile releases whichever files were opened.
 */
using System;
using System.IO;
using System.Net;

namespace Norvavo.Superbill.DocumentManagementServer.Client
{
    public class RequestState
    {
        /// <summary>
        /// Size of Buffer in bytes. ReadDataFromFile never asks for more than this per call, and
        /// AppendDataToFile's bytesRead must not exceed it.
        /// </summary>
        private const int BUFFER_SIZE = 40960;
        private string _targetFilename = string.Empty;
        private string _sourceFilename = string.Empty;
        private FileStream _targetStream;
        private FileStream _sourceStream;
        private byte[] _buffer = new byte[BUFFER_SIZE];
        private HttpWebRequest _request;
        private Stream _responseStream;
        private Stream _requestStream;
        private bool _completed = false;
        private Exception _exception;
        /// <summary>
        /// Completed is read and written under this lock so that a flag set on one thread is seen
        /// consistently on another; the other properties take no lock.
        /// </summary>
        private object _completedLock = new object();

        public RequestState()
        {
            _request = null;
            ResponseStream = null;
        }

        public Exception Exception
        {
            set { _exception = value; }
            get { return _exception; }
        }

        public bool Completed
        {
            set 
            { 
                lock (_completedLock)
                {
                    _completed = value;
                }
            }
            get 
            {
                lock (_completedLock)
                {
                    return _completed;
                }
            }
        }

        public Stream ResponseStream
        {
            set { _responseStream = value; }
            get { return _responseStream; }
        }

        public Stream RequestStream
        {
            set { _requestStream = value; }
            get { return _requestStream; }
        }

        public byte[] Buffer
        {
            get { return _buffer; }
        }

        public string TargetFilename
        {
            set { _targetFilename = value; }
            get { return _targetFilename; }
        }

        public string SourceFilename
        {
            set { _sourceFilename = value; }
            get { return _sourceFilename; }
        }

        public HttpWebRequest Request
        {
            get { return _request; }
            set { _request = value; }
        }

        /// <summary>
        /// Writes the first bytesRead bytes of Buffer to the target file. The first call creates or
        /// truncates TargetFilename, so that name must be set before this call. A bytesRead of 0
        /// writes nothing.
        /// </summary>
        public void AppendDataToFile(int bytesRead)
        {
            //Open target file the first time we call this function (download target file will be locked until download is completed).
            if (_targetStream == null)
            {
                _targetStream = new FileStream(_targetFilename, FileMode.Create, FileAccess.Write, FileShare.None);
            }
            _targetStream.Write(_buffer, 0, bytesRead);
        }

        /// <summary>
        /// Returns how many bytes were placed in Buffer, at most 40960, and 0 at end of file.
        /// SourceFilename must be set before the first call, because that call opens the file.
        /// </summary>
        public int ReadDataFromFile()
        {
            //Open source file the first time we call this function.
            if (_sourceStream == null)
            {
                _sourceStream = File.OpenRead(_sourceFilename);
            }
            return _sourceStream.Read(_buffer, 0, BUFFER_SIZE);
        }

        /// <summary>
        /// Closes only the files that were opened. The stream fields are not reset to null, so this
        /// should be the last file call on the state.
        /// </summary>
        public void CloseFile()
        {
            if (_targetStream != null)
            {
                _targetStream.Close();
            }
            if (_sourceStream != null)
            {
                _sourceStream.Close();
            }
        }
    }
}
