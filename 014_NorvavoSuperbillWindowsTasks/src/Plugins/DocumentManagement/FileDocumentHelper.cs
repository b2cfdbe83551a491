/*
 * Opens a document in the program the shell associates with it, then watches for edits to the file
 * and for the end of the editing session. OpenDocument hashes the file with MD5 and starts the
 * program. It then launches background waits on the process handle, when one is obtained, and on
 * last-write notifications for the file's folder. Either wait runs WaitForFileChanges, which
 * rehashes the file, raises FileModified when the content differs from both the opening hash and
 * the last reported hash, and retries every FileChangeInterval milliseconds while the file is
 * locked. ApplicationClosed fires when the process exits or, without a process handle, once a file
 * that was locked becomes readable again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
	public class FileDocumentHelper
	{
		/**
		 * This SDK flag indicates a file's last write time is changed.  
		 * http://msdn2.microsoft.com/en-us/library/aa364417.aspx
		 * See winnt.h for the full list: 
		 */
		private const uint FILE_NOTIFY_CHANGE_LAST_WRITE = 0x00000010; 

		private string _path = "";
		/// <summary>
		/// Milliseconds to sleep between rehash attempts while the file is locked; exposed through
		/// FileChangeInterval.
		/// </summary>
		private int _fileChangeInterval = 2000;
		private IntPtr _applicationHandle = IntPtr.Zero;
		private IntPtr _directoryHandle = IntPtr.Zero;
		private Process _process = null;
		/// <summary>
		/// Hash taken at open. Together with _currentModifiedHash, the last hash reported through
		/// FileModified, it lets CompareFiles raise the event only for a hash unlike both.
		/// </summary>
		private byte[] _originalHash = null;
		private byte[] _currentModifiedHash = null;
		private bool _continueToCheckForChanges = false;
		/// <summary>
		/// True only when a process handle was obtained; without one, closing is inferred from the
		/// lock state in CompareFiles.
		/// </summary>
		private bool _handleFound = false;
		/// <summary>
		/// Set by any failed open in CalculateHash and never cleared, unlike _fileCurrentlyLocked,
		/// which each successful open resets.
		/// </summary>
		private bool _fileWasLocked = false;
		private bool _fileCurrentlyLocked = false;
		/// <summary>
		/// Keeps the two background waits from starting WaitForFileChanges while one is already
		/// running it.
		/// </summary>
		private bool _currentlyCheckingFile = false;

		/// <summary>
		/// This SDK function waits for a single object to get into the signaled state, for a specified time-out interval.
		/// (http://msdn2.microsoft.com/en-us/library/ms687032.aspx)
		/// </summary>
		/// <param name="handle"></param>
		/// <param name="milliseconds"></param>
		/// <returns></returns>
		[DllImport("kernel32", SetLastError=true, ExactSpelling=true)]
		internal static extern int WaitForSingleObject(IntPtr handle, int milliseconds);
		[DllImport("kernel32.dll")]
		private static extern IntPtr FindFirstChangeNotification(string lpPathName, bool bWatchSubtree, uint dwNotifyFilter); 
		[DllImport("kernel32.dll", SetLastError=true)]
		private static extern bool CloseHandle(IntPtr hObject); 
		[DllImport("kernel32.dll", SetLastError=true)]
		private static extern bool FindCloseChangeNotification(IntPtr hChangeHandle);

		public FileDocumentHelper ()
		{
		}

		public FileDocumentHelper (string path)
		{
			_path = path;
		}

		~FileDocumentHelper()
		{
			Close();
		}

		/// <summary>
		/// Throws FileNotFoundException when the path does not exist. Otherwise it takes the
		/// starting hash before launching, so edits made by the program are measured against the
		/// file as it was.
		/// </summary>
		public void OpenDocument ()
		{
			if (File.Exists(_path))
			{
				_originalHash = CalculateHash();
				_currentModifiedHash = _originalHash;

				Process p = new Process();
				ProcessStartInfo s = new ProcessStartInfo(_path);
				s.ErrorDialog = true;
				p.StartInfo = s;
				p.Start();
				// Handle throws InvalidOperationException when no process is associated with p,
				// for example when the shell passes the document to an instance that is already
				// running; only directory watching is then used.
				try 
				{
					_applicationHandle = p.Handle;
					_process = p;
					_handleFound = true;
				}
				catch (InvalidOperationException)
				{
					_handleFound = false;
				}
				_continueToCheckForChanges = true;
				if (_handleFound)
					ExecuteWaitForApplication();

				ExecuteWaitForDirectoryChanges();
			}
			else
				throw new FileNotFoundException();
		}

		public void Close()
		{
			// WaitForFileChanges and the directory loop check this flag on their next pass.
			_continueToCheckForChanges = false;
			if (_applicationHandle != IntPtr.Zero)
			{
				_process.Dispose();
				_applicationHandle = IntPtr.Zero;
			}
			if (_directoryHandle != IntPtr.Zero)
			{
				FindCloseChangeNotification(_directoryHandle);
				_directoryHandle = IntPtr.Zero;
			}
		}

		private void ExecuteWaitForApplication()
		{
			WaitForApplicationDelegate	wfa = new WaitForApplicationDelegate(this.WaitForApplication);
			// BeginInvoke runs the wait on a thread-pool thread, so OpenDocument returns at once.
			// The callback calls EndInvoke to complete the call, which rethrows any exception the
			// wait threw.
			wfa.BeginInvoke( new AsyncCallback( this.ExecuteWaitForApplicationFinished ), null);
		}

		private void ExecuteWaitForApplicationFinished(IAsyncResult r)
		{
			WaitForApplicationDelegate	wfad = (WaitForApplicationDelegate)((System.Runtime.Remoting.Messaging.AsyncResult)r).AsyncDelegate;
			wfad.EndInvoke(r);
		}

		private delegate void WaitForApplicationDelegate();
		private void WaitForApplication()
		{
			int status = -1;

			do 
			{
				// Returns 0 when the process has exited; a timeout after Int32.MaxValue
				// milliseconds (about 24.8 days), or any other status, just waits again.
				status = WaitForSingleObject(_applicationHandle, Int32.MaxValue);
			} 
			while (status != 0);
				
			OnApplicationClosed();
			
			// One last comparison catches edits saved just before the program exited.
			if (!_currentlyCheckingFile)
			{
				WaitForFileChanges();
			}
		}

		private void ExecuteWaitForDirectoryChanges()
		{
			WaitForDirectoryChangesDelegate	wfdc = new WaitForDirectoryChangesDelegate(this.WaitForDirectoryChanges);
			wfdc.BeginInvoke( new AsyncCallback( this.ExecuteWaitForDirectoryChangesFinished ), null);
		}

		private void ExecuteWaitForDirectoryChangesFinished(IAsyncResult r)
		{
			WaitForDirectoryChangesDelegate	wfdc = (WaitForDirectoryChangesDelegate)((System.Runtime.Remoting.Messaging.AsyncResult)r).AsyncDelegate;
			wfdc.EndInvoke(r);
		}

		private delegate void WaitForDirectoryChangesDelegate();
		private void WaitForDirectoryChanges()
		{
			int status = -1;

			do 
			{
				// The folder is the path up to and including the last backslash; with no backslash
				// this yields an empty string. A new notification handle is requested on each pass
				// and the previous one is closed first.
				if (_directoryHandle != IntPtr.Zero)
					FindCloseChangeNotification(_directoryHandle);
				_directoryHandle = FindFirstChangeNotification(_path.Substring(0,_path.LastIndexOf("\\")+1), false, FILE_NOTIFY_CHANGE_LAST_WRITE);  

				// The notification covers any last-write change in that folder but not its
				// subfolders, so it may come from another file; the hash comparison decides
				// whether this document changed.
				status = WaitForSingleObject(_directoryHandle, Int32.MaxValue);

				if (status == 0 && !_currentlyCheckingFile && _continueToCheckForChanges)
				{
					WaitForFileChanges();
				}

			} 
			while (_continueToCheckForChanges);
		}

		private void WaitForFileChanges()
		{
			_currentlyCheckingFile = true;
			bool success = false;
			success = CompareFiles();
			
			// Retries only while the file stays locked and hashing has not thrown. Example: with
			// the default 2000 ms, a file held locked for 7 seconds is rehashed four more times
			// after the first attempt.
			while ((_continueToCheckForChanges && _fileCurrentlyLocked) && (success != false))
			{
				System.Threading.Thread.Sleep(_fileChangeInterval);
				success = CompareFiles();
			}
			
			_currentlyCheckingFile = false;
		}

		private bool CompareFiles()
		{
			try
			{
				byte[] checkModifiedHash = CalculateHash();
				// A null starting hash means the file was locked at open, since CalculateHash then
				// returned the still-null _originalHash; the first readable hash becomes the
				// baseline.
				if (_originalHash == null)
				{
					_originalHash = checkModifiedHash;
					_currentModifiedHash = checkModifiedHash;
					if (_originalHash == null)
						return true;
				}
		
				// Hashes are compared as ASCII text. Example: opened with hash A, a save giving B
				// differs from A and from current A, so FileModified fires and B becomes current.
				// Saving B again fires nothing, and going back to A matches the original, so
				// nothing fires and current stays B.
				bool val = ASCIIEncoding.ASCII.GetString(_originalHash) == ASCIIEncoding.ASCII.GetString(checkModifiedHash);
				if (val == false && ASCIIEncoding.ASCII.GetString(_currentModifiedHash) != ASCIIEncoding.ASCII.GetString(checkModifiedHash))
				{
					_currentModifiedHash = checkModifiedHash;
					OnFileModified();
				}

				// if we don't find a parent handle to the application and it is not currently locked by another program
				// and the file was locked at one point then the application must have closed
				if (!_handleFound && !_fileCurrentlyLocked && _fileWasLocked)
				{
					OnApplicationClosed();
				}

				return true;
 			}
			catch (Exception) 
			{
				// Any exception reports failure, which ends the retry loop in WaitForFileChanges.
				return false;
			}
		}

		private byte[] CalculateHash ()
		{
			byte[] callingHash = null;

			try
			{
				// FileNotFoundException derives from IOException, so a missing file is handled
				// like a locked one.
				using(FileStream stream = new FileStream(_path, FileMode.Open, FileAccess.Read))
				{
					_fileCurrentlyLocked = false;
					MD5 md5 = new MD5CryptoServiceProvider();
					callingHash = md5.ComputeHash(stream);
					return callingHash;
				}
			}
			catch (IOException)
			{
				_fileWasLocked = true;
				_fileCurrentlyLocked = true;
				// Returning the original hash makes a locked file compare as unchanged.
				return _originalHash;
			}
		}

		#region handle events
		public event EventHandler ApplicationClosed;

		protected virtual void OnApplicationClosed()
		{
			if (ApplicationClosed != null)
				ApplicationClosed(this, EventArgs.Empty);
		}

		public event EventHandler FileModified;

		protected virtual void OnFileModified()
		{
			if (FileModified != null)
				FileModified(this, EventArgs.Empty);
		}

		public string Path
		{
			get {return _path;}
		}

		/// <summary>
		/// WaitForFileChanges reads this before each sleep, so a new value applies from the next
		/// retry.
		/// </summary>
		public int FileChangeInterval
		{
			get {return _fileChangeInterval;}
			set {_fileChangeInterval = value;}
		}
		#endregion
	}
}
