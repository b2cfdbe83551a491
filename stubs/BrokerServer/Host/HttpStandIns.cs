// Stands in for the HTTP services the client reaches by address: the public directory, the OAuth sign-in
// service, the update check, the news feed, the document store and the eligibility service. Plain answers on loopback.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;
using Norvavo.Superbill.BrokerServer.Implementation;

namespace Norvavo.Superbill.BrokerServer.Host
{
    public static class HttpStandIns
    {
        private const string OAuthNamespace = "http://schemas.datacontract.org/2004/07/OAuthService.RequestResponse";

        private static readonly HashSet<string> _accessTokens = new HashSet<string>();
        private static readonly HashSet<string> _refreshTokens = new HashSet<string>();

        /// <summary>
        /// The document store's files by key, in memory (confirmed or not); Start puts in those of
        /// the DocumentStoreFile records.
        /// </summary>
        private static readonly Dictionary<Guid, byte[]> _files = new Dictionary<Guid, byte[]>();

        /// <summary>
        /// Serves, under httpBase:
        /// GET directory/NAME: the address of service NAME (SERVICEADDRESS records), as plain text;
        /// POST oauth/xml/asynconeway/AuthenticateRequest: tokens for the seeded user's name and
        /// password (or a refresh token it gave), 401 otherwise;
        /// POST oauth/xml/oneway/IsValidTokenRequest: whether it gave the access token;
        /// GET autoupdate?version=V: a manifest whose current version is V (no update);
        /// GET news: an RSS feed with no items; GET help...: a blank page;
        /// dms/[global/]OPERATION/KEY: the document store, as DMSBroker.GetDMSUrl addresses it (Dms);
        /// eligibility/...: the eligibility service (EligibilityService).
        /// Port 0 takes a free port. Answers the base address it serves at (also Store.HttpBase).
        /// </summary>
        public static string Start(string httpBase)
        {
            lock (_files)
                foreach (DataRow file in Store.Copy("DocumentStoreFile").Rows)
                    _files[(Guid)file["DMSFileInfoKey"]] = Convert.FromBase64String((string)file["Content"]);
            var address = new Uri(httpBase);
            if (address.Port == 0)
            {
                var free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                httpBase = new UriBuilder(address) { Port = ((IPEndPoint)free.LocalEndpoint).Port }.Uri.ToString();
                free.Stop();
            }
            var listener = new HttpListener();
            listener.Prefixes.Add(httpBase.EndsWith("/") ? httpBase : httpBase + "/");
            listener.Start();
            string basePath = new Uri(httpBase).AbsolutePath.TrimEnd('/') + "/";
            var thread = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = listener.GetContext();
                    // Each request on its own thread: a client waiting on a pool thread (the
                    // document transfers) must not wait for a free one to be answered.
                    new Thread(() =>
                    {
                        // A client that goes away mid-answer must not end the host.
                        try { Answer(context, basePath); }
                        catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException) { }
                    }) { IsBackground = true }.Start();
                }
            });
            thread.IsBackground = true;
            thread.Start();
            Store.HttpBase = httpBase;
            return Store.HttpBase;
        }

        private static void Answer(HttpListenerContext context, string basePath)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.Substring(Math.Min(basePath.Length, request.Url.AbsolutePath.Length));
            int status = 200;
            string type = "text/xml", body;
            byte[] bytes = null;
            try
            {
                if (path.StartsWith("dms/"))
                {
                    type = "application/octet-stream";
                    body = Dms(request, path.Substring("dms/".Length), out bytes, out status);
                }
                else if (path.StartsWith("eligibility/"))
                {
                    type = "application/json";
                    body = EligibilityService.Answer(request, path.Substring("eligibility/".Length), out status);
                }
                else if (path.StartsWith("directory/"))
                {
                    body = Store.ServiceAddress(Uri.UnescapeDataString(path.Substring("directory/".Length)));
                    type = "text/plain";
                    if (body == null)
                    {
                        status = 404;
                        body = "";
                    }
                }
                else if (path == "oauth/xml/asynconeway/AuthenticateRequest")
                    body = Authenticate(ReadXml(request), out status);
                else if (path == "oauth/xml/oneway/IsValidTokenRequest")
                {
                    string token = Element(ReadXml(request), "AccessToken");
                    bool valid;
                    lock (_accessTokens)
                        valid = token != null && _accessTokens.Contains(token);
                    body = "<IsValidTokenResponse xmlns=\"" + OAuthNamespace + "\"><IsValidToken>" + (valid ? "true" : "false") + "</IsValidToken></IsValidTokenResponse>";
                }
                else if (path == "autoupdate")
                    body = "<autoupdate><current version=\"" + SecurityElement.Escape(request.QueryString["version"] ?? "") + "\" /></autoupdate>";
                else if (path == "news")
                    body = "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>News</title><link>" + SecurityElement.Escape(request.Url.ToString()) + "</link><description>System messages</description></channel></rss>";
                else if (path.StartsWith("help"))
                {
                    type = "text/html";
                    body = "<html><body></body></html>";
                }
                else
                {
                    status = 404;
                    body = "";
                }
            }
            catch (XmlException)
            {
                status = 400;
                body = "";
            }
            if (bytes == null)
            {
                bytes = Encoding.UTF8.GetBytes(body);
                type += "; charset=utf-8";
            }
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The document store (part 010's PhysicalDocumentAccess speaks it): PUT add/KEY[&amp;filename=NAME]
        /// keeps the body under a new key and answers "KEY,null" (no content descriptor); PUT
        /// confirm/KEY (the file's record type and id, as XML) and GET delete/KEY answer "OK";
        /// GET retrieve/KEY answers the file. An unknown key is 404 with its reason.
        /// </summary>
        private static string Dms(HttpListenerRequest request, string path, out byte[] file, out int status)
        {
            file = null;
            status = 200;
            if (path.StartsWith("global/"))
                path = path.Substring("global/".Length);
            string[] parts = path.Split('&')[0].Split('/');
            Guid key;
            if (parts.Length != 2 || !Guid.TryParse(parts[1], out key))
            {
                status = 400;
                return "";
            }
            lock (_files)
            {
                if (parts[0] == "add" && request.HttpMethod == "PUT")
                {
                    var body = new MemoryStream();
                    request.InputStream.CopyTo(body);
                    key = Guid.NewGuid();
                    _files[key] = body.ToArray();
                    return key.ToString("D") + ",null";
                }
                if (!_files.ContainsKey(key))
                {
                    status = 404;
                    return "The document store has no file " + key.ToString("D") + ".";
                }
                if (parts[0] == "retrieve")
                {
                    file = _files[key];
                    return "";
                }
                if (parts[0] == "delete")
                    _files.Remove(key);
                else if (parts[0] != "confirm")
                {
                    status = 400;
                    return "";
                }
                return "OK";
            }
        }

        private static string Authenticate(XmlDocument request, out int status)
        {
            string refresh = Element(request, "RefreshToken");
            bool known;
            if (refresh != null)
            {
                lock (_accessTokens)
                    known = _refreshTokens.Remove(refresh);
            }
            else
                known = AuthenticationBroker.PasswordMatches(Element(request, "Username"), AuthenticationBroker.Hash(Element(request, "Password") ?? ""));
            if (!known)
            {
                status = 401;
                return "";
            }
            status = 200;
            string access = Guid.NewGuid().ToString("N"), next = Guid.NewGuid().ToString("N");
            lock (_accessTokens)
            {
                _accessTokens.Add(access);
                _refreshTokens.Add(next);
            }
            return "<AuthenticateResponse xmlns=\"" + OAuthNamespace + "\"><access_token>" + access + "</access_token><refresh_token>" + next + "</refresh_token></AuthenticateResponse>";
        }

        private static XmlDocument ReadXml(HttpListenerRequest request)
        {
            var document = new XmlDocument { XmlResolver = null };
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
                document.LoadXml(reader.ReadToEnd());
            return document;
        }

        private static string Element(XmlDocument document, string name)
        {
            XmlNodeList nodes = document.GetElementsByTagName(name, OAuthNamespace);
            return nodes.Count == 0 ? null : nodes[0].InnerText;
        }
    }
}
