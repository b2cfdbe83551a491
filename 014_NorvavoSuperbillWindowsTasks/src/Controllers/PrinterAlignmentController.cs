/*
 * Keeps a left and top print offset for a General entry and for each printing form the broker
 * returns, lets the user edit them in a dialog, and stores them as an XML string in a user
 * preference. The constructor builds the list with General first, then loads values from the
 * preference, or from an older Settings.xml under local application data when the preference is
 * empty. Loading reads "{id}.Left"/"{id}.Top" keys, then lets older fixed keys override General,
 * id 19 and id 25. HandleAlignmentChange copies the dialog's values back and saves the whole list
 * through the preference object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using Norvavo.Superbill.BrokerServer.Definition;
using Norvavo.Superbill.Windows.UI.Controls.Forms;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
    public class PrinterAlignmentController
    {
        /// <summary>
        /// Id of the General entry, so its keys are written as "-100.Left" and "-100.Top".
        /// </summary>
        public const int GENERALOFFSETID = -100;

        /// <summary>
        /// Message handed to ExceptionHandler whenever loading or saving raises
        /// UnauthorizedAccessException.
        /// </summary>
        const string ACCESSEXCEPTION = "Please see your System Administrator for access to modify your printer offsets.";
        const string SETTINGSBASEPATH_FORMAT = "{0}\\Norvavo\\{1}";
        const string SETTINGSPATH_FORMAT = "{0}\\Norvavo\\{1}\\Settings.xml";
        /// <summary>
        /// Filled with a PrintingFormId, e.g. id 19 gives key '19.Left'.
        /// </summary>
        const string LEFTOFFSETPATH_FORMAT = "//settings/printer/setting[@key='{0}.Left']";
        const string TOPOFFSETPATH_FORMAT = "//settings/printer/setting[@key='{0}.Top']";
        const string VALUEATTRIBUTE = "value";

        /// <summary>
        /// These ids are looked up through the indexer, so the CMS1500 and UB04 properties depend
        /// on the broker returning forms with ids 19 and 25; otherwise the indexer yields null.
        /// </summary>
        const int LEGACY_CMS1500OFFSETID = 19;
        const int LEGACY_UB04OFFSETID = 25;
        const string LEGACY_GENERALLEFTOFFSETPATH = "//settings/printer/setting[@key='Offset.Left']";
        const string LEGACY_GENERALTOPOFFSETPATH = "//settings/printer/setting[@key='Offset.Top']";
        const string LEGACY_CMS1500LEFTOFFSETPATH = "//settings/printer/setting[@key='CMS1500.Left']";
        const string LEGACY_CMS1500TOPOFFSETPATH = "//settings/printer/setting[@key='CMS1500.Top']";
        const string LEGACY_UB04LEFTOFFSETPATH = "//settings/printer/setting[@key='UB04.Left']";
        const string LEGACY_UB04TOPOFFSETPATH = "//settings/printer/setting[@key='UB04.Top']";


        /// <summary>
        /// Location of the older settings file, set in the constructor and read only when the
        /// preference is empty.
        /// </summary>
        string _settingsPath = "";
        /// <summary>
        /// The same preference instance is read at startup and written back by SaveOffsets.
        /// </summary>
        private PreferenceValue _printerOffsetPreference;

        /// <summary>
        /// Index 0 is the General entry; the fallback in LoadOffsetsFromXmlDocument and the General
        /// property rely on that.
        /// </summary>
        private List<PrinterAlignmentOffset> _offsets;

        public PrinterAlignmentOffset General { get { return _offsets[0]; } }
        public double GeneralLeftOffset { get { return General.Left; } }
        public double GeneralTopOffset { get { return General.Top; } }

        /// <summary>
        /// Linear search that returns the first entry with a matching id, or null when none
        /// matches.
        /// </summary>
        public PrinterAlignmentOffset this[int printingFormId]
        {
            get
            {
                foreach (var offset in _offsets)
                    if (offset.PrintingFormId == printingFormId)
                        return offset;
                return null;
            }
        }

        public double CMS1500LeftOffset { get { return this[LEGACY_CMS1500OFFSETID].Left; } }
        public double CMS1500TopOffset { get { return this[LEGACY_CMS1500OFFSETID].Top; } }
        public double UB04LeftOffset { get { return this[LEGACY_UB04OFFSETID].Left; } }
        public double UB04TopOffset { get { return this[LEGACY_UB04OFFSETID].Top; } }

        public PrinterAlignmentController()
        {
            // The form list comes from the broker at construction time, so creating this
            // controller makes a broker call.
            var printingForms = BrokerFactory.GetGeneralBroker().GetPrintingFormsForBatchPrint().Response;

            _offsets = new List<PrinterAlignmentOffset>();
            _offsets.Add(new PrinterAlignmentOffset(GENERALOFFSETID, "General"));
            printingForms.ForEach(f => _offsets.Add(new PrinterAlignmentOffset(f.PrintingFormId, f.Description)));

            // Indexing [0] requires the entry assembly to carry an AssemblyTitleAttribute; that
            // title names the settings folder.
            var title = (AssemblyTitleAttribute)Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0];
            var rootSettingsDir = string.Format(SETTINGSBASEPATH_FORMAT, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), title.Title);
            // The folder is created even though this class only reads Settings.xml from it.
            if (!Directory.Exists(rootSettingsDir))
            {
                Directory.CreateDirectory(rootSettingsDir);
            }
            _settingsPath = string.Format(SETTINGSPATH_FORMAT, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), title.Title);

            _printerOffsetPreference = UserPreferencesHelper.GetPrinterAlignmentSettings();
            // A non-empty preference always wins; the file is consulted only when the preference
            // is empty and the file exists.
            if (string.IsNullOrEmpty(_printerOffsetPreference.Value))
            {
                if (File.Exists(_settingsPath))
                    LoadOffsetsFromFile();
            }
            else
            {
                LoadOffsetsFromPreference(_printerOffsetPreference);
            }
        }

        /// <summary>
        /// Builds the XML from the current in-memory values, e.g. id 19 with Left 0.5 gives
        /// &lt;setting key="19.Left" value="0.5" /&gt;. Values are formatted with the current
        /// culture, which the double.TryParse calls on load also use.
        /// </summary>
        private string CreateOffsets()
        {
            var builder = new StringBuilder();
            builder.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            builder.Append("<settings>");
            builder.Append("<printer>");
            foreach (var offset in _offsets)
            {
                builder.AppendFormat("<setting key=\"{0}.Left\" value=\"{1}\" />", offset.PrintingFormId, offset.Left);
                builder.AppendFormat("<setting key=\"{0}.Top\" value=\"{1}\" />", offset.PrintingFormId, offset.Top);
            }
            builder.Append("</printer>");
            builder.Append("</settings>");
            return builder.ToString();
        }

        [Obsolete("These values are now stored in the preferences file. Needs to be retained for one release so that we pick up from the old file.")]
        void LoadOffsetsFromFile()
        {
            try
            {
                XmlDocument settings = new XmlDocument();
                // With no resolver, loading does not fetch external entities or DTDs.
                settings.XmlResolver = null;
                try
                {
                    settings.Load(_settingsPath);
                }
                catch (XmlException)
                {
                    // A malformed file is replaced in memory by XML built from the current
                    // offsets, which are still all 0 at this point; nothing is written back to the
                    // file.
                    settings.LoadXml(CreateOffsets());
                }

                LoadOffsetsFromXmlDocument(settings);
            }
            catch (UnauthorizedAccessException ex)
            {
                ExceptionHandler.HandleException(ACCESSEXCEPTION, ex);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }

        void LoadOffsetsFromPreference(PreferenceValue printerPref)
        {
            var settings = new XmlDocument();
            settings.XmlResolver = null;
            try {
                settings.LoadXml(printerPref.Value);
            } catch (XmlException) {
                // An unparsable preference is overwritten on the object with freshly built XML of
                // zero offsets, but it reaches storage only when SaveOffsets runs.
                var newValue = CreateOffsets();
                printerPref.Value = newValue;
                settings.LoadXml(newValue);
            }
            LoadOffsetsFromXmlDocument(settings);
        }

        void LoadOffsetsFromXmlDocument(XmlDocument settings) {
            try {
                double value;
                foreach (var offset in _offsets) {
                    var leftNode = settings.SelectSingleNode(string.Format(LEFTOFFSETPATH_FORMAT, offset.PrintingFormId));
                    var topNode = settings.SelectSingleNode(string.Format(TOPOFFSETPATH_FORMAT, offset.PrintingFormId));
                    // Both keys must be present; if only one is found, the entry falls back to
                    // General. A value that fails TryParse leaves the old value in place.
                    if (leftNode != null && topNode != null) {
                        if (double.TryParse(leftNode.Attributes[VALUEATTRIBUTE].Value, out value))
                            offset.Left = value;
                        if (double.TryParse(topNode.Attributes[VALUEATTRIBUTE].Value, out value))
                            offset.Top = value;
                    } else {
                        // General is first in the list, so by now it holds its value from the
                        // new-format keys. The legacy General override below comes later and so
                        // does not reach entries filled here.
                        offset.Left = _offsets[0].Left;
                        offset.Top = _offsets[0].Top;
                    }
                }

                // Legacy keys are read after the new ones, so when both are present the legacy
                // value wins, e.g. Offset.Left=2 overrides -100.Left=1.
                var legacyLeftNode = settings.SelectSingleNode(LEGACY_GENERALLEFTOFFSETPATH);
                var legacyTopNode = settings.SelectSingleNode(LEGACY_GENERALTOPOFFSETPATH);
                if (legacyLeftNode != null && legacyTopNode != null) {
                    var generalOffset = this[GENERALOFFSETID];
                    if (double.TryParse(legacyLeftNode.Attributes[VALUEATTRIBUTE].Value, out value))
                        generalOffset.Left = value;
                    if (double.TryParse(legacyTopNode.Attributes[VALUEATTRIBUTE].Value, out value))
                        generalOffset.Top = value;
                }
                legacyLeftNode = settings.SelectSingleNode(LEGACY_CMS1500LEFTOFFSETPATH);
                legacyTopNode = settings.SelectSingleNode(LEGACY_CMS1500TOPOFFSETPATH);
                if (legacyLeftNode != null && legacyTopNode != null) {
                    var CMS1500Offset = this[LEGACY_CMS1500OFFSETID];
                    if (double.TryParse(legacyLeftNode.Attributes[VALUEATTRIBUTE].Value, out value))
                        CMS1500Offset.Left = value;
                    if (double.TryParse(legacyTopNode.Attributes[VALUEATTRIBUTE].Value, out value))
                        CMS1500Offset.Top = value;
                }
                legacyLeftNode = settings.SelectSingleNode(LEGACY_UB04LEFTOFFSETPATH);
                legacyTopNode = settings.SelectSingleNode(LEGACY_UB04TOPOFFSETPATH);
                if (legacyLeftNode != null && legacyTopNode != null) {
                    var UB04Offset = this[LEGACY_UB04OFFSETID];
                    if (double.TryParse(legacyLeftNode.Attributes[VALUEATTRIBUTE].Value, out value))
                        UB04Offset.Left = value;
                    if (double.TryParse(legacyTopNode.Attributes[VALUEATTRIBUTE].Value, out value))
                        UB04Offset.Top = value;
                }
            } catch { }
        }

        /// <summary>
        /// Serializes every entry and stores it through the preference controller; the older file
        /// is not updated.
        /// </summary>
        void SaveOffsets() {
            _printerOffsetPreference.Value = CreateOffsets();
            UserPreferencesController.Preferences.SetSetting(_printerOffsetPreference);
        }

        public void HandleAlignmentChange()
        {
            var alignment = new PrinterAlignmentDialog();
            // The dialog is seeded with every entry, including General.
            _offsets.ForEach(a => alignment.AddAlignment(a.PrintingFormId, a.Name, a.Left, a.Top));
            try
            {
                if (DialogResult.OK == alignment.ShowDialog())
                {
                    foreach (var offset in _offsets)
                    {
                        // Expects the dialog to return an entry for each id it was given; only an
                        // OK result copies values back and saves.
                        var alignmentSetting = alignment[offset.PrintingFormId];
                        offset.Left = alignmentSetting.Left;
                        offset.Top = alignmentSetting.Top;
                    }

                    SaveOffsets();
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                ExceptionHandler.HandleException(ACCESSEXCEPTION, ex);
            }
            catch (Exception ex)
            {
                ExceptionHandler.HandleException(ex);
            }
        }
    }

    /// <summary>
    /// Mutable holder for one form's offsets; the constructor starts both at 0, which is what
    /// remains when nothing is loaded.
    /// </summary>
    public sealed class PrinterAlignmentOffset
    {
        public int PrintingFormId { get; set; }
        public string Name { get; set; }
        public double Left { get; set; }
        public double Top { get; set; }

        public PrinterAlignmentOffset(int printingFormId, string name)
        {
            PrintingFormId = printingFormId;
            Name = name;
            Left = 0.0d;
            Top = 0.0d;
        }
    }
}
