using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Norvavo.Superbill.Windows.Tasks.Controllers;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
    /// <summary>
    /// Settings for one scanner, keyed by AcquireSourceName. Public fields so XmlSerializer writes
    /// each one as an element.
    /// </summary>
    public class ScanSettings
    {
        public string AcquireSourceName;
        public int BitDepth;
        public int PageSize;
        public int PixelType;
        public float Resolution;
        public int ScanningSide;
        public int Brightness;
        public int Contrast;
        public bool FeederEnabled;

        public ScanSettings()
        {
        }

        /// <summary>
        /// Returns the settings as UTF-8 XML text, or null if serialization throws.
        /// </summary>
        public string ToXmlString()
        {
            try
            {
                string XmlizedString = null;
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(typeof(ScanSettings));
                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xs.Serialize(xmlTextWriter, this);
                // The writer's BaseStream is the same MemoryStream passed in, so ToArray below
                // sees everything written.
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());

                // The UTF-8 writer emits a byte order mark, which decodes to one leading
                // character; Substring(1) drops it. Any change to the writer's encoding must
                // change this line too.
                return XmlizedString.Substring(1); // get rid of the quirky '?' character at the beginning of the chars.
            }
            catch (Exception)
            {
                return null;
            }

        }

        private string UTF8ByteArrayToString(Byte[] characters)
        {

            UTF8Encoding encoding = new UTF8Encoding();
            String constructedString = encoding.GetString(characters);
            return (constructedString);
        }
} // end of class

/// <summary>
/// All scanners' settings, persisted together as a single user preference value.
/// </summary>
public class DocumentScanSettings
{
    public List<ScanSettings> ScanSettings { get; set; } // provide List support for the scanner settings, so that '
    // each scanner can use a different settings.

    private PreferenceValue _preferenceValue; // let the user have the ability to save the settings between sessions.

    /// <summary>
    /// Parameterless constructor kept for XmlSerializer; ScanSettings is then filled from the XML,
    /// not created here.
    /// </summary>
    private DocumentScanSettings()
    {

    }

    private DocumentScanSettings(PreferenceValue preferenceValue)
    {
        ScanSettings = new List<ScanSettings>();
        _preferenceValue = preferenceValue;
    }

    /// <summary>
    /// Returns null when no scanner has this name. Matching is exact and case-sensitive.
    /// </summary>
    internal ScanSettings FindScanSettingsByName(string name) // a method to locate the settings for for a specified scanner.
    {
        ScanSettings scannerSettings = ScanSettings.Find(x => x.AcquireSourceName == name); // use the lamda operator to return the scanner settings.
        return scannerSettings;
    }

    /// <summary>
    /// Replaces any entry with the same AcquireSourceName, so the list holds at most one entry per
    /// scanner name.
    /// </summary>
    internal void UpdateScanSettings(ScanSettings scanSettings) // method to provide easier manipulation of the settings.
    {
        ScanSettings scannerSettings = FindScanSettingsByName(scanSettings.AcquireSourceName);

        if (scannerSettings != null)
        {
            ScanSettings.Remove(scannerSettings);    
        }
        
        ScanSettings.Add(scanSettings);
    }
    #region Finish
    /// <summary>
    /// Writes the whole object back into the preference it was loaded from. Load must have set
    /// _preferenceValue first.
    /// </summary>
    public void Save()
    {
        _preferenceValue.Value = ConversionUtil.XmlSerialize(this);
        UserPreferencesController.Preferences.SetSetting(_preferenceValue);
    }

    public static DocumentScanSettings Load()
    {
        PreferenceValue preferenceValue = UserPreferencesHelper.GetDocumentScanSettings();

        // An empty or missing value means nothing was saved yet, so a fresh empty list is returned
        // instead.
        if (!string.IsNullOrEmpty(preferenceValue.Value))
        {
            DocumentScanSettings documentScanSettings = ConversionUtil.XmlDeSerialize<DocumentScanSettings>(preferenceValue.Value);
            // The deserializer does not fill this private field, so it is reattached here; without
            // it Save would fail.
            documentScanSettings._preferenceValue = preferenceValue;
            return documentScanSettings;
        }

        return new DocumentScanSettings(preferenceValue);
    #endregion
    }
} // end of classDocumentScanSettings
} // end of namespace
