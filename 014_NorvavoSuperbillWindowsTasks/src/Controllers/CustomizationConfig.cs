/*
 * Persists which customization is current in a small XML file under the machine-wide application
 * data folder. The constructor loads the file at once and restores the current Customization only
 * when its package file still exists. Save rewrites the whole file from the in-memory state, and
 * Customization calls it after Install and Uninstall change that state.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Xml;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class CustomizationConfig
    {
        /// <summary>
        /// The format for our data storage -- a single xml-formatted file
        /// </summary>
        const string _CustomizationConfigPathFormat = "{0}\\Norvavo\\Customization.config";

        private string _applicationID = string.Empty;
        /// <summary>
        /// Null means no customization. Customization.Install and Uninstall set it and then call
        /// Save.
        /// </summary>
        private Customization _currentCustomization = null;

        public string ApplicationID
        {
            get { return _applicationID; }
        }

        public Customization CurrentCustomization
        {
            get { return _currentCustomization; }
            set { _currentCustomization = value; }
        }

        public string Filename
        {
            get
            {
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                return string.Format(_CustomizationConfigPathFormat, folder);
            }
        }

        public bool Exists
        {
            get { return File.Exists(this.Filename); }
        }

        public CustomizationConfig(string applicationID)
        {
            _applicationID = applicationID;
            Load();
        }

        public bool Save()
        {
            try
            {
                XmlDocument xdoc = new XmlDocument();
                XmlElement xroot = xdoc.CreateElement("CustomizationConfiguration");
                xdoc.AppendChild(xroot);

                // Without a current customization, the saved file holds only the empty root, which
                // Load reads back as none.
                if (_currentCustomization != null)
                {
                    XmlElement xcur = xdoc.CreateElement("CurrentCustomization");
                    // "N" writes the GUID as 32 hex digits without hyphens, a form the Guid
                    // constructor in Load accepts.
                    xcur.InnerText = _currentCustomization.Guid.ToString("N");
                    xroot.AppendChild(xcur);
                }

                xdoc.Save(this.Filename);
                return true;
            }
            catch (Exception ex)
            {
                // Failures such as a missing Norvavo folder or a denied write are traced and
                // reported as false rather than thrown.
                Trace.WriteLine("Could not write customization config file to " + this.Filename + ": " + ex.ToString());
            }

            return false;
        }

        /// <summary>
        /// Loads the config data from the storage medium
        /// </summary>
        private void Load()
        {
            if (!this.Exists)
                return;

            try
            {
                XmlDocument xdoc = new XmlDocument();
                xdoc.Load(this.Filename);

                XmlElement xcur = xdoc.SelectSingleNode("//CurrentCustomization") as XmlElement;
                if (xcur != null)
                {
                    Guid curGuid = new Guid(xcur.InnerText);
                    Customization cust = new Customization(curGuid, this);
                    // A recorded GUID whose .custz file has been deleted is dropped, so after
                    // loading CurrentCustomization does not point at a missing package.
                    if (cust.Exists)
                        _currentCustomization = cust;
                }
            }
            catch
            {
                // Unreadable XML or a malformed GUID leaves no current customization instead of
                // failing construction.
                _currentCustomization = null;
            }
        }
    }
}
