/*
 * Models file download, upload and metadata requests as subclasses of one base that carries a
 * document ID, a file-info ID, a key and a request-type tag. The subclass constructors are
 * internal, so code outside this assembly builds requests through the static factory methods. The
 * download and upload constructors fill the protected base fields and set RequestInfoType. The
 * metadata constructor sets none of them, so a metadata request keeps zero IDs, a null key and the
 * enum's default request type.
 */
using System;

namespace Norvavo.Superbill.DocumentManagementServer.Client
{
	/// <summary>
	/// Provides an abstract base class for file-oriented request objects.  The file-oriented
	/// request objects encapsulate the details for downloads and uploads of files.
	/// </summary>
	public abstract class FileRequestInfo
	{
		#region Static Methods
		/// <summary>
		/// The Guid key is boxed into the object field, so a caller reading DMSFileInfoKey must
		/// cast it back to Guid.
		/// </summary>
		public static FileDownloadRequestInfo CreateFileDownloadRequestInfo(int dmsDocumentID, int dmsFileInfoID, Guid dmsFileInfoKey, decimal fileSizeInBytes, string targetFilePath)
		{
			return new FileDownloadRequestInfo(dmsDocumentID, dmsFileInfoID, dmsFileInfoKey, fileSizeInBytes, targetFilePath);
		}

		/// <summary>
		/// The key is stored as given, with no null or type check.
		/// </summary>
		public static FileUploadRequestInfo CreateFileUploadRequestInfo(int dmsDocumentID, int dmsFileInfoID, object dmsFileInfoKey, string sourceFilePath)
		{
			return new FileUploadRequestInfo(dmsDocumentID, dmsFileInfoID, dmsFileInfoKey, sourceFilePath);
		}

		public static FileMetaDataRequestInfo CreateFileMetaDataRequestInfo(string type, object metaData)
		{
			return new FileMetaDataRequestInfo(type, metaData);
		}
		#endregion

		#region Fields
		protected int _dmsDocumentID;
		protected int _dmsFileInfoID;
		protected object _dmsFileInfoKey;
		protected FileRequestInfoType _requestInfoType;
		#endregion

		#region Properties
		public int DMSDocumentID
		{
			get { return _dmsDocumentID; }
		}

		public int DMSFileInfoID
		{
			get { return _dmsFileInfoID; }
		}

		/// <summary>
		/// This is the only settable base property, so the key can be filled in or replaced after
		/// the request is built.
		/// </summary>
		public object DMSFileInfoKey
		{
			get { return _dmsFileInfoKey; }
			set { _dmsFileInfoKey = value; }
		}

		public FileRequestInfoType RequestInfoType
		{
			get { return _requestInfoType; }
		}
		#endregion

		#region Constructors
		protected FileRequestInfo()
		{
		}
		#endregion
	}

	public class FileDownloadRequestInfo : FileRequestInfo
	{
		#region Fields
		/// <summary>
		/// The size is taken from the caller and is never measured from a file.
		/// </summary>
		protected decimal _fileSizeInBytes;
		protected string _targetFilePath;
		#endregion

		#region Properties
		public decimal FileSizeInBytes
		{
			get { return _fileSizeInBytes; }
		}

		public string TargetFilePath
		{
			get { return _targetFilePath; }
		}
		#endregion

		#region Constructors
		internal FileDownloadRequestInfo(int dmsDocumentID, int dmsFileInfoID, Guid dmsFileInfoKey, decimal fileSizeInBytes, string targetFilePath)
		{
			_dmsDocumentID = dmsDocumentID;
			_dmsFileInfoID = dmsFileInfoID;
			_dmsFileInfoKey = dmsFileInfoKey;
			_fileSizeInBytes = fileSizeInBytes;
			_targetFilePath = targetFilePath;
			_requestInfoType = FileRequestInfoType.Download;
		}
		#endregion
	}

	public class FileMetaDataRequestInfo : FileRequestInfo
	{
		private object _metaData;
		private string _type;

		#region Properties
		/// <summary>
		/// This is backed by a string but exposed as object, so callers must cast it to read the
		/// text.
		/// </summary>
		public object Type
		{
			get { return _type; }
		}

		public object MetaData
		{
			get { return _metaData; }
		}
		#endregion

		#region Constructors
		internal FileMetaDataRequestInfo(string type, object metaData)
		{
			_type = type;
			_metaData = metaData;
		}
		#endregion
	}

	public class FileUploadRequestInfo : FileRequestInfo
	{
		#region Fields
		protected string _sourceFilePath;
		#endregion

		#region Properties
		public string SourceFilePath
		{
			get { return _sourceFilePath; }
		}
		#endregion

		#region Constructors
		internal FileUploadRequestInfo(int dmsDocumentID, int dmsFileInfoID, object dmsFileInfoKey, string sourceFilePath)
		{
			_dmsDocumentID = dmsDocumentID;
			_dmsFileInfoID = dmsFileInfoID;
			_dmsFileInfoKey = dmsFileInfoKey;
			_sourceFilePath = sourceFilePath;
			_requestInfoType = FileRequestInfoType.Upload;
		}
		#endregion
	}
}
