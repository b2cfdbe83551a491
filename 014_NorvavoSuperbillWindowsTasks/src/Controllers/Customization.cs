/*
 * Keeps one customization package per GUID as a zip-format file under the machine-wide application
 * data folder. It fetches the package from the document management server on demand and applies
 * its strings, images and colors to AppearanceManager. Download writes the file through Create.
 * Install opens it as an Open Packaging document, hands each client customization part to
 * NorvavoCustomization for parsing, then records itself as current in the shared
 * CustomizationConfig and saves it. Uninstall clears that record only when it points at this GUID.
 * The file must exist before Install is called, so callers check Exists or call Download first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Norvavo.Superbill.DocumentManagementServer.Client;
using System.Net;
using Norvavo.IO.OpenPackaging;
using System.Xml;
using System.Drawing;
using System.Net.Mime;
using Norvavo.Windows.UI.Controllers;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class Customization
    {
        /// <summary>
        /// The format for our data storage -- a .zip-formatted file
        /// </summary>
        const string _CustomizationPathFormat = "{0}\\Norvavo\\{1}.custz";
 
        private Guid _guid;

        /// <summary>
        /// Supplies the application ID that Install matches against, and holds the
        /// current-customization record that Install and Uninstall save.
        /// </summary>
        private CustomizationConfig _config = null;

        public Guid Guid
        {
            get { return _guid; }
        }

        public string Filename
        {
            get
            {
                // Recomputed on every access, so Exists, Create and Download agree on one path for
                // the GUID.
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                return string.Format(_CustomizationPathFormat, folder, _guid);
            }
        }

        public bool Exists
        {
            get { return File.Exists(this.Filename); }
        }

        public Customization(Guid g, CustomizationConfig config)
        {
            _guid = g;
            _config = config;
        }

        /// <summary>
        /// Download the customization from the server
        /// </summary>
        /// <returns>true if file is available offline</returns>
        public bool Download()
        {
            // An existing local file short-circuits the server call, so a file left by an earlier
            // download is reused as is.
            if (this.Exists)
                return true;

            try
            {
                Norvavo.Superbill.DocumentManagementServer.Client.DMSClient dms = new Norvavo.Superbill.DocumentManagementServer.Client.DMSClient();
                // Any failure from here on is caught by the outer handler and reported as false,
                // including Create finding the file already present.
                HttpWebResponse response = dms.GetGlobalDocument(_guid);
                Stream dest = this.Create();
                // If copying fails, the partial file is closed and deleted before rethrowing, so a
                // later Exists check cannot mistake a truncated package for a complete one.
                try
                {
                    Stream src = response.GetResponseStream();
                    StreamHelper.CopyStream(src, dest);

                    src.Close();
                    dest.Close();
                }
                catch
                {
                    dest.Close();
                    File.Delete(this.Filename);
                    throw;
                }

                return true;
            }
            catch (Exception e)
            {
                // Every exception ends here, so callers only learn that the file is not available
                // offline.
                return false;
            }
        }

        /// <summary>
        /// Creates the local file that receives the downloaded customization
        /// </summary>
        private Stream Create()
        {
            // Refuses to overwrite: an existing file raises IOException, and FileMode.CreateNew
            // also throws if the file appears between this check and the open.
            if (this.Exists)
                throw new IOException("Sorry, the Customer Customization file exists, but system attempted to re-create it.");

            // Creates the Norvavo folder on first use, because FileStream does not create missing
            // directories.
            if (!Directory.Exists(Path.GetDirectoryName(this.Filename)))
                Directory.CreateDirectory(Path.GetDirectoryName(this.Filename));

            return new FileStream(this.Filename, FileMode.CreateNew);
        }

        public void Uninstall()
        {
            // Only the customization recorded as current is cleared, matched by GUID rather than
            // by reference. Values already copied into AppearanceManager are left in place.
            if (_config.CurrentCustomization != null && _config.CurrentCustomization.Guid == this.Guid)
            {
                _config.CurrentCustomization = null;
                _config.Save();
            }
        }

        public void Install()
        {
            // Opening the package requires the downloaded file to exist.
            OPCDocument doc = new OPCDocument(this.Filename);

            foreach (Relationship rel in doc.GetAllRelationships(null).All)
            {
                // Only relationships of the client customization type are read; other parts in the
                // package are ignored.
                if ("http://schemas.norvavo.com/customization/2006/02/client" == rel.Type)
                {
                    NorvavoCustomization kcust = new NorvavoCustomization((doc.Parts[rel.Target] as XmlPart).Document, doc, doc.Parts[rel.Target]);

                    // A part whose SoftwareApplicationId differs from the configured application
                    // ID is parsed but not applied; the comparison is ordinal and case-sensitive.
                    if (kcust.SoftwareApplicationId == _config.ApplicationID)
                    {
                        // Each entry overwrites any existing AppearanceManager value with the same
                        // key, so a later matching part wins over an earlier one.
                        foreach (string key in kcust.Strings.Keys)
                        {
                            AppearanceManager.Strings[key] = kcust.Strings[key];
                        }

                        foreach (string key in kcust.Bitmaps.Keys)
                        {
                            // An image that is not a Bitmap is stored as null under its key.
                            AppearanceManager.Bitmaps[key] = kcust.Bitmaps[key] as Bitmap;
                        }

                        foreach (string key in kcust.Colors.Keys)
                        {
                            AppearanceManager.Colors[key] = kcust.Colors[key];
                        }
                    }
                }
            }

            // The customization is recorded as current even when no part matched the application
            // ID.
            _config.CurrentCustomization = this;
            _config.Save();
        }
    }

    /// <summary>
    /// Parses one client customization XML part into plain dictionaries. Images are resolved
    /// through the part's own relationships to image parts in the same package.
    /// </summary>
    class NorvavoCustomization
    {
        /// <summary>
        /// Stays empty when the document has no Customization element, and then matches only an
        /// empty application ID.
        /// </summary>
        public string SoftwareApplicationId = string.Empty;
        public Dictionary<string, string> Strings = new Dictionary<string, string>();
        public Dictionary<string, Color> Colors = new Dictionary<string, Color>();
        public Dictionary<string, Image> Bitmaps = new Dictionary<string, Image>();

        public NorvavoCustomization(XmlDocument xdoc, OPCDocument openDoc, Part thisPart)
        {
            XmlNamespaceManager xmgr = new XmlNamespaceManager(xdoc.NameTable);
            xmgr.AddNamespace("x", "http://schemas.norvavo.com/customization/2006/02/client");
            xmgr.AddNamespace("r", "http://schemas.microsoft.com/office/2005/11/relationships");

            XmlElement xcust = xdoc.SelectSingleNode("//x:Customization", xmgr) as XmlElement;
            if (xcust != null)
            {
                this.SoftwareApplicationId = xcust.GetAttribute("SoftwareApplicationId");
            }

            XmlNodeList xstrs = xdoc.SelectNodes("//x:Strings/x:String", xmgr);
            foreach (XmlElement xstr in xstrs)
            {
                // Dictionary.Add throws ArgumentException on a repeated name, so each name may
                // appear only once per part. A missing name attribute yields an empty-string key.
                this.Strings.Add(xstr.GetAttribute("name"), xstr.GetAttribute("value"));
            }

            XmlNodeList ximgs = xdoc.SelectNodes("//x:Images/x:Image", xmgr);
            foreach (XmlElement ximg in ximgs)
            {
                // The image reference is the Id attribute in the relationships namespace. An image
                // without it, with an unknown relationship, or pointing at a non-image part is
                // skipped.
                string relID = ximg.GetAttribute("Id", xmgr.LookupNamespace("r"));
                
                if (relID.Length > 0)
                {
                    Relationship rel = openDoc.GetRelationship(thisPart, relID);
                    if (rel != null)
                    {
                        ImagePart imgPart = openDoc.Parts[rel.Target] as ImagePart;
                        if (imgPart != null)
                        {
                            Bitmaps.Add(ximg.GetAttribute("name"), imgPart.Image);
                        }
                    }
                }
            }

            XmlNodeList xcolors = xdoc.SelectNodes("//x:Colors/x:Color", xmgr);
            foreach (XmlElement xcolor in xcolors)
            {
                // byte.Parse limits each channel to 0–255 and throws on empty or out-of-range
                // text. The three-argument FromArgb makes the color opaque, so r=255 g=128 b=0
                // gives a fully opaque orange.
                Colors.Add(
                    xcolor.GetAttribute("name"),
                    Color.FromArgb(
                        byte.Parse(xcolor.GetAttribute("r")),
                        byte.Parse(xcolor.GetAttribute("g")),
                        byte.Parse(xcolor.GetAttribute("b"))));
            }
        }
    }
}
