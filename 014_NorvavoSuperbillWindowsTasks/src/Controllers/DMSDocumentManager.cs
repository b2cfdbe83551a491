/*
 * Resolves external resource URIs that use a custom scheme for the SVG renderer. DocumentSupported
 * accepts only that scheme. GetDocument reads the URI host as a GUID, uses the query string to
 * choose between the global and the regular download on the DMS client, and wraps the response
 * stream and content type in a DocumentData that expires 120 minutes after the download.
 * DocumentData is a read-only holder for those three values.
 */
using System;
using System.Net;
using System.IO;
using SharpVectors;
using SharpVectors.Dom;
using SharpVectors.Dom.Svg;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
	public class DMSDocumentManager : SharpVectors.IExternalDocumentManager.IDocumentManager
	{
		public DMSDocumentManager()
		{
		}

		public bool DocumentSupported(string absoluteUri)
		{
			// The Uri constructor throws on a relative or malformed string, so callers must pass
			// an absolute URI.
			Uri uri = new Uri(absoluteUri);

			// check scheme is of type kareodms://
			if(uri.Scheme != "kareodms")
				return false;

			return true;
		}
		
		public SharpVectors.IExternalDocumentManager.IDocumentData GetDocument(string absoluteUri)
		{
			// parse out the absolute Uri.
			Uri resourceUri = new Uri(absoluteUri);

			if(resourceUri.Scheme != "kareodms")
				return null;
						
			// check if it is a global document.
			bool bIsGlobalDocument = this.IsGlobalDocument(resourceUri.Query);
			
			// download the document form DMS server.
			System.Console.WriteLine("{0} download start", DateTime.Now);
		
			Norvavo.Superbill.DocumentManagementServer.Client.DMSClient dmsClient = new Norvavo.Superbill.DocumentManagementServer.Client.DMSClient();

			WebResponse response = null;
			if(bIsGlobalDocument == true)
			{
				response = dmsClient.GetGlobalDocument(new Guid(resourceUri.Host));
			}
			else
			{
				response = dmsClient.GetDocument(new Guid(resourceUri.Host));
			}
			// The response stream is not closed here; it is passed on, still open, inside
			// DocumentData.
			DocumentData documentData = new DocumentData(response.GetResponseStream(), response.ContentType, DateTime.Now.AddMinutes(120));
			System.Console.WriteLine("{0} download end", DateTime.Now);

			return documentData;
		}

		/// <summary>
		/// Uri.Query includes the leading '?' and is empty when there is no query, hence the length
		/// check before Substring(1). Parameters are compared whole and case-insensitively, so
		/// '?a=1&amp;TYPE=Global' yields true but 'type=global2' does not.
		/// </summary>
		private bool IsGlobalDocument(string queryString)
		{
			bool bIsGlobalDocument = false;

			if(queryString.Length > 0)
			{
				// eg: queryString is : ?type=global, so remove ? first by subtrinduing using substring
				string[] queryParams = queryString.Substring(1).Split(char.Parse("&"));
				if(queryParams.Length > 0)
				{
					foreach(string queryParamtemp in queryParams)
					{
						if(queryParamtemp.ToLower() == "type=global")
						{
							bIsGlobalDocument = true;
							break;
						}
					}
				}
			}
			return bIsGlobalDocument;
		}
	}

	public class DocumentData : SharpVectors.IExternalDocumentManager.IDocumentData
	{
		private Stream stream;
		private string contentType;
		private DateTime expires;

		public DocumentData(Stream stream, string contentType, DateTime expires)
		{
			this.stream = stream;
			this.contentType = contentType;
			this.expires = expires;
		}

		public System.IO.Stream Stream
		{
			get { return this.stream;}
		}

		public string ContentType
		{
			get { return this.contentType;}
		}

		public DateTime Expires
		{
			get { return this.expires;}
		}
	}
}
