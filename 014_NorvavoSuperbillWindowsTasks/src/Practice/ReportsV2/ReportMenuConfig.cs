/*
 * Keeps local copies of the report menu structure XML and menu data XML from the report broker
 * under the user's local application data folder. UpdateReportMenuConfig refetches a file that is
 * missing or unreadable, or whose ReportMenuLastModifiedDate stamp differs from the server's date.
 * GetReportMenuStructure loads the cached structure and runs that refresh once if loading fails.
 * It then removes report nodes according to customer feature toggles. The removals change only the
 * returned document, not the file on disk.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Norvavo.Superbill.BrokerServer.Definition;
using System.IO;
using System.Reflection;
using System.Xml;
using Norvavo.Superbill.Windows.Tasks.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Practice.ReportsV2
{
    public class ReportMenuConfig
    {
        private const string REPORT_MENU_STRUCTURE_FILE_NAME = "ReportMenuStructure.xml";
        private const string REPORT_MENU_DATA_FILE_NAME = "ReportMenuData.xml";

        private string _reportMenuConfigDirPath;
        private string _reportMenuStructureFilePath;
        private string _reportMenuDataFilePath;

        public ReportMenuConfig()
        {
            AssemblyTitleAttribute titleAttribute =
                (AssemblyTitleAttribute)Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0];

            // The entry assembly must carry an AssemblyTitleAttribute, or indexing [0] throws. For
            // a title "App" the folder is <LocalApplicationData>\Norvavo\App\Reports.
            this._reportMenuConfigDirPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Norvavo\" + titleAttribute.Title + @"\Reports";
            this._reportMenuStructureFilePath = this._reportMenuConfigDirPath + @"\" + ReportMenuConfig.REPORT_MENU_STRUCTURE_FILE_NAME;
            this._reportMenuDataFilePath = this._reportMenuConfigDirPath + @"\" + ReportMenuConfig.REPORT_MENU_DATA_FILE_NAME;
        }

        public XmlDocument GetReportMenuStructure()
        {
            XmlDocument menuStructure = new XmlDocument();

            // Catches error if config files not found
            try
            {
                menuStructure.Load(this._reportMenuStructureFilePath);
            }
            catch
            {
                // Any load failure, including a corrupt file, runs the refresh, which reports its
                // own errors instead of throwing. The second Load is not guarded, so if no file
                // was written its exception reaches the caller.
                this.UpdateReportMenuConfig();
                menuStructure = new XmlDocument();
                menuStructure.Load(this._reportMenuStructureFilePath);
            }

            RemoveReportsByFeatureToggle(menuStructure);

            return menuStructure;
        }

        /// <summary>
        /// Each of the two toggle checks below removes a different fixed set of reports depending
        /// on whether the toggle is on or off.
        /// </summary>
        private static void RemoveReportsByFeatureToggle(XmlDocument menuStructure)
        {
            // Unpaid Insurance Claims Report V3
            if (CustomerSettingsController.IsNotesUnpaidInsReportEnabled)
            {
                int unpaidInsReportV3ReportId = 31;
                RemoveReportNode(menuStructure, unpaidInsReportV3ReportId);
            }
            else
            {
                // When more than one Report has this permission, one of the first two is removed:
                // the first, unless its ID is "31", in which case the second. For matches with IDs
                // 31 then 12, report 12 goes; a single match stays.
                var nodesToRemove = menuStructure.SelectNodes("/MenuStructure/ReportCategory/Report[@PermissionValue='ReadUnpaidInsuranceClaimsReport']");
                if (nodesToRemove != null && nodesToRemove.Count > 1)
                {
                    var parentNode = nodesToRemove[0].ParentNode;
                    var nodeToRemove = nodesToRemove[0];
                    if (nodeToRemove.Attributes != null && nodeToRemove.Attributes["ID"] != null && nodeToRemove.Attributes["ID"].Value == "31")
                    {
                        nodeToRemove = nodesToRemove[1];
                    }
                    if (parentNode != null)
                    {
                        parentNode.RemoveChild(nodeToRemove);
                    }
                }
            }

            // Only one of the two ID sets is removed, chosen by the toggle; IDs absent from the
            // document are ignored.
            if (CustomerSettingsController.AreContractsFeesEnhancementsEnabled)
            {
                var idsToRemove = new List<int>()
                {
                    59,
                    58,
                    29
                };
                foreach (int idToRemove in idsToRemove)
                {
                    RemoveReportNode(menuStructure, idToRemove);
                }
            }
            else
            {
                var idsToRemove = new List<int>()
                {
                    93,
                    94,
                    97
                };
                foreach (int idToRemove in idsToRemove)
                {
                    RemoveReportNode(menuStructure, idToRemove);
                }
            }
        }

        /// <summary>
        /// SelectSingleNode returns at most one node, so only the first Report with this ID under a
        /// ReportCategory is removed; an absent ID leaves the document unchanged.
        /// </summary>
        private static void RemoveReportNode(XmlDocument menuStructure, int reportId)
        {
            var nodeToRemove = menuStructure.SelectSingleNode($"/MenuStructure/ReportCategory/Report[@ID='{reportId}']");

            if (nodeToRemove != null && nodeToRemove.ParentNode != null)
            {
                var parentNode = nodeToRemove.ParentNode;
                parentNode.RemoveChild(nodeToRemove);
            }
        }


        /// <summary>
        /// Any exception is reported to ExceptionHandler with a user-facing message and is not
        /// rethrown, so callers cannot tell whether the files were updated.
        /// </summary>
        public void UpdateReportMenuConfig()
        {
            try
            {
                this.UpdateReportMenuConfigImpl();
            }
            catch (Exception exception)
            {
                ExceptionHandler.HandleException("Sorry, there was a problem accessing report configuration data.", exception);
            }
        }

        private void UpdateReportMenuConfigImpl()
        {
            // Stays DateTime.MinValue if the date request fails, which then differs from any real
            // cached stamp and forces both files to be refetched.
            DateTime reportMenuLastModifiedDate = DateTime.MinValue;

            IReportBroker broker = BrokerFactory.GetReportBroker();

            QueryServiceResponse dateLastModifiedResponse = broker.GetReportMenuLastModifiedDate();

            if (dateLastModifiedResponse.Success)
            {
                // This read is outside the per-file try blocks, so an empty result table throws
                // here and ends the refresh before either file is checked.
                reportMenuLastModifiedDate = Convert.ToDateTime(dateLastModifiedResponse.Data.Tables[0].Rows[0]["ReportMenuLastModifiedDate"]);
            }

            // Check to see if ReportsMenuStructure config file is missing
            if (!File.Exists(this._reportMenuStructureFilePath))
            {
                this.UpdateReportMenuStructure();
            }
            else
            {
                // Catches scenario where file may have been corrupt
                try
                {
                    XmlDocument cacheReportMenuXmlDoc = new XmlDocument();
                    cacheReportMenuXmlDoc.Load(this._reportMenuStructureFilePath);

                    // A missing MenuStructure node or attribute, bad XML or an unparsable date all
                    // land in the catch and trigger a refetch.
                    string cacheReportMenuLastModifiedDateString = cacheReportMenuXmlDoc.SelectSingleNode("//MenuStructure").Attributes["ReportMenuLastModifiedDate"].Value;
                    DateTime cacheReportMenuLastModifiedDate = DateTime.Parse(cacheReportMenuLastModifiedDateString);

                    // Any difference triggers a refetch, not only a newer server date, and
                    // DateTime equality compares exact ticks.
                    if (reportMenuLastModifiedDate != cacheReportMenuLastModifiedDate)
                    {
                        this.UpdateReportMenuStructure();
                    }
                }
                catch
                {
                    this.UpdateReportMenuStructure();
                }
            }

            // Check to see if ReportMenuData config file is missing
            if (!File.Exists(this._reportMenuDataFilePath))
            {
                this.UpdateReportMenuData();
            }
            else
            {
                // Catches scenario where file may have been corrupt
                try
                {
                    XmlDocument cacheReportMenuXmlDoc = new XmlDocument();
                    cacheReportMenuXmlDoc.Load(this._reportMenuDataFilePath);

                    // The data file is checked against the same MenuStructure element and
                    // attribute as the structure file.
                    string cacheReportMenuLastModifiedDateString = cacheReportMenuXmlDoc.SelectSingleNode("//MenuStructure").Attributes["ReportMenuLastModifiedDate"].Value;
                    DateTime cacheReportMenuLastModifiedDate = DateTime.Parse(cacheReportMenuLastModifiedDateString);

                    if (reportMenuLastModifiedDate != cacheReportMenuLastModifiedDate)
                    {
                        this.UpdateReportMenuData();
                    }
                }
                catch
                {
                    this.UpdateReportMenuData();
                }
            }
        }

        /// <summary>
        /// The cached file is overwritten only when the response succeeded and carries XML;
        /// otherwise any existing file is left as it was. The folder is created first so that Save
        /// can write into it.
        /// </summary>
        private void UpdateReportMenuStructure()
        {
            XmlDocument menuStructure = new XmlDocument();

            IReportBroker broker = BrokerFactory.GetReportBroker();
            QueryServiceResponse menuStructureResponse = null;

            if (!Directory.Exists(this._reportMenuConfigDirPath))
            {
                Directory.CreateDirectory(this._reportMenuConfigDirPath);
            }

            menuStructureResponse = broker.GetReportMenuStructure(ConfigurationManager.AppSettings["SoftwareApplicationId"]);

            if (menuStructureResponse.Success && menuStructureResponse.XmlDataAvailable)
            {
                menuStructure = menuStructureResponse.XmlDocument;
                menuStructure.Save(this._reportMenuStructureFilePath);
            }
        }

        /// <summary>
        /// Follows the same pattern as UpdateReportMenuStructure, but for the menu data file,
        /// fetched with GetReportMenuData.
        /// </summary>
        private void UpdateReportMenuData()
        {
            XmlDocument menuData = new XmlDocument();

            IReportBroker broker = BrokerFactory.GetReportBroker();
            QueryServiceResponse menuDataResponse = null;

            if (!Directory.Exists(this._reportMenuConfigDirPath))
            {
                Directory.CreateDirectory(this._reportMenuConfigDirPath);
            }

            menuDataResponse = broker.GetReportMenuData(ConfigurationManager.AppSettings["SoftwareApplicationId"]);

            if (menuDataResponse.Success && menuDataResponse.XmlDataAvailable)
            {
                menuData = menuDataResponse.XmlDocument;
                menuData.Save(this._reportMenuDataFilePath);
            }
        }
    }
}
