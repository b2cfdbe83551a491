/*
 * Checks a configured web address for an XML manifest that describes the latest version and the
 * login status, then can download and launch a new installer. CheckForUpdate runs Check on a
 * background thread. Check fetches the manifest, first directly and then through the default
 * proxy, shows any login message, exits the application when login is restricted, and decides
 * whether to update. DownloadUpdate then runs Download on another background thread, which starts
 * an asynchronous HTTP request and blocks on a shared event until the read callbacks have written
 * the file to a temp location through RequestState. Download uses the manifest stored by Check, so
 * a check must come first. Progress is exposed through ContentLength and the lock-guarded
 * ProgressLength.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class AutoUpdateController : IDownloadProgress
    {
        /// <summary>
        /// Static event, shared by every instance; the response and read callbacks set it when the
        /// transfer ends or fails, and Download waits on it.
        /// </summary>
        static ManualResetEvent _allDone = new ManualResetEvent(false);

        const int BUFFER_SIZE = 40*1024; //40K
        private const string NewVersionFoundRequiredMessage = "A new version has been found. Press OK to download and install it.";
        private const string NewVersionFoundOptionalMessage = "A new version ({0}) of this application is available.\nWould you like to download and install the update now?";
        private const string NewVersionDownloadedMessage = "Congratulations!  Your new version has downloaded successfully.\nThe new version will now be installed.";
        private const string NewVersionDownloadFailedMessage = "Sorry, the new version could not be downloaded correctly.\nThe application will now continue.";
        private const string NewVersionDownloadAbortedMessage = "The download did not complete successfully.\nThis error likely resulted from a loss or interruption with your connection to the Internet.\nThe application will now close.";
        private const string LoginNotAvailableMessage = "Sorry, sign in for this application is currently disabled.\nPlease try again in a few minutes, or contact technical support.";
        private const string AutoupdateFormat = "{0}?version={1}";

        string _autoupdateCheckLocation;
        string _data = string.Empty;
        /// <summary>
        /// Size from the response's Content-Length; zero until headers arrive, and -1 when the
        /// server sends no length.
        /// </summary>
        long _length;
        /// <summary>
        /// Bytes written so far; changed by read callbacks on pool threads while other threads read
        /// ProgressLength, so it is only touched under _downloadedLengthLock.
        /// </summary>
        long _downloadedLength;
        bool _checkResult;
        bool _downloadResult;
        object _downloadedLengthLock = new object();
        RequestState _requestState;
        Version _currentVersion;
        AutoUpdateManifest _newManifest;

        public event EventHandler CheckComplete;
        public event EventHandler DownloadComplete;

        public AutoUpdateController()
        {
            // Taken from the entry assembly's file version resource; a file version that is not
            // dotted numbers makes the Version constructor throw here.
            _currentVersion = new Version(FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion);
            _autoupdateCheckLocation = ConfigurationManager.AppSettings["Autoupdate.URL"];
            _autoupdateCheckLocation = string.Format(AutoupdateFormat, _autoupdateCheckLocation, _currentVersion);
        }

        /// <summary>
        /// Returns true only when a new version should be downloaded: a required version returns
        /// true after a notice, an optional one only on a Yes answer. A restricted login shows the
        /// manifest's message or, without one, the built-in notice, calls Application.Exit and
        /// returns false before versions are looked at.
        /// </summary>
        private bool Check()
        {
            _newManifest = NewVersionExists();

            if (_newManifest.LoginMessageAvailable)
            {
                // The caption falls back to "Notification" when no form is active.
                MessageBox.Show(Form.ActiveForm, _newManifest.Message, Form.ActiveForm != null ? Form.ActiveForm.Text : "Notification", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            if (AutoUpdateManifest.LoginRestrictedMode.Restricted == _newManifest.LoginRestricted)
            {
                if (!_newManifest.LoginMessageAvailable)
                {
                    MessageBox.Show(Form.ActiveForm, LoginNotAvailableMessage, Form.ActiveForm != null ? Form.ActiveForm.Text : "Notification", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // Exit is requested and false is returned, so no download starts.
                Application.Exit();
                return false;
            }

            if (AutoUpdateManifest.NewVersionMode.NoNewVersion == _newManifest.NewVersion)
            {
                return false;
            }

            bool download = true;
            if (AutoUpdateManifest.NewVersionMode.Required == _newManifest.NewVersion)
            {
                // Required updates offer no choice; download stays true.
                MessageBox.Show((Form.ActiveForm != null ? Form.ActiveForm : null), NewVersionFoundRequiredMessage);
            }
            else
            {
                download = ConfirmDesireToUpdate();
            }

            return download;
        }

        /// <summary>
        /// Blocks until a callback sets _allDone, then decides on two facts: Completed (the stream
        /// reached its end) and whether bytes received equal ContentLength. Both true launches the
        /// file and returns true; an ended but short transfer shows the aborted message and returns
        /// true; a failed request or read, leaving Completed false, returns false. Example: 500000
        /// bytes advertised but 300000 received gives the aborted message.
        /// </summary>
        private bool Download()
        {
            _requestState = new RequestState();
            // Setting SourceUri also creates the HttpWebRequest and takes the target name from the
            // URL path; a manifest url that is not absolute throws here, and AsyncDownload catches
            // it.
            _requestState.SourceUri = new Uri(_newManifest.Uri);

            _requestState.Request.BeginGetResponse(new AsyncCallback(ResponseCallback), _requestState);
            _allDone.WaitOne();
            bool completed = _requestState.Completed;
            // When the server sent no length, ContentLength is -1 and this is false even after a
            // full read.
            bool fullyCompleted = (ProgressLength == ContentLength);
            long progress = ProgressLength;


            if (completed && fullyCompleted)
            {
                MessageBox.Show((Form.ActiveForm), NewVersionDownloadedMessage, "Auto-Update", MessageBoxButtons.OK, MessageBoxIcon.Information);

                // TargetFilename now names the temp copy with the original extension, and the
                // optional manifest parameters become the command line.
                ProcessStartInfo info = new ProcessStartInfo(_requestState.TargetFilename);
                if (_newManifest.Parameters != null && _newManifest.Parameters.Length > 0)
                {
                    info.Arguments = _newManifest.Parameters;
                }
                Process.Start(info);
                return true;
            }
            else if (completed)
            {
                MessageBox.Show(Form.ActiveForm, NewVersionDownloadAbortedMessage, "Auto-Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            else
            {
                MessageBox.Show(Form.ActiveForm, NewVersionDownloadFailedMessage, "Auto-Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Thread body for CheckForUpdate; any exception from Check leaves the result false. The
        /// result is stored before CheckComplete fires, so handlers can read UpdateNecessary, but
        /// they run on this background thread, not the UI thread.
        /// </summary>
        private void AsyncCheck()
        {
            bool result = false;

            try
            {
                result = Check();
            }
            catch (Exception e)
            {
                //Ignore any exceptions
            }

            _checkResult = result;

            try
            {
                if (this.CheckComplete != null)
                {
                    this.CheckComplete(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                //Ignore any exceptions
            }
        }

        public bool UpdateNecessary
        {
            get { return _checkResult; }
        }

        /// <summary>
        /// Returns at once; the answer arrives through CheckComplete and UpdateNecessary. A
        /// background thread does not keep the process alive at exit.
        /// </summary>
        public void CheckForUpdate()
        {
            Thread t = new Thread(new ThreadStart(AsyncCheck));
            t.IsBackground = true;
            t.Start();
        }

        /// <summary>
        /// Same pattern as AsyncCheck for Download; _downloadResult is set before DownloadComplete
        /// fires.
        /// </summary>
        private void AsyncDownload()
        {
            bool result = false;

            try
            {
                result = Download();
            }
            catch (Exception e)
            {
                //Ignore any exceptions
            }

            _downloadResult = result;

            try
            {
                if (this.DownloadComplete != null)
                {
                    this.DownloadComplete(this, EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                //Ignore any exceptions
            }
        }

        /// <summary>
        /// Needs a prior check that stored a manifest; without one _newManifest is null, Download
        /// throws inside AsyncDownload, and DownloadSuccessful stays false.
        /// </summary>
        public void DownloadUpdate()
        {
            Thread t = new Thread(new ThreadStart(AsyncDownload));
            t.IsBackground = true;
            t.Start();
        }

        public bool DownloadSuccessful
        {
            get { return _downloadResult; }
        }

        public long ContentLength
        {
            get { return _length; }
        }

        /// <summary>
        /// The lock pairs with the increment in ReadCallback, so a 64-bit value is never read
        /// half-updated.
        /// </summary>
        public long ProgressLength
        {
            get
            {
                lock (_downloadedLengthLock)
                {
                    return _downloadedLength;
                }
            }
        }

        private delegate bool DoDownload();

        /// <summary>
        /// Never returns null. An empty manifest (NoNewVersion, Normal login, no message) comes
        /// back when the location is blank, is not a valid absolute URI, or both download attempts
        /// return null; otherwise the document is parsed against the running version.
        /// </summary>
        private AutoUpdateManifest NewVersionExists()
        {
            Thread.Sleep(100);

            if (_autoupdateCheckLocation == null || _autoupdateCheckLocation.Trim().Length < 1)
            {
                return new AutoUpdateManifest();
            }

            try
            {
                Uri uri = new Uri(_autoupdateCheckLocation); //just validating
            }
            catch
            {
                //the "Autoupdate.URL" key was likely corrupt
                return new AutoUpdateManifest();
            }

            XmlDocument doc = DownloadAutoupdateXml(false);

            if (doc == null)
            {
                //the web request probably failed probably because of a firewall (proxy) issue
                //retry using the proxy
                doc = DownloadAutoupdateXml(true);
            }

            if (doc != null)
            {
                return new AutoUpdateManifest(doc, _currentVersion);
            }
            else
            {
                return new AutoUpdateManifest();
            }
        }

        /// <summary>
        /// Synchronous GET with a 5-second timeout; false clears the proxy to connect directly,
        /// true keeps the default proxy. Web and XML parse errors return null so the caller can
        /// retry; other exceptions reach AsyncCheck. A location containing "dontcheck" returns null
        /// for both attempts, so the check reports no update.
        /// </summary>
        private XmlDocument DownloadAutoupdateXml(bool useProxy)
        {
            if (_autoupdateCheckLocation.Contains("dontcheck")) { return null; }

            try
            {
                XmlDocument doc = new XmlDocument();
                WebRequest request = WebRequest.Create(_autoupdateCheckLocation);
                request.Timeout = 5 * 1000;

                if (!useProxy)
                {
                    request.Proxy = null;
                }

                using (WebResponse response = request.GetResponse())
                {
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        doc.Load(responseStream);
                    }
                }
                return doc;
            }
            catch (WebException we)
            {
				//Do nothing
            }
            catch (XmlException xe)
            {
				//Do nothing
            }
            return null;
        }

        /// <summary>
        /// Parsed manifest: a current element with version, url, mode and parameters attributes,
        /// and an optional message element with show and login-disabled attributes plus body lines.
        /// The default constructor means no new version, normal login and no message.
        /// </summary>
        private class AutoUpdateManifest
        {
            private Version _currentVersion = new Version(0, 0, 0, 0);
            private XmlDocument _manifestData;
            public string Message = string.Empty;
            public NewVersionMode NewVersion;
            public string Parameters = string.Empty;
            public Version Version = new Version(0, 0, 0, 0);
            public string Uri = string.Empty;
            public bool LoginMessageAvailable;
            public LoginRestrictedMode LoginRestricted;

            public AutoUpdateManifest()
            {
            }

            public AutoUpdateManifest(XmlDocument doc, Version currentVersion)
            {
                _manifestData = doc;
                _currentVersion = currentVersion;
                Parse();
            }

            public XmlDocument ManifestData
            {
                get { return _manifestData; }
                // Assigning a document re-runs Parse; a null document throws there.
                set
                {
                    _manifestData = value;
                    Parse();
                }
            }

            private void Reset()
            {
                Version = new Version(0, 0, 0, 0);
                NewVersion = NewVersionMode.NoNewVersion;
                Message = string.Empty;
                LoginRestricted = LoginRestrictedMode.Normal;
                LoginMessageAvailable = false;
                Uri = string.Empty;
            }

            private void Parse()
            {
                Reset();

                // A manifest without a current element, or with a missing or non-numeric version,
                // throws here, and the exception reaches AsyncCheck, which reports no update.
                XmlElement current = _manifestData.SelectSingleNode("//current") as XmlElement;
                Version = new Version(current.GetAttribute("version"));

                if (Version != _currentVersion)
                {
                    Uri = current.GetAttribute("url");
                    string mode = current.GetAttribute("mode");

                    // Only "required", in any letter case, means Required; any other value,
                    // including a missing attribute read as empty, means Optional.
                    switch (mode.ToUpper())
                    {
                        case "REQUIRED":
                            NewVersion = NewVersionMode.Required;
                            break;
                        default:
                            NewVersion = NewVersionMode.Optional;
                            break;
                    }
                    Parameters = current.GetAttribute("parameters");
                }

                XmlElement message = _manifestData.SelectSingleNode("//message") as XmlElement;
                if (message != null)
                {
                    string show = message.GetAttribute("show");

                    string loginDisabled = message.GetAttribute("login-disabled");
                    // A missing attribute reads as empty, so login stays Normal.
                    if ("TRUE" == loginDisabled.ToUpper())
                    {
                        LoginRestricted = LoginRestrictedMode.Restricted;
                    }
                    else
                    {
                        LoginRestricted = LoginRestrictedMode.Normal;
                    }

                    //Add any lines to the message body
                    foreach (XmlNode node in message.ChildNodes)
                    {
                        // Text nodes are trimmed and each ends with a newline; br adds a newline;
                        // li becomes a " - item" line; other nodes are ignored. For example, "Down
                        // for maintenance<br/><li>Billing</li>" gives "Down for maintenance", a
                        // blank line, then " - Billing".
                        if (node is XmlText)
                        {
                            Message = Message + node.Value.Trim() + Environment.NewLine;
                        }
                        else if (node is XmlElement && node.Name == "br")
                        {
                            Message += Environment.NewLine;
                        }
                        else if (node is XmlElement && node.Name == "li")
                        {
                            Message += string.Format(" - {0}\r\n", node.InnerText.Trim());
                        }
                    }

                    // Shown only when show is "true" in any letter case and the body has
                    // non-whitespace text.
                    if ("TRUE" == show.ToUpper() && Message.Trim().Length > 0)
                    {
                        LoginMessageAvailable = true;
                    }
                    else
                    {
                        LoginMessageAvailable = false;
                    }
                }
            }

            public enum LoginRestrictedMode
            {
                Normal,
                Restricted
            }

            public enum NewVersionMode
            {
                NoNewVersion,
                Optional,
                Required
            }
        }

        /// <summary>
        /// Yes returns true; No or closing the box returns false. The prompt shows the manifest's
        /// version.
        /// </summary>
        private bool ConfirmDesireToUpdate()
        {
            DialogResult result = MessageBox.Show((Form.ActiveForm), string.Format(NewVersionFoundOptionalMessage, _newManifest.Version.ToString()), "Auto-Update", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (DialogResult.Yes == result) return true;
            return false;
        }

        /// <summary>
        /// Runs on a pool thread once response headers arrive; records ContentLength and starts the
        /// first read into the 40 KB buffer. Any failure sets _allDone with Completed still false,
        /// which Download reports as a failed download.
        /// </summary>
        private void ResponseCallback(IAsyncResult ar)
        {
            try
            {
                RequestState rs = ar.AsyncState as RequestState;
                HttpWebRequest request = rs.Request;
                HttpWebResponse response = request.EndGetResponse(ar) as HttpWebResponse;
                rs.ResponseStream = response.GetResponseStream();

                _length = response.ContentLength;

                rs.ResponseStream.BeginRead(rs.Buffer, 0, BUFFER_SIZE, new AsyncCallback(ReadCallback), rs);
            }
            catch (Exception we)
            {
                _allDone.Set();
            }
        }

        /// <summary>
        /// Each finished read is written to the file and counted before the next read starts into
        /// the same buffer; only one read is outstanding, so the buffer is written out before it is
        /// refilled. A zero-byte read marks the end; an exception sets the event with Completed
        /// false.
        /// </summary>
        private void ReadCallback(IAsyncResult asyncResult)
        {
            try
            {
                RequestState rs = asyncResult.AsyncState as RequestState;
                Stream responseStream = rs.ResponseStream;
                int bytesRead = responseStream.EndRead(asyncResult);
                if (bytesRead > 0)
                {
                    rs.AppendDataToFile(bytesRead);
                    lock (_downloadedLengthLock)
                    {
                        _downloadedLength += bytesRead;
                    }

                    responseStream.BeginRead(rs.Buffer, 0, BUFFER_SIZE, new AsyncCallback(ReadCallback), rs);
                }
                else
                {
                    responseStream.Close();
                    rs.CloseFile();
                    // Set before _allDone is signalled, so Download sees true when it wakes.
                    rs.Completed = true;
                    _allDone.Set();
                }
            }
            catch (Exception ie)
            {
                _allDone.Set();
            }
        }
    }

    /// <summary>
    /// Carries one download across the callbacks: request, response stream, read buffer, target
    /// file and completion flag. Its buffer size must match the controller's BUFFER_SIZE, which
    /// both reads pass as the count.
    /// </summary>
    public class RequestState
    {
        const int BUFFER_SIZE = 40*1024; //40K
        Uri _sourceUri;
        HttpWebRequest _request;
        Stream _responseStream;
        FileStream _targetStream;
        string _targetFilename = string.Empty;
        byte[] _buffer = new byte[BUFFER_SIZE];
        bool _completed;
        ArrayList _filesToDelete = new ArrayList();
        object _completedLock = new object();

        public bool Completed
        {
            get
            {
                lock (_completedLock)
                {
                    return _completed;
                }
            }
            set
            {
                lock (_completedLock)
                {
                    _completed = value;
                }
            }
        }

        public RequestState()
        {
            _request = null;
            this.ResponseStream = null;
        }

        public Stream ResponseStream
        {
            get { return _responseStream; }
            set { _responseStream = value; }
        }

        /// <summary>
        /// Deletes only the bare files made by GetTempFileName; the download file with the added
        /// extension is not on the list.
        /// </summary>
        ~RequestState()
        {
            try
            {
                foreach (FileInfo info in _filesToDelete)
                {
                    info.Delete();
                }
            }
            catch (IOException e)
            {
            }
        }

        public byte[] Buffer
        {
            get { return _buffer; }
        }

        public string TargetFilename
        {
            get { return _targetFilename; }
        }

        public HttpWebRequest Request
        {
            get { return _request; }
        }

        public Uri SourceUri
        {
            get { return _sourceUri; }
            set
            {
                _sourceUri = value;
                _request = WebRequest.Create(_sourceUri) as HttpWebRequest;
                // Uses only the URL path, e.g. a path ending in /setup.exe gives "setup.exe",
                // whose extension is reused for the temp copy.
                _targetFilename = Path.GetFileName(_sourceUri.AbsolutePath);
            }
        }

        /// <summary>
        /// The file is created on the first chunk: GetTempFileName creates an empty temp file, and
        /// data goes to a second file named by appending the original extension, e.g. "tmp1A.tmp"
        /// becomes "tmp1A.tmp.exe". TargetFilename then names that second file.
        /// </summary>
        public void AppendDataToFile(int bytesRead)
        {
            if (_targetStream == null)
            {
                string tempFilename = Path.GetTempFileName();
                string downloadFilename = tempFilename + Path.GetExtension(_targetFilename);
                _filesToDelete.Add(new FileInfo(tempFilename));
                _targetFilename = downloadFilename;
                _targetStream = new FileStream(downloadFilename, FileMode.Create);
            }

            _targetStream.Write(_buffer, 0, bytesRead);
        }

        public void CloseFile()
        {
            if (_targetStream != null)
            {
                _targetStream.Close();
            }
        }
    }
}
