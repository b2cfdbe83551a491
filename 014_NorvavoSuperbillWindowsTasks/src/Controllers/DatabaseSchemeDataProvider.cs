/*
 * Answers database-scheme URLs by bundling them into one resources request for the general broker.
 * It returns each definition the broker sends back, keyed by its URL.
 */
using System;
using System.Collections.Generic;
using Norvavo.BusinessRule.Engine;
using Norvavo.Superbill.BrokerServer.Definition;
using System.Xml;
using System.Data;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    class DatabaseSchemeDataProvider : INetSchemeDataProvider
    {
        #region INetSchemeDataProvider Members

        public string Scheme
        {
            get { return "database"; }
        }

        public Dictionary<string, string> GetData(List<string> urls)
        {
            XmlDocument param = new XmlDocument();
            XmlElement resources = param.CreateElement("resources");
            param.AppendChild(resources);

            //database://states/PA
            foreach (string url in urls)
            {
                // A string that is not an absolute URI makes the Uri constructor throw before the
                // broker is called.
                Uri net = new Uri(url);
                string table = net.Host;
                string id = net.PathAndQuery.Substring(1);

                XmlElement resource = param.CreateElement("resource");
                resource.SetAttribute("table", table);
                resource.SetAttribute("id", id);
                resource.SetAttribute("url", url);

                resources.AppendChild(resource);
            }

            IGeneralBroker broker = BrokerFactory.GetGeneralBroker();
            // All URLs go in a single broker call. Each resource carries its URL so the response
            // rows can be matched back.
            QueryServiceResponse resp = broker.GetClientBusinessRules(param.OuterXml);

            Dictionary<string, string> data = new Dictionary<string, string>();
            foreach (DataRow row in resp.Data.Tables[0].Rows)
            {
                // Results are keyed by the row's url column. A repeated url throws on Add, and
                // requested URLs the server does not return are absent from the map.
                data.Add(row["url"].ToString(), row["Definition"].ToString());
            }

            return data;
        }

        #endregion
    }
}
