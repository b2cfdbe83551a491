// Stands in for the statement command library's PDF maker: a plain renderer that writes each statement of a batch file as its text, one page each.
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Norvavo.Platform.CmdSendPatientStatementInstaMed
{
    public class CmdSendPatientStatementInstaMed
    {
        /// <summary>
        /// Kept; the stand-in prints no phone settings.
        /// </summary>
        public bool IsDarkFeatureStatementPhoneSettingsEnabled { get; set; }

        /// <summary>
        /// Writes the batch file's statements (separated by form feeds) to a PDF, a page each, in a
        /// fixed-width font.
        /// </summary>
        public void GeneratePDFFromBatchXml(string batchFile, string pdfFile)
        {
            string[] statements = File.ReadAllText(batchFile).Split('\f');
            using (FileStream output = new FileStream(pdfFile, FileMode.Create))
            {
                Document document = new Document(PageSize.Letter);
                PdfWriter.GetInstance(document, output);
                document.Open();
                Font font = FontFactory.GetFont(FontFactory.COURIER, 10);
                for (int i = 0; i < statements.Length; i++)
                {
                    if (i > 0)
                        document.NewPage();
                    document.Add(new Paragraph(statements[i].Length == 0 ? " " : statements[i], font));
                }
                document.Close();
            }
        }
    }
}
