using System.Configuration;
using System.Net;
using CefSharp;

namespace Norvavo.Superbill.Windows.Tasks.Configuration
{
    /// <summary>
    /// The client's own settings: the App.config section "PMClientSection", declared as
    /// &lt;section name="PMClientSection" type="Norvavo.Superbill.Windows.Tasks.Configuration.PMClientSection, Norvavo.Superbill.Windows.Tasks" /&gt;.
    /// Attributes: customizeTlsVersion, learnMorePriorDataUrl. Elements: supportedTlsVersions
    /// (add value="Tls12"), cefSharp (logFile, browserSubprocessPath, logSeverity,
    /// enableHighDPISupport, disableGpuAcceleration, cefCommandLineArgs: add key value), helpUrls
    /// (add key value), unSupportedOsVersions (warningImageUrl, warningHelpUrl), eraDetailViewer
    /// (extensions: add extension) and uploadDocument (restrictedExtensions: add extension).
    /// Without the section every setting has its default.
    /// </summary>
    public class PMClientSection : ConfigurationSection
    {
        public const string SectionName = "PMClientSection";

        /// <summary>The section as the application's configuration holds it.</summary>
        public static PMClientSection CurrentConfiguration
        {
            get { return ConfigurationManager.GetSection(SectionName) as PMClientSection ?? new PMClientSection(); }
        }

        /// <summary>Whether the protocols come from SupportedTlsVersions rather than the program's choice.</summary>
        [ConfigurationProperty("customizeTlsVersion", DefaultValue = false)]
        public bool CustomizeTlsVersion
        {
            get { return (bool)this["customizeTlsVersion"]; }
        }

        [ConfigurationProperty("supportedTlsVersions")]
        public ConfigurationElementList<SupportedTlsVersionElement> SupportedTlsVersions
        {
            get { return (ConfigurationElementList<SupportedTlsVersionElement>)this["supportedTlsVersions"]; }
        }

        [ConfigurationProperty("cefSharp")]
        public CefSharpElement CefSharp
        {
            get { return (CefSharpElement)this["cefSharp"]; }
        }

        /// <summary>Help pages by topic key; each value is appended to the help site's address.</summary>
        [ConfigurationProperty("helpUrls")]
        public ConfigurationElementList<HelpUrlElement> HelpUrls
        {
            get { return (ConfigurationElementList<HelpUrlElement>)this["helpUrls"]; }
        }

        [ConfigurationProperty("unSupportedOsVersions")]
        public UnsupportedOsVersionsElement UnSupportedOsVersions
        {
            get { return (UnsupportedOsVersionsElement)this["unSupportedOsVersions"]; }
        }

        [ConfigurationProperty("eraDetailViewer")]
        public EraDetailViewerElement EraDetailViewer
        {
            get { return (EraDetailViewerElement)this["eraDetailViewer"]; }
        }

        [ConfigurationProperty("uploadDocument")]
        public UploadDocumentElement UploadDocument
        {
            get { return (UploadDocumentElement)this["uploadDocument"]; }
        }

        /// <summary>The page that tells about the patient data kept from before.</summary>
        [ConfigurationProperty("learnMorePriorDataUrl", DefaultValue = "")]
        public string LearnMorePriorDataURL
        {
            get { return (string)this["learnMorePriorDataUrl"]; }
        }
    }

    /// <summary>
    /// A list of elements in the section ("add" entries), each its own key.
    /// </summary>
    public class ConfigurationElementList<T> : ConfigurationElementCollection where T : ConfigurationElement, new()
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new T();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return element;
        }
    }

    public class SupportedTlsVersionElement : ConfigurationElement
    {
        [ConfigurationProperty("value", IsRequired = true)]
        public SecurityProtocolType Value
        {
            get { return (SecurityProtocolType)this["value"]; }
        }
    }

    /// <summary>The embedded browser engine's settings.</summary>
    public class CefSharpElement : ConfigurationElement
    {
        [ConfigurationProperty("logFile", DefaultValue = "debug.log")]
        public string LogFile
        {
            get { return (string)this["logFile"]; }
        }

        [ConfigurationProperty("browserSubprocessPath", DefaultValue = "CefSharp.BrowserSubprocess.exe")]
        public string BrowserSubprocessPath
        {
            get { return (string)this["browserSubprocessPath"]; }
        }

        [ConfigurationProperty("logSeverity", DefaultValue = LogSeverity.Default)]
        public LogSeverity LogSeverity
        {
            get { return (LogSeverity)this["logSeverity"]; }
        }

        [ConfigurationProperty("enableHighDPISupport", DefaultValue = false)]
        public bool EnableHighDPISupport
        {
            get { return (bool)this["enableHighDPISupport"]; }
        }

        [ConfigurationProperty("disableGpuAcceleration", DefaultValue = false)]
        public bool DisableGpuAcceleration
        {
            get { return (bool)this["disableGpuAcceleration"]; }
        }

        [ConfigurationProperty("cefCommandLineArgs")]
        public ConfigurationElementList<CefSharpCommandLineElement> CefCommandLineArgs
        {
            get { return (ConfigurationElementList<CefSharpCommandLineElement>)this["cefCommandLineArgs"]; }
        }
    }

    public class CefSharpCommandLineElement : ConfigurationElement
    {
        [ConfigurationProperty("key", IsRequired = true)]
        public string Key
        {
            get { return (string)this["key"]; }
        }

        [ConfigurationProperty("value", DefaultValue = "")]
        public string Value
        {
            get { return (string)this["value"]; }
        }
    }

    public class HelpUrlElement : ConfigurationElement
    {
        [ConfigurationProperty("key", IsRequired = true)]
        public string HelpUrlKey
        {
            get { return (string)this["key"]; }
        }

        [ConfigurationProperty("value", DefaultValue = "")]
        public string HelpUrlValue
        {
            get { return (string)this["value"]; }
        }
    }

    /// <summary>The warning shown on a Windows version the program no longer supports.</summary>
    public class UnsupportedOsVersionsElement : ConfigurationElement
    {
        [ConfigurationProperty("warningImageUrl", DefaultValue = "")]
        public string WarningImageUrl
        {
            get { return (string)this["warningImageUrl"]; }
        }

        [ConfigurationProperty("warningHelpUrl", DefaultValue = "")]
        public string WarningHelpUrl
        {
            get { return (string)this["warningHelpUrl"]; }
        }
    }

    /// <summary>The ERA viewer: the file name extensions of remittances it shows in rich form.</summary>
    public class EraDetailViewerElement : ConfigurationElement
    {
        [ConfigurationProperty("extensions")]
        public ConfigurationElementList<FileExtensionElement> Extensions
        {
            get { return (ConfigurationElementList<FileExtensionElement>)this["extensions"]; }
        }
    }

    public class FileExtensionElement : ConfigurationElement
    {
        [ConfigurationProperty("extension", IsRequired = true)]
        public string Extension
        {
            get { return (string)this["extension"]; }
        }
    }

    /// <summary>Document upload: the file name extensions that may not be uploaded.</summary>
    public class UploadDocumentElement : ConfigurationElement
    {
        [ConfigurationProperty("restrictedExtensions")]
        public ConfigurationElementList<UploadDocumentRestrictedElement> RestrictedExtensions
        {
            get { return (ConfigurationElementList<UploadDocumentRestrictedElement>)this["restrictedExtensions"]; }
        }
    }

    public class UploadDocumentRestrictedElement : ConfigurationElement
    {

        [ConfigurationProperty("extension", IsRequired = true)]
        public string Extension
        {
            get { return (string)this["extension"]; }
        }

        /// <summary>The first bytes of such a file, as BitConverter writes them ("4D-5A").</summary>
        [ConfigurationProperty("signature", DefaultValue = "")]
        public string Signature
        {
            get { return (string)this["signature"]; }
        }
    }
}
