/*
 * Reads a zip-based package into named parts, gives each part a type by its content type, and
 * loads the relationship lists that sit beside the parts. OPCDocument opens the zip file and reads
 * the content-type table through ContentTypes. That table sorts each entry into an XmlPart, an
 * ImagePart or a plain Part. Each part's "_rels" file, if present, is then parsed into
 * Relationships. Parts keep the ZipFile, so each read opens a new stream from the shared archive.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;

namespace Norvavo.IO.OpenPackaging
{


    #region Document/Parts

    /// <summary>
    /// One zip entry, named with a leading "/" so names match the content-type table and
    /// relationship paths.
    /// </summary>
    public class Part
    {
        private ZipEntry _entry;
        private ZipFile _file;
        public virtual string Name { get { return "/" + _entry.Name; } }
        public Part(ZipEntry entry, ZipFile file)
        {
            _entry = entry;
            _file = file;
        }

        public virtual Stream GetStream()
        {
            return _file.GetInputStream(_entry);
        }

        /// <summary>
        /// Shared key for package-level relationships; it is the same instance each time, so
        /// dictionary lookups by reference find it.
        /// </summary>
        public static DefaultPart Default = new DefaultPart();

        public override string ToString()
        {
            return String.Format("{0} ({1})", Name, GetType());
        }
    }

    /// <summary>
    /// Stands in for the package itself. Name and GetStream are overridden so the null entry and
    /// file are never used.
    /// </summary>
    public class DefaultPart : Part
    {
        public override string Name { get { return "<default>"; } }
        public override Stream GetStream()
        {
            return null;
        }
        public DefaultPart()
            :
            base(null, null)
        {
        }
    }

    public class XmlPart : Part
    {
        /// <summary>
        /// Parses the part again on each access and returns a new document. With the resolver set
        /// to null, no external resources are fetched during loading.
        /// </summary>
        public XmlDocument Document
        {
            get
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(GetStream());
                return doc;
            }
        }
        public XmlPart(ZipEntry entry, ZipFile file)
            : base(entry, file)
        {
        }
    }

    public class ImagePart : Part
    {
        public System.Drawing.Image Image
        {
            get
            {
                return System.Drawing.Image.FromStream(GetStream());
            }
        }

        public ImagePart(ZipEntry entry, ZipFile file)
            : base(entry, file)
        {
        }

    }

    #endregion

    #region Document

    /// <summary>
    /// The constructor reads the whole package. After that, Parts and the relationship lookups only
    /// serve data already loaded.
    /// </summary>
    public class OPCDocument
    {
        /// <summary>
        /// Filled once by the static constructor from the installed image encoders, such as
        /// "image/png". A content type listed here makes a part an ImagePart.
        /// </summary>
        private static List<string> _ImageMimeTypes = new List<string>();
        static OPCDocument()
        {
            LoadImageMimeTypes();
        }

        private ZipFile _file;
        private string _filename;
        private Dictionary<string, Part> _parts = new Dictionary<string, Part>();
        /// <summary>
        /// Keyed by source part; package-level relationships sit under Part.Default.
        /// </summary>
        private Dictionary<Part, Relationships> _relationships = new Dictionary<Part, Relationships>();
        public Dictionary<string, Part> Parts { get { return _parts; } }

        public OPCDocument(string filename)
        {
            _filename = filename;
            ReadDocument();
        }

        public Relationships GetAllRelationships(Part source)
        {
            // A null source selects the package-level set. The indexer throws if the chosen key
            // has no relationships file.
            return ((null != source) ? _relationships[source] : _relationships[Part.Default]);
        }

        /// <summary>
        /// Looks first in the source part's own relationships, then falls back to the package-level
        /// set; null when neither has the Id.
        /// </summary>
        public Relationship GetRelationship(Part source, string Id)
        {
            if (source != null && _relationships.ContainsKey(source))
            {
                if (null != _relationships[source][Id])
                    return _relationships[source][Id];
            }
            if (_relationships.ContainsKey(Part.Default))
            {
                if (null != _relationships[Part.Default][Id])
                    return _relationships[Part.Default][Id];
            }
            return null;
        }

        private static void LoadImageMimeTypes()
        {
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
                _ImageMimeTypes.Add(codec.MimeType);
        }

        /// <summary>
        /// Collects the entries into a list first, because they are walked twice: once to find the
        /// content-type table and once to build the parts.
        /// </summary>
        private void ReadDocument()
        {
            _file = new ZipFile(_filename);

            // Get content types and apply the content mappings to each object
            List<ZipEntry> entries = new List<ZipEntry>();
            foreach (ZipEntry entry in _file)
            {
                entries.Add(entry);
            }

            // Without a "[Content_Types].xml" entry this empty table returns an empty string for
            // every name, so every part becomes a plain Part.
            ContentTypes ctypes = new ContentTypes();
            foreach (ZipEntry entry in entries)
            {
                if (entry.Name == "[Content_Types].xml")
                {
                    System.Xml.XmlDocument ctypesXML = new System.Xml.XmlDocument();
                    ctypesXML.XmlResolver = null;
                    ctypesXML.Load(_file.GetInputStream(entry));
                    ctypes = new ContentTypes(ctypesXML);
                    break;
                }
            }

            foreach (ZipEntry entry in entries)
            {
                string name = "/" + entry.Name;
                string ctype = ctypes[name];

                Part part = null;
                // XML is tested before images, and the pattern is unanchored. So
                // "application/foo+xml" matches, and any type containing "application/" followed
                // later by "xml" counts as XML.
                if (Regex.IsMatch(ctype, @"application/.*xml.*"))
                    part = new XmlPart(entry, _file);
                else if (_ImageMimeTypes.Contains(ctype))
                    part = new ImagePart(entry, _file);
                else
                    part = new Part(entry, _file);

                // Zip entries with the same name make Add throw and stop loading.
                _parts.Add(name, part);
            }

            // Load relationships
            foreach (Part part in _parts.Values)
            {
                // For "/word/document.xml" this builds "/word/_rels/document.xml.rels". The
                // Replace turns any backslashes from the Path calls back into "/" so the key
                // matches part names.
                string path = Path.Combine(Path.Combine(Path.GetDirectoryName(part.Name), "_rels/"), Path.GetFileName(part.Name) + ".rels").Replace('\\', '/');
                if (_parts.ContainsKey(path))
                {
                    // If the relationships part was not typed as XML, the cast gives null and the
                    // set is left empty.
                    _relationships.Add(part, new Relationships(_parts[path] as XmlPart));
                }
            }

            // Add package-level relationships from /_rels/.
            string rels = "/_rels/.rels";
            if (_parts.ContainsKey(rels))
            {
                _relationships.Add(Part.Default, new Relationships(_parts[rels] as XmlPart));
            }
        }

    }

    /// <summary>
    /// Maps part names to content types from the package's "[Content_Types].xml". Override entries
    /// name single parts; Default entries cover file extensions.
    /// </summary>
    class ContentTypes
    {
        private List<DefaultType> _defaults = new List<DefaultType>();
        private List<OverrideType> _overrides = new List<OverrideType>();

        public ContentTypes()
        {
        }

        public ContentTypes(System.Xml.XmlDocument data)
        {
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(data.NameTable);
            nsMgr.AddNamespace("x", "http://schemas.microsoft.com/package/2005/06/content-types");
            XmlNodeList defaults = data.SelectNodes("/x:Types/x:Default", nsMgr);
            XmlNodeList overrides = data.SelectNodes("/x:Types/x:Override", nsMgr);

            foreach (XmlElement def in defaults)
            {
                DefaultType dt = new DefaultType();
                dt.Extension = (def as XmlElement).GetAttribute("Extension");
                dt.ContentType = (def as XmlElement).GetAttribute("ContentType");
                _defaults.Add(dt);
            }

            foreach (XmlElement ovr in overrides)
            {
                OverrideType ot = new OverrideType();
                ot.PartName = (ovr as XmlElement).GetAttribute("PartName");
                ot.ContentType = (ovr as XmlElement).GetAttribute("ContentType");
                _overrides.Add(ot);
            }
        }

        /// <summary>
        /// Overrides win and are compared exactly, case included. For example, "/media/image1.png"
        /// with no override reduces to "PNG" and matches a Default with Extension "png". No
        /// extension, or no match, gives an empty string.
        /// </summary>
        public string this[string filename]
        {
            get
            {
                foreach (OverrideType over in _overrides)
                {
                    if (over.PartName == filename)
                        return over.ContentType;
                }
                string ext = Path.GetExtension(filename);
                if (ext.Length < 1)
                    return string.Empty;
                if (ext.StartsWith("."))
                    ext = ext.Remove(0, 1);
                ext = ext.ToUpper();

                foreach (DefaultType def in _defaults)
                {
                    if (def.Extension.ToUpper() == ext)
                        return def.ContentType;
                }
                return string.Empty;
            }
        }
    }

    class DefaultType
    {
        public string Extension;
        public string ContentType;
    }

    class OverrideType
    {
        public string PartName;
        public string ContentType;
    }

    #endregion

    #region Relationships

    public class Relationship
    {
        public string Id;
        public string Target;
        public string Type;

        public Relationship(System.Xml.XmlElement rel)
        {
            Id = (rel as XmlElement).GetAttribute("Id");
            // A "/" is always prepended, so "word/document.xml" becomes "/word/document.xml", in
            // the same form as part names.
            Target = "/" + (rel as XmlElement).GetAttribute("Target");
            Type = (rel as XmlElement).GetAttribute("Type");
        }
    }

    public class Relationships
    {
        private Dictionary<string, Relationship> _relationships = new Dictionary<string, Relationship>();

        /// <summary>
        /// A null part gives an empty set. The loop reads the document again for the query, because
        /// each Document access reparses the part.
        /// </summary>
        public Relationships(XmlPart p)
        {
            if (null == p)
                return;
            XmlDocument data = p.Document;
            XmlNamespaceManager nsMgr = new XmlNamespaceManager(data.NameTable);
            nsMgr.AddNamespace("x", "http://schemas.microsoft.com/package/2005/06/relationships");
            XmlNodeList rels = p.Document.SelectNodes("/x:Relationships/x:Relationship", nsMgr);

            foreach (XmlElement rel in rels)
            {
                Relationship r = new Relationship(rel);
                // Two relationships with the same Id make Add throw.
                _relationships.Add(r.Id, r);
            }
        }

        public Relationship this[string relId]
        {
            get
            {
                // Returns null instead of throwing for unknown Ids; GetRelationship depends on
                // this to fall back.
                return ((_relationships.ContainsKey(relId)) ? _relationships[relId] : null);
            }
        }

        public List<Relationship> All
        {
            get
            {
                // Returns a copy, so callers' changes do not affect the stored set.
                return new List<Relationship>(_relationships.Values);
            }
        }
    }

    #endregion
}
