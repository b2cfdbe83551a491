using System;
using System.Configuration;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using PublicDirectoryService;

namespace Norvavo.Superbill.Windows.Tasks.PublicDirectoryService
{
    /// <summary>
    /// Client of the public directory web service, which names the address of each of the
    /// program's web services. Its own address is the "PublicDirectoryService.URL" setting.
    /// </summary>
    public class PublicDirectoryServiceClient
    {
        public const string UrlSetting = "PublicDirectoryService.URL";

        private readonly string _baseUrl;

        public PublicDirectoryServiceClient() : this(ConfigurationManager.AppSettings[UrlSetting])
        {
        }

        public PublicDirectoryServiceClient(string baseUrl)
        {
            _baseUrl = baseUrl;
        }

        /// <summary>
        /// Whether the directory's address is set; without it no lookup is made.
        /// </summary>
        public bool IsConfigured
        {
            get { return !string.IsNullOrEmpty(_baseUrl); }
        }

        /// <summary>
        /// The service's address, or null when the directory does not know the name.
        /// </summary>
        public string GetServiceAddress(string name)
        {
            string url = _baseUrl.TrimEnd('/') + "/ServiceAddress/" + Uri.EscapeDataString(name);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "GET";
            request.Accept = "application/json";
            request.Timeout = 15000;
            try
            {
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    ServiceAddress entry = JsonConvert.DeserializeObject<ServiceAddress>(reader.ReadToEnd());
                    return entry == null ? null : entry.Address;
                }
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                if (response != null && response.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }
                throw;
            }
        }
    }
}
