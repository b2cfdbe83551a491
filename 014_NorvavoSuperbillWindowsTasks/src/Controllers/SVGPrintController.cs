/*
 * Prints SVG forms through the GDI renderer. Every print goes through PrintForm, which hands
 * RenderSVG to an SVGFormPrinter as the per-page callback; RenderSVG fills template elements from
 * a data document and draws the SVG onto the page's Graphics. The scanned-image overload first
 * gets the printable area from the default printer. It then writes a letter-size SVG with an
 * optional status and notes header and the scan fitted below it, and prints that through PrintSvg.
 */
namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Globalization;
	using System.Security;
	using System.Text;
	using System.Xml;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Windows.Forms;

	using SharpVectors;
	using SharpVectors.Dom;
	using SharpVectors.Dom.Svg;
	using SharpVectors.Renderer.Gdi;

	using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;

	/// <summary>
	/// Provides controller functionality for SVG printing operations.
	/// </summary>
	public static class SVGPrintController
	{
		#region Constants

		//See http://www.w3.org/TR/2003/REC-SVG11-20030114/render.html#Rasterization
		public const int	DEFAULT_DPI		= 100;

		#endregion

		/// <summary>
		/// Prints the specified form.
		/// </summary>
		public static void PrintForm(XmlDocument data, XmlDocument form, int printingFormId, string documentName, bool breakOnException, Control owner, ArrayList pagePaths = null, DocumentPrintingWizardControl wizardControl = null)
		{
			SVGFormPrinter	printer	= new SVGFormPrinter(new PrintingDelegate(new PrintingDelegate.PrintDelegate(RenderSVG)), data, form, breakOnException, owner, printingFormId, pagePaths, wizardControl);
			printer.Print(documentName);
		}

		public static void PrintForm(string filename, decimal dpi, System.Drawing.SizeF scanSizeInInches, string status, string notes, bool breakOnException, Control owner, ArrayList pagePaths, DocumentPrintingWizardControl wizardControl)
		{
			MemoryStream	stream	= new MemoryStream();
			XmlTextWriter	writer	= new XmlTextWriter(stream, new UTF8Encoding());
			UTF8Encoding	encoding= new UTF8Encoding();

			// Each header line takes 0.2in. With both status and notes, the image area starts 0.2
			// + 0.2 + 0.1 + 0.1 = 0.6in lower and is 0.6in shorter, and the rule sits in the
			// middle of the last 0.2in.
			double	statusLineHeight		= 0.2;
			double	printableX				= 0;
			double	printableY				= 0;
			double	printableWidth			= 0;
			double	printableHeight			= 0;

			// Fills the area from the printer picked for the "default" nickname; if the user
			// cancels and none is cached, nothing is printed.
			if (false == GetPrintableSize(ref printableX, ref printableY, ref printableWidth, ref printableHeight, owner))
				return;

			// Invariant culture keeps '.' as the decimal separator in dpi and in the inch values
			// below, whatever the user's locale.
			writer.WriteRaw(String.Format(CultureInfo.InvariantCulture, "<?xml version=\"1.0\" standalone=\"yes\"?>\r\n<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" width=\"8.5in\" height=\"11in\" topOffset=\"0.0in\" leftOffset=\"0.0in\" dpi=\"{0}\">", dpi));

			if ("" != status || "" != notes)
			{
				writer.WriteRaw("<defs>\r\n\t\t\t\t\t\t\t\t\t<style type=\"text/css\"><![CDATA[\r\n\t\t\t\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\t\ttext\r\n\t\t\t\t\t\t\t\t\t{\r\n\t\t\t\t\t\t\t\t\t\tfont-family: Arial,Arial Narrow,Helvetica;\r\n\t\t\t\t\t\t\t\t\t\tfont-size: 10pt;\r\n\t\t\t\t\t\t\t\t\t\tfont-style: Normal;\r\n\t\t\t\t\t\t\t\t\t\tfont-weight: Normal;\r\n\t\t\t\t\t\t\t\t\t\talignment-baseline: text-before-edge;\r\n\t\t\t\t\t\t\t\t\t}\r\n\t\t\t\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\t\tline\r\n\t\t\t\t\t\t\t\t\t{\r\n     \t\t\t\t\t\t\t\t\tstroke: black;\r\n     \t\t\t\t\t\t\t\t\tstroke-width: 0.02in;\r\n\t\t\t\t\t\t\t\t\t}\r\n\r\n\t    \t\t\t\t\t\t\t\t\t]]></style>\r\n\t\t\t\t\t\t\t\t</defs>");
				
				if ("" != status)
				{
					printableY		+= statusLineHeight;
					printableHeight	-= statusLineHeight;
					writer.WriteRaw(String.Format(CultureInfo.InvariantCulture, "<text x=\"{0}in\" y=\"{1}in\">Status: ", printableX, printableY));
					// WriteString escapes the user text, unlike WriteRaw, so markup characters in
					// status or notes cannot break the SVG.
					writer.WriteString(status);
					writer.WriteRaw("</text>");
				}

				if ("" != notes)
				{
					printableY		+= statusLineHeight;
					printableHeight	-= statusLineHeight;
					writer.WriteRaw(String.Format(CultureInfo.InvariantCulture, "<text x=\"{0}in\" y=\"{1}in\">Notes: ", printableX, printableY));
					writer.WriteString(notes);
					writer.WriteRaw("</text>");
				}

				printableY		+= statusLineHeight/2;
				printableHeight	-= statusLineHeight/2;

			writer.WriteRaw(String.Format(CultureInfo.InvariantCulture, "<line x1=\"{0}in\" y1=\"{1}in\" x2=\"{2}in\" y2=\"{1}in\" />", printableX, printableY, printableWidth + printableX));
				printableY		+= statusLineHeight/2;
				printableHeight	-= statusLineHeight/2;
			}

			AdjustPrintableSize(ref printableWidth, ref printableHeight, ref printableX, ref printableY, scanSizeInInches);

			// SecurityElement.Escape escapes quotes, ampersands and angle brackets in the filename
			// so that it stays one attribute value.
			writer.WriteRaw(String.Format(CultureInfo.InvariantCulture, "<image x=\"{0}in\" y=\"{1}in\" width=\"{2}in\" height=\"{3}in\" xlink:href=\"{4}\"/>" +
											"</svg>", 
											printableX, printableY, printableWidth, printableHeight, SecurityElement.Escape(filename)));
				
			writer.Flush();		
			
			PrintSvg(encoding.GetString(stream.ToArray()), -100, "Scanned Form", breakOnException, owner, pagePaths, wizardControl);

			writer.Close();
		}
		
		/// <summary>
		/// The data document is an empty root element, so RenderSVG's valueSource lookups find
		/// nothing and the SVG prints as built.
		/// </summary>
		private static void PrintSvg(string svg, int printingFormId, string documentName, bool breakOnException
			, Control owner, ArrayList pagePaths, DocumentPrintingWizardControl wizardControl)
		{
			XmlDocument d = new XmlDocument();
			d.AppendChild(d.CreateElement("root"));
			XmlDocument svgDoc = new XmlDocument();
			svgDoc.LoadXml(svg);
			PrintForm(d, svgDoc, printingFormId, documentName, breakOnException, owner, pagePaths, wizardControl);
		}

		private static bool GetPrintableSize(ref double x, ref double y, ref double printableWidth, ref double printableHeight, Control owner)
		{
			string key = "default";
			PrinterDescription pd = PrinterCache.Instance.GetPrinter(key, owner);
			if (null == pd)
				return false;

			// PaperSize is in hundredths of an inch, so 850 by 1100 becomes 8.5 by 11.
			float width = pd.PrinterSettings.DefaultPageSettings.PaperSize.Width / 100.0f;
			float height = pd.PrinterSettings.DefaultPageSettings.PaperSize.Height / 100.0f;
			
			PrintingOffset lm = PrinterInfo.GetPrintersHardMargins(pd);
			// The origin is the negated hard margin, and the same amount is taken off both sides:
			// a Left of -0.25 gives x 0.25 and a width of 8.5 - 0.5 = 8.0.
			x = lm.Left * -1.0;
			y = lm.Top * -1.0;
			printableWidth = Convert.ToDouble(width) - (x * 2);
			printableHeight = Convert.ToDouble(height) - (y * 2);

			return true;
		}

		/// <summary>
		/// Shrinks the scan to fit when it is larger than the area in either direction, keeping its
		/// aspect ratio by using the smaller ratio and centring along the other axis. For an 8 by
		/// 10in area and an 8.5 by 11in scan, the ratios are 0.941 and 0.909, so the width becomes
		/// 7.73in, x moves right by 0.14in and the height stays 10in.
		/// </summary>
		private static void AdjustPrintableSize(ref double printableWidth, ref double printableHeight, ref double x, ref double y, SizeF scanSizeInInches)
		{
			double adjustableWidth = printableWidth;
			double adjustableHeight = printableHeight;
			double widthRatio = printableWidth / scanSizeInInches.Width;
			double heightRatio = printableHeight / scanSizeInInches.Height;

			if (widthRatio < 1.0 || heightRatio < 1.0)
			{
				if (widthRatio > heightRatio)
				{
					printableWidth = scanSizeInInches.Width * heightRatio; // keep all four corners, center horizontally
					x += (adjustableWidth - printableWidth) / 2.0;
				}
				else
				{
					printableHeight = scanSizeInInches.Height * widthRatio; // keep all four corners, center vertically
					y += (adjustableHeight - printableHeight) / 2.0;
				}
			}
			else
			{
				// A scan that fits is printed at its own size from the area's top-left corner,
				// without centring.
				printableWidth = scanSizeInInches.Width;
				printableHeight = scanSizeInInches.Height;
			}
		}

		private static void RenderSVG(Graphics graphics, PrintingOffset offset, XmlDocument dataDoc, XmlDocument svgDoc, bool breakOnException, ref Exception exception)
		{
			try
			{
				Size		svgSize		= GetSvgWindowSize(svgDoc);
				GdiRenderer	renderer	= new GdiRenderer();
				SvgWindow	window		= new SvgWindow(svgSize.Width,svgSize.Height,DEFAULT_DPI);
				window.Renderer = renderer;
				renderer.Window = window;

				window.DocumentManager = new DMSDocumentManager();
				
				SvgDocument		doc		= new SvgDocument(window);
				doc.LoadXml(svgDoc.OuterXml);

				// Each element with a valueSource attribute takes the text of the data element
				// whose id matches; missing or empty data leaves the template text in place.
				XmlNodeList valueSourceElements = doc.SelectNodes("//*[@valueSource]");
				foreach (XmlNode n in valueSourceElements)
				{
					string id = n.Attributes["valueSource"].Value;
					XmlNode valueSourceElement = dataDoc.SelectSingleNode("//*[@id='" + id + "']");
					if (null != valueSourceElement)
						if (0 < valueSourceElement.InnerText.Length)
							n.InnerText = valueSourceElement.InnerText;
				}

				window.Document = doc;

				Console.WriteLine("{0} render start", DateTime.Now);

				renderer.GraphicsWrapper = new SharpVectors.Renderer.Gdi.GraphicsWrapper();
				renderer.Graphics		 = graphics;
                renderer.Render(window.Document as SvgDocument);
				
				Console.WriteLine("{0} render end", DateTime.Now);
			}
			catch (Exception e)
			{
				// When not breaking, the exception is returned through the ref parameter instead,
				// which lets the caller cancel the page, as PrintingDelegate.PrintForm does.
				if (breakOnException)
					ExceptionHandler.HandleException(e);
				else
					exception = e;
			}
		}

		private static Size GetSvgWindowSize(XmlDocument svgDoc)
		{
			// A 1 by 1 window is enough for measuring. An 8.5in-wide document at 100 DPI gives 850
			// pixels, and the cast truncates any fraction.
			SvgWindow window = new SvgWindow(1,1,DEFAULT_DPI);
			window.DocumentManager = new DMSDocumentManager();
			SvgDocument doc = new SvgDocument(window);
			doc.LoadXml(svgDoc.OuterXml);
			int width = (int)(doc.GetDocumentWidthInPixels(DEFAULT_DPI));
			int height = (int)(doc.GetDocumentHeightInPixels(DEFAULT_DPI));
			return new Size(width,height);
		}
	}
}
