/*
 * Reports the result of an upload. The file's Guid, optional content descriptor id, DataSet of
 * file info, new-file flag and name are fixed by the constructor. Completed and Exception can be
 * set afterwards, for example to mark an upload as not completed and attach its error.
 */
using System;
using System.Data;

namespace Norvavo.Superbill.DocumentManagementServer.Client
{
    public class UploadCompleteEventArgs : EventArgs
    {
        private bool _completed;
        public bool Completed
        {
            set { _completed = value; }
            get { return _completed; }
        }

        private Guid _fileGuid;
        public Guid FileGuid
        {
            get { return _fileGuid; }
        }

        /// <summary>
        /// Nullable, so an upload with no descriptor id reports null here.
        /// </summary>
        private long? _contentDescriptorId;
        public long? ContentDescriptorId
        {
            get { return _contentDescriptorId; }
        }

        private DataSet _fileInfo;
        public DataSet FileInfo
        {
            get { return _fileInfo; }
        }

        private bool _newFile;
        public bool NewFile
        {
            get { return _newFile; }
        }

        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
        }

        private Exception _exception;
        public Exception Exception
        {
            set { _exception = value; }
            get { return _exception; }
        }

        public UploadCompleteEventArgs(bool completed, Guid fileGuid, long? contentDescriptorId, DataSet fileInfo, bool newFile, string fileName)
       { 
            _completed = completed;
            _fileGuid = fileGuid;
            _contentDescriptorId = contentDescriptorId;
            _fileInfo = fileInfo;
            _newFile = newFile;
            _fileName = fileName;
        }
    }
}
