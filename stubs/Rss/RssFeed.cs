// Stands in for the RSS reader (namespace Rss): reads a feed's channels and their items (title, description, link, guid).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;

namespace Rss
{
    public class RssFeed
    {
        private RssFeed()
        {
            Channels = new List<RssChannel>();
        }

        public IList<RssChannel> Channels { get; private set; }

        /// <summary>
        /// Fetches and parses the feed at the URL (http or file); a failed fetch throws WebException. DTDs are ignored.
        /// </summary>
        public static RssFeed Read(string url)
        {
            WebRequest request = WebRequest.Create(url);
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                return Read(stream);
            }
        }

        private static RssFeed Read(Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            XmlDocument document = new XmlDocument { XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(stream, settings))
            {
                document.Load(reader);
            }

            RssFeed feed = new RssFeed();
            foreach (XmlElement channelElement in document.SelectNodes("/rss/channel"))
            {
                RssChannel channel = new RssChannel
                {
                    Title = Text(channelElement, "title"),
                    Description = Text(channelElement, "description"),
                    Link = ToUri(Text(channelElement, "link"))
                };
                foreach (XmlElement itemElement in channelElement.SelectNodes("item"))
                {
                    channel.Items.Add(new RssItem
                    {
                        Title = Text(itemElement, "title"),
                        Description = Text(itemElement, "description"),
                        Link = ToUri(Text(itemElement, "link")),
                        Guid = new RssGuid { Name = Text(itemElement, "guid") }
                    });
                }
                feed.Channels.Add(channel);
            }
            return feed;
        }

        private static string Text(XmlElement parent, string name)
        {
            XmlNode node = parent.SelectSingleNode(name);
            return node == null ? string.Empty : node.InnerText.Trim();
        }

        /// <summary>
        /// Null for a missing or malformed link.
        /// </summary>
        private static Uri ToUri(string text)
        {
            Uri uri;
            return Uri.TryCreate(text, UriKind.Absolute, out uri) ? uri : null;
        }
    }

    public class RssChannel
    {
        public RssChannel()
        {
            Items = new List<RssItem>();
        }

        public string Title { get; set; }
        public string Description { get; set; }
        public Uri Link { get; set; }
        public IList<RssItem> Items { get; private set; }
    }

    public class RssItem
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public Uri Link { get; set; }
        public RssGuid Guid { get; set; }
    }

    public class RssGuid
    {
        /// <summary>
        /// The guid's text; empty when the item has none.
        /// </summary>
        public string Name { get; set; }
    }
}
