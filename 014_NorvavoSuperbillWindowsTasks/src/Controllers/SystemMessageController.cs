/*
 * Polls an RSS feed for system messages and tracks which ones the current user has read. A
 * System.Timers timer ticks every minute, but a fetch runs only when CheckInterval has passed
 * since the last one. Each fetch rebuilds the message collection and rebrands titles and
 * descriptions through AppearanceManager. It then compares message GUIDs with the read list in
 * per-user isolated storage to work out the unread set and raise NewMessage. MarkMessageAsRead
 * appends to that same stored list, so the read state survives restarts.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using System.IO;
using System.IO.IsolatedStorage;
using System.Timers;
using Rss;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class SystemMessageController
    {
        #region Public Methods
        public SystemMessageController(Uri checkLocation)
        {
            _checkLocation = checkLocation;
            _timer = new Timer();
            // The tick rate only sets how often the interval is tested; CheckInterval decides how
            // often the feed is actually fetched.
            _timer.Interval = 60 * 1000; // 60 seconds
            // No SynchronizingObject is set, so ticks arrive on a thread-pool thread and
            // NewMessage handlers run there too.
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
        }

        public void Start()
        {
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Carries no data; handlers read UnreadMessages or CurrentMessages.
        /// </summary>
        public event EventHandler NewMessage;

        public SystemMessageCollection CurrentMessages
        {
            get { return _currentMessages; }
        }

        public IEnumerable<SystemMessage> UnreadMessages
        {
            get { return _unreadMessages.Values; }
        }

        public TimeSpan CheckInterval
        {
            get { return _checkInterval; }
            set { _checkInterval = value; }
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// With this default no fetch runs: the time since _lastCheck is below TimeSpan.MaxValue,
        /// so a caller must set a shorter interval first.
        /// </summary>
        private TimeSpan _checkInterval = TimeSpan.MaxValue;
        /// <summary>
        /// Starting at MinValue makes the first tick after a usable interval is set fetch straight
        /// away.
        /// </summary>
        private DateTime _lastCheck = DateTime.MinValue;
        private Timer _timer;
        private Uri _checkLocation;
        private SystemMessageCollection _currentMessages = new SystemMessageCollection();
        private Dictionary<Guid, SystemMessage> _unreadMessages = new Dictionary<Guid, SystemMessage>();
        /// <summary>
        /// Makes the first successful fetch raise NewMessage once, even when every message is
        /// already read.
        /// </summary>
        private bool _firstRetrieval = true;
        #endregion

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Example: with a CheckInterval of 15 minutes, ticks arrive each minute and return
            // early until 15 minutes have passed since the last fetch.
            if (DateTime.Now.Subtract(_lastCheck) < this.CheckInterval)
                return;

            // _lastCheck is set before fetching, so a failed fetch still waits a full interval
            // before the next try.
            _lastCheck = DateTime.Now;
            CheckForNewMessages();
        }

        private void OnNewMessage()
        {
            if (this.NewMessage != null)
                NewMessage(this, EventArgs.Empty);
        }

        private void CheckForNewMessages()
        {
            try
            {
                RssFeed feed = RssFeed.Read(_checkLocation.ToString());
                // Only the first channel of the feed is read.
                RssChannel channel = feed.Channels[0];

                SystemMessageCollection newMessages = new SystemMessageCollection();
                newMessages.Title = AppearanceManager.RebrandStringWithShortName(channel.Title);
                newMessages.Description = AppearanceManager.RebrandStringWithShortName(channel.Description);
                
                // For customers flagged by IsQuestCustomer, the channel and item links stay null.
                if (!CustomerSettingsController.IsQuestCustomer)
                {
                    newMessages.Url = channel.Link.ToString();
                }

                foreach (RssItem item in channel.Items)
                {
                    SystemMessage msg = new SystemMessage();
                    // Each item's guid text must parse as a Guid, because it is the key for read
                    // tracking.
                    msg.MessageID = new Guid(item.Guid.Name);
                    msg.Title = AppearanceManager.RebrandStringWithShortName(item.Title);
                    msg.Description = AppearanceManager.RebrandStringWithShortName(item.Description);
                    if (!CustomerSettingsController.IsQuestCustomer)
                    {
                        msg.Url = item.Link.ToString();
                    }

                    newMessages.Add(msg);
                }

                // A failed fetch, caught below as WebException, leaves the previous collection in
                // place.
                _currentMessages = newMessages;
                CheckMessageReadState();

                // CheckMessageReadState clears the flag whenever it raises the event. This extra
                // raise therefore happens only when the read list exists and every message is
                // already read.
                if (_firstRetrieval)
                {
                    OnNewMessage();
                    _firstRetrieval = false;
                }
            }
            catch (System.Net.WebException)
            {
            }
        }

        private void CheckMessageReadState()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForDomain();
            // Without a saved read list, every current message counts as unread.
            string[] files = store.GetFileNames("systemmessages.xml");
            if (files.Length > 0)
            {
                IsolatedStorageFileStream msgReadStream = new IsolatedStorageFileStream("systemmessages.xml", FileMode.Open, store);
                XmlTextReader xml = new XmlTextReader(msgReadStream);
                // With no resolver, external references in the stored file are not fetched.
                xml.XmlResolver = null;
                XmlDocument doc = new XmlDocument();
                doc.Load(xml);
                xml.Close();

                // Starts from all current messages and removes those listed as read. Two feed
                // items with the same GUID make Add throw.
                Dictionary<Guid, SystemMessage> unreadMessages = new Dictionary<Guid, SystemMessage>();
                foreach(SystemMessage msg in _currentMessages)
                {
                    unreadMessages.Add(msg.MessageID, msg);
                }

                foreach (XmlElement element in doc.SelectNodes("//read"))
                {
                    Guid guid = new Guid(element.GetAttribute("guid"));
                    if(unreadMessages.ContainsKey(guid))
                    {
                        unreadMessages.Remove(guid);
                    }
                }

                _unreadMessages = unreadMessages;
                
                // Raised on every fetch that leaves unread messages, not only when new ones
                // arrive.
                if (_unreadMessages.Count > 0)
                {
                    _firstRetrieval = false;
                    OnNewMessage();
                }
            }
            else
            {
                _unreadMessages.Clear();
                foreach (SystemMessage msg in _currentMessages)
                {
                    _unreadMessages.Add(msg.MessageID, msg);
                }
                _firstRetrieval = false;
                OnNewMessage();
            }
        }

        public void MarkMessageAsRead(Guid messageID)
        {
            // Unknown or already-read IDs return before storage is touched, which keeps duplicate
            // read entries from being written.
            if (!_unreadMessages.ContainsKey(messageID))
            {
                return;
            }
            else
            {
                _unreadMessages.Remove(messageID);
            }

            XmlDocument doc = new XmlDocument();
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForDomain();
            string[] files = store.GetFileNames("systemmessages.xml");
            if (files.Length > 0)
            {
                IsolatedStorageFileStream msgReadStream = new IsolatedStorageFileStream("systemmessages.xml", FileMode.Open, store);
                XmlTextReader xml = new XmlTextReader(msgReadStream);
                xml.XmlResolver = null;
                doc.Load(xml);
                xml.Close();
            }
            else
            {
                // The first write starts a new readmessages root.
                doc.AppendChild(doc.CreateElement("readmessages"));
            }

            XmlElement node = doc.CreateElement("read");
            node.SetAttribute("guid", messageID.ToString());
            doc.DocumentElement.AppendChild(node);

            // FileMode.Create truncates, so the whole list, old entries plus the new one, is
            // rewritten each time.
            IsolatedStorageFileStream fs = new IsolatedStorageFileStream("systemmessages.xml", FileMode.Create, store);
            doc.Save(fs);
            fs.Close();
        }

        /// <summary>
        /// Re-raises NewMessage from the last fetch's unread set without contacting the feed.
        /// </summary>
        public void CheckForMessages()
        {
            if (_unreadMessages.Count > 0)
            {
                OnNewMessage();
            }
        }
    }

    /// <summary>
    /// One feed item. MessageID comes from the item's guid, and Url stays null for IsQuestCustomer
    /// customers.
    /// </summary>
    public class SystemMessage
    {
        public Guid MessageID;
        public string Title;
        public string Description;
        public string Url;
    }

    /// <summary>
    /// The messages of one fetch, with the channel's title, description and link.
    /// </summary>
    public class SystemMessageCollection : List<SystemMessage>
    {
        public string Title;
        public string Description;
        public string Url;
    }
}
