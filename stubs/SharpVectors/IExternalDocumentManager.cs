// Stands in for SharpVectors' external document manager contracts, through which a window fetches documents an SVG refers to.
using System;
using System.IO;

namespace SharpVectors
{
    public static class IExternalDocumentManager
    {
        public interface IDocumentManager
        {
            bool DocumentSupported(string absoluteUri);
            IDocumentData GetDocument(string absoluteUri);
        }

        public interface IDocumentData
        {
            Stream Stream { get; }
            string ContentType { get; }
            DateTime Expires { get; }
        }
    }
}
