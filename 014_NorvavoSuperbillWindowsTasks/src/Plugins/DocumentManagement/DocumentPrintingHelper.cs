/*
 * Turns scan settings into the page size and resolution used to print a scanned page, and supplies
 * a default set of those settings. The settings are a small XML document: ScanSettings/PageSize
 * holds a PageSize enum number and ScanSettings/Resolution holds a number. The print methods read
 * both, map the page size to inches through the enum's dimension attribute, and pass everything to
 * SVGPrintController.PrintForm. A page size that cannot be parsed or looked up falls back to 8.5
 * by 11.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Reflection;
using System.Collections;
using Norvavo.Superbill.Windows.Tasks.Controllers;
using System.Windows.Forms;
using Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement.Controls;

namespace Norvavo.Superbill.Windows.Tasks.Plugins.DocumentManagement
{
    public class DocumentPrintingHelper
    {
        /// <summary>
        /// All members are static; the private constructor keeps the class from being instantiated.
        /// </summary>
        private DocumentPrintingHelper()
        {}

        /// <summary>
        /// Given enumeration member's data value, retrieves page size.
        /// </summary>
        public static SizeF GetPageSize(string dataValue)
        {
            // Worked cases: "3" casts to Letter and yields 8.5 x 11, and "13" yields A6 at 4.1339
            // x 5.8268. Input such as "abc", null or an overflowing number leaves None and takes
            // the 8.5 x 11 fallback below. "9" casts to an undefined value, which the attribute
            // lookup also maps to 8.5 x 11.
            PageSize size = PageSize.None;
            try
            {
                size = (PageSize)int.Parse(dataValue);
            }
            catch{}

            if (size == PageSize.None)
                return new SizeF(8.5f, 11.0f);

            return PageSizeDimensionsAttribute.GetPageSize(size);
        }

        /// <summary>
        /// The shorter overloads fill in an empty status and message, breakOnException true, and no
        /// page paths or wizard control.
        /// </summary>
        public static void PrintScannedDocumentPage(XmlDocument scanInfo, string filename, Control owner)
        {
            PrintScannedDocumentPage(scanInfo, filename, true, owner);
        }

        public static void PrintScannedDocumentPage(XmlDocument scanInfo, string filename, bool breakOnException, Control owner)
        {
            PrintScannedDocumentPage(scanInfo, filename, "", "", breakOnException, owner, null, null);
        }

        public static void PrintScannedDocumentPage(XmlDocument scanInfo, string filename, string status, string message, Control owner, ArrayList pagePaths, DocumentPrintingWizardControl _wizardControl)
        {
            PrintScannedDocumentPage(scanInfo, filename, status, message, true, owner, pagePaths, _wizardControl);
        }

        public static void PrintScannedDocumentPage(XmlDocument scanInfo, string filename, string status, string message, bool breakOnException, Control owner, ArrayList pagePaths = null, DocumentPrintingWizardControl _wizardControl =null)
        {
            // retrieve resolution and page size from supplied scanInfo
            decimal resolution = decimal.Parse(scanInfo.SelectSingleNode("/ScanSettings/Resolution").InnerText);
            // Both lookups throw NullReferenceException when their node is missing. The resolution
            // text is parsed with the current culture, so a decimal separator that culture does
            // not use fails to parse.
            string pageSizeValue = scanInfo.SelectSingleNode("/ScanSettings/PageSize").InnerText;

            SizeF pageSize = GetPageSize(pageSizeValue);

            // call print form

            SVGPrintController.PrintForm(filename, resolution, pageSize, status,message, breakOnException, owner ,pagePaths, _wizardControl);
        }

        /// <summary>
        /// Produces ScanSettings with PageSize 3 and Resolution 150, the shape
        /// PrintScannedDocumentPage reads. Page size 3 is Letter, so printing with these settings
        /// uses 8.5 by 11.
        /// </summary>
        public static XmlDocument GetDefaultScanInfo()
        {
            XmlDocument result = new XmlDocument();
            result.AppendChild(result.CreateElement("ScanSettings"));

            XmlElement pageSizeNode = result.CreateElement("PageSize");
            XmlElement resolutionNode = result.CreateElement("Resolution");

            pageSizeNode.InnerText = ((int)PageSize.Letter).ToString();
            resolutionNode.InnerText = (150).ToString();

            result.DocumentElement.AppendChild(pageSizeNode);
            result.DocumentElement.AppendChild(resolutionNode);

            return result;
        }


        private const decimal _defaultWidth = 8.5M;
        private const decimal _defaultHeight = 11M;

        /// <summary>
        /// Numbers run implicitly from 0 through 7, and A6 is pinned at 13, so 8 to 12 have no
        /// member. These numbers are what the PageSize node stores, so reordering members changes
        /// which size an existing value maps to. Dimensions are given as width then height, in
        /// inches.
        /// </summary>
        public enum PageSize
        {
            [PageSizeDimensionsAttribute("0", "0")]
            None,
            [PageSizeDimensionsAttribute("8.2677", "11.6929")]
            A4Letter,
            [PageSizeDimensionsAttribute("7.1653", "10.1181")]
            B5Letter,
            [PageSizeDimensionsAttribute("8.5", "11")]
            Letter,
            [PageSizeDimensionsAttribute("8.5", "14")]
            Legal,
            [PageSizeDimensionsAttribute("5.8268", "8.2677")]
            A5,
            [PageSizeDimensionsAttribute("9.8425", "13.9370")]
            B4,
            [PageSizeDimensionsAttribute("4.9213", "6.9291")]
            B6,
            [PageSizeDimensionsAttribute("4.1339", "5.8268")]
            A6 = 13,
        }

        [AttributeUsage(AttributeTargets.Field)]
        private class PageSizeDimensionsAttribute : Attribute
        {
            public decimal Width;
            public decimal Height;

            /// <summary>
            /// Dimensions are given as strings because decimal constants cannot be attribute
            /// arguments. They are parsed with the invariant culture.
            /// </summary>
            public PageSizeDimensionsAttribute(string width, string height)
            {
                this.Width = decimal.Parse(width, CultureInfo.InvariantCulture);
                this.Height = decimal.Parse(height, CultureInfo.InvariantCulture);
            }

            public SizeF Size
            {
                get
                {
                    // Converts the decimal inches to float for SizeF, so the result can differ
                    // slightly from the decimal value.
                    return new SizeF((float)this.Width, (float)this.Height);
                }
            }

            /// <summary>
            /// Finds the enum field by the value's name and reads its attribute. An undefined
            /// value's name is its digits, so no field matches and 8.5 by 11 is returned, as it is
            /// for a field without the attribute. None resolves to 0 by 0 here, which is why the
            /// caller handles None first.
            /// </summary>
            public static SizeF GetPageSize(Enum e)
            {
                FieldInfo field = e.GetType().GetField(e.ToString());
                if (field == null)
                    return new SizeF(8.5f, 11.0f);

                PageSizeDimensionsAttribute attr =
                    (PageSizeDimensionsAttribute)PageSizeDimensionsAttribute.GetCustomAttribute(field,
                    typeof(PageSizeDimensionsAttribute));

                if (attr == null)
                    return new SizeF(8.5f, 11.0f);

                return attr.Size;
            }
        }
    }
}
