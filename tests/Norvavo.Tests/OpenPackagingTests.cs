/*
 * Builds a small Open Packaging Conventions zip on disk and checks that OPCDocument reads it back.
 * Content types decide each part's class, and relationships lead from the package or from a part
 * to their target parts. Package writes the content-types list, the package and part relationship
 * files, and XML, PNG and plain-text parts, then opens the file.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Norvavo.IO.OpenPackaging;
using Xunit;

public class OpenPackagingTests
{
    const string Rels = "<Relationships xmlns='http://schemas.microsoft.com/package/2005/06/relationships'>{0}</Relationships>";

    /// <summary>
    /// The PNG bytes come from a real 2-by-1 bitmap, so the image part can decode them. logo.dat is
    /// typed only through its Override entry, and notes.txt matches no content type. The XML
    /// default is written in upper case, yet client.xml is still read as an XmlPart.
    /// </summary>
    static OPCDocument Package()
    {
        var png = new MemoryStream();
        new Bitmap(2, 1).Save(png, ImageFormat.Png);
        string file = Path.GetTempFileName();
        // The zip stream must be closed before the document opens the file, and the using block
        // ensures that.
        using (var zip = new ZipOutputStream(File.Create(file)))
        {
            Action<string, byte[]> add = (name, data) => { zip.PutNextEntry(new ZipEntry(name)); zip.Write(data, 0, data.Length); };
            Func<string, byte[]> text = Encoding.UTF8.GetBytes;
            add("[Content_Types].xml", text("<Types xmlns='http://schemas.microsoft.com/package/2005/06/content-types'>"
                + "<Default Extension='rels' ContentType='application/vnd.openxmlformats-package.relationships+xml'/>"
                + "<Default Extension='XML' ContentType='application/xml'/><Default Extension='png' ContentType='image/png'/>"
                + "<Override PartName='/custom/logo.dat' ContentType='image/png'/></Types>"));
            // The package-level relationships point at the client part and at logo.dat. The client
            // part's own relationships sit in the _rels folder beside it.
            add("_rels/.rels", text(string.Format(Rels, "<Relationship Id='c1' Type='urn:client' Target='custom/client.xml'/>"
                + "<Relationship Id='pkgImg' Type='urn:img' Target='custom/logo.dat'/>")));
            add("custom/client.xml", text("<client/>"));
            add("custom/_rels/client.xml.rels", text(string.Format(Rels, "<Relationship Id='img' Type='urn:img' Target='custom/logo.png'/>")));
            add("custom/logo.png", png.ToArray());
            add("custom/logo.dat", png.ToArray());
            add("custom/notes.txt", text("plain"));
        }
        return new OPCDocument(file);
    }

    [Fact]
    public void PackageRelationshipsLeadToTypedParts()
    {
        var doc = Package();
        // Passing null asks for the package-level relationships. Relationship targets come back
        // resolved to absolute part names such as /custom/client.xml, the same keys Parts uses.
        var client = (XmlPart)doc.Parts[doc.GetAllRelationships(null)["c1"].Target];
        Assert.Equal("client", client.Document.DocumentElement.Name);

        var logo = (ImagePart)doc.Parts[doc.GetRelationship(client, "img").Target];
        Assert.Equal(2, logo.Image.Width);
        Assert.IsType<ImagePart>(doc.Parts["/custom/logo.dat"]);
        // A part with no matching content type stays the base Part class.
        Assert.Equal(typeof(Part), doc.Parts["/custom/notes.txt"].GetType());
    }

    /// <summary>
    /// GetRelationship looks in the part's own relationships first and falls back to the package's.
    /// img is found on the part, pkgImg and c1 only on the package, and an unknown id gives null.
    /// </summary>
    [Theory]
    [InlineData("img", "/custom/logo.png")]
    [InlineData("pkgImg", "/custom/logo.dat")]
    [InlineData("c1", "/custom/client.xml")]
    [InlineData("none", null)]
    public void PartRelationshipFallsBackToPackage(string id, string target)
    {
        var doc = Package();
        Assert.Equal(target, doc.GetRelationship(doc.Parts["/custom/client.xml"], id)?.Target);
    }
}
